/* Stand-in for the INI profile functions of the Windows kernel32 library (built as libkernel32.so):
   GetPrivateProfileString and WritePrivateProfileString with the Windows rules for a named section
   and key. Names match case-insensitively, values are trimmed, a missing file, section or key reads
   as the default, and a write creates the file, section and key. '\' is accepted in paths. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096

static void unix_path(const char *in, char *out, size_t size)
{
    size_t i;
    for (i = 0; in[i] && i < size - 1; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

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

/* Reads the file into lines (without line ends); returns the count, or -1 when it is missing. */
static int read_lines(const char *file, char **lines)
{
    char path[4096], buf[4096];
    int count = 0;
    FILE *f;
    unix_path(file, path, sizeof path);
    f = fopen(path, "r");
    if (!f)
        return -1;
    while (count < MAX_LINES && fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = '\0';
        lines[count++] = strdup(buf);
    }
    fclose(f);
    return count;
}

static void free_lines(char **lines, int count)
{
    while (count > 0)
        free(lines[--count]);
}

/* The section named by a "[name]" line, copied into name; 0 when the line is not a section. */
static int section_of(const char *line, char *name, size_t size)
{
    char buf[4096], *s, *end;
    snprintf(buf, sizeof buf, "%s", line);
    s = trim(buf);
    if (*s != '[' || !(end = strchr(s, ']')))
        return 0;
    *end = '\0';
    snprintf(name, size, "%s", trim(s + 1));
    return 1;
}

/* The key of a "key=value" line, copied into key, with a pointer to its value in line. */
static const char *key_of(const char *line, char *key, size_t size)
{
    const char *eq = strchr(line, '=');
    char buf[4096];
    size_t n;
    if (!eq)
        return NULL;
    n = (size_t)(eq - line) < sizeof buf - 1 ? (size_t)(eq - line) : sizeof buf - 1;
    memcpy(buf, line, n);
    buf[n] = '\0';
    snprintf(key, size, "%s", trim(buf));
    return eq + 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *filePath)
{
    char *lines[MAX_LINES], name[4096], value[4096], *v;
    const char *found = NULL, *raw;
    int count, i, in_section = 0, n;
    if (!retVal || size <= 0)
        return 0;
    count = section && key && filePath ? read_lines(filePath, lines) : -1;
    for (i = 0; i < count && !found; i++) {
        if (section_of(lines[i], name, sizeof name))
            in_section = strcasecmp(name, section) == 0;
        else if (in_section && (raw = key_of(lines[i], name, sizeof name)) && strcasecmp(name, key) == 0)
            found = raw;
    }
    snprintf(value, sizeof value, "%s", found ? found : (def ? def : ""));
    v = trim(value);
    n = (int)strlen(v);
    if (found && n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) {
        v[n - 1] = '\0';
        v++;
        n -= 2;
    }
    if (n > size - 1)
        n = size - 1;
    memcpy(retVal, v, (size_t)n);
    retVal[n] = '\0';
    if (count > 0)
        free_lines(lines, count);
    return n;
}

/* A null key removes the section, a null value removes the key. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *filePath)
{
    char *lines[MAX_LINES], name[4096], path[4096];
    int count, i, start = -1, end = -1, at = -1, last = -1;
    FILE *f;
    if (!section || !filePath)
        return 0;
    count = read_lines(filePath, lines);
    if (count < 0)
        count = 0;
    for (i = 0; i < count; i++) {
        if (section_of(lines[i], name, sizeof name)) {
            if (start >= 0 && end < 0)
                end = i;
            if (start < 0 && strcasecmp(name, section) == 0)
                start = i;
        } else if (start >= 0 && end < 0 && key && key_of(lines[i], name, sizeof name) && strcasecmp(name, key) == 0) {
            at = i;
        }
    }
    if (start >= 0 && end < 0)
        end = count;

    /* A new key goes after the section's last non-blank line. */
    if (key && value && at < 0 && start >= 0)
        for (last = start, i = start + 1; i < end; i++)
            if (trim(lines[i])[0] != '\0')
                last = i;

    unix_path(filePath, path, sizeof path);
    f = fopen(path, "w");
    if (!f) {
        free_lines(lines, count);
        return 0;
    }
    for (i = 0; i < count; i++) {
        if (start >= 0 && !key && i >= start && i < end)
            continue;
        if (i == at) {
            if (value)
                fprintf(f, "%s=%s\n", key, value);
            continue;
        }
        fprintf(f, "%s\n", lines[i]);
        if (i == last)
            fprintf(f, "%s=%s\n", key, value);
    }
    if (start < 0 && key && value)
        fprintf(f, "[%s]\n%s=%s\n", section, key, value);
    fclose(f);
    free_lines(lines, count);
    return 1;
}
