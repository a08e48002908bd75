/*
 * Provides a two-button panel that switches parked-call filtering between personal and group, with
 * a lazily created shared instance. A button click sets FilterType. Its setter checks the matching
 * button and raises FilterTypeChanged, and SelectedIndex is a second route into the same setter.
 * The constructor builds the fonts and tooltip info, then the controls, images and tooltips, and
 * starts the timer last. The timer reports which button is checked to the usage tracker, and each
 * tooltip's body is rebuilt just before it shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Singletons;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Summary description for ParkedCallsToolPanel.  The layout of this component
    /// has been tuned specifically for the height of its parent: a single toolbar
    /// with a height of 24.  Changing the height of this toolbar may require
    /// rework of this component.
    /// </summary>
    public class ParkedCallsToolPanel : PanelEx
    {
        private const int c_imageLocationX = 19;
        private const int c_imageLocationY = 4;
        private const int c_outerPanelHeight = 24;
        private const int c_innerPanelHeight = 10;

        private CheckedBorderlessUIButtonX myPersonalButton;
        private CheckedBorderlessUIButtonX myGroupButton;
        private FlowLayoutPanel myOuterPanel;
        private FlowLayoutPanel myInnerPanel;
        private SuperTooltip mySuperTooltip;

        // Periodically timed to refresh the touched feature
        private readonly Utility.ThreadingTimerWrapper myPeriodicallyCallTimer;
        private const int c_timerIntervalMillis = 900000; // 15 min

        /// <summary>
        /// Starts at the enum's default value, and the buttons are synced only when the setter sees
        /// a different value.
        /// </summary>
        private Data.ParkedCallsFilterType myFilterType;

        /// <summary>
        /// Static and read once from the first icon, then used both to widen each button and to fix
        /// its image size.
        /// </summary>
        private static readonly Size myImageSize = PrimaryIconSet.Get().Size;

        private System.ComponentModel.IContainer components;
        private System.Drawing.Font myTabItemFont;
        private System.Drawing.Font myStandardFont;
        private readonly SuperTooltipInfo mySuperTooltipInfo;

        /// <summary>
        /// Filled by Instance on first read; panels made through the public constructor are not
        /// stored here.
        /// </summary>
        private static ParkedCallsToolPanel instance;

        /// <summary>
        /// The one filter panel of the parked calls bar (created on first use).
        /// </summary>
        public static ParkedCallsToolPanel Instance => instance ?? (instance = new ParkedCallsToolPanel());

        public ParkedCallsToolPanel()
        {
            // Built before InitializeComponent, which assigns myTabItemFont as the tooltip's
            // default font; creating it later would leave that font null.
            myTabItemFont = SingletonHolder077.Invoke(FontHelper.Instance, (System.Drawing.FontStyle)Singletons.EmbeddedBinaryReader.ReadInt32(405420), Singletons.EmbeddedBinaryReader.ReadSingle(405424));
            myStandardFont = SingletonHolder077.Invoke(FontHelper.Instance, (System.Drawing.FontStyle)Singletons.EmbeddedBinaryReader.ReadInt32(405428), Singletons.EmbeddedBinaryReader.ReadSingle(405432));
            mySuperTooltipInfo = new DevComponents.DotNetBar.SuperTooltipInfo() {
                Color = (DevComponents.DotNetBar.eTooltipColor)Singletons.EmbeddedBinaryReader.ReadInt32(405436),
                HeaderVisible = Singletons.EmbeddedBinaryReader.ReadInt32(405440) != 0,
                FooterVisible = Singletons.EmbeddedBinaryReader.ReadInt32(405444) != 0
            };
            // Order matters: InitializeComponent creates the buttons and tooltip that the next two
            // calls set images on and wire up.
            InitializeComponent();
            InitializeMyComponent();
            InitializeMyProperties();
            // Started after the buttons exist because PeriodicCallback reads
            // myPersonalButton.Checked.
            myPeriodicallyCallTimer = new Utility.ThreadingTimerWrapper(PeriodicCallback, null, Singletons.EmbeddedBinaryReader.ReadInt32(405448), Singletons.EmbeddedBinaryReader.ReadInt32(405452), EmbeddedStringTable.ReadString(1376809));

            // Both handlers go through the FilterType setter, so a click and a programmatic change
            // behave the same.
            myPersonalButton.Click += MyPersonalButton_Click;
            myGroupButton.Click += MyGroupButton_Click;
        }

        /// <summary>
        /// Gets/sets the type of park orbits to display in Tool Panel.
        /// </summary>
        public Data.ParkedCallsFilterType FilterType
        {
            get { return myFilterType; }
            set
            {
                // Clicking the already selected button raises no event, and setting the initial
                // value leaves both buttons unchecked.
                if (myFilterType == value)
                {
                    return;
                }

                myFilterType = value;
                // Both flags are derived from one value, so the buttons act as a pair: setting
                // Group checks it and unchecks Personal. A value that is neither leaves both
                // unchecked.
                myPersonalButton.Checked = myFilterType == Data.ParkedCallsFilterType.Personal;
                myGroupButton.Checked = myFilterType == Data.ParkedCallsFilterType.Group;

                // Raised after the field and buttons are updated, so handlers read the new state.
                FilterTypeChanged?.Invoke(this, myFilterType);
            }
        }

        /// <summary>
        /// The selected filter, as the bar saves and restores it in the tool preferences.
        /// </summary>
        public Data.ParkedCallsFilterType SelectedIndex
        {
            // Restoring a saved value here raises FilterTypeChanged when it differs from the
            // current one.
            get { return FilterType; }
            set { FilterType = value; }
        }

        /// <summary>
        /// Raised when the filter type changes.
        /// </summary>
        public event EventHandler<Data.ParkedCallsFilterType> FilterTypeChanged;

        private void MyPersonalButton_Click(object sender, System.EventArgs e)
        {
            FilterType = Data.ParkedCallsFilterType.Personal;
        }

        private void MyGroupButton_Click(object sender, System.EventArgs e)
        {
            FilterType = Data.ParkedCallsFilterType.Group;
        }

        // Timer event callback
        //   Log every 15 minutes that this feature has been accessed.  This will
        //   allow us to see which users still have this open, so we can get feedback
        //   as to what other features to monitor.
        private void PeriodicCallback(object sender)
        {
            Utility.FeatureUsageTracker tracker = TreeNodeControl.Get();
            string key = EmbeddedStringTable.ReadString(1376701);
            // Any state other than Personal checked, including neither button checked, picks the
            // second string.
            string value = ((myPersonalButton.Checked) ? (EmbeddedStringTable.ReadString(450433)) : (EmbeddedStringTable.ReadString(1376736)));
            // Key and value are joined into one string before being passed with the tracker.
            HeatherMarker.Invoke(tracker, key + value);
        }

        private void InitializeMyComponent()
        {
            // Needs the buttons that InitializeComponent has just created.
            myPersonalButton.Image = (System.Drawing.Image) PrimaryIconSet.Get();
            myGroupButton.Image = (System.Drawing.Image) WillowMarker.Get();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer goes to Inlet only inside the components branch, and InitializeComponent
            // always sets components.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    Inlet.Invoke(myPeriodicallyCallTimer);
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.myOuterPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.myInnerPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.myPersonalButton = new CheckedBorderlessUIButtonX();
            this.myGroupButton = new CheckedBorderlessUIButtonX();
            this.SuspendLayout();
            // 
            // myPersonalButton
            // 
            this.myPersonalButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.myPersonalButton.Name = "myPersonalButton";
            this.myPersonalButton.Size = new System.Drawing.Size(myImageSize.Width + (int) Singletons.EmbeddedBinaryReader.ReadInt32(405268), (int)Singletons.EmbeddedBinaryReader.ReadInt32(405272));
            this.myPersonalButton.TabIndex = (int) Singletons.EmbeddedBinaryReader.ReadInt32(405276);
            this.myPersonalButton.Margin = new System.Windows.Forms.Padding(Singletons.EmbeddedBinaryReader.ReadInt32(405280), Singletons.EmbeddedBinaryReader.ReadInt32(405284), Singletons.EmbeddedBinaryReader.ReadInt32(405288), Singletons.EmbeddedBinaryReader.ReadInt32(405292));
            this.myPersonalButton.ImageFixedSize = myImageSize;
            // 
            // myGroupButton
            // 
            this.myGroupButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.myGroupButton.Name = "myGroupButton";
            this.myGroupButton.Size = new System.Drawing.Size(myImageSize.Width + (int) Singletons.EmbeddedBinaryReader.ReadInt32(405300), (int)Singletons.EmbeddedBinaryReader.ReadInt32(405304));
            this.myGroupButton.TabIndex = (int) Singletons.EmbeddedBinaryReader.ReadInt32(405308);
            this.myGroupButton.Margin = new System.Windows.Forms.Padding(Singletons.EmbeddedBinaryReader.ReadInt32(405312), Singletons.EmbeddedBinaryReader.ReadInt32(405316), Singletons.EmbeddedBinaryReader.ReadInt32(405320), Singletons.EmbeddedBinaryReader.ReadInt32(405324));
            this.myGroupButton.ImageFixedSize = myImageSize;
            // 
            // mySuperTooltip
            // 
            this.mySuperTooltip = new SuperTooltip();
            this.mySuperTooltip.DefaultFont = this.myTabItemFont;
            this.mySuperTooltip.TooltipDuration = (int)Singletons.EmbeddedBinaryReader.ReadInt32(405328);
            this.mySuperTooltip.HoverDelayMultiplier = (int)Singletons.EmbeddedBinaryReader.ReadInt32(405332);
            this.mySuperTooltip.LicenseKey = EmbeddedStringTable.ReadString(1361157);
            this.mySuperTooltip.MinimumTooltipSize = new System.Drawing.Size(50, 30);
            // 
            // myInnerPanel
            // 
            this.myInnerPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.myInnerPanel.Padding = new System.Windows.Forms.Padding(0);
            this.myInnerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.myInnerPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.myInnerPanel.WrapContents = false;
            this.myInnerPanel.AutoSize = true;
            this.myInnerPanel.Controls.Add(this.myPersonalButton);
            this.myInnerPanel.Controls.Add(this.myGroupButton);
            this.myInnerPanel.BackColor = SingletonHolder0165.Get();
            // 
            // myOuterPanel
            // 
            this.myOuterPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.myOuterPanel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.myOuterPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.myOuterPanel.WrapContents = false;
            this.myOuterPanel.Controls.Add(this.myInnerPanel);
            // 
            // ParkedCallsToolPanel
            // 
            this.BackColor = PanelColors.Get();
            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = EmbeddedStringTable.ReadString(1373396);
            this.Size = new System.Drawing.Size(240, 24);
            this.Name = EmbeddedStringTable.ReadString(1373396);
            this.Controls.Add(this.myOuterPanel);
            this.ResumeLayout(Singletons.EmbeddedBinaryReader.ReadInt32(405416) != 0);
        }

        private void InitializeMyProperties()
        {
            // One info object is shared by both buttons, so its body text is set again for each
            // display.
            this.mySuperTooltip.SetSuperTooltip(this.myPersonalButton, this.mySuperTooltipInfo);
            this.mySuperTooltip.SetSuperTooltip(this.myGroupButton, mySuperTooltipInfo);

            this.mySuperTooltip.BeforeTooltipDisplay += new SuperTooltipEventHandler(MySuperTooltip_BeforeTooltipDisplay);
        }

        private void MySuperTooltip_BeforeTooltipDisplay(object sender, SuperTooltipEventArgs e)
        {
            // Events from any other sender leave the body text unchanged.
            if (sender is SuperTooltip)
            {
                // Stays empty when the source is neither button, so the body is built from an
                // empty title.
                string btnTitle = string.Empty;

                if(e.Source == this.myPersonalButton)
                { 
                    btnTitle = Nimbus2.Get();
                }
                else if (e.Source == this.myGroupButton)
                {
                    btnTitle = SecondaryTooltipText.Get();
                }

                // Overwrites the shared info's body for the button being hovered, replacing text
                // left from the other button.
                e.TooltipInfo.BodyText = InstanceHolder0342.Get(SingletonHolder057.Get(), btnTitle);
            }
        }
        #endregion
    }
}
