/* SKHelper.dll / skhelper.dll: the product's helper library (LORRITOR.Sitekeeper.ManagedInterface SKHelper, BELMEDOR WinAPIFunction).
   CreateKeys makes the settings store (mreg.h) and the registry values the managed code reads;
   GetSourcePath gives the install folder (the folder of this library); ImportDBConfig checks that
   the central database settings are in the store; CreateNamedEvent creates or opens a named event
   that every process (service and console) shares, through the system's (kernel32) events. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "mreg.h"
#include "wstr.h"

#define ERROR_FILE_NOT_FOUND 2u
#define ERROR_ACCESS_DENIED 5u
#define ERROR_INSUFFICIENT_BUFFER 122u
#define SOURCE_PATH_CAPACITY 256u

/* kernel32 */
void *CreateEventA(void *attributes, int manualReset, int initialState, const char *name);

/* HKLM\Software\Fabrikam Ltd.\Sitekeeper and the values read there: ServerID (DWORD, scopes the
   SKUser and Credential rows of this server) and ShowDiagPopup (DWORD, the diagnostic pop-up,
   shown by default). Values already present are kept. */
uint32_t CreateKeys(void)
{
	static const char *defaults[][3] = {
		{ "ServerID", "int", "1" },
		{ "ShowDiagPopup", "int", "1" },
	};
	size_t i;
	for (i = 0; i < sizeof defaults / sizeof defaults[0]; i++)
	{
		char *v = mreg_get(SK_REGKEY, defaults[i][0], NULL);
		if (v == NULL && mreg_set(SK_REGKEY, defaults[i][0], defaults[i][1], defaults[i][2]) != 0)
			return ERROR_ACCESS_DENIED;
		free(v);
	}
	return 0;
}

/* The central database settings (SKDefs Database.DefaultDBConfigName) are in the store. */
uint32_t ImportDBConfig(void)
{
	char *v = mreg_get(SK_REGKEY "\\Database\\Database Server Name of the Sitekeeper Central Database", "ServerName", NULL);
	if (v == NULL)
		return ERROR_FILE_NOT_FOUND;
	free(v);
	return 0;
}

/* The folder this library was installed in, without a trailing separator. */
uint32_t GetSourcePath(uint16_t *path)
{
	Dl_info info;
	char *dir, *slash;
	int n;
	if (dladdr((void *)GetSourcePath, &info) == 0 || info.dli_fname == NULL)
		return ERROR_FILE_NOT_FOUND;
	dir = realpath(info.dli_fname, NULL);
	if (dir == NULL)
		return ERROR_FILE_NOT_FOUND;
	slash = strrchr(dir, '/');
	if (slash != NULL)
		*(slash == dir ? slash + 1 : slash) = 0;
	n = utf8_to_w16(dir, path, SOURCE_PATH_CAPACITY);
	free(dir);
	return n < 0 ? ERROR_INSUFFICIENT_BUFFER : 0;
}

/* The name crosses as UTF-8 (CharSet.Auto on Linux). */
void *CreateNamedEvent(void *attributes, int manualReset, int initialState, const char *name)
{
	(void)attributes;
	return CreateEventA(NULL, manualReset, initialState, name);
}
