/* Stand-in for DeleteObject of the Windows gdi32 library (built as libgdi32.so; TalleFen.dll.config
   maps gdi32.dll to it). Under Mono a handle from Bitmap.GetHbitmap is a libgdiplus image, which
   deleting disposes. */
#include <dlfcn.h>
#include <stddef.h>

int DeleteObject(void *handle)
{
    static int (*dispose)(void *image);
    if (!dispose) {
        void *lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
        dispose = lib ? (int (*)(void *))dlsym(lib, "GdipDisposeImage") : NULL;
    }
    return handle && dispose && dispose(handle) == 0;
}
