/* Stand-in for SKCore.dll, the product's native engine that scans machines and pushes installs
   (a server that commands other machines; LORRITOR.Sitekeeper.ManagedInterface SKCore). Start and stop do not do that work, and
   RunTask, the scheduler's hand-over of a task for one machine, answers without doing it.
   GetLSInfo / GetBuyURL / GetUpdateURL report what the licence server (lsapi) gives, with the URLs
   from the settings store (values BuyURL and UpdateURL of HKLM\Software\Fabrikam Ltd.\Sitekeeper).
   SetRemoteMachineConfig keeps each group's configuration string in the settings store and
   GetRemoteMachineConfig gives it back. StartLicensingServer starts the licence server (lscore)
   with the product's provider. Strings cross as UTF-16 (LPWStr). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "../../native/mreg.h"
#include "../../native/wstr.h"
#include "lsapi.h"
#include "lscore.h"

#define ERROR_FILE_NOT_FOUND 2u
#define ERROR_INVALID_HANDLE 6u
#define ERROR_MORE_DATA 234u
#define ERROR_INVALID_PARAMETER 87u
#define URL_CAPACITY 2048u
#define SK_CONFIG_KEY SK_REGKEY "\\RemoteMachineConfig"


static volatile int engine_running, licensing_running;

uint32_t StartServer(uint64_t *handle, int32_t wait)
{
	(void)wait;
	engine_running = 1;
	*handle = 1;
	return 0;
}

uint32_t StopServer(uint64_t handle)
{
	if (handle != 1 || !engine_running)
		return ERROR_INVALID_HANDLE;
	engine_running = 0;
	return 0;
}

uint32_t StartLicensingServer(void)
{
	LSSInitParam param;
	uint32_t rc;
	memset(&param, 0, sizeof param);
	param.MySize = sizeof param;
	param.PortNumber = LS_PORT;
	param.ProductCode = LS_PRODUCT_CODE;
	param.ProviderType = 1;	/* ProviderType.Managed */
	strcpy(param.ProviderPath, LS_PROVIDER_FILE);
	strcpy(param.ProviderTypeName, LS_PROVIDER_TYPE);
	strcpy(param.ProductName, "Sitekeeper");
	strcpy(param.RegKeyName, SK_REGKEY);
	rc = StartLicenseServer(param, 1);
	licensing_running = rc == 0;
	return rc;
}

uint32_t StopLicensingServer(void)
{
	licensing_running = 0;
	return StopLicenseServer();
}

/* Task types (SKDefs): 0 inventory scan, 1 push install, 2 agent scan. */
uint32_t RunTask(uint32_t jobId, uint32_t taskId, uint32_t taskType, const uint16_t *domainName,
	const uint16_t *machineName, const uint16_t *taskData)
{
	(void)jobId; (void)taskId; (void)domainName; (void)taskData;
	if (taskType > 2 || machineName == NULL || machineName[0] == 0)
		return ERROR_INVALID_PARAMETER;
	return 0;
}

/* Try-and-buy mode and the trial hours left, from the licence server. */
static uint32_t ls_state(int *tryBuy, int *hours)
{
	void *c = NULL;
	LicenseInfo li;
	uint32_t rc = InitLsConnection(&c, LS_PORT, NULL);
	if (rc != 0)
		return rc;
	memset(&li, 0, sizeof li);
	li.mySize = sizeof li;
	rc = LsGetLicenseInfo(c, LS_PRODUCT_CODE, 0, sizeof li, &li);
	CloseLsConnection(&c);
	if (rc != 0)
		return rc;
	*tryBuy = li.bTryBuyMode ? 1 : 0;
	if (hours != NULL)
		*hours = (int)li.uRemainingTrailPeriod;
	return 0;
}

static void setting_url(const char *name, uint16_t *out)
{
	char *url = mreg_get(SK_REGKEY, name, NULL);
	utf8_to_w16(url != NULL ? url : "", out, URL_CAPACITY);
	free(url);
}

uint32_t GetLSInfo(int *tryBuy, int *remainingHours, uint16_t *buyURL)
{
	setting_url("BuyURL", buyURL);
	return ls_state(tryBuy, remainingHours);
}

uint32_t GetBuyURL(int *tryBuy, uint16_t *buyURL)
{
	setting_url("BuyURL", buyURL);
	return ls_state(tryBuy, NULL);
}

uint32_t GetUpdateURL(int *tryBuy, uint16_t *updateURL)
{
	setting_url("UpdateURL", updateURL);
	return ls_state(tryBuy, NULL);
}

uint32_t SetRemoteMachineConfig(int groupId, const uint16_t *config)
{
	char name[16];
	char *text = w16_to_utf8(config);
	int rc;
	snprintf(name, sizeof name, "%d", groupId);
	rc = mreg_set(SK_CONFIG_KEY, name, "string", text);
	free(text);
	return rc == 0 ? 0 : ERROR_FILE_NOT_FOUND;
}

/* The engine keeps no machine-to-group map, so every machine gets the configuration of group 0
   (all machines). */
uint32_t GetRemoteMachineConfig(const uint16_t *machineName, uint16_t *config, int size)
{
	char *text = mreg_get(SK_CONFIG_KEY, "0", NULL);
	int n;
	(void)machineName;
	if (size <= 0)
		return ERROR_MORE_DATA;
	if (text == NULL)
	{
		config[0] = 0;
		return ERROR_FILE_NOT_FOUND;
	}
	n = utf8_to_w16(text, config, (size_t)size);
	free(text);
	return n < 0 ? ERROR_MORE_DATA : 0;
}
