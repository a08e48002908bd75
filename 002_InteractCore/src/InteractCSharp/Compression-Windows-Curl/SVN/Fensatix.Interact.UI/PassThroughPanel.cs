/*
 * Panel that lets mouse input pass to the window beneath it and sends exceptions from its other
 * message handling to tracing and the framework handler.
 */
using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class PassThroughPanel : Panel
    {
        public PassThroughPanel()
        {
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84) // WM_NCHITTEST
            {
                // Windows then sends the mouse input to the window below it in the same thread.
                m.Result = (IntPtr)(-1); // HTTRANSPARENT
            }
            else
            {
                try
                {
                    base.WndProc(ref m);
                }
                catch (Exception ex)
                {
                    Fensatix.Interact.Utility.AppCenterWrapper.TrackHandledException(ex, "ApplicationCrash", null);
                    Fensatix.Utility.Trace.Instance.TraceError(ex);
                    BaseFramework.HandleException();
                }
            }
        }
    }
}
