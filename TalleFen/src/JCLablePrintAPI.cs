/*
 * Wraps the native LabelPrintAPI.dll label-printing functions through P/Invoke and exposes them as
 * instance methods that take sizes in millimetres as doubles. Each job, drawing and shape method
 * converts every coordinate, size, line width, font height and dash length to whole hundredths of
 * a millimetre through MM_2_01MM before the native call. Most methods report true only when the
 * native LPA_Result is LPA_OK, while the void wrappers drop the result. Every wrapper catches any
 * exception from the call, such as the library or an entry point failing to load, writes it to
 * Trace, and returns false, an empty string or 0 instead of throwing. Nothing here checks the
 * order of the open, job, page and draw calls, so sequencing them is left to the caller.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;

namespace TalleFen
{
    /// <summary>
    /// Instances hold no fields, so any printer, job, page or item setting state lives behind the
    /// static native calls and is not tied to a particular instance of this class.
    /// </summary>
    public class JCLablePrintAPI
    {
        //////////////////// LPAAPI BEGIN ////////////////////
        protected enum LPA_Result { LPA_OK = 0, LPA_PARAM_ERROR, LPA_SYSTEM_ERROR, LPA_NOSUPPORTED_PRINTER, LPA_UNSUPPORTED_PRINTER, LPA_NOPRINTDATA, LPA_NOPAGEDIMENSION, LPA_INVALID_FILE };
        /// <summary>
        /// Values are numbered from 20 in declaration order: UPC_A is 20, CODE39 is 24, CODE128 is
        /// 28 and ECODE39 is 30, with AUTO set apart at 60; Draw1DBarcode sends the plain int
        /// value.
        /// </summary>
        public enum LPA_BarcodeType { LPA_1DBT_UPC_A = 20, LPA_1DBT_UPC_E, LPA_1DBT_EAN13, LPA_1DBT_EAN8, LPA_1DBT_CODE39, LPA_1DBT_ITF25, LPA_1DBT_CODABAR, LPA_1DBT_CODE93, LPA_1DBT_CODE128, LPA_1DBT_ISBN, LPA_1DBT_ECODE39, LPA_1DBT_AUTO = 60 };
        /// <summary>
        /// Bit flags meant to be OR-ed together: BoldItalic is 1 + 2 = 3, and Bold | Underline
        /// gives 5; DrawText passes the combined value as a uint.
        /// </summary>
        public enum LPA_FontStyle { LPA_FS_Regular = 0, LPA_FS_Bold = 0x01, LPA_FS_Italic = 0x02, LPA_FS_BoldItalic = LPA_FS_Bold + LPA_FS_Italic, LPA_FS_Underline = 0x04, LPA_FS_Strikeout = 0x08 };
        /// <summary>
        /// Near, Center, Far and SameAsItem are 0 to 3, and the Left/Top, Middle and Right/Bottom
        /// names are aliases for 0, 1 and 2. A value read back from the getters therefore matches
        /// every alias with ==, but its ToString name may be any of the aliases.
        /// </summary>
        public enum LPA_ItemAlignment { LPA_IA_Near, LPA_IA_Center, LPA_IA_Far, LPA_IA_SameAsItem, LPA_IA_Left = LPA_IA_Near, LPA_IA_Right = LPA_IA_Far, LPA_IA_Top = LPA_IA_Near, LPA_IA_Middle = LPA_IA_Center, LPA_IA_Bottom = LPA_IA_Far };
        /// <summary>
        /// With no CallingConvention or CharSet given, these imports use the platform default
        /// (Winapi) convention and marshal strings as ANSI; only the two printer-listing imports
        /// below are declared Cdecl.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAOpenPrinter")] protected static extern LPA_Result LPAOpenPrinter(string printerName);
        /// <summary>
        /// The StringBuilder is marshalled as a buffer the native side writes into, so its capacity
        /// must be set before the call; GetPrinterName allocates 1024.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetPrinterName")] protected static extern LPA_Result LPAGetPrinterName(StringBuilder printerName/*[Out]*/);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAIsPrinterOpened")] protected static extern LPA_Result LPAIsPrinterOpened();
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAIsPrinterOnline")] protected static extern LPA_Result LPAIsPrinterOnline();
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAClosePrinter")] protected static extern LPA_Result LPAClosePrinter();
        /// <summary>
        /// Returns an int count rather than an LPA_Result. The wrappers call it first with a null
        /// buffer to learn that count, then again with a buffer of that capacity; the bool marshals
        /// as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetAllPrinters", CallingConvention = CallingConvention.Cdecl)] protected static extern int LPAGetAllPrinters(StringBuilder printers/*[Out]*/, bool onlyOnline);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetSupportedPrinters", CallingConvention = CallingConvention.Cdecl)] protected static extern int LPAGetSupportedPrinters(StringBuilder printers/*[Out]*/, bool onlyOnline);
        /// <summary>
        /// Parameter IDs and values are raw ints passed through unchanged; no IDs are defined in
        /// this class.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPASetParam")] protected static extern LPA_Result LPASetParam(int paramID, int paramValue/*in*/);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetParam")] protected static extern LPA_Result LPAGetParam(int paramID, ref int paramValue/*[Out]*/);
        /// <summary>
        /// Every size argument here is already in hundredths of a millimetre when it arrives from
        /// StartJob.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAStartJob")] protected static extern LPA_Result LPAStartJob(int width, int height, int gapLen, int orientation, int scaleUnit, string jobName);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAAbortJob")] protected static extern LPA_Result LPAAbortJob();
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPACommitJob")] protected static extern LPA_Result LPACommitJob();
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAStartPage")] protected static extern LPA_Result LPAStartPage();
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAEndPage")] protected static extern LPA_Result LPAEndPage();
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPASetItemOrientation")] protected static extern LPA_Result LPASetItemOrientation(int orientation);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetItemOrientation")] protected static extern LPA_Result LPAGetItemOrientation(ref int orientation/*[Out]*/);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPASetItemHorizontalAlignment")] protected static extern LPA_Result LPASetItemHorizontalAlignment(int alignment);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetItemHorizontalAlignment")] protected static extern LPA_Result LPAGetItemHorizontalAlignment(ref int alignment/*[Out]*/);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPASetItemVerticalAlignment")] protected static extern LPA_Result LPASetItemVerticalAlignment(int alignment);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAGetItemVerticalAlignment")] protected static extern LPA_Result LPAGetItemVerticalAlignment(ref int alignment/*[Out]*/);
        /// <summary>
        /// fontStyle carries the LPA_FontStyle flag bits as an unsigned int, and fontHeight is in
        /// the same hundredth-millimetre unit as the box.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawText")] protected static extern LPA_Result LPADrawText(string text, int x, int y, int width, int height, string fontName, int fontHeight, uint fontStyle /* LPA_FontStyle */);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADraw1DBarcode")] protected static extern LPA_Result LPADraw1DBarcode(string text, int type, int x, int y, int width, int height, int textHeight) ;
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADraw1DBarcode2")] protected static extern LPA_Result LPADraw1DBarcode2(byte[] buf, int len, int type, int x, int y, int width, int height, int textHeight);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADraw2DQRCode")] protected static extern LPA_Result LPADraw2DQRCode(string text, int x, int y, int width, int height);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADraw2DQRCode2")] protected static extern LPA_Result LPADraw2DQRCode2(byte[] buf, int len, int x, int y, int width, int height);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADraw2DPdf417")] protected static extern LPA_Result LPADraw2DPdf417(string text, int x, int y, int width, int height);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADraw2DPdf417_2")] protected static extern LPA_Result LPADraw2DPdf417_2(byte[] buf, int len, int x, int y, int width, int height);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawRectangle")] protected static extern LPA_Result LPADrawRectangle(int x, int y, int width, int height, int lineWidth);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAFillRectangle")] protected static extern LPA_Result LPAFillRectangle(int x, int y, int width, int height);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawRoundRectangle")] protected static extern LPA_Result LPADrawRoundRectangle(int x, int y, int width, int height, int cornerWidth, int cornerHeight, int lineWidth);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAFillRoundRectangle")] protected static extern LPA_Result LPAFillRoundRectangle(int x, int y, int width, int height, int cornerWidth, int cornerHeight);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawEllipse")] protected static extern LPA_Result LPADrawEllipse(int x, int y, int width, int height, int lineWidth);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPAFillEllipse")] protected static extern LPA_Result LPAFillEllipse(int x, int y, int width, int height);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawLine")] protected static extern LPA_Result LPADrawLine(int x1, int y1, int x2, int y2, int lineWidth);
        /// <summary>
        /// dashLen points to dashCount ints; DrawDashLine builds that array from millimetre values.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawDashLine")] protected static extern LPA_Result LPADrawDashLine(int x1, int y1, int x2, int y2, int lineWidth, int[] dashLen, int dashCount);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawDashLine2")] protected static extern LPA_Result LPADrawDashLine2(int x1, int y1, int x2, int y2, int lineWidth, int dashLen1, int dashLen2);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawDashLine4")] protected static extern LPA_Result LPADrawDashLine4(int x1, int y1, int x2, int y2, int lineWidth, int dashLen1, int dashLen2, int dashLen3, int dashLen4);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawImage")] protected static extern LPA_Result LPADrawImage(string imageFile, int x, int y, int width, int height, int threshold);
        /// <summary>
        /// Takes GDI handles that the caller owns; DrawBitmap(Bitmap, …) creates and deletes its
        /// own handle around this call.
        /// </summary>
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawBitmap")] protected static extern LPA_Result LPADrawBitmap(IntPtr hBitmap, IntPtr hPalette, int x, int y, int width, int height, int threshold);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawBitmap2")] protected static extern LPA_Result LPADrawBitmap2(IntPtr bitmap, int x, int y, int width, int height, int threshold);
        [DllImport("LabelPrintAPI.dll", EntryPoint = "LPADrawIcon")] protected static extern LPA_Result LPADrawIcon(IntPtr hIcon, int x, int y, int width, int height, int threshold);
        //////////////////// LPAAPI END ////////////////////
        [DllImport("gdi32.dll")] private static extern bool DeleteObject(IntPtr hObject);
        public bool OpenPrinter(string printerName)
        {
            try
            {
                // Any code other than LPA_OK, including LPA_NOSUPPORTED_PRINTER or
                // LPA_PARAM_ERROR, collapses to false, so the reason for a failure is not
                // reported.
                return LPAOpenPrinter(printerName) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                // Each catch block logs two lines to Trace: "###[message]; Exception : source" and
                // then "###" followed by the stack trace.
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public string GetPrinterName()
        {
            try
            {
                // The native call writes the name into this 1024-character buffer; a name it
                // reports as longer than that cannot come back through this wrapper.
                StringBuilder printerName = new StringBuilder(1024);
                if (LPAGetPrinterName(printerName) == LPA_Result.LPA_OK)
                {
                    return printerName.ToString();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            // Reached when the native call returns anything other than LPA_OK or throws, so an
            // empty string covers both "no name" and an error.
            return string.Empty;
        }
        public bool IsPrinterOpened()
        {
            try
            {
                // Maps the native result to a bool: only LPA_OK counts as opened, and a failed
                // call reads as not opened.
                return LPAIsPrinterOpened() == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool IsPrinterOnline()
        {
            try
            {
                // Same mapping as IsPrinterOpened: any non-OK code or an exception yields false.
                return LPAIsPrinterOnline() == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public void ClosePrinter()
        {
            try
            {
                // The native result code is ignored, so a caller cannot tell whether closing
                // succeeded.
                LPAClosePrinter();
            }
            catch (Exception e)
            {
               Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
               Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public string GetAllPrinters(bool onlyOnline)
        {
            try
            {
                // The first call passes a null buffer only to obtain the size the list needs.
                int printersLen = LPAGetAllPrinters(null, onlyOnline);
                // A count of 0 or below skips the second call and falls through to an empty
                // string.
                if (printersLen > 0)
                {
                    // The count from the first call becomes the buffer capacity. The second call's
                    // return value is not checked, so a list that changed between the two calls is
                    // returned as whatever the buffer then holds.
                    StringBuilder printers = new StringBuilder(printersLen);
                    LPAGetAllPrinters(printers, onlyOnline);
                    return printers.ToString();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return string.Empty;
        }
        /// <summary>
        /// Uses the same two-call size-then-fill sequence as GetAllPrinters, against the
        /// supported-printers list.
        /// </summary>
        public string GetSupportedPrinters(bool onlyOnline)
        {
            try
            {
                int printersLen = LPAGetSupportedPrinters(null, onlyOnline);
                if (printersLen > 0)
                {
                    StringBuilder printers = new StringBuilder(printersLen);
                    LPAGetSupportedPrinters(printers, onlyOnline);
                    return printers.ToString();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return string.Empty;
        }
        public void SetParam(int paramID, int paramValue)
        {
            try
            {
                // The LPA_Result is discarded, so an invalid paramID or value fails silently.
                LPASetParam(paramID, paramValue);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public int GetParam(int paramID)
        {
            // Starts at 0 and is only changed if the native call writes it. Because the native
            // result is not checked and exceptions are swallowed, 0 is also what comes back on
            // failure.
            int param = 0;
            try
            {
                LPAGetParam(paramID, ref param);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return param;
        }
        public bool StartJob(double width, double height, int orientation = 0, string jobName = "LabelPrintAPI")
        {
            try
            {
                // Width and height go out in hundredths of a millimetre, so a 60 × 40 mm label
                // becomes 6000 × 4000, with the gap length fixed at 0 and the scale unit fixed at
                // 1. The orientation and job name pass through unchanged.
                return LPAStartJob(MM_2_01MM(width), MM_2_01MM(height), 0, orientation, 1, jobName) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public void AbortJob()
        {
            try
            {
                // The result of aborting is discarded, so this always returns normally even if the
                // native call reports an error.
                LPAAbortJob();
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public bool CommitJob()
        {
            try
            {
                // Only LPA_OK counts as committed; any other code, or an exception, returns false.
                return LPACommitJob() == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool StartPage()
        {
            try
            {
                // Returns true only when the native call gives LPA_OK.
                return LPAStartPage() == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public void EndPage()
        {
            try
            {
                // The result of ending the page is discarded, like AbortJob and ClosePrinter.
                LPAEndPage();
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public void SetItemOrientation(int orientation)
        {
            try
            {
                // The orientation is a raw int passed straight through with no unit conversion,
                // unlike the sizes.
                LPASetItemOrientation(orientation);
            }
            catch (Exception e)
            {
               Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
               Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public int GetItemOrientation()
        {
            int orientation = 0;
            try
            {
                // As in GetParam, the native result is not checked, so 0 is returned both for a
                // real 0 and on failure.
                LPAGetItemOrientation(ref orientation);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return orientation;
        }
        public void SetItemHorizontalAlignment(LPA_ItemAlignment alignment)
        { 
            try
            {
                // The enum is sent as its int value, so LPA_IA_Left, LPA_IA_Near and LPA_IA_Top
                // all send 0.
                LPASetItemHorizontalAlignment((int)alignment);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public LPA_ItemAlignment GetItemHorizontalAlignment()
        {
            int alignment = 0;
            try
            {
                LPAGetItemHorizontalAlignment(ref alignment);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            // The int is cast back without validation; a native value outside 0 to 3 comes back as
            // an unnamed enum value rather than throwing.
            return (LPA_ItemAlignment)alignment;
        }
        public void SetItemVerticalAlignment(LPA_ItemAlignment alignment)
        {
            try
            {
                LPASetItemVerticalAlignment((int)alignment);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
        }
        public LPA_ItemAlignment GetItemVerticalAlignment()
        {
            int alignment = 0;
            try
            {
                // Like the horizontal getter, this falls back to 0 (LPA_IA_Near) when the call
                // fails or throws.
                LPAGetItemVerticalAlignment(ref alignment);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return (LPA_ItemAlignment)alignment;
        }
        public bool DrawText(string text, double x, double y, double width, double height, string fontName, double fontHeight, LPA_FontStyle fontStyle)
        {
            try
            {
                // All five geometric values, including fontHeight, are converted to hundredths of
                // a millimetre: a 3.5 mm font at (10, 5) becomes height 350 at (1000, 500).
                return LPADrawText(text, MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height),
                    fontName, MM_2_01MM(fontHeight), (uint)fontStyle) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool Draw1DBarcode(string text, LPA_BarcodeType type, double x, double y, double width, double height, double textHeight = 3)
        {
            try
            {
                // The barcode type goes out as its int (LPA_1DBT_CODE128 → 28), and the default 3
                // mm human-readable text height becomes 300.
                return LPADraw1DBarcode(text, (int)type, MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), MM_2_01MM(textHeight)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool Draw2DQRCode(string text, double x, double y, double width, double height)
        {
            try
            {
                // Only the position and box are converted; the text goes to the native encoder
                // unchanged as an ANSI string.
                return LPADraw2DQRCode(text, MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool Draw2DPdf417(string text, double x, double y, double width, double height)
        {
            try
            {
                // Same conversion and result mapping as Draw2DQRCode, using the PDF417 entry
                // point.
                return LPADraw2DPdf417(text, MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawRectangle(double x, double y, double width, double height, double lineWidth = 0.5)
        {
            try
            {
                // The default outline width of 0.5 mm becomes 50 hundredths.
                return LPADrawRectangle(MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), MM_2_01MM(lineWidth)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool FillRectangle(double x, double y, double width, double height)
        {
            try
            {
                // A filled shape takes no line width, so only the position and size are converted.
                return LPAFillRectangle(MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawRoundRectangle(double x, double y, double width, double height, double cornerWidth, double cornerHeight, double lineWidth)
        {
            try
            {
                // Corner width and corner height are converted separately, which allows elliptical
                // corners.
                return LPADrawRoundRectangle(MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), MM_2_01MM(cornerWidth), MM_2_01MM(cornerHeight), MM_2_01MM(lineWidth)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawRoundRectangle(double x, double y, double width, double height, double radius, double lineWidth = 0.5)
        {
            // Uses one radius for both corner dimensions; five or six arguments select this
            // overload, and seven select the one above.
            return DrawRoundRectangle(x, y, width, height, radius, radius, lineWidth);
        }
        public bool FillRoundRectangle(double x, double y, double width, double height, double cornerWidth, double cornerHeight)
        {
            try
            {
                // Like DrawRoundRectangle but filled, so it has no line-width argument.
                return LPAFillRoundRectangle(MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), MM_2_01MM(cornerWidth), MM_2_01MM(cornerHeight)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool FillRoundRectangle(double x, double y, double width, double height, double radius)
        {
            // Passes the same radius as corner width and height; a five-argument call resolves
            // here.
            return FillRoundRectangle(x, y, width, height, radius, radius);
        }
        public bool DrawEllipse(double x, double y, double width, double height, double lineWidth = 0.5)
        {
            try
            {
                // Same unit conversion and default 0.5 mm outline as DrawRectangle.
                return LPADrawEllipse(MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), MM_2_01MM(lineWidth)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool FillEllipse(double x, double y, double width, double height)
        {
            try
            {
                // Converts the bounding box only; it has no line width.
                return LPAFillEllipse(MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawLine(double x1, double y1, double x2, double y2, double lineWidth = 0.5)
        {
            try
            {
                // Both endpoints and the width are converted: a 0.5 mm line from (0, 0) to (20, 0)
                // goes out as width 50 from (0, 0) to (2000, 0).
                return LPADrawLine(MM_2_01MM(x1), MM_2_01MM(y1), MM_2_01MM(x2), MM_2_01MM(y2), MM_2_01MM(lineWidth)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawDashLine(double x1, double y1, double x2, double y2, double lineWidth = 0.5)
        {
            // The default pattern is 0.5 mm on and 0.25 mm off (sent as 50 and 25) through the
            // two-length variant.
            return DrawDashLine2(x1, y1, x2, y2, lineWidth, 0.5, 0.25);
        }
        public bool DrawDashLine(double x1, double y1, double x2, double y2, double lineWidth, double[] dashLen, int dashCount)
        {
            try
            {
                // The array is sized from dashCount, not from dashLen.Length. A negative count, or
                // a count larger than the input array, throws inside the try and so returns false.
                int[] newDashLen = new int[dashCount];
                for (int i = 0; i < dashCount; i++)
                {
                    // Each dash length is converted the same way as the coordinates, e.g. {1.0,
                    // 0.5, 0.2, 0.5} becomes {100, 50, 20, 50}.
                    newDashLen[i] = MM_2_01MM(dashLen[i]);
                }
                return LPADrawDashLine(MM_2_01MM(x1), MM_2_01MM(y1), MM_2_01MM(x2), MM_2_01MM(y2), MM_2_01MM(lineWidth), newDashLen, dashCount) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawDashLine2(double x1, double y1, double x2, double y2, double lineWidth, double dashLen1, double dashLen2)
        {
            try
            {
                // The two dash lengths are converted like the coordinates before the call.
                return LPADrawDashLine2(MM_2_01MM(x1), MM_2_01MM(y1), MM_2_01MM(x2), MM_2_01MM(y2), MM_2_01MM(lineWidth), MM_2_01MM(dashLen1), MM_2_01MM(dashLen2)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawDashLine4(double x1, double y1, double x2, double y2, double lineWidth, double dashLen1, double dashLen2, double dashLen3, double dashLen4)
        {
            try
            {
                // All four dash lengths are converted like the coordinates before the call.
                return LPADrawDashLine4(MM_2_01MM(x1), MM_2_01MM(y1), MM_2_01MM(x2), MM_2_01MM(y2), MM_2_01MM(lineWidth), MM_2_01MM(dashLen1), MM_2_01MM(dashLen2), MM_2_01MM(dashLen3), MM_2_01MM(dashLen4)) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        public bool DrawImage(string imageFile, double x, double y, double width, double height, int threshold = 192)
        {
            try
            {
                // The image path and threshold are passed unchanged; only the position and size
                // are converted to hundredths.
                return LPADrawImage(imageFile, MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), threshold) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// GetHbitmap creates a new GDI bitmap handle from the Bitmap on every call, which is deleted
        /// once drawn. It is made before the try block of the called overload, so a null bitmap
        /// throws here instead of returning false.
        /// </summary>
        public bool DrawBitmap(Bitmap bitmap, double x, double y, double width, double height, int threshold = 192)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();
            try
            {
                // IntPtr.Zero is passed as the palette handle, so only the bitmap handle made
                // above is sent.
                return DrawBitmap(hBitmap, IntPtr.Zero, x, y, width, height, threshold);
            }
            finally
            {
                // Runs after the draw overload has returned, whether it returned true or false, so
                // the handle is not freed while the native call may still be using it.
                DeleteObject(hBitmap);
            }
        }
        public bool DrawBitmap(IntPtr hBitmap, IntPtr hPalette, double x, double y, double width, double height, int threshold = 192)
        {
            try
            {
                // The handles are only borrowed: this overload never deletes hBitmap or hPalette,
                // so handles the caller passes in stay the caller's to free.
                return LPADrawBitmap(hBitmap, hPalette, MM_2_01MM(x), MM_2_01MM(y), MM_2_01MM(width), MM_2_01MM(height), threshold) == LPA_Result.LPA_OK;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("###[{0}]; Exception : {1}", e.Message, e.Source));
                Trace.WriteLine("###" + e.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// Every millimetre value in this class goes through this conversion to the integer
        /// hundredths the native calls take.
        /// </summary>
        protected static int MM_2_01MM(double mm)
        {
            // The cast truncates toward zero rather than rounding: 12.345 gives 1234, and −1.239
            // gives −123.
            return (int)(mm * 100);
        }
    }
}
