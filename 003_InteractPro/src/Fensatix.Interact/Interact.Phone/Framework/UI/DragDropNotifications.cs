using System;
using System.Windows.Forms;
using Fensatix.Utility;

namespace Fensatix.Interact.UI.Framework
{
    /// <summary>
    /// Calls shown to the user, as the drop targets follow them.
    /// </summary>
    public static class Phones
    {
        /// <summary>Raised when a call entry is added to a list of calls</summary>
        public static event EventHandler<CallEntry> CallAdded;

        /// <summary>Tells the listeners that a call list added the entry</summary>
        public static void OnCallAdded(object sender, CallEntry entry)
        {
            CallAdded?.Invoke(sender, entry);
        }
    }

    /// <summary>
    /// The drag source forms of the application and the answers they give while dragging.
    /// </summary>
    public static class InteractForm
    {
        /// <summary>Raised once a drag source has answered whether its drag and drop goes on</summary>
        public static event EventHandler DragQueryResponseCompleted;

        /// <summary>
        /// QueryContinueDrag handler of a drag source: after the source decided (e.Action), tells the listeners.
        /// </summary>
        public static void QueryContinueDragCompleted(object sender, QueryContinueDragEventArgs e)
        {
            DragQueryResponseCompleted?.Invoke(sender, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Mouse input of the application's windows that may end a drag and drop.
    /// </summary>
    public static class Window
    {
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_MBUTTONUP = 0x0208;

        private static EventHandler dragMayHaveEnded;

        /// <summary>Raised when a mouse button went up in one of the application's windows</summary>
        public static event EventHandler DragMayHaveEnded
        {
            add
            {
                lock (typeof(Window))
                {
                    if (dragMayHaveEnded == null)
                        Application.AddMessageFilter(MouseUpFilter.Instance);
                    dragMayHaveEnded += value;
                }
            }
            remove
            {
                lock (typeof(Window))
                {
                    dragMayHaveEnded -= value;
                    if (dragMayHaveEnded == null)
                        Application.RemoveMessageFilter(MouseUpFilter.Instance);
                }
            }
        }

        private sealed class MouseUpFilter : IMessageFilter
        {
            public static readonly MouseUpFilter Instance = new MouseUpFilter();

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP || m.Msg == WM_MBUTTONUP)
                {
                    dragMayHaveEnded?.Invoke(Control.FromHandle(m.HWnd), EventArgs.Empty);
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Trace of the drag and drop code: a message is written when its condition holds, at the given detail level
    /// (0: information, higher: debug detail).
    /// </summary>
    public sealed class Logger
    {
        public static readonly Logger Instance = new Logger();

        private Logger()
        {
        }

        public void Log(string message, Func<bool> condition, int level)
        {
            if (condition != null && !condition())
                return;
            if (level <= 0)
                Trace.Instance.Info(message);
            else
                Trace.Instance.Debug(message);
        }
    }
}
