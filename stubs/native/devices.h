/* Stand-in device folder shared by the native stand-ins: devices/printers.txt in the working
   directory lists one printer a line as "name,port,online|offline". */
#ifndef DEVICES_H
#define DEVICES_H

#define DEV_MAX_PRINTERS 32
#define DEV_NAME_LEN 256

struct dev_printer {
    char name[DEV_NAME_LEN];
    char port[64];
    int online;
};

/* Reads devices/printers.txt; returns the number of printers read (0 when the file is missing). */
int dev_read_printers(struct dev_printer *printers, int max);
/* The printer with this name (case-insensitive), or NULL. */
const struct dev_printer *dev_find(const struct dev_printer *printers, int count, const char *name);
/* A label printer sits behind LabelPrintAPI on a USB port. */
int dev_is_label_printer(const struct dev_printer *printer);
/* Creates a directory and its parents. */
void dev_mkdirs(const char *path);

#endif
