/* This machine's name, workgroup, accounts and shares, as the Windows API stand-ins (netapi32,
   mpr, advapi32) report them (hostinfo.h). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include "hostinfo.h"

const char *sk_workgroup(void)
{
	const char *w = getenv("SITEKEEPER_WORKGROUP");
	return (w != NULL && *w) ? w : "WORKGROUP";
}

void sk_hostname(char *out, size_t cap)
{
	char *dot;
	gethostname(out, cap);
	out[cap - 1] = 0;
	if ((dot = strchr(out, '.')) != NULL)
		*dot = 0;
}

static FILE *open_accounts(void)
{
	const char *path = getenv("SITEKEEPER_HOSTACCOUNTS");
	char file[4096];
	Dl_info info;
	if (path == NULL || *path == 0)
	{
		char *slash;
		if (dladdr((void *)open_accounts, &info) == 0 || info.dli_fname == NULL)
			return NULL;
		snprintf(file, sizeof file, "%s", info.dli_fname);
		slash = strrchr(file, '/');
		snprintf(slash ? slash + 1 : file, sizeof file - (size_t)(slash ? slash + 1 - file : 0), "hostaccounts");
		path = file;
	}
	return fopen(path, "r");
}

/* Splits the next line into up to three fields. */
static int next_entry(FILE *f, char *line, size_t cap, char **a, char **b, char **c)
{
	while (fgets(line, (int)cap, f))
	{
		char *save = NULL, *hash = strchr(line, '#');
		if (hash)
			*hash = 0;
		*a = strtok_r(line, " \t\r\n", &save);
		*b = strtok_r(NULL, " \t\r\n", &save);
		*c = strtok_r(NULL, "\r\n", &save);
		if (*a && *b)
			return 1;
	}
	return 0;
}

/* The domain may be empty, ".", this host or the workgroup; the name is matched without case. */
int sk_account_valid(const char *domain, const char *user, const char *password)
{
	char line[1024], host[256], *kind, *name, *pwd, *slash;
	FILE *f;
	int ok = 0;
	sk_hostname(host, sizeof host);
	if (domain != NULL && *domain && strcmp(domain, ".") != 0 && strcasecmp(domain, host) != 0
		&& strcasecmp(domain, sk_workgroup()) != 0)
		return 0;
	f = open_accounts();
	if (f == NULL)
		return 0;
	while (!ok && next_entry(f, line, sizeof line, &kind, &name, &pwd))
	{
		if (strcmp(kind, "account") != 0)
			continue;
		slash = strchr(name, '\\');
		ok = strcasecmp(slash ? slash + 1 : name, user) == 0 && strcmp(pwd ? pwd : "", password ? password : "") == 0;
	}
	fclose(f);
	return ok;
}

char *sk_share_folder(const char *share)
{
	char line[1024], *kind, *name, *folder, *found = NULL;
	FILE *f = open_accounts();
	if (f == NULL)
		return NULL;
	while (found == NULL && next_entry(f, line, sizeof line, &kind, &name, &folder))
		if (strcmp(kind, "share") == 0 && strcasecmp(name, share) == 0 && folder != NULL)
			found = strdup(folder);
	fclose(f);
	return found;
}
