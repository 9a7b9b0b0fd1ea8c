/*
 * Takes label images as base64 strings, sends each to a printer path chosen by model name, and
 * prints them. B3S-family models go through the JCLablePrintAPI driver, which gets darkness and
 * label type before a FrmWait form prints. B11-family models are drawn through TalleFen. Batch
 * calls carry one page each, and the pages build up in instance lists until currentIndex + 1
 * equals totalPage, so one instance must receive a batch's calls in order. It also reports the
 * online printer, cancels offline jobs, and saves template JSON through a save dialog shown on its
 * own STA thread.
 */
using JCUtils.CefGlue;
using JCPrintDriver;
using JCUtils.CefGlue.WindowsForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PrintClient
{
    /// <summary>
    /// Exposes the public members of this class to COM callers.
    /// </summary>
    [ComVisible(true)]
    public class PrintJobJsEvent
    {
        /// <summary>
        /// Changes the Windows default printer by name; B11SeriesPrint calls it with the model name
        /// plus " Label Printer" before drawing.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter")]
        public static extern bool SetDefaultPrinter(string Name);
        /// <summary>
        /// Accumulates stripped payloads across batch calls until the last page arrives; cleared
        /// after the batch is printed, and when a batch starts with its first page.
        /// </summary>
        public List<string> base64DataList = new List<string>();
        /// <summary>
        /// B11-family batch pages are collected here the same way and disposed and cleared after
        /// the commit call, or when the batch fails.
        /// </summary>
        List<Bitmap> bitmapList = new List<Bitmap>();

        private static CefWebBrowser browser = new CefWebBrowser();
        public object MyParam { get; set; }

        public delegate void InitJsonDataDelegate(string jsonData);

        public event InitJsonDataDelegate InitJsonDataEvent;

        public object GetMyParam()
        {
            // MyParam must be set before this call, since GetType is called on it; non-array
            // values are returned unchanged.
            if (MyParam.GetType().IsArray)
            {
                string paramsin = "[";

                object[] arr = (object[])MyParam;
                for (int i = 0; i < arr.Length; i++)
                {
                    // Each element is wrapped in single quotes, so object[] { "a", 3 } becomes the
                    // string ['a','3'].
                    paramsin += "\'" + arr[i].ToString() + "\'";
                    if (i < arr.Length - 1)
                    {
                        paramsin += ",";
                    }
                }
                paramsin += "]";

                return paramsin;
            }

            return MyParam;

        }
        /// <summary>
        /// B3S提交打印任务
        /// </summary>
        /// <param name="base64String"></param>
        /// <param name="printCount"></param>
        /// <param name="darkness"></param>
        /// <param name="labelType"></param>
        public void B3SPrint(string base64String, int printCount, string darkness = "3", string labelType = "1")
        {
            // Drops everything up to and including the first comma, so
            // "data:image/png;base64,AAAA" becomes "AAAA"; with no comma IndexOf gives -1 and the
            // whole string is kept.
            int index = base64String.IndexOf(',');
            base64String = base64String.Substring(index + 1, base64String.Length - index - 1);
            Bitmap bitmap = (Bitmap)PrintClient.Common.ImageDataHelper.Instance.Base64ToImage(base64String);
            // An undecodable image stops here with a message, before any printer setting is
            // changed.
            if (bitmap == null)
            {
                MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "数据获取失败"));
                return;
            }
           
            // Darkness is set first, then after a 100 ms pause the label type; both driver calls
            // finish before the form is created.
            SetPrinterDarkness(darkness);

            Thread.Sleep(100);
            SetPrintLabelType(labelType);
            // The using block disposes the FrmWait form once DoPrint returns.
            using (FrmWait frm = new FrmWait(bitmap, printCount))
            {
                frm.DoPrint();
            }

        }
        /// <summary>
        /// B3S批量提交打印任务
        /// </summary>
        /// <param name="base64String"></param>
        /// <param name="totalPage"></param>
        /// <param name="currentIndex"></param>
        /// <param name="printSum"></param>
        /// <param name="darkness"></param>
        /// <param name="labelType"></param>
        public void B3SBatchPrint(string base64String, int totalPage, int currentIndex, int printSum, string darkness = "3", string labelType = "1")
        {
            int index = base64String.IndexOf(',');
            base64String = base64String.Substring(index + 1, base64String.Length - index - 1);
            // A first page starts a new batch, dropping the pages of one that never finished.
            if (currentIndex == 0)
                base64DataList.Clear();
            base64DataList.Add(base64String);
            // For totalPage 3 the calls carry currentIndex 0, 1 and 2, and only the call with 2
            // prints the three collected payloads.
            if (totalPage == currentIndex + 1)
            {
                SetPrinterDarkness(darkness);

                Thread.Sleep(100);
                SetPrintLabelType(labelType);
                using (FrmWait frm = new FrmWait(base64DataList, printSum))
                {
                    frm.DoBatchPrint();
                }
                // Runs only if DoBatchPrint returns normally; otherwise the payloads stay until
                // the next currentIndex 0 clears them.
                base64DataList.Clear();
            }
        }

        /// <summary>
        /// 查询USB打印机
        /// </summary>
        /// <returns></returns>
        public string QueryPrinterInfo()
        {
            // With no online printer the caller gets the literal text "null", not a null
            // reference.
            string result = "null";

            string printer = PrintClient.Common.HarewareComHelper.GetOnLinePrinterName();
            if (printer.Trim().Length > 0)
            {
                // A found printer is reported as "name,1".
                result = string.Format("{0},{1}", printer, 1);
            }

            return result;
        }

        #region 保存文件对话框
        /// <summary>
        /// These three fields carry state between the two ShowSaveFileDialog overloads and the
        /// dialog thread; result is written on that thread and read only after Join.
        /// </summary>
        SaveFileDialog saveFileDialog;
        DialogResult result;
        private Thread invokeThread;
        /// <summary>
        /// 调用另一个线程来打开保存对话框
        /// </summary>
        /// <param name="templateName">保存文件名</param>
        /// <returns></returns>
        public string ShowSaveFileDialog(string templateJson, string templateName)
        {

            //过滤非法字符
            foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
                templateName = templateName.Replace(invalidFileNameChar.ToString(), "x");
            // Blocks until the user picks an acceptable name or cancels; the checks below then
            // read the dialog and result that the last dialog left behind.
            templateName = ShowSaveFileDialog(templateName);
            string newFileName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName) + ".jcp";

            //非法字符
            string invalidCharofName = ": " + "\\" + "  " + "/" + "  " + "\\\\" + "  " + "|" + "  " + "*" + "  " + "?" + " " + "\"" + " " + "<" + "  " + ">" + " ";
            if (result == DialogResult.OK)
            {
                // Rejects a chosen name that contains '*' or is empty, since an empty name gives
                // newFileName exactly ".jcp".
                if (Path.GetFileNameWithoutExtension(saveFileDialog.FileName).IndexOf('*') >= 0 || newFileName.Equals(".jcp"))
                {
                    MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "请输入模板名称！且模板名称不包含下列任何字符： " + invalidCharofName), MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    // Reopens the dialog with the sanitized name, repeating until an acceptable
                    // name is chosen or the dialog is cancelled.
                    return ShowSaveFileDialog(templateName);
                }

                else
                {
                    // Overwrites any existing file at the chosen path and writes the JSON in
                    // GB2312.
                    using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.GetEncoding("GB2312")))
                        sw.Write(templateJson);
                    MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "模板保存成功"), MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    // Stores the chosen folder under section Template, key LastOpenPath;
                    // GetLastOpenPath in the private overload reads the same pair to pick the next
                    // dialog's start folder.
                    QuameVex.PublicInterface.IniWriteValue(Application.StartupPath + @"\Config.ini", Path.GetDirectoryName(saveFileDialog.FileName), "Template", "LastOpenPath");
                    // Returns the saved name without its folder or extension.
                    return Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                }

            }
            else
            {
                // A cancelled dialog yields an empty string and writes nothing.
                return "";
            }
        }

        /// <summary>
        /// 打开保存文件对话框
        /// </summary>
        /// <param name="templateName"></param>
        /// <returns></returns>
        private string ShowSaveFileDialog(string templateName)
        {
            // A new dialog is created on every call, including each retry, so the field always
            // holds the most recent one.
            this.saveFileDialog = new SaveFileDialog();
            this.saveFileDialog.Filter = MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "精臣云打印模板文件（*.jcp）|*.jcp");
            this.saveFileDialog.FilterIndex = 1;
            string lastSavePath = PrintClient.Utils.FileTools.GetLastOpenPath("Template", "LastOpenPath");//获取上次打开模板文件所在的路径
            // With no remembered folder, the dialog starts in a mylable folder under the base
            // directory, which is created if missing.
            if (lastSavePath.Length == 0)
            {
                lastSavePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mylable");
                if (!Directory.Exists(lastSavePath))
                    Directory.CreateDirectory(lastSavePath);
            }
            this.saveFileDialog.InitialDirectory = lastSavePath;
            // A null or empty name becomes a default label name followed by a yyyyMMddHHmmss
            // timestamp.
            if (templateName == null || templateName.Length == 0)
            {
                templateName = "新建标签-" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            this.saveFileDialog.FileName = templateName;

            // Windows Forms common dialogs need a single-threaded apartment, so the dialog runs on
            // its own STA thread, and Join holds the caller until it closes.
            invokeThread = new Thread(new ThreadStart(this.InvokeMethod));
            invokeThread.SetApartmentState(ApartmentState.STA);
            invokeThread.Start();    //开始线程
            invokeThread.Join();    //等待线程结束

            string newFileName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName) + ".jcp";

            //非法字符
            string invalidCharofName = "\\" + " " + "/" + " " + " " + ":" + " " + " " + "*" + " " + " " + "|" + " " + " " + "?" + " " + "\"" + " " + "<" + " " + " " + ">" + " " + " " + "|" + " ";
            if (result == DialogResult.OK)
            {
                if (Path.GetFileNameWithoutExtension(saveFileDialog.FileName).IndexOf('*') >= 0 || newFileName.Equals(".jcp"))
                {
                    MessageBox.Show(MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "请输入模板名称！且模板名称不包含下列任何字符： " + invalidCharofName), MultiLanguage.FormatLanguageText(MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return ShowSaveFileDialog(templateName);
                }
            }
            else
            {
                return "";
            }

            // Returns the name that was passed in or defaulted, not the user's choice; the public
            // overload reads the choice from saveFileDialog.FileName.
            return templateName;
        }

        #endregion

        private void InvokeMethod()
        {
            // Parents the dialog to the current foreground window through
            // ForegroundWindow.Instance.
            result = saveFileDialog.ShowDialog(ForegroundWindow.Instance);
        }
        /// <summary>
        /// 设置B3S系列打印机浓度
        /// </summary>
        /// <param name="darknessNum"></param>
        /// <returns></returns>
        public string SetPrinterDarkness(string darknessNum)
        {
            string outMessage = string.Empty;
            // The string is converted with Convert.ToInt16, so "3" becomes 3 and a non-numeric
            // string throws before the driver is called; the driver's message is returned.
            JCPrintDriver.JCLablePrintAPI.Instance.SetPrintDarkness(Convert.ToInt16(darknessNum), ref outMessage);
            return outMessage;

        }
        /// <summary>
        /// 设置B3S系列打印类型
        /// 1 标签 2 黑标纸 3 透明标签纸 4 透明黑标纸 5 连续透明黑标纸 6 连续透明标签纸 7 连续黑标纸 8 连续标签纸
        /// </summary>
        /// <param name="labeltype"></param>
        /// <returns></returns>
        public string SetPrintLabelType(string labeltype = "1")
        {
            string outMessage = string.Empty;
            // Same conversion as SetPrinterDarkness; the values from 1 to 8 are listed in the
            // summary above.
            JCPrintDriver.JCLablePrintAPI.Instance.SetPrintLabelType(Convert.ToInt16(labeltype), ref outMessage);
            return outMessage;

        }
        /// <summary>
        /// 提交打印任务B11系列用
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="base64String"></param>
        /// <param name="printCount"></param>
        public void CommitPrintJob(string printerName, string base64String, int printCount, string darkness = "3", string labelType = "1")
        {
            // Names outside the listed models are ignored silently. B11-family models are printed
            // on their " Label Printer", as on the batch path.
            switch (printerName)
            {
                case "U3S":
                case "B3S":
                    B3SPrint(base64String, printCount, darkness, labelType);
                    break;
                case "U11":
                case "B11":
                case "B50":
                case "U50":
                case "B50W":
                case "U50W":
                    B11SeriesPrint(printerName + " Label Printer", base64String, printCount);
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// 批量提交打印任务
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="base64String"></param>
        /// <param name="totalPage"></param>
        /// <param name="currentIndex"></param>
        /// <param name="printSum"></param>
        /// <param name="darkness"></param>
        public void CommitBatchPrintJob(string printerName, string base64String, int totalPage, int currentIndex, int printSum, string darkness = "3", string labelType = "1")
        {
            switch (printerName)
            {
                case "U3S":
                case "B3S":
                case "BPJ":
                    // The driver printer is selected again on every page call, before the page is
                    // queued.
                    JCLablePrintAPI.Instance.SetPrinter(printerName);
                    B3SBatchPrint(base64String, totalPage, currentIndex, printSum, darkness, labelType);
                    break;
                case "U11":
                case "B11":
                case "B50":
                case "U50":
                case "B50W":
                case "U50W":
                case "T7":
                    // T7 uses the B11 batch path here, though CommitPrintJob has no single-page
                    // case for it.
                    B11SeriesBatchPrint(printerName + " Label Printer", base64String, totalPage, currentIndex, printSum, darkness);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 取消离线打印任务
        /// </summary>
        public void CancelOfflinePrintJob()
        {

            // TalleFen hands the printer names joined by ';'; each one gets a cancel request.
            string tmpPrinterName = TalleFen.TalleFen.Api.GetSupportedPrinters(false);
            // Each entry from the split, including an empty one from a trailing ';', is passed to
            // CancelPrintJob.
            string[] printerArray = tmpPrinterName.Split(';');
            foreach (string printerName in printerArray)
            {
                PrintClient.Common.HarewareComHelper.CancelPrintJob(printerName);
            }
        }

        

        /// <summary>
        /// 打印B11所有系列用 指定打印类型
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="base64String"></param>
        /// <param name="printNumber"></param>
        private void B11SeriesPrint(string printerName, string base64String, int printNumber = 1)
        {
            try
            {
                // Switches the Windows default printer before anything is decoded, so the switch
                // stays in effect even if decoding fails.
                SetDefaultPrinter(printerName);

                int index = base64String.IndexOf(',');
                base64String = base64String.Substring(index + 1, base64String.Length - index - 1);
                Bitmap bitmap = (Bitmap)PrintClient.Common.ImageDataHelper.Instance.Base64ToImage(base64String);

                // Integer division comes before widening, so a 390 x 240 pixel image gives 48 and
                // 30.
                double width = bitmap.Width / 8;
                double height = bitmap.Height / 8;
                // One draw call per copy, so a printNumber of 0 draws nothing, though the bitmap
                // is still disposed.
                for (var i = 0; i < printNumber; i++)
                {
                    TalleFen.TalleFen.JCDrawBitmap(bitmap, width, height, 0);
                }
                bitmap.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure aborts the TalleFen job and logs the method name with the exception
                // message.
                TalleFen.TalleFen.Api.AbortJob();
                QuameVex.LogInfoManager.Log(string.Format("[{0}]:{1}", MethodInfo.GetCurrentMethod().Name, ex.Message));
            }


        }
        /// <summary>
        /// B11批量打印任务 需要提交打印
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="base64String"></param>
        /// <param name="totalPage"></param>
        /// <param name="currentIndex"></param>
        /// <param name="printNumber"></param>
        /// <param name="darkness"></param>
        private void B11SeriesBatchPrint(string printerName, string base64String, int totalPage, int currentIndex, int printNumber, string darkness)
        {
            try
            {
                int index = base64String.IndexOf(',');
                base64String = base64String.Substring(index + 1, base64String.Length - index - 1);
                Bitmap bitmap = (Bitmap)PrintClient.Common.ImageDataHelper.Instance.Base64ToImage(base64String);
                // Only decoded pages join the list; a failed decode aborts the current TalleFen
                // job.
                if (bitmap != null)
                {
                    bitmapList.Add(bitmap);
                }
                else
                {
                    TalleFen.TalleFen.Api.AbortJob();
                }


                // The size comes from the current page, so the commit below uses the last page's
                // size for all pages, with the same truncation as B11SeriesPrint.
                double width = bitmap.Width / 8;
                double height = bitmap.Height / 8;
                // On the last page the whole list is sent in one commit call, then its bitmaps are
                // disposed and the list is emptied for the next batch.
                if (totalPage == currentIndex + 1)
                {
                    TalleFen.TalleFen.JCCommitJobDrawBitmap(bitmapList, width, height, 0);
                    bitmapList.ForEach(page => page.Dispose());
                    bitmapList.Clear();
                }

            }
            catch (Exception ex)
            {
                // The failed batch's pages are dropped, so the next batch prints only its own.
                TalleFen.TalleFen.Api.AbortJob();
                bitmapList.ForEach(page => page.Dispose());
                bitmapList.Clear();
                QuameVex.LogInfoManager.Log(string.Format("[{0}]:{1}", MethodInfo.GetCurrentMethod().Name, ex.Message));
            }


        }
    }
}
