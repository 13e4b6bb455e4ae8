/*
 * Stand-in for user32.dll (the Windows user interface library), which does not exist under Mono on
 * Linux. It holds the two entry points the programs call:
 *  - SendMessageW (DllImport "SendMessage", CharSet.Unicode; Controls/CommandLink.cs): there is no
 *    native Windows control behind a Mono window handle, so no window procedure receives the
 *    message; like SendMessage to a window that does not handle it, the result is 0.
 *  - CharToOem (CharSet.Ansi; the Paradox module): converts text from the ANSI code page (1252) to
 *    the OEM code page (850), character by character. Mono passes ANSI strings as UTF-8, so the
 *    text comes and goes as UTF-8: each character is taken as its code page 1252 byte, that byte is
 *    replaced by the code page 850 byte of the same character ('?' where 850 has none), and the
 *    result is read back as code page 1252, as the managed caller sees it on Windows. The caller's
 *    buffer (a StringBuilder with room for the source text plus one) takes one byte per source
 *    character plus one under Mono; converted text longer than that in UTF-8 is cut at a character.
 * Built by zenmeVel/zenmeVel.csproj into build/libuser32.so; src/App.config maps user32.dll to it.
 */
#include <stdint.h>
#include <string.h>

static const unsigned short ansi_high[128] = {
    0x20AC, 0x0081, 0x201A, 0x0192, 0x201E, 0x2026, 0x2020, 0x2021,
    0x02C6, 0x2030, 0x0160, 0x2039, 0x0152, 0x008D, 0x017D, 0x008F,
    0x0090, 0x2018, 0x2019, 0x201C, 0x201D, 0x2022, 0x2013, 0x2014,
    0x02DC, 0x2122, 0x0161, 0x203A, 0x0153, 0x009D, 0x017E, 0x0178,
    0x00A0, 0x00A1, 0x00A2, 0x00A3, 0x00A4, 0x00A5, 0x00A6, 0x00A7,
    0x00A8, 0x00A9, 0x00AA, 0x00AB, 0x00AC, 0x00AD, 0x00AE, 0x00AF,
    0x00B0, 0x00B1, 0x00B2, 0x00B3, 0x00B4, 0x00B5, 0x00B6, 0x00B7,
    0x00B8, 0x00B9, 0x00BA, 0x00BB, 0x00BC, 0x00BD, 0x00BE, 0x00BF,
    0x00C0, 0x00C1, 0x00C2, 0x00C3, 0x00C4, 0x00C5, 0x00C6, 0x00C7,
    0x00C8, 0x00C9, 0x00CA, 0x00CB, 0x00CC, 0x00CD, 0x00CE, 0x00CF,
    0x00D0, 0x00D1, 0x00D2, 0x00D3, 0x00D4, 0x00D5, 0x00D6, 0x00D7,
    0x00D8, 0x00D9, 0x00DA, 0x00DB, 0x00DC, 0x00DD, 0x00DE, 0x00DF,
    0x00E0, 0x00E1, 0x00E2, 0x00E3, 0x00E4, 0x00E5, 0x00E6, 0x00E7,
    0x00E8, 0x00E9, 0x00EA, 0x00EB, 0x00EC, 0x00ED, 0x00EE, 0x00EF,
    0x00F0, 0x00F1, 0x00F2, 0x00F3, 0x00F4, 0x00F5, 0x00F6, 0x00F7,
    0x00F8, 0x00F9, 0x00FA, 0x00FB, 0x00FC, 0x00FD, 0x00FE, 0x00FF
};

static const unsigned short oem_high[128] = {
    0x00C7, 0x00FC, 0x00E9, 0x00E2, 0x00E4, 0x00E0, 0x00E5, 0x00E7,
    0x00EA, 0x00EB, 0x00E8, 0x00EF, 0x00EE, 0x00EC, 0x00C4, 0x00C5,
    0x00C9, 0x00E6, 0x00C6, 0x00F4, 0x00F6, 0x00F2, 0x00FB, 0x00F9,
    0x00FF, 0x00D6, 0x00DC, 0x00F8, 0x00A3, 0x00D8, 0x00D7, 0x0192,
    0x00E1, 0x00ED, 0x00F3, 0x00FA, 0x00F1, 0x00D1, 0x00AA, 0x00BA,
    0x00BF, 0x00AE, 0x00AC, 0x00BD, 0x00BC, 0x00A1, 0x00AB, 0x00BB,
    0x2591, 0x2592, 0x2593, 0x2502, 0x2524, 0x00C1, 0x00C2, 0x00C0,
    0x00A9, 0x2563, 0x2551, 0x2557, 0x255D, 0x00A2, 0x00A5, 0x2510,
    0x2514, 0x2534, 0x252C, 0x251C, 0x2500, 0x253C, 0x00E3, 0x00C3,
    0x255A, 0x2554, 0x2569, 0x2566, 0x2560, 0x2550, 0x256C, 0x00A4,
    0x00F0, 0x00D0, 0x00CA, 0x00CB, 0x00C8, 0x0131, 0x00CD, 0x00CE,
    0x00CF, 0x2518, 0x250C, 0x2588, 0x2584, 0x00A6, 0x00CC, 0x2580,
    0x00D3, 0x00DF, 0x00D4, 0x00D2, 0x00F5, 0x00D5, 0x00B5, 0x00FE,
    0x00DE, 0x00DA, 0x00DB, 0x00D9, 0x00FD, 0x00DD, 0x00AF, 0x00B4,
    0x00AD, 0x00B1, 0x2017, 0x00BE, 0x00B6, 0x00A7, 0x00F7, 0x00B8,
    0x00B0, 0x00A8, 0x00B7, 0x00B9, 0x00B3, 0x00B2, 0x25A0, 0x00A0
};

/* Reads one UTF-8 character at *s, advancing *s; invalid bytes are taken as one character each. */
static uint32_t utf8_next(const unsigned char **s)
{
    const unsigned char *p = *s;
    uint32_t c = p[0];
    int n = 0;
    if (c >= 0xF0 && (p[1] & 0xC0) == 0x80 && (p[2] & 0xC0) == 0x80 && (p[3] & 0xC0) == 0x80) {
        c = ((c & 0x07) << 18) | ((p[1] & 0x3F) << 12) | ((p[2] & 0x3F) << 6) | (p[3] & 0x3F); n = 4;
    } else if (c >= 0xE0 && (p[1] & 0xC0) == 0x80 && (p[2] & 0xC0) == 0x80) {
        c = ((c & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); n = 3;
    } else if (c >= 0xC0 && (p[1] & 0xC0) == 0x80) {
        c = ((c & 0x1F) << 6) | (p[1] & 0x3F); n = 2;
    } else {
        n = 1;
    }
    *s = p + n;
    return c;
}

static int utf8_put(unsigned char *d, uint32_t c)
{
    if (c < 0x80) { d[0] = (unsigned char)c; return 1; }
    if (c < 0x800) { d[0] = 0xC0 | (c >> 6); d[1] = 0x80 | (c & 0x3F); return 2; }
    d[0] = 0xE0 | (c >> 12); d[1] = 0x80 | ((c >> 6) & 0x3F); d[2] = 0x80 | (c & 0x3F); return 3;
}

/* The code page 1252 character that the code page 850 byte for character c is read as. */
static uint32_t ansi_to_oem(uint32_t c)
{
    int i;
    if (c < 0x80)
        return c;
    for (i = 0; i < 128; i++)
        if (ansi_high[i] == c)
            break;
    if (i == 128 && c > 0xFF)
        return '?';
    for (i = 0; i < 128; i++)
        if (oem_high[i] == c)
            return ansi_high[i];
    return '?';
}

int CharToOem(const char *src, char *dst)
{
    unsigned char out[4096];
    const unsigned char *s = (const unsigned char *)src;
    size_t n = 0, chars = 0, room;
    if (src == NULL || dst == NULL)
        return 0;
    /* The destination is as large as Mono makes it for a StringBuilder with room for the source
       and its end mark: one byte per source character plus two. */
    while (*s) {
        utf8_next(&s);
        chars++;
    }
    room = chars + 1;
    s = (const unsigned char *)src;
    while (*s && n + 4 < sizeof(out)) {
        unsigned char c[4];
        int k = utf8_put(c, ansi_to_oem(utf8_next(&s)));
        if (n + k > room)
            break;
        memcpy(out + n, c, k);
        n += k;
    }
    memcpy(dst, out, n);
    dst[n] = 0;
    return 1;
}

intptr_t SendMessageW(void *hwnd, uint32_t msg, intptr_t wparam, const void *lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}

intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wparam, const void *lparam)
{
    return SendMessageW(hwnd, msg, wparam, lparam);
}
