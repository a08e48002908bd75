using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI.Invoke
{
    /// <summary>
    /// Runs user interface operations on the thread of the control they change.
    /// </summary>
    public static class Invoker
    {
        /// <summary>
        /// Queues the operation on the control's thread when called from another thread; runs it at once otherwise.
        /// </summary>
        public static void QueueOperation(Control control, Action operation)
        {
            if (control == null || control.IsDisposed)
                return;
            if (control.IsHandleCreated && control.InvokeRequired)
                control.BeginInvoke(operation);
            else
                operation();
        }
    }
}
