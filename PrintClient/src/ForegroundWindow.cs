using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrintClient
{
    /// <summary>
    /// Class that gives Windows Forms dialogs like the OpenFileDialog and the SaveFileDialog 
    /// a foreground Window even when run within a Web context.
    /// Without it the dialog would appear behind the browser.
    /// </summary>
    public class ForegroundWindow : System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// Returns the handle of whichever window is foreground at the moment Handle is read, not
        /// at construction.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// One instance is enough since the handle is looked up on every read.
        /// </summary>
        private static ForegroundWindow _window = new ForegroundWindow();
        private ForegroundWindow() { }
        public static IWin32Window Instance
        {
            get { return _window; }
        }
        IntPtr IWin32Window.Handle
        {
            get { return GetForegroundWindow(); }
        }
    }
}
