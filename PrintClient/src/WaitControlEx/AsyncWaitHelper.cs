using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuameVex;

namespace PrintClient.WaitControlEx
{
    /// <summary>
    /// Runs slow work off the UI thread while the form shows that it is busy.
    /// </summary>
    public class AsyncWaitHelper
    {
        /// <summary>
        /// Runs <paramref name="work"/> on a background thread with the form's wait cursor on, then
        /// <paramref name="done"/> on the form's UI thread. Work that throws is logged and done is skipped.
        /// </summary>
        public static void AsyncWaitDo(Form form, Action work, Action done)
        {
            form.UseWaitCursor = true;
            new Thread(() =>
            {
                bool finished = false;
                try
                {
                    work();
                    finished = true;
                }
                catch (Exception ex)
                {
                    LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                }
                if (form.IsDisposed || !form.IsHandleCreated)
                    return;
                form.BeginInvoke((MethodInvoker)(() =>
                {
                    form.UseWaitCursor = false;
                    if (finished)
                        done();
                }));
            }) { IsBackground = true }.Start();
        }
    }
}
