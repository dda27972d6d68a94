/*
 * Stand-in for Windows' kernel32 INI calls, for running the updater under Mono on Linux.
 * Built as libkernel32.so beside Update.exe, where Mono finds DllImport("kernel32").
 * Only the two calls the updater makes: GetPrivateProfileString and WritePrivateProfileString,
 * reading and writing a real INI file. Paths may use backslashes; section and key names
 * match without regard to case, as on Windows.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096
#define MAX_LINE 1024

static void unix_path(const char *path, char *out, size_t size)
{
    size_t i;
    for (i = 0; path[i] && i + 1 < size; i++)
        out[i] = path[i] == '\\' ? '/' : path[i];
    out[i] = 0;
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = 0;
    return s;
}

/* Section name of a "[name]" line, or NULL. Changes the line. */
static char *section_of(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || !(close = strchr(s, ']')))
        return NULL;
    *close = 0;
    return trim(s + 1);
}

/* Value of a "key=value" line whose key is the one asked for, or NULL. Changes the line. */
static char *value_of(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    if (!eq)
        return NULL;
    *eq = 0;
    if (strcasecmp(trim(line), key) != 0)
        return NULL;
    return trim(eq + 1);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    char file[4096], line[MAX_LINE], copy[MAX_LINE], *name, *value;
    const char *found = def ? def : "";
    int in_section = 0;
    FILE *f;

    if (size <= 0)
        return 0;
    unix_path(path, file, sizeof file);
    f = fopen(file, "r");
    while (f && fgets(line, sizeof line, f)) {
        strcpy(copy, line);
        if ((name = section_of(copy))) {
            in_section = strcasecmp(name, section) == 0;
        } else if (in_section && (value = value_of(line, key))) {
            found = value;
            break;
        }
    }
    strncpy(ret, found, size - 1);
    ret[size - 1] = 0;
    if (f)
        fclose(f);
    return (int)strlen(ret);
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char file[4096], copy[MAX_LINE], *name;
    static char lines[MAX_LINES][MAX_LINE];
    int count = 0, in_section = 0, section_end = -1, key_line = -1, i;
    FILE *f;

    unix_path(path, file, sizeof file);
    f = fopen(file, "r");
    while (f && count < MAX_LINES && fgets(lines[count], MAX_LINE, f)) {
        lines[count][strcspn(lines[count], "\r\n")] = 0;
        strcpy(copy, lines[count]);
        if ((name = section_of(copy))) {
            in_section = strcasecmp(name, section) == 0;
            if (in_section)
                section_end = count + 1;
        } else if (in_section) {
            strcpy(copy, lines[count]);
            if (key_line < 0 && value_of(copy, key))
                key_line = count;
            if (*trim(copy))
                section_end = count + 1;
        }
        count++;
    }
    if (f)
        fclose(f);

    f = fopen(file, "w");
    if (!f)
        return 0;
    for (i = 0; i < count; i++) {
        if (i == key_line) {
            if (val)
                fprintf(f, "%s=%s\n", key, val);
            continue;
        }
        fprintf(f, "%s\n", lines[i]);
        if (i + 1 == section_end && key_line < 0 && val)
            fprintf(f, "%s=%s\n", key, val);
    }
    if (section_end < 0 && val)
        fprintf(f, "[%s]\n%s=%s\n", section, key, val);
    fclose(f);
    return 1;
}
