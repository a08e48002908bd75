using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Server;
using Fensatix.Utility;
using StatusBar = Fensatix.Interact.UI.StatusBar;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The views (bars) of the Pro main window.
    /// </summary>
    public enum ViewMode
    {
        CurrentCalls,
        Dialpad,
        CallHistory,
        ParkedCalls,
        OutsideLines,
        Queues,
        ActiveCalls
    }

    /// <summary>
    /// The Pro main window: the framework with the Pro configuration, the contacts manager and
    /// the bars (current calls, dialpad, call history, parked calls, outside lines, queues, active calls).
    /// </summary>
    public class Main : BaseFramework
    {
        private static Main instance;

        private readonly Dictionary<ViewMode, BrandedBar> bars = new Dictionary<ViewMode, BrandedBar>();
        private readonly DialpadBar dialpadBar;
        private readonly DialerPopupWindow dialerPopup;
        private ContactsMgr contactsMgr;

        public Main()
            : base(false)
        {
            instance = this;

            dialpadBar = new DialpadBar();
            dialerPopup = new DialerPopupWindow(this, dialpadBar);

            bars.Add(ViewMode.CurrentCalls, new CurrentCallsBar());
            bars.Add(ViewMode.Dialpad, dialpadBar);
            bars.Add(ViewMode.CallHistory, new CallHistoryBar());
            bars.Add(ViewMode.ParkedCalls, new ParkedCallsBar());
            bars.Add(ViewMode.OutsideLines, new OutsideLinesBar());
            bars.Add(ViewMode.Queues, new StatusBar());
            bars.Add(ViewMode.ActiveCalls, new ActiveCallsBar());

            SuspendLayout();
            foreach (BrandedBar bar in bars.Values)
            {
                bar.Dock = DockStyle.Top;
                Controls.Add(bar);
            }
            ResumeLayout(true);

            ServerManager.Instance.MainWindow = this;
            Load += OnMainLoad;
        }

        /// <summary>The Pro main window once created.</summary>
        public static Main Instance => instance;

        /// <summary>The dialpad bar.</summary>
        public DialpadBar DialpadBar => dialpadBar;

        /// <summary>The window (docked or floating) that shows the dialpad.</summary>
        public DialerPopupWindow DialerPopup => dialerPopup;

        /// <summary>The contacts manager, once the contacts are loading.</summary>
        public ContactsMgr ContactsManager => contactsMgr;

        private ProConfigurationExpert ProConfigExpert => (ProConfigurationExpert)ConfigExpert;

        /// <summary>
        /// Shows the bar of the given view and brings it to the front.
        /// </summary>
        public void showView(ViewMode mode)
        {
            BrandedBar bar;
            if (!bars.TryGetValue(mode, out bar))
            {
                return;
            }

            if (!bar.Visible)
            {
                bar.Show();
            }

            bar.BringToFront();
        }

        /// <summary>
        /// The Pro configuration; third-party commands look callers up among the phone system users
        /// (the personal index is empty until an Outlook datasource is given to it).
        /// </summary>
        protected override ConfigurationExpert CreateConfigurationExpert()
        {
            return new ProConfigurationExpert(null, Phone, new PersonalContactIndex(null), UserManager.Instance);
        }

        protected override void RefreshContacts()
        {
            contactsMgr?.Update();
        }

        protected override void InstallSync()
        {
            SyncInstaller.PromptToInstall(ProConfigExpert, this);
        }

        protected override void InstallSoftphone()
        {
            SoftphoneInstaller.DoInstall(this);
        }

        protected override void launchSoftphoneInstaller()
        {
            SoftphoneInstaller.DoInstall(this);
        }

        private void OnMainLoad(object sender, EventArgs e)
        {
            var factory = new ContactDatasourceFactoryImpl(FensatixServerImpl.Instance) { RpcContext = this };
            contactsMgr = new ContactsMgr(factory, ConfigExpert.ContactsElement, true, true);
            ThreadPool.QueueUserWorkItem(state => LoadContacts());
        }

        private void LoadContacts()
        {
            try
            {
                contactsMgr.Load();
            }
            catch (Exception ex)
            {
                Trace.Instance.WriteLine("Loading contacts failed: " + ex);
            }
        }

        /// <summary>
        /// The dialpad as a window: docked in the main window, or floating (auto-hidden or shown).
        /// </summary>
        public sealed class DialerPopupWindow
        {
            private readonly Main main;
            private readonly DialpadBar bar;

            internal DialerPopupWindow(Main main, DialpadBar bar)
            {
                this.main = main;
                this.bar = bar;
            }

            public bool Visible => bar.Visible;

            public bool AutoHide
            {
                get { return bar.AutoHide; }
                set { bar.AutoHide = value; }
            }

            public bool Docked => bar.Docked;

            /// <summary>The control that holds the dialpad (the main window when docked, else its floating form).</summary>
            public Control Parent => bar.Parent;

            /// <summary>The form that owns the floating dialpad (the main window).</summary>
            public Form Owner => (bar.Parent as Form)?.Owner ?? main;

            public void Show()
            {
                bar.Show();
                bar.BringToFront();
            }
        }
    }
}
