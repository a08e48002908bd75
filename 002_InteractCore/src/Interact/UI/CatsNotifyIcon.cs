/*
 * Drives a system-tray icon: it builds the tray context menu, picks and animates the tray image
 * from the busy, transferring and recording states, keeps the tooltip in step with those states,
 * and shows balloon tips. Menu items are created once and kept in a dictionary keyed by operation,
 * so subscribers to MenuClick and the callers that relabel or hide items all reach the same
 * MenuItem objects. The state setters all go through SetNotifyIcon, where busy overrides
 * recording, and recording overrides transferring. Balloon handlers attach and detach themselves
 * in a chain so that each balloon's click and close handling lasts only for that balloon.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI;
using Fensatix.Utility;
using App;

namespace Fensatix.Interact.UI
{
    public partial class CatsNotifyIcon
    {
        #region fields

        /// <summary>
        /// Passed to every ShowBalloonTip call in this class.
        /// </summary>
        private const Int32 BALLOON_TIMEOUT_MS = 330;

        /// <summary>
        /// Owned by this instance: Dispose disposes it and clears the field.
        /// </summary>
        private NotifyIcon notifyIcon;
        private CATSNotifyTypes notifyType;
        /// <summary>
        /// Filled once by setMenuOptions; each item's Tag holds the same CATSOperation as its key.
        /// </summary>
        private Dictionary<CATSOperation, MenuItem> menuOptions;
        private Timer timer;
        private Icon normalIcon = null;
        /// <summary>
        /// Flag read and flipped by timer_Tick; SetNotifyTimerState(true) sets it.
        /// </summary>
        private bool show = false;
        /// <summary>
        /// These three flags are derived: busy and transferring from their reason strings being
        /// non-empty, recording from the Recording setter.
        /// </summary>
        private bool busy;
        private bool transferring;
        private bool recording;
        private Icon[] recordingIcons;
        private Icon[] busyIcons;
        private string transferringReason;
        private string busyReason;
        private NotificationConfigurationElement config;
        /// <summary>
        /// True while the cursor is treated as still over the tray icon; set on mouse move and
        /// cleared by mouseTimer once the cursor leaves the icon bounds.
        /// </summary>
        private bool msgToClose;
        private Timer mouseTimer;
        /// <summary>
        /// System.Timers timers raise Elapsed on a thread-pool thread, so the animation updates the
        /// icon from there, not from the UI thread.
        /// </summary>
        private System.Timers.Timer recordingAnimTimer;
        private System.Timers.Timer busyAnimTimer;
        /// <summary>
        /// Frame counters that only grow; the icon getters reduce them modulo the frame count.
        /// </summary>
        private int busyIconIndex;
        private int recordIconIndex;
        private bool prefsSorted;

        /// <summary>
        /// Backing fields for the private active-call properties, updated by ActivityUpdate and
        /// ActiveCallVisibilityChanged.
        /// </summary>
        bool _activeCallInProgress;
        bool _activeCreated;
        bool _addActiveCall;
        /// <summary>
        /// Guards adding and removing MenuClick handlers across all menu items.
        /// </summary>
        readonly Object m_ActivityMenuLock = new Object();
        #endregion

        #region methods

        public CatsNotifyIcon(NotifyIcon notify)
        {
            notifyIcon = notify;
            setMenuOptions();
            FixMenu();
            setMenuIcons();
            SetTooltip();

            // Created but not started here; SetNotifyTimerState only stops it.
            timer = new Timer();
            timer.Interval = 3000;
            timer.Tick += new EventHandler(timer_Tick);

            notifyIcon.MouseUp += new MouseEventHandler(notifyIcon_MouseUp);
            notifyIcon.MouseMove += new MouseEventHandler(notifyIcon_MouseMove);

            // One recording frame every 132 ms and one busy frame every 264 ms.
            recordingAnimTimer = new System.Timers.Timer(132);
            recordingAnimTimer.Elapsed += new System.Timers.ElapsedEventHandler(recordingAnimTimer_Elapsed);
            busyAnimTimer = new System.Timers.Timer(264);
            busyAnimTimer.Elapsed += new System.Timers.ElapsedEventHandler(busyAnimTimer_Elapsed);
        }

        /// <summary>
        /// A handler attached here goes on every item in menuOptions, not on separators. The sender
        /// is the clicked MenuItem, whose Tag tells the handler which operation was picked.
        /// </summary>
        public event System.EventHandler MenuClick
        {
            add
            {
                lock (m_ActivityMenuLock)
                {
                    foreach (var op in menuOptions.Values)
                        op.Click += value;
                }
            }
            remove
            {
                lock (m_ActivityMenuLock)
                {
                    foreach (var op in menuOptions.Values)
                        op.Click -= value;
                }
            }
        }

        public event EventHandler ShowApplication;

        private CATSNotifyTypes NotifyType
        {
            get { return this.notifyType; }
            set { this.notifyType = value; }
        }

        private ContextMenu ContextMenu
        {
            get { return notifyIcon.ContextMenu; }
            set { notifyIcon.ContextMenu = value; }
        }

        private Icon NormalIcon
        {
            get { return normalIcon; }
            set { normalIcon = value; }
        }

        private Icon[] RecordingIcons
        {
            get { return recordingIcons; }
            set { recordingIcons = value; }
        }

        /// <summary>
        /// With seven frames, an index of 13 gives 13 % 7 = 6, which is the last frame, the plain
        /// tray icon.
        /// </summary>
        private Icon NotifyRecordingIcon
        {
            get { return RecordingIcons[this.recordIconIndex % RecordingIcons.Length]; }
        }

        private Icon SyncIcon
        {
            get { return UIResource.ic_contacts_sync_interact; }
        }

        private Icon TransferIcon
        {
            get
            {
                // Shows the sync icon only while a transfer reason is set.
                return transferring ? SyncIcon : NormalIcon;
            }
        }

        private Icon BusyIcon
        {
            // With nine busy frames, an index of 20 gives frame 20 % 9 = 2.
            get { return BusyIcons[busyIconIndex % BusyIcons.Length]; }
        }

        /// <summary>
        /// Returns the icon displayed by the notification icon when the user is not busy.
        /// </summary>
        private Icon CurrentIcon
        {
            // The recording animation outranks the transfer icon; busy is checked before this in
            // SetNotifyIcon.
            get { return Recording ? NotifyRecordingIcon : TransferIcon; }
        }

        private Icon[] BusyIcons
        {
            get { return busyIcons; }
            set { busyIcons = value; }
        }

        /// <summary>
        /// Indicates whether the recording animation should be displayed
        /// </summary>
        public bool Recording
        {
            private get { return recording; }
            // The timer is stopped before the icon is reset and started only after it is set, so a
            // pending tick can't put a recording frame back once recording is off.
            set
            {
                recording = value;

                if (!recording)
                {
                    recordingAnimTimer.Stop();
                }

                SetNotifyIcon();

                if (recording)
                {
                    recordingAnimTimer.Start();
                }
            }
        }

        private void SetNotifyIcon()
        {
            try
            {
                // Any exception from choosing or assigning the icon is swallowed, and the previous
                // icon stays.
                notifyIcon.Icon = (busy ? BusyIcon : CurrentIcon);
            }
            catch (Exception) { }
        }

        public string TransferringReason
        {
            private get { return transferringReason; }
            set
            {
                // An unchanged value returns early. Null and empty count as different values here,
                // but both leave transferring false.
                if (transferringReason == value)
                    return;

                transferringReason = value;

                // Set the state based on whether the reason is set or not
                transferring = string.IsNullOrEmpty(value) ? false : true;

                // The tooltip must be refreshed too, because Title shows the transfer reason while
                // transferring.
                SetNotifyIcon();
                SetTooltip();
            }
        }

        public string BusyReason
        {
            private get { return busyReason; }
            set
            {
                // Same pattern as TransferringReason, plus the busy animation. The timer stops
                // before the icon reset and starts after it.
                if (busyReason == value)
                    return;

                busyReason = value;

                // Set the state based on whether the reason is set or not
                busy = string.IsNullOrEmpty(value) ? false : true;
                if (!busy)
                {
                    busyAnimTimer.Stop();
                }

                SetNotifyIcon();
                if (busy)
                {
                    busyAnimTimer.Start();
                }

                SetTooltip();
            }
        }

        /// <summary>
        /// Indicates the visibility of the notification area icon
        /// </summary>
        public bool Visible
        {
            get { return notifyIcon.Visible; }
            set { notifyIcon.Visible = value; }
        }

        /// <summary>
        /// Sets the visibility of the 'Show' menu item
        /// </summary>
        public bool ViewVisible
        {
            set
            {
                // Changes only visibility; the item stays disabled unless other code enables it.
                menuOptions[CATSOperation.Show].Visible = value;
            }
        }

        private bool ActiveCallInProgress
        {
            get { return _activeCallInProgress; }
            set { _activeCallInProgress = value; }
        }

        private bool ActiveCallVisible
        {
            get { return _activeCreated; }
            set { _activeCreated = value; }
        }

        private bool ShouldShowActiveCallsMenuItem
        {
            get { return _addActiveCall; }
            set { _addActiveCall = value; }
        }

        private string Tooltip
        {
            // Never null in practice: busy implies a non-empty busyReason, and Title falls back to
            // the application name.
            get { return busy ? busyReason : Title; }
        }

        private string Title
        {
            get { return transferring ? transferringReason : UIStrings.Application_Name; }
        }

        public NotificationConfigurationElement Config
        {
            private get { return config; }
            set { config = value; }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Runs on a thread-pool thread; advancing the index and reassigning the icon shows the
        /// next frame.
        /// </summary>
        private void busyAnimTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            busyIconIndex += 1;
            SetNotifyIcon();
        }

        private void recordingAnimTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            recordIconIndex += 1;
            SetNotifyIcon();
        }

        /// <summary>
        /// Only the first move starts a watcher; later moves do nothing until mouseTimer_Tick
        /// clears msgToClose.
        /// </summary>
        private void notifyIcon_MouseMove(object sender, MouseEventArgs e)
        {
            // Are we already waiting for the cursor to leave the icon area?
            if (!msgToClose)
            {

                msgToClose = true;

                mouseTimer = new System.Windows.Forms.Timer();
                mouseTimer.Interval = 1000;
                mouseTimer.Tick += new EventHandler(mouseTimer_Tick);
                mouseTimer.Start();
            }
        }
        /// <summary>
        /// Polls once a second. While the cursor is inside the icon bounds the timer keeps running;
        /// once it leaves, the timer is disposed and the next mouse move creates a new one.
        /// </summary>
        private void mouseTimer_Tick(object sender, EventArgs e)
        {
            Rectangle rect = NotifyIconHelper.GetIconBounds(notifyIcon);

            // Is the mouse still in the icon area?
            if (rect.Contains(Cursor.Position))
                return;

            mouseTimer.Dispose();
            msgToClose = false;
        }

        #endregion

        #region private methods

        private void SetTooltip()
        {
            string tooltip = this.Tooltip;

            // Keeps the tray text within 63 characters. A 63-character tooltip is kept whole, and
            // a 70-character one becomes its first 62 characters.
            notifyIcon.Text = tooltip.Length <= 63 ? tooltip : tooltip.Substring(0, 62);

        }
        #endregion
 
        /// <summary>
        /// After this, notifyIcon is null, so members that use it must not be called again.
        /// </summary>
        public void Dispose()
        {
            timer?.Dispose();
            recordingAnimTimer?.Dispose();
            busyAnimTimer?.Dispose();
            notifyIcon?.Dispose();
            this.notifyIcon = null;
        }

        public void SetAppHidden(bool hidden)
        {
            // Shows the balloon only when the app is being hidden and a configuration is set that
            // allows the still-running message.
            if (!hidden || Config == null || !Config.DisplayStillRunningMessage)
            {
                return;
            }
            notifyIcon.BalloonTipText = UIStrings.Notify_InteractStillRunning;
            notifyIcon.BalloonTipTitle = UIStrings.Notify_InteractStillRunningTitle;
            notifyIcon.BalloonTipShown += MsgBox;
            notifyIcon.ShowBalloonTip(BALLOON_TIMEOUT_MS);
        }
        /// <summary>
        /// Attached when the balloon is shown. It detaches itself, then wires click and close
        /// handling for this one balloon.
        /// </summary>
        private void MsgBox(object sender, EventArgs e)
        {
            notifyIcon.BalloonTipShown -= MsgBox;
            notifyIcon.BalloonTipClicked += OptionsToggle;
            notifyIcon.BalloonTipClosed += MsgClosed;
        }
        private void MsgClosed(object sender, EventArgs e)
        {
            notifyIcon.BalloonTipClicked -= OptionsToggle;
            notifyIcon.BalloonTipClosed -= MsgClosed;
        }
        /// <summary>
        /// A click on the balloon turns the still-running message off for good and saves the
        /// setting, unless the cursor is still counted as over the tray icon. The close handler
        /// stays attached until the balloon closes.
        /// </summary>
        private void OptionsToggle(object sender, EventArgs e)
        {
            notifyIcon.BalloonTipClicked -= OptionsToggle;

            Trace.Instance.TraceVerbose(string.Format("msgToClose {0}", msgToClose));

            if (msgToClose) return;

            Config.DisplayStillRunningMessage = false;
            Config.SaveChanges();
        }
        public void setLoggedOnUser(string user)
        {
            // The caption becomes the base logout text, then the user name, then a single quote.
            menuOptions[CATSOperation.Logout].Text = UIStrings.Context_Logout + user + "'";
        }
        /// <summary>
        /// Stores the active-call flag from the event and refreshes the view through UpdateView.
        /// </summary>
        public void ActivityUpdate(object sender, ActiveCallEventArgs e)
        {
            ActiveCallInProgress = e.ActiveCall;
            UpdateView();
        }
        public void ActiveCallVisibilityChanged(object sender, EventArgs e)
        {
            // The sender must be a Control; its Visible value is copied before the view refresh.
            ActiveCallVisible = ((Control)sender).Visible;
            UpdateView();
        }

        /// <summary>
        /// Builds one item per operation. A duplicate key would make Dictionary.Add throw.
        /// </summary>
        private void setMenuOptions()
        {
            MenuItem item = null;

            menuOptions = new Dictionary<CATSOperation, MenuItem>();

            item = new MenuItem(UIStrings.Context_Setup);
            item.Tag = CATSOperation.Setup;
            menuOptions.Add(CATSOperation.Setup, item);

            item = new MenuItem(UIStrings.Context_Show);
            item.Tag = CATSOperation.Show;
            // Show and Hide start disabled.
            item.Enabled = false;
            menuOptions.Add(CATSOperation.Show, item);

            item = new MenuItem(UIStrings.Context_Hide);
            item.Tag = CATSOperation.Hide;
            item.Enabled = false;
            menuOptions.Add(CATSOperation.Hide, item);

            item = new MenuItem(UIStrings.Context_Options);
            item.Tag = CATSOperation.Options;
            menuOptions.Add(CATSOperation.Options, item);

            item = new MenuItem(UIStrings.Context_Alerts);
            item.Tag = CATSOperation.Alerts;
            menuOptions.Add(CATSOperation.Alerts, item);

            item = new MenuItem(UIStrings.Context_ChangePassword);
            item.Tag = CATSOperation.ChangePassword;
            menuOptions.Add(CATSOperation.ChangePassword, item);

            item = new MenuItem(UIStrings.Context_ChangePin);
            item.Tag = CATSOperation.ChangePin;
            menuOptions.Add(CATSOperation.ChangePin, item);

            item = new MenuItem(UIStrings.Context_Reset);
            item.Tag = CATSOperation.Reset;
            menuOptions.Add(CATSOperation.Reset, item);

            item = new MenuItem(UIStrings.Context_Logout);
            item.Tag = CATSOperation.Logout;
            menuOptions.Add(CATSOperation.Logout, item);

            item = new MenuItem(UIStrings.Context_Advertising);
            item.Tag = CATSOperation.AdServerConfiguration;
            menuOptions.Add(CATSOperation.AdServerConfiguration, item);

            item = new MenuItem(UIStrings.Context_Update);
            item.Tag = CATSOperation.UpdateVersion;
            menuOptions.Add(CATSOperation.UpdateVersion, item);

            item = new MenuItem(UIStrings.Context_About);
            item.Tag = CATSOperation.About;
            menuOptions.Add(CATSOperation.About, item);

            item = new MenuItem(UIStrings.Framework_View);
            item.Tag = CATSOperation.View;
            menuOptions.Add(CATSOperation.View, item);

            item = new MenuItem(UIStrings.Framework_InstallSync);
            item.Tag = CATSOperation.InstallSync;
            menuOptions.Add(CATSOperation.InstallSync, item);

            item = new MenuItem(UIStrings.Framework_InstallSoftphone);
            item.Tag = CATSOperation.InstallSoftphone;
            menuOptions.Add(CATSOperation.InstallSoftphone, item);

            item = new MenuItem(UIStrings.Context_Exit);
            item.Tag = CATSOperation.Exit;
            menuOptions.Add(CATSOperation.Exit, item);

            item = new MenuItem(UIStrings.Context_Open);
            item.Tag = CATSOperation.Open;
            // Marks Open as the menu's default item.
            item.DefaultItem = true;
            menuOptions.Add(CATSOperation.Open, item);
        }


        private void FixMenu()
        {
            // Sets the display order; each "-" item is a separator. The separators are not in
            // menuOptions, so MenuClick handlers never reach them.
            MenuItem[] menus = new MenuItem[]{    menuOptions[CATSOperation.Setup],
                                                  menuOptions[CATSOperation.Options],
                                                  menuOptions[CATSOperation.ChangePassword],
                                                  menuOptions[CATSOperation.Logout],
                                                  new MenuItem("-"),
                                                  menuOptions[CATSOperation.AdServerConfiguration],
                                                  menuOptions[CATSOperation.Alerts],
                                                  menuOptions[CATSOperation.ChangePin],
                                                  menuOptions[CATSOperation.Reset],
                                                  menuOptions[CATSOperation.View],
                                                  menuOptions[CATSOperation.InstallSync],
                                                  menuOptions[CATSOperation.InstallSoftphone],
                                                  new MenuItem("-"),
                                                  menuOptions[CATSOperation.UpdateVersion],
                                                  menuOptions[CATSOperation.About],
                                                  menuOptions[CATSOperation.Open],
                                                  new MenuItem("-"),
                                                  menuOptions[CATSOperation.Show],
                                                  menuOptions[CATSOperation.Hide],
                                                  menuOptions[CATSOperation.Exit]
                                             };
            ContextMenu = new ContextMenu(menus);
        }


        private void setMenuIcons()
        {
            NormalIcon = UIResource.Interact_Tray;

            // Six recording frames and then one tray frame. At 132 ms per frame the recording
            // image shows for 792 ms and the plain icon for 132 ms in each 924 ms cycle, so the
            // icon blinks.
            RecordingIcons = new System.Drawing.Icon[]
            {
                UIResource.Interact_Recording, 
                UIResource.Interact_Recording, 
                UIResource.Interact_Recording, 
                UIResource.Interact_Recording, 
                UIResource.Interact_Recording, 
                UIResource.Interact_Recording, 
                UIResource.Interact_Tray
            };

            // Nine frames at 264 ms each make a busy cycle of 2376 ms.
            BusyIcons = new System.Drawing.Icon[]
            {
                UIResource.Interact_Busy01,
                UIResource.Interact_Busy02,
                UIResource.Interact_Busy03,
                UIResource.Interact_Busy04,
                UIResource.Interact_Busy05,
                UIResource.Interact_Busy06,
                UIResource.Interact_Busy07,
                UIResource.Interact_Busy08,
                UIResource.Interact_Busy09
            };
        }

        private void notifyIcon_MouseUp(object sender, MouseEventArgs e)
        {
            // Only handle left click events here 
            if (e.Button != MouseButtons.Left)
                return;

            // Ignore the left click during startup
            if (NotifyType == CATSNotifyTypes.Startup)
                return;

            // Calls NotifyIcon's non-public ShowContextMenu, so a left click opens the same menu
            // as a right click.
            MethodInfo mi = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
            if (mi != null)
            {
                object o = mi.Invoke(notifyIcon, null);
                return;
            }

            // Mono's NotifyIcon has no ShowContextMenu: open the menu at the pointer over the icon's own window
            Control iconWindow = typeof(NotifyIcon).GetField("window", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(notifyIcon) as Control;
            if (iconWindow != null && ContextMenu != null)
            {
                ContextMenu.Show(iconWindow, iconWindow.PointToClient(Cursor.Position));
            }
        }

        /// <summary>
        /// Every listed type sets the show flag, and Update also swaps in the Interact icon.
        /// SetMenuState then adjusts the menu, and setting Recording to false stops the recording
        /// animation and reassigns the icon from the busy and current state. NotifyType is stored
        /// last, so SetMenuState still sees the previous type, and left clicks are ignored from
        /// here on only if the new type is Startup.
        /// </summary>
        public void SetNotify(CATSNotifyTypes type, bool alertsEnabled)
        {
            switch (type)
            {
                case CATSNotifyTypes.Startup:
                    SetNotifyTimerState(true);
                    break;
                case CATSNotifyTypes.Update:
                    notifyIcon.Icon = UIResource.Interact;
                    SetNotifyTimerState(true);
                    break;
                case CATSNotifyTypes.Lite:
                case CATSNotifyTypes.PCA:
                    SetNotifyTimerState(true);
                    break;
            }

            SetMenuState(type, alertsEnabled);

            Recording = false;
            notifyIcon.Visible = true;

            NotifyType = type;
        }

        /// <summary>
        /// Enabling only raises the show flag; disabling stops the timer.
        /// </summary>
        private void SetNotifyTimerState(bool enable)
        {
            if (enable)
            {
                show = true;
                return;
            }

            timer.Stop();
        }

        /// <summary>
        /// Sets the Interact icon on every other tick: at the 3000 ms interval, show true sets the
        /// icon and flips to false, the next tick only flips it back, and so the icon is set every
        /// 6 seconds.
        /// </summary>
        private void timer_Tick(Object sender, EventArgs e)
        {
            if (show)
                notifyIcon.Icon = UIResource.Interact;

            show = (show == true) ? false : true;
        }

        public void NotifyUserAvailable(User user)
        {
            // The trimmed full name goes into the format string, and a message longer than 64
            // characters is cut to its first 63. For example, a 70-character message becomes 63
            // characters, while a 64-character one is kept.
            String msg = String.Format(UIStrings.Notify_UserAvailable, user.FullName.Trim());
            if (msg.Length > 64)
            {
                msg = msg.Substring(0, 63);
            }
            notifyIcon.BalloonTipText = msg;
            notifyIcon.BalloonTipTitle = UIStrings.Notify_UserAvailableTitle;
            notifyIcon.BalloonTipShown += UserAvailablePopupShown;
            notifyIcon.ShowBalloonTip(BALLOON_TIMEOUT_MS);
        }
        /// <summary>
        /// Same one-balloon handler chain as MsgBox; a click on this balloon raises ShowApplication
        /// instead.
        /// </summary>
        private void UserAvailablePopupShown(object sender, EventArgs e)
        {
            notifyIcon.BalloonTipShown -= UserAvailablePopupShown;
            notifyIcon.BalloonTipClicked += UserAvailablePopupClicked;
            notifyIcon.BalloonTipClosed += UserAvailablePopupClosed;
        }
        private void UserAvailablePopupClosed(object sender, EventArgs e)
        {
            notifyIcon.BalloonTipClicked -= UserAvailablePopupClicked;
            notifyIcon.BalloonTipClosed -= UserAvailablePopupClosed;
        }

        /// <summary>
        /// Does not detach itself, so the click handler stays attached until
        /// UserAvailablePopupClosed runs.
        /// </summary>
        private void UserAvailablePopupClicked(object sender, EventArgs e)
        {
            this.ShowApplication?.Invoke(this, EventArgs.Empty);
        }
    }
}
