/*
 * Reads paper data lines from a file under the application startup folder, chosen by language, and
 * turns such lines into DataTables. One table has loose text columns, the other a fixed typed
 * schema. It also creates or appends text files and reads a value from Config.ini. Each reader and
 * AppendText first calls FileIsExists, which shows a message box naming any missing path. Read
 * errors are logged with the method name, and the method returns null instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using QuameVex;

namespace PrintClient.Utils
{
    public class FileTools
    {
        /// <summary>
        /// 纸张数据存放的文件路径
        /// </summary>
        public static string FilePath = @"\Datas\Datas.bft";
        /// <summary>
        /// 英文纸张数据存放的文件路径
        /// </summary>
        public static string FileEnPath = @"\Datas\DatasEN.bft";

        /// <summary>
        /// 获取纸张数据
        /// </summary>
        /// <returns></returns>
        public static string[] GetFileData()
        {
            string filePath = Application.StartupPath + FilePath;
            if (!FileIsExists(filePath))
            {
                return null;
            }

            try
            {
                // ReadAllLines keeps empty lines, unlike GetFileData(string), which removes them.
                return File.ReadAllLines(filePath, Encoding.UTF8);
            }
            catch (Exception e)
            {
                // The entry names the method through reflection, so a failure here is logged as
                // "[GetFileData]:" followed by the exception message.
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));
                return null;
            }
        }
        /// <summary>
        /// 获取纸张数据--根据区语言获取
        /// </summary>
        /// <returns></returns>
        public static string[] GetFileDataByLang(string lang = "ChineseSimplified")
        {
            // Any lang other than the two handled values leaves the path empty, which File.Exists
            // reports as missing. The user then sees the message and the method returns null.
            string filePath = string.Empty;
            if ("English".Equals(lang))
            {
                filePath = Application.StartupPath + FileEnPath;
            }
            else if ("ChineseSimplified".Equals(lang))
            {
                filePath = Application.StartupPath + FilePath;
            }
            if (!FileIsExists(filePath))
            {
                return null;
            }

            try
            {
                return File.ReadAllLines(filePath, Encoding.UTF8);
            }
            catch (Exception e)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));
                return null;
            }
        }

        /// <summary>
        /// 获取纸张数据
        /// </summary>
        /// <returns></returns>
        public static string[] GetFileData(string filePath)
        {
            if (!FileIsExists(filePath))
            {
                return null;
            }

            try
            {
                // Only empty lines are dropped; whitespace-only lines stay. For example, "a", "",
                // "b" becomes ["a", "b"].
                return File.ReadAllLines(filePath, Encoding.UTF8)                    
                    .Where(s => !string.IsNullOrEmpty(s))
                    .ToArray();
            }
            catch (Exception e)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));
                return null;
            }
        }

        /// <summary>
        /// 追加数据
        /// </summary>
        /// <param name="text"></param>
        public static void AppendText(string text)
        {
            string filePath = Application.StartupPath + FilePath;
            if (!FileIsExists(filePath))
            {
                return;
            }
            // Appends to the Chinese data file only. A missing file returns quietly after the
            // message box, so no new file is created here. The file is closed even when writing
            // fails.
            using (FileStream fs = new FileStream(filePath, FileMode.Append))
            using (StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.UTF8))
            {
                // WriteLine ends the text with a newline, so each call adds exactly one line.
                // UTF-8 matches the encoding the readers use.
                m_streamWriter.WriteLine(text);
                m_streamWriter.Flush();
            }
        }

        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool FileIsExists(string filePath)
        {
            // Returns false and shows a blocking message box for every missing path, so each
            // reader that calls it reports a missing file to the user once per call.
            if (!File.Exists(filePath))
            {
                MessageBox.Show(filePath + "\n文件丢失");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 转换为DataTable
        /// </summary>
        /// <param name="str"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static DataTable ParamToDataTable(string[] str,string split = ",")
        {
            // An empty array gives null, not an empty table. A null array throws here because
            // Length is read from it.
            if (str.Length <= 0)
            {
                return null;
            }

            DataTable dt = new DataTable();
            for (int i = 0; i < str.Length; i ++)
            {
                // StringSplitOptions.None keeps empty fields, so "a,,b" fills three columns, the
                // middle one with "".
                string[] arr = str[i].Split(new[] { split }, StringSplitOptions.None);
                for (int j = 0; j < arr.Length; j ++)
                {
                    if (j >= dt.Columns.Count)
                    {
                        // A line with more fields than the ones before it adds the missing
                        // columns. For example, with "a,b" first and "c,d,e" second, column2 is
                        // added for the second line and is empty in the first.
                        dt.Columns.Add("column" + j, Type.GetType("System.String"));
                    }
                    if (j == 0)
                    {
                        // Split always returns at least one element, so each line adds exactly one
                        // row here, and row i stays matched to line i. Columns a shorter line
                        // lacks are left DBNull.
                        dt.Rows.Add();
                    }

                    dt.Rows[i][j] = arr[j];
                }              
            }

            return dt;
        }

        /// <summary>
        /// 纸张数据转换成表格形式
        /// </summary>
        /// <param name="str"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static DataTable FileToDataTable(string[] str, string split = ",")
        {
            if (str.Length <= 0)
            {
                return null;
            }

            // The numbers in the file are written with a dot whatever the system culture.
            DataTable dt = new DataTable() { Locale = CultureInfo.InvariantCulture };
            // Fields map to these twelve columns by position: field 0 goes to templateId, field 3
            // to width, and so on up to is_private.
            dt.Columns.Add("templateId", Type.GetType("System.Int32"));
            dt.Columns.Add("one_code", Type.GetType("System.String"));
            dt.Columns.Add("templateName", Type.GetType("System.String"));
            dt.Columns.Add("width", Type.GetType("System.Double"));
            dt.Columns.Add("height", Type.GetType("System.Double"));
            dt.Columns.Add("rotate", Type.GetType("System.Double"));
            dt.Columns.Add("cable_direction", Type.GetType("System.Int32"));
            dt.Columns.Add("cable_length", Type.GetType("System.Double"));
            dt.Columns.Add("lableType", Type.GetType("System.Int32"));
            dt.Columns.Add("machine_name", Type.GetType("System.String"));
            dt.Columns.Add("localPath", Type.GetType("System.String"));
            dt.Columns.Add("is_private", Type.GetType("System.Int32"));
            for (int i = 0; i < str.Length; i++)
            {
                // A row is added for every line, even an empty one, which gives an all-DBNull row
                // and keeps row i matched to line i.
                dt.Rows.Add();
                if (str[i].Length > 0)
                {
                    string[] arr = str[i].Split(new[] { split }, StringSplitOptions.None);
                    for (int j = 0; j < arr.Length; j++)
                    {
                        // A string stored in an Int32 or Double column is converted using the
                        // invariant locale set above, and a field that can't be converted throws.
                        // A line with more than twelve fields throws as well, because the column
                        // index runs past the last column.
                        dt.Rows[i][j] = arr[j];
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        public static void CreateFile(string filePath, StringBuilder data)
        {
            // FileMode.Create replaces an existing file or makes a new one. The stream is opened
            // outside the try, so a failure to open goes to the caller, while a write failure only
            // shows a message box.
            FileStream fs = new FileStream(filePath, FileMode.Create);
            StreamWriter m_streamWriter = new StreamWriter(fs);
            try
            {
                m_streamWriter.Write(data);
                m_streamWriter.Flush();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                // The writer is closed first so its buffer reaches the stream before the stream is
                // closed.
                m_streamWriter.Close();
                fs.Close();
            }
        }
        /// <summary>
        /// 追加文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        public static void AppendFile(string filePath, StringBuilder data)
        {
            // FileMode.Append creates the file when it is missing, unlike AppendText, which
            // returns when the file is absent. As in CreateFile, opening errors reach the caller.
            FileStream fs = new FileStream(filePath, FileMode.Append);
            StreamWriter m_streamWriter = new StreamWriter(fs);
            try
            {
                // Writes the builder's text followed by a newline.
                m_streamWriter.WriteLine(data);
                m_streamWriter.Flush();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                m_streamWriter.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// 读ini配置文件
        /// </summary>
        /// <returns></returns>
        public static string GetLastOpenPath(string section, string key)
        {
            //如果配置文件不存在--默认不读取
            if (!PublicInterface.IsFileExist(@"Config.ini"))
            {
                // Without the file there is nothing to read, and the empty string tells callers
                // that no value was found.
                return string.Empty;
            }
            string filePath = Application.StartupPath + @"\Config.ini";
            return PublicInterface.InitConfigValue(filePath, section, key);
        }
    }
}
