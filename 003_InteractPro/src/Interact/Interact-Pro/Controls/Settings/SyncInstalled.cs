/*
 * A settings view that shows whether the sync component is installed and switches between two
 * layouts to match. The host calls Shown() and Hidden(). Shown checks SyncPresenceLog.Installed()
 * and picks the installed layout, with the status row and the presence log's view window, or the
 * not-installed layout, which draws a separator line on the parent and starts a timer. Each timer
 * tick checks the install state again and switches layouts once the component appears.
 * Expanded-section state and the configuration element are passed on to the child sections, and
 * changes to the watched element are raised as ContactConflictsUpdated.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Logic.Sync.ClickToDial;
using Fensatix.Interact.Logic.Sync.Adapters;

using Singletons;

using Data = Fensatix.Interact.Data;
using Logic = Fensatix.Interact.Logic;


namespace Fensatix.Interact.UI
{
    public class SyncInstalled : UserControl
    {
        /// <summary>
        /// While the component is not installed, the install state is checked every 10 seconds.
        /// </summary>
        private const int PollingIntervalMilliseconds = 10000;

        /// <summary>
        /// Holds a timer only while polling; StopPeriodicSyncPolling sets it back to null.
        /// </summary>
        private Timer pollingTimer;
        /// <summary>
        /// A line created on the parent control, so this view owns it and must dispose of it before
        /// making a new one and when hidden.
        /// </summary>
        private Plexiglass settingsLine;
        private IContainer components = null;
        private AutoSizingLabel lSyncNotInstalled;
        private SyncSynchronizationOptions syncSynchronizationOptions1;
        private SettingsSeparator settingsSeparator2;
        private SyncClickToDial syncClickToDial;
        private SettingsSeparator settingsSeparator3;
        private AutoSizingLabel lSyncInstalled;
        private PictureBox pbCheckMark;
        private SettingsSeparator settingsSeparator1;
        private SyncPresenceLog syncPresenceLog;
        private TableLayoutPanel panel2;
        private Panel panel0;

        public SyncInstalled()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Points at a child's ViewWindow: the options section in the not-installed layout, the
        /// presence log in the installed one.
        /// </summary>
        public Panel ViewWindow { private get; set; }

        /// <summary>
        /// Passed straight to the options section; nothing is stored here.
        /// </summary>
        public LyncClientAdapter LyncClient { set => syncSynchronizationOptions1.LyncClient = value; }

        /// <summary>
        /// Handlers are attached here, after InitializeComponent, and the final call sets this
        /// control's height from panel0's first position.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            Font valueFont = FontHelper.Instance.GetFont(FontStyle.Bold, FontHelper.FontSizeSmall);

            lSyncInstalled.Text = Strings.SyncInstalled();
            lSyncInstalled.Font = valueFont;

            lSyncNotInstalled.Text = Strings.SyncNotInstalled();
            lSyncNotInstalled.Font = valueFont;
            lSyncNotInstalled.ForeColor = Theming.Colors.Light.C18_Alert_Red_Text();

            syncClickToDial.SectionTitle = Strings.SyncClickToDial();
            syncSynchronizationOptions1.SectionTitle = Strings.SyncSynchronizationOptions();
            syncPresenceLog.SectionTitle = Strings.SyncPresenceLog();

            lSyncInstalled.SizeChanged += LSyncInstalled_SizeChanged;
            panel0.LocationChanged += Panel0_LocationChanged;

            this.BackColor = Theming.Colors.Light.C02_Layer_1_White_Primary();

            Panel0_LocationChanged();
        }

        /// <summary>
        /// Called only from Shown when the component is not yet installed.
        /// </summary>
        private void StartPeriodicSyncPollingForStatusHenceViewRefresh()
        {
            pollingTimer = new Timer { Interval = PollingIntervalMilliseconds };
            pollingTimer.Tick += PollingTimer_Tick;
            pollingTimer.Start();
        }

        private void StopPeriodicSyncPolling()
        {
            pollingTimer?.Stop();
            pollingTimer = null;
        }

        /// <summary>
        /// While the control is hidden the tick does nothing, so polling costs little off screen.
        /// The timer is stopped before the layout switch, so the switch happens once.
        /// </summary>
        private void PollingTimer_Tick(object sender, System.EventArgs e)
        {
            if (!Visible) return;

            Logic.Sync.SyncConfiguration syncConfiguration = new Logic.Sync.SyncConfiguration();

            if (!SyncPresenceLog.Installed()) return;

            StopPeriodicSyncPolling();
            ConfigureForInstalledAndConfigured();
        }

        /// <summary>
        /// Any earlier line is disposed before a new one is created, so calling Shown again does
        /// not stack lines on the parent. Because panel2 is hidden, the closing resize call returns
        /// at once.
        /// </summary>
        private void ConfigureForNotInstalled()
        {
            panel2.Visible = false;

            // If single sign-on calling is enabled, visibility comes from an override-only config
            // item; otherwise the section is always shown. panel2 uses the same rule.
            syncSynchronizationOptions1.Visible = SyncConfiguration.WindowsLiveCallingSsoEnabled() ? Fensatix.Interact.Logic.Config.Override.GetItem("Config", "EnableSkypeWork", Data.ConfigurationType.OverrideOnly).ToBool() : true;
            ViewWindow = syncSynchronizationOptions1.ViewWindow;
            DisposeOfSettingsLine();
            settingsLine = SettingsSeparatorsAndLines.Create(this.Parent);
            settingsLine.BackColor = Theming.Colors.Light.C17_Layer_1_Neutral_Border();
            LSyncInstalled_SizeChanged();
        }

        /// <summary>
        /// No separator line is used in this layout, so any line left from the not-installed layout
        /// is removed.
        /// </summary>
        private void ConfigureForInstalledAndConfigured()
        {
            panel2.Visible = SyncConfiguration.WindowsLiveCallingSsoEnabled() ? Fensatix.Interact.Logic.Config.Override.GetItem("Config", "EnableSkypeWork", Data.ConfigurationType.OverrideOnly).ToBool() : true;
            DisposeOfSettingsLine();

            ViewWindow = syncPresenceLog.ViewWindow;
            LSyncInstalled_SizeChanged();
        }

        private void DisposeOfSettingsLine()
        {
            settingsLine?.Dispose();
            settingsLine = null;
        }

        /// <summary>
        /// The options display is refreshed before the layout is chosen. Only the not-installed
        /// branch starts polling.
        /// </summary>
        public void Shown()
        {
            syncSynchronizationOptions1.UpdateDisplay();

            Fensatix.Interact.Logic.Sync.SyncConfiguration syncConfiguration = new Fensatix.Interact.Logic.Sync.SyncConfiguration();
            if (SyncPresenceLog.Installed())
            {
                ConfigureForInstalledAndConfigured();
            }
            else
            {
                ConfigureForNotInstalled();
                StartPeriodicSyncPollingForStatusHenceViewRefresh();
            }
        }

        /// <summary>
        /// Stops polling and takes the line off the parent. The layout stays as it was until the
        /// next Shown.
        /// </summary>
        public void Hidden()
        {
            StopPeriodicSyncPolling();
            DisposeOfSettingsLine();
        }

        public void SetControlsFromConfigurationElement(Data.SyncConfigurationElement config)
        {
            syncClickToDial.SetControlsFromConfiguration(config);
            syncSynchronizationOptions1.SetControlsFromConfigurationElement(config);
        }

        /// <summary>
        /// When the component is not installed, the dictionary is left unchanged.
        /// </summary>
        public void SaveExpandedSections(Dictionary<string, bool> expandedSections)
        {
            if (!SyncPresenceLog.Installed()) return;

            syncClickToDial.SaveExpandedSections(expandedSections);
            syncSynchronizationOptions1.SaveExpandedSections(expandedSections);
            syncPresenceLog.SaveExpandedSections(expandedSections);
        }

        /// <summary>
        /// When the component is not installed, the configuration provider's stored flags are used
        /// instead of the dictionary.
        /// </summary>
        public void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
        {
            if (!SyncPresenceLog.Installed())
            {
                RestoreExpandedSectionsFromConfig();
                return;
            }

            syncClickToDial.RestoreExpandedSections(expandedSections);
            syncSynchronizationOptions1.RestoreExpandedSections(expandedSections);
            syncPresenceLog.RestoreExpandedSections(expandedSections);
        }

        private void RestoreExpandedSectionsFromConfig()
        {
            syncClickToDial.RestoreExpanded(FensatixInterface.Instance.ConfigurationProvider.SyncClickToDialIsExpanded);
            syncSynchronizationOptions1.RestoreExpanded(FensatixInterface.Instance.ConfigurationProvider.SyncSynchronizationOptionsIsExpanded);
            syncPresenceLog.RestoreExpanded();
        }

        /// <summary>
        /// The one element whose PropertyChanged is subscribed. It is kept so the handler can be
        /// detached when a different element arrives.
        /// </summary>
        private Data.SyncConfigurationElement watchedConfig;

        /// <summary>Raised when the Outlook add-in setup changed and the settings page must show its state again.</summary>
        public event System.EventHandler InitiateSyncSetup;

        /// <summary>Raised when the sync settings changed, the contacts' settings among them.</summary>
        public event System.EventHandler ContactConflictsUpdated;

        /// <summary>
        /// A null state leaves every section as it is.
        /// </summary>
        public void InitializeWithExpandedState(Dictionary<string, bool> expandedState)
        {
            if (expandedState == null) return;

            RestoreExpandedSections(expandedState);
        }

        /// <summary>
        /// A null LyncClient keeps the current one. A null ConfigElement leaves the controls and
        /// the subscription unchanged.
        /// </summary>
        public void InitializeWithSyncSettings(SyncAccountSettings settings)
        {
            if (settings.LyncClient != null)
            {
                LyncClient = settings.LyncClient;
            }

            Data.SyncConfigurationElement config = settings.ConfigElement;
            if (config == null) return;

            SetControlsFromConfigurationElement(config);
            // If the same element is passed twice, it is not subscribed a second time. For a new
            // element, the old handler is removed first, so at most one element raises events into
            // this view.
            if (watchedConfig != config)
            {
                if (watchedConfig != null) watchedConfig.PropertyChanged -= WatchedConfig_PropertyChanged;
                watchedConfig = config;
                watchedConfig.PropertyChanged += WatchedConfig_PropertyChanged;
            }
        }

        /// <summary>
        /// Every property change raises the event, whichever property changed.
        /// </summary>
        private void WatchedConfig_PropertyChanged(object sender, System.EventArgs e)
        {
            ContactConflictsUpdated?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>The page behind the view takes the view's background.</summary>
        public void UpdateBackground()
        {
            BackColor = Theming.Colors.Light.C02_Layer_1_White_Primary();
            if (Parent != null)
            {
                Parent.BackColor = BackColor;
            }
        }

        /// <summary>
        /// Only the options section is refreshed.
        /// </summary>
        public void UpdateContactConflicts()
        {
            syncSynchronizationOptions1.UpdateDisplay();
        }

        /// <summary>The Outlook add-in was installed or removed: the installation state is read again and the page updated.</summary>
        public void EditClientAdapters()
        {
            // The install state is refreshed before the event is raised, so handlers that call
            // Shown see the new state.
            Logic.SyncManager.RefreshInstallState();
            InitiateSyncSetup?.Invoke(this, System.EventArgs.Empty);
        }

        private void LSyncInstalled_SizeChanged(object sender, System.EventArgs e) => LSyncInstalled_SizeChanged();

        /// <summary>
        /// Makes the status row tall enough for the lower of the label and the check mark. For
        /// example, with a label at Top 4, Height 20 and a check mark at Top 2, Height 32, the
        /// height is max(24, 34) = 34.
        /// </summary>
        private void LSyncInstalled_SizeChanged()
        {
            if (!panel2.Visible) return;

            panel2.Height = System.Math.Max(
                                lSyncInstalled.Top + lSyncInstalled.Height,
                                pbCheckMark.Top + pbCheckMark.Height);
        }

        private void Panel0_LocationChanged(object sender, System.EventArgs e) => Panel0_LocationChanged();

        /// <summary>
        /// This control's height follows panel0's top edge; if panel0 moves to Top 240, the height
        /// becomes 240.
        /// </summary>
        private void Panel0_LocationChanged() => this.Height = panel0.Top;

        /// <summary>
        /// The child controls are disposed by base.Dispose through the Controls collection. Here
        /// only the designer components container is handled.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from the constructor, so every child field is set before OnLoad or any public
        /// method runs. Layout is suspended while the properties are set and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SyncInstalled));
            this.pbCheckMark = new PictureBox();
            this.panel2 = new TableLayoutPanel();
            this.lSyncInstalled = new AutoSizingLabel();
            this.panel0 = new Panel();
            this.syncPresenceLog = new SyncPresenceLog();
            this.settingsSeparator1 = new SettingsSeparator();
            this.syncSynchronizationOptions1 = new SyncSynchronizationOptions();
            this.settingsSeparator2 = new SettingsSeparator();
            this.syncClickToDial = new SyncClickToDial();
            this.settingsSeparator3 = new SettingsSeparator();
            this.lSyncNotInstalled = new AutoSizingLabel();
            ((ISupportInitialize)this.pbCheckMark).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();

            this.pbCheckMark.Image = (Image)resources.GetObject(EmbeddedStringTable.ReadString(1358004));
            this.pbCheckMark.Location = new Point(EmbeddedBinaryReader.ReadInt32(387128), EmbeddedBinaryReader.ReadInt32(387132));
            this.pbCheckMark.Name = EmbeddedStringTable.ReadString(1358031);
            this.pbCheckMark.Size = new Size(EmbeddedBinaryReader.ReadInt32(387136), EmbeddedBinaryReader.ReadInt32(387140));
            this.pbCheckMark.SizeMode = (PictureBoxSizeMode)EmbeddedBinaryReader.ReadInt32(387144);
            this.pbCheckMark.TabIndex = EmbeddedBinaryReader.ReadInt32(387148);
            this.pbCheckMark.TabStop = EmbeddedBinaryReader.ReadInt32(387152) != 0;

            this.panel2.ColumnCount = EmbeddedBinaryReader.ReadInt32(387156);
            this.panel2.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(387160), EmbeddedBinaryReader.ReadSingle(387164)));
            this.panel2.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedBinaryReader.ReadInt32(387168), EmbeddedBinaryReader.ReadSingle(387172)));
            this.panel2.Controls.Add(this.lSyncInstalled, EmbeddedBinaryReader.ReadInt32(387176), EmbeddedBinaryReader.ReadInt32(387180));
            this.panel2.Controls.Add(this.pbCheckMark, EmbeddedBinaryReader.ReadInt32(387184), EmbeddedBinaryReader.ReadInt32(387188));
            this.panel2.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387192);
            this.panel2.Location = new Point(EmbeddedBinaryReader.ReadInt32(387196), EmbeddedBinaryReader.ReadInt32(387200));
            this.panel2.Name = EmbeddedStringTable.ReadString(1358046);
            this.panel2.Padding = new Padding(EmbeddedBinaryReader.ReadInt32(387204), EmbeddedBinaryReader.ReadInt32(387208), EmbeddedBinaryReader.ReadInt32(387212), EmbeddedBinaryReader.ReadInt32(387216));
            this.panel2.RowCount = EmbeddedBinaryReader.ReadInt32(387220);
            this.panel2.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(387224), EmbeddedBinaryReader.ReadSingle(387228)));
            this.panel2.RowStyles.Add(new RowStyle((SizeType)EmbeddedBinaryReader.ReadInt32(387232), EmbeddedBinaryReader.ReadSingle(387236)));
            this.panel2.Size = new Size(EmbeddedBinaryReader.ReadInt32(387240), EmbeddedBinaryReader.ReadInt32(387244));
            this.panel2.TabIndex = EmbeddedBinaryReader.ReadInt32(387248);

            this.lSyncInstalled.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(387252);
            this.lSyncInstalled.ForeColor = Color.Green;
            this.lSyncInstalled.Location = new Point(EmbeddedBinaryReader.ReadInt32(387256), EmbeddedBinaryReader.ReadInt32(387260));
            this.lSyncInstalled.Name = EmbeddedStringTable.ReadString(1358077);
            this.lSyncInstalled.Size = new Size(EmbeddedBinaryReader.ReadInt32(387264), EmbeddedBinaryReader.ReadInt32(387268));
            this.lSyncInstalled.TabIndex = EmbeddedBinaryReader.ReadInt32(387272);
            this.lSyncInstalled.Text = EmbeddedStringTable.ReadString(1358077);

            this.panel0.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387276);
            this.panel0.Location = new Point(EmbeddedBinaryReader.ReadInt32(387280), EmbeddedBinaryReader.ReadInt32(387284));
            this.panel0.Name = EmbeddedStringTable.ReadString(580);
            this.panel0.Size = new Size(EmbeddedBinaryReader.ReadInt32(387288), EmbeddedBinaryReader.ReadInt32(387292));
            this.panel0.TabIndex = EmbeddedBinaryReader.ReadInt32(387296);

            this.syncPresenceLog.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387300);
            this.syncPresenceLog.Expanded = EmbeddedBinaryReader.ReadInt32(387304) != 0;
            this.syncPresenceLog.Font = new Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(387308), (FontStyle)EmbeddedBinaryReader.ReadInt32(387312), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(387316), (byte)EmbeddedBinaryReader.ReadInt32(387320));
            this.syncPresenceLog.Location = new Point(EmbeddedBinaryReader.ReadInt32(387324), EmbeddedBinaryReader.ReadInt32(387328));
            this.syncPresenceLog.Name = EmbeddedStringTable.ReadString(1358104);
            this.syncPresenceLog.SectionTitle = EmbeddedStringTable.ReadString(1356472);
            this.syncPresenceLog.Size = new Size(EmbeddedBinaryReader.ReadInt32(387332), EmbeddedBinaryReader.ReadInt32(387336));
            this.syncPresenceLog.TabIndex = EmbeddedBinaryReader.ReadInt32(387340);

            this.settingsSeparator1.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387344);
            this.settingsSeparator1.LeftMargin = EmbeddedBinaryReader.ReadInt32(387348);
            this.settingsSeparator1.LineThickness = EmbeddedBinaryReader.ReadInt32(387352);
            this.settingsSeparator1.Location = new Point(EmbeddedBinaryReader.ReadInt32(387356), EmbeddedBinaryReader.ReadInt32(387360));
            this.settingsSeparator1.Name = EmbeddedStringTable.ReadString(1351406);
            this.settingsSeparator1.Size = new Size(EmbeddedBinaryReader.ReadInt32(387364), EmbeddedBinaryReader.ReadInt32(387368));
            this.settingsSeparator1.TabIndex = EmbeddedBinaryReader.ReadInt32(387372);

            this.syncSynchronizationOptions1.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387376);
            this.syncSynchronizationOptions1.Expanded = EmbeddedBinaryReader.ReadInt32(387380) != 0;
            this.syncSynchronizationOptions1.Font = new Font(EmbeddedStringTable.ReadString(1356420), EmbeddedBinaryReader.ReadSingle(387384), (FontStyle)EmbeddedBinaryReader.ReadInt32(387388), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(387392), (byte)EmbeddedBinaryReader.ReadInt32(387396));
            this.syncSynchronizationOptions1.Location = new Point(EmbeddedBinaryReader.ReadInt32(387400), EmbeddedBinaryReader.ReadInt32(387404));
            this.syncSynchronizationOptions1.Name = EmbeddedStringTable.ReadString(1358141);
            this.syncSynchronizationOptions1.SectionTitle = EmbeddedStringTable.ReadString(1356347);
            this.syncSynchronizationOptions1.Size = new Size(EmbeddedBinaryReader.ReadInt32(387408), EmbeddedBinaryReader.ReadInt32(387412));
            this.syncSynchronizationOptions1.TabIndex = EmbeddedBinaryReader.ReadInt32(387416);

            this.settingsSeparator2.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387420);
            this.settingsSeparator2.LeftMargin = EmbeddedBinaryReader.ReadInt32(387424);
            this.settingsSeparator2.LineThickness = EmbeddedBinaryReader.ReadInt32(387428);
            this.settingsSeparator2.Location = new Point(EmbeddedBinaryReader.ReadInt32(387432), EmbeddedBinaryReader.ReadInt32(387436));
            this.settingsSeparator2.Name = EmbeddedStringTable.ReadString(718);
            this.settingsSeparator2.Size = new Size(EmbeddedBinaryReader.ReadInt32(387440), EmbeddedBinaryReader.ReadInt32(387444));
            this.settingsSeparator2.TabIndex = EmbeddedBinaryReader.ReadInt32(387448);

            this.syncClickToDial.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387452);
            this.syncClickToDial.Expanded = EmbeddedBinaryReader.ReadInt32(387456) != 0;
            this.syncClickToDial.Font = new Font(EmbeddedStringTable.ReadString(1356420), EmbeddedBinaryReader.ReadSingle(387460), (FontStyle)EmbeddedBinaryReader.ReadInt32(387464), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(387468), (byte)EmbeddedBinaryReader.ReadInt32(387472));
            this.syncClickToDial.Location = new Point(EmbeddedBinaryReader.ReadInt32(387476), EmbeddedBinaryReader.ReadInt32(387480));
            this.syncClickToDial.Name = EmbeddedStringTable.ReadString(1358188);
            this.syncClickToDial.SectionTitle = EmbeddedStringTable.ReadString(1357115);
            this.syncClickToDial.Size = new Size(EmbeddedBinaryReader.ReadInt32(387484), EmbeddedBinaryReader.ReadInt32(387488));
            this.syncClickToDial.TabIndex = EmbeddedBinaryReader.ReadInt32(387492);

            this.settingsSeparator3.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387496);
            this.settingsSeparator3.LeftMargin = EmbeddedBinaryReader.ReadInt32(387500);
            this.settingsSeparator3.LineThickness = EmbeddedBinaryReader.ReadInt32(387504);
            this.settingsSeparator3.Location = new Point(EmbeddedBinaryReader.ReadInt32(387508), EmbeddedBinaryReader.ReadInt32(387512));
            this.settingsSeparator3.Name = EmbeddedStringTable.ReadString(1350407);
            this.settingsSeparator3.Size = new Size(EmbeddedBinaryReader.ReadInt32(387516), EmbeddedBinaryReader.ReadInt32(387520));
            this.settingsSeparator3.TabIndex = EmbeddedBinaryReader.ReadInt32(387524);

            this.lSyncNotInstalled.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(387528);
            this.lSyncNotInstalled.ForeColor = Color.Black;
            this.lSyncNotInstalled.Location = new Point(EmbeddedBinaryReader.ReadInt32(387532), EmbeddedBinaryReader.ReadInt32(387536));
            this.lSyncNotInstalled.Name = EmbeddedStringTable.ReadString(1356656);
            this.lSyncNotInstalled.Padding = new Padding(EmbeddedBinaryReader.ReadInt32(387540), EmbeddedBinaryReader.ReadInt32(387544), EmbeddedBinaryReader.ReadInt32(387548), EmbeddedBinaryReader.ReadInt32(387552));
            this.lSyncNotInstalled.Size = new Size(EmbeddedBinaryReader.ReadInt32(387556), EmbeddedBinaryReader.ReadInt32(387560));
            this.lSyncNotInstalled.TabIndex = EmbeddedBinaryReader.ReadInt32(387564);
            this.lSyncNotInstalled.Text = EmbeddedStringTable.ReadString(1356677);

            this.AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(387568), EmbeddedBinaryReader.ReadSingle(387572));
            this.AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(387576);
            this.Controls.Add(this.panel0);
            this.Controls.Add(this.syncPresenceLog);
            this.Controls.Add(this.settingsSeparator1);
            this.Controls.Add(this.syncSynchronizationOptions1);
            this.Controls.Add(this.settingsSeparator2);
            this.Controls.Add(this.syncClickToDial);
            this.Controls.Add(this.settingsSeparator3);
            this.Controls.Add(this.lSyncNotInstalled);
            this.Controls.Add(this.panel2);
            this.Name = EmbeddedStringTable.ReadString(1358225);
            this.Padding = new Padding(EmbeddedBinaryReader.ReadInt32(387580), EmbeddedBinaryReader.ReadInt32(387584), EmbeddedBinaryReader.ReadInt32(387588), EmbeddedBinaryReader.ReadInt32(387592));
            this.Size = new Size(EmbeddedBinaryReader.ReadInt32(387596), EmbeddedBinaryReader.ReadInt32(387600));
            ((ISupportInitialize)this.pbCheckMark).EndInit();
            this.panel2.ResumeLayout(EmbeddedBinaryReader.ReadInt32(387604) != 0);
            this.ResumeLayout(EmbeddedBinaryReader.ReadInt32(387608) != 0);
        }
    }
}
