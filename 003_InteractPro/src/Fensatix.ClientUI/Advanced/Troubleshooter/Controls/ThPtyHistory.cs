/*
 * Shows a read-only, regularly refreshed log of third-party commands inside an expandable settings
 * section. A one-second timer runs only while the control is visible. On each tick it reads the
 * command history buffer and leaves the text untouched if the first entry's command matches the
 * one seen at the last redraw. Otherwise it rebuilds the text, drawing special quiet commands in
 * red bold. Localized text, fonts and theme colors are applied once, on the first load.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Interact.Helpers.Preferences;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;

namespace Fensatix.Interact.UI {
    public class ThPtyHistory : ExpandableSettingsSection {
        /// <summary>
        /// Started and stopped from OnVisibleChanged, so polling happens only while the section is
        /// shown.
        /// </summary>
        readonly System.Windows.Forms.Timer updateHistoryTimer;
        /// <summary>
        /// Keeps OnLoad from applying strings and drawing again if the load event fires more than
        /// once.
        /// </summary>
        bool loaded = false;
        private System.ComponentModel.IContainer components = null;
        private PanelEx history_container;
        private FixedRichTextBox history;
        private System.Windows.Forms.Label description;
        readonly ThirdpartyCommandHistory historyBuffer = new ThirdpartyCommandHistory();
        /// <summary>
        /// Command of the first history entry at the last redraw; the tick compares against it to
        /// detect a change.
        /// </summary>
        string lastCommand = string.Empty;

        #region Initialization

        public ThPtyHistory() {
            this.InitializeComponent();
            this.updateHistoryTimer = new System.Windows.Forms.Timer {
                Interval = 1000
            };
            this.updateHistoryTimer.Tick += this.updateHistoryTimer_Tick;
        }

        protected override string SectionId {
            get { return "ThPtyHistory"; }
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if(this.loaded) {
                return;
            }
            this.loaded = true;
            this.SetUIStrings();
            // Draws the current history right away instead of leaving the box empty until the
            // first timer tick a second later.
            this.updateHistoryTimer_Tick();
        }

        private void SetUIStrings() {
            this.description.Text = I18N.TroubleshootingTabs.PtyHistoryDesc();
            var font = FontHelper.Instance.ChangeFontSizeAndStyle(System.Drawing.FontStyle.Regular, TroubleshooterForm.TroubleshooterElementFontSize);
            this.description.Font = font;
            this.history.Font = font;
            this.BackColor = Theme.Current.TroubleshooterForm.SubSectionBackColor();
            this.description.ForeColor = Theme.Current.TroubleshooterForm.LabelColor();
            this.history.BackColor = Theme.Current.TroubleshooterForm.SubSectionBackColor();
            this.history.ForeColor = Theme.Current.TroubleshooterForm.LabelColor();
        }

        void updateHistoryTimer_Tick(object sender, EventArgs e) {
            this.updateHistoryTimer_Tick();
        }

        private void updateHistoryTimer_Tick() {
            var historyLog = this.historyBuffer.GetHistory();
            // Change detection looks only at the first entry's command, so a matching first
            // command skips clearing and rebuilding.
            if(historyLog.Count > GlobalConstants.ZERO && historyLog[GlobalConstants.ZERO].Command == this.lastCommand) {
                return;
            }
            // Clears before the empty check, so an emptied history also blanks the box.
            this.history.Clear();
            if(!historyLog.Any()) {
                return;
            }
            this.lastCommand = historyLog[GlobalConstants.ZERO].Command;
            this.AddHistoryTickFriendly(historyLog);
        }

        private void AddHistoryTickFriendly(System.Collections.Generic.List<ThirdpartyCommandHistoryEntry> historyLog) {
            // Every entry but the last is followed by a newline, and the last entry is added
            // separately with no trailing newline.
            for(int i = GlobalConstants.ZERO; i < historyLog.Count() - 1; i++) {
                this.AddHistoryEntry(historyLog[i]);
                this.history.AppendText(Environment.NewLine);
            }
            this.AddHistoryEntry(historyLog.Last());
        }

        private void AddHistoryEntry(ThirdpartyCommandHistoryEntry entry) {
            // Separates this entry from any text already in the box.
            if(this.history.TextLength > GlobalConstants.ZERO) {
                this.history.AppendText(Environment.NewLine);
            }
            if(Device.IsSpecialCommandQuietly(entry)) {
                this.AddQuietlyIndicator(entry);
            } else {
                this.history.AppendText(Device.MakeHistoryString(entry));
            }
        }

        private void AddQuietlyIndicator(ThirdpartyCommandHistoryEntry entry) {
            // Moves the selection to the end so the color and font set next apply to the text
            // appended after it.
            this.history.SelectionStart = this.history.TextLength;
            this.history.SelectionLength = GlobalConstants.THREE;
            this.history.SelectionColor = Color.Red;
            this.history.SelectionFont = FontHelper.Instance.ChangeFontSizeAndStyle(
                FontStyle.Bold, TroubleshooterForm.TroubleshooterElementFontSize);

            this.history.AppendText(Device.MakeHistoryString(entry));

            // Restores the box's own color and font so later entries are not drawn red and bold.
            this.history.SelectionColor = this.history.ForeColor;
            this.history.SelectionFont = this.history.Font;
        }

        protected override void OnVisibleChanged(EventArgs e) {
            // The timer state follows visibility, so a hidden section does no periodic work.
            if(this.Visible) {
                //start the update timer
                this.updateHistoryTimer.Start();
            } else {
                this.updateHistoryTimer.Stop();
            }
        }

        #endregion

        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes the component container only on explicit disposal, then lets the base
            // section release its own resources.
            if(disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Places the description label above the read-only, non-wrapping history box inside a
        /// container panel, which is added to the base section's content panel.
        /// </summary>
        private void InitializeComponent() {
            this.history_container = new DevComponents.DotNetBar.PanelEx();
            this.history = new FixedRichTextBox();
            this.description = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.history_container.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.history_container);
            this.panelContent.Size = new System.Drawing.Size(242, 240);
            // 
            // history_container
            // 
            this.history_container.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.history_container.Controls.Add(this.history);
            this.history_container.Controls.Add(this.description);
            this.history_container.Location = new System.Drawing.Point(4, 4);
            this.history_container.Name = "history_container";
            this.history_container.Size = new System.Drawing.Size(235, 233);
            this.history_container.TabIndex = 11;
            // 
            // history
            // 
            this.history.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.history.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.history.DetectUrls = false;
            this.history.ForeColor = System.Drawing.Color.Silver;
            this.history.Location = new System.Drawing.Point(4, 24);
            this.history.Name = "history";
            this.history.ReadOnly = true;
            this.history.Size = new System.Drawing.Size(224, 200);
            this.history.TabIndex = 1;
            this.history.Text = "";
            this.history.WordWrap = false;
            // 
            // description
            // 
            this.description.AutoSize = true;
            this.description.ForeColor = System.Drawing.Color.Silver;
            this.description.Location = new System.Drawing.Point(3, 5);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(35, 13);
            this.description.TabIndex = 0;
            this.description.Text = "description";
            // 
            // PtyHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "PtyHistory";
            this.Size = new System.Drawing.Size(250, 253);
            this.panelContent.ResumeLayout(false);
            this.history_container.ResumeLayout(false);
            this.history_container.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
