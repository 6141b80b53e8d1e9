/* UTF-16 <-> UTF-8 helpers for the native libraries: Mono passes LPWStr as 16-bit units. */
#ifndef SK_WSTR_H
#define SK_WSTR_H

#include <stddef.h>
#include <stdint.h>

typedef uint16_t WCHAR16;

/* Converts a UTF-16 string to a newly allocated UTF-8 string ("" for NULL). */
char *w16_to_utf8(const WCHAR16 *w);
/* Writes s as UTF-16 into out (cap units including the terminator); returns units written, or -1
   when it does not fit (out then holds as much as fits, terminated). */
int utf8_to_w16(const char *s, WCHAR16 *out, size_t cap);
/* Number of UTF-16 units s needs, without the terminator. */
size_t utf8_w16_len(const char *s);

#endif
