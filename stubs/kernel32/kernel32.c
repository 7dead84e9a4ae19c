/*
 * Stand-in for GetPrivateProfileString of Windows' KERNEL32.DLL, which Mono on Linux does not
 * have. GFXEditor.exe.config maps KERNEL32.DLL to this library (libkernel32.so).
 *
 * Reads lpKeyName of section [lpAppName] from the ini file lpFileName, both names compared
 * without regard to case, with the spaces around the key and the value trimmed. When the
 * file, the section or the key is absent it copies lpDefault instead. It copies at most
 * nSize - 1 characters, ends them with a null, and returns how many it copied.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static unsigned int copy_out(const char *value, char *lpReturnedString, unsigned int nSize)
{
    size_t n;
    if (nSize == 0)
        return 0;
    n = value ? strlen(value) : 0;
    if (n > nSize - 1)
        n = nSize - 1;
    memcpy(lpReturnedString, value, n);
    lpReturnedString[n] = '\0';
    return (unsigned int)n;
}

unsigned int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                                     char *lpReturnedString, unsigned int nSize, const char *lpFileName)
{
    char line[1024];
    int in_section = 0;
    FILE *f = fopen(lpFileName, "r");
    if (f == NULL)
        return copy_out(lpDefault, lpReturnedString, nSize);
    while (fgets(line, sizeof line, f) != NULL) {
        char *s = trim(line);
        char *eq;
        if (*s == '[') {
            char *close = strchr(s, ']');
            if (close != NULL)
                *close = '\0';
            in_section = strcasecmp(trim(s + 1), lpAppName) == 0;
            continue;
        }
        eq = strchr(s, '=');
        if (!in_section || eq == NULL)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(s), lpKeyName) == 0) {
            unsigned int n = copy_out(trim(eq + 1), lpReturnedString, nSize);
            fclose(f);
            return n;
        }
    }
    fclose(f);
    return copy_out(lpDefault, lpReturnedString, nSize);
}
