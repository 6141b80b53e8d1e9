/* Stand-in for the Windows advapi32.dll sign-in that the product's SKDB library asks (LogonUserA):
   checks the name and password against this host's account list (hostinfo.h). Strings are UTF-8.
   The token it hands out needs no closing. */
#include <stdint.h>
#include "hostinfo.h"

int LogonUserA(const char *user, const char *domain, const char *password, uint32_t logonType,
	uint32_t provider, void **token)
{
	static int session;
	(void)logonType; (void)provider;
	*token = NULL;
	if (user == NULL || !sk_account_valid(domain, user, password))
		return 0;
	*token = &session;
	return 1;
}
