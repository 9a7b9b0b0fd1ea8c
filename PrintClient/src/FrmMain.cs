/*
 * Hosts an embedded browser page that draws labels, and feeds it data from dialogs and menu
 * actions by running JavaScript functions in the page's main frame. On load it picks a language
 * folder from the saved default language and points the browser at index.html inside that folder.
 * It also starts a WebSocket server on port 7766, registers the "pc" and "form" handlers, restores
 * the logged-in title from a saved token file and starts a background refresh of the printer
 * status labels. The static browser field and MilepostLang are shared by every script call, and
 * switching language rewrites both and rebuilds the browser so later calls reach the new page.
 * Each script call is built the same way: the page's file URL is given as the script source, and
 * each quoted string argument goes through EscapeJsString.
 */
using JCUtils.CefGlue;
using JCUtils.CefGlue.WindowsForms;
using QuameVex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PrintClient.Common;
using PrintClient.CustomerController;
using PrintClient.Websocket;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using PrintClient.Utils;
namespace PrintClient
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// WebBroswer
        /// </summary>
        private static CefWebBrowser browser = new CefWebBrowser();
        /// <summary>
        /// 里程碑语言
        /// </summary>
        private static string MilepostLang { get; set; }

        /// <summary>
        /// 传送打印本地模板事件
        /// </summary>
        /// <param name="safeFileName"></param>
        /// <param name="jsonData"></param>
        public delegate void InitJsonDataDelegate(string safeFileName, string jsonData);
        /// <summary>
        /// Only the open-local-template handler subscribes to this event, just before invoking it,
        /// and it unsubscribes afterwards, so one handler is attached whenever it fires.
        /// </summary>
        public event InitJsonDataDelegate InitJsonDataEvent;

        /// <summary>
        /// 设置刷新数据委托
        /// </summary>
        private delegate void SetDataDelegate();

        /// <summary>
        /// Picks the window icon from the saved default language. Any value other than the two
        /// names checked here keeps the icon that the designer loaded from the form's resources.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            string lang = MultiLanguage.GetDefaultLanguage();
            if (lang == "English")
            {
                this.Icon = Properties.Resources.welnoTec;
            }
            else if (lang == "ChineseSimplified")
            {
                this.Icon = Properties.Resources.galmenex;
            }
        }
        /// <summary>
        /// 主画面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            // Applies the translated texts to this form's controls before the language is read
            // again below to choose the page folder.
            MultiLanguage.LoadLanguage(this);
            string lang = MultiLanguage.GetDefaultLanguage();
            // Defaults to the Chinese folder, so an unrecognised language value still yields a
            // page path that the browser can open.
            MilepostLang = "milepost_ch";
            if (lang == "ChineseSimplified")
            {
                简体中文ToolStripMenuItem.Checked = true;
                MilepostLang = "milepost_ch";
            }
            else if (lang == "English")
            {
                englishToolStripMenuItem.Checked = true;
                MilepostLang = "milepost_en";
            }

            // Copies the folder name into GlobalDef so code outside this form uses the same
            // folder.
            GlobalDef.MilepostLang = MilepostLang;

            //获取打印机状态
            GetPrinterStatus();

            // browser
            browser.Dock = DockStyle.Fill;
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            browser.StartUrl = urlPath;
            panel1.Controls.Add(browser);

            //获取打印机状态
            Thread readDataThread = new Thread(new ThreadStart(GetData));
            // A background thread does not keep the process alive after the form closes. The
            // thread only sets up the timer in GetData and then returns.
            readDataThread.IsBackground = true;
            readDataThread.Start();

            // GlobalDef keeps its own reference to the browser; both language handlers replace it
            // whenever they replace the browser.
            GlobalDef.cefWebBrowser = browser;
            //开启Websocket
            WebSocket.Instance.Start(7766);
            //注册pc主程序功能
            HandlerHelper.RegisterHandler("pc", new PCClientHandler());
            HandlerHelper.RegisterHandler("form", new FormOperaHandler());

            // A saved token file means the session is treated as logged in. Disabling the login
            // item is the logged-in flag that the logout handler checks later. An empty file still
            // disables the item but leaves the title unchanged.
            if (File.Exists(GlobalDef.LoginTokenSavePath))
            {
                登录LogInToolStripMenuItem.Enabled = false;
                string[] saveDataArrry = FileTools.GetFileData(GlobalDef.LoginTokenSavePath);
                if (saveDataArrry.Length > 0)
                {
                    GlobalDef.LoginUserName = saveDataArrry[0];
                    // The title is the translated logged-in text followed by the first line of the
                    // token file in brackets, for example "...[alice]".
                    this.Text = string.Format("{0}{1}", MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "精臣云打印  -已登录"), "[" + saveDataArrry[0] + "]");
                }
            }
            //开启平台打印时间
            GlobalDef.PlatformOpenTime = DateTime.Now;

        }
        /// <summary>
        /// 读取数据线程方法
        /// </summary>
        private void GetData()
        {
            //timer状态栏数据刷新
            System.Timers.Timer dataTimer = new System.Timers.Timer();
            // Fires every 5000 ms, and AutoReset makes it repeat. Elapsed runs on a thread-pool
            // thread, which is why SetData hands the work over to the UI thread.
            dataTimer.Interval = 5000;//5秒刷新
            dataTimer.Enabled = true;
            dataTimer.AutoReset = true;
            dataTimer.Start();
            // The handler is attached after Start, but the first Elapsed comes only after one full
            // interval, so it is attached in time.
            dataTimer.Elapsed += (o, a) => { SetData(); };
        }
        /// <summary>
        /// 刷新状态栏数据
        /// </summary>
        private void SetData()
        {
            // On a worker thread, Invoke calls SetData again on the UI thread, where the else
            // branch updates the labels. The IsDisposed check skips the call once the form has
            // been disposed.
            if (this.InvokeRequired)
            {
                if (this.IsDisposed == false)
                {
                    this.Invoke(new SetDataDelegate(SetData));
                }
            }
            else
            {
                GetPrinterStatus();
            }
        }

        /// <summary>
        /// 时间控件TimerStatusStrip_Tick事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerStatusStrip_Tick(object sender, EventArgs e)
        {
            // Runs the same refresh as the five-second timer. It is driven by the designer's
            // one-second form timer, whose ticks already arrive on the UI thread.
            GetPrinterStatus();
        }
        /// <summary>
        /// 加载完成最大化主界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmMain_Shown(object sender, EventArgs e)
        {
            // Maximizes the window only once it is first shown, after the Load handler has built
            // the browser.
            this.WindowState = FormWindowState.Maximized;
            this.ShowInTaskbar = true;
        }
        /// <summary>
        /// 菜单=>>打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 打开OToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The handler is added here and removed at the end of this method, including when the
            // dialog is cancelled, so repeated opens never stack handlers.
            InitJsonDataEvent += FrmOpenLocalTemplate_TransfEvent;
            OpenFileDialog file = new OpenFileDialog();
            file.Filter = MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "精臣云打印模板文件（*.jcp）|*.jcp");
            file.FilterIndex = 1;
            file.Title = MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "打开精臣云打印模板");
            file.CheckFileExists = true;
            file.CheckPathExists = true;
            // Reads the last folder from the Template/LastOpenPath setting. An empty result means
            // there is none, and the dialog then starts in "mylable" under the base directory,
            // which is created if missing.
            string lastPath = FileTools.GetLastOpenPath("Template", "LastOpenPath");
            if (lastPath.Length == 0)
            {
                lastPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mylable");
                if (!Directory.Exists(lastPath))
                {
                    Directory.CreateDirectory(lastPath);
                }
            }
            file.InitialDirectory = lastPath;
            string filePath = null;
            string jsonStr = string.Empty;
            string safeFileName = string.Empty;
            if (file.ShowDialog() == DialogResult.OK)
            {
                filePath = file.FileName;

                //标签json数据文件
                StreamReader reader = new StreamReader(filePath, Encoding.GetEncoding("GB2312"));
                jsonStr = reader.ReadToEnd();
                reader.Close();

                //模板名称
                safeFileName = Path.GetFileNameWithoutExtension(file.SafeFileName);
                InitJsonDataEvent.Invoke(safeFileName, jsonStr);
                //保存此次打开路径
                PublicInterface.IniWriteValue(Application.StartupPath + "\\Config.ini", Path.GetDirectoryName(filePath), "Template", "LastOpenPath");
            }
            InitJsonDataEvent -= FrmOpenLocalTemplate_TransfEvent;
        }
        /// <summary>
        /// 菜单=>>关于
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 关于AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmAboutUs frmAbout = new FrmAboutUs();
            // ShowDialog blocks here until the About window closes.
            frmAbout.BringToFront();
            frmAbout.ShowDialog();
        }

        /// <summary>
        /// 模板列表 暂不用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 模板列表ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 模板列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TemplatelistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmIndustryList frmIndustryList = new FrmIndustryList();
            // The dialog's TransfEvent carries the chosen template and its size, rotation, cable
            // and label-type values to ExecuteJsFunc2DrawBoardRender.
            frmIndustryList.TransfEvent += new FrmIndustryList.TransfDelegate(FrmIndustryList_TransfEvent);
            frmIndustryList.BringToFront();
            frmIndustryList.ShowDialog();
        }

        /// <summary>
        /// 登录菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 登录ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the login dialog without subscribing to its events, so the title and the login
            // item are not changed from here.
            FrmLogin frm = new FrmLogin();
            frm.BringToFront();
            frm.ShowDialog();
        }


        /// <summary>
        /// Excel导入
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void excel导入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmExcelImport frm = new FrmExcelImport();
            // The imported data returns as a JSON string and reaches the page through the
            // one-argument ExecuteJsFunc2InitExcel.
            frm.TransfEvent += FrmExcelImport_TransfEvent;
            frm.BringToFront();
            frm.ShowDialog();
        }
        /// <summary>
        /// 
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 退出XToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only OK closes the form; Cancel leaves the program running.
            if (MessageBox.Show(MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "是否确认退出精臣云打印？"),
                MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "退出"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Close raises FormClosing, which records the close time.
                this.Close();
                this.Dispose();
            }
        }
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 登录LogInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmLogin frm = new FrmLogin();
            // Both events are subscribed, but only the login event changes the form: it sets the
            // title and disables the login item.
            frm.loginEvent += FrmLogin_loginEvent;
            frm.logOutEvent += FrmLogin_logOutEvent;
            frm.BringToFront();
            frm.ShowDialog();
        }

        /// <summary>
        /// 登出事件
        /// </summary>
        /// <param name="check"></param>
        private void FrmLogin_logOutEvent(bool check)
        {

        }
        /// <summary>
        /// 登录事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userInfo"></param>
        private void FrmLogin_loginEvent(object sender, UserInfo userInfo)
        {
            // The title here shows the user's phone number, while a session restored on load shows
            // the first line of the token file.
            this.Text = string.Format("{0}{1}", MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "精臣云打印  -已登录"), "[" + userInfo.Phone + "]");
            登录LogInToolStripMenuItem.Enabled = false;
        }
        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 注销ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An enabled login item means no one is logged in, so the method only shows a notice
            // and returns.
            if (登录LogInToolStripMenuItem.Enabled)
            {
                MessageBox.Show(MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "当前未登录！"), MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "提示"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Re-enables login, resets the title and deletes the token file so the next start does
            // not restore the session.
            登录LogInToolStripMenuItem.Enabled = true;
            this.Text = string.Format("{0}", MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "精臣云打印  -未登录"));
            if (File.Exists(GlobalDef.LoginTokenSavePath))
            {
                File.Delete(GlobalDef.LoginTokenSavePath);
            }
        }
        /// <summary>
        /// 重新载入画板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 重新载入画板ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reloads whatever page the current browser in the static field shows, keeping its
            // language folder.
            browser.Browser.Reload();
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The open time was set at the end of the Load handler; the close time is stored next
            // to it in GlobalDef.
            GlobalDef.PlatformCloseTime = DateTime.Now;
            TimeSpan ts = GlobalDef.PlatformCloseTime.Subtract(GlobalDef.PlatformOpenTime);
        }

        #region ============执行Index.html的方法============
        /// <summary>
        /// 转义JS单引号字符串中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeJsString(string value)
        {
            // Null and empty strings are returned unchanged. Backslashes are doubled first,
            // because the later replacements add backslashes of their own that must not be
            // doubled. Example: a'b\c becomes a'b\\c and then a\'b\\c, which stays one literal
            // inside the single quotes.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        /// <summary>
        /// 执行index.html里面的方法把标签数据加载到画布
        /// </summary>
        /// <param name="base64Value"></param>
        private static void ExecuteJS2LoadIndustryTemplate(string base64Value)
        {
            // The page URL is passed as the script's source URL and 0 as its start line; the
            // browser uses these when it reports script errors.
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            CefFrame frame = FrmMain.browser.Browser.GetMainFrame();
            // Calls qrcodeElement.drawBoardRender with the escaped base64 text and the fixed
            // second argument 'msg'.
            frame.ExecuteJavaScript("qrcodeElement.drawBoardRender('" + EscapeJsString(base64Value) + "','msg');", urlPath, 0);
        }
        /// <summary>
        /// 执行index.html里面的方法把标签数据加载到画布 -- 本地模板打印
        /// </summary>
        /// <param name="filePath"></param>
        private static void ExecuteJsFunc2DrawBoardRender(string filePath, string templateName, double width, double height, double rotate, int cable_direction, double cable_length, int lableType, string machine_name)
        {
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            CefFrame frame = FrmMain.browser.Browser.GetMainFrame();
            // The file path gets the same treatment as the page URL: backslashes become slashes
            // and "#" becomes "%23". It is then escaped for the quoted literal.
            filePath = Regex.Replace(filePath, @"\\", @"/");
            filePath = Regex.Replace(filePath, "#", "%23");
            // String arguments are quoted and escaped. The numbers are placed in the call as their
            // invariant string form, with a dot for the decimal point whatever the system culture.
            frame.ExecuteJavaScript("base.drawBoardRender('" + EscapeJsString(filePath) + "','" + EscapeJsString(templateName) + "'," + width.ToString(CultureInfo.InvariantCulture) + "," + height.ToString(CultureInfo.InvariantCulture) + "," + rotate.ToString(CultureInfo.InvariantCulture) + "," + cable_direction + "," + cable_length.ToString(CultureInfo.InvariantCulture) + "," + lableType + ",'" + EscapeJsString(machine_name) + "');", urlPath, 0);
        }
        /// <summary>
        /// 执行index.html里面的方法读取Excel数据功能
        /// </summary>
        /// <param name="jsonStr"></param>
        private void ExecuteJsFunc2InitExcel(string jsonStr)
        {
            // Writes the whole JSON to the console before handing it to the page's initExcel.
            System.Console.WriteLine("ExecuteJsFunc2InitExcel:" + jsonStr);
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            CefFrame frame = FrmMain.browser.Browser.GetMainFrame();
            frame.ExecuteJavaScript("base.initExcel('" + EscapeJsString(jsonStr) + "');", urlPath, 0);
        }
        #endregion
        #region ============窗体传值事件============
        /// <summary>
        /// FrmIndustryList窗体传递事件
        /// </summary>
        /// <param name="filePath"></param>
        private void FrmIndustryList_TransfEvent(string filePath, string templateName, double width, double height, double rotate, int cable_direction, double cable_length, int lableType, string machine_name)
        {
            //执行js打印方法
            ExecuteJsFunc2DrawBoardRender(filePath, templateName, width, height, rotate, cable_direction, cable_length, lableType, machine_name);
        }
        /// <summary>
        /// FrmExcelImport窗体传递事件
        /// </summary>
        /// <param name="jsonStr"></param>
        private void FrmExcelImport_TransfEvent(string jsonStr)
        {
            //执行js初始化导入Excel
            ExecuteJsFunc2InitExcel(jsonStr);
        }
        /// <summary>
        /// 本地模板打印传值
        /// </summary>
        /// <param name="safeFileName"></param>
        /// <param name="jsonStr"></param>
        private void FrmOpenLocalTemplate_TransfEvent(string safeFileName, string jsonStr)
        {
            // Reached through InitJsonDataEvent while the open-file handler is subscribed to it.
            ExecuteJsFunc2InitJsonData(safeFileName, jsonStr);
        }
        /// <summary>
        /// 执行Js打开本地模板
        /// </summary>
        /// <param name="safeFileName"></param>
        /// <param name="jsonStr"></param>
        private void ExecuteJsFunc2InitJsonData(string safeFileName, string jsonStr)
        {
            // Passes the template name and the full file text to base.initLocalTemplate. Escaping
            // keeps quotes and line breaks in the JSON from ending the single-quoted literal
            // early.
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            CefFrame frame = FrmMain.browser.Browser.GetMainFrame();
            frame.ExecuteJavaScript("base.initLocalTemplate('" + EscapeJsString(safeFileName) + "','" + EscapeJsString(jsonStr) + "');", urlPath, 0);
        }
        #endregion
        /// <summary>
        /// 状态栏获取
        /// </summary>
        private void GetPrinterStatus()
        {
            try
            {
                //在线打印机
                string machineName = PrintClient.Common.HarewareComHelper.GetOnLinePrinterName();
                // Trim makes a name made only of spaces count as no printer, so the labels show
                // "--" and the disconnected text.
                if (machineName.Trim().Length > 0)
                {
                    toolLablePrinterName.Text = machineName;
                    toolLableConnectionStatus.Text = MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "已连接");
                }
                else
                {
                    toolLablePrinterName.Text = "--";
                    toolLableConnectionStatus.Text = MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "未连接");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with this method's name and its message, and the labels
                // fall back to the disconnected state.
                QuameVex.LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                toolLablePrinterName.Text = "--";
                toolLableConnectionStatus.Text = MultiLanguage.FormatLanguageText(this.Name, MultiLanguage.GetDefaultLanguage(), "未连接");
            }
        }

        /// <summary>
        /// 简体中文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 简体中文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches everything to Chinese: icon, check marks, page folder, GlobalDef, saved
            // default language and status texts. It then reapplies the texts to every open form
            // before rebuilding the browser.
            this.Icon = Properties.Resources.galmenex;
            简体中文ToolStripMenuItem.Checked = true;
            englishToolStripMenuItem.Checked = false;
            MilepostLang = "milepost_ch";
            GlobalDef.MilepostLang = MilepostLang;
            MultiLanguage.SetDefaultLanguage("ChineseSimplified");
            GetPrinterStatus();

            // Application.OpenForms includes this form and any dialogs open at the time.
            foreach (Form form in Application.OpenForms)
            {
                MultiLanguage.LoadLanguage(form);
            }
            // A new browser replaces the static field, so later script calls go to the page in the
            // new language folder; the old one is disposed.
            browser.Dispose();
            browser = new CefWebBrowser();
            // The panel is cleared before the new browser is added, so only one browser fills it.
            panel1.Controls.Clear();
            // browser
            browser.Dock = DockStyle.Fill;
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            browser.StartUrl = urlPath;
            panel1.Controls.Add(browser);
            // Keeps GlobalDef pointing at the same browser as the static field.
            GlobalDef.cefWebBrowser = browser;
        }
        /// <summary>
        /// 切换语言菜单栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mirrors the Chinese handler with the English icon, folder name and language value.
            this.Icon = Properties.Resources.welnoTec;
            简体中文ToolStripMenuItem.Checked = false;
            englishToolStripMenuItem.Checked = true;
            MilepostLang = "milepost_en";
            GlobalDef.MilepostLang = MilepostLang;
            MultiLanguage.SetDefaultLanguage("English");
            GetPrinterStatus();


            foreach (Form form in Application.OpenForms)
            {
                MultiLanguage.LoadLanguage(form);
            }
            // A new browser replaces the static field, so later script calls go to the page in the
            // new language folder; the old one is disposed.
            browser.Dispose();
            browser = new CefWebBrowser();
            panel1.Controls.Clear();
            // browser
            browser.Dock = DockStyle.Fill;
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            browser.StartUrl = urlPath;
            panel1.Controls.Add(browser);
            GlobalDef.cefWebBrowser = browser;
        }

        /// <summary>
        /// Opens the same import dialog as the Excel import item, but sends its result through
        /// FrmSelectExcel_TransfEvent.
        /// </summary>
        private void 选择ExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmExcelImport frm = new FrmExcelImport();
            frm.TransfEvent += FrmSelectExcel_TransfEvent;
            frm.BringToFront();
            frm.ShowDialog();
        }

        private void FrmSelectExcel_TransfEvent(string jsonStr)
        {
            // Passes null as the table; the two-argument overload then makes the same initExcel
            // call as the one-argument version.
            ExecuteJsFunc2InitExcel(jsonStr, null);
        }

        /// <summary>
        /// Builds the page URL and the escaped base.initExcel call the same way as the one-argument
        /// overload.
        /// </summary>
        private void ExecuteJsFunc2InitExcel(string jsonStr, DataTable dataTable)
        {
            Console.WriteLine("ExecuteJsFunc2InitExcel:" + jsonStr);
            string urlPath = string.Format("file:///{0}/{1}/{2}", Application.StartupPath, MilepostLang, "index.html");
            urlPath = Regex.Replace(urlPath, @"\\", @"/");
            urlPath = Regex.Replace(urlPath, "#", "%23");
            CefFrame frame = FrmMain.browser.Browser.GetMainFrame();
            frame.ExecuteJavaScript("base.initExcel('" + EscapeJsString(jsonStr) + "');", urlPath, 0);
        }
    }
}
