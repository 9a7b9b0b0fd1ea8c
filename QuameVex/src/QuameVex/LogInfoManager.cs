/*
 * Appends timestamped lines to a per-process, per-day UTF-8 log file in a Log folder under the
 * application base directory, and deletes that process's logs older than 30 days. The static Log
 * overloads go through the shared Singleton instance into WriteLogMessage. That method creates the
 * folder, then under a lock runs the once-a-day cleanup and writes the line. I/O failures inside
 * the lock are swallowed and reported as false.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace QuameVex
{
    /// <summary>
    /// 日志管理
    /// </summary>
    public class LogInfoManager : Singleton<LogInfoManager>
    {
        private string _fileName = Process.GetCurrentProcess().ProcessName;

        private string _directoryPath = AppDomain.CurrentDomain.BaseDirectory + "Log";

        private object _logWriteLock = new object();

        /// <summary>
        /// The value is negative because it is passed to AddDays to step back from today.
        /// </summary>
        private const int dayOfLogDel = -30;

        /// <summary>
        /// This starting value never matches today's date, so the first write of each run triggers
        /// a cleanup.
        /// </summary>
        private string _lastDelTime = "19700101";

        /// <summary>
        /// 无参公有构造
        /// </summary>
        public LogInfoManager() : base()
        {
        }

        void DeleteLogFile()
        {
            // Cleanup runs at most once per calendar day for this instance. Later writes on the
            // same day return here at once.
            if (_lastDelTime.Equals(DateTime.Now.ToString("yyyyMMdd")))
            {
                return;
            }

            _lastDelTime = DateTime.Now.ToString("yyyyMMdd");
            // Names take the form process-yyyyMMdd.log, so ordinal string order matches date
            // order. A file named for exactly 30 days ago compares equal to this value and is
            // kept. Any earlier file sorts lower and is deleted.
            string LimitDate = string.Format("{0}-{1}.log", _fileName, DateTime.Now.AddDays(dayOfLogDel).ToString("yyyyMMdd"));
            var directoryInfo = new DirectoryInfo(_directoryPath);
            foreach (FileInfo file in directoryInfo.GetFiles(_fileName + "*.log"))
            {
                if (file.Name.CompareTo(LimitDate) >= 0)
                {
                    // not delete
                    continue;
                }

                try
                {
                    file.Delete();
                }
                catch
                {
                    // A file that cannot be deleted, for example because it is open, is skipped.
                    // It is tried again on the next day's cleanup.
                    continue;
                }
            }
        }

        /// <summary>
        /// 记录日志内容
        /// </summary>
        /// <param name="msg">日志消息</param>
        /// <returns>true 写入日志成功，false 写入失败</returns>
        public bool WriteLogMessage(string msg)
        {
            // Folder creation runs outside the try block, so a failure here throws to the caller
            // instead of returning false.
            if (!Directory.Exists(_directoryPath))
                Directory.CreateDirectory(_directoryPath);
            string filePath = Path.Combine(_directoryPath,
                string.Format("{0}-{1}.log", _fileName, DateTime.Now.ToString("yyyyMMdd")));
            // The timestamp is taken before waiting on the lock, so lines from concurrent writers
            // can land slightly out of time order.
            string string_to_write = string.Format("[{0}]:{1}\r\n", DateTime.Now.ToString("HH:mm:ss.fff"), msg);
            lock (_logWriteLock)
            {
                try
                {
                    // Running the cleanup inside the lock keeps the check and update of
                    // _lastDelTime from racing between threads.
                    DeleteLogFile();
                    if (!File.Exists(filePath))
                        File.WriteAllText(filePath, string_to_write, Encoding.UTF8);
                    else
                        File.AppendAllText(filePath, string_to_write, Encoding.UTF8);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 记录日志内容
        /// </summary>
        /// <param name="msg">日志消息</param>
        /// <returns>true 写入日志成功，false 写入失败</returns>
        public static bool Log(string msg)
        {
            return Instance.WriteLogMessage(msg);
        }

        /// <summary>
        /// 记录日志内容
        /// </summary>
        /// <param name="format"> 写日志格式</param>
        /// <param name="args"> 参数</param>
        /// <returns>true 写入日志成功，false 写入失败</returns>
        public static bool Log(string format, params object[] args)
        {
            // Unlike the single-argument overload, this runs string.Format, which throws on
            // unmatched braces. That exception is not caught here.
            string msg = string.Format(format, args);
            return Instance.WriteLogMessage(msg);
        }
    }
}
