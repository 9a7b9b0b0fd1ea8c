using JCPrintDriver;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrintClient
{
    public partial class FrmWait : Form
    {
        #region 私有变量

        private int printCount = 0;
        private int count = 0;
        private bool _run = true;
        private Bitmap bitmap = null;
        private double width = 0;
        private double height = 0;
        /// <summary>
        /// This defaults to 1 copy and only the batch constructor changes it.
        /// </summary>
        private int printSum = 1;
        private List<string> printBase64DataList = new List<string>();
        private string printBase64DataStr = string.Empty;
        private int currentIndex = 0;

        #endregion 私有变量

    

        #region . 关闭窗体时是去除窗体的阴影(DWM绘制阴影)

        private string GlobalLanguage { get; set; }
        //去掉Dropsdow阴影
        private const int CS_DropSHADOW = 0x00020000;

        //导入Windows API
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(System.IntPtr hwnd, int wMsg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassLong(IntPtr hwnd, int nIndex);

        private const int GCL_STYLE = (-26);

        #endregion.

        public FrmWait(Bitmap _bitmap, int _printCount)
        {
            InitializeComponent();

            this.ControlBox = false;
            this.bitmap = _bitmap;
            this.width = bitmap.Width;
            this.height = bitmap.Height;
            this.printCount = _printCount;

            // The language is read once here and passed to every print and message call.
            GlobalLanguage = MultiLanguage.GetDefaultLanguage();
        }

        public FrmWait(List<string> _printDataList, int _printSum)
        {
            InitializeComponent();

            this.ControlBox = false;
            this.printBase64DataList = _printDataList;
            this.printSum = _printSum;

            GlobalLanguage = MultiLanguage.GetDefaultLanguage();
        }

        public bool DoPrint()
        {
            bool isPrint = false;
            string msgText = string.Empty;

            System.Action act = () =>
            {
                isPrint = JCLablePrintAPI.Instance.JCDrawBitmap(bitmap, width, height, ref msgText, lblDoing,GlobalLanguage,printCount);
                if (isPrint)
                {
                    // The shared receive buffer is emptied before the port is released, so the
                    // next job starts without this job's reply.
                    SerialPortUtil.Instance.SerialPortReceiveData = "";
                    SerialPortUtil.Instance.GlobalSerialPort.Dispose();
                    SerialPortUtil.Instance.GlobalSerialPort.Close();
                }
                else
                {
                    // The label and the window belong to the UI thread, so they are changed there.
                    // This keeps the localized error visible for two seconds before the window
                    // closes; after that this thread leaves the closed window alone.
                    this.Invoke(new Action(() =>
                    {
                        lblDoing.Text = string.Empty;
                        lblDoing.Text = MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, msgText);
                    }));
                    System.Threading.Thread.Sleep(2000);
                    _run = false;
                    this.Invoke(new Action(this.Close));
                }

                // Invoke moves the label reset onto the UI thread. IsDisposed guards the case
                // where the form has already closed.
                if (_run)
                {
                    this.Invoke(new Action(() =>
                    {
                        if (!this.IsDisposed)
                        {
                            lblDoing.Text = string.Empty;
                        }
                    }));
                }
            };
            // The print call runs on a thread-pool thread so that ShowDialog below can block this
            // method behind a modal window until OnAsync or the cancel button sets DialogResult. It
            // starts once the window is shown, so that a quick print cannot finish before the dialog.
            this.Shown += (s, e) => act.BeginInvoke(new AsyncCallback(OnAsync), null);
            this.ShowDialog();

            // This is read once ShowDialog returns. After a cancel it holds whatever the worker
            // has written so far, which is false if printing has not finished.
            return isPrint;
        }

        public object DoBatchPrint()
        {
            bool isPrint = false;
            string msgText = string.Empty;

            System.Action act = () =>
            {
                isPrint = JCLablePrintAPI.Instance.JCBatchDrawBitmap(printBase64DataList, ref msgText, lblDoing, GlobalLanguage, printSum);
                if (isPrint)
                {
                    // A successful batch can still return a message. It stays visible for two
                    // seconds before the window closes, and the port is released in both cases.
                    if (msgText.Length > 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            lblDoing.Text = string.Empty;
                            lblDoing.Text = MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, msgText);
                        }));
                        System.Threading.Thread.Sleep(2000);
                        _run = false;
                        this.Invoke(new Action(this.Close));
                    }
                    SerialPortUtil.Instance.SerialPortReceiveData = "";
                    SerialPortUtil.Instance.GlobalSerialPort.Dispose();
                    SerialPortUtil.Instance.GlobalSerialPort.Close();
                }
                else
                {
                    this.Invoke(new Action(() =>
                    {
                        lblDoing.Text = string.Empty;
                        lblDoing.Text = MultiLanguage.FormatLanguageText(this.Name, GlobalLanguage, msgText);
                    }));
                    System.Threading.Thread.Sleep(2000);
                    _run = false;
                    this.Invoke(new Action(this.Close));
                }

                if (_run)
                {
                    this.Invoke(new Action(() =>
                    {
                        if (!this.IsDisposed)
                        {
                            lblDoing.Text = string.Empty;
                        }
                    }));
                }
            };
            this.Shown += (s, e) => act.BeginInvoke(new AsyncCallback(OnAsync), null);
            this.ShowDialog();

            return isPrint;
        }

        /// <summary>
        /// 异步方法返回
        /// </summary>
        private void OnAsync(IAsyncResult ar)
        {
            // Setting DialogResult on the UI thread ends ShowDialog. A cancelled job keeps the
            // Cancel result, and a window closed after an error is left as it is.
            if(_run)
                this.BeginInvoke(new Action(() => this.DialogResult = DialogResult.OK));
        }

        /// <summary>
        /// 窗口加载完毕
        /// </summary>
        private void FrmWait_Load(object sender, EventArgs e)
        {
            MultiLanguage.LoadLanguage(this);
        }

        /// <summary>
        /// 窗体关闭前
        /// </summary>
        private void FrmWait_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// 取消打印
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // This is cleared before DialogResult is set, so OnAsync and the label reset skip
            // their work after a cancel, as they do after an error closes the window. The print
            // call itself keeps running.
            _run = false;

            this.DialogResult = DialogResult.Cancel;
        }
    }
}
