/* SKDB.dll: the product's database helper library (LORRITOR.Sitekeeper.ManagedInterface SKDB, SKHelper.ImportInventory).
   - GetDatabaseSettings / SetDatabaseSettings keep MARSHELD_DB_SETTINGS per key name in the
     settings store (mreg.h), under HKLM\Software\Fabrikam Ltd.\Sitekeeper\Database\<key name>,
     the password encrypted for the key name.
   - EncryptStringForUser / DecryptStringForUser: AES-256-CBC with a key derived from this
     machine's secret (kept in the store) and the user name; the text is base64 of IV + cipher.
   - CreateNewUser, GetLogonUserID, GetUserIdFromUserName find or add the user in table SKUser of
     the central database (the settings of Database.DefaultDBConfigName), scoped by the ServerID
     value; AddDomainCredentialForUser stores the user's credential in table Credential. The
     database is reached through FreeTDS (db-lib, TDS 7.4), with parameters through sp_executesql.
   - GetSQLListStr lists the SQL servers this machine knows: the configured ones.
   - VerifyPassword and ValidateShareAccess ask the host (advapi32 LogonUser, mpr
     WNetAddConnection2).
   - ImportInventory loads an inventory data file into the current inventory (HistoryID 0): the
     XML of the inventory-by-machine reports (LORRITOR.Sitekeeper.Reports), <Report><M><mn/><dn/> with software
     <P><pn/><fn/><pb/><v/></P> and hardware <H><cl/><fn/><ma/><d/><hi><ai/></hi></H>; the ids in
     the file are those of the database it came from and are not used.
   Strings cross as UTF-16 (LPWStr); the struct's inline strings as UTF-8 (CharSet.Auto). */
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <libxml/parser.h>
#include <libxml/tree.h>
#include <openssl/evp.h>
#include <openssl/hmac.h>
#include <openssl/rand.h>
#include <sybfront.h>
#include <sybdb.h>
#include "mreg.h"
#include "wstr.h"

#define ERROR_FILE_NOT_FOUND 2u
#define ERROR_ACCESS_DENIED 5u
#define ERROR_INVALID_DATA 13u
#define ERROR_INVALID_PARAMETER 87u
#define ERROR_INSUFFICIENT_BUFFER 122u
#define ERROR_MORE_DATA 234u
#define ERROR_LOGON_FAILURE 1326u
#define ERROR_DATABASE_FAILURE 4313u
#define ERROR_NOT_FOUND 1168u

#define SK_DB_KEY SK_REGKEY "\\Database"
#define SK_SECRET_KEY SK_REGKEY "\\Security"
#define SK_CENTRAL_DB "Database Server Name of the Sitekeeper Central Database"
#define SERVER_LIST_CAPACITY 4096u

typedef struct
{
	char SQLServerName[128];
	char DatabaseName[128];
	char UserName[128];
	char Password[128];
	uint32_t WindowsAuthentication;
} MARSHELD_DB_SETTINGS;

/* ---------------------------------------------------------------- encryption */

static int machine_secret(unsigned char secret[32])
{
	char *hex = mreg_get(SK_SECRET_KEY, "Key", NULL);
	int i;
	if (hex == NULL || strlen(hex) != 64)
	{
		char buf[65];
		free(hex);
		if (RAND_bytes(secret, 32) != 1)
			return -1;
		for (i = 0; i < 32; i++)
			sprintf(buf + i * 2, "%02x", secret[i]);
		if (mreg_set(SK_SECRET_KEY, "Key", "string", buf) != 0)
			return -1;
		/* another process may have written first: use what the store holds */
		hex = mreg_get(SK_SECRET_KEY, "Key", NULL);
		if (hex == NULL)
			return -1;
	}
	for (i = 0; i < 32; i++)
	{
		unsigned int b;
		sscanf(hex + i * 2, "%2x", &b);
		secret[i] = (unsigned char)b;
	}
	free(hex);
	return 0;
}

/* The per-user key: HMAC-SHA256(machine secret, lower-case user name). */
static int user_key(const char *user, unsigned char key[32])
{
	unsigned char secret[32];
	unsigned int len = 32;
	char *lower = strdup(user), *p;
	for (p = lower; *p; p++)
		*p = (char)tolower((unsigned char)*p);
	if (machine_secret(secret) != 0 || HMAC(EVP_sha256(), secret, 32, (unsigned char *)lower, strlen(lower), key, &len) == NULL)
	{
		free(lower);
		return -1;
	}
	free(lower);
	return 0;
}

/* base64(IV + AES-256-CBC(plain)); NULL on failure. */
static char *encrypt_text(const char *user, const char *plain)
{
	unsigned char key[32], *buf;
	char *out;
	int n1 = 0, n2 = 0, len = (int)strlen(plain);
	EVP_CIPHER_CTX *ctx;
	if (user_key(user, key) != 0)
		return NULL;
	buf = malloc((size_t)len + 48);
	if (RAND_bytes(buf, 16) != 1)
	{
		free(buf);
		return NULL;
	}
	ctx = EVP_CIPHER_CTX_new();
	if (EVP_EncryptInit_ex(ctx, EVP_aes_256_cbc(), NULL, key, buf) != 1
		|| EVP_EncryptUpdate(ctx, buf + 16, &n1, (const unsigned char *)plain, len) != 1
		|| EVP_EncryptFinal_ex(ctx, buf + 16 + n1, &n2) != 1)
	{
		EVP_CIPHER_CTX_free(ctx);
		free(buf);
		return NULL;
	}
	EVP_CIPHER_CTX_free(ctx);
	out = malloc(((size_t)(16 + n1 + n2) + 2) / 3 * 4 + 1);
	EVP_EncodeBlock((unsigned char *)out, buf, 16 + n1 + n2);
	free(buf);
	return out;
}

static char *decrypt_text(const char *user, const char *text)
{
	unsigned char key[32], *buf;
	char *out;
	int len = (int)strlen(text), raw, n1 = 0, n2 = 0;
	EVP_CIPHER_CTX *ctx;
	if (len == 0 || len % 4 != 0 || user_key(user, key) != 0)
		return NULL;
	buf = malloc((size_t)len);
	raw = EVP_DecodeBlock(buf, (const unsigned char *)text, len);
	if (raw < 0)
	{
		free(buf);
		return NULL;
	}
	if (len >= 2 && text[len - 1] == '=')
		raw -= (text[len - 2] == '=') ? 2 : 1;
	if (raw < 32 || (raw - 16) % 16 != 0)
	{
		free(buf);
		return NULL;
	}
	out = malloc((size_t)raw);
	ctx = EVP_CIPHER_CTX_new();
	if (EVP_DecryptInit_ex(ctx, EVP_aes_256_cbc(), NULL, key, buf) != 1
		|| EVP_DecryptUpdate(ctx, (unsigned char *)out, &n1, buf + 16, raw - 16) != 1
		|| EVP_DecryptFinal_ex(ctx, (unsigned char *)out + n1, &n2) != 1)
	{
		EVP_CIPHER_CTX_free(ctx);
		free(buf);
		free(out);
		return NULL;
	}
	EVP_CIPHER_CTX_free(ctx);
	free(buf);
	out[n1 + n2] = 0;
	return out;
}

/* The buffer is at least as long as the callers make it: max((plain + 25) * 2 + 1, 1025). */
uint32_t EncryptStringForUser(uint16_t *encrypted, const uint16_t *user, const uint16_t *plain)
{
	char *u = w16_to_utf8(user), *p = w16_to_utf8(plain), *e;
	size_t cap, plen = 0;
	uint32_t rc = 0;
	while (plain != NULL && plain[plen])
		plen++;
	cap = (plen + 25) * 2 + 1;
	if (cap < 1025)
		cap = 1025;
	e = encrypt_text(u, p);
	if (e == NULL)
		rc = ERROR_INVALID_DATA;
	else if (utf8_to_w16(e, encrypted, cap) < 0)
		rc = ERROR_INSUFFICIENT_BUFFER;
	free(u);
	free(p);
	free(e);
	return rc;
}

/* The buffer is as long as the encrypted text, which the plain text never exceeds. */
uint32_t DecryptStringForUser(uint16_t *plain, const uint16_t *user, const uint16_t *encrypted)
{
	char *u = w16_to_utf8(user), *e = w16_to_utf8(encrypted), *p;
	size_t cap = 0;
	uint32_t rc = 0;
	while (encrypted != NULL && encrypted[cap])
		cap++;
	p = decrypt_text(u, e);
	if (p == NULL)
		rc = ERROR_INVALID_DATA;
	else if (utf8_to_w16(p, plain, cap + 1) < 0)
		rc = ERROR_INSUFFICIENT_BUFFER;
	free(u);
	free(e);
	free(p);
	return rc;
}

/* ---------------------------------------------------------------- settings store */

/* The store key of a configuration name: separators in the name would open sub-keys. */
static char *settings_key(const char *name)
{
	size_t n = strlen(SK_DB_KEY) + strlen(name) + 2;
	char *k = malloc(n), *p;
	snprintf(k, n, "%s\\%s", SK_DB_KEY, name);
	for (p = k + strlen(SK_DB_KEY) + 1; *p; p++)
		if (*p == '\\' || *p == '/')
			*p = '_';
	return k;
}

static void copy_field(char *dst, const char *src)
{
	size_t n = strlen(src);
	if (n > 127)
	{
		n = 127;
		while (n > 0 && ((unsigned char)src[n] & 0xC0) == 0x80)
			n--;
	}
	memcpy(dst, src, n);
	dst[n] = 0;
}

static uint32_t load_settings(const char *name, MARSHELD_DB_SETTINGS *s)
{
	char *key = settings_key(name);
	char *server = mreg_get(key, "ServerName", NULL);
	char *db = mreg_get(key, "DatabaseName", NULL);
	char *user = mreg_get(key, "UserName", NULL);
	char *pwd = mreg_get(key, "Password", NULL);
	char *auth = mreg_get(key, "WindowsAuthentication", NULL);
	char *plain = NULL;
	uint32_t rc = 0;
	memset(s, 0, sizeof *s);
	if (server == NULL || db == NULL || user == NULL || pwd == NULL)
		rc = ERROR_FILE_NOT_FOUND;
	else if (*pwd && (plain = decrypt_text(name, pwd)) == NULL)
		rc = ERROR_INVALID_DATA;
	else
	{
		copy_field(s->SQLServerName, server);
		copy_field(s->DatabaseName, db);
		copy_field(s->UserName, user);
		copy_field(s->Password, plain ? plain : "");
		s->WindowsAuthentication = (auth != NULL && atoi(auth) != 0) ? 1 : 0;
	}
	free(key); free(server); free(db); free(user); free(pwd); free(auth); free(plain);
	return rc;
}

uint32_t GetDatabaseSettings(MARSHELD_DB_SETTINGS *settings, const uint16_t *keyName)
{
	char *name = w16_to_utf8(keyName);
	uint32_t rc = load_settings(name, settings);
	free(name);
	return rc;
}

uint32_t SetDatabaseSettings(const MARSHELD_DB_SETTINGS *settings, const uint16_t *keyName)
{
	char *name = w16_to_utf8(keyName), *key = settings_key(name), *pwd;
	char field[129];
	int bad = 0;
	memcpy(field, settings->Password, 128);
	field[128] = 0;
	pwd = (*field) ? encrypt_text(name, field) : strdup("");
	if (pwd == NULL)
		bad = 1;
	memcpy(field, settings->SQLServerName, 128);
	bad = bad || mreg_set(key, "ServerName", "string", field) != 0;
	memcpy(field, settings->DatabaseName, 128);
	bad = bad || mreg_set(key, "DatabaseName", "string", field) != 0;
	memcpy(field, settings->UserName, 128);
	bad = bad || mreg_set(key, "UserName", "string", field) != 0;
	bad = bad || mreg_set(key, "Password", "string", pwd) != 0;
	bad = bad || mreg_set(key, "WindowsAuthentication", "int", settings->WindowsAuthentication ? "1" : "0") != 0;
	free(pwd);
	free(key);
	free(name);
	return bad ? ERROR_ACCESS_DENIED : 0;
}

/* The server of the central database settings, "name#" as SKDB.GetServerList parses the
   comma-separated list. */
uint32_t GetSQLListStr(uint16_t *list, uint32_t *length)
{
	MARSHELD_DB_SETTINGS s;
	char text[SERVER_LIST_CAPACITY];
	size_t need;
	text[0] = 0;
	if (load_settings(SK_CENTRAL_DB, &s) == 0 && s.SQLServerName[0])
	{
		/* the list is comma separated: the default port is left out of "host,1433" */
		char *port = strchr(s.SQLServerName, ',');
		if (port != NULL && strcmp(port, ",1433") == 0)
			*port = 0;
		snprintf(text, sizeof text, "%s", s.SQLServerName);
	}
	strncat(text, "#", sizeof text - strlen(text) - 1);
	need = utf8_w16_len(text) + 1;
	*length = (uint32_t)need;
	if (need > SERVER_LIST_CAPACITY)
		return ERROR_MORE_DATA;
	utf8_to_w16(text, list, SERVER_LIST_CAPACITY);
	return 0;
}

/* ---------------------------------------------------------------- database */

static int msg_handler(DBPROCESS *p, DBINT no, int state, int sev, char *text, char *srv, char *proc, int line)
{
	(void)p; (void)no; (void)state; (void)sev; (void)text; (void)srv; (void)proc; (void)line;
	return 0;
}

static int err_handler(DBPROCESS *p, int sev, int dberr, int oserr, char *dberrstr, char *oserrstr)
{
	(void)p; (void)sev; (void)dberr; (void)oserr; (void)dberrstr; (void)oserrstr;
	return INT_CANCEL;
}

static pthread_once_t db_library_once = PTHREAD_ONCE_INIT;
static int db_library_ready;

static void init_db_library(void)
{
	if (dbinit() == FAIL)
		return;
	dbmsghandle(msg_handler);
	dberrhandle(err_handler);
	dbsetlogintime(15);
	db_library_ready = 1;
}

/* Opens the central database named by the settings store. */
static DBPROCESS *open_central(void)
{
	MARSHELD_DB_SETTINGS s;
	LOGINREC *login;
	DBPROCESS *p;
	char server[160], *c;
	if (load_settings(SK_CENTRAL_DB, &s) != 0 || s.SQLServerName[0] == 0)
		return NULL;
	pthread_once(&db_library_once, init_db_library);
	if (!db_library_ready)
		return NULL;
	/* "host,port" and "(local)" as SqlClient writes them; FreeTDS takes "host:port" */
	if (strcmp(s.SQLServerName, "(local)") == 0 || strcmp(s.SQLServerName, ".") == 0)
		snprintf(server, sizeof server, "localhost");
	else
		snprintf(server, sizeof server, "%s", s.SQLServerName);
	if ((c = strchr(server, ',')) != NULL)
		*c = ':';
	login = dblogin();
	DBSETLUSER(login, s.UserName);
	DBSETLPWD(login, s.Password);
	DBSETLAPP(login, "Sitekeeper");
	DBSETLCHARSET(login, "UTF-8");
	DBSETLVERSION(login, DBVERSION_74);
	p = dbopen(login, server);
	dbloginfree(login);
	if (p == NULL)
		return NULL;
	if (s.DatabaseName[0] && dbuse(p, s.DatabaseName) == FAIL)
	{
		dbclose(p);
		return NULL;
	}
	return p;
}

typedef struct
{
	const char *name;
	const char *text;	/* an nvarchar value, or NULL for an int */
	int32_t number;
} sql_param;

/* Runs stmt through sp_executesql with the parameters (declared in decl). When result is not
   NULL, the first column of the first row, read as an int, goes there (found set to 1). Returns
   0, or ERROR_DATABASE_FAILURE. */
static uint32_t sql_run(DBPROCESS *p, const char *stmt, const char *decl, const sql_param *params, int count,
	int32_t *result, int *found)
{
	int i;
	RETCODE rc;
	if (found)
		*found = 0;
	if (dbrpcinit(p, "sp_executesql", 0) == FAIL
		|| dbrpcparam(p, "@stmt", 0, SYBVARCHAR, -1, (DBINT)strlen(stmt), (BYTE *)stmt) == FAIL
		|| dbrpcparam(p, "@params", 0, SYBVARCHAR, -1, (DBINT)strlen(decl), (BYTE *)decl) == FAIL)
		return ERROR_DATABASE_FAILURE;
	for (i = 0; i < count; i++)
	{
		if (params[i].text != NULL)
			rc = dbrpcparam(p, params[i].name, 0, SYBVARCHAR, -1, (DBINT)strlen(params[i].text), (BYTE *)params[i].text);
		else
			rc = dbrpcparam(p, params[i].name, 0, SYBINT4, -1, -1, (BYTE *)&params[i].number);
		if (rc == FAIL)
			return ERROR_DATABASE_FAILURE;
	}
	if (dbrpcsend(p) == FAIL || dbsqlok(p) == FAIL)
		return ERROR_DATABASE_FAILURE;
	while ((rc = dbresults(p)) != NO_MORE_RESULTS)
	{
		if (rc == FAIL)
			return ERROR_DATABASE_FAILURE;
		while ((rc = dbnextrow(p)) != NO_MORE_ROWS)
		{
			if (rc == FAIL)
				return ERROR_DATABASE_FAILURE;
			if (result != NULL && found != NULL && !*found && dbnumcols(p) > 0)
			{
				DBINT v = 0;
				if (dbconvert(p, dbcoltype(p, 1), dbdata(p, 1), dbdatlen(p, 1), SYBINT4, (BYTE *)&v, sizeof v) > 0)
				{
					*result = v;
					*found = 1;
				}
			}
		}
	}
	return 0;
}

static int server_id(int32_t *id)
{
	char *v = mreg_get(SK_REGKEY, "ServerID", NULL);
	if (v == NULL)
		return -1;
	*id = atoi(v);
	free(v);
	return 0;
}

static const char FIND_USER[] = "SELECT UserID FROM SKUser WHERE LogonName = @LogonName AND ServerID = @ServerID";
static const char USER_DECL[] = "@LogonName nvarchar(83), @ServerID int";

/* The user's id in SKUser: 0 and *found = 0 when the user has no row. */
static uint32_t find_user(DBPROCESS *p, const char *user, int32_t *id, int *found)
{
	sql_param params[2];
	params[0].name = "@LogonName";
	params[0].text = user;
	params[1].name = "@ServerID";
	params[1].text = NULL;
	if (server_id(&params[1].number) != 0)
		return ERROR_FILE_NOT_FOUND;
	return sql_run(p, FIND_USER, USER_DECL, params, 2, id, found);
}

static uint32_t lookup_user(const uint16_t *userName, int32_t *id)
{
	char *user = w16_to_utf8(userName);
	DBPROCESS *p = open_central();
	int found = 0;
	uint32_t rc;
	if (p == NULL)
	{
		free(user);
		return ERROR_DATABASE_FAILURE;
	}
	rc = find_user(p, user, id, &found);
	dbclose(p);
	free(user);
	return (rc == 0 && !found) ? ERROR_NOT_FOUND : rc;
}

uint32_t GetLogonUserID(int32_t *userId, const uint16_t *userName)
{
	return lookup_user(userName, userId);
}

uint32_t GetUserIdFromUserName(const uint16_t *userName, uint32_t *userId)
{
	return lookup_user(userName, (int32_t *)userId);
}

/* Finds the user or adds it: one row per logon name and server. */
uint32_t CreateNewUser(const uint16_t *userName, uint32_t *userId)
{
	char *user = w16_to_utf8(userName);
	MARSHELD_DB_SETTINGS s;
	DBPROCESS *p;
	int32_t id = 0;
	int found = 0;
	uint32_t rc;
	*userId = 0;
	if (*user == 0)
	{
		free(user);
		return ERROR_INVALID_PARAMETER;
	}
	/* no central database configured yet: the user is registered when one is (SKDBConfig.Commit) */
	if (load_settings(SK_CENTRAL_DB, &s) == ERROR_FILE_NOT_FOUND)
	{
		free(user);
		return 0;
	}
	p = open_central();
	if (p == NULL)
	{
		free(user);
		return ERROR_DATABASE_FAILURE;
	}
	rc = find_user(p, user, &id, &found);
	if (rc == 0 && !found)
	{
		sql_param params[2];
		params[0].name = "@LogonName";
		params[0].text = user;
		params[1].name = "@ServerID";
		params[1].text = NULL;
		server_id(&params[1].number);
		rc = sql_run(p, "INSERT INTO SKUser (LogonName, ServerID) VALUES (@LogonName, @ServerID)", USER_DECL, params, 2, NULL, NULL);
		if (rc == 0)
			rc = find_user(p, user, &id, &found);
		if (rc == 0 && !found)
			rc = ERROR_DATABASE_FAILURE;
	}
	if (rc == 0)
		*userId = (uint32_t)id;
	dbclose(p);
	free(user);
	return rc;
}

/* Stores the owner's credential for the domain (one per owner and domain), the password encrypted
   for the owner. */
uint32_t AddDomainCredentialForUser(const uint16_t *ownerName, const uint16_t *domainName, const uint16_t *userName,
	const uint16_t *password, uint32_t flags)
{
	char *owner = w16_to_utf8(ownerName), *domain = w16_to_utf8(domainName);
	char *user = w16_to_utf8(userName), *pwd = w16_to_utf8(password), *enc;
	DBPROCESS *p = NULL;
	int32_t id = 0;
	int found = 0;
	uint32_t rc;
	enc = encrypt_text(owner, pwd);
	if (enc == NULL)
		rc = ERROR_INVALID_DATA;
	else if ((p = open_central()) == NULL)
		rc = ERROR_DATABASE_FAILURE;
	else if ((rc = find_user(p, owner, &id, &found)) == 0 && !found)
		rc = ERROR_NOT_FOUND;
	if (rc == 0)
	{
		sql_param params[5];
		params[0].name = "@UserID"; params[0].text = NULL; params[0].number = id;
		params[1].name = "@DomainName"; params[1].text = domain;
		params[2].name = "@UserName"; params[2].text = user;
		params[3].name = "@Flags"; params[3].text = NULL; params[3].number = (int32_t)flags;
		params[4].name = "@Password"; params[4].text = enc;
		rc = sql_run(p, "DELETE FROM Credential WHERE UserID = @UserID AND DomainName = @DomainName",
			"@UserID int, @DomainName nvarchar(41)", params, 2, NULL, NULL);
		if (rc == 0)
			rc = sql_run(p, "INSERT INTO Credential (UserID, DomainName, UserName, Flags, Password) "
				"VALUES (@UserID, @DomainName, @UserName, @Flags, @Password)",
				"@UserID int, @DomainName nvarchar(41), @UserName nvarchar(41), @Flags int, @Password nvarchar(512)",
				params, 5, NULL, NULL);
	}
	if (p != NULL)
		dbclose(p);
	free(owner); free(domain); free(user); free(pwd); free(enc);
	return rc;
}

/* ---------------------------------------------------------------- host checks */

/* advapi32 and mpr */
int LogonUserA(const char *user, const char *domain, const char *password, uint32_t logonType, uint32_t provider, void **token);
typedef struct
{
	uint32_t dwScope, dwType, dwDisplayType, dwUsage;
	char *localName, *remoteName, *comment, *provider;
} NETRESOURCEA;
uint32_t WNetAddConnection2A(const NETRESOURCEA *resource, const char *password, const char *user, uint32_t flags);
uint32_t WNetCancelConnection2A(const char *name, uint32_t flags, int force);

#define LOGON32_LOGON_NETWORK 3u
#define RESOURCETYPE_DISK 1u

/* Signs the account in (flags: the CredentialType, which the sign-in does not need). */
uint32_t VerifyPassword(const uint16_t *domainName, const uint16_t *userName, const uint16_t *password, uint32_t flags)
{
	char *domain = w16_to_utf8(domainName), *user = w16_to_utf8(userName), *pwd = w16_to_utf8(password);
	void *token = NULL;
	int ok = LogonUserA(user, domain, pwd, LOGON32_LOGON_NETWORK, 0, &token);
	(void)flags;
	free(domain); free(user); free(pwd);
	return ok ? 0 : ERROR_LOGON_FAILURE;
}

/* Connects to the share with the account, then lets the connection go. */
uint32_t ValidateShareAccess(const uint16_t *shareName, const uint16_t *userName, const uint16_t *password)
{
	char *share = w16_to_utf8(shareName), *user = w16_to_utf8(userName), *pwd = w16_to_utf8(password);
	NETRESOURCEA nr;
	uint32_t rc;
	memset(&nr, 0, sizeof nr);
	nr.dwType = RESOURCETYPE_DISK;
	nr.remoteName = share;
	rc = WNetAddConnection2A(&nr, pwd, user, 0);
	if (rc == 0)
		WNetCancelConnection2A(share, 0, 1);
	free(share); free(user); free(pwd);
	return rc;
}

/* ---------------------------------------------------------------- inventory import */

static char *child_text(xmlNode *node, const char *name)
{
	xmlNode *c;
	for (c = node->children; c != NULL; c = c->next)
		if (c->type == XML_ELEMENT_NODE && strcmp((const char *)c->name, name) == 0)
		{
			xmlChar *t = xmlNodeGetContent(c);
			char *s = strdup(t ? (const char *)t : "");
			xmlFree(t);
			return s;
		}
	return strdup("");
}

/* The id of the row that find selects, added by add when there is none. */
static uint32_t find_or_add(DBPROCESS *p, const char *find, const char *add, const char *decl,
	const sql_param *params, int count, int32_t *id)
{
	int found = 0;
	uint32_t rc = sql_run(p, find, decl, params, count, id, &found);
	if (rc == 0 && !found)
	{
		rc = sql_run(p, add, decl, params, count, NULL, NULL);
		if (rc == 0)
			rc = sql_run(p, find, decl, params, count, id, &found);
		if (rc == 0 && !found)
			rc = ERROR_DATABASE_FAILURE;
	}
	return rc;
}

static uint32_t import_software(DBPROCESS *p, xmlNode *sw, int32_t machine)
{
	char *pn = child_text(sw, "pn"), *fn = child_text(sw, "fn"), *pb = child_text(sw, "pb"), *v = child_text(sw, "v");
	sql_param params[5];
	int32_t id = 0, group = 0;
	uint32_t rc;
	params[0].name = "@Publisher"; params[0].text = pb;
	params[1].name = "@Name"; params[1].text = pn;
	rc = find_or_add(p, "SELECT SoftwareGroupID FROM SoftwareGroup WHERE Publisher = @Publisher AND Name = @Name",
		"INSERT INTO SoftwareGroup (Publisher, Name) VALUES (@Publisher, @Name)",
		"@Publisher nvarchar(256), @Name nvarchar(256)", params, 2, &group);
	params[0].name = "@ProductName"; params[0].text = pn;
	params[1].name = "@DisplayName"; params[1].text = fn;
	params[2].name = "@Publisher"; params[2].text = pb;
	params[3].name = "@VersionString"; params[3].text = v;
	if (rc == 0)
		rc = find_or_add(p,
			"SELECT SoftwareID FROM Software WHERE ProductName = @ProductName AND DisplayName = @DisplayName "
			"AND Publisher = @Publisher AND VersionString = @VersionString",
			"INSERT INTO Software (ProductName, DisplayName, Publisher, VersionString) "
			"VALUES (@ProductName, @DisplayName, @Publisher, @VersionString); "
			"INSERT INTO SoftwareEx (SoftwareID) VALUES (SCOPE_IDENTITY())",
			"@ProductName nvarchar(256), @DisplayName nvarchar(256), @Publisher nvarchar(256), @VersionString nvarchar(256)",
			params, 4, &id);
	if (rc == 0)
	{
		params[0].name = "@SoftwareID"; params[0].text = NULL; params[0].number = id;
		params[1].name = "@MachineID"; params[1].text = NULL; params[1].number = machine;
		params[2].name = "@SoftwareGroupID"; params[2].text = NULL; params[2].number = group;
		rc = sql_run(p, "UPDATE Software SET SoftwareGroupID = @SoftwareGroupID WHERE SoftwareID = @SoftwareID AND SoftwareGroupID IS NULL; "
			"INSERT INTO SInventory (SoftwareID, MachineID, HistoryID, LicenseUsage) VALUES (@SoftwareID, @MachineID, 0, 1)",
			"@SoftwareID int, @MachineID int, @SoftwareGroupID int", params, 3, NULL, NULL);
	}
	free(pn); free(fn); free(pb); free(v);
	return rc;
}

static uint32_t add_hinventory(DBPROCESS *p, int32_t machine, int32_t hardware, const char *info)
{
	sql_param params[3];
	params[0].name = "@MachineID"; params[0].text = NULL; params[0].number = machine;
	params[1].name = "@HardwareID"; params[1].text = NULL; params[1].number = hardware;
	params[2].name = "@AdditionalInfo"; params[2].text = info;
	return sql_run(p, "INSERT INTO HInventory (HistoryID, MachineID, HardwareID, AdditionalInfo) "
		"VALUES (0, @MachineID, @HardwareID, @AdditionalInfo)",
		"@MachineID int, @HardwareID int, @AdditionalInfo nvarchar(1024)", params, 3, NULL, NULL);
}

static uint32_t import_hardware(DBPROCESS *p, xmlNode *hw, int32_t machine)
{
	char *cl = child_text(hw, "cl"), *fn = child_text(hw, "fn"), *ma = child_text(hw, "ma"), *d = child_text(hw, "d");
	sql_param params[4];
	xmlNode *c;
	int32_t id = 0;
	int items = 0;
	uint32_t rc;
	params[0].name = "@Class"; params[0].text = cl;
	params[1].name = "@FriendlyName"; params[1].text = fn;
	params[2].name = "@Manufacturer"; params[2].text = ma;
	params[3].name = "@Description"; params[3].text = d;
	rc = find_or_add(p,
		"SELECT HardwareID FROM Hardware WHERE Class = @Class AND FriendlyName = @FriendlyName "
		"AND Manufacturer = @Manufacturer AND Description = @Description",
		"INSERT INTO Hardware (Class, FriendlyName, Manufacturer, Description) "
		"VALUES (@Class, @FriendlyName, @Manufacturer, @Description)",
		"@Class nvarchar(128), @FriendlyName nvarchar(256), @Manufacturer nvarchar(256), @Description nvarchar(256)",
		params, 4, &id);
	/* one HInventory row per <hi> (its additional information), or one without */
	for (c = hw->children; rc == 0 && c != NULL; c = c->next)
	{
		if (c->type == XML_ELEMENT_NODE && strcmp((const char *)c->name, "hi") == 0)
		{
			char *ai = child_text(c, "ai");
			rc = add_hinventory(p, machine, id, ai);
			free(ai);
			items++;
		}
	}
	if (rc == 0 && items == 0)
		rc = add_hinventory(p, machine, id, "");
	free(cl); free(fn); free(ma); free(d);
	return rc;
}

/* Each machine of the file (found by name and domain, or added without features) gets its
   MachineEx row when it has none and its current inventory replaced by the file's software
   (a new program with its SoftwareEx row, as procSoftwareInsert adds, a program without a group
   put in the software group of its publisher and product name, each install one licence used)
   and hardware. */
uint32_t ImportInventory(const uint16_t *data)
{
	char *text = w16_to_utf8(data);
	xmlDoc *doc = xmlReadMemory(text, (int)strlen(text), "inventory.xml", NULL, XML_PARSE_NONET | XML_PARSE_NOBLANKS);
	xmlNode *root, *m, *c;
	DBPROCESS *p = NULL;
	uint32_t rc = 0;
	free(text);
	if (doc == NULL || (root = xmlDocGetRootElement(doc)) == NULL)
	{
		if (doc != NULL)
			xmlFreeDoc(doc);
		return ERROR_INVALID_DATA;
	}
	p = open_central();
	if (p == NULL)
		rc = ERROR_DATABASE_FAILURE;
	for (m = root->children; rc == 0 && m != NULL; m = m->next)
	{
		char *mn, *dn;
		sql_param params[2];
		int32_t machine = 0;
		if (m->type != XML_ELEMENT_NODE || strcmp((const char *)m->name, "M") != 0)
			continue;
		mn = child_text(m, "mn");
		dn = child_text(m, "dn");
		params[0].name = "@MachineName"; params[0].text = mn;
		params[1].name = "@DomainName"; params[1].text = dn;
		rc = find_or_add(p,
			"SELECT MachineID FROM Machine WHERE MachineName = @MachineName AND DomainName = @DomainName",
			"INSERT INTO Machine (MachineName, DomainName) VALUES (@MachineName, @DomainName)",
			"@MachineName nvarchar(256), @DomainName nvarchar(128)", params, 2, &machine);
		if (rc == 0)
		{
			params[0].name = "@MachineID"; params[0].text = NULL; params[0].number = machine;
			rc = sql_run(p, "INSERT INTO MachineEx (MachineID) SELECT @MachineID "
				"WHERE NOT EXISTS (SELECT * FROM MachineEx WHERE MachineID = @MachineID)", "@MachineID int", params, 1, NULL, NULL);
			if (rc == 0)
				rc = sql_run(p, "DELETE FROM SInventory WHERE MachineID = @MachineID AND HistoryID = 0", "@MachineID int", params, 1, NULL, NULL);
			if (rc == 0)
				rc = sql_run(p, "DELETE FROM HInventory WHERE MachineID = @MachineID AND HistoryID = 0", "@MachineID int", params, 1, NULL, NULL);
		}
		for (c = m->children; rc == 0 && c != NULL; c = c->next)
		{
			if (c->type != XML_ELEMENT_NODE)
				continue;
			if (strcmp((const char *)c->name, "P") == 0)
				rc = import_software(p, c, machine);
			else if (strcmp((const char *)c->name, "H") == 0)
				rc = import_hardware(p, c, machine);
		}
		free(mn);
		free(dn);
	}
	if (p != NULL)
		dbclose(p);
	xmlFreeDoc(doc);
	return rc;
}
