using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Ways of working with controls from any thread.
    /// </summary>
    public static class ControlPatterns
    {
        /// <summary>
        /// Runs the action on the control's UI thread (at once when already on it); a control without a
        /// handle yet, or already gone, is left alone.
        /// </summary>
        public static void PerformOnUIThread(Control control, Action action)
        {
            if (control == null || control.IsDisposed)
                return;

            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
                return;
            }

            action();
        }
    }
}
