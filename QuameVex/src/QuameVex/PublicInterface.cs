using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace QuameVex
{
    /// <summary>
    /// Static wrappers over Win32 INI profile and window functions.
    /// </summary>
    public class PublicInterface
    {
        /// <summary>
        /// 获取鼠标当前坐标点
        /// </summary>
        /// <param name="lpPoint"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT lpPoint);
        /// <summary>
        /// 写入ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key,
            string val, string filePath);
        /// <summary>
        /// 获得ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,
            string def, StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// 外部程序激活
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// 窗体状态设置
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        internal static extern bool ShowWindow(IntPtr hWnd, int style);

        /// <summary>
        /// iniService.ini配置文件读取
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string IniReadValue(string filePath, string section, string key)
        {
            //声明一个StringBuilder 类型
            StringBuilder temp = new StringBuilder(500);

            // A missing key, section or file yields "localhost". The buffer holds 500 characters
            // including the terminator, so longer values come back cut to 499.
            GetPrivateProfileString(section, key, "localhost", temp, 500, filePath);

            return temp.ToString();
        }

        /// <summary>
        /// iniService.ini配置文件读取
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string InitConfigValue(string filePath, string section, string key)
        {
            //声明一个StringBuilder 类型
            StringBuilder temp = new StringBuilder(500);

            // Unlike IniReadValue, a missing entry gives an empty string, so a missing entry and a
            // blank value look the same.
            GetPrivateProfileString(section, key, "", temp, 500, filePath);

            return temp.ToString();
        }
        /// <summary>
        /// ini文件写入
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="value"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string IniWriteValue(string filePath, string value, string section, string key)
        {
            // Per Win32, a null value removes the key and a null key removes the whole section. A
            // zero return means the write failed.
            long result = WritePrivateProfileString(section, key, value, filePath);

            // The status is returned as text, so "0" signals failure.
            return result.ToString();
        }
        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsFileExist(string filePath)
        {
            // An invalid path or denied access also gives false rather than throwing.
            return File.Exists(filePath);
        }
    }
}
