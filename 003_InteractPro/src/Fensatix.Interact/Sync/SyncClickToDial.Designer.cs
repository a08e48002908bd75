using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Framework;

namespace Fensatix.Interact.UI
{
    public partial class SyncClickToDial
    {
        private IContainer components = null;
        private AutoSizingLabel lblDefaultClickToDial;
        private ComboBoxEx cmbEnpointType;
        private CheckBoxX chkCloseOnCompletion;
        private CheckBoxX chkMakeLyncCall;
        private Panel pnlDummy;
        private TableLayoutPanel tblClickToDial;

        /// <summary>
        /// Builds the section layout
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SyncClickToDial));
            lblDefaultClickToDial = new AutoSizingLabel();
            cmbEnpointType = new ComboBoxEx();
            chkCloseOnCompletion = new CheckBoxX();
            chkMakeLyncCall = new CheckBoxX();
            pnlDummy = new Panel();
            tblClickToDial = new TableLayoutPanel();
            ((ISupportInitialize)pctTriangle).BeginInit();
            panelHeader.SuspendLayout();
            panelContent.SuspendLayout();
            panelHeaderDock.SuspendLayout();
            tblClickToDial.SuspendLayout();
            SuspendLayout();
            // 
            // pctTriangle
            // 
            pctTriangle.Image = (Image)resources.GetObject("pctTriangle.Image");
            // 
            // lblSectionName
            // 
            lblSectionName.Size = new Size(85, 17);
            lblSectionName.Text = "Click To Dial";
            // 
            // panelHeader
            // 
            panelHeader.Size = new Size(400, 26);
            // 
            // panelContent
            // 
            panelContent.Controls.Add(pnlDummy);
            panelContent.Controls.Add(tblClickToDial);
            panelContent.Controls.Add(lblDefaultClickToDial);
            panelContent.Padding = new Padding(20, 0, 0, 0);
            panelContent.Size = new Size(400, 120);
            // 
            // panelHeaderDock
            // 
            panelHeaderDock.Size = new Size(400, 30);
            panelHeaderDock.Controls.SetChildIndex(panelHeader, 0);
            // 
            // lblDefaultClickToDial
            // 
            lblDefaultClickToDial.Dock = DockStyle.Top;
            lblDefaultClickToDial.ForeColor = Color.Black;
            lblDefaultClickToDial.Location = new Point(20, 0);
            lblDefaultClickToDial.Name = "lblDefaultClickToDial";
            lblDefaultClickToDial.Padding = new Padding(0, 5, 0, 5);
            lblDefaultClickToDial.Size = new Size(380, 25);
            lblDefaultClickToDial.TabIndex = 0;
            lblDefaultClickToDial.Text = "Default Click To Dial";
            // 
            // cmbEnpointType
            // 
            cmbEnpointType.DrawMode = DrawMode.OwnerDrawFixed;
            cmbEnpointType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbEnpointType.FormattingEnabled = true;
            cmbEnpointType.ItemHeight = 15;
            cmbEnpointType.Location = new Point(23, 29);
            cmbEnpointType.Margin = new Padding(23, 3, 3, 3);
            cmbEnpointType.Name = "cmbEnpointType";
            cmbEnpointType.Size = new Size(150, 21);
            cmbEnpointType.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbEnpointType.TabIndex = 1;
            // 
            // chkCloseOnCompletion
            // 
            chkCloseOnCompletion.Anchor = AnchorStyles.Left;
            chkCloseOnCompletion.AutoSize = true;
            chkCloseOnCompletion.BackgroundStyle.CornerType = eCornerType.Square;
            chkCloseOnCompletion.CheckBoxStyle = eCheckBoxStyle.CheckBox;
            chkCloseOnCompletion.Checked = true;
            chkCloseOnCompletion.CheckState = CheckState.Checked;
            chkCloseOnCompletion.CheckValue = chkCloseOnCompletion.CheckValueChecked;
            chkCloseOnCompletion.Location = new Point(3, 56);
            chkCloseOnCompletion.Margin = new Padding(3);
            chkCloseOnCompletion.Name = "chkCloseOnCompletion";
            chkCloseOnCompletion.Size = new Size(130, 15);
            chkCloseOnCompletion.Style = eDotNetBarStyle.StyleManagerControlled;
            chkCloseOnCompletion.TabIndex = 2;
            chkCloseOnCompletion.Text = "Close on completion";
            // 
            // chkMakeLyncCall
            // 
            chkMakeLyncCall.Anchor = AnchorStyles.Left;
            chkMakeLyncCall.AutoSize = true;
            chkMakeLyncCall.BackgroundStyle.CornerType = eCornerType.Square;
            chkMakeLyncCall.CheckBoxStyle = eCheckBoxStyle.CheckBox;
            chkMakeLyncCall.Location = new Point(3, 6);
            chkMakeLyncCall.Margin = new Padding(3);
            chkMakeLyncCall.Name = "chkMakeLyncCall";
            chkMakeLyncCall.Size = new Size(110, 15);
            chkMakeLyncCall.Style = eDotNetBarStyle.StyleManagerControlled;
            chkMakeLyncCall.TabIndex = 0;
            chkMakeLyncCall.Text = "Make Lync call";
            // 
            // pnlDummy
            // 
            pnlDummy.Dock = DockStyle.Top;
            pnlDummy.Location = new Point(20, 105);
            pnlDummy.Name = "pnlDummy";
            pnlDummy.Size = new Size(380, 1);
            pnlDummy.TabIndex = 2;
            // 
            // tblClickToDial
            // 
            tblClickToDial.AutoSize = true;
            tblClickToDial.ColumnCount = 1;
            tblClickToDial.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblClickToDial.Controls.Add(cmbEnpointType, 0, 1);
            tblClickToDial.Controls.Add(chkCloseOnCompletion, 0, 2);
            tblClickToDial.Controls.Add(chkMakeLyncCall, 0, 0);
            tblClickToDial.Dock = DockStyle.Top;
            tblClickToDial.Location = new Point(20, 25);
            tblClickToDial.Name = "tblClickToDial";
            tblClickToDial.Padding = new Padding(0, 3, 0, 3);
            tblClickToDial.RowCount = 3;
            tblClickToDial.RowStyles.Add(new RowStyle());
            tblClickToDial.RowStyles.Add(new RowStyle());
            tblClickToDial.RowStyles.Add(new RowStyle());
            tblClickToDial.Size = new Size(380, 80);
            tblClickToDial.TabIndex = 1;
            // 
            // SyncClickToDial
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "SyncClickToDial";
            SectionName = "Click To Dial";
            Size = new Size(400, 150);
            Controls.SetChildIndex(panelHeaderDock, 0);
            Controls.SetChildIndex(panelContent, 0);
            ((ISupportInitialize)pctTriangle).EndInit();
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            panelHeaderDock.ResumeLayout(false);
            panelHeaderDock.PerformLayout();
            tblClickToDial.ResumeLayout(false);
            tblClickToDial.PerformLayout();
            ResumeLayout(false);
        }
    }
}
