/* Stand-in for the licence server's host library lscore.dll (003 Internal_LSMAPI): starting and
   stopping the refusing licence server of lsapi.c, which needs no process of its own. Nothing in
   the code calls these (LsmServer is private). */
#include <stdint.h>

/* LSSInitParam as Mono marshals it (CharSet.Auto: the inline strings are single-byte). */
typedef struct
{
	uint32_t MySize;
	uint32_t PortNumber;
	uint32_t ProductCode;
	uint32_t ProviderType;
	char ProviderPath[260];
	char ProviderTypeName[260];
	char LogFileName[260];
	char ProductName[128];
	char RegKeyName[128];
	int32_t bNoRPCListen;
	uint32_t Reserved;
} LSSInitParam;

/* The struct is passed by value. */
uint32_t StartLicenseServer(LSSInitParam initParam, int32_t nonBlocking)
{
	(void)initParam; (void)nonBlocking;
	return 0;
}

uint32_t StopLicenseServer(void)
{
	return 0;
}
