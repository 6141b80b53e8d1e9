/* The settings store: Mono keeps Microsoft.Win32.Registry in files (one values.xml per key under
   $MONO_REGISTRY_PATH or /etc/mono/registry, key folders in lower case). The native libraries read
   and write the same files, so the managed code and they share one store. */
#ifndef SK_MREG_H
#define SK_MREG_H

/* HKLM\Software\Fabrikam Ltd.\Sitekeeper, as SKDefs.RegKey.Sitekeeper names it. */
#define SK_REGKEY "Software\\Fabrikam Ltd.\\Sitekeeper"

/* Reads value name of HKLM\key; returns a new string (caller frees) or NULL when missing. The type
   ("string", "int", ...) is copied into type when not NULL (32 bytes). */
char *mreg_get(const char *key, const char *name, char *type);
/* Writes value name of HKLM\key (creating the key); type is "string" or "int". 0 on success. */
int mreg_set(const char *key, const char *name, const char *type, const char *value);
/* The folder of HKLM\key (caller frees). */
char *mreg_dir(const char *key);

#endif
