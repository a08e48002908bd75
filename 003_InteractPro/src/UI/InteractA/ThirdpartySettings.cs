/*
 * A settings panel for third-party command rules that hands one configuration element to a rule
 * editor section and a troubleshooting section and keeps the two in step. The rule editor gets a
 * clone of the element, while DataItem reads the uncloned element held by the base panel.
 * ItemChanged is passed to the rule editor as a callback, and it copies the edited commands into
 * DataItem. Both the base DataChanged event and the rule editor's own DataChanged event lead to
 * UpdateState. UpdateState refreshes troubleshooting and enables it only while the rule editor
 * reports Automatic.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.InteractALib;
using Singletons;

namespace Fensatix.Interact.UI
{
    public class ThirdpartySettings : ConfigurationPanel
    {
        #region Properties...
        /// <summary>
        /// Guards OnLoad so its handlers are attached only once; without it, each later load would
        /// add another rule-editor subscription and run UpdateState once more per change.
        /// </summary>
        private bool initialized = false;
        private PfkAndAppearanceConfiguration fPhoneConfig;
        /// <summary>
        /// Clone of the assigned element that the rule editor works on; the ConfigElement getter
        /// returns this clone, not DataItem.
        /// </summary>
        private Fensatix.Interact.Data.ThirdpartyConfigurationElement fConfigElement;
        private System.ComponentModel.IContainer components;
        private PanelEx panelEx2;
        private ThPtyDescription thPtyDescription1;
        private PanelEx ECC;
        private SettingsSeparator settingsSeparator1;
        private ThPtyProblemSolving thPtyProblemSolving1;
        private ThPtyRuleAggregator thPtyRuleAggregator1;

        /// <summary>
        /// whether third-party commands run (pop) on an inbound call
        /// </summary>
        public bool PopOnInboundCall { get; set; }

        /// <summary>
        /// the number format ($EXTDID style) used when a command dials
        /// </summary>
        public string DialFormat { get; set; }

        /// <summary>
        /// creates the panel
        /// </summary>
        public ThirdpartySettings()
        {
            this.InitializeComponent();
            this.DataItemChanged += new EventHandler(DataItem_Changed);
        }

        /// <summary>
        /// gets or sets the associated configuration element
        public Data.ThirdpartyConfigurationElement ConfigElement
        {
            get
            {
                return this.fConfigElement;
            }
            set
            {
                // Assigning the element the base already holds does nothing, so the rule editor
                // keeps its current clone and any edits in it.
                if (value == DataItem)
                    return;
                // The clone is made before the base is updated, and only the clone goes to the
                // rule editor; edits reach DataItem later through SetCommands in ItemChanged.
                this.fConfigElement = value.Clone() as Data.ThirdpartyConfigurationElement;
                base.ConfigElement = value;

                // Reaching this line needs a non-null value, because Clone is called on it two
                // lines above.
                this.thPtyRuleAggregator1.SetDataItem(this.fConfigElement);
            }
        }
        /// <summary>
        /// gets or sets the associated phone configuration
        public PfkAndAppearanceConfiguration PhoneConfig
        {
            get { return fPhoneConfig; }
            set
            {
                fPhoneConfig = value;
                this.thPtyRuleAggregator1.SetPhoneConfig(value);
            }
        }

        /// <summary>
        /// the element the panel shows and saves
        /// </summary>
        private Data.ThirdpartyConfigurationElement DataItem => base.ConfigElement as Data.ThirdpartyConfigurationElement;

        /// <summary>
        /// raised when the element changes
        /// </summary>
        private event EventHandler DataItemChanged
        {
            // Adds no event of its own: subscribing here subscribes to the base DataChanged event,
            // which is how the constructor ties base changes to UpdateState.
            add { this.DataChanged += value; }
            remove { this.DataChanged -= value; }
        }

        /// <summary>
        /// whether the sections that need a rule (troubleshooting) are enabled
        /// </summary>
        private bool GroupEnabled
        {
            get { return this.thPtyProblemSolving1.Enabled; }
            set { this.thPtyProblemSolving1.Enabled = value; }
        }

        /// <summary>
        /// the rules were edited: the element takes them, to be applied and saved
        /// </summary>
        private void ItemChanged(Data.ThirdpartyConfigurationElement element)
        {
            // The callback is ignored before an element is assigned, or when it passes no element.
            if (DataItem == null || element == null)
                return;
            DataItem.SetCommands(element);
            // Apply is enabled only when both conditions hold; for example, changed but invalid
            // data gives false, and valid but unchanged data also gives false.
            this.ApplyEnabled = this.IsDataChanged && DataItem.IsDataValid;
        }
        #endregion

        /// <summary>
        /// load in the default configuration
        public override void LoadDefaults()
        {
            // Both sections reset from DataItem before the base resets. The enabled state is
            // computed last, so it reflects the rule editor's Automatic value after the reset.
            this.thPtyRuleAggregator1.LoadDefaults(this.DataItem);
            this.thPtyProblemSolving1.LoadDefaults(this.DataItem);
            base.LoadDefaults();
            DetermineGroupEnable();
        }
        /// <summary>
        /// set the controls from the configuration element
        protected override void SetControlsFromConfigurationElement()
        {
            // ItemChanged goes to the rule editor with the element, so that its edits can be
            // written back into DataItem.
            this.thPtyRuleAggregator1.GetDataItem(this.DataItem, this.ItemChanged);
            this.thPtyProblemSolving1.GetDataItem(this.DataItem);

            // Brings troubleshooting and the enabled state in line with the element that was just
            // loaded.
            UpdateState();
        }

        /// <summary>
        /// handles a data item change
        void DataItem_Changed(object sender, EventArgs e)
        {
            this.UpdateState();
        }

        /// <summary>
        /// handles a change of the rule settings
        /// </summary>
        /// <param name="element">the changed configuration element</param>
        void thPtyRuleAggregator1_DataChanged(Data.ThirdpartyConfigurationElement element)
        {
            this.UpdateState();
        }

        /// <summary>
        /// handles determining whether the panel is enabled
        /// </summary>
        private void DetermineGroupEnable()
        {
            // Troubleshooting is enabled exactly when the rule editor is in Automatic mode, and
            // disabled otherwise.
            this.GroupEnabled = this.thPtyRuleAggregator1.Automatic;
        }

        /// <summary>
        /// refreshes the troubleshooting section and the enabled state
        /// </summary>
        private void UpdateState()
        {
            // Troubleshooting is refreshed before the enabled state is set, so both come from the
            // same DataItem.
            this.thPtyProblemSolving1.RefreshState(this.DataItem);
            DetermineGroupEnable();
        }

        /// <summary>
        /// applies the section titles and the background colors
        /// </summary>
        private void ApplyAppearance()
        {
            this.thPtyDescription1.SectionTitle = Properties.Resources.ThirdpartyDescriptionTitle;
            this.thPtyProblemSolving1.SectionTitle = Properties.Resources.ThirdpartyProblemSolvingTitle;
            this.ECC.BackColor = ThemeColors.PanelBackground;
            this.BackColor = ThemeColors.PanelBackground;
        }

        /// <summary>
        /// Saves the window settings to the settings store,
        /// to be restored with RestoreExpandedSections
        /// </summary>
        /// <param name="expandedSections">Key is the section name, value is expanded state</param>
        public override void SaveExpandedSections(Dictionary<string, bool> expandedSections)
        {
            // All three sections write their own entries into the shared dictionary, keyed by
            // section name.
            this.thPtyDescription1.SaveExpandedState(expandedSections);
            this.thPtyRuleAggregator1.SaveExpandedState(expandedSections);
            this.thPtyProblemSolving1.SaveExpandedState(expandedSections);
        }

        /// <summary>
        /// Loads the window settings, as persisted to the settings store
        /// with SaveExpandedSections
        /// </summary>
        /// <param name="expandedSections">Key is the section name, value is expanded state</param>
        public override void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
        {
            this.thPtyDescription1.RestoreExpandedState(expandedSections);
            this.thPtyRuleAggregator1.RestoreExpandedState(expandedSections);
            this.thPtyProblemSolving1.RestoreExpandedState(expandedSections);
            // Restoring expanded states can change section heights, so the layout handler runs
            // again to resize the panel.
            this.panelFensatix_LocationChanged(this, new EventArgs());
        }


        /// <summary>
        /// Cleans up dispose
        /// </summary>
        /// <param name="disposing">true if disposing, false otherwise</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// ECC.LocationChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelFensatix_LocationChanged(object sender, EventArgs e)
        {
            // ECC's Top is used as the height of the content above it. For example, with
            // panelEx2.Top 0 and ECC.Top 480, both this panel and panelEx2 become 480 high.
            this.Height = this.panelEx2.Top + this.ECC.Top;
            this.panelEx2.Height = this.ECC.Top;
        }

        /// <summary>
        /// when loaded, color
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!initialized)
            {
                try
                {
                    // The flag is set before the setup work, so a failure below is not retried on
                    // a later load.
                    this.initialized = true;
                    this.ApplyAppearance();
                    // The rule editor's change event is wired here, not in the constructor, and
                    // the initialized flag keeps it to a single subscription.
                    this.thPtyRuleAggregator1.DataChanged += new ThPtyRuleAggregator.DataChangedHandler(thPtyRuleAggregator1_DataChanged);
                    this.ECC.LocationChanged += new EventHandler(panelFensatix_LocationChanged);
                    // Runs the layout once at load, because LocationChanged fires only on later
                    // moves.
                    this.panelFensatix_LocationChanged(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    // A setup failure is shown to the user and not rethrown. Any handlers that
                    // were not attached before the failure stay unattached.
                    MessageBox.Show(this, Localization.Localize(ex.Message, this.Name + ":OnLoad-Exception"), Localization.Localize("Unhanled Exception"));
                }
            }
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx2 = new PanelEx();
            this.ECC = new PanelEx();
            this.settingsSeparator1 = new SettingsSeparator();
            this.thPtyProblemSolving1 = new ThPtyProblemSolving();
            this.thPtyRuleAggregator1 = new ThPtyRuleAggregator();
            this.thPtyDescription1 = new ThPtyDescription();
            this.panelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx2
            // 
            this.panelEx2.Controls.Add(this.ECC);
            this.panelEx2.Controls.Add(this.thPtyProblemSolving1);
            this.panelEx2.Controls.Add(this.thPtyRuleAggregator1);
            this.panelEx2.Controls.Add(this.settingsSeparator1);
            this.panelEx2.Controls.Add(this.thPtyDescription1);
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx2.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(390696);
            this.panelEx2.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(390700), EmbeddedBinaryReader.ReadInt32(390704));
            this.panelEx2.Name = EmbeddedStringTable.ReadString(4176);
            this.panelEx2.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390708), EmbeddedBinaryReader.ReadInt32(390712));
            this.panelEx2.TabIndex = EmbeddedBinaryReader.ReadInt32(390716);
            this.panelEx2.Text = EmbeddedStringTable.ReadString(4197);
            // 
            // ECC
            // 
            this.ECC.DisabledBackColor = System.Drawing.Color.Empty;
            this.ECC.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(390720);
            this.ECC.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(390724), EmbeddedBinaryReader.ReadInt32(390728));
            this.ECC.Name = EmbeddedStringTable.ReadString(1360843);
            this.ECC.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390732), EmbeddedBinaryReader.ReadInt32(390736));
            this.ECC.TabIndex = EmbeddedBinaryReader.ReadInt32(390740);
            // 
            // settingsSeparator1
            // 
            this.settingsSeparator1.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(390744);
            this.settingsSeparator1.LeftIndent = EmbeddedBinaryReader.ReadInt32(390748);
            this.settingsSeparator1.LineThickness = EmbeddedBinaryReader.ReadInt32(390752);
            this.settingsSeparator1.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(390756), EmbeddedBinaryReader.ReadInt32(390760));
            this.settingsSeparator1.Name = EmbeddedStringTable.ReadString(1350407);
            this.settingsSeparator1.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390764), EmbeddedBinaryReader.ReadInt32(390768));
            this.settingsSeparator1.TabIndex = EmbeddedBinaryReader.ReadInt32(390772);
            // 
            // thPtyProblemSolving1
            // 
            this.thPtyProblemSolving1.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(390776);
            this.thPtyProblemSolving1.Expanded = EmbeddedBinaryReader.ReadInt32(390780) != 0;
            this.thPtyProblemSolving1.Font = new System.Drawing.Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(390784), (System.Drawing.FontStyle)EmbeddedBinaryReader.ReadInt32(390788), (System.Drawing.GraphicsUnit)EmbeddedBinaryReader.ReadInt32(390792), (byte)EmbeddedBinaryReader.ReadInt32(390796));
            this.thPtyProblemSolving1.IsCollapsible = EmbeddedBinaryReader.ReadInt32(390800) != 0;
            this.thPtyProblemSolving1.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(390804), EmbeddedBinaryReader.ReadInt32(390808));
            this.thPtyProblemSolving1.Name = EmbeddedStringTable.ReadString(1360896);
            this.thPtyProblemSolving1.SectionTitle = EmbeddedStringTable.ReadString(1356472);
            this.thPtyProblemSolving1.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390812), EmbeddedBinaryReader.ReadInt32(390816));
            this.thPtyProblemSolving1.TabIndex = EmbeddedBinaryReader.ReadInt32(390820);
            // 
            // thPtyRuleAggregator1
            // 
            this.thPtyRuleAggregator1.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(390824);
            this.thPtyRuleAggregator1.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(390828), EmbeddedBinaryReader.ReadInt32(390832));
            this.thPtyRuleAggregator1.Name = EmbeddedStringTable.ReadString(1360939);
            this.thPtyRuleAggregator1.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390836), EmbeddedBinaryReader.ReadInt32(390840));
            this.thPtyRuleAggregator1.TabIndex = EmbeddedBinaryReader.ReadInt32(390844);
            // 
            // thPtyDescription1
            // 
            this.thPtyDescription1.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(390848);
            this.thPtyDescription1.Expanded = EmbeddedBinaryReader.ReadInt32(390852) != 0;
            this.thPtyDescription1.Font = new System.Drawing.Font(EmbeddedStringTable.ReadString(4214), EmbeddedBinaryReader.ReadSingle(390856), (System.Drawing.FontStyle)EmbeddedBinaryReader.ReadInt32(390860), (System.Drawing.GraphicsUnit)EmbeddedBinaryReader.ReadInt32(390864), (byte)EmbeddedBinaryReader.ReadInt32(390868));
            this.thPtyDescription1.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(390872), EmbeddedBinaryReader.ReadInt32(390876));
            this.thPtyDescription1.Name = EmbeddedStringTable.ReadString(1360964);
            this.thPtyDescription1.SectionTitle = EmbeddedStringTable.ReadString(1361001);
            this.thPtyDescription1.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390880), EmbeddedBinaryReader.ReadInt32(390884));
            this.thPtyDescription1.TabIndex = EmbeddedBinaryReader.ReadInt32(390888);
            // 
            // ThirdpartySettings
            // 
            this.Controls.Add(this.panelEx2);
            this.Name = EmbeddedStringTable.ReadString(1361024);
            this.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(390892), EmbeddedBinaryReader.ReadInt32(390896));
            this.panelEx2.ResumeLayout(EmbeddedBinaryReader.ReadInt32(390900) != 0);
            this.ResumeLayout(EmbeddedBinaryReader.ReadInt32(390904) != 0);
        }
        #endregion
    }
}
