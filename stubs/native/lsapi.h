/* The licence-server client API of the lsapi.dll stand-in, as the SKCore stand-in calls it. */
#ifndef SK_LSAPI_H
#define SK_LSAPI_H
#include <stdint.h>

/* LicenseInfo as Mono marshals it (CharSet.Auto: FeatureName is 65 single-byte characters). */
typedef struct
{
	uint32_t mySize;
	uint32_t uProductCode;
	uint32_t uNumberOfLicenses;
	uint32_t uNumberOfLicensesInUse;
	uint32_t uNumberOfRevokedLicenses;
	uint32_t uTrailPeriod;
	uint32_t uRemainingTrailPeriod;
	int32_t bTryBuyMode;
	uint32_t uMaintenanceLicenseCount;
	uint32_t uOriginatorID;
	uint32_t uResellerID;
	uint32_t uLSBuildNumber;
	uint32_t uProductType;
	uint32_t uLicenseID;
	char FeatureName[65];
	uint32_t uFeatureNumber;
	uint32_t bNoSufficientLicenses;
	uint32_t uLicensesNeeded;
	uint32_t uAvailableLicenses;
	uint32_t uNumberOfTrialLicense;
	uint32_t uMaxUsage;
	uint32_t uCurrentUsage;
	int32_t bTryBuyDisabled;
	int32_t bTryBuyExpired;
} LicenseInfo;

uint32_t InitLsConnection(void **connection, uint32_t port, const uint16_t *serverName);
uint32_t CloseLsConnection(void **connection);
uint32_t LsGetLicenseInfo(void *h, uint32_t productCode, uint32_t feature, uint32_t size, LicenseInfo *info);

#endif
