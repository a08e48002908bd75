#pragma warning disable 1591

using System;
using System.Drawing;

namespace Fensatix.Interact.UI
{
    public partial class SyncDnd : ExpandableSettingsSection
    {
        private Fensatix.Interact.Data.SyncConfigurationElement configurationElement;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private RichTextLabel lblSync;
        private DevComponents.DotNetBar.Controls.CheckBoxX radioSyncBusy;
        private DevComponents.DotNetBar.Controls.CheckBoxX radioSyncMeeting;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSyncDnd;
        private RichTextLabel lblSyncFinePrint;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkDndBusy;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkDndMeetings;
        private System.Windows.Forms.TableLayoutPanel syncTable;
        private System.Windows.Forms.TableLayoutPanel dndTable;
        private System.Windows.Forms.Panel panelSync;
        private System.Windows.Forms.TableLayoutPanel syncCheckTable;

        public SyncDnd()
        {
            InitializeComponent();

            SetText();

            SetRegistrations();
        }

        protected override string SectionId { get { return "syncDnd"; } }

        private void SetText()
        {
            chkSyncDnd.Text = Strings.SyncDnd;
            lblSyncFinePrint.Text = Strings.SyncDndFinePrint;
            chkDndMeetings.Text = Strings.SyncMeetings;
            chkDndBusy.Text = Strings.SyncBusy;
            lblSync.Rtf = Strings.SyncDndHeader;
            radioSyncBusy.Text = Strings.Busy;
            radioSyncMeeting.Text = Strings.Meeting;
            Font settingsFont = FontHelper.Instance.Font(FontStyle.Regular, FontHelper.SIZEREGULAR);
            lblSyncFinePrint.Font = settingsFont;
            chkDndMeetings.Font = settingsFont;
            chkDndBusy.Font = settingsFont;
            lblSync.Font = settingsFont;
            radioSyncBusy.Font = settingsFont;
            radioSyncMeeting.Font = settingsFont;
            chkSyncDnd.Font = FontHelper.Instance.Font(FontStyle.Bold, FontHelper.SIZEREGULAR);
            lblSyncFinePrint.ForeColor = Skin.UtilityColor;
            lblSync.ForeColor = Skin.UtilityColor;
            chkDndMeetings.TextColor = Skin.InteractEnabledColor;
            chkDndBusy.TextColor = Skin.InteractEnabledColor;
            radioSyncMeeting.TextColor = Skin.InteractEnabledColor;
            radioSyncBusy.TextColor = Skin.InteractEnabledColor;
            chkSyncDnd.TextColor = Skin.InteractEnabledColor;
            BackColor = Skin.SectionColor;

            panelSync.LocationChanged += PanelSync_LocationChanged;

            PositionTriangle();
        }

        private void PositionTriangle()
        {
            UIHelper.CenterVertically(this, panelContent.Top + panelSync.Top);
        }

        private void SetRegistrations()
        {
            chkSyncDnd.CheckedChanged += CheckSyncDndChecked;
            chkDndMeetings.CheckedChanged += CheckDndMeetingsChecked;
            chkDndBusy.CheckedChanged += CheckDndBusyChecked;
            radioSyncBusy.CheckedChanged += RadioSyncBusyChecked;
        }

        public void SetControlsFromConfigurationElement(Fensatix.Interact.Data.SyncConfigurationElement config)
        {
            if (configurationElement == null)
            {
                configurationElement = config;
            }

            chkSyncDnd.Checked = configurationElement.isEnabled();

            SetAdaptiveLabelFont();

            chkDndMeetings.Checked = configurationElement.showMeetings();
            chkDndBusy.Checked = (configurationElement.showMeetings() == false);
            radioSyncMeeting.Checked = configurationElement.isMeetingSelected();
            radioSyncBusy.Checked = (configurationElement.isMeetingSelected() == false);
        }

        private void CheckSyncDndChecked(object sender, EventArgs e)
        {
            configurationElement.SetEnabled(chkSyncDnd.Checked);

            SetAdaptiveLabelFont();
        }

        private void CheckDndMeetingsChecked(object sender, EventArgs e)
        {
            configurationElement.SetShowMeetings(chkDndMeetings.Checked);
        }

        private void CheckDndBusyChecked(object sender, EventArgs e)
        {
            chkDndMeetings.Checked = (chkDndBusy.Checked == false);
        }

        private void RadioSyncBusyChecked(object sender, EventArgs e)
        {
            configurationElement.SetBusySelected((radioSyncBusy.Checked == true));
        }

        public void SetEnabled(bool enabled)
        {
            chkSyncDnd.Checked = enabled;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncDnd));
            this.lblSync = new Fensatix.Interact.UI.RichTextLabel();
            this.radioSyncBusy = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioSyncMeeting = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblSyncFinePrint = new Fensatix.Interact.UI.RichTextLabel();
            this.chkDndBusy = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkDndMeetings = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkSyncDnd = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.syncTable = new System.Windows.Forms.TableLayoutPanel();
            this.dndTable = new System.Windows.Forms.TableLayoutPanel();
            this.panelSync = new System.Windows.Forms.Panel();
            this.syncCheckTable = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.syncTable.SuspendLayout();
            this.dndTable.SuspendLayout();
            this.syncCheckTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctTriangle
            // 
            this.pctTriangle.Image = ((System.Drawing.Image)(resources.GetObject("pctTriangle.Image")));
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panelSync);
            this.panelContent.Controls.Add(this.dndTable);
            this.panelContent.Controls.Add(this.lblSync);
            this.panelContent.Controls.Add(this.syncTable);
            this.panelContent.Controls.Add(this.lblSyncFinePrint);
            this.panelContent.Padding = new System.Windows.Forms.Padding(400, 30, 5, 5);
            this.panelContent.Size = new System.Drawing.Size(869, 299);
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Controls.Add(this.syncCheckTable);
            this.panelHeaderDock.Size = new System.Drawing.Size(869, 25);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelHeader, 0);
            this.panelHeaderDock.Controls.SetChildIndex(this.syncCheckTable, 0);
            // 
            // lblSync
            // 
            this.lblSync.BackColor = Skin.SectionColor;
            this.lblSync.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSync.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSync.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSync.ForeColor = System.Drawing.Color.Silver;
            this.lblSync.Location = new System.Drawing.Point(3, 3);
            this.lblSync.Name = "lblSync";
            this.lblSync.ReadOnly = true;
            this.lblSync.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.lblSync.Size = new System.Drawing.Size(857, 36);
            this.lblSync.TabIndex = 0;
            this.lblSync.Text = "";
            // 
            // radioSyncBusy
            // 
            this.radioSyncBusy.AutoSize = true;
            // 
            // 
            // 
            this.radioSyncBusy.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.radioSyncBusy.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radioSyncBusy.Checked = true;
            this.radioSyncBusy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.radioSyncBusy.CheckValue = "Y";
            this.radioSyncBusy.ForeColor = System.Drawing.Color.Silver;
            this.radioSyncBusy.Location = new System.Drawing.Point(3, 31);
            this.radioSyncBusy.Margin = new System.Windows.Forms.Padding(3);
            this.radioSyncBusy.Name = "radioSyncBusy";
            this.radioSyncBusy.Size = new System.Drawing.Size(124, 22);
            this.radioSyncBusy.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.radioSyncBusy.TabIndex = 5;
            this.radioSyncBusy.Text = "[[Busy]]";
            // 
            // radioSyncMeeting
            // 
            this.radioSyncMeeting.AutoSize = true;
            // 
            // 
            // 
            this.radioSyncMeeting.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.radioSyncMeeting.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radioSyncMeeting.ForeColor = System.Drawing.Color.Silver;
            this.radioSyncMeeting.Location = new System.Drawing.Point(364, 3);
            this.radioSyncMeeting.Margin = new System.Windows.Forms.Padding(3);
            this.radioSyncMeeting.Name = "radioSyncMeeting";
            this.radioSyncMeeting.Size = new System.Drawing.Size(185, 22);
            this.radioSyncMeeting.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.radioSyncMeeting.TabIndex = 6;
            this.radioSyncMeeting.Text = "[[Meeting]]";
            // 
            // lblSyncFinePrint
            // 
            this.lblSyncFinePrint.BackColor = Skin.SectionColor;
            this.lblSyncFinePrint.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSyncFinePrint.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSyncFinePrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSyncFinePrint.ForeColor = System.Drawing.Color.Silver;
            this.lblSyncFinePrint.Location = new System.Drawing.Point(403, 32);
            this.lblSyncFinePrint.Name = "lblSyncFinePrint";
            this.lblSyncFinePrint.ReadOnly = true;
            this.lblSyncFinePrint.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.lblSyncFinePrint.Size = new System.Drawing.Size(461, 250);
            this.lblSyncFinePrint.TabIndex = 4;
            this.lblSyncFinePrint.Text = "[[If you are using Outlook, the default, we can do all this available, in Accessi" +
    "ble, supported ways!<span color=\"#E53912\"> It’s worth noting that upgrading to O" +
    "utlook 2010, will allow this to function the best!</span>]]";
            // 
            // chkDndBusy
            // 
            this.chkDndBusy.AutoSize = true;
            // 
            // 
            // 
            this.chkDndBusy.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.chkDndBusy.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchButton;
            this.chkDndBusy.ForeColor = System.Drawing.Color.Silver;
            this.chkDndBusy.Location = new System.Drawing.Point(3, 31);
            this.chkDndBusy.Margin = new System.Windows.Forms.Padding(3);
            this.chkDndBusy.Name = "chkDndBusy";
            this.chkDndBusy.Size = new System.Drawing.Size(124, 22);
            this.chkDndBusy.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.chkDndBusy.TabIndex = 3;
            this.chkDndBusy.Text = "[[Busy]]";
            // 
            // chkDndMeetings
            // 
            this.chkDndMeetings.AutoSize = true;
            // 
            // 
            // 
            this.chkDndMeetings.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.chkDndMeetings.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchButton;
            this.chkDndMeetings.Checked = true;
            this.chkDndMeetings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDndMeetings.CheckValue = "Y";
            this.chkDndMeetings.ForeColor = System.Drawing.Color.Silver;
            this.chkDndMeetings.Location = new System.Drawing.Point(364, 3);
            this.chkDndMeetings.Margin = new System.Windows.Forms.Padding(3);
            this.chkDndMeetings.Name = "chkDndMeetings";
            this.chkDndMeetings.Size = new System.Drawing.Size(185, 22);
            this.chkDndMeetings.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.chkDndMeetings.TabIndex = 2;
            this.chkDndMeetings.Text = "[[Meetings]]";
            // 
            // chkSyncDnd
            // 
            this.chkSyncDnd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkSyncDnd.AutoSize = true;
            // 
            // 
            // 
            this.chkSyncDnd.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.chkSyncDnd.FocusCuesEnabled = false;
            this.chkSyncDnd.ForeColor = System.Drawing.Color.Silver;
            this.chkSyncDnd.Location = new System.Drawing.Point(3, 3);
            this.chkSyncDnd.Name = "chkSyncDnd";
            this.chkSyncDnd.Size = new System.Drawing.Size(124, 22);
            this.chkSyncDnd.TabIndex = 1;
            this.chkSyncDnd.Text = "[[Sync DND]]";
            // 
            // syncTable
            // 
            this.syncTable.AutoSize = true;
            this.syncTable.ColumnCount = 2;
            this.syncTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.syncTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.syncTable.Controls.Add(this.chkDndMeetings, 1, 0);
            this.syncTable.Controls.Add(this.chkDndBusy, 0, 1);
            this.syncTable.Dock = System.Windows.Forms.DockStyle.Top;
            this.syncTable.Location = new System.Drawing.Point(403, 151);
            this.syncTable.Name = "syncTable";
            this.syncTable.Padding = new System.Windows.Forms.Padding(3);
            this.syncTable.RowCount = 2;
            this.syncTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.syncTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.syncTable.Size = new System.Drawing.Size(552, 56);
            this.syncTable.TabIndex = 7;
            // 
            // dndTable
            // 
            this.dndTable.AutoSize = true;
            this.dndTable.ColumnCount = 2;
            this.dndTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.dndTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.dndTable.Controls.Add(this.radioSyncMeeting, 1, 0);
            this.dndTable.Controls.Add(this.radioSyncBusy, 0, 1);
            this.dndTable.Dock = System.Windows.Forms.DockStyle.Top;
            this.dndTable.Location = new System.Drawing.Point(403, 91);
            this.dndTable.Name = "dndTable";
            this.dndTable.Padding = new System.Windows.Forms.Padding(3);
            this.dndTable.RowCount = 2;
            this.dndTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dndTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dndTable.Size = new System.Drawing.Size(552, 56);
            this.dndTable.TabIndex = 8;
            // 
            // panelSync
            // 
            this.panelSync.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSync.Location = new System.Drawing.Point(403, 63);
            this.panelSync.Name = "panelSync";
            this.panelSync.Size = new System.Drawing.Size(552, 28);
            this.panelSync.TabIndex = 9;
            // 
            // syncCheckTable
            // 
            this.syncCheckTable.ColumnCount = 2;
            this.syncCheckTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.syncCheckTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.syncCheckTable.Controls.Add(this.chkSyncDnd, 0, 0);
            this.syncCheckTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syncCheckTable.Location = new System.Drawing.Point(0, 0);
            this.syncCheckTable.Name = "syncCheckTable";
            this.syncCheckTable.RowCount = 1;
            this.syncCheckTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.syncCheckTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.syncCheckTable.Size = new System.Drawing.Size(869, 25);
            this.syncCheckTable.TabIndex = 14;
            // 
            // SyncDnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SyncDnd";
            this.Size = new System.Drawing.Size(869, 300);
            this.Controls.SetChildIndex(this.panelHeaderDock, 0);
            this.Controls.SetChildIndex(this.panelContent, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeaderDock.ResumeLayout(false);
            this.panelHeaderDock.PerformLayout();
            this.syncTable.ResumeLayout(false);
            this.syncTable.PerformLayout();
            this.dndTable.ResumeLayout(false);
            this.dndTable.PerformLayout();
            this.syncCheckTable.ResumeLayout(false);
            this.syncCheckTable.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void PanelSync_LocationChanged(object sender, EventArgs e)
        {
            PositionTriangle();
        }
        #endregion
    }
    #pragma warning restore 1591
}
