/* Stand-in for SetDefaultPrinter of the Windows print spooler (winspool.drv, built as
   libwinspool.drv.so): a printer listed in devices/printers.txt becomes the default, kept in
   devices/default.txt; an unknown name returns false. */
#include "devices.h"
#include <stdio.h>

int SetDefaultPrinter(const char *name)
{
    struct dev_printer printers[DEV_MAX_PRINTERS];
    int count = dev_read_printers(printers, DEV_MAX_PRINTERS);
    const struct dev_printer *p = dev_find(printers, count, name);
    FILE *f;
    if (!p || !(f = fopen("devices/default.txt", "w")))
        return 0;
    fprintf(f, "%s\n", p->name);
    fclose(f);
    return 1;
}
