/* Stand-in for the licence server's host library lscore.dll (LORRITOR.TALBEZO.Licensing Internal_LSMAPI, LsmServer): the
   licence server that hosts the product's licence provider and refuses every licence. Where the
   server hosts LORRITOR.TALBEZO.Licensing's COM-visible LsmProvider, this one creates it in the running Mono process
   through Mono's embedding API: Load(ProviderPath, ProviderTypeName), Init(product code, server
   version), GetProviderInfo. Holding no licence, the trial over, it revokes every feature in use
   (GetFeatureUsage, then RevokeFeature of that many) when it starts and on every LsShowStatus
   (lsapi.c), and shows the status through the provider's message handler. A process that has not
   started the server (the console) gets it, with the product's provider, on its first
   LsShowStatus. The mono_* functions are those of the running runtime (the mono program exports
   them), so the library does not link Mono's. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>
#include "lscore.h"

#define E_ERROR_UNKNOWN 0x80004005u
#define E_INVALIDARG 0x80070057u
#define LS_VERSION 1u
#define PROVIDER_MANAGED 1u
/* SKDefs Licensing.MessageType */
#define MSG_TRYBUY_WARNING 6u
#define MSG_TRYBUY_STOP 7u

static pthread_mutex_t server_lock = PTHREAD_MUTEX_INITIALIZER;
static LSSInitParam server;
static MonoDomain *server_domain;
static uint32_t provider_handle;


/* Calls a public method of obj by name; a managed exception is reported (its first line) on
   standard error. */
static int call(MonoObject *obj, const char *name, int argc, void **args, MonoObject **result)
{
	MonoMethod *method = mono_class_get_method_from_name(mono_object_get_class(obj), name, argc);
	MonoObject *exc = NULL, *value;
	MonoString *text;
	char *s, *end;
	if (method == NULL)
	{
		fprintf(stderr, "Licence server: the provider has no method %s\n", name);
		return -1;
	}
	value = mono_runtime_invoke(method, obj, args, &exc);
	if (exc != NULL)
	{
		text = mono_object_to_string(exc, NULL);
		s = text != NULL ? mono_string_to_utf8(text) : NULL;
		end = s != NULL ? strchr(s, '\n') : NULL;
		if (end != NULL)
			*end = 0;
		fprintf(stderr, "Licence server: %s failed: %s\n", name, s != NULL ? s : "");
		mono_free(s);
		return -1;
	}
	if (result != NULL)
		*result = value;
	return 0;
}

/* Creates LORRITOR.TALBEZO.Licensing's LsmProvider in the caller's application domain, has it load the provider named by
   the parameters (a file beside the program's assemblies) and starts it. */
static uint32_t host(const LSSInitParam *param)
{
	MonoDomain *domain = mono_domain_get();
	MonoAssemblyName *name;
	MonoAssembly *licensing;
	MonoImageOpenStatus status;
	MonoClass *type;
	MonoObject *provider, *info = NULL, *productName = NULL;
	const char *file, *slash;
	char path[4096], *s;
	uint32_t productCode = param->ProductCode, version = LS_VERSION;
	void *args[2];

	if (domain == NULL)
	{
		domain = mono_get_root_domain();
		if (domain == NULL)
			return E_ERROR_UNKNOWN;
		mono_thread_attach(domain);
	}
	name = mono_assembly_name_new("LORRITOR.TALBEZO.Licensing");
	licensing = mono_assembly_load(name, NULL, &status);
	mono_assembly_name_free(name);
	type = licensing != NULL ? mono_class_from_name(mono_assembly_get_image(licensing), "LORRITOR.TALBEZO.Licensing", "LsmProvider") : NULL;
	if (type == NULL)
	{
		fprintf(stderr, "Licence server: LORRITOR.TALBEZO.Licensing.LsmProvider not found\n");
		return E_ERROR_UNKNOWN;
	}
	provider = mono_object_new(domain, type);
	mono_runtime_object_init(provider);

	file = mono_image_get_filename(mono_assembly_get_image(licensing));
	slash = strrchr(file, '/');
	if (param->ProviderPath[0] == '/' || slash == NULL)
		snprintf(path, sizeof path, "%s", param->ProviderPath);
	else
		snprintf(path, sizeof path, "%.*s/%s", (int)(slash - file), file, param->ProviderPath);
	args[0] = mono_string_new(domain, path);
	args[1] = mono_string_new(domain, param->ProviderTypeName);
	if (call(provider, "Load", 2, args, NULL) != 0)
		return E_ERROR_UNKNOWN;
	args[0] = &productCode;
	args[1] = &version;
	if (call(provider, "Init", 2, args, NULL) != 0)
		return E_ERROR_UNKNOWN;
	args[0] = &info;
	if (call(provider, "GetProviderInfo", 1, args, NULL) != 0 || info == NULL
		|| call(info, "get_ProductName", 0, NULL, &productName) != 0)
		return E_ERROR_UNKNOWN;
	s = productName != NULL ? mono_string_to_utf8((MonoString *)productName) : NULL;
	fprintf(stderr, "Licence server: product %u (%s), provider %s: no licence is held\n",
		productCode, s != NULL ? s : "", param->ProviderTypeName);
	mono_free(s);

	if (provider_handle != 0)
		mono_gchandle_free(provider_handle);
	provider_handle = mono_gchandle_new(provider, 0);
	server_domain = domain;
	return 0;
}

/* No licence is held and the trial is over: every feature in use is revoked, as often as used. */
static uint32_t revoke_all(void)
{
	MonoObject *provider = mono_gchandle_get_target(provider_handle), *result = NULL;
	uint32_t feature, usage;
	void *args[2];
	for (feature = 1; feature <= LS_FEATURE_COUNT; feature++)
	{
		args[0] = &feature;
		if (call(provider, "GetFeatureUsage", 1, args, &result) != 0)
			return E_ERROR_UNKNOWN;
		usage = *(uint32_t *)mono_object_unbox(result);
		if (usage == 0)
			continue;
		args[1] = &usage;
		if (call(provider, "RevokeFeature", 2, args, NULL) != 0)
			return E_ERROR_UNKNOWN;
		fprintf(stderr, "Licence server: feature %u revoked on %u computers (no licence, trial over)\n", feature, usage);
	}
	return 0;
}

/* The status as the provider's message handler shows it: the try-and-buy period is over. */
static uint32_t show_status(uint32_t productCode, int32_t trialEndMessage)
{
	MonoObject *handler = NULL;
	uint32_t trial = LS_TRIAL_HOURS, remaining = 0, message = trialEndMessage ? MSG_TRYBUY_STOP : MSG_TRYBUY_WARNING;
	MonoBoolean force = 0;
	void *args[3];
	args[0] = &handler;
	if (call(mono_gchandle_get_target(provider_handle), "GetMesssageHandler", 1, args, NULL) != 0 || handler == NULL)
		return E_ERROR_UNKNOWN;
	args[0] = &productCode;
	args[1] = &trial;
	args[2] = &remaining;
	if (call(handler, "Initialize", 3, args, NULL) != 0)
		return E_ERROR_UNKNOWN;
	args[0] = &message;
	args[1] = &force;
	return call(handler, "DisplayMessage", 2, args, NULL) != 0 ? E_ERROR_UNKNOWN : 0;
}

/* The server serves in its callers' threads, so it never blocks. */
uint32_t StartLicenseServer(LSSInitParam initParam, int32_t nonBlocking)
{
	uint32_t rc;
	(void)nonBlocking;
	if (initParam.ProviderPath[0] == 0 || initParam.ProviderTypeName[0] == 0)
		return E_INVALIDARG;
	pthread_mutex_lock(&server_lock);
	server = initParam;
	rc = host(&server);
	if (rc == 0)
		rc = revoke_all();
	pthread_mutex_unlock(&server_lock);
	return rc;
}

uint32_t StopLicenseServer(void)
{
	pthread_mutex_lock(&server_lock);
	if (provider_handle != 0)
		mono_gchandle_free(provider_handle);
	provider_handle = 0;
	server_domain = NULL;
	memset(&server, 0, sizeof server);
	pthread_mutex_unlock(&server_lock);
	return 0;
}

uint32_t LsServerShowStatus(uint32_t productCode, int32_t trialEndMessage)
{
	uint32_t rc = 0;
	pthread_mutex_lock(&server_lock);
	if (server.ProviderPath[0] == 0)
	{
		server.MySize = sizeof server;
		server.PortNumber = LS_PORT;
		server.ProductCode = LS_PRODUCT_CODE;
		server.ProviderType = PROVIDER_MANAGED;
		strcpy(server.ProviderPath, LS_PROVIDER_FILE);
		strcpy(server.ProviderTypeName, LS_PROVIDER_TYPE);
	}
	if (productCode != server.ProductCode)
		rc = E_INVALIDARG;
	else if (provider_handle == 0 || server_domain != mono_domain_get())
		rc = host(&server);
	if (rc == 0)
		rc = revoke_all();
	pthread_mutex_unlock(&server_lock);
	return rc == 0 ? show_status(productCode, trialEndMessage) : rc;
}
