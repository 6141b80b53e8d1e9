/* The settings store shared with Mono's Microsoft.Win32.Registry (see mreg.h). */
#include <ctype.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>
#include "mreg.h"

char *mreg_dir(const char *key)
{
	const char *root = getenv("MONO_REGISTRY_PATH");
	size_t n;
	char *dir, *p;
	if (root == NULL || *root == 0)
		root = "/etc/mono/registry";
	n = strlen(root) + strlen(key) + 32;
	dir = malloc(n);
	snprintf(dir, n, "%s/LocalMachine/%s", root, key);
	for (p = dir + strlen(root) + 14; *p; p++)
		*p = (*p == '\\') ? '/' : (char)tolower((unsigned char)*p);
	return dir;
}

static char *read_all(const char *path)
{
	FILE *f = fopen(path, "rb");
	long n;
	char *s;
	if (f == NULL)
		return NULL;
	fseek(f, 0, SEEK_END);
	n = ftell(f);
	fseek(f, 0, SEEK_SET);
	s = malloc(n + 1);
	n = (long)fread(s, 1, n, f);
	s[n] = 0;
	fclose(f);
	return s;
}

static char *xml_escape(const char *s)
{
	char *o = malloc(strlen(s) * 6 + 1), *q = o;
	for (; *s; s++)
	{
		switch (*s)
		{
		case '&': q += sprintf(q, "&amp;"); break;
		case '<': q += sprintf(q, "&lt;"); break;
		case '>': q += sprintf(q, "&gt;"); break;
		case '"': q += sprintf(q, "&quot;"); break;
		case '\'': q += sprintf(q, "&apos;"); break;
		default: *q++ = *s;
		}
	}
	*q = 0;
	return o;
}

static void xml_unescape(char *s)
{
	static const char *ent[] = { "&amp;", "&", "&lt;", "<", "&gt;", ">", "&quot;", "\"", "&apos;", "'" };
	char *r = s, *w = s;
	int i;
	while (*r)
	{
		if (*r == '&')
		{
			for (i = 0; i < 10; i += 2)
			{
				size_t l = strlen(ent[i]);
				if (strncmp(r, ent[i], l) == 0)
				{
					*w++ = ent[i + 1][0];
					r += l;
					break;
				}
			}
			if (i < 10)
				continue;
		}
		*w++ = *r++;
	}
	*w = 0;
}

/* Finds the <value name="name" ...>...</value> element; sets its start and end (after </value>). */
static int find_value(const char *xml, const char *name, const char **start, const char **end)
{
	char *esc = xml_escape(name);
	size_t n = strlen(esc) + 16;
	char *pat = malloc(n);
	const char *p = xml;
	snprintf(pat, n, "name=\"%s\"", esc);
	free(esc);
	while ((p = strstr(p, "<value")) != NULL)
	{
		const char *gt = strchr(p, '>');
		const char *hit = strstr(p, pat);
		const char *close = strstr(p, "</value>");
		if (gt == NULL)
			break;
		if (hit != NULL && hit < gt)
		{
			*start = p;
			*end = (close != NULL && gt[-1] != '/') ? close + 8 : gt + 1;
			free(pat);
			return 1;
		}
		p = gt;
	}
	free(pat);
	return 0;
}

char *mreg_get(const char *key, const char *name, char *type)
{
	char *dir = mreg_dir(key), *path, *xml, *val = NULL;
	const char *s, *e;
	path = malloc(strlen(dir) + 16);
	sprintf(path, "%s/values.xml", dir);
	xml = read_all(path);
	free(dir);
	free(path);
	if (xml == NULL)
		return NULL;
	if (find_value(xml, name, &s, &e))
	{
		const char *gt = strchr(s, '>');
		const char *t = strstr(s, "type=\"");
		if (type != NULL)
		{
			type[0] = 0;
			if (t != NULL && t < gt)
				sscanf(t + 6, "%31[^\"]", type);
		}
		if (gt[-1] == '/')
			val = strdup("");
		else
		{
			size_t n = (size_t)((e - 8) - (gt + 1));
			val = malloc(n + 1);
			memcpy(val, gt + 1, n);
			val[n] = 0;
			xml_unescape(val);
		}
	}
	free(xml);
	return val;
}

static int mkdirs(char *dir)
{
	char *p;
	for (p = dir + 1; *p; p++)
	{
		if (*p == '/')
		{
			*p = 0;
			if (mkdir(dir, 0755) != 0 && errno != EEXIST)
				return -1;
			*p = '/';
		}
	}
	return (mkdir(dir, 0755) != 0 && errno != EEXIST) ? -1 : 0;
}

int mreg_set(const char *key, const char *name, const char *type, const char *value)
{
	char *dir = mreg_dir(key), *path, *tmp, *xml, *en, *ev;
	const char *s, *e;
	FILE *f;
	int lockfd, rc = -1;
	if (mkdirs(dir) != 0)
	{
		free(dir);
		return -1;
	}
	path = malloc(strlen(dir) + 24);
	tmp = malloc(strlen(dir) + 24);
	sprintf(path, "%s/values.xml", dir);
	sprintf(tmp, "%s/.values.lock", dir);
	lockfd = open(tmp, O_CREAT | O_RDWR, 0644);
	if (lockfd >= 0)
		flock(lockfd, LOCK_EX);
	sprintf(tmp, "%s/values.xml.%d", dir, (int)getpid());
	xml = read_all(path);
	if (xml == NULL || strstr(xml, "</values>") == NULL)
	{
		free(xml);
		xml = strdup("<values>\n</values>\n");
	}
	en = xml_escape(name);
	ev = xml_escape(value);
	f = fopen(tmp, "wb");
	if (f != NULL)
	{
		const char *tail;
		if (find_value(xml, name, &s, &e))
		{
			fwrite(xml, 1, (size_t)(s - xml), f);
			tail = e;
		}
		else
		{
			const char *c = strstr(xml, "</values>");
			fwrite(xml, 1, (size_t)(c - xml), f);
			tail = c;
		}
		fprintf(f, "<value name=\"%s\"\ntype=\"%s\">%s</value>", en, type, ev);
		if (tail[0] != '\n')
			fputc('\n', f);
		fputs(tail, f);
		rc = (fclose(f) == 0 && rename(tmp, path) == 0) ? 0 : -1;
	}
	if (lockfd >= 0)
		close(lockfd);
	free(en);
	free(ev);
	free(xml);
	free(path);
	free(tmp);
	free(dir);
	return rc;
}
