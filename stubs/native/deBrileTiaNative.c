/*
 * Stand-in for the Windows C runtime and kernel32 functions that the suite calls and that Linux
 * lacks; Mono maps the DLL names onto this library through the dllmap configs shipped beside
 * the assemblies (003 for strcpy_s, 010 for the links).
 *
 *   gcc -shared -fPIC -o libdeBrileTiaNative.so deBrileTiaNative.c
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* MSVC's strcpy_s: copies when the text and its terminator fit, else writes an empty string and fails. */
int strcpy_s(char *dest, size_t size, const char *src)
{
    size_t length;
    if (dest == NULL || size == 0)
        return EINVAL;
    if (src == NULL) {
        dest[0] = '\0';
        return EINVAL;
    }
    length = strlen(src);
    if (length >= size) {
        dest[0] = '\0';
        return ERANGE;
    }
    memcpy(dest, src, length + 1);
    return 0;
}

/* UTF-16 text from the Unicode marshaller as a UTF-8 C string; the caller frees it. */
static char *to_utf8(const uint16_t *text)
{
    size_t length = 0, at = 0;
    char *result;
    while (text[length])
        length++;
    result = malloc(length * 3 + 1);
    if (result == NULL)
        return NULL;
    for (size_t i = 0; i < length; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < length && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80) {
            result[at++] = (char)c;
        } else if (c < 0x800) {
            result[at++] = (char)(0xC0 | (c >> 6));
            result[at++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            result[at++] = (char)(0xE0 | (c >> 12));
            result[at++] = (char)(0x80 | ((c >> 6) & 0x3F));
            result[at++] = (char)(0x80 | (c & 0x3F));
        } else {
            result[at++] = (char)(0xF0 | (c >> 18));
            result[at++] = (char)(0x80 | ((c >> 12) & 0x3F));
            result[at++] = (char)(0x80 | ((c >> 6) & 0x3F));
            result[at++] = (char)(0x80 | (c & 0x3F));
        }
    }
    result[at] = '\0';
    return result;
}

typedef int (*link_function)(const char *, const char *);

/* Both kernel32 calls take (new name, existing name, ...) and answer a BOOL. */
static int make_link(const uint16_t *file_name, const uint16_t *existing_file_name, link_function make)
{
    char *name, *existing;
    int ok;
    if (file_name == NULL || existing_file_name == NULL)
        return 0;
    name = to_utf8(file_name);
    existing = to_utf8(existing_file_name);
    ok = name != NULL && existing != NULL && make(existing, name) == 0;
    free(name);
    free(existing);
    return ok;
}

int CreateHardLink(const uint16_t *file_name, const uint16_t *existing_file_name, void *security_attributes)
{
    (void)security_attributes;
    return make_link(file_name, existing_file_name, link);
}

int CreateSymbolicLink(const uint16_t *file_name, const uint16_t *existing_file_name, void *flags)
{
    (void)flags;
    return make_link(file_name, existing_file_name, symlink);
}
