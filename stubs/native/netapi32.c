/* Stand-in for the Windows netapi32.dll functions the code imports (BELMEDOR WinAPIFunction), answered
   from this machine: NetWkstaGetInfo level 100 (this host's name and the workgroup, which is the
   SITEKEEPER_WORKGROUP environment setting, "WORKGROUP" when unset), NetApiBufferFree and
   NetValidateName. Server names cross as UTF-16 (LPWStr); the strings returned in WKSTA_INFO_100
   are UTF-8, as Mono's Marshal.PtrToStringAuto reads them on Linux. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/utsname.h>
#include <unistd.h>

#define NERR_Success 0u
#define ERROR_BAD_NETPATH 53u
#define ERROR_INVALID_PARAMETER 87u
#define ERROR_INVALID_LEVEL 124u
#define ERROR_NO_SUCH_DOMAIN 1355u
#define ERROR_INVALID_NAME 123u

typedef struct
{
	uint32_t platformID;
	char *computerName;
	char *lanGroup;
	uint32_t versionMajor;
	uint32_t versionMinor;
} WKSTA_INFO_100;

#include "hostinfo.h"

/* Is the UTF-16 server name (optionally \\-prefixed) this machine? NULL or empty is. */
static int is_local(const uint16_t *server)
{
	char host[256], name[256];
	size_t i = 0, o = 0;
	if (server == NULL || server[0] == 0)
		return 1;
	while (server[i] == '\\')
		i++;
	for (; server[i] && o + 1 < sizeof name; i++)
		name[o++] = (server[i] < 0x80) ? (char)server[i] : '?';
	name[o] = 0;
	sk_hostname(host, sizeof host);
	return strcasecmp(name, host) == 0 || strcasecmp(name, "localhost") == 0;
}

uint32_t NetWkstaGetInfo(const uint16_t *serverName, uint32_t level, void **buffer)
{
	char host[256];
	const char *group = sk_workgroup();
	struct utsname u;
	WKSTA_INFO_100 *info;
	size_t hl, gl;
	if (level != 100)
		return ERROR_INVALID_LEVEL;
	if (!is_local(serverName))
		return ERROR_BAD_NETPATH;
	sk_hostname(host, sizeof host);
	hl = strlen(host) + 1;
	gl = strlen(group) + 1;
	info = calloc(1, sizeof(WKSTA_INFO_100) + hl + gl);
	if (info == NULL)
		return 8;
	info->platformID = 500;
	info->computerName = (char *)(info + 1);
	info->lanGroup = info->computerName + hl;
	memcpy(info->computerName, host, hl);
	memcpy(info->lanGroup, group, gl);
	if (uname(&u) == 0)
	{
		info->versionMajor = (uint32_t)atoi(u.release);
		info->versionMinor = strchr(u.release, '.') ? (uint32_t)atoi(strchr(u.release, '.') + 1) : 0;
	}
	*buffer = info;
	return NERR_Success;
}

void NetApiBufferFree(void *buffer)
{
	free(buffer);
}

/* NetSetupMachine (1) and NetSetupDnsMachine (5) check the name's form; NetSetupWorkgroup (2) and
   NetSetupDomain (3) accept only this machine's workgroup; NetSetupNonExistentDomain (4) accepts
   any other name. */
uint32_t NetValidateName(const uint16_t *server, const uint16_t *name, void *account, void *password, uint32_t nameType)
{
	char n[256];
	size_t i;
	(void)account; (void)password;
	if (!is_local(server))
		return ERROR_BAD_NETPATH;
	if (name == NULL)
		return ERROR_INVALID_PARAMETER;
	for (i = 0; name[i] && i + 1 < sizeof n; i++)
		n[i] = (name[i] < 0x80) ? (char)name[i] : '?';
	n[i] = 0;
	if (i == 0 || strpbrk(n, "\\/:*?\"<>| ") != NULL)
		return ERROR_INVALID_NAME;
	switch (nameType)
	{
	case 1: case 5:
		return NERR_Success;
	case 2: case 3:
		return strcasecmp(n, sk_workgroup()) == 0 ? NERR_Success : ERROR_NO_SUCH_DOMAIN;
	case 4:
		return strcasecmp(n, sk_workgroup()) == 0 ? 2224u : NERR_Success;
	}
	return ERROR_INVALID_PARAMETER;
}
