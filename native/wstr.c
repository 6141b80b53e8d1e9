/* UTF-16 <-> UTF-8 helpers shared by the native libraries. */
#include <stdlib.h>
#include <string.h>
#include "wstr.h"

char *w16_to_utf8(const WCHAR16 *w)
{
	size_t n = 0, i, o = 0;
	char *s;
	if (w == NULL)
		return strdup("");
	while (w[n])
		n++;
	s = malloc(n * 3 + 1);
	if (s == NULL)
		return NULL;
	for (i = 0; i < n; i++)
	{
		uint32_t c = w[i];
		if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] <= 0xDFFF)
		{
			c = 0x10000 + ((c - 0xD800) << 10) + (w[i + 1] - 0xDC00);
			i++;
		}
		if (c < 0x80)
			s[o++] = (char)c;
		else if (c < 0x800)
		{
			s[o++] = (char)(0xC0 | (c >> 6));
			s[o++] = (char)(0x80 | (c & 0x3F));
		}
		else if (c < 0x10000)
		{
			s[o++] = (char)(0xE0 | (c >> 12));
			s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
			s[o++] = (char)(0x80 | (c & 0x3F));
		}
		else
		{
			s[o++] = (char)(0xF0 | (c >> 18));
			s[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
			s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
			s[o++] = (char)(0x80 | (c & 0x3F));
		}
	}
	s[o] = 0;
	return s;
}

static const unsigned char *next_cp(const unsigned char *p, uint32_t *cp)
{
	uint32_t c = *p++;
	int more = 0;
	if (c >= 0xF0) { c &= 0x07; more = 3; }
	else if (c >= 0xE0) { c &= 0x0F; more = 2; }
	else if (c >= 0xC0) { c &= 0x1F; more = 1; }
	while (more-- > 0 && (*p & 0xC0) == 0x80)
		c = (c << 6) | (*p++ & 0x3F);
	*cp = c;
	return p;
}

size_t utf8_w16_len(const char *s)
{
	const unsigned char *p = (const unsigned char *)s;
	size_t n = 0;
	uint32_t c;
	while (*p)
	{
		p = next_cp(p, &c);
		n += (c >= 0x10000) ? 2 : 1;
	}
	return n;
}

int utf8_to_w16(const char *s, WCHAR16 *out, size_t cap)
{
	const unsigned char *p = (const unsigned char *)s;
	size_t o = 0;
	uint32_t c;
	if (cap == 0)
		return -1;
	while (*p)
	{
		p = next_cp(p, &c);
		if (c >= 0x10000)
		{
			if (o + 2 >= cap)
				break;
			c -= 0x10000;
			out[o++] = (WCHAR16)(0xD800 + (c >> 10));
			out[o++] = (WCHAR16)(0xDC00 + (c & 0x3FF));
		}
		else
		{
			if (o + 1 >= cap)
				break;
			out[o++] = (WCHAR16)c;
		}
	}
	out[o] = 0;
	return *p ? -1 : (int)o;
}
