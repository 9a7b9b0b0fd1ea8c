using System;
using System.Windows.Forms;
using JCUtils.CefGlue;

namespace PrintClient
{
    public static class Program
    {
        /// <summary>
        /// The main window, for the handlers that act on it from other threads.
        /// </summary>
        public static FrmMain form;

        [STAThread]
        public static void Main()
        {
            // The runtime raises WebKit initialisation, where the page's "Cef" extension is registered.
            CefRuntime.Initialize(new CefWebApp());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            form = new FrmMain();
            Application.Run(form);
            CefRuntime.Shutdown();
        }
    }
}
