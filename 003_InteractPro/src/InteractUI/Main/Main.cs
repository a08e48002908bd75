using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Server;
using Fensatix.Interact.Validation;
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
        ActiveCalls,
        Messages
    }

    /// <summary>
    /// The Pro main window: the framework with the Pro configuration, the contacts manager and
    /// the bars (current calls, dialpad, call history, parked calls, outside lines, queues, active calls).
    /// </summary>
    public partial class Main : BaseFramework
    {
        private static Main instance;
        private const int ContactsHeight = 400;

        private readonly Dictionary<ViewMode, BrandedBar> bars = new Dictionary<ViewMode, BrandedBar>();
        private readonly FlowLayoutPanel barPanel = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            AutoScroll = true
        };
        private readonly DialpadBar dialpadBar;
        private readonly CurrentCallsBar currentCallsBar = new CurrentCallsBar();
        private readonly CallHistoryBar callHistoryBar = new CallHistoryBar();
        private readonly ParkedCallsBar parkedCallsBar = new ParkedCallsBar();
        private readonly OutsideLinesBar outsideLinesBar = new OutsideLinesBar();
        private readonly StatusBar queuesBar = new StatusBar();
        private readonly DialerPopupWindow dialerPopup;
        private ContactsMgr contactsMgr;
        private Singletons.KeyboardShortcutController keyboardShortcuts;
        private AlertForm alertForm;

        public Main()
            : base(false)
        {
            instance = this;

            dialpadBar = new DialpadBar();
            dialerPopup = new DialerPopupWindow(this, dialpadBar);

            bars.Add(ViewMode.CurrentCalls, currentCallsBar);
            bars.Add(ViewMode.Dialpad, dialpadBar);
            bars.Add(ViewMode.CallHistory, callHistoryBar);
            bars.Add(ViewMode.ParkedCalls, parkedCallsBar);
            bars.Add(ViewMode.OutsideLines, outsideLinesBar);
            bars.Add(ViewMode.Queues, queuesBar);
            bars.Add(ViewMode.ActiveCalls, new ActiveCallsBar());

            SuspendLayout();
            foreach (BrandedBar bar in bars.Values)
            {
                barPanel.Controls.Add(bar);
            }
            Controls.Add(barPanel);
            barPanel.BringToFront();
            barPanel.ClientSizeChanged += (sender, e) => FitBarsToWidth();
            ResumeLayout(true);

            ServerManager.Instance.MainWindow = this;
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
            (bar.Parent as ScrollableControl)?.ScrollControlIntoView(bar);
        }

        /// <summary>
        /// The tray's "View" item shows the queues bar.
        /// </summary>
        protected override void processMenuClick(CATSOperation operation)
        {
            if (operation == CATSOperation.View)
            {
                showView(ViewMode.Queues);
                return;
            }

            base.processMenuClick(operation);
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

        /// <summary>
        /// Shows the emergency alert the phone last sent.
        /// </summary>
        protected override void ShowAlertsForm()
        {
            alertForm?.ShowForm();
        }

        protected override void InstallSync()
        {
            SyncInstaller.PromptToInstall(ProConfigExpert, this);
        }

        /// <summary>
        /// Asks which Sync the user wants (Lync or Outlook), keeps the choice and installs it; the callback runs after the install.
        /// </summary>
        public void PromptToInstallSync(Form form, Action callback)
        {
            ProConfigExpert.PromptToInstallSync(form, callback);
        }

        protected override void InstallSoftphone()
        {
            SoftphoneInstaller.DoInstall(this);
        }

        protected override void launchSoftphoneInstaller()
        {
            SoftphoneInstaller.DoInstall(this);
        }

        /// <summary>
        /// The bars fill the width of the window, one under the other; the column scrolls.
        /// </summary>
        private void FitBarsToWidth()
        {
            int width = barPanel.ClientSize.Width;
            if (barPanel.VerticalScroll.Visible && width == barPanel.Width)
            {
                // (Mono) the column's scroll bar lies inside its client area: the bars leave it room
                width -= SystemInformation.VerticalScrollBarWidth;
            }
            foreach (Control bar in barPanel.Controls)
            {
                bar.Width = width - bar.Margin.Horizontal;
            }
        }

        private List<Fensatix.Interact.Phone.Appearance> Appearances(Fensatix.Interact.Phone.AppearanceType type)
        {
            return Phone.Configuration?.GetAppearancesOfType(type) ?? new List<Fensatix.Interact.Phone.Appearance>();
        }

        private List<Fensatix.Interact.Phone.RingAppearance> RingAppearances(Fensatix.Interact.Phone.AppearanceType type)
        {
            return Appearances(type).OfType<Fensatix.Interact.Phone.RingAppearance>().ToList();
        }

        /// <summary>
        /// The bars get the phone, the lines and the contacts of this logon.
        /// </summary>
        protected override void OnPhoneConnected()
        {
            if (Phone == null || contactsMgr != null)
            {
                return;
            }

            // the phone system's users, whose states their contacts show
            UserManager.Instance.InitializeUsers();
            var factory = new ContactDatasourceFactoryImpl(FensatixServerImpl.Instance) { RpcContext = this };
            contactsMgr = new ContactsMgr(factory, ConfigExpert.ContactsElement, true, true);
            contactsMgr.NotificationConfig = ConfigExpert.NotificationElement;
            Phone.ContactInfoSource = contactsMgr;
            // the options window, made before the contacts, lists their source accounts and imports and exports them
            var pending = new Stack<Control>(ConfigForm == null ? new Control[0] : new Control[] { ConfigForm });
            while (pending.Count > 0)
            {
                Control control = pending.Pop();
                var contactSettings = control as ProContactSettings;
                if (contactSettings != null)
                {
                    contactSettings.SourceAccountProvider = contactsMgr.SourceAccountProvider;
                    contactSettings.ImporterExporter = contactsMgr;
                    contactSettings.UseContacts2 = contactsMgr.AllowServerContacts;
                }
                foreach (Control child in control.Controls)
                {
                    pending.Push(child);
                }
            }

            dialpadBar.Phone = Phone;
            currentCallsBar.Phone = Phone;
            currentCallsBar.ContactsMgr = contactsMgr;
            Phone.NewCall += currentCallsBar.NewCall;
            foreach (Fensatix.Interact.Phone.Call call in Phone.Calls.Values.ToList())
            {
                // calls that came while the phone connected, before the bar listened
                currentCallsBar.NewCall(Phone, call);
            }
            callHistoryBar.Phone = Phone;
            Phone.CallHistoryAdd += callHistoryBar.CallHistoryAdd;
            Phone.CallHistoryUpdate += callHistoryBar.CallHistoryUpdate;
            Phone.CallHistoryDeleted += callHistoryBar.CallHistoryDelete;
            Phone.CallHistoryCleared += callHistoryBar.CallHistoryClear;
            contactsMgr.ContactsUpdated += (sender, e) => callHistoryBar.UpdateContacts();   // the look-up runs off the UI thread
            Phone.requestCallHistory();
            parkedCallsBar.Phone = Phone;
            parkedCallsBar.ContactsMgr = contactsMgr;
            outsideLinesBar.Phone = Phone;
            outsideLinesBar.DialpadBar = dialpadBar;
            outsideLinesBar.SetLines(
                Appearances(Fensatix.Interact.Phone.AppearanceType.Line),
                FensatixServerImpl.Instance.Config.GetObjects(ServerConfigEnums.OutsideLines)?.OfType<OutsideLineData>().ToList()
                    ?? new List<OutsideLineData>());
            var queueManager = QueueManager.Instance;
            queueManager.Phone = Phone;
            queueManager.CurrentUser = FensatixServerImpl.Instance.CurrentUser;
            queueManager.Initialize(RingAppearances(Fensatix.Interact.Phone.AppearanceType.Queue),
                RingAppearances(Fensatix.Interact.Phone.AppearanceType.Acd));
            queuesBar.Phone = Phone;
            queuesBar.Initialize();
            queuesBar.LaunchView = () => showView(ViewMode.Queues);
            queuesBar.VisibleChanged += (sender, e) => queueManager.SetStatusBarVisible(queuesBar.Visible);
            Phone.QueueStatusUpdate += queueManager.QueuePfkUpdate;
            if (queueManager.VisibleQueues.Count > 0)
            {
                showView(ViewMode.Queues);
            }

            alertForm = new AlertForm(Phone.AlertControl, this);
            var messagesBar = new MessagesBar(LoginInfo) { Phone = Phone };
            bars.Add(ViewMode.Messages, messagesBar);
            barPanel.Controls.Add(messagesBar);
            barPanel.Controls.Add(new ConferenceBar(ProConfigExpert) { Phone = Phone });

            // the contacts, under the bars (undocked: the column's scroll range reaches only its undocked parts)
            var contactsDisplay = new ContactsDisplayMgr(new ContactDisplaySettingsElement()) { Dock = DockStyle.None, Height = ContactsHeight };
            contactsDisplay.ContactMgr = contactsMgr;
            contactsDisplay.Phone = Phone;
            contactsDisplay.KeyboardAndMouseConfigurationElement = ProConfigExpert.KeyboardAndMouseElement;
            callHistoryBar.KeyboardAndMouseConfigurationElement = ProConfigExpert.KeyboardAndMouseElement;   // its drop targets read the keys too
            contactsDisplay.DroppedOnDropTarget += OnCallDroppedOnContact;
            callHistoryBar.AddContactFromCallHistory += (sender, call) => BeginInvoke(new Action(() => contactsDisplay.NewContact(call.Number)));
            barPanel.Controls.Add(contactsDisplay);
            FitBarsToWidth();
            contactsDisplay.SetupComplete();
            messagesBar.Initialize(this, contactsMgr);

            // third-party rules run on each new call; the keyboard shortcuts drive this phone
            Phone.NewCall += ConfigExpert.NewCall;
            keyboardShortcuts = new Singletons.KeyboardShortcutController(ProConfigExpert.KeyboardAndMouseElement, Phone);
            keyboardShortcuts.InstallHooks();
            Phone.IsRecordAll = ProConfigExpert.RecordingElement.RecordAll;
            ProConfigExpert.RecordingElement.ChangesApplied += (sender, e) => Phone.IsRecordAll = ProConfigExpert.RecordingElement.RecordAll;

            ThreadPool.QueueUserWorkItem(state => LoadContacts());
            StartPresenceSync();

            // the BLF status of queues, agents, park orbits and lines, forwarded over the phone's connection
            var blfMonitor = new Fensatix.Interact.BLF.BlfStatusMonitor(Phone.CreateBlfOverPcpConnection());
            blfMonitor.QueueStatusUpdate += queueManager.QueueBLFUpdate;
            blfMonitor.AgentStatusUpdate += queueManager.AgentBlfUpdate;
            blfMonitor.ParkStatusUpdate += Phone.monitorParkUpdate;
            blfMonitor.ParkStatusUpdate += (sender, e) => parkedCallsBar.ParkUpdate(e);
            blfMonitor.ParkStatusUpdate += (sender, e) => currentCallsBar.ParkUpdate(e);
            Phone.ParkReminderUpdate += (sender, e) => currentCallsBar.OnParkReminderUpdate(e);
            blfMonitor.LineStatusUpdate += Program.LineStateData.StatusUpdate;
            blfMonitor.LineStatusUpdate += (sender, e) => UserManager.Instance.HandsetStatusUpdates(sender,
                new BLFStatusEventArgs(e.Nodes.OfType<HandsetStatusNode>().Cast<StatusNode>().ToList(), e.PacketType));
            FormClosed += (sender, e) => blfMonitor.Stop();
            blfMonitor.Start(Phone.Connection.IPAddress, Phone.Connection.Port, (int)Phone.HandsetId);
        }

        /// <summary>
        /// A call was dropped on a contact: a call set up for a transfer goes there so, any other is transferred there straight away;
        /// a drop on one of the contact's feature targets (or with its key held) runs that feature.
        /// </summary>
        private void OnCallDroppedOnContact(object sender, ContactsDisplayMgr.ContactDragDropEventArgs e)
        {
            string number = e.Proxy?.DefaultNumber?.PhoneNumber;
            if (e.Call != null && !string.IsNullOrEmpty(number) && e.CallCommand == Fensatix.Interact.Phone.CallCmdIndex.CallCmdConferenceSwitch)
            {
                ConferenceWithContact(e.Call, number);
                return;
            }
            if (e.Call == null || string.IsNullOrEmpty(number))
            {
                return;
            }
            switch (e.CallCommand)
            {
                case Fensatix.Interact.Phone.CallCmdIndex.CallCmdRecord:    // the call is recorded, as by its entry's Record
                    e.Call.SendCommand(Fensatix.Interact.Phone.CallCmdIndex.RecordCmdIndex);
                    return;
                case Fensatix.Interact.Phone.CallCmdIndex.CallCmdMonitor:   // the contact's line is listened to, or spoken to, as from the call log
                    Phone.Supervise(number, false, Fensatix.Interact.Phone.SuperviseMode.Monitor);
                    return;
                case Fensatix.Interact.Phone.CallCmdIndex.CallCmdWhisper:
                    Phone.Supervise(number, false, Fensatix.Interact.Phone.SuperviseMode.Whisper);
                    return;
                case Fensatix.Interact.Phone.CallCmdIndex.CallCmdRetrieve:  // the call is parked, as by its entry's Park, for the contact to retrieve
                    Phone.Park(e.Call);
                    return;
                case Fensatix.Interact.Phone.CallCmdIndex.CallCmdSwap:      // the call waits on hold while the contact is called, to swap between them
                    Phone.Hold(e.Call, false);
                    Phone.Dial(number);
                    return;
                case Fensatix.Interact.Phone.CallCmdIndex.CallCmdUnassigned:
                    break;
                default:
                    return;
            }
            if (!e.Call.InOperation)
            {
                e.Call.setOperation(Fensatix.Interact.Phone.CallCmdIndex.BlindTransferCmdIndex);
            }
            Phone.Dial(number);
        }

        /// <summary>
        /// The call that is active is held and the contact called; once the contact answers, the call dropped and the contact join in a conference.
        /// Only the call placed to the contact joins; with no line free, or when that call ends unanswered, nothing waits.
        /// </summary>
        private void ConferenceWithContact(Fensatix.Interact.Phone.Call call, string number)
        {
            if (!Phone.CanPlaceCall)
                return;
            Fensatix.Interact.Phone.NewCallHandler dialled = null;
            dialled = (sender, consult) =>
            {
                if (consult == call || !consult.Outbound)
                    return;
                Phone.NewCall -= dialled;
                Fensatix.Interact.Phone.CallUpdateHandler answered = null;
                answered = (s, c) =>
                {
                    if (!c.IsActive && !c.Ended)
                        return;
                    c.OnCallUpdate -= answered;
                    if (c.IsActive)
                        Phone.ConferenceCalls(c, call);
                };
                consult.OnCallUpdate += answered;
                answered(this, consult);
            };
            Phone.NewCall += dialled;
            Fensatix.Interact.Phone.Call active = Phone.Calls.Values.FirstOrDefault(c => c.IsActive);
            if (active != null)
                Phone.Hold(active, false);
            Phone.Dial(number);
        }

        private void LoadContacts()
        {
            try
            {
                contactsMgr.Load();
                // Outlook is there with contacts and the user has not chosen yet: asked whether they are shown
                if (contactsMgr.NeedOutlookDecision && System.Diagnostics.Process.GetProcessesByName("OUTLOOK").Length > 0
                    && OutlookHasContacts())
                {
                    DialogResult answer = UI.Invoke.InvokeExtensions.InvokeIfRequired(this, () => new MessageForm().ShowDialog(MessageForm.DisplayType.YesNo,
                        new StatusState(State.Prompt_PromptOutlookUserImportChoice), this));
                    if (answer == DialogResult.Yes || answer == DialogResult.No)
                    {
                        contactsMgr.SourceAccountProvider.ShouldSyncFromOutlook = answer == DialogResult.Yes;
                    }
                }
                // a saved Yes: Outlook is read from the start, as after the answer
                else if (contactsMgr.SourceAccountProvider.ShouldSyncFromOutlook == true)
                {
                    contactsMgr.StartLoadFromOutlook();
                }
            }
            catch (Exception ex)
            {
                Trace.Instance.WriteLine("Loading contacts failed: " + ex);
            }
        }

        private static bool OutlookHasContacts()
        {
            var outlook = Fensatix.Interact.Data.Outlook.OutlookContactDatasourceImpl.Instance;
            outlook.Refresh();
            return outlook.PersonalContacts.Any();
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
