/*
 * Wraps the Win32 wininet call InternetGetConnectedState to report whether the machine has a
 * network connection, keeping only the call's true or false result.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PrintClient.Utils
{
    public class InternetHelper
    {
        //判断网络状态的方法，返回true表示已经联网
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        /// <summary>
        /// 联网状态
        /// </summary>
        /// <returns></returns>
        public static bool IsConnectedInternet()
        {
            int flags = 0;
            // 0 is passed for the reserved argument. The flags describing the kind of connection
            // are filled in but never used.
            if (InternetGetConnectedState(out flags, 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
