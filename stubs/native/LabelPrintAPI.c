/* Stand-in for the label-printer device driver LabelPrintAPI.dll (built as libLabelPrintAPI.so).
   The printers are those of devices/printers.txt; label printers are the ones on USB ports. A job
   collects the draw calls (sizes and positions in 0.01 mm, as the caller passes them); CommitJob
   writes them to devices/printed/<printer>/job-NNNN.txt when the printer is online, else to
   devices/queue/<printer>/ where the job waits. Bitmaps that libgdiplus can read are copied when
   they are drawn, as a driver renders them then, and saved as PNG beside the job. */
#include "devices.h"
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

enum { LPA_OK = 0, LPA_PARAM_ERROR, LPA_SYSTEM_ERROR, LPA_NOSUPPORTED_PRINTER, LPA_UNSUPPORTED_PRINTER,
       LPA_NOPRINTDATA, LPA_NOPAGEDIMENSION, LPA_INVALID_FILE };

#define MAX_BITMAPS 64

static char opened[DEV_NAME_LEN];
static int params[256];
static int item_orientation, item_halign, item_valign;

static int job_open, page_open, pages, draws;
static char job_header[512];
static char *job_text;
static size_t job_len, job_cap;
static void *bitmaps[MAX_BITMAPS];
static int bitmap_count;

typedef int (*image_fn)(void *image);
typedef int (*clone_image_fn)(void *image, void **clone);
static void *gdiplus(const char *symbol);

static void job_add(const char *format, ...)
{
    char line[4096];
    size_t n;
    va_list args;
    va_start(args, format);
    vsnprintf(line, sizeof line, format, args);
    va_end(args);
    n = strlen(line);
    if (job_len + n + 2 > job_cap) {
        job_cap = (job_len + n + 2) * 2;
        job_text = realloc(job_text, job_cap);
    }
    memcpy(job_text + job_len, line, n);
    job_len += n;
    job_text[job_len++] = '\n';
    job_text[job_len] = '\0';
}

static void job_clear(void)
{
    image_fn dispose = (image_fn)gdiplus("GdipDisposeImage");
    while (bitmap_count > 0 && dispose)
        dispose(bitmaps[--bitmap_count]);
    job_len = 0;
    if (job_text)
        job_text[0] = '\0';
    pages = draws = page_open = bitmap_count = 0;
}

/* Every draw call needs a job; the first one of a page opens the page. */
static int begin_draw(void)
{
    if (!job_open)
        return 0;
    if (!page_open) {
        page_open = 1;
        job_add("page %d", ++pages);
    }
    draws++;
    return 1;
}

static int read_default(char *name, size_t size)
{
    FILE *f = fopen("devices/default.txt", "r");
    if (!f)
        return 0;
    if (!fgets(name, (int)size, f))
        name[0] = '\0';
    fclose(f);
    name[strcspn(name, "\r\n")] = '\0';
    return name[0] != '\0';
}

int LPAOpenPrinter(const char *printerName)
{
    struct dev_printer printers[DEV_MAX_PRINTERS];
    int count = dev_read_printers(printers, DEV_MAX_PRINTERS), i;
    const struct dev_printer *found = NULL;
    char name[DEV_NAME_LEN];
    if (printerName && printerName[0]) {
        found = dev_find(printers, count, printerName);
    } else {
        if (read_default(name, sizeof name))
            found = dev_find(printers, count, name);
        if (!found || !dev_is_label_printer(found))
            for (found = NULL, i = 0; i < count && !found; i++)
                if (dev_is_label_printer(&printers[i]))
                    found = &printers[i];
    }
    if (!found)
        return LPA_NOSUPPORTED_PRINTER;
    if (!dev_is_label_printer(found))
        return LPA_UNSUPPORTED_PRINTER;
    snprintf(opened, sizeof opened, "%s", found->name);
    return LPA_OK;
}

int LPAGetPrinterName(char *printerName)
{
    if (!opened[0] || !printerName)
        return LPA_PARAM_ERROR;
    strcpy(printerName, opened);
    return LPA_OK;
}

int LPAIsPrinterOpened(void)
{
    return opened[0] ? LPA_OK : LPA_PARAM_ERROR;
}

int LPAIsPrinterOnline(void)
{
    struct dev_printer printers[DEV_MAX_PRINTERS];
    int count = dev_read_printers(printers, DEV_MAX_PRINTERS);
    const struct dev_printer *p = dev_find(printers, count, opened);
    return p && p->online ? LPA_OK : LPA_SYSTEM_ERROR;
}

int LPAClosePrinter(void)
{
    job_open = 0;
    job_clear();
    opened[0] = '\0';
    return LPA_OK;
}

/* Names joined by ';'; returns the buffer size the list needs (0 when there is none). */
static int list_printers(char *buffer, int onlyOnline, int labelOnly)
{
    struct dev_printer printers[DEV_MAX_PRINTERS];
    int count = dev_read_printers(printers, DEV_MAX_PRINTERS), i;
    char list[DEV_MAX_PRINTERS * (DEV_NAME_LEN + 1)] = "";
    for (i = 0; i < count; i++) {
        if ((onlyOnline && !printers[i].online) || (labelOnly && !dev_is_label_printer(&printers[i])))
            continue;
        if (list[0])
            strcat(list, ";");
        strcat(list, printers[i].name);
    }
    if (!list[0])
        return 0;
    if (buffer)
        strcpy(buffer, list);
    return (int)strlen(list) + 1;
}

int LPAGetAllPrinters(char *printers, int onlyOnline)
{
    return list_printers(printers, onlyOnline, 0);
}

int LPAGetSupportedPrinters(char *printers, int onlyOnline)
{
    return list_printers(printers, onlyOnline, 1);
}

int LPASetParam(int paramID, int paramValue)
{
    if (paramID < 0 || paramID >= (int)(sizeof params / sizeof params[0]))
        return LPA_PARAM_ERROR;
    params[paramID] = paramValue;
    return LPA_OK;
}

int LPAGetParam(int paramID, int *paramValue)
{
    if (paramID < 0 || paramID >= (int)(sizeof params / sizeof params[0]) || !paramValue)
        return LPA_PARAM_ERROR;
    *paramValue = params[paramID];
    return LPA_OK;
}

int LPAStartJob(int width, int height, int gapLen, int orientation, int scaleUnit, const char *jobName)
{
    if (!opened[0])
        return LPA_NOSUPPORTED_PRINTER;
    if (width <= 0 || height <= 0)
        return LPA_NOPAGEDIMENSION;
    job_clear();
    snprintf(job_header, sizeof job_header, "job %s printer=%s width=%d height=%d gap=%d orientation=%d unit=%d",
             jobName ? jobName : "", opened, width, height, gapLen, orientation, scaleUnit);
    job_open = 1;
    return LPA_OK;
}

int LPAAbortJob(void)
{
    job_open = 0;
    job_clear();
    return LPA_OK;
}

typedef int (*save_image_fn)(void *image, const unsigned short *file, const void *encoder, const void *params);
typedef int (*image_size_fn)(void *image, unsigned int *size);

static void *gdiplus(const char *symbol)
{
    static void *lib;
    if (!lib)
        lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
    return lib ? dlsym(lib, symbol) : NULL;
}

static void save_png(void *image, const char *path)
{
    static const struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } png_encoder =
        { 0x557CF406, 0x1A04, 0x11D3, { 0x9A, 0x73, 0x00, 0x00, 0xF8, 0x1E, 0xF3, 0x2E } };
    unsigned short wide[1024];
    size_t i;
    save_image_fn save = (save_image_fn)gdiplus("GdipSaveImageToFile");
    for (i = 0; path[i] && i < 1023; i++)
        wide[i] = (unsigned char)path[i];
    wide[i] = 0;
    if (save)
        save(image, wide, &png_encoder, NULL);
}

int LPACommitJob(void)
{
    struct dev_printer printers[DEV_MAX_PRINTERS];
    int count = dev_read_printers(printers, DEV_MAX_PRINTERS), n, i;
    const struct dev_printer *p = dev_find(printers, count, opened);
    char dir[1024], path[1100];
    struct stat st;
    FILE *f;
    if (!job_open || draws == 0)
        return LPA_NOPRINTDATA;
    if (!p)
        return LPA_SYSTEM_ERROR;
    snprintf(dir, sizeof dir, "devices/%s/%s", p->online ? "printed" : "queue", p->name);
    dev_mkdirs(dir);
    for (n = 1;; n++) {
        snprintf(path, sizeof path, "%s/job-%04d.txt", dir, n);
        if (stat(path, &st) != 0)
            break;
    }
    f = fopen(path, "w");
    if (!f)
        return LPA_SYSTEM_ERROR;
    fprintf(f, "%s\n%s", job_header, job_text);
    fclose(f);
    for (i = 0; i < bitmap_count; i++) {
        snprintf(path, sizeof path, "%s/job-%04d-%d.png", dir, n, i + 1);
        save_png(bitmaps[i], path);
    }
    /* The job keeps its page set-up: later draw calls start the next print of the same job. */
    job_clear();
    return LPA_OK;
}

int LPAStartPage(void)
{
    if (!job_open)
        return LPA_NOPRINTDATA;
    page_open = 1;
    job_add("page %d", ++pages);
    return LPA_OK;
}

int LPAEndPage(void)
{
    if (!job_open || !page_open)
        return LPA_PARAM_ERROR;
    page_open = 0;
    return LPA_OK;
}

int LPASetItemOrientation(int orientation)
{
    if (orientation != 0 && orientation != 90 && orientation != 180 && orientation != 270)
        return LPA_PARAM_ERROR;
    item_orientation = orientation;
    return LPA_OK;
}

int LPAGetItemOrientation(int *orientation)
{
    *orientation = item_orientation;
    return LPA_OK;
}

static int set_alignment(int *target, int alignment)
{
    if (alignment < 0 || alignment > 3)
        return LPA_PARAM_ERROR;
    *target = alignment;
    return LPA_OK;
}

int LPASetItemHorizontalAlignment(int alignment) { return set_alignment(&item_halign, alignment); }
int LPASetItemVerticalAlignment(int alignment) { return set_alignment(&item_valign, alignment); }
int LPAGetItemHorizontalAlignment(int *alignment) { *alignment = item_halign; return LPA_OK; }
int LPAGetItemVerticalAlignment(int *alignment) { *alignment = item_valign; return LPA_OK; }

#define ITEM "orientation=%d halign=%d valign=%d"
#define ITEM_ARGS item_orientation, item_halign, item_valign

int LPADrawText(const char *text, int x, int y, int width, int height, const char *fontName, int fontHeight, unsigned int fontStyle)
{
    if (!text || !begin_draw())
        return LPA_PARAM_ERROR;
    job_add("text x=%d y=%d width=%d height=%d font=%s fontHeight=%d style=%u " ITEM " \"%s\"",
            x, y, width, height, fontName ? fontName : "default", fontHeight, fontStyle, ITEM_ARGS, text);
    return LPA_OK;
}

int LPADraw1DBarcode(const char *text, int type, int x, int y, int width, int height, int textHeight)
{
    if (!text || !begin_draw())
        return LPA_PARAM_ERROR;
    job_add("barcode type=%d x=%d y=%d width=%d height=%d textHeight=%d " ITEM " \"%s\"",
            type, x, y, width, height, textHeight, ITEM_ARGS, text);
    return LPA_OK;
}

static int draw_2d(const char *kind, const char *text, int x, int y, int width, int height)
{
    if (!text || !begin_draw())
        return LPA_PARAM_ERROR;
    job_add("%s x=%d y=%d width=%d height=%d " ITEM " \"%s\"", kind, x, y, width, height, ITEM_ARGS, text);
    return LPA_OK;
}

int LPADraw2DQRCode(const char *text, int x, int y, int width, int height) { return draw_2d("qrcode", text, x, y, width, height); }
int LPADraw2DPdf417(const char *text, int x, int y, int width, int height) { return draw_2d("pdf417", text, x, y, width, height); }

static int draw_shape(const char *kind, int x, int y, int width, int height, int cornerWidth, int cornerHeight, int lineWidth)
{
    if (!begin_draw())
        return LPA_PARAM_ERROR;
    job_add("%s x=%d y=%d width=%d height=%d corner=%d,%d lineWidth=%d", kind, x, y, width, height, cornerWidth, cornerHeight, lineWidth);
    return LPA_OK;
}

int LPADrawRectangle(int x, int y, int width, int height, int lineWidth) { return draw_shape("rectangle", x, y, width, height, 0, 0, lineWidth); }
int LPAFillRectangle(int x, int y, int width, int height) { return draw_shape("fillRectangle", x, y, width, height, 0, 0, 0); }
int LPADrawRoundRectangle(int x, int y, int width, int height, int cornerWidth, int cornerHeight, int lineWidth) { return draw_shape("roundRectangle", x, y, width, height, cornerWidth, cornerHeight, lineWidth); }
int LPAFillRoundRectangle(int x, int y, int width, int height, int cornerWidth, int cornerHeight) { return draw_shape("fillRoundRectangle", x, y, width, height, cornerWidth, cornerHeight, 0); }
int LPADrawEllipse(int x, int y, int width, int height, int lineWidth) { return draw_shape("ellipse", x, y, width, height, 0, 0, lineWidth); }
int LPAFillEllipse(int x, int y, int width, int height) { return draw_shape("fillEllipse", x, y, width, height, 0, 0, 0); }

static int draw_line(int x1, int y1, int x2, int y2, int lineWidth, const int *dashLen, int dashCount)
{
    char dashes[256] = "";
    int i;
    if (dashCount < 0 || (dashCount > 0 && !dashLen) || !begin_draw())
        return LPA_PARAM_ERROR;
    for (i = 0; i < dashCount && strlen(dashes) < sizeof dashes - 16; i++)
        sprintf(dashes + strlen(dashes), "%s%d", i ? "," : "", dashLen[i]);
    job_add("line x1=%d y1=%d x2=%d y2=%d lineWidth=%d dash=%s", x1, y1, x2, y2, lineWidth, dashCount ? dashes : "none");
    return LPA_OK;
}

int LPADrawLine(int x1, int y1, int x2, int y2, int lineWidth) { return draw_line(x1, y1, x2, y2, lineWidth, NULL, 0); }
int LPADrawDashLine(int x1, int y1, int x2, int y2, int lineWidth, const int *dashLen, int dashCount) { return draw_line(x1, y1, x2, y2, lineWidth, dashLen, dashCount); }

int LPADrawDashLine2(int x1, int y1, int x2, int y2, int lineWidth, int dashLen1, int dashLen2)
{
    int dashes[2] = { dashLen1, dashLen2 };
    return draw_line(x1, y1, x2, y2, lineWidth, dashes, 2);
}

int LPADrawDashLine4(int x1, int y1, int x2, int y2, int lineWidth, int dashLen1, int dashLen2, int dashLen3, int dashLen4)
{
    int dashes[4] = { dashLen1, dashLen2, dashLen3, dashLen4 };
    return draw_line(x1, y1, x2, y2, lineWidth, dashes, 4);
}

int LPADrawImage(const char *imageFile, int x, int y, int width, int height, int threshold)
{
    FILE *f = imageFile ? fopen(imageFile, "rb") : NULL;
    if (!f)
        return LPA_INVALID_FILE;
    fclose(f);
    if (!begin_draw())
        return LPA_PARAM_ERROR;
    job_add("image x=%d y=%d width=%d height=%d threshold=%d file=\"%s\"", x, y, width, height, threshold, imageFile);
    return LPA_OK;
}

int LPADrawBitmap(void *hBitmap, void *hPalette, int x, int y, int width, int height, int threshold)
{
    unsigned int pixelWidth = 0, pixelHeight = 0;
    image_size_fn get_width = (image_size_fn)gdiplus("GdipGetImageWidth");
    image_size_fn get_height = (image_size_fn)gdiplus("GdipGetImageHeight");
    clone_image_fn clone = (clone_image_fn)gdiplus("GdipCloneImage");
    int readable;
    if (!hBitmap || !begin_draw())
        return LPA_PARAM_ERROR;
    readable = get_width && get_height && get_width(hBitmap, &pixelWidth) == 0 && get_height(hBitmap, &pixelHeight) == 0;
    if (readable && clone && bitmap_count < MAX_BITMAPS && clone(hBitmap, &bitmaps[bitmap_count]) == 0) {
        bitmap_count++;
        job_add("bitmap x=%d y=%d width=%d height=%d threshold=%d pixels=%ux%u png=%d",
                x, y, width, height, threshold, pixelWidth, pixelHeight, bitmap_count);
    } else {
        job_add("bitmap x=%d y=%d width=%d height=%d threshold=%d", x, y, width, height, threshold);
    }
    return LPA_OK;
}
