/*
 * Holds process-wide static state shared across the client: the embedded CEF browser reference,
 * the logged-in account name, the login file path under the application base directory, the
 * language key, and the platform open and close times.
 */
using JCUtils.CefGlue.WindowsForms;
using System;
using System.Windows.Forms;

namespace PrintClient
{
    public class GlobalDef
    {
        /// <summary>
        /// Null until some code assigns a browser, so readers must allow for it being unset.
        /// </summary>
        public static CefWebBrowser cefWebBrowser = null;

        #region 授权登录变量
        /// <summary>
        /// 当前登录账户
        /// </summary>
        public static string LoginUserName = string.Empty;
        /// <summary>
        /// authCode保存路径
        /// </summary>
        public static string LoginTokenSavePath = AppDomain.CurrentDomain.BaseDirectory + "\\success.login";

        #endregion

        /// <summary>
        /// 语言信息定义
        /// </summary>
        public static string MilepostLang = "milepost_ch";

        /// <summary>
        /// 当前平台任务创建时间
        /// </summary>
        public static DateTime PlatformOpenTime = new DateTime();

        /// <summary>
        /// 当前平台任务退出时间
        /// </summary>
        public static DateTime PlatformCloseTime = new DateTime();
    }
}
