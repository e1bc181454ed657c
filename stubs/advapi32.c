/* Stand-in for Windows' advapi32.dll: the two calls of src/LookupSID.cs, on this machine's
   accounts as Samba maps them: S-1-22-1-<uid> "Unix User", S-1-22-2-<gid> "Unix Group".
   Mono passes the VBByRefStr strings as 8-bit text; the SID stays opaque to the caller. */
#include <ctype.h>
#include <grp.h>
#include <pwd.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { unsigned long authority, count, sub[15]; } SID;

int ConvertStringSidToSidW(const char *text, SID **sid)
{
	SID s = { 0 };
	char *end;
	if (strncmp(text, "S-1-", 4) || !isdigit((unsigned char)text[4])) return 0;
	s.authority = strtoul(text + 4, &end, 10);
	while (*end == '-' && isdigit((unsigned char)end[1]) && s.count < 15)
		if ((s.sub[s.count++] = strtoul(end + 1, &end, 10)) > UINT32_MAX) return 0;
	if (*end || s.authority >> 48) return 0;
	*sid = malloc(sizeof s);
	**sid = s;
	return 1;
}

/* Writes text as UTF-16 if it fits in *cch with its NUL; sets *cch. */
static int put(const char *text, uint16_t *buffer, uint32_t *cch)
{
	uint32_t n = strlen(text);
	if (n >= *cch) { *cch = n + 1; return 0; }
	for (uint32_t i = 0; i <= n; i++) buffer[i] = (unsigned char)text[i];
	*cch = n;
	return 1;
}

int LookupAccountSidW(const char *system, const SID *sid, uint16_t *name, uint32_t *cchName,
	uint16_t *domain, uint32_t *cchDomain, int *use)
{
	struct passwd *p;
	struct group *g;
	unsigned long type = sid->sub[0], id = sid->sub[1];
	const char *account = sid->authority != 22 || sid->count != 2 ? NULL
		: type == 1 && (p = getpwuid(id)) ? p->pw_name : type == 2 && (g = getgrgid(id)) ? g->gr_name : NULL;
	if (!account || !(put(account, name, cchName) & put(type == 1 ? "Unix User" : "Unix Group", domain, cchDomain)))
		return 0;
	*use = type;
	return 1;
}
