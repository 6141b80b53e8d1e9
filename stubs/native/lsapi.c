/* Stand-in for the licence server's client library lsapi.dll (LORRITOR.TALBEZO.Licensing Internal_LSMAPI): a licence
   server that is up and refuses every licence. Connections open; no licence is held, granted,
   inserted or enabled, and the trial is over. Nothing (setting, date or file) changes that.
   LsShowStatus has the server (lscore.c, hosting the product's provider) revoke all use and show
   the status.
   CharSet.Auto structs (LicenseInfo) cross with UTF-8 inline strings, as Mono lays them out on
   Linux; LPWStr strings are UTF-16. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "lsapi.h"
#include "lscore.h"

/* LorritorLicensingException.Error codes */
#define E_ERROR_UNKNOWN 0x80004005u
#define LS_SLF_INVALID_LICENSEID 0x80040201u
#define E_INVALIDARG 0x80070057u
#define E_HANDLE 0x80070006u

#define CONNECTION_MAGIC 0x4C53434Eu
#define LS_VERSION 1u

typedef struct
{
	uint32_t magic;
	uint32_t port;
} connection;


static int valid(void *h)
{
	return h != NULL && ((connection *)h)->magic == CONNECTION_MAGIC;
}

uint32_t InitLsConnection(void **connectionOut, uint32_t port, const uint16_t *serverName)
{
	connection *c = calloc(1, sizeof(connection));
	(void)serverName;
	if (c == NULL)
		return E_ERROR_UNKNOWN;
	c->magic = CONNECTION_MAGIC;
	c->port = port;
	*connectionOut = c;
	return 0;
}

uint32_t CloseLsConnection(void **connectionRef)
{
	if (connectionRef == NULL || !valid(*connectionRef))
		return E_HANDLE;
	((connection *)*connectionRef)->magic = 0;
	free(*connectionRef);
	*connectionRef = NULL;
	return 0;
}

/* The licence (SLF or LMF) is not accepted. */
uint32_t LsInsertLicense(void *h, uint32_t productCode, uint32_t noErrorUi, uint32_t length, uint8_t *data)
{
	(void)productCode; (void)noErrorUi; (void)length; (void)data;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsInsertLMF(void *h, uint32_t productCode, uint32_t noErrorUi, uint32_t length, uint8_t *data)
{
	(void)productCode; (void)noErrorUi; (void)length; (void)data;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsAddOrRemoveLicense(void *h, uint32_t productCode)
{
	(void)productCode;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsDeleteLicense(void *h, uint32_t productCode, const uint16_t *licenseId)
{
	(void)productCode; (void)licenseId;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsIsFeatureEnabled(void *h, uint32_t productCode, uint32_t feature, int32_t *enabled)
{
	(void)productCode; (void)feature;
	*enabled = 0;
	return valid(h) ? 0 : E_HANDLE;
}

/* No licences, none in use, the trial over. */
uint32_t LsGetLicenseInfo(void *h, uint32_t productCode, uint32_t feature, uint32_t size, LicenseInfo *info)
{
	if (!valid(h))
		return E_HANDLE;
	if (info == NULL || size < sizeof(LicenseInfo))
		return E_INVALIDARG;
	memset(info, 0, sizeof(LicenseInfo));
	info->mySize = size;
	info->uProductCode = productCode;
	info->uFeatureNumber = feature;
	info->uLSBuildNumber = LS_VERSION;
	info->uTrailPeriod = LS_TRIAL_HOURS;
	info->bTryBuyMode = 1;
	info->bTryBuyExpired = 1;
	info->bNoSufficientLicenses = 1;
	return 0;
}

/* The licence list as XML, with no licence in it. The string is allocated with malloc, which
   Mono frees after copying it. */
uint32_t LsGetLicenseInfoXMLEx(void *h, uint32_t productCode, uint16_t **xml, uint64_t *memoryId)
{
	static const char text[] = "<LicenseInfo_V1><AvilableLicense/></LicenseInfo_V1>";
	uint16_t *w;
	size_t i;
	(void)productCode;
	*memoryId = 0;
	if (!valid(h))
		return E_HANDLE;
	w = malloc(sizeof text * 2);
	for (i = 0; i < sizeof text; i++)
		w[i] = (uint16_t)text[i];
	*xml = w;
	return 0;
}

uint32_t LsFreeMemory(uint64_t memoryId)
{
	(void)memoryId;
	return 0;
}

uint32_t LsGetProviderVersion(void *h, uint32_t productCode, uint32_t *version)
{
	(void)productCode;
	*version = 0;
	return valid(h) ? 0 : E_HANDLE;
}

uint32_t LsGetVersion(void *h, uint32_t *version)
{
	*version = LS_VERSION;
	return valid(h) ? 0 : E_HANDLE;
}

uint32_t LsIOCtrl(void *h, uint32_t productCode, uint32_t action, uint32_t inLength, uint8_t inData,
	uint32_t *outLength, uint8_t *outData, uint32_t *userParam)
{
	(void)productCode; (void)action; (void)inLength; (void)inData; (void)userParam;
	*outLength = 0;
	*outData = 0;
	return valid(h) ? E_ERROR_UNKNOWN : E_HANDLE;
}

/* No licence, so no usage can be counted. */
uint32_t LsIncrementFeatureUsage(void *h, uint32_t productCode, uint32_t feature)
{
	(void)productCode; (void)feature;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsInstallFeatures(void *h, uint32_t productCode, uint32_t feature, uint32_t deviceCount,
	uint32_t inLength, uint8_t *inData, uint32_t *userParam)
{
	(void)productCode; (void)feature; (void)deviceCount; (void)inLength; (void)inData; (void)userParam;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsUninstallFeatures(void *h, uint32_t productCode, uint32_t feature, uint32_t deviceCount,
	uint32_t inLength, uint8_t *inData, uint32_t *userParam)
{
	(void)productCode; (void)feature; (void)deviceCount; (void)inLength; (void)inData; (void)userParam;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

/* Nothing is enabled, so nothing can be restored. */
uint32_t LsSetFeatureState(void *h, uint32_t productCode, uint32_t feature, uint32_t stateType, uint32_t state)
{
	(void)productCode; (void)feature; (void)stateType; (void)state;
	return valid(h) ? LS_SLF_INVALID_LICENSEID : E_HANDLE;
}

uint32_t LsSendHealthPacket(void *h, uint32_t productCode)
{
	(void)productCode;
	return valid(h) ? 0 : E_HANDLE;
}

/* The server revokes every feature in use and its provider's message handler shows the status. */
uint32_t LsShowStatus(void *h, uint32_t productCode, uint32_t feature, int32_t trialEndMessage)
{
	(void)feature;
	if (!valid(h))
		return E_HANDLE;
	return LsServerShowStatus(productCode, trialEndMessage);
}

void *LsLockServer(uint32_t productCode, uint32_t timeout, uint32_t waitStatus)
{
	static connection lock_token = { CONNECTION_MAGIC, 0 };
	(void)productCode; (void)timeout; (void)waitStatus;
	return &lock_token;
}

uint32_t LsReleaseServer(uint32_t productCode, void *lockHandle)
{
	(void)productCode;
	return valid(lockHandle) ? 0 : E_HANDLE;
}
