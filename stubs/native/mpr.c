/* Stand-in for the Windows mpr.dll functions the code imports (BELMEDOR WinAPIFunction): the network
   browse list, answered from this machine. WNetGetProviderName names one provider (the LAN Manager
   network); WNetOpenEnumW / WNetEnumResourceW / WNetCloseEnum list that provider, under it the
   workgroup (hostinfo.c), and in the workgroup this host plus the computers named in /etc/hosts.
   WNetAddConnection2A / WNetCancelConnection2A, which the product's SKDB library asks, connect to
   a share of this host (a local folder, hostinfo.h) with a listed account.
   NETRESOURCE strings cross as UTF-8, as Mono marshals CharSet.Auto / LPTStr on Linux. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include "hostinfo.h"

#define NO_ERROR 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_NOT_CONTAINER 1207
#define ERROR_NO_NETWORK 1222
#define ERROR_ACCESS_DENIED 5
#define ERROR_BAD_NETPATH 53
#define ERROR_BAD_NET_NAME 67
#define ERROR_LOGON_FAILURE 1326
#define WNNC_NET_LANMAN 0x00020000u

#define RESOURCE_GLOBALNET 2
#define RESOURCEUSAGE_CONNECTABLE 1
#define RESOURCEUSAGE_CONTAINER 2
#define DISPLAY_DOMAIN 1
#define DISPLAY_SERVER 2
#define DISPLAY_NETWORK 6

static const char PROVIDER[] = "Microsoft Windows Network";

typedef struct
{
	uint32_t dwScope;
	uint32_t dwType;
	uint32_t dwDisplayType;
	uint32_t dwUsage;
	char *localName;
	char *remoteName;
	char *comment;
	char *provider;
} NETRESOURCE;

typedef struct
{
	uint32_t magic;
	int count;
	int next;
	uint32_t displayType;
	char **names;
} enum_handle;

uint32_t WNetGetProviderName(uint32_t netType, char *name, uint32_t *size)
{
	if (netType != WNNC_NET_LANMAN)
		return ERROR_NO_NETWORK;
	if (name == NULL || *size < sizeof PROVIDER)
	{
		*size = sizeof PROVIDER;
		return ERROR_MORE_DATA;
	}
	memcpy(name, PROVIDER, sizeof PROVIDER);
	return NO_ERROR;
}

static void add_name(enum_handle *h, const char *name)
{
	int i;
	for (i = 0; i < h->count; i++)
		if (strcasecmp(h->names[i] + 2, name) == 0)
			return;
	h->names = realloc(h->names, sizeof(char *) * (h->count + 1));
	h->names[h->count] = malloc(strlen(name) + 3);
	sprintf(h->names[h->count++], "\\\\%s", name);
}

/* This host, then each host name (and alias) that /etc/hosts gives, skipping the loopback and
   IPv6 helper names. */
static void list_computers(enum_handle *h)
{
	char host[256], line[1024];
	FILE *f;
	sk_hostname(host, sizeof host);
	add_name(h, host);
	f = fopen("/etc/hosts", "r");
	if (f == NULL)
		return;
	while (fgets(line, sizeof line, f))
	{
		char *save = NULL, *tok;
		char *hash = strchr(line, '#');
		if (hash)
			*hash = 0;
		tok = strtok_r(line, " \t\r\n", &save);
		if (tok == NULL)
			continue;
		while ((tok = strtok_r(NULL, " \t\r\n", &save)) != NULL)
		{
			char *dot;
			if (strcasecmp(tok, "localhost") == 0 || strncasecmp(tok, "ip6-", 4) == 0
				|| strncasecmp(tok, "localhost.", 10) == 0)
				continue;
			if ((dot = strchr(tok, '.')) != NULL)
				*dot = 0;
			if (*tok)
				add_name(h, tok);
		}
	}
	fclose(f);
}

int WNetOpenEnumW(uint32_t scope, uint32_t type, uint32_t usage, const NETRESOURCE *parent, void **handle)
{
	enum_handle *h;
	(void)type; (void)usage;
	if (handle == NULL || scope != RESOURCE_GLOBALNET)
		return ERROR_INVALID_PARAMETER;
	h = calloc(1, sizeof(enum_handle));
	h->magic = 0x4D505245u;
	if (parent == NULL)
	{
		h->displayType = DISPLAY_NETWORK;
		h->names = malloc(sizeof(char *));
		h->names[0] = strdup(PROVIDER);
		h->count = 1;
	}
	else if (parent->dwDisplayType == DISPLAY_NETWORK && parent->remoteName != NULL
		&& strcasecmp(parent->remoteName, PROVIDER) == 0)
	{
		h->displayType = DISPLAY_DOMAIN;
		h->names = malloc(sizeof(char *));
		h->names[0] = strdup(sk_workgroup());
		h->count = 1;
	}
	else if (parent->dwDisplayType == DISPLAY_DOMAIN && parent->remoteName != NULL
		&& strcasecmp(parent->remoteName, sk_workgroup()) == 0)
	{
		h->displayType = DISPLAY_SERVER;
		list_computers(h);
	}
	else if (parent->dwDisplayType == DISPLAY_SERVER)
	{
		/* no shares are published */
		h->displayType = DISPLAY_SERVER;
	}
	else
	{
		free(h);
		return ERROR_NOT_CONTAINER;
	}
	*handle = h;
	return NO_ERROR;
}

/* Fills buffer with as many NETRESOURCE entries as *count asks (-1: as many as fit), their strings
   after the array. */
int WNetEnumResourceW(void *handle, int *count, void *buffer, int *bufferSize)
{
	enum_handle *h = handle;
	int want, n, fit = 0;
	size_t need, used;
	char *strings;
	if (h == NULL || h->magic != 0x4D505245u)
		return ERROR_INVALID_HANDLE;
	if (h->next >= h->count)
	{
		*count = 0;
		return ERROR_NO_MORE_ITEMS;
	}
	want = (*count < 0) ? h->count - h->next : *count;
	if (want > h->count - h->next)
		want = h->count - h->next;
	/* how many fit */
	used = 0;
	for (n = 0; n < want; n++)
	{
		need = sizeof(NETRESOURCE) + strlen(h->names[h->next + n]) + 1 + sizeof PROVIDER;
		if (used + need > (size_t)*bufferSize)
			break;
		used += need;
		fit++;
	}
	if (fit == 0)
	{
		*bufferSize = (int)(sizeof(NETRESOURCE) + strlen(h->names[h->next]) + 1 + sizeof PROVIDER);
		return ERROR_MORE_DATA;
	}
	strings = (char *)buffer + sizeof(NETRESOURCE) * fit;
	for (n = 0; n < fit; n++)
	{
		NETRESOURCE *r = (NETRESOURCE *)buffer + n;
		const char *name = h->names[h->next + n];
		memset(r, 0, sizeof *r);
		r->dwScope = RESOURCE_GLOBALNET;
		r->dwDisplayType = h->displayType;
		r->dwUsage = RESOURCEUSAGE_CONTAINER;
		r->remoteName = strings;
		strcpy(strings, name);
		strings += strlen(name) + 1;
		r->provider = strings;
		strcpy(strings, PROVIDER);
		strings += sizeof PROVIDER;
	}
	h->next += fit;
	*count = fit;
	return NO_ERROR;
}

int WNetCloseEnum(void *handle)
{
	enum_handle *h = handle;
	int i;
	if (h == NULL || h->magic != 0x4D505245u)
		return ERROR_INVALID_HANDLE;
	for (i = 0; i < h->count; i++)
		free(h->names[i]);
	free(h->names);
	h->magic = 0;
	free(h);
	return NO_ERROR;
}

/* \\host\share: the host must be this machine, the share a listed folder that exists, the user
   ("DOMAIN\\user" or "user") a listed account. */
uint32_t WNetAddConnection2A(const NETRESOURCE *resource, const char *password, const char *user, uint32_t flags)
{
	char host[256], self[256], share[256], domain[256];
	const char *p, *name, *slash;
	char *folder;
	struct stat st;
	size_t n;
	(void)flags;
	if (resource == NULL || resource->remoteName == NULL)
		return ERROR_INVALID_PARAMETER;
	p = resource->remoteName;
	while (*p == '\\' || *p == '/')
		p++;
	slash = strpbrk(p, "\\/");
	if (slash == NULL || (n = (size_t)(slash - p)) >= sizeof host)
		return ERROR_BAD_NETPATH;
	memcpy(host, p, n);
	host[n] = 0;
	snprintf(share, sizeof share, "%s", slash + 1);
	if ((slash = strpbrk(share, "\\/")) != NULL)
		*(char *)slash = 0;
	sk_hostname(self, sizeof self);
	if (strcasecmp(host, self) != 0 && strcasecmp(host, "localhost") != 0 && strcmp(host, "127.0.0.1") != 0)
		return ERROR_BAD_NETPATH;
	folder = sk_share_folder(share);
	if (folder == NULL || stat(folder, &st) != 0 || !S_ISDIR(st.st_mode))
	{
		free(folder);
		return ERROR_BAD_NET_NAME;
	}
	free(folder);
	domain[0] = 0;
	name = user ? user : "";
	if ((slash = strchr(name, '\\')) != NULL && (size_t)(slash - name) < sizeof domain)
	{
		memcpy(domain, name, (size_t)(slash - name));
		domain[slash - name] = 0;
		name = slash + 1;
	}
	return sk_account_valid(domain, name, password) ? NO_ERROR : ERROR_LOGON_FAILURE;
}

uint32_t WNetCancelConnection2A(const char *name, uint32_t flags, int force)
{
	(void)name; (void)flags; (void)force;
	return NO_ERROR;
}
