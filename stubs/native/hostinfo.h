/* This machine's name and workgroup, as the Windows API stand-ins report them. */
#ifndef SK_HOSTINFO_H
#define SK_HOSTINFO_H
#include <stddef.h>

/* The workgroup: the SITEKEEPER_WORKGROUP environment setting, "WORKGROUP" when unset. */
const char *sk_workgroup(void);
/* This host's name without its domain. */
void sk_hostname(char *out, size_t cap);



/* The host's account list and shares: the file named by SITEKEEPER_HOSTACCOUNTS, else
   "hostaccounts" beside these libraries. Lines "account DOMAIN\user password" and
   "share NAME FOLDER" (a local folder standing for \\thishost\NAME); '#' starts a comment. */
int sk_account_valid(const char *domain, const char *user, const char *password);
/* The folder of share NAME on this host, or NULL (caller frees). */
char *sk_share_folder(const char *name);
#endif
