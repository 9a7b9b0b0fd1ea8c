/* Stand-in for InternetGetConnectedState of the Windows wininet library (built as libwininet.so):
   connected when a network interface other than loopback is up. */
#include <ifaddrs.h>
#include <net/if.h>
#include <stddef.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list, *it;
    int connected = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (it = list; it; it = it->ifa_next)
        if ((it->ifa_flags & IFF_UP) && (it->ifa_flags & IFF_RUNNING) && !(it->ifa_flags & IFF_LOOPBACK))
            connected = 1;
    freeifaddrs(list);
    if (flags)
        *flags = connected ? INTERNET_CONNECTION_LAN : 0;
    return connected;
}
