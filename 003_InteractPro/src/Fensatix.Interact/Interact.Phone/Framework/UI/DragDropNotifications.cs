using System;
using System.Collections.Generic;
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
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private static EventHandler dragMayHaveEnded;
        private static readonly HashSet<Keys> keysDown = new HashSet<Keys>();

        /// <summary>Whether the key went down in one of the application's windows and has not come up since</summary>
        public static bool IsKeyDown(Keys key)
        {
            lock (keysDown)
                return keysDown.Contains(key);
        }

        /// <summary>
        /// A drag source's drag and drop returned: its mouse button went up, whether or not the windows saw it go up.
        /// </summary>
        public static void OnDragDropReturned(object sender)
        {
            dragMayHaveEnded?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>A drag and drop ended: keys let go of during it were not seen coming up</summary>
        public static void ForgetKeys()
        {
            lock (keysDown)
                keysDown.Clear();
        }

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
                else if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN || m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
                {
                    lock (keysDown)
                    {
                        if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                            keysDown.Add((Keys)(int)m.WParam);
                        else
                            keysDown.Remove((Keys)(int)m.WParam);
                    }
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
