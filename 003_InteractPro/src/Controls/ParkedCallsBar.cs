/*
 * Hosts the parked-calls display in a docked bar, together with a left-hand search panel and, only
 * when the server's ParkDisplayFilter feature is unlocked, a filter tool panel. ParkUpdate feeds
 * incoming BLF status nodes into the display manager under a lock. The manager's count events
 * either start a short timer that hides the auto-hide area from a background thread, or marshal to
 * the UI thread to retitle the bar. Filter changes go to the manager first and are then re-raised
 * to this bar's own subscribers. The constructor must run InitializeComponent first, because every
 * later step and most members use the display manager created there.
 */
#region
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Fensatix.IPCInterface.Interfaces;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Dialogs;
using Fensatix.Interact.UI.Enums;
using Fensatix.Interact.UI.Helpers;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using static Fensatix.Interact.UI.DockerControlPanelView;
using DevComponents.DotNetBar;
using Singletons;
#endregion

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The bar is docked and fixed in place, because every CanDock flag, CanHide and CanCustomize
    /// are set to false in InitializeComponent.
    /// </summary>
    public class ParkedCallsBar : BrandedBar
    {
        #region Constants

        // Size
        private const int WidthInitial = 12;

        private const int HeightInitial = 257;

        private const int DockSite = 352;

        internal const string NotDefinedText = "Not Defined";

        // Auto hide
        private const int timerInterval = 1000; // 1000ms == 1s

        private const int viewVisibleTime = 10000; // 10000ms == 10s

        #endregion

        #region Private fields

        /// <summary>
        /// Serialises ParkUpdate calls, so that two status packets never feed the display manager
        /// at the same time.
        /// </summary>
        private readonly object parkUpdateLock;

        /// <summary>
        /// Guards creating and disposing timerAutoHideControlPanel, which happen on the event
        /// thread and on the timer thread respectively.
        /// </summary>
        private readonly object autoHideTimerLock = new object();

        private ParkedCallsDisplayMgr parkDisplayMgr;

        /// <summary>
        /// Stays null when the ParkDisplayFilter feature is locked, and every member that uses it
        /// checks for that.
        /// </summary>
        private ParkedCallsToolPanel parkDisplayFilterTool;

        private DisplayOrderCheckPanel containerLeft;

        private Panel containerPiller;

        private Phone.Phone phone;

        private ContactsMgr contactsMgr;

        private EventHandler filterTypeChangedEvent;

        /// <summary>
        /// A non-null value means an auto-hide is already pending.
        /// </summary>
        private ThreadingTimerWrapper timerAutoHideControlPanel;

        #endregion

        public ParkedCallsBar()
        {
            parkUpdateLock = new object();
            InitializeComponent();
            SetBarPropertyValues();
            InitializeColumns();
            // Debug mode is on only when this is a debug build and the debug license is also
            // unlocked.
            parkDisplayMgr.IsDebugBuild = UtilityHelpers.IsDebugBuild && ADebugLicense.Unlocked;
            parkDisplayMgr.ParkedCountChanged += ParkedTabDisplay_ParkedCountChanged;
            parkDisplayMgr.UpdateFilteredCount += ParkDisplayMgr_SelectedCallAdded;
            panelDockContainer.VisibleChanged += PanelDockContainer_VisibleChanged;
            DoubleBuffered = true;
            // The filter tool exists only if InitializeComponent created it, so there is nothing
            // to subscribe to otherwise.
            if (parkDisplayFilterTool != null)
            {
                parkDisplayFilterTool.FilterTypeChanged += ParkDisplayFilterToolFilterTypeChanged;
            }
            containerLeft.SearchTextChanged += ContainerLeft_SearchTextChanged;
        }

        #region Properties
        public Phone.Phone Phone
        {
            get
            {
                return phone;
            }
            set
            {
                phone = value;
                // Setting the phone before the display manager exists keeps the value here without
                // forwarding it.
                if (parkDisplayMgr != null)
                {
                    parkDisplayMgr.Phone = value;
                }
            }
        }

        public KeyboardAndMouseConfigurationElement KeyboardAndMouseConfigurationElement
        {
            set
            {
                // There is no null check here, so this setter relies on the constructor having
                // already created parkDisplayMgr.
                parkDisplayMgr.TransferParkedConfig = value;
            }
        }

        protected override Size InitialSize
        {
            get
            {
                return new Size(WidthInitial, HeightInitial);
            }
        }

        public ContactsMgr ContactsMgr
        {
            get
            {
                return contactsMgr;
            }

            set
            {
                contactsMgr = value;
                // Unlike the Phone setter, this forwards without a null check, so it relies on the
                // constructor having run.
                parkDisplayMgr.ContactsMgr = value;
            }
        }
        #endregion

        #region Event declarations

        public event EventHandler FilterTypeChanged
        {
            add
            {
                // Lock-free subscribe: the loop builds the combined delegate from the value it
                // read, and swaps it in only if the field still holds that value. If another
                // thread subscribed in between, CompareExchange returns the newer delegate, and
                // the loop combines again from it.
                EventHandler handler = filterTypeChangedEvent;
                EventHandler assumedValue;
                do
                {
                    assumedValue = handler;
                    EventHandler desiredValue = (EventHandler)Delegate.Combine(assumedValue, value);
                    handler = Interlocked.CompareExchange(ref filterTypeChangedEvent, desiredValue, assumedValue);
                } while (handler != assumedValue);
            }
            remove
            {
                // Same compare-and-swap retry as add, so a concurrent add or remove is never lost.
                EventHandler handler = filterTypeChangedEvent;
                EventHandler assumedValue;
                do
                {
                    assumedValue = handler;
                    EventHandler desiredValue = (EventHandler)Delegate.Remove(assumedValue, value);
                    handler = Interlocked.CompareExchange(ref filterTypeChangedEvent, desiredValue, assumedValue);
                } while (handler != assumedValue);
            }
        }

        #endregion

        #region Event handling

        private void ParkedTabDisplay_ParkedCountChanged(object sender, EventArgs e)
        {
            lock (autoHideTimerLock)
            {
                // Later count changes within the pending second are ignored, and no second timer
                // is created.
                if (timerAutoHideControlPanel != null)
                {
                    // Already in autohide mode, so skip.
                    return;
                }

                // Fires after 1000 ms. The callback disposes the timer and nulls the field, so in
                // practice it fires once, and the next count change can start a fresh one.
                timerAutoHideControlPanel = new ThreadingTimerWrapper(AutoHideControlPanelView, null, timerInterval, timerInterval, "auto hide parked panel controls");
            }
        }

        private void AutoHideControlPanelView(object sender)
        {
            try
            {
                // Invoke blocks the timer thread until the UI thread has hidden the auto-hide
                // area.
                Invoke(new Action(() => AutoHideVisible = false));
            }
            finally
            {
                // Runs even if Invoke throws, so the field is always cleared and a later count
                // change can arm a new timer.
                lock (autoHideTimerLock)
                {
                    if (timerAutoHideControlPanel != null)
                    {
                        timerAutoHideControlPanel.Dispose();
                        timerAutoHideControlPanel = null;
                    }
                }
            }
        }

        private void ContainerLeft_SearchTextChanged(object sender, string e)
        {
            // Passes the search text to the manager, and records the feature use with a condition
            // that is always true.
            parkDisplayMgr.SetTextMessage(e);
            FeatureUsageTracker.Instance.TrackFeatureUse(AnalyticsLicenseManager.UiFeatureIdFrom(UiFeature.PARK_DISPLAY_COUNT),
                () => true);
        }

        private void ParkDisplayFilterToolFilterTypeChanged(object sender, ParkedCallsFilterType e)
        {
            parkDisplayMgr.DisplayFilterType(e);
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // cause a null invocation.
            var filterTypeChanged = filterTypeChangedEvent;
            if (filterTypeChanged == null)
            {
                return;
            }
            filterTypeChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Windows Forms Designer generated code
        /// <summary>
        /// Gets or sets a value indicating whether to cache the bar instead of drawing it each time.
        /// </summary>
        /// <value>A value indicating whether to use double buffering.</value>
        // ReSharper disable once InconsistentNaming
        protected sealed override bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        /// <summary>
        /// Records the use of the panel when its visibility changes.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        // ReSharper disable once InconsistentNaming
        private void PanelDockContainer_VisibleChanged(object sender, EventArgs e)
        {
            // Passes IsControlPanelActive as a delegate, so visibility is read through
            // InvokeIfRequired whenever the tracker evaluates it.
            FeatureUsageTracker.Instance.TrackFeatureUse(ADockerRenderingPerformance.FeatureId, IsControlPanelActive);
        }

        /// <summary>
        /// Sets the state of the bar.
        /// </summary>
        private void SetBarPropertyValues()
        {
            // ReSharper disable once InconsistentNaming
            Text = FeatureLabel.Text;

            // ReSharper disable once InconsistentNaming
            panelDockContainerItem.Text = FeatureLabel.Text;

            // ReSharper disable once InconsistentNaming
            panelDockContainerItem.Icon = Artwork.ParkedCallsTitleImage.ParkedCalls;
        }

        /// <summary>
        /// Propagates the cursor change requests to the controls.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The passed cursor.</param>
        public void cursorChangeRequest(object sender, Cursor e)
        {
            // Both the bar and the hosted manager take the cursor, so it looks the same over the
            // whole bar.
            Cursor = e;
            parkDisplayMgr.Cursor = e;
        }

        public void ParkUpdate(BLFStatusEventArgs e)
        {
            lock (parkUpdateLock)
            {
                Trace.Instance.TraceDebug("ParkedCallsBar ParkUpdate()");
                // A new helper is built for each packet from the current phone and contacts.
                // PacketType must be set before processing, and each node is handed to
                // AddUpdateParkedCall.
                var parkedCallsHelper = new ParkedCallsHelper(phone, contactsMgr);
                parkedCallsHelper.PacketType = e.PacketType;
                parkedCallsHelper.ProcessBlfStatusNodes(e.Nodes, parkDisplayMgr.AddUpdateParkedCall);
            }
        }

        private void ParkDisplayMgr_SelectedCallAdded(object sender, int callCount)
        {
            // The count event may arrive off the UI thread, so the retitle is run synchronously on
            // the UI thread.
            Invoke(new Action(() => UpdateBarForCallState(callCount)));
        }

        /// <summary>
        /// Initialize the components.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private void InitializeComponent()
        {
            parkDisplayMgr = ParkedCallsDisplayMgr.CreateInstance();
            containerLeft = new DisplayOrderCheckPanel();
            containerPiller = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            panelDockContainer.SuspendLayout();

            // 
            // containerPiller
            // 
            containerPiller.Dock = DockStyle.Left;
            containerPiller.Width = 0;
            panelDockContainer.Controls.Add(containerPiller);

            // 
            // containerLeft
            // 
            containerLeft.Dock = DockStyle.Left;
            panelDockContainer.Controls.Add(containerLeft);

            // 
            // parkDisplayMgr
            // 
            parkDisplayMgr.Dock = DockStyle.Fill;
            parkDisplayMgr.Location = new Point(0, 0);
            parkDisplayMgr.Name = "parkDisplayMgr";
            parkDisplayMgr.Size = new Size(85, 19);
            parkDisplayMgr.Style.Alignment = StringAlignment.Center;
            parkDisplayMgr.TabIndex = 0;
            parkDisplayMgr.ThemeAware = true;
            if (ClientFeature.Unlocked(ServerFeature.ParkDisplayFilter))
            {
                parkDisplayFilterTool = ParkedCallsToolPanel.Instance;
                parkDisplayFilterTool.Location = new Point(85, 0);
                parkDisplayFilterTool.Dock = DockStyle.Right;
                parkDisplayFilterTool.Name = "parkDisplayFilterTool";
                parkDisplayFilterTool.Height = 19;
                parkDisplayFilterTool.TabIndex = 1;
                panelDockContainer.Controls.Add(parkDisplayFilterTool);
            }

            panelDockContainer.Controls.Add(parkDisplayMgr);
            panelDockContainer.Controls.SetChildIndex(parkDisplayMgr, 0);
            panelDockContainer.Location = new Point(0, 0);
            panelDockContainer.Name = "panelDockContainer";
            panelDockContainer.Size = new Size(85, 19);
            panelDockContainer.Style.Alignment = StringAlignment.Far;
            panelDockContainer.Style.GradientAngle = 90;
            panelDockContainer.TabIndex = 0;

            panelDockContainerItem.Name = "panelDockContainerItem";
            panelDockContainerItem.Text = "panelDockContainerItem";
            panelDockContainerItem.MinimumSize = new Size(85, 0);

            AccessibleDescription = "DotNetBar Bar (panelDockContainerItem)";
            AccessibleName = "panelDockContainerItem";
            CanCustomize = false;
            CanDockBottom = false;
            CanDockDocument = false;
            CanDockLeft = false;
            CanDockRight = false;
            CanDockTab = false;
            CanDockTop = false;
            CanHide = false;
            DockTabAlignment = eTabStripAlignment.Bottom;
            Location = new System.Drawing.Point(656, 0);
            Name = "ParkedCallsBar";
            RoundCorners = false;
            SelectedDockTab = 0;
            Size = InitialSize;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
            panelDockContainer.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Initialize default values for the control panel items.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private void InitializeColumns()
        {
            // Resize bar to fit columns
            panelDockContainerItem.DefaultFloatingSize = new Size(85, 20);

            Text = DockerControlPanelView.FeatureLabel.Text;
        }

        /// <summary>
        /// Gets the tool preferences.
        /// </summary>
        /// <returns>The tool preferences view.</returns>
        // ReSharper disable once InconsistentNaming
        public ToolPreference GetToolPreferences()
        {
            var toolName = EnumHelpers.GetDescription(ToolName.ParkedCalls);
            // Without a filter tool, the saved preference is NoFilter. Otherwise it is the tool's
            // current selection, cast to the filter enum.
            var filterType = parkDisplayFilterTool == null ? ParkedCallsFilterType.NoFilter : (ParkedCallsFilterType)parkDisplayFilterTool.SelectedIndex;
            var toolPreference = new ToolPreference(toolName, filterType);
            return toolPreference;
        }

        /// <summary>
        /// Sets the tool preferences.
        /// </summary>
        /// <param name="parkDisplayFilter">The park display filter.</param>
        // ReSharper disable once InconsistentNaming
        public void SetToolPreferences(ParkedCallsFilterType parkDisplayFilter)
        {
            // When the filter feature is locked, a stored preference is silently ignored.
            if (parkDisplayFilterTool == null)
            {
                return;
            }

            // NoSelection is stored as NoFilter, and every other value is applied as is; for
            // example, a saved NoSelection makes the tool select NoFilter.
            parkDisplayFilterTool.SelectedIndex = parkDisplayFilter == ParkedCallsFilterType.NoSelection
                                                      ? ParkedCallsFilterType.NoFilter
                                                      : parkDisplayFilter;
        }

        public void RefreshDisplay()
        {
            // Guards against a refresh arriving before the manager exists.
            if (parkDisplayMgr == null)
            {
                return;
            }

            parkDisplayMgr.PerformRefresh();
        }

        /// <summary>
        /// Updates the display, showing the park count.
        /// </summary>
        /// <param name="callCount">The total number of parked calls on the appliance</param>
        private void UpdateBarForCallState(int callCount)
        {
            string message;
            // Counts above 999 replace the title with the bare number; for example, 1200 shows
            // "1200", and the auto-hide state is left alone.
            if (callCount > 999)
            {
                message = string.Format("{0}", callCount);
            }
            else
            {
                // For 999 or fewer, for example 5, the bar shows the feature label again and makes
                // the auto-hide area visible.
                message = FeatureLabel.Text;
                AutoHideVisible = true;
            }
            Text = message;
            // The bar text and the dock item's tab text are kept identical.
            panelDockContainerItem.Text = message;
        }

        /// <summary>
        /// Gets whether the panel container is visible.
        /// </summary>
        /// <returns>True if the panel container is currently visible.</returns>
        // ReSharper disable once InconsistentNaming
        private bool IsControlPanelDisplayed()
        {
            return panelDockContainer.Visible;
        }

        /// <summary>
        /// Queries if the panel container is visible.
        /// </summary>
        /// <returns>False if the panel container is not visible.</returns>
        private bool IsControlPanelActive()
        {
            // Marshals the Visible read onto the UI thread when called from another thread, so the
            // tracker can evaluate it from anywhere.
            return InvokeExtensions.InvokeIfRequired(this, IsControlPanelDisplayed);
        }
    }
}
