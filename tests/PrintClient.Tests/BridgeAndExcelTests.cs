using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JCUtils.CefGlue;
using NPOI.HSSF.UserModel;
using PrintClient.Websocket;
using Xunit;

namespace PrintClient.Tests
{
    public partial class ProgramTests
    {
        /// <summary>
        /// The page's script calling the program's "Cef" extension. The calls are made on the program's UI
        /// thread, so that the windows they open are painted by that one thread: Mono's WinForms cannot
        /// paint from two threads at once. While a call runs, the UI thread gets a desktop's steady
        /// stream of events: the wait dialog's result is set from a worker thread, which its modal loop
        /// notices only at its next event.
        /// </summary>
        static Task<string> Page(string function, params object[] args)
        {
            // The outer task returns at once, so a test can start a call, deal with the window it
            // opens, and only then wait on the result.
            return Task.Run(() =>
            {
                // Invoke throws when the function is missing or the handler fails, so such a
                // failure reaches the test as an AggregateException from Result or Wait.
                Task<string> call = Task.Run(() => Ui.Run(() => CefRuntime.Invoke("Cef", function, args)));
                // An empty callback is posted every 50 ms, so a modal loop on the UI thread that
                // is waiting on a worker's result sees it without any real input event.
                while (!call.Wait(50))
                    Ui.Form.BeginInvoke((Action)(() => { }));
                return call.Result;
            });
        }

        static string Label(int width = 240, int height = 160)
        {
            // A plain white PNG as a data URL. The default 240x160 is the size that the print log
            // and the bitmap job assertions expect back.
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.White);
                bitmap.Save(stream, ImageFormat.Png);
                return "data:image/png;base64," + Convert.ToBase64String(stream.ToArray());
            }
        }

        static void SendToPage(string key, string method, string data)
        {
            using (var socket = new ClientWebSocket())
            {
                socket.ConnectAsync(new Uri("ws://127.0.0.1:7766"), CancellationToken.None).Wait();
                // The values go into the JSON unescaped, so each must contain no quote or
                // backslash.
                string message = "{\"key\":\"" + key + "\",\"method\":\"" + method + "\",\"data\":\"" + data + "\"}";
                socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait();
            }
        }

        [Fact]
        public void PrintsALabelOnEachPrinterFamily()
        {
            Assert.Equal("B3S,1", Page("QueryPrinterInfo").Result);
            Assert.Equal(3, Common.HarewareComHelper.GetComNum());
            Assert.Equal("USB-SERIAL CH340 (COM3)", Common.HarewareComHelper.GetComName("CH340"));
            // The count of 2 gives page-0001 and page-0002, darkness "4" and label type "2" appear
            // on each log line, and an empty string means success.
            Assert.Equal("", Page("CommitPrintJob", "B3S", Label(), 2, "4", "2").Result);
            Assert.Equal(new[] { "page-0001.png 240x160 darkness=4 labelType=2", "page-0002.png 240x160 darkness=4 labelType=2" },
                File.ReadAllLines("devices/printed/B3S/print.log"));

            Page("CommitPrintJob", "B11", Label(), 1, "3", "1").Wait();
            string[] jobs = TestDevices.Printed(TestDevices.LabelPrinter);
            Assert.Single(jobs);
            Assert.Contains("bitmap x=0 y=0 width=3000 height=2000 threshold=192 pixels=240x160 png=1", File.ReadAllText(jobs[0]));

            // With B50 listed first, the job still goes to the B11 printer that the call names.
            // The single job also shows that the earlier job no longer counts after Use.
            TestDevices.Use("B50 Label Printer,USB002,online", "B11 Label Printer,USB001,online");
            Page("CommitPrintJob", "B11", Label(), 1, "3", "1").Wait();
            Assert.Single(TestDevices.Printed(TestDevices.LabelPrinter));
            Assert.Empty(TestDevices.Printed("B50 Label Printer"));

            TestDevices.Use("B11 Label Printer,USB001,offline", "B3S,COM3,offline");
            // With every printer offline, the page gets the string "null".
            Assert.Equal("null", Page("QueryPrinterInfo").Result);
        }

        [Fact]
        public void TheWaitDialogShowsAFailureFromItsUiThread()
        {
            TestDevices.Use("B3S,COM3,offline");
            // Any change to a control from a worker thread now throws, so the failure text appears
            // only if it was set on the dialog's own thread. The finally block turns the check off
            // again.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                foreach (Func<Task<string>> print in new Func<Task<string>>[] {
                    () => Page("CommitPrintJob", "B3S", Label(), 1, "3", "1"), () => Page("CommitBatchPrintJob", "B3S", Label(), 1, 0, 1, "3", "1") })
                {
                    Task<string> printing = print();
                    FrmWait wait = Ui.WaitForForm<FrmWait>();
                    Ui.WaitUntil(() => Ui.Run(() => Ui.Field<Label>(wait, "lblDoing").Text) == "未检测到打印机，请检查打印机连接");
                    Assert.True(printing.Wait(10000));
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void PrintsABatchWhenItsLastPageArrives()
        {
            // Page 0 of a two-page batch prints nothing. The B3S check after page 1 expects two
            // images.
            Page("CommitBatchPrintJob", "B3S", Label(), 2, 0, 1, "3", "1").Wait();
            Assert.Empty(TestDevices.Printed("B3S", "*.png"));
            Page("CommitBatchPrintJob", "B3S", Label(100, 80), 2, 1, 1, "3", "1").Wait();
            Assert.Equal(2, TestDevices.Printed("B3S", "*.png").Length);

            Page("CommitBatchPrintJob", "B11", Label(), 2, 0, 1, "3", "1").Wait();
            Assert.Empty(TestDevices.Printed(TestDevices.LabelPrinter));
            Page("CommitBatchPrintJob", "B11", Label(), 2, 1, 1, "3", "1").Wait();
            Assert.Equal(2, TestDevices.Printed(TestDevices.LabelPrinter).Length);

            // A batch whose page cannot be read prints nothing, and the next batch only its own pages.
            Page("CommitBatchPrintJob", "B11", Label(), 2, 0, 1, "3", "1").Wait();
            Page("CommitBatchPrintJob", "B11", "data:image/png;base64,not-a-picture", 2, 1, 1, "3", "1").Wait();
            Page("CommitBatchPrintJob", "B11", Label(), 2, 0, 1, "3", "1").Wait();
            Page("CommitBatchPrintJob", "B11", Label(), 2, 1, 1, "3", "1").Wait();
            // The first B11 batch printed 2 jobs, the batch with the unreadable page printed none,
            // and the last batch added 2, which makes 4.
            Assert.Equal(4, TestDevices.Printed(TestDevices.LabelPrinter).Length);
        }

        [Fact]
        public void BadLabelDataPrintsNothing()
        {
            // For B3S the bad data opens a message box that must be answered before the call
            // returns, so the task is waited on only after AnswerMessageBox.
            Task<string> b3s = Page("CommitPrintJob", "B3S", "data:image/png;base64,not-a-picture", 1, "3", "1");
            Assert.Equal("数据获取失败", Ui.AnswerMessageBox());
            b3s.Wait();
            Page("CommitPrintJob", "B11", "data:image/png;base64,not-a-picture", 1, "3", "1").Wait();
            Assert.Empty(TestDevices.Printed("B3S", "*.png"));
            Assert.Empty(TestDevices.Printed(TestDevices.LabelPrinter));
            // Neither printer printed the bad data, and a good label afterwards gives exactly one
            // B11 job.
            Page("CommitPrintJob", "B11", Label(), 1, "3", "1").Wait();
            Assert.Single(TestDevices.Printed(TestDevices.LabelPrinter));
        }

        [Fact]
        public void TheWaitDialogCancelsWaiting()
        {
            Task<string> print = Page("CommitPrintJob", "B3S", Label(), 20, "3", "1");
            FrmWait wait = Ui.WaitForForm<FrmWait>();
            wait.BeginInvoke((Action)(() => Ui.Field<Button>(wait, "button1").PerformClick()));
            // Cancelling frees the page's call before all 20 pages are out, but printing carries
            // on until all 20 are written.
            Assert.True(print.Wait(5000));
            Assert.True(TestDevices.Printed("B3S", "*.png").Length < 20);
            Ui.WaitUntil(() => TestDevices.Printed("B3S", "*.png").Length == 20);
        }

        [Fact]
        public void SetsDarknessAndLabelType()
        {
            Assert.Equal("", Page("SetPrinterDarkness", "5").Result);
            Assert.Equal("浓度设置超出范围", Page("SetPrinterDarkness", "9").Result);
            Assert.Equal("", Page("SetPrintLabelType", "3").Result);
            Assert.Equal("纸张类型设置超出范围", Page("SetPrintLabelType", "0").Result);
            TestDevices.Use(TestDevices.LabelPrinter + ",USB001,online");
            // Once only the USB label printer is listed, setting the darkness reports that no
            // printer was found.
            Assert.Equal("未检测到打印机，请检查打印机连接", Page("SetPrinterDarkness", "3").Result);
        }

        [Fact]
        public void SavesTheTemplateWhereTheUserChooses()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "saved");
            Directory.CreateDirectory(folder);
            // Deleting the file first keeps one from an earlier run from passing the content
            // check.
            File.Delete(Path.Combine(folder, "shelf.jcp"));
            Task<string> save = Page("ShowSaveFileDialog", "{\"name\":\"盒子\"}", "box");
            // A name that is only the extension is refused and the save dialog comes back, so the
            // same call then takes shelf.jcp.
            Ui.ChooseFile(Path.Combine(folder, ".jcp"));
            Assert.StartsWith("请输入模板名称！", Ui.AnswerMessageBox());
            Ui.ChooseFile(Path.Combine(folder, "shelf.jcp"));
            Assert.Equal("模板保存成功", Ui.AnswerMessageBox());
            // The call returns the chosen name without its extension, and the file holds the first
            // argument in GB2312.
            Assert.Equal("shelf", save.Result);
            Assert.Equal("{\"name\":\"盒子\"}", File.ReadAllText(Path.Combine(folder, "shelf.jcp"), Encoding.GetEncoding("GB2312")));

            save = Page("ShowSaveFileDialog", "{}", "box");
            Ui.ChooseFile(null);
            // Cancelling the dialog gives an empty string.
            Assert.Equal("", save.Result);
        }

        [Fact]
        public void CancelsTheJobsWaitingForOfflinePrinters()
        {
            TestDevices.Use("B11 Label Printer,USB001,online", "B50 Label Printer,USB002,offline", "B3S,COM3,online");
            // The label API puts a job straight into the queue of the offline B50, which
            // CancelOfflinePrintJob must then empty.
            var api = new TalleFen.JCLablePrintAPI();
            api.OpenPrinter("B50 Label Printer");
            api.StartJob(40, 30);
            api.DrawText("waiting", 1, 1, 20, 5, null, 3, TalleFen.JCLablePrintAPI.LPA_FontStyle.LPA_FS_Regular);
            Assert.True(api.CommitJob());
            Assert.Single(TestDevices.Queued("B50 Label Printer"));
            Page("CancelOfflinePrintJob").Wait();
            Assert.Empty(TestDevices.Queued("B50 Label Printer"));
        }

        [Fact]
        public void ImportsAnExcelSheetOpenedFromThePage()
        {
            string xls = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "goods.xls");
            var book = new HSSFWorkbook();
            var sheet = book.CreateSheet("goods");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("品名");
            sheet.GetRow(0).CreateCell(1).SetCellValue("数量");
            sheet.CreateRow(1).CreateCell(0).SetCellValue("绿茶");
            sheet.GetRow(1).CreateCell(1).SetCellValue(12);
            using (var file = File.Create(xls))
                book.Write(file);

            SendToPage("form", "OpenForm", "3");
            FrmExcelImport import = Ui.WaitForForm<FrmExcelImport>();
            import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BntOk").PerformClick()));
            Assert.Equal("请选择要导入的Excel文件", Ui.AnswerMessageBox());

            import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BtnSelectFile").PerformClick()));
            Ui.ChooseFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.xlsx"));
            Panel fields = Ui.Field<Panel>(import, "PanelCheckBox");
            // Example.xlsx gives six controls, and three of them are check boxes named after its
            // columns.
            Ui.WaitUntil(() => Ui.Run(() => fields.Controls.Count) == 6);
            Assert.Equal(new[] { "品名", "条码", "价格" }, Ui.Run(() => fields.Controls.OfType<CheckBox>().Select(c => c.Text).ToArray()));
            Ui.Run(() => fields.Controls.OfType<CheckBox>().ToList().ForEach(c => c.Checked = false));
            import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BntOk").PerformClick()));
            Assert.Equal("请勾选导入字段", Ui.AnswerMessageBox());

            import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BtnSelectFile").PerformClick()));
            Ui.ChooseFile(xls);
            // The two columns of goods.xls give four controls.
            Ui.WaitUntil(() => Ui.Run(() => fields.Controls.Count) == 4);
            string bad = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bad.xlsx");
            File.WriteAllText(bad, "not a workbook");
            import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BtnSelectFile").PerformClick()));
            Ui.ChooseFile(bad);
            // The file that is not a workbook is not taken, so the label keeps the path of
            // goods.xls.
            Assert.Equal(xls, Ui.Run(() => Ui.Field<Label>(import, "LblFileName").Text));
            Ui.Run(() => ((CheckBox)fields.Controls["chk0"]).Checked = false);
            Ui.Run(() => ((ComboBox)fields.Controls["comboBox1"]).SelectedIndex = 2);
            import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BntOk").PerformClick()));
            // With the first column unchecked, only column "1" remains, and its number 12 reaches
            // the page as "12". Index 2 of comboBox1 gives the type CodeBar.
            Ui.WaitUntil(() => Ui.Output.Contains("[script] base.initExcel('{\"dataList\":{\"1\":[\"12\"] },\"columnTypeList\":[\"CodeBar\"]}');"));
        }

        [Fact]
        public void TheExampleWorkbookIsSaidMissingWhenItIs()
        {
            // The finally block puts the workbook back, because other tests open Example.xlsx.
            File.Move("Example.xlsx", "Example.moved");
            try
            {
                Ui.Click("选择ExcelToolStripMenuItem");
                FrmExcelImport import = Ui.WaitForForm<FrmExcelImport>();
                import.BeginInvoke((Action)(() => Ui.Field<Button>(import, "BtnExampleTemplate").PerformClick()));
                Assert.Equal("没有找到模板文件", Ui.AnswerMessageBox());
                Ui.Close(import);
            }
            finally
            {
                File.Move("Example.moved", "Example.xlsx");
            }
        }

        [Fact]
        public void ThePagesSocketOpensTheTemplateListAndALocalTemplate()
        {
            SendToPage("form", "OpenForm", "1");
            Ui.Close(Ui.WaitForForm<FrmIndustryList>());

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "labels", "tag.jcp");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "{\"text\":\"价签\"}", Encoding.GetEncoding("GB2312"));
            SendToPage("form", "OpenForm", "2");
            Ui.ChooseFile(file);
            Ui.WaitUntil(() => Ui.Output.Contains("[script] base.initLocalTemplate('tag','{\"text\":\"价签\"}');"));

            // The private static handlers map is read by reflection to check that key "pc" is
            // handled by a PCClientHandler.
            var handlers = (Dictionary<string, JsEvent>)typeof(HandlerHelper).GetField("handlers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.IsType<CustomerController.PCClientHandler>(handlers["pc"]);
        }
    }
}
