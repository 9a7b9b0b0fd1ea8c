/*
 * Queries WMI for plug-and-play devices and printers, picks out CH340 serial adapters and
 * recognised printer models, and lists or cancels print jobs through WMI and System.Printing.
 * GetHarewareInfo is the shared query. Its make argument chooses between returning an online
 * recognised printer together with adapter names ("other") and returning a single fixed model
 * label when an adapter is present ("jc"). The port, printer-list and printer-name methods filter
 * or relabel its result, and online state comes from the Win32_Printer WorkOffline property. The
 * class keeps no state between calls.
 */
using System.Runtime.InteropServices;
using System.Management;
using System.Collections.Generic;
using System.Printing;
using System;

namespace PrintClient.Common
{
    /// <summary>
    /// 硬件相关辅助类
    /// </summary>
    public class HarewareComHelper
    {
        /// <summary>
        /// 查询的系统硬件类别
        /// </summary>
        public enum HardwareEnum
        {
            // 处理器
            Win32_Processor, //CPU 处理器
            /// <summary>
            /// GetHarewareInfo uses each member's name verbatim as the WMI class in its query, so
            /// renaming a member changes the class that is queried.
            /// </summary>
            Win32_PhysicalMemory, //物理内存条
            Win32_Keyboard, //键盘
            Win32_PointingDevice, //点输入设备，包括鼠标。
            Win32_FloppyDrive, //软盘驱动器
            Win32_DiskDrive, //硬盘驱动器
            Win32_CDROMDrive, //光盘驱动器
            Win32_BaseBoard, //主板
            Win32_BIOS, //BIOS 芯片
            Win32_ParallelPort, //并口
            Win32_SerialPort, //串口
            Win32_SerialPortConfiguration, //串口配置
            Win32_SoundDevice, //多媒体设置，一般指声卡。
            Win32_SystemSlot, //主板插槽 (ISA & PCI & AGP)
            Win32_USBController, //USB 控制器
            Win32_NetworkAdapter, //网络适配器
            Win32_NetworkAdapterConfiguration, //网络适配器设置
            Win32_Printer, //打印机
            Win32_PrinterConfiguration, //打印机设置
            Win32_PrintJob, //打印机任务
            Win32_TCPIPPrinterPort, //打印机端口
            Win32_POTSModem, //MODEM
            Win32_POTSModemToSerialPort, //MODEM 端口
            Win32_DesktopMonitor, //显示器
            Win32_DisplayConfiguration, //显卡
            Win32_DisplayControllerConfiguration, //显卡设置
            Win32_VideoController, //显卡细节。
            Win32_VideoSettings, //显卡支持的显示模式。
            // 操作系统
            Win32_TimeZone, //时区
            Win32_SystemDriver, //驱动程序
            Win32_DiskPartition, //磁盘分区
            Win32_LogicalDisk, //逻辑磁盘
            Win32_LogicalDiskToPartition, //逻辑磁盘所在分区及始末位置。
            Win32_LogicalMemoryConfiguration, //逻辑内存配置
            Win32_PageFile, //系统页文件信息
            Win32_PageFileSetting, //页文件设置
            Win32_BootConfiguration, //系统启动配置
            Win32_ComputerSystem, //计算机信息简要
            Win32_OperatingSystem, //操作系统信息
            Win32_StartupCommand, //系统自动启动程序
            Win32_Service, //系统安装的服务
            Win32_Group, //系统管理组
            Win32_GroupUser, //系统组帐号
            Win32_UserAccount, //用户帐号
            Win32_Process, //系统进程
            Win32_Thread, //系统线程
            Win32_Share, //共享
            Win32_NetworkClient, //已安装的网络客户端
            Win32_NetworkProtocol, //已安装的网络协议
            Win32_PnPEntity  //all device
        }


        #region windows API
        /// <summary>
        /// 添加输入打印机的名称，将打印机添加到windows的系统默认打印机
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        [DllImport("winspool.drv")]
        public static extern bool SetDefaultPrinter(string Name);

        #endregion

        #region windows系统硬件接口
        /// <summary>
        /// 获取CH340
        /// </summary>
        /// <returns></returns>
        public static int GetComNum()
        {
            // -1 is returned when no matching device is found; for make "other" the WMI filter
            // below returns the CH340 entries besides the online printers.
            int comNum = -1;
            string[] whInfo = GetHarewareInfo(HardwareEnum.Win32_PnPEntity, "Name", "other");
            foreach (string str in whInfo)
            {
                // Entries shorter than 23 characters are ignored even when they mention CH340.
                // When several entries match, the loop keeps going and the last one's number is
                // returned.
                if (str.Length >= 23 && str.Contains("CH340"))
                {
                    int index = str.IndexOf("(") + 3;
                    int endIndex = str.IndexOf(")");
                    // The number is read from four characters after the opening parenthesis up to
                    // the closing one. Example: "USB-SERIAL CH340 (COM5)" has "(" at 17 and ")" at
                    // 22, so index is 20 and Substring(21, 1) gives "5", while COM12 gives "12".
                    // Non-numeric text there makes Convert.ToInt32 throw.
                    comNum = Convert.ToInt32(str.Substring(index + 1, endIndex - index - 1));
                }
            }
            return comNum;
        }

        /// <summary>
        /// 根据USB接口名称获取它的COM口
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        public static int GetComNum(string portName)
        {
            int comNum = 0;
            // Unlike the overload without arguments, a name that does not match gives 0 rather
            // than -1; parsing follows the same rule of four characters after the parenthesis.
            if (portName.Length >= 23 && portName.Contains("CH340"))
            {
                int index = portName.IndexOf("(") + 3;
                int endIndex = portName.IndexOf(")");
                comNum = Convert.ToInt32(portName.Substring(index + 1, endIndex - index - 1));
            }
            return comNum;
        }


        /// <summary>
        /// 获取CH340 的名称
        /// </summary>
        /// <returns></returns>
        public static string GetPortName()
        {
            // With make "jc" the query yields at most the single label B3S, so the joined result
            // is B3S whenever a CH340 adapter is present.
            string[] whInfo = GetHarewareInfo(HardwareEnum.Win32_PnPEntity, "Name", "jc");
            // A failed WMI query gives an empty array, which yields an empty string through
            // Join.
            if (whInfo == null)
            {
                return "";
            }
            return string.Join("", whInfo);
        }
        /// <summary>
        /// 获取计算机端口信息  10支持 win32_serialPort 指定端口
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetComName(string key)
        {
            string port = string.Empty;
            // key is matched as a plain substring against the "other" result, which holds only the
            // recognised printer and CH340 entries. The first entry of at least 23 characters that
            // contains key is returned whole, not just its port number, and no match gives an
            // empty string.
            string[] whInfo = GetHarewareInfo(HardwareEnum.Win32_PnPEntity, "Name", "other");
            foreach (string str in whInfo)
            {
                if (str.Length >= 23 && str.Contains(key))
                {
                    port = str;
                    break;
                }
            }
            return port;
        }



        /// <summary>
        /// 打印队列
        /// </summary>
        /// <param name="hardType"></param>
        /// <param name="propKey"></param>
        /// <returns></returns>
        public static string[] GetHarewareInfo(HardwareEnum hardType, string propKey, string make = "other")
        {
            List<string> strs = new List<string>();
            string strValue = null;
            object objValue = null;
            try
            {
                // The query covers every instance of the named class on the local machine.
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from " + hardType))
                {
                    ManagementObjectCollection whrInfos = mos.Get();
                    foreach (ManagementObject hardInfo in whrInfos)
                    {
                        // propKey must be a property of the queried class; an unknown name throws,
                        // and the catch turns the whole call into an empty array.
                        objValue = hardInfo.Properties[propKey].Value;
                        if (objValue != null)
                        {
                            strValue = objValue.ToString();
                            // For make "other", a value containing any of the listed model
                            // fragments is kept only when WorkOffline reports it online. The loop
                            // then ends, so at most one printer is returned, and entries
                            // enumerated after it, CH340 adapters included, are not collected.
                            if ((strValue.Contains("B11") || strValue.Contains("T7") || strValue.Contains("T8") || strValue.Contains("B50") || strValue.Contains("C168") || strValue.Contains("T2")) && make == "other")
                            {
                                // hardInfo is a single object, so the ManagementBaseObject
                                // overload is chosen and checks this instance's own properties
                                // without a new query.
                                if (WorkOffline(strValue, hardInfo))
                                {
                                    strs.Add(strValue);
                                    break;
                                }
                            }
                            if (strValue.Contains("CH340") && make == "other")
                            {
                                // The serial adapters are kept by their own names, for the port
                                // lookups.
                                strs.Add(strValue);
                            }
                            // For make "jc", the first CH340 adapter is replaced by the fixed
                            // label B3S and enumeration stops, so the result has at most one
                            // element.
                            if (strValue.Contains("CH340") && make == "jc")
                            {
                                strs.Add("B3S");
                                break;
                            }
                        }
                    }
                    mos.Dispose();
                }
                return strs.ToArray();
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString());
                // A query failure gives an empty array, so the callers that iterate the result
                // find no device.
                return new string[0];
            }
            finally
            {
                strs = null;
            }
        }

        /// <summary>
        /// 是否脱机打印
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="hardInfos"></param>
        /// <returns></returns>
        public static bool WorkOffline(string printerName, ManagementObjectSearcher hardInfos)
        {
            // Re-enumerates every result of the given searcher, compares names ignoring case, and
            // stops at the first matching printer that is online.
            bool isWorkOffline = false;
            try
            {
                foreach (ManagementObject hardInfo in hardInfos.Get())
                {
                    string printName = hardInfo["Name"].ToString().ToLower();
                    if (printName.Equals(printerName.ToLower()))
                    {
                        string offline = hardInfo["WorkOffline"].ToString().ToLower();

                        // true is returned when the WorkOffline property reads false, that is when
                        // the printer is online. A null Name or WorkOffline value throws, and the
                        // method falls back to false.
                        if ("false".Equals(offline))
                        {
                            isWorkOffline = true;
                        }
                    }

                    if (isWorkOffline)
                    {
                        break;
                    }
                }
                return isWorkOffline;
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString());
                return isWorkOffline;
            }
        }

        /// <summary>
        /// 是否脱机打印
        /// </summary>
        /// <param name="printerName"></param>
        /// <param name="hardInfos"></param>
        /// <returns></returns>
        public static bool WorkOffline(string printerName, ManagementBaseObject hardInfos)
        {
            bool isWorkOffline = false;
            try
            {
                // Same rule for one object: true only when its Name equals printerName ignoring
                // case and its WorkOffline value reads false; any exception gives false.
                string printName = hardInfos["Name"].ToString().ToLower();
                if (printName.Equals(printerName.ToLower()))
                {
                    string offline = hardInfos["WorkOffline"].ToString().ToLower();

                    if ("false".Equals(offline))
                    {
                        isWorkOffline = true;
                    }
                }

                return isWorkOffline;
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString());
                return isWorkOffline;
            }
        }

        /// <summary>
        /// 获取打印机是否可用状态
        /// </summary>
        /// <param name="workPrinterName">打印机名称</param>
        /// <returns></returns>
        public static bool GetPrinterWorkOffline(string workPrinterName)
        {
            bool offline = false;
            ManagementScope scope = new ManagementScope("\\root\\cimv2");
            scope.Connect();
            // Each call runs its own full Win32_Printer query. Names are compared ignoring case,
            // and when several printers match, the last one decides.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            string PrinterName = string.Empty;

            foreach (ManagementObject obj in searcher.Get())
            {
                PrinterName = obj["Name"].ToString().ToLower();

                if (PrinterName.Equals(workPrinterName.ToLower()))
                {
                    // The result is the inverse of the property: WorkOffline true gives false and
                    // any other value gives true, so true means online, and a printer not found
                    // gives false. A null WorkOffline value throws and nothing here catches it.
                    if (obj["WorkOffline"].ToString().ToLower().Equals("true"))
                    {
                        offline = false;
                    }
                    else
                    {
                        offline = true;
                    }
                }
            }
            searcher.Dispose();
            return offline;

        }

        /// <summary>
        /// 获取在线打印机名称
        /// </summary>
        /// <returns></returns>
        public static string GetOnLinePrinterName()
        {
            string printerName = string.Empty;
            // The language is read once and is used only to choose the serial-port label below.
            string language = MultiLanguage.GetDefaultLanguage();

            List<string> whInfo = GetOnLinePrinterList();

            if (whInfo.Count > 0)
            {
                // Printer names are joined with a full-width comma, and that joined text is what
                // SetDefaultPrinter receives; the serial-port list below never sets the default
                // printer.
                printerName = string.Join("，", whInfo.ToArray());
                SetDefaultPrinter(printerName);
            }
            whInfo = GetSerialPortPrinterList();
            // A non-empty serial-port list replaces the printer name found above. Under English it
            // becomes the fixed text U3S; otherwise it becomes the B3S label from GetHarewareInfo.
            if (whInfo.Count > 0)
            {
                if ("English".Equals(language))
                {
                    //电脑系统为英文时，返回U3S
                    printerName = "U3S";
                }
                else
                {
                    printerName = string.Join("，", whInfo.ToArray());
                }
            }
            return printerName;

        }

        /// <summary>
        /// 获取所有打印机信息
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPrinterList()
        {
            // Candidates are the Win32_Printer names kept by GetHarewareInfo. Each one is then
            // rechecked with its own query through GetPrinterWorkOffline, so a printer that goes
            // offline between the two queries is dropped.
            string[] whInfo = GetHarewareInfo(HardwareEnum.Win32_Printer, "Name", "other");
            bool isOnLine = false;
            List<string> strs = new List<string>();
            foreach (string str in whInfo)
            {
                isOnLine = GetPrinterWorkOffline(str);

                if (isOnLine)
                {
                    strs.Add(str);
                }
            }
            return strs;
        }

        /// <summary>
        /// 获取已连接打印机信息
        /// </summary>
        /// <returns></returns>
        public static List<string> GetOnLinePrinterList()
        {
            // The list is the GetHarewareInfo result copied as is, so it already carries that
            // method's online filter and its stop-at-first-printer rule.
            string[] whInfo = GetHarewareInfo(HardwareEnum.Win32_Printer, "Name", "other");
            List<string> strs = new List<string>();
            foreach (string str in whInfo)
            {
                strs.Add(str);
            }
            return strs;
        }

        /// <summary>
        /// 获取端口的打印机信息
        /// </summary>
        /// <returns></returns>
        public static List<string> GetSerialPortPrinterList()
        {
            // With make "jc" the list is either empty or holds the single label B3S.
            string[] whInfo = GetHarewareInfo(HardwareEnum.Win32_PnPEntity, "Name", "jc");
            List<string> strs = new List<string>();
            foreach (string str in whInfo)
            {
                strs.Add(str);
            }
            return strs;
        }

        /// <summary>
        /// 取消打印任务
        /// </summary>
        /// <param name="printJobID"></param>
        /// <returns></returns>
        public static bool CancelPrintJob(int printJobID)
        {
            bool sucess = false;
            try
            {
                string sqlStatement = "SELECT * FROM Win32_PrintJob";
                ManagementObjectSearcher oSearch = new ManagementObjectSearcher(sqlStatement);
                ManagementObjectCollection oReturn = oSearch.Get();
                //kill print job
                foreach (ManagementObject mo in oReturn)
                {
                    string name = mo.Properties["Name"].Value.ToString();
                    // The job number is taken from the text after the first comma of each job's
                    // Name, and Convert.ToInt32 accepts the leading space. A name without a comma,
                    // or a non-numeric part, throws and the method returns false.
                    if (Convert.ToInt32(name.Split(',')[1]) == printJobID)
                    {
                        // Only the first job with this number is deleted, whichever printer it
                        // belongs to, since the query lists the jobs of all printers.
                        mo.Delete();
                        sucess = true;
                        break;
                    }
                }
                return sucess;
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.ToString());
                return false;
            }
        }
        /// <summary>
        /// 列出打印任务
        /// </summary>
        public static Dictionary<string, int> GetPrintQueue(string PrinterName)
        {
            Dictionary<string, int> PrintLists = new Dictionary<string, int>();
            LocalPrintServer printServer = new LocalPrintServer();
            printServer.Refresh();
            EnumeratedPrintQueueTypes[] enumerationFlags = {
                             EnumeratedPrintQueueTypes.Local,
                             EnumeratedPrintQueueTypes.Connections
                         };
            // Queues come from local printers and connected printers together.
            PrintQueueCollection printQueues = printServer.GetPrintQueues(enumerationFlags);
            foreach (PrintQueue pq in printQueues)
            {
                // The queue name must equal PrinterName exactly, case included; queues without
                // jobs are skipped.
                if (pq.Name == PrinterName && pq.NumberOfJobs > 0)
                {
                    PrintJobInfoCollection jobs = pq.GetPrintJobInfoCollection();
                    foreach (PrintSystemJobInfo job in jobs)
                    {
                        // Keys join the job name and identifier, for example "report_12" for job
                        // 12. Dictionary.Add throws if two jobs produce the same key, and nothing
                        // here catches it.
                        PrintLists.Add(job.Name + "_" + job.JobIdentifier, job.JobIdentifier);
                    }
                }
            }
            return PrintLists;
        }

        /// <summary>
        /// 列出打印任务
        /// </summary>
        public static Dictionary<string, int> GetPrintQueue()
        {
            Dictionary<string, int> PrintLists = new Dictionary<string, int>();
            LocalPrintServer printServer = new LocalPrintServer();
            printServer.Refresh();
            EnumeratedPrintQueueTypes[] enumerationFlags = {
                             EnumeratedPrintQueueTypes.Local,
                             EnumeratedPrintQueueTypes.Connections
                         };
            PrintQueueCollection printQueues = printServer.GetPrintQueues(enumerationFlags);
            foreach (PrintQueue pq in printQueues)
            {
                // This is the same listing as the overload above, but over every queue, so jobs
                // from all printers share one dictionary, and an equal name and identifier in two
                // queues collide.
                if (pq.NumberOfJobs > 0)
                {
                    PrintJobInfoCollection jobs = pq.GetPrintJobInfoCollection();
                    foreach (PrintSystemJobInfo job in jobs)
                    {
                        PrintLists.Add(job.Name + "_" + job.JobIdentifier, job.JobIdentifier);
                    }
                }
            }
            return PrintLists;
        }

        /// <summary>
        /// 取消打印任务
        /// </summary>
        /// <param name="printerName"></param>
        public static void CancelPrintJob(string printerName)
        {
            try
            {
                PrintServer server = new LocalPrintServer();
                // GetPrintQueue throws when no printer has this name, and that exception, like any
                // other here, is rethrown unchanged to the caller.
                PrintQueue queue = server.GetPrintQueue(printerName);
                // Refresh loads the queue's current state before its jobs are listed.
                queue.Refresh();
                PrintJobInfoCollection Jobs = queue.GetPrintJobInfoCollection();
                foreach (PrintSystemJobInfo job in Jobs)
                {
                    // Every job on the queue is cancelled, not only jobs sent by this program.
                    job.Cancel();
                }
            }
            catch (Exception)
            {

                throw;
            }

        }

        #endregion
    }
}
