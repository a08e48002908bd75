using System;
using System.Diagnostics;
using System.Drawing;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Text sizes and colours of the sync option sections, and the watch on the Lync client they depend on.
    /// </summary>
    public static class Rules
    {
        public const float OptionLabelTextSize = 9f;
        public const float NormalParagraphTextSize = 9.75f;

        public static Color OptionLabelTextColor => Constants.DescriptionTextColor;
        public static Color OptionAreaBackColor => ThemeSupport.ContentBackground;
        public static Color HeavyTextBrush => Constants.MemberTextColor;
        public static Color LightPanelColor => Constants.ComboBoxBackgroundColor;

        public static readonly ObservedClientManager ObservedClientManager = new ObservedClientManager();
    }

    /// <summary>
    /// Index of the first custom presence state Lync defines (its custom states are numbered from 1).
    /// </summary>
    public enum LyncIndex
    {
        FIRST_INDEX = 1
    }

    /// <summary>
    /// Watches whether the Lync client runs. While anyone listens, the process list is checked every few seconds
    /// on the user-interface thread; ClientStarted is raised when Lync starts, ClientStopped when it ends.
    /// </summary>
    public class ObservedClientManager
    {
        private const string LyncProcessName = "lync";
        private const int CheckIntervalMilliseconds = 5000;

        private System.Windows.Forms.Timer checkTimer;
        private EventHandler clientStarted;
        private EventHandler clientStopped;
        private bool wasRunning;

        public event EventHandler ClientStarted
        {
            add { clientStarted += value; UpdateWatch(); }
            remove { clientStarted -= value; UpdateWatch(); }
        }

        public event EventHandler ClientStopped
        {
            add { clientStopped += value; UpdateWatch(); }
            remove { clientStopped -= value; UpdateWatch(); }
        }

        public bool IsClientRunning
        {
            get
            {
                try
                {
                    return Process.GetProcessesByName(LyncProcessName).Length > 0;
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceError(e);
                    return false;
                }
            }
        }

        private void UpdateWatch()
        {
            bool listened = clientStarted != null || clientStopped != null;
            if (listened && checkTimer == null)
            {
                wasRunning = IsClientRunning;
                checkTimer = new System.Windows.Forms.Timer { Interval = CheckIntervalMilliseconds };
                checkTimer.Tick += CheckTimer_Tick;
                checkTimer.Start();
            }
            else if (!listened && checkTimer != null)
            {
                checkTimer.Stop();
                checkTimer.Dispose();
                checkTimer = null;
            }
        }

        private void CheckTimer_Tick(object sender, EventArgs e)
        {
            bool running = IsClientRunning;
            if (running == wasRunning)
            {
                return;
            }
            wasRunning = running;
            EventHandler handler = running ? clientStarted : clientStopped;
            handler?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The Lync client as the click-to-dial options see it: whether it runs, and a notification when that changes.
    /// </summary>
    public static class FensatixInterop
    {
        public static bool IsLyncRunning()
        {
            return Rules.ObservedClientManager.IsClientRunning;
        }

        /// <summary>Raised when Lync starts or ends</summary>
        public static event EventHandler LyncRemoved
        {
            add
            {
                Rules.ObservedClientManager.ClientStarted += value;
                Rules.ObservedClientManager.ClientStopped += value;
            }
            remove
            {
                Rules.ObservedClientManager.ClientStarted -= value;
                Rules.ObservedClientManager.ClientStopped -= value;
            }
        }
    }
}
