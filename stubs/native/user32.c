/* Stand-in for GetForegroundWindow of the Windows user32 library (built as libuser32.so). There is
   no Windows desktop: no window is reported, so dialogs given this owner open without one. */
#include <stddef.h>

void *GetForegroundWindow(void)
{
    return NULL;
}
