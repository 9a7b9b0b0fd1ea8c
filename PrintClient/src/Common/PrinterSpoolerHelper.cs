/*
 * Clears print jobs by stopping the Windows print spooler service, deleting everything in the
 * system spool folder, and starting the service again. PrinterSpooler runs that sequence through
 * StopService, DeletePrinterJob and ServiceStart. The stop and the start each wait up to ten
 * seconds for the service to reach the target state. CheckPrinterJob separately reports whether
 * the spool folder holds any entries.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace PrintClient.Common
{
    /// <summary>
    /// 打印的队列缓存
    /// </summary>
    public class PrinterSpoolerHelper
    {
        /// <summary>
        /// 操作打印队列
        /// </summary>
        /// <returns></returns>
        public static bool PrinterSpooler(string serviceName = "Spooler")
        {
            bool isSucess = false;
            try
            {
                // Files are deleted only after the stop succeeds; the restart below is attempted
                // either way.
                if (StopService(serviceName))
                {
                    //删除windows打印作业
                    DeletePrinterJob();
                    //等待文件删除
                    System.Threading.Thread.Sleep(500);
                }
                else
                {
                    isSucess = false;
                }
                //启动打印服务
                if (ServiceStart(serviceName))
                {
                    // The result reflects only the restart, so a failed stop followed by a
                    // successful start still returns true.
                    isSucess = true;
                }
                else
                {
                    isSucess = false;
                }
            }
            catch (Exception)
            {
                // An exception while deleting spool files skips the restart, so the service can be
                // left stopped and false is returned.
                isSucess = false;
            }
            return isSucess;
        }



        /// <summary>
        /// 删除windows打印作业
        /// </summary>
        private static void DeletePrinterJob()
        {
            // Everything in the fixed spool folder is removed, subfolders recursively, whichever
            // printer or job it belongs to.
            DirectoryInfo dir = new DirectoryInfo(@"C:\Windows\System32\spool\PRINTERS");
            FileSystemInfo[] fileSystemInfos = dir.GetFileSystemInfos();
            foreach (FileSystemInfo fsInfo in fileSystemInfos)
            {
                if (fsInfo is DirectoryInfo)  //判断是否为文件夹
                {
                    DirectoryInfo subDir = new DirectoryInfo(fsInfo.FullName);
                    subDir.Delete(true);  //删除子目录和文件
                }
                else
                {
                    System.IO.File.Delete(fsInfo.FullName);
                }
            }
        }

        /// <summary>
        /// 检查打印任务
        /// </summary>
        /// <returns></returns>
        public static bool CheckPrinterJob()
        {
            DirectoryInfo dir = new DirectoryInfo(@"C:\Windows\System32\spool\PRINTERS");
            FileSystemInfo[] fileSystemInfos = dir.GetFileSystemInfos();
            // Any entry, file or folder, counts as a pending job; a missing folder throws and is
            // not caught here.
            if (fileSystemInfos.Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        public static bool ServiceStart(string serviceName)
        {
            try
            {
                ServiceController serviceController = new ServiceController(serviceName);
                // An already running service gives true at once, without starting or waiting.
                if (serviceController.Status == ServiceControllerStatus.Running)
                {
                    return true;
                }
                else
                {
                    // Example: a start that does not reach Running within 10000 ms makes
                    // WaitForStatus throw, and the catch turns that into false.
                    TimeSpan timeout = TimeSpan.FromMilliseconds(10000);
                    serviceController.Start();
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
            }
            catch
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// 停止服务
        /// </summary>
        public static bool StopService(string serviceName)
        {
            try
            {
                ServiceController serviceController = new ServiceController(serviceName);
                // An already stopped service gives true at once, so a later restart still runs.
                if (serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    return true;
                }
                else
                {
                    // The stop waits up to 10000 ms for Stopped; a timeout or a refused stop
                    // throws and gives false, so PrinterSpooler then deletes no files.
                    TimeSpan timeout = TimeSpan.FromMilliseconds(10000);
                    serviceController.Stop();
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }

            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
