/* Stand-in device folder shared by the native stand-ins (see devices.h). */
#include "devices.h"
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

static void trim(char *s)
{
    char *start = s, *end;
    while (*start == ' ' || *start == '\t')
        start++;
    memmove(s, start, strlen(start) + 1);
    end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
        *--end = '\0';
}

int dev_read_printers(struct dev_printer *printers, int max)
{
    char line[512];
    int count = 0;
    FILE *f = fopen("devices/printers.txt", "r");
    if (!f)
        return 0;
    while (count < max && fgets(line, sizeof line, f)) {
        char *port, *state;
        trim(line);
        if (line[0] == '\0' || line[0] == '#')
            continue;
        port = strchr(line, ',');
        if (!port)
            continue;
        *port++ = '\0';
        state = strchr(port, ',');
        if (state)
            *state++ = '\0';
        trim(line);
        trim(port);
        snprintf(printers[count].name, sizeof printers[count].name, "%s", line);
        snprintf(printers[count].port, sizeof printers[count].port, "%s", port);
        if (state)
            trim(state);
        printers[count].online = state == NULL || strcasecmp(state, "offline") != 0;
        count++;
    }
    fclose(f);
    return count;
}

const struct dev_printer *dev_find(const struct dev_printer *printers, int count, const char *name)
{
    int i;
    for (i = 0; name && i < count; i++)
        if (strcasecmp(printers[i].name, name) == 0)
            return &printers[i];
    return NULL;
}

int dev_is_label_printer(const struct dev_printer *printer)
{
    return strncasecmp(printer->port, "USB", 3) == 0;
}

void dev_mkdirs(const char *path)
{
    char buf[1024];
    char *p;
    snprintf(buf, sizeof buf, "%s", path);
    for (p = buf + 1; *p; p++) {
        if (*p == '/') {
            *p = '\0';
            mkdir(buf, 0777);
            *p = '/';
        }
    }
    mkdir(buf, 0777);
}
