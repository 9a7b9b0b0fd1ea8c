/*
 * A ListView that paints through an off-screen buffer with all painting done in WM_PAINT, and
 * hands every notified message except the background-erase one to the base handler.
 */
using System.Windows.Forms;

namespace PrintClient.ComponentUtils
{
    /// <summary>
    /// 没有白色分隔符的ListView
    /// </summary>
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Without this style the framework does not call OnNotifyMessage below.
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnNotifyMessage(Message m)
        {
            //Filter out the WM_ERASEBKGND message
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }
        }
    }
}
