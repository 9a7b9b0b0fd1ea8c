/*
 * Decides which application files need updating by downloading the server's update list and
 * comparing it with the local one; it can also start a separate process. CheckUpdate drives the
 * sequence. It reads the local UpdateList.xml from the startup folder and builds a per-application
 * folder under the user's temp directory. DownAutoUpdateFile then fetches the server list into
 * that folder, and CheckForUpdate compares both lists and returns the count and the entries to
 * fetch. A negative result means a list is missing or unreadable, and when nothing needs updating
 * the temp folder is deleted again.
 */
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Collections;
using System;
using System.Windows.Forms;
using System.Net;
using QuameVex;
using QuameVex.VersionUpgrade;

namespace PrintClient.Common
{
    /// <summary>
    /// 自动更新辅助类
    /// </summary>
    public class AutoUpdateHelper
    {
        /// <summary>
        /// 启动一个进程
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="args"></param>
        public static bool StartProcess(string filename, string[] args = null)
        {
            try
            {
                // Arguments are joined with single spaces and no quoting, so an argument that
                // contains a space reaches the new process as several arguments; a null or empty
                // array gives an empty command line.
                string arguments = "";
                if (args != null)
                {
                    foreach (string s in args)
                    {
                        arguments = arguments + s + " ";
                    }
                }
                arguments = arguments.Trim();
                Process pro = new Process();
                ProcessStartInfo pi = new ProcessStartInfo(filename, arguments);
                pro.StartInfo = pi;
                // With shell execution off, filename must name an executable file; a document or
                // URL fails to start and ends in the catch below.
                pro.StartInfo.UseShellExecute = false;
                pro.Start();
            }
            catch (Exception e)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));
                // Failure is logged and then shown in a modal message box, so the call waits for
                // the user before returning false.
                MessageBox.Show("启动应用程序时出错！原因：" + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检察更新
        /// </summary>
        /// <param name="serverXmlFile"></param>
        /// <param name="localXmlFile"></param>
        /// <param name="updateFileList"></param>
        /// <returns></returns>
        public static int CheckForUpdate(string serverXmlFile, string localXmlFile, out Hashtable updateFileList)
        {
            // The out table is created before the file check, so even on -1 the caller receives an
            // empty, non-null table.
            updateFileList = new Hashtable();   //存储服务端和本地文件对比不同后产生的文件下载列表
            if (!File.Exists(localXmlFile)
                        || !File.Exists(serverXmlFile))
            {
                // -1 marks a missing list, unlike 0, which means both lists exist and every server
                // file is current.
                return -1;
            }
            XmlFiles serverXmlFiles = new XmlFiles(serverXmlFile);    //服务端文件列表XML
            XmlFiles localXmlFiles = new XmlFiles(localXmlFile);	  //本地文件列表XML

            XmlNodeList serverList = serverXmlFiles.GetNodeList("AutoUpdater/Files"); //取服务端文件列表
            XmlNodeList localList = localXmlFiles.GetNodeList("AutoUpdater/Files");	 //取文件本地列表

            int n = 0;
            for (int i = 0; i < serverList.Count; i++)
            {
                // Only slot 0 (name) and slot 1 (version) are filled; slot 2 stays null.
                string[] fileinfos = new string[3];   //存储名称和版本
                string fname = serverList.Item(i).InnerText;		 //下载文件的名称
                // Each child of AutoUpdater/Files is one file entry, with the name as its text and
                // the version in its Ver attribute; an entry without Ver throws here.
                string fversion = serverList.Item(i).Attributes["Ver"].Value.Trim(); //下载文件的版本
                ArrayList al = new ArrayList();
                //把文件名和版本存储入ArrayList以便查找
                for (int j = 0; j < localList.Count; j++)
                {
                    string fNameTemp = localList.Item(j).InnerText;
                    string fVersionTemp = localList.Item(j).Attributes["Ver"].Value.Trim();
                    // The local list is flattened into alternating name and version items, so the
                    // version of a name found at index sits at index + 1. Example: local a.dll 1.0
                    // and b.dll 2.3 give [a.dll, 1.0, b.dll, 2.3], and looking up b.dll gives
                    // index 2 and version al[3] = 2.3.
                    al.Add(fNameTemp);
                    al.Add(fVersionTemp);
                }
                // The name lookup is exact and case-sensitive, and the first local match wins.
                // When the name is present, both versions are parsed with Version, which throws on
                // text it cannot parse, such as a single number, and that exception reaches the
                // caller.
                int index = al.IndexOf(fname);
                if (index == -1)
                {
                    fileinfos[0] = fname;
                    fileinfos[1] = fversion;
                    // Keys run 0, 1, 2 … in server order, so callers can read entries by position
                    // up to the returned count.
                    updateFileList.Add(n, fileinfos);
                    n++;
                }
                else
                {
                    // Versions are compared part by part as numbers, so "1.10" is above "1.9",
                    // and only a strictly greater server version triggers a download.
                    if (index > -1 && new Version(fversion).CompareTo(new Version(al[index + 1].ToString())) > 0)  //查找的文件存在，而且版本不同则需要一次下载
                    {
                        // Example: server 1.2.0 against local 1.1.5 compares greater and is
                        // queued, while an equal or lower server version is skipped.
                        fileinfos[0] = fname;
                        fileinfos[1] = fversion;
                        updateFileList.Add(n, fileinfos);
                        n++;
                    }
                }
            }
            // n equals the number of entries placed in the table.
            return n;
        }

        /// <summary>
        /// 下载更新文件
        /// </summary>
        /// <param name="updateUrl"></param>
        /// <param name="downpath"></param>
        public static void DownAutoUpdateFile(string updateUrl, string downpath)
        {
            //如果没有目录则创建
            if (!Directory.Exists(downpath))
            {
                // The folder must exist before the old list is deleted and the new one is written.
                Directory.CreateDirectory(downpath);
            }

            //下载最新的 UpdateList.Xml 文件
            string localPath = downpath + "/UpdateList.xml";
            // A list left by an earlier check is removed, so a failed download leaves no list.
            File.Delete(localPath);

            try
            {
                GC.Collect();
                WebRequest webreq = System.Net.WebRequest.Create(updateUrl);
                // The probe response is closed before the second download request is made.
                WebResponse webres = webreq.GetResponse();
                // Only the reported length is used: zero, or -1 for an unknown length, skips the
                // download and leaves no list file.
                long contentLength = webres.ContentLength;
                webres.Close();
                if (contentLength > 0)
                {
                    try
                    {
                        using (WebClient webclient = new WebClient())
                            webclient.DownloadFile(updateUrl, localPath);
                    }
                    catch (Exception ex)
                    {
                        // Download errors are only logged, so callers learn of a failure by the
                        // list file being absent.
                        LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                // Request and probe errors are also only logged. Errors from creating the folder
                // or deleting the old list happen before this try and reach the caller.
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// 自动升级开始检查升级
        /// </summary>
        public static int CheckUpdate()
        {
            // The local list sits beside the executable and must contain an Application element
            // with an applicationId attribute, which the temp path below needs.
            string localpath = Application.StartupPath + "\\UpdateList.xml";

            string serverPath = String.Empty;
            string updateTempPath = String.Empty;

            XmlFiles _xmlFiles = null;
            try
            {
                _xmlFiles = new XmlFiles(localpath);
            }
            catch
            {
                MessageBox.Show("配置文件出错!", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A missing or unreadable local list ends the check with -1 before any network
                // access.
                return -1;
            }

            string updateUrl = UpdateXmlFileService.Instance.GetXmlUrl();
            try
            {
                // The folder name is built from the applicationId, so each application id maps to
                // its own folder under the Temp directory.
                updateTempPath = System.Environment.GetEnvironmentVariable("Temp")
                      + "\\" + "_" + _xmlFiles.FindNode("//Application").Attributes["applicationId"].Value + "_y_x_m_" + "\\";
                AutoUpdateHelper.DownAutoUpdateFile(updateUrl, updateTempPath);
            }
            catch
            {
                // Network errors are swallowed inside DownAutoUpdateFile. This handler therefore
                // catches a missing Application node or attribute and folder or file errors, yet
                // shows the same timeout message for all of them.
                MessageBox.Show("与服务器连接失败,操作超时", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -1;
            }

            serverPath = updateTempPath + "UpdateList.xml";

            // A missing server list, whatever the reason, ends with -1 and no message.
            if (!File.Exists(serverPath))
            {
                return -1;
            }

            Hashtable updateFileList;
            // Example: two server files newer than the local ones give 2 and keep the folder with
            // its list, while 0 or -1 removes it.
            int count = AutoUpdateHelper.CheckForUpdate(serverPath, localpath, out updateFileList);
            if (count <= 0)
            {
                if (Directory.Exists(updateTempPath))
                    Directory.Delete(updateTempPath, true);
            }
            return count;
        }

    }
}
