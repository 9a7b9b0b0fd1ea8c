// Stand-in for the maker's driver of the serial (B3S-family) label printers. The printer is a COM
// printer of the device folder that is online; each label goes to it as a 1-bit image over the serial
// port at 115200 baud, taking the time that needs, and is saved as PNG in devices/printed/<printer>/,
// where print.log records it with the darkness and label type in force. With no online COM printer
// the calls return false and a message.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using StandIn;

namespace JCPrintDriver
{
    public class JCLablePrintAPI
    {
        public static JCLablePrintAPI Instance { get; } = new JCLablePrintAPI();

        const int BaudRate = 115200;

        string selectedPrinter;
        short darkness = 3;
        short labelType = 1;
        DevicePrinter printer;

        public void SetPrinter(string printerName)
        {
            selectedPrinter = printerName;
        }

        public bool SetPrintDarkness(short darkness, ref string message)
        {
            if (!Connect(ref message))
                return false;
            if (darkness < 1 || darkness > 5)
            {
                message = "浓度设置超出范围";
                return false;
            }
            this.darkness = darkness;
            return true;
        }

        /// <summary>1 label, 2 black mark, 3 clear label, 4 clear black mark, 5 continuous clear black mark,
        /// 6 continuous clear label, 7 continuous black mark, 8 continuous label.</summary>
        public bool SetPrintLabelType(short labelType, ref string message)
        {
            if (!Connect(ref message))
                return false;
            if (labelType < 1 || labelType > 8)
            {
                message = "纸张类型设置超出范围";
                return false;
            }
            this.labelType = labelType;
            return true;
        }

        public bool JCDrawBitmap(Bitmap bitmap, double width, double height, ref string message, Label label, string language, int copies)
        {
            return Print(new List<Bitmap> { bitmap }, ref message, label, language, copies);
        }

        public bool JCBatchDrawBitmap(List<string> base64Pages, ref string message, Label label, string language, int copies)
        {
            var pages = new List<Bitmap>();
            try
            {
                foreach (string page in base64Pages)
                    pages.Add(new Bitmap(new MemoryStream(Convert.FromBase64String(page))));
            }
            catch (Exception)
            {
                message = "数据获取失败";
                return false;
            }
            return Print(pages, ref message, label, language, copies);
        }

        /// <summary>Opens the serial port of the selected printer, or of the first online COM printer.</summary>
        bool Connect(ref string message)
        {
            List<DevicePrinter> online = Devices.Printers().Where(p => p.IsSerial && p.Online).ToList();
            printer = online.FirstOrDefault(p => p.Name.Equals(selectedPrinter, StringComparison.OrdinalIgnoreCase)) ?? online.FirstOrDefault();
            if (printer == null)
            {
                message = "未检测到打印机，请检查打印机连接";
                return false;
            }
            SerialPortUtil.Instance.GlobalSerialPort = new SerialPort(printer.Port.ToUpperInvariant());
            return true;
        }

        bool Print(List<Bitmap> pages, ref string message, Label label, string language, int copies)
        {
            if (!Connect(ref message))
                return false;
            string folder = Path.Combine("devices", "printed", printer.Name);
            Directory.CreateDirectory(folder);
            int total = pages.Count * copies, done = 0;
            foreach (Bitmap page in pages)
            {
                for (int copy = 0; copy < copies; copy++)
                {
                    done++;
                    ShowProgress(label, "English".Equals(language) ? string.Format("Printing {0}/{1}", done, total) : string.Format("正在打印 {0}/{1}", done, total));
                    // Ten bits on the line for each byte of the 1-bit image.
                    Thread.Sleep(page.Width * page.Height / 8 * 10 * 1000 / BaudRate);
                    int number = Directory.GetFiles(folder, "page-*.png").Length + 1;
                    string file = string.Format("page-{0:D4}.png", number);
                    page.Save(Path.Combine(folder, file), ImageFormat.Png);
                    File.AppendAllText(Path.Combine(folder, "print.log"), string.Format("{0} {1}x{2} darkness={3} labelType={4}{5}",
                        file, page.Width, page.Height, darkness, labelType, Environment.NewLine));
                    SerialPortUtil.Instance.SerialPortReceiveData = "OK";
                }
            }
            return true;
        }

        /// <summary>Shows the progress on the caller's label, on its own thread, while its window is open.</summary>
        static void ShowProgress(Label label, string text)
        {
            try
            {
                if (label != null && label.IsHandleCreated && !label.IsDisposed)
                    label.BeginInvoke((Action)(() => label.Text = text));
            }
            catch (InvalidOperationException)
            {
                // The window closed meanwhile.
            }
        }
    }

    public class SerialPortUtil
    {
        public static SerialPortUtil Instance { get; } = new SerialPortUtil();

        /// <summary>The printer's last reply.</summary>
        public string SerialPortReceiveData { get; set; }

        public SerialPort GlobalSerialPort { get; internal set; } = new SerialPort();
    }
}
