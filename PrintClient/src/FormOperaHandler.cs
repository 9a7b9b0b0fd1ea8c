/*
 * Handles two requests against the application's main form (Program.form): opening one of three
 * dialogs on its UI thread, and minimising it. For a local template, the chosen file is read as
 * GB2312 text and pushed to the browser's main frame through InitJsonDataEvent, which is
 * subscribed only while that dialog runs. Excel imports reach the frame when the import form
 * raises its TransfEvent. Both frame calls embed the data as single-quoted JavaScript string
 * literals.
 */
using System;
using System.Text;
using System.Net.Sockets;
using JCUtils.CefGlue;
using PrintClient.Websocket;
using System.Windows.Forms;
using System.IO;
using PrintClient.Utils;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuameVex;
using NPOI.SS.Util;

namespace PrintClient
{
    public class FormOperaHandler : JsEvent
    {
        /// <summary>
        /// Each branch queues its work with BeginInvoke, so this returns before any dialog appears;
        /// a formType other than "1", "2" or "3" does nothing.
        /// </summary>
        public void OpenForm(Socket client, string formType)
        {
            switch (formType)
            {
                case "1":
                    {
                        Program.form.BeginInvoke((MethodInvoker)(() =>
                        {
                            FrmIndustryList frmIndustryList = new FrmIndustryList();
                            frmIndustryList.ShowDialog(Program.form);
                        }));
                    }
                    break;
                case "2"://打开本地模板
                    {
                        //在主窗体的线程上操作代码
                        Program.form.BeginInvoke((MethodInvoker)(() =>
                        {
                            // Subscribing here and removing the handler after the dialog closes
                            // keeps repeated opens from stacking handlers, so one chosen file
                            // produces one call into the page.
                            InitJsonDataEvent += FrmOpenLocalTemplate_TransfEvent;

                            OpenFileDialog openFileDialog = new OpenFileDialog();
                            openFileDialog.Filter = MultiLanguage.FormatLanguageText("FrmMain", MultiLanguage.GetDefaultLanguage(), "精臣云打印模板文件（*.jcp）|*.jcp");//获取或设置当前文件名筛选器字符串，该字符串决定对话框的"另存为文件类型"或"文件类型"框中出现的选择内容 
                            openFileDialog.FilterIndex = 1;//获取或设置文件对话框中当前选定筛选器的索引
                            openFileDialog.Title = MultiLanguage.FormatLanguageText("FrmMain", MultiLanguage.GetDefaultLanguage(), "打开精臣云打印模板");//获取或设置文件对话框标题
                            openFileDialog.CheckFileExists = true;//获取或设置一个值，该值指示如果用户指定不存在的文件名，则对话框是否显示警告
                            openFileDialog.CheckPathExists = true;//获取或设置一个值，该值指示如果用户指定不存在的路径，则对话框是否显示警告
                            string defaultPath = FileTools.GetLastOpenPath("Template", "LastOpenPath");//获取上次打开模板路径
                            // With no remembered folder, the dialog starts in a mylable folder
                            // beside the executable, which is created on first use.
                            if (defaultPath.Length == 0)
                            {
                                defaultPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mylable");
                                if (!Directory.Exists(defaultPath))
                                {
                                    Directory.CreateDirectory(defaultPath);
                                }
                            }
                            openFileDialog.InitialDirectory = defaultPath;//获取或设置文件对话框显示的初始目录
                            string filePath = null;
                            string jsonStr = string.Empty;
                            string safeFileName = String.Empty;
                            if (openFileDialog.ShowDialog(ForegroundWindow.Instance) == DialogResult.OK)
                            {
                                filePath = openFileDialog.FileName;
                                // The whole file is read as GB2312 text and handed on unparsed, so
                                // the page receives it verbatim as the template JSON.
                                StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding("GB2312"));
                                jsonStr = sr.ReadToEnd();
                                sr.Close();
                                // The page gets the bare file name; for example, "box-label.jcp"
                                // becomes "box-label".
                                safeFileName = Path.GetFileNameWithoutExtension(openFileDialog.SafeFileName);
                                InitJsonDataEvent(safeFileName, jsonStr);

                                // Saves the folder under the same Template/LastOpenPath pair that
                                // is read above, so the next dialog opens there; nothing is saved
                                // when the dialog is cancelled.
                                PublicInterface.IniWriteValue(Application.StartupPath + "\\Config.ini", Path.GetDirectoryName(filePath), "Template", "LastOpenPath");//向Config.ini写入上次打开目录
                            }

                            InitJsonDataEvent -= FrmOpenLocalTemplate_TransfEvent;
                        }));
                    }
                    break;
                case "3":
                    {
                        Program.form.BeginInvoke((MethodInvoker)(() =>
                        {
                            FrmExcelImport frmSelectExcel = new FrmExcelImport();
                            // The import form calls back with its JSON text, which is forwarded to
                            // the page's base.initExcel.
                            frmSelectExcel.TransfEvent += ExecuteJsFunc2InitExcel;
                            frmSelectExcel.ShowDialog(Program.form);
                        }));
                    }
                    break;
            }
        }

        public void Minimize(Socket client, string data)
        {
            Program.form.BeginInvoke((MethodInvoker)(() =>
            {
                Program.form.WindowState = FormWindowState.Minimized;
            }));
        }

        private void FrmOpenLocalTemplate_TransfEvent(string safeFileName, string jsonStr)
        {
            ExecuteJsFunc2InitJsonData(safeFileName, jsonStr);
        }

        /// <summary>
        /// 执行页面初始化Json数据事件
        /// </summary>
        /// <param name="safeFileName"></param>
        /// <param name="jsonStr"></param>
        private void ExecuteJsFunc2InitJsonData(string safeFileName, string jsonStr)
        {
            var frame = GlobalDef.cefWebBrowser.Browser.GetMainFrame();

            // JsonConvert.ToString with a single-quote delimiter escapes the text into a
            // JavaScript literal; for example, O'Brien becomes 'O\'Brien', so quotes or line
            // breaks in the file cannot end the string early.
            var script = "base.initLocalTemplate(" + JsonConvert.ToString(safeFileName, '\'') + "," + JsonConvert.ToString(jsonStr, '\'') + ");";
            frame.ExecuteJavaScript(script, frame.Url, 0);
        }

        /// <summary>
        /// 执行页面导入Excel数据
        /// </summary>
        /// <param name="jsonStr"></param>
        private void ExecuteJsFunc2InitExcel(string jsonStr)
        {
            var frame = GlobalDef.cefWebBrowser.Browser.GetMainFrame();
            frame.ExecuteJavaScript("base.initExcel(" + JsonConvert.ToString(jsonStr, '\'') + ");", frame.Url, 0);
        }

        /// <summary>
        /// 委托推送模板数据
        /// </summary>
        /// <param name="safeFileName"></param>
        /// <param name="jsonData"></param>
        public delegate void InitJsonDataDelegate(string safeFileName, string jsonData);

        /// <summary>
        /// Raised with the file name and its text once a template file has been read; the handler
        /// added in OpenForm forwards both to the page.
        /// </summary>
        public event InitJsonDataDelegate InitJsonDataEvent;//推送json数据事件
    }
}
