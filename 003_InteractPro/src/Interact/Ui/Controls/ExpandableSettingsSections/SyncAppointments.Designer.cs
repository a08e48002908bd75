using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.Util;

namespace Fensatix.Interact.UI {
    partial class SyncAppointments {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncAppointments));
            this.chkEnabled = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblOutOfOffice = new DevComponents.DotNetBar.LabelX();
            this.lblSectionName = new DevComponents.DotNetBar.LabelX();
            this.cboShowAs = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.chkAutoAttendant = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkCalendarEvent = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctTriangle
            // 
            this.pctTriangle.Image = ((System.Drawing.Image)(resources.GetObject("pctTriangle.Image")));
            // 
            // base lblSectionName
            // 
            base.lblSectionName.Size = new System.Drawing.Size(245, 20);
            base.lblSectionName.Text = "Synchronize Calendars with Outlook Presence";
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new System.Drawing.Size(251, 26);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panel);
            this.panelContent.Controls.Add(this.tableLayoutPanel2);
            this.panelContent.Controls.Add(this.lblSectionName);
            this.panelContent.Controls.Add(this.tableLayoutPanel1);
            this.panelContent.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.panelContent.Size = new System.Drawing.Size(300, 69);
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Controls.Add(this.tableLayoutPanel3);
            this.panelHeaderDock.Size = new System.Drawing.Size(300, 26);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelHeader, 0);
            this.panelHeaderDock.Controls.SetChildIndex(this.tableLayoutPanel3, 1);
            // 
            // chkEnabled
            // 
            this.chkEnabled.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.chkEnabled.AutoSize = true;
            // 
            // 
            // 
            this.chkEnabled.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkEnabled.FocusCuesEnabled = false;
            this.chkEnabled.ForeColor = System.Drawing.Color.Black;
            this.chkEnabled.Location = new System.Drawing.Point(3, 3);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(32, 16);
            this.chkEnabled.TabIndex = 1;
            this.chkEnabled.Text = "Sync";
            // 
            // lblOutOfOffice
            // 
            this.lblOutOfOffice.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblOutOfOffice.AutoSize = true;
            // 
            // 
            // 
            this.lblOutOfOffice.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblOutOfOffice.ForeColor = System.Drawing.Color.Black;
            this.lblOutOfOffice.Location = new System.Drawing.Point(3, 3);
            this.lblOutOfOffice.Margin = new System.Windows.Forms.Padding(3);
            this.lblOutOfOffice.Name = "lblOutOfOffice";
            this.lblOutOfOffice.Size = new System.Drawing.Size(129, 16);
            this.lblOutOfOffice.TabIndex = 3;
            this.lblOutOfOffice.Text = "Shifting the presence to:";
            // 
            // lblSectionName
            // 
            this.lblSectionName.AutoSize = true;
            // 
            // 
            // 
            this.lblSectionName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSectionName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSectionName.ForeColor = System.Drawing.Color.Silver;
            this.lblSectionName.Location = new System.Drawing.Point(5, 5);
            this.lblSectionName.Name = "lblSectionName";
            this.lblSectionName.Size = new System.Drawing.Size(285, 23);
            this.lblSectionName.TabIndex = 1;
            this.lblSectionName.Text = "Synchronize Calendars with Outlook Presence";
            // 
            // cboShowAs
            // 
            this.cboShowAs.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboShowAs.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboShowAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboShowAs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(73)))), ((int)(((byte)(125)))));
            this.cboShowAs.FormattingEnabled = true;
            this.cboShowAs.ItemHeight = 14;
            this.cboShowAs.Location = new System.Drawing.Point(138, 3);
            this.cboShowAs.Margin = new System.Windows.Forms.Padding(3);
            this.cboShowAs.Name = "cboShowAs";
            this.cboShowAs.Size = new System.Drawing.Size(153, 20);
            this.cboShowAs.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.cboShowAs.TabIndex = 4;
            // 
            // chkAutoAttendant
            // 
            this.chkAutoAttendant.AutoSize = true;
            // 
            // 
            // 
            this.chkAutoAttendant.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkAutoAttendant.FocusCuesEnabled = false;
            this.chkAutoAttendant.ForeColor = System.Drawing.Color.Black;
            this.chkAutoAttendant.Location = new System.Drawing.Point(289, 3);
            this.chkAutoAttendant.Margin = new System.Windows.Forms.Padding(3);
            this.chkAutoAttendant.Name = "chkAutoAttendant";
            this.chkAutoAttendant.Size = new System.Drawing.Size(178, 16);
            this.chkAutoAttendant.TabIndex = 5;
            this.chkAutoAttendant.Text = "Sync Auto Attendant Events";
            // 
            // chkCalendarEvent
            // 
            this.chkCalendarEvent.AutoSize = true;
            // 
            // 
            // 
            this.chkCalendarEvent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkCalendarEvent.FocusCuesEnabled = false;
            this.chkCalendarEvent.ForeColor = System.Drawing.Color.Black;
            this.chkCalendarEvent.Location = new System.Drawing.Point(3, 28);
            this.chkCalendarEvent.Margin = new System.Windows.Forms.Padding(3);
            this.chkCalendarEvent.Name = "chkCalendarEvent";
            this.chkCalendarEvent.Size = new System.Drawing.Size(129, 16);
            this.chkCalendarEvent.TabIndex = 6;
            this.chkCalendarEvent.Text = "Sync Calendar Events";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblOutOfOffice, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboShowAs, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(294, 26);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.chkAutoAttendant, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.chkCalendarEvent, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 54);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(290, 47);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(5, 101);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(290, 0);
            this.panel.TabIndex = 3;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.chkEnabled, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(251, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(49, 26);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // SyncAppointments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SyncAppointments";
            MethodExtensions.SetContent(this, "Synchronize Calendars with Outlook Presence");
            this.Size = new System.Drawing.Size(300, 95);
            this.Controls.SetChildIndex(this.panelHeaderDock, 1);
            this.Controls.SetChildIndex(this.panelContent, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeaderDock.ResumeLayout(false);
            this.panelHeaderDock.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private new LabelX lblSectionName;
        private LabelX lblOutOfOffice;
        private CheckBoxX chkEnabled;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel;
        private CheckBoxX chkCalendarEvent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private CheckBoxX chkAutoAttendant;
        private ComboBoxEx cboShowAs;
    }
}
