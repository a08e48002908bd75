/*
 * Installs a Windows hook on the calling thread and raises ClickedOffControl when a matching mouse
 * message arrives while the cursor is outside the watched control's client area. The constructor
 * installs the hook and Dispose removes it. If installation fails, the failure is logged and the
 * event is never raised. Each callback passes the message on to the next hook.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Fensatix.Utility;
using Processor = Singletons;

namespace Fensatix.Interact.UI.Framework
{
    public class ClickOffControlWatcher : IDisposable
    {
        private readonly Control _control;
        private int _hookID;
        /// <summary>
        /// Holds the callback delegate for the watcher's lifetime so it is not garbage-collected
        /// while native code still calls it.
        /// </summary>
        private readonly HookProc _proc;

        public ClickOffControlWatcher(Control control)
        {
            _control = control;
            _proc = HookCallback;
            try
            {
                // The hook is bound to the native id of the constructing thread, with no module
                // handle, so it only sees messages for that thread.
                _hookID = SetWindowsHookEx(Processor.EmbeddedBinaryReader.ReadInt32(408456), _proc, IntPtr.Zero, AppDomain.GetCurrentThreadId());
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                // off Windows (Mono) there is no user32 mouse hook; the control simply is not told of clicks elsewhere
                _hookID = 0;
            }
            // Zero means no hook, whether SetWindowsHookEx failed or the catch branch ran.
            if (_hookID == 0)
            {
                Processor.InstanceHolder58.Log(Trace.Instance, Processor.EmbeddedStringTable.ReadString(1379504));
            }
        }

        public event EventHandler ClickedOffControl;

        /// <inheritdoc/>
        public void Dispose()
        {
            if (_hookID != 0)
            {
                if (!UnhookWindowsHookEx(_hookID))
                {
                    Processor.InstanceHolder58.Log(Trace.Instance, Processor.EmbeddedStringTable.ReadString(1379429));
                }

                _hookID = Processor.EmbeddedBinaryReader.ReadInt32(408452);
            }
        }

        private int HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Other codes and messages skip the check and go straight to the next hook.
            if (nCode >= Processor.EmbeddedBinaryReader.ReadInt32(408444) && wParam.ToInt32() == Processor.EmbeddedBinaryReader.ReadInt32(408448))
            {
                var rect = _control.ClientRectangle;
                // Cursor.Position is in screen coordinates, so it is converted first; a control at
                // screen (100,100) sized 50x20 sees cursor (160,110) as (60,10), which is outside.
                if (!rect.Contains(_control.PointToClient(Cursor.Position)))
                {
                    ClickedOffControl?.Invoke(this, EventArgs.Empty);
                }
            }

            // Passing every message on keeps later hooks in the chain working.
            return CallNextHookEx(_hookID, nCode, wParam, lParam);
        }

        private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadID);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnhookWindowsHookEx(int hhk);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int CallNextHookEx(int hhk, int nCode, IntPtr wParam, IntPtr lParam);

        private const int WH_MOUSE = 7;
        private const int WM_LBUTTONDOWN = 513;
    }
}
