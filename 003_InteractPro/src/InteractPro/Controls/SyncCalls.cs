/*
 * A settings section that lets the user switch call synchronization on or off and choose the
 * presence state to apply during calls, editing a shared SyncConfigurationElement in place. The
 * constructor creates the controls, styles them and hooks their events. Before Shown is called, a
 * config must arrive through Config or SetControlsFromConfigurationElement and LyncClient must be
 * set, because Shown reads both. Shown rebuilds the text-to-availability map, refills the combo
 * box from it and selects the text for the stored availability. The checkbox and combo write
 * straight back into the config, and the controls stay disabled until the observed client reports
 * it is running.
 */
namespace Fensatix.Interact.UI
{
    using Fensatix.Interact.Data;
    using Fensatix.Interact.Logic.Sync.Adapters;
    using DevComponents.DotNetBar.Controls;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class SyncCalls : ExpandableSettingsSection
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, since BuildLayout and ConfigureEvents use the
        /// controls it creates.
        /// </summary>
        public SyncCalls()
        {
            this.InitializeComponent();
            this.BuildLayout();
            this.ConfigureEvents();
        }
        #endregion

        #region Var(iable)s

        /// <summary>
        /// Maps display text to availability; its keys are the combo items. Shown changes it in
        /// place: button-state entries are removed, custom activities are added by description, and
        /// a LokiActive entry may be added.
        /// </summary>
        private readonly Dictionary<string, UserSelectableLyncAvailability> availabilityStatuses = new Dictionary<string, UserSelectableLyncAvailability>
                                          {
                                              { Resources.Offline, UserSelectableLyncAvailability.Offline },
                                              { Resources.DoNotDisturb, UserSelectableLyncAvailability.DoNotDisturb },
                                              { Resources.NoAvailabilityUpdates, UserSelectableLyncAvailability.NoAvailabilityUpdates },
                                              { Resources.CustomActivityCollapsed, UserSelectableLyncAvailability.CustomActivityCollapsed },
                                              { Resources.CustomActivityVisible, UserSelectableLyncAvailability.CustomActivityVisible },
                                              { Resources.SoftPhone, UserSelectableLyncAvailability.SoftPhone },
                                              { Resources.SoftPhoneRinging, UserSelectableLyncAvailability.SoftPhoneRinging },
                                              { Resources.Conferencing, UserSelectableLyncAvailability.Conferencing },
                                          };

        /// <summary>
        /// Only the first element passed in is kept, and the handlers edit that element directly.
        /// </summary>
        private Data.SyncConfigurationElement config;

        private LyncClientAdapter lyncClient;

        #endregion

        #region Properties

        protected override string SectionId
        {
            get { return "SyncCalls"; }
        }

        /// <summary>
        /// The getter is private; AddLyncCustomStates reads it during Shown.
        /// </summary>
        public LyncClientAdapter LyncClient
        {
            private get
            {
                return this.lyncClient;
            }

            set
            {
                this.lyncClient = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Applies the localized texts, fonts and colors. Call after
        /// the form is initialized.
        /// </summary>
        private void BuildLayout()
        {
            this.lblSelectPresenceChange.Text = Resources.SelectPresenceChange;
            this.checkboxX1.Text = Resources.SyncCallsSync;
            // The combo and label share one font, while the checkbox gets its own font at
            // paragraph size.
            var font = FontHelper.Instance.CreateBulkCollectionFont(FontStyle.Regular, Rules.OptionLabelTextSize);
            this.presenceStatuses.Font = font;
            this.lblSelectPresenceChange.Font = font;
            this.checkboxX1.Font = FontHelper.Instance.CreateBulkCollectionFont(FontStyle.Regular, Rules.NormalParagraphTextSize);
            this.lblSelectPresenceChange.ForeColor = Rules.OptionLabelTextColor;
            this.BackColor = Rules.OptionAreaBackColor;
            this.checkboxX1.TextColor = Rules.HeavyTextBrush;
            this.presenceStatuses.ForeColor = Rules.HeavyTextBrush;
            this.presenceStatuses.BackColor = Rules.LightPanelColor;
            this.BackColor = Rules.OptionAreaBackColor;
            // The section height follows the table from now on, and is also set once here.
            this.settingsTable.SizeChanged += this.settingsTable_SizeChanged;
            this.ReSizeHeight();
        }

        private int ReSizeHeight()
        {
            int result;
            // The height is the content panel top plus the table bottom: a panel top of 98 and a
            // table bottom of 57 give 155.
            this.SetHeight(result = panelContent.Top + this.settingsTable.Bottom);
            return result;
        }

        /// <summary>
        /// Configures the events. Call after
        /// the form is initialized.
        /// </summary>
        private void ConfigureEvents()
        {
            this.checkboxX1.CheckedChanged += this.OnShouldSynchronizeCallsChanged;
            this.presenceStatuses.SelectedIndexChanged += this.OnPresenceBehaviorChanged;
        }

        /// <summary>
        /// Sets the controls from configuration element.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public void SetControlsFromConfigurationElement(SyncConfigurationElement config)
        {
            // Later calls keep the first config, but the checkbox is still re-read from it.
            if (this.config == null)
            {
                this.config = config;
            }

            // If this changes Checked, CheckedChanged fires, writes the same value back and
            // updates the enabled states; SetControlsEnabled then runs again below.
            this.checkboxX1.Checked = this.config.ShouldSynchronize;
            this.SetControlsEnabled();
        }

        public void Shown()
        {
            // The map is rebuilt before the combo is refilled, so the items match the current
            // custom activities. Setting Text then selects the matching item.
            this.AddAvailabilityStates();
            this.ClearAvailabilityStatuses(this.presenceStatuses);
            this.presenceStatuses.Text = this.GetAvailabilityDescription(this.config.CurrentAvailability);
        }

        private void ClearAvailabilityStatuses(ComboBox toClear)
        {
            // Items follow the dictionary's enumeration order.
            toClear.Items.Clear();
            toClear.Items.AddRange(this.availabilityStatuses.Keys.Cast<object>().ToArray());
        }

        private void AddAvailabilityStates()
        {
            // CleanUpStatuses removes every button-state entry, including the four built-in ones
            // and any earlier LokiActive entry. Custom activities are then added, and LokiActive
            // comes last so it can check the rebuilt values.
            this.CleanUpStatuses();
            this.AddLyncCustomStates();
            this.AddLokiStateIfNeeded(this.config.CurrentAvailability);
        }

        private void AddLokiStateIfNeeded(UserSelectableLyncAvailability stateToCheckFor)
        {
            if (this.availabilityStatuses.ContainsKey(Resources.LokiActive))
            {
                return;
            }

            // Only a button-state availability that no other entry maps to gets one LokiActive
            // entry. For example, a stored Conferencing leaves a single LokiActive item standing
            // for Conferencing.
            if (IsButtonState(stateToCheckFor))
            {
                if (!this.availabilityStatuses.ContainsValue(stateToCheckFor))
                {
                    this.availabilityStatuses.Add(Resources.LokiActive, stateToCheckFor);
                }
            }
        }

        private void CleanUpStatuses()
        {
            // ToList takes a copy of the keys first, because removing entries while the dictionary
            // is being enumerated throws.
            foreach (var removeSelection in this.availabilityStatuses.Where(kvp => IsButtonState(kvp.Value)).Select(status => status.Key).ToList())
            {
                this.availabilityStatuses.Remove(removeSelection);
            }
        }

        private static bool IsButtonState(UserSelectableLyncAvailability availabilityToCheck)
        {
            return availabilityToCheck == UserSelectableLyncAvailability.SoftPhone ||
                   availabilityToCheck == UserSelectableLyncAvailability.SoftPhoneRinging ||
                   availabilityToCheck == UserSelectableLyncAvailability.NoAvailabilityUpdates ||
                   availabilityToCheck == UserSelectableLyncAvailability.Conferencing;
        }

        private void AddLyncCustomStates()
        {
            // While the client is not connected, no custom activities are added and the combo
            // lists only the remaining built-in entries.
            if (!this.LyncClient.IsConnected)
            {
                return;
            }

            foreach (CustomLyncActivity customState in this.LyncClient.CustomActivities)
            {
                // The indexer overwrites on a duplicate description instead of throwing, so
                // calling Shown again refreshes the entries.
                this.availabilityStatuses[customState.Description] = GetAvailabilityFromLyncIndex(customState.LyncIndex);
            }
        }

        private static UserSelectableLyncAvailability GetAvailabilityFromLyncIndex(int lyncIndex)
        {
            // Shifts the Lync index onto the enum range that starts at FirstCustomActivity. An
            // index equal to FIRST_INDEX gives FirstCustomActivity, and FIRST_INDEX + 2 gives
            // FirstCustomActivity + 2. The result may not be a named member.
            return (UserSelectableLyncAvailability)((int)UserSelectableLyncAvailability.FirstCustomActivity + lyncIndex - (int)LyncIndex.FIRST_INDEX);
        }

        private string GetAvailabilityDescription(UserSelectableLyncAvailability availability)
        {
            // For a button state, the LokiActive text is shown when that entry exists.
            if (IsButtonState(availability))
            {
                if (this.availabilityStatuses.ContainsKey(Resources.LokiActive))
                {
                    return Resources.LokiActive;
                }
            }

            if (!this.availabilityStatuses.ContainsValue(availability))
            {
                return string.Empty;
            }

            // The ContainsValue check above ensures that First finds a key; when several keys
            // share the value, the first in enumeration order wins.
            return this.availabilityStatuses.Keys.First(x => this.availabilityStatuses[x] == availability);
        }

        private void OnShouldSynchronizeCallsChanged(object sender, EventArgs e)
        {
            this.config.ShouldSynchronize = this.checkboxX1.Checked;
            this.SetControlsEnabled();
        }

        private void SetControlsEnabled()
        {
            // The checkbox needs only a running client; the label and combo also need
            // synchronization turned on.
            bool isLyncRunning = this.LyncIsRunning();

            this.checkboxX1.Enabled = isLyncRunning;
            this.lblSelectPresenceChange.Enabled = (this.config.ShouldSynchronize & isLyncRunning);
            this.presenceStatuses.Enabled = this.config.ShouldSynchronize & isLyncRunning;
            // evt is declared before it is assigned so the handler can remove itself. It fires
            // once on ClientStarted and then re-evaluates the states. Each call made while the
            // client is down adds another such one-shot handler.
            if (!this.LyncIsRunning())
            {
                EventHandler evt = null;
                evt = delegate
                    {
                        Rules.ObservedClientManager.ClientStarted -= evt;
                        this.SetControlsEnabled();
                    };
                Rules.ObservedClientManager.ClientStarted += evt;
            }
        }

        private void OnPresenceBehaviorChanged(object sender, EventArgs e)
        {
            // Looks up the availability for the selected item text and stores it in the shared
            // config.
            this.config.CurrentAvailability = this.availabilityStatuses[this.presenceStatuses.Text];
        }

        /// <summary>
        /// Sets the enabled value of this screen
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void SetEnabled(bool enabled)
        {
            // Only the checkbox changes here. Its CheckedChanged handler updates the config and
            // the enabled states.
            this.checkboxX1.Checked = enabled;
        }

        public SyncConfigurationElement Config
        {
            // Write-only; the same first-config-wins rule applies.
            set { this.SetControlsFromConfigurationElement(value); }
        }

        public bool CheckState
        {
            get { return this.checkboxX1.Checked; }
            // Reads the checkbox directly, and writes through SetEnabled so the config follows.
            set { this.SetEnabled(value); }
        }

        /// <summary>
        /// Lays the section out again (its height follows the settings table).
        /// </summary>
        public void RecalculateLayout()
        {
            // Laying the table out first makes its Bottom current before the height is measured.
            this.settingsTable.PerformLayout();
            this.ReSizeHeight();
        }

        private bool LyncIsRunning()
        {
            // Uses the shared observed client manager, not LyncClient.IsConnected, which is a
            // separate check.
            return Rules.ObservedClientManager.IsClientRunning;
        }

        #endregion

        #region Framework non-sense
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SyncCalls));

            this.checkboxX1 = new CheckBoxX();
            this.lblSelectPresenceChange = new Label();
            this.presenceStatuses = new ComboBoxEx();
            this.labelTableLayout = new TableLayoutPanel();
            this.settingsTable = new TableLayoutPanel();
            ((ISupportInitialize)this.pctTriangle).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.labelTableLayout.SuspendLayout();
            this.settingsTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctTriangle
            // 
            this.pctTriangle.Image = ((Image)(resources.GetObject("pctTriangle.Image")));
            // 
            // lblSectionName
            // 
            this.lblSectionName.Size = new System.Drawing.Size(215, 36);
            this.lblSectionName.Text = "SyncCallsHeading";
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new System.Drawing.Size(458, 38);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.settingsTable);
            this.panelContent.Padding = new Padding(18, 20, 3, 20);
            this.panelContent.Size = new System.Drawing.Size(458, 92);
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Controls.Add(this.labelTableLayout);
            this.panelHeaderDock.Size = new System.Drawing.Size(458, 130);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelHeader, 3);
            this.panelHeaderDock.Controls.SetChildIndex(this.labelTableLayout, 2);
            // 
            // checkboxX1
            // 
            this.checkboxX1.AutoSize = true;
            this.checkboxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkboxX1.ForeColor = System.Drawing.Color.Silver;
            this.checkboxX1.Location = new System.Drawing.Point(20, 20);
            this.checkboxX1.Name = "checkboxX1";
            this.checkboxX1.Size = new System.Drawing.Size(95, 28);
            this.checkboxX1.TabIndex = 4;
            this.checkboxX1.Text = "SyncCalls";
            // 
            // lblSelectPresenceChange
            // 
            this.lblSelectPresenceChange.Anchor = AnchorStyles.Left;
            this.lblSelectPresenceChange.AutoSize = true;
            this.lblSelectPresenceChange.ForeColor = System.Drawing.Color.Black;
            this.lblSelectPresenceChange.Location = new System.Drawing.Point(3, 11);
            this.lblSelectPresenceChange.Margin = new Padding(3, 0, 3, 0);
            this.lblSelectPresenceChange.Name = "lblSelectPresenceChange";
            this.lblSelectPresenceChange.Size = new System.Drawing.Size(148, 23);
            this.lblSelectPresenceChange.TabIndex = 0;
            this.lblSelectPresenceChange.Text = "SelectPresenceChange";
            // 
            // presenceStatuses
            // 
            this.presenceStatuses.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.presenceStatuses.DrawMode = DrawMode.OwnerDrawFixed;
            this.presenceStatuses.DropDownStyle = ComboBoxStyle.DropDownList;
            this.presenceStatuses.ForeColor = Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.presenceStatuses.FormattingEnabled = true;
            this.presenceStatuses.ItemHeight = 13;
            this.presenceStatuses.Location = new System.Drawing.Point(157, 10);
            this.presenceStatuses.Margin = new Padding(3, 10, 19, 10);
            this.presenceStatuses.Name = "presenceStatuses";
            this.presenceStatuses.Size = new System.Drawing.Size(297, 19);
            this.presenceStatuses.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.presenceStatuses.TabIndex = 1;
            // 
            // labelTableLayout
            // 
            this.labelTableLayout.ColumnCount = 1;
            this.labelTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.labelTableLayout.ColumnStyles.Add(new ColumnStyle());
            this.labelTableLayout.Controls.Add(this.checkboxX1, 0, 0);
            this.labelTableLayout.Dock = DockStyle.Top;
            this.labelTableLayout.Location = new System.Drawing.Point(0, 38);
            this.labelTableLayout.Name = "labelTableLayout";
            this.labelTableLayout.RowCount = 1;
            this.labelTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.labelTableLayout.Size = new System.Drawing.Size(458, 60);
            this.labelTableLayout.TabIndex = 1;
            // 
            // settingsTable
            // 
            this.settingsTable.AutoSize = true;
            this.settingsTable.ColumnCount = 2;
            this.settingsTable.ColumnStyles.Add(new ColumnStyle());
            this.settingsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.settingsTable.Controls.Add(this.lblSelectPresenceChange, 0, 0);
            this.settingsTable.Controls.Add(this.presenceStatuses, 1, 0);
            this.settingsTable.Dock = DockStyle.Top;
            this.settingsTable.Location = new System.Drawing.Point(18, 20);
            this.settingsTable.Name = "settingsTable";
            this.settingsTable.RowCount = 1;
            this.settingsTable.RowStyles.Add(new RowStyle());
            this.settingsTable.Size = new System.Drawing.Size(437, 37);
            this.settingsTable.TabIndex = 0;
            // 
            // SyncCalls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "SyncCalls";
            this.SectionName = "SyncCallsHeading";
            this.Size = new System.Drawing.Size(460, 190);
            this.Controls.SetChildIndex(this.panelHeaderDock, 0);
            this.Controls.SetChildIndex(this.panelContent, 0);
            ((ISupportInitialize)this.pctTriangle).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeaderDock.ResumeLayout(false);
            this.panelHeaderDock.PerformLayout();
            this.labelTableLayout.ResumeLayout(false);
            this.labelTableLayout.PerformLayout();
            this.settingsTable.ResumeLayout(false);
            this.settingsTable.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Keeps the section height following the table as its size changes.
        /// </summary>
        private void settingsTable_SizeChanged(object sender, EventArgs e)
        {
            this.ReSizeHeight();
        }
        #endregion

        private IContainer components = null;
        private CheckBoxX checkboxX1;
        private Label lblSelectPresenceChange;
        /// <summary>
        /// Its items are the keys of availabilityStatuses, set in Shown.
        /// </summary>
        private ComboBoxEx presenceStatuses;
        private TableLayoutPanel labelTableLayout;
        private TableLayoutPanel settingsTable;
    }
}
