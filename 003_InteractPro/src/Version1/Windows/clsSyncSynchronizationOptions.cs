/*
 * Builds the Synchronization settings section, an expandable panel that stacks five child sync
 * sections (calls, presence, do-not-disturb, appointments, overrides) under a description label
 * and a pair of Check All / Uncheck All links. After construction, a caller passes a
 * SyncConfigurationElement to SetControlsFromConfigurationElement, which hands the same object to
 * every child section. The section's own height is recomputed from the top of the one-pixel panel1
 * strip whenever that strip moves, plus SummaryHeightPadding. Expanded-state saving and restoring
 * runs on this section first and then on each child in a fixed order.
 */
#region

using Singletons;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.Adapters;

#endregion

namespace Fensatix.Interact.UI
{
    /// <summary>
    ///     Contains the sync sections to control synchronization of Fensatix Interact with the user's Microsoft
    ///     Outlook account.
    /// </summary>
    public class SyncSynchronizationOptions : ExpandableSettingsSection
    {
        /// <summary>
        /// Keeps only the first configuration passed in, so UpdateDisplay can later re-apply it.
        /// </summary>
        private SyncConfigurationElement _config;
        private readonly Font _boldFont;
        private readonly Font _subtextFont;
        private bool _subscribedToConfig;
        private IContainer components;
        private AutoSizingLabel lblDescription;
        private SyncPresence presence;
        private SyncCalls calls;
        private SyncAppointments appointments;
        private SyncOverrides overrides;
        private SyncDnd sectionDnd;
        private Panel panel1;
        private ClickableLabel clickCheckAll;
        private ClickableLabel clickUncheckAll;
        private TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Read once per instance at construction; SetHeaderSummaryLocation adds it to the
        /// separator's top to get the section height.
        /// </summary>
        protected int SummaryHeightPadding = EmbeddedBinaryReader.ReadInt32(385436);

        public SyncSynchronizationOptions()
        {
            // Must run first: InitializeControls and SubscribeToControlEvents dereference the
            // controls this call creates.
            this.InitializeComponent();

            _boldFont = FontHelper.Instance.Font(FontStyle.Bold, 9.75f);
            // Shares the bold font's family, so the family follows whatever FontHelper returns.
            _subtextFont = new Font(_boldFont.FontFamily, 9f, FontStyle.Italic);
            this.InitializeControls();
            this.SubscribeToControlEvents();
        }

        protected override string SectionId
        {
            get { return "uiSyncOptionsSection"; }
        }

        public LyncClientAdapter LyncClient
        {
            set
            {
                // Only the calls section receives the client; the setter has no getter, so the
                // value is not kept here.
                this.calls.LyncClient = value;
            }
        }

        /// <summary>
        ///     Initializes control display state and values
        /// </summary>
        private void InitializeControls()
        {
            this.calls.SectionTitle = Resources.UiSyncCallsSectionTitle;
            this.presence.SectionTitle = Resources.UiSyncPresenceSectionTitle;
            this.sectionDnd.SectionTitle = Resources.UiSyncDndSectionTitle;
            this.overrides.SectionTitle = Resources.UiSyncOverridesSectionTitle;
            this.appointments.SectionTitle = Resources.UiSyncAppointmentsSectionTitle;
            // Resource strings overwrite the literal texts set in InitializeComponent.
            this.lblDescription.Text = Resources.SyncOptionsDescription;
            this.clickCheckAll.Text = Resources.UiSyncOptionsCheckAll;
            this.clickUncheckAll.Text = Resources.UiSyncOptionsUncheckAll;

            Font subTextFont = FontHelper.Instance.Font(FontStyle.Regular, 9f);
            this.lblDescription.Font = subTextFont;
            this.clickCheckAll.Font = this._boldFont;
            this.clickUncheckAll.Font = this._boldFont;

            this.BackColor = ThemeSupport.ContentBackground;
            this.lblDescription.ForeColor = ThemeSupport.ForegroundText;
            this.clickCheckAll.ForeColor = ThemeSupport.FensatixBlue;
            this.clickUncheckAll.ForeColor = ThemeSupport.FensatixBlue;

            // Sizes the section once at startup, since no LocationChanged event has fired yet.
            this.UpdateSeparatorLocation();
        }

        private void SubscribeToControlEvents()
        {
            // panel1 is docked with the child sections, so it moves whenever one of them expands
            // or collapses, and each move resizes this section.
            this.panel1.LocationChanged += this.UpdateSeparatorLocation;
            this.clickCheckAll.Click += this.clickCheckAll_Click;
            this.clickUncheckAll.Click += this.clickUncheckAll_Click;
        }

        private void UpdateSeparatorLocation(object sender, EventArgs e)
        {
            this.UpdateSeparatorLocation();
        }

        public void SetControlsFromConfigurationElement(SyncConfigurationElement config)
        {
            // Later calls still push the new config to the children but do not replace the stored
            // one.
            if (this._config == null)
            {
                this._config = config;
            }
            this.calls.Config = config;
            this.presence.Config = config;
            this.sectionDnd.Config = config;
            this.overrides.Config = config;
            this.appointments.Config = config;

            // Runs on every call, including the re-apply from UpdateDisplay.
            this.SubscribeToConfigurationChangedOnce();
        }

        /// <summary>
        ///     Subscribes to EXT property changed events one time if the EXT service has not initialized
        /// </summary>
        private void SubscribeToConfigurationChangedOnce()
        {
            // Once the EXT service reports it has synchronized, no handler is attached.
            if (!ExtService.HaveSynchronizedWithExt)
            {
                ExtService.SynchronizedWithExt += this.OnExtServiceInitialized;
            }
        }

        /// <summary>
        ///     Unsubscribes from the EXT synchronization event and subscribes again if the EXT service has still not
        ///     synchronized.
        /// </summary>
        private void OnExtServiceInitialized(object sender, EventArgs e)
        {
            // Detaching before the check keeps the handler from piling up; it is attached again
            // only if synchronization is still pending.
            ExtService.SynchronizedWithExt -= this.OnExtServiceInitialized;

            this.SubscribeToConfigurationChangedOnce();
        }

        /// <summary>
        ///     Positions the header summary relative to the separator panel.
        /// </summary>
        private void UpdateSeparatorLocation()
        {
            // Converts panel1's position into this control's coordinates, e.g. panelContent.Top 30
            // and panel1.Top 2 give 32.
            this.SetHeaderSummaryLocation(this.panelContent.Top + this.panel1.Top);
        }

        public override void SaveExpandedSectionState(Dictionary<string, bool> expandableSections)
        {
            // The base stores this section's own state before the children add theirs to the same
            // dictionary.
            base.SaveExpandedSectionState(expandableSections);

            this.calls.SaveExpandedSectionState(expandableSections);
            this.presence.SaveExpandedSectionState(expandableSections);
            this.sectionDnd.SaveExpandedSectionState(expandableSections);
            this.overrides.SaveExpandedSectionState(expandableSections);
            this.appointments.SaveExpandedSectionState(expandableSections);
        }

        public override void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections)
        {
            // Restores use the same order as SaveExpandedSectionState, so both read and write the
            // same dictionary.
            base.RestoreExpandedSectionState(expandedSections);

            this.calls.RestoreExpandedSectionState(expandedSections);
            this.presence.RestoreExpandedSectionState(expandedSections);
            this.sectionDnd.RestoreExpandedSectionState(expandedSections);
            this.overrides.RestoreExpandedSectionState(expandedSections);
            this.appointments.RestoreExpandedSectionState(expandedSections);
        }

        /// <summary>
        ///     Forces recalculation on any layout issues that occur because all sections are currently collapsed.
        /// </summary>
        public void Shown()
        {
            // Force recalculation of layout.
            this.calls.RecalculateLayout();
        }

        public void ExpandAllSections()
        {
            // Expanding children moves panel1, which triggers UpdateSeparatorLocation and grows
            // this section.
            this.calls.Expanded = true;
            this.presence.Expanded = true;
            this.sectionDnd.Expanded = true;
            this.overrides.Expanded = true;
            this.appointments.Expanded = true;
        }

        /// <summary>
        ///     The panel that holds the sections.
        /// </summary>
        public Panel ViewWindow
        {
            get { return this.panelContent; }
        }

        /// <summary>
        ///     Shows the current settings again.
        /// </summary>
        public void UpdateDisplay()
        {
            // Before any configuration has been set, only the layout refresh in Shown runs.
            if (this._config != null)
            {
                this.SetControlsFromConfigurationElement(this._config);
            }
            this.Shown();
        }

        public void SaveExpandedSections(Dictionary<string, bool> expandedSections)
        {
            this.SaveExpandedSectionState(expandedSections);
        }

        public void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
        {
            this.RestoreExpandedSectionState(expandedSections);
        }

        public void RestoreExpanded(bool expanded)
        {
            // Sets only this section's own expanded flag, leaving the children as they are.
            this.Expanded = expanded;
        }

        /// <summary>
        ///     The section ends below the separator panel, at the given top, with the summary padding.
        /// </summary>
        private void SetHeaderSummaryLocation(int top)
        {
            // With top 32, the height becomes 32 plus SummaryHeightPadding.
            this.SetHeight(top + this.SummaryHeightPadding);
        }

        private void uncheckAllSections()
        {
            // Clears four sections; the overrides section is not touched.
            this.calls.CheckState = false;
            this.presence.CheckState = false;
            this.sectionDnd.CheckState = false;
            this.appointments.CheckState = false;
        }

        private void checkAllSections()
        {
            // Mirrors uncheckAllSections, setting the same four sections and leaving overrides
            // unchanged.
            this.calls.CheckState = true;
            this.presence.CheckState = true;
            this.sectionDnd.CheckState = true;
            this.appointments.CheckState = true;
        }

        #region Controls

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (SyncSynchronizationOptions));
            this.panel1 = new Panel();
            this.overrides = new SyncOverrides();
            this.appointments = new SyncAppointments();
            this.sectionDnd = new SyncDnd();
            this.presence = new SyncPresence();
            this.calls = new SyncCalls();
            this.lblDescription = new AutoSizingLabel();
            this.clickCheckAll = new ClickableLabel();
            this.clickUncheckAll = new ClickableLabel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            ((ISupportInitialize)(this.pctTriangle)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctTriangle
            // 
            this.pctTriangle.Image = ((Image)(resources.GetObject("pctTriangle.Image")));
            // 
            // lblSectionName
            // 
            this.lblSectionName.Size = new Size(93, 19);
            this.lblSectionName.Text = "Synchronization";
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new Size(399, 28);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panel1);
            this.panelContent.Controls.Add(this.overrides);
            this.panelContent.Controls.Add(this.appointments);
            this.panelContent.Controls.Add(this.sectionDnd);
            this.panelContent.Controls.Add(this.presence);
            this.panelContent.Controls.Add(this.calls);
            this.panelContent.Controls.Add(this.tableLayoutPanel2);
            this.panelContent.Controls.Add(this.lblDescription);
            this.panelContent.Padding = new Padding(2, 2, 2, 2);
            this.panelContent.Size = new Size(402, 333);
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Size = new Size(404, 365);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelHeader, 0);
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(398, 1);
            this.panel1.TabIndex = 7;
            // 
            // overrides
            // 
            this.overrides.Dock = DockStyle.Top;
            this.overrides.Expanded = false;
            this.overrides.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.overrides.Location = new Point(2, 231);
            this.overrides.Name = "overrides";
            this.overrides.SectionTitle = "Microsoft Outlook Options";
            this.overrides.Size = new Size(398, 26);
            this.overrides.TabIndex = 6;
            // 
            // appointments
            // 
            this.appointments.Dock = DockStyle.Top;
            this.appointments.Expanded = false;
            this.appointments.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.appointments.Location = new Point(2, 179);
            this.appointments.Name = "appointments";
            this.appointments.SectionTitle = "Appointments";
            this.appointments.Size = new Size(398, 26);
            this.appointments.TabIndex = 7;
            // 
            // sectionDnd
            // 
            this.sectionDnd.Dock = DockStyle.Top;
            this.sectionDnd.Expanded = false;
            this.sectionDnd.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.sectionDnd.Location = new Point(2, 205);
            this.sectionDnd.Name = "sectionDnd";
            this.sectionDnd.SectionTitle = "Do Not Disturb";
            this.sectionDnd.Size = new Size(398, 26);
            this.sectionDnd.TabIndex = 5;
            // 
            // presence
            // 
            this.presence.Dock = DockStyle.Top;
            this.presence.Expanded = false;
            this.presence.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.presence.Location = new Point(2, 100);
            this.presence.Name = "presence";
            this.presence.SectionTitle = "Presence Status";
            this.presence.Size = new Size(398, 79);
            this.presence.TabIndex = 4;
            // 
            // calls
            // 
            this.calls.Dock = DockStyle.Top;
            this.calls.Expanded = false;
            this.calls.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.calls.Location = new Point(2, 74);
            this.calls.Name = "calls";
            this.calls.SectionTitle = "Phone Calls";
            this.calls.Size = new Size(398, 26);
            this.calls.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = DockStyle.Top;
            this.lblDescription.ForeColor = Color.Silver;
            this.lblDescription.Location = new Point(2, 2);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Padding = new Padding(5, 1, 15, 5);
            this.lblDescription.Size = new Size(398, 26);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Configure the items you want Fensatix Interact to synchronize with Microsoft Outlook.";
            // 
            // clickCheckAll
            // 
            this.clickCheckAll.Anchor = AnchorStyles.None;
            this.clickCheckAll.AutoSize = true;
            this.clickCheckAll.Cursor = Cursors.Hand;
            this.clickCheckAll.Location = new Point(3, 3);
            this.clickCheckAll.Name = "clickCheckAll";
            this.clickCheckAll.Size = new Size(95, 15);
            this.clickCheckAll.TabIndex = 1;
            this.clickCheckAll.Text = "Check All";
            this.clickCheckAll.TextAlignment = StringAlignment.Center;
            this.clickCheckAll.TextLineAlignment = StringAlignment.Center;
            // 
            // clickUncheckAll
            // 
            this.clickUncheckAll.Anchor = AnchorStyles.None;
            this.clickUncheckAll.AutoSize = true;
            this.clickUncheckAll.Cursor = Cursors.Hand;
            this.clickUncheckAll.ForeColor = Color.Silver;
            this.clickUncheckAll.Location = new Point(154, 3);
            this.clickUncheckAll.Name = "clickUncheckAll";
            this.clickUncheckAll.Size = new Size(115, 15);
            this.clickUncheckAll.TabIndex = 2;
            this.clickUncheckAll.Text = "Uncheck All";
            this.clickUncheckAll.TextAlignment = StringAlignment.Center;
            this.clickUncheckAll.TextLineAlignment = StringAlignment.Center;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.clickCheckAll, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.clickUncheckAll, 1, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Top;
            this.tableLayoutPanel2.Location = new Point(2, 28);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Padding = new Padding(3, 3, 3, 3);
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.Size = new Size(398, 21);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // SyncSynchronizationOptions
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = ThemeSupport.ContentBackground;
            this.Name = "SyncSynchronizationOptions";
            this.SectionTitle = "Synchronization";
            this.Size = new Size(404, 365);
            this.Controls.SetChildIndex(this.panelHeaderDock, 0);
            this.Controls.SetChildIndex(this.panelContent, 0);
            ((ISupportInitialize)(this.pctTriangle)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeaderDock.ResumeLayout(false);
            this.panelHeaderDock.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region UI event handlers

        /// <summary>
        /// Wired in SubscribeToControlEvents rather than by the designer.
        /// </summary>
        private void clickCheckAll_Click(object sender, EventArgs e)
        {
            this.checkAllSections();
        }

        /// <summary>
        /// Wired in SubscribeToControlEvents, like the Check All handler.
        /// </summary>
        private void clickUncheckAll_Click(object sender, EventArgs e)
        {
            this.uncheckAllSections();
        }

        #endregion
    }
}
