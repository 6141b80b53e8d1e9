/* The licence server host of the lscore.dll stand-in, as the SKCore and lsapi stand-ins call it. */
#ifndef SK_LSCORE_H
#define SK_LSCORE_H
#include <stdint.h>

/* The product the server holds no licence for: Sitekeeper (SKDefs Licensing), its provider
   (010 LSProv, beside the program's assemblies) and its features, numbered 1 and 2. */
#define LS_PRODUCT_CODE 2u
#define LS_PORT 31052u
#define LS_PROVIDER_FILE "LORRITOR.Sitekeeper.LSProv.dll"
#define LS_PROVIDER_TYPE "LORRITOR.Sitekeeper.LSProv.LSProv"
#define LS_FEATURE_COUNT 2u
/* The trial, 30 days in hours, is over. */
#define LS_TRIAL_HOURS 720u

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

uint32_t StartLicenseServer(LSSInitParam initParam, int32_t nonBlocking);
uint32_t StopLicenseServer(void);
/* What LsShowStatus asks of the server: revoke all use, then show the trial's end through the
   provider's message handler. */
uint32_t LsServerShowStatus(uint32_t productCode, int32_t trialEndMessage);

#endif
