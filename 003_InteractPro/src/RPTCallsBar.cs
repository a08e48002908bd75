/*
 * Shows the active calls list in a dockable bar whose dock panel is filled by an
 * ActiveCallsManager. Call updates go into the public activeCallUpdate delegate, which forwards
 * them to the manager's CallUpdate. The manager reports its entry count back through
 * EntryCountChanged, and the bar turns that count into its own caption and the dock tab caption.
 * Showing, auto-hiding or restoring the bar switches the manager's scrolling on or off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Utility;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Layout;
using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Displays active call entries.
    /// </summary>
    public class ActiveCallsBar : BrandedBar
    {
        #region Constants

        private const int DefaultWidth = 620;
        private const int DefaultHeight = 180;
        /// <summary>
        /// Passed as the delay argument to LogFeatureDelayed each time the dock panel's visibility
        /// changes.
        /// </summary>
        private const int VisibilityUpdateInterval = 1000;

        #endregion

        #region Fields

        /// <summary>
        /// Receives call updates and forwards them to the call list.
        /// </summary>
        public CallEventHandler activeCallUpdate;

        private int activeWindowType;
        private ActiveCallsManager activeCallsManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveCallsBar"/> class.
        /// </summary>
        public ActiveCallsBar()
        {
            // Order matters here. InitializeComponent creates activeCallsManager, which the lines
            // below dereference. InitializeText runs after it to replace the placeholder tab
            // caption set there.
            InitializeComponent();
            InitializeResources();
            InitializeText();

            // Invoking activeCallUpdate now calls the manager's CallUpdate, which is how outside
            // code delivers call updates to the list.
            activeCallUpdate += activeCallsManager.CallUpdate;
            panelDockContainer.VisibleChanged += panelDockContainer_VisibleChanged;

            // The count can arrive off the UI thread, so both captions are set through
            // InvokeIfRequired. For example, a count of 3 uses ActiveCallsCountFormat for the tab,
            // while 0 falls back to the plain ActiveCalls text.
            activeCallsManager.EntryCountChanged += (sender, count) => this.InvokeIfRequired(() =>
            {
                Text = CounterFormat(count);
                panelDockContainerItem.Text =
                    count != 0 ? string.Format(Properties.Resources.ActiveCallsCountFormat, count) : Properties.Resources.ActiveCalls;
            });
        }

        private void panelDockContainer_VisibleChanged(object sender, EventArgs e)
        {
            // Each visibility change schedules a delayed log. The visibility check runs on the UI
            // thread when the log fires, not when the change happens.
            Fensatix.Interact.Utility.FeatureUsageTracker.Instance.LogFeatureDelayed("ActiveCalls",
                () => this.InvokeIfRequired(() => panelDockContainer.Visible),
                VisibilityUpdateInterval);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the user moves the mouse wheel while over the bar.
        /// </summary>
        public event EventHandler ActiveMouseWheel
        {
            add { activeCallsManager.ActiveMouseWheel += value; }
            remove { activeCallsManager.ActiveMouseWheel -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the active window type ID.
        /// </summary>
        public int ActiveWindowType
        {
            get { return activeWindowType; }
            set
            {
                activeWindowType = value;
                // Only the value 2 marks the calls window as active, so 2 gives true and 1 gives
                // false. The raw value is still kept for the getter.
                ActiveCallsManager.IsCallsWindowActive = value == 2;
            }
        }

        /// <summary>
        /// Gets the initial size of the control.
        /// </summary>
        protected override Size InitialSize
        {
            get { return new Size(DefaultWidth, DefaultHeight); }
        }

        #endregion

        #region Methods

        private void InitializeComponent()
        {
            activeCallsManager = new ActiveCallsManager();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            panelDockContainer.SuspendLayout();
            //
            // activeCallsManager
            //
            activeCallsManager.Dock = DockStyle.Fill;
            activeCallsManager.Location = new Point(0, 0);
            activeCallsManager.Name = "activeCallsManager";
            activeCallsManager.TabIndex = 0;
            //
            // panelDockContainer
            //
            panelDockContainer.Controls.Add(activeCallsManager);
            panelDockContainer.Controls.SetChildIndex(activeCallsManager, 0);
            panelDockContainer.Location = new Point(3, 23);
            panelDockContainer.Name = "panelDockContainer";
            panelDockContainer.Size = new Size(614, 154);
            panelDockContainer.Style.Alignment = StringAlignment.Center;
            panelDockContainer.Style.GradientAngle = 90;
            panelDockContainer.TabIndex = 0;
            //
            // panelDockContainerItem
            //
            panelDockContainerItem.Name = "panelDockContainerItem";
            panelDockContainerItem.Text = "panelDockContainerItem";
            panelDockContainerItem.MinimumSize = new Size(200, 60);
            //
            // ActiveCallsBar
            //
            AccessibleDescription = "DotNetBar Bar (ActiveCallsBar)";
            AccessibleName = "DotNetBar Bar";
            CanCustomize = false;
            CanDockBottom = true;
            CanDockDocument = false;
            CanDockLeft = true;
            CanDockRight = true;
            CanDockTab = false;
            CanDockTop = true;
            CanHide = true;
            DockTabAlignment = eTabStripAlignment.Top;
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Location = new Point(0, 0);
            Name = "ActiveCallsBar";
            RoundCorners = false;
            SelectedDockTab = 0;
            Size = InitialSize;
            ((ISupportInitialize)this).EndInit();
            panelDockContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void InitializeText()
        {
            panelDockContainerItem.DefaultFloatingSize = new Size(DefaultWidth, DefaultHeight);
            (this as Control).Text = CounterFormat(0);
            panelDockContainerItem.Text = Properties.Resources.ActiveCalls;
        }

        /// <summary>
        /// The caption depends on the server name and the count. With no friendly name, 0 gives
        /// ActiveCalls and 5 gives the count format. With a name, 0 gives the server format and 5
        /// gives the server-and-count format.
        /// </summary>
        private string CounterFormat(int count)
        {
            var server = FensatixServer.Instance;
            if (string.IsNullOrEmpty(server.ServerFriendlyName))
            {
                return count != 0 ? string.Format(Properties.Resources.ActiveCallsCountFormat, count) : Properties.Resources.ActiveCalls;
            }
            if (count != 0)
            {
                return string.Format(Properties.Resources.ActiveCallsServerCountFormat, server.ServerFriendlyName, count);
            }
            return string.Format(Properties.Resources.ActiveCallsServerFormat, server.ServerFriendlyName);
        }

        /// <summary>
        /// Clears the active call entries from the control.
        /// </summary>
        public void ClearCalls()
        {
            // Any exception from the refresh is written to the trace and swallowed, so callers
            // never see it fail.
            try
            {
                activeCallsManager.RefreshCalls();
            }
            catch (Exception ex)
            {
                Trace.Instance.WriteException(ex);
            }
        }

        /// <summary>
        /// This method is called just before the AutoHideControl is displayed. Cancel event e to prevent it from being displayed automatically.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeforeAutoHideDisplayed(CancelEventArgs e)
        {
            base.OnBeforeAutoHideDisplayed(e);

            // Scrolling is switched on only when the bar is in auto-hide mode.
            if (AutoHide)
            {
                activeCallsManager.SetScrollable(true);
            }
        }

        /// <summary>
        /// Called when contents of property IsVisible have been changed
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Scrolling is enabled before the base raises VisibleChanged, so handlers already see
            // a scrollable list.
            if (Visible)
            {
                activeCallsManager.SetScrollable(true);
            }

            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Resets control after being auto-hidden.
        /// </summary>
        public void OnRestoreFromHidden()
        {
            // Both actions are queued and run later, in order, on the control's thread. They
            // enable and then disable scrolling, so the bar ends up non-scrollable.
            BeginInvoke(new System.Action(() => activeCallsManager.SetScrollable(true)));
            BeginInvoke(new System.Action(() => activeCallsManager.SetScrollable(false)));
        }

        private void InitializeResources()
        {
            panelDockContainerItem.Icon = Properties.Resources.ActiveCallsIcon;
        }

        #endregion
    }
}
