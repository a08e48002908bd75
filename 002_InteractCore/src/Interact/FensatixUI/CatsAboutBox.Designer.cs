using System.Drawing;
using System.Windows.Forms;
using System;

namespace Fensatix.Interact.UI
{
    partial class CatsAboutBox
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            brandingTableLayoutPanel = new TableLayoutPanel();
            logoPictureBox = new PictureBox();
            productLabel = new Label();
            toolLabel = new Label();
            versionLabel = new Label();
            syncLabel = new Label();
            serverLabel = new Label();
            copyrightLabel = new Label();
            supportLabel = new LinkLabel();
            okButton = new MetroUIButtonX();
            panel1 = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.brandingPictureBox)).BeginInit();
            brandingTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // brandingPictureBox
            // 
            brandingPictureBox.Location = new Point(45, 15);
            // 
            // brandingPanel
            // 
            brandingPanel.Size = new Size(309, 28);
            // 
            // brandingTableLayoutPanel
            // 
            brandingTableLayoutPanel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.ColumnCount = 1;
            brandingTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            brandingTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.Controls.Add(logoPictureBox, 0, 1);
            brandingTableLayoutPanel.Controls.Add(productLabel, 0, 2);
            brandingTableLayoutPanel.Controls.Add(toolLabel, 0, 4);
            brandingTableLayoutPanel.Controls.Add(versionLabel, 0, 5);
            brandingTableLayoutPanel.Controls.Add(syncLabel, 0, 6);
            brandingTableLayoutPanel.Controls.Add(serverLabel, 0, 7);
            brandingTableLayoutPanel.Controls.Add(copyrightLabel, 0, 8);
            brandingTableLayoutPanel.Controls.Add(supportLabel, 0, 9);
            brandingTableLayoutPanel.Location = new Point(11, 49);
            brandingTableLayoutPanel.Margin = new Padding(2);
            brandingTableLayoutPanel.Name = "brandingTableLayoutPanel";
            brandingTableLayoutPanel.Padding = new Padding(13, 12, 13, 12);
            brandingTableLayoutPanel.RowCount = 11;
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 52F));
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            brandingTableLayoutPanel.Size = new Size(330, 277);
            brandingTableLayoutPanel.TabIndex = 1;
            // 
            // logoPictureBox
            // 
            logoPictureBox.Location = new Point(16, 24);
            logoPictureBox.Name = "logoPictureBox";
            brandingTableLayoutPanel.SetRowSpan(logoPictureBox, 1);
            logoPictureBox.Size = new Size(298, 48);
            logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            logoPictureBox.TabIndex = 0;
            logoPictureBox.TabStop = false;
            // 
            // productLabel
            // 
            productLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(productLabel, 1);
            productLabel.Dock = DockStyle.Fill;
            productLabel.ForeColor = Color.WhiteSmoke;
            productLabel.Location = new Point(18, 80);
            productLabel.Margin = new Padding(5, 2, 5, 1);
            productLabel.MaximumSize = new Size(0, 21);
            productLabel.Name = "productLabel";
            productLabel.Size = new Size(294, 17);
            productLabel.TabIndex = 1;
            productLabel.Text = "Product Name";
            productLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // toolLabel
            // 
            toolLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(toolLabel, 1);
            toolLabel.Dock = DockStyle.Fill;
            toolLabel.ForeColor = Color.WhiteSmoke;
            toolLabel.Location = new Point(18, 122);
            toolLabel.Margin = new Padding(5, 2, 5, 1);
            toolLabel.MaximumSize = new Size(0, 17);
            toolLabel.Name = "toolLabel";
            toolLabel.Size = new Size(294, 17);
            toolLabel.TabIndex = 3;
            toolLabel.Text = "Tools";
            toolLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // versionLabel
            // 
            versionLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(versionLabel, 1);
            versionLabel.Dock = DockStyle.Fill;
            versionLabel.ForeColor = Color.WhiteSmoke;
            versionLabel.Location = new Point(18, 146);
            versionLabel.Margin = new Padding(5, 2, 5, 1);
            versionLabel.MaximumSize = new Size(0, 17);
            versionLabel.Name = "versionLabel";
            versionLabel.Size = new Size(294, 17);
            versionLabel.TabIndex = 4;
            versionLabel.Text = "Version";
            versionLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // syncLabel
            // 
            syncLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(syncLabel, 1);
            syncLabel.Dock = DockStyle.Fill;
            syncLabel.ForeColor = Color.WhiteSmoke;
            syncLabel.Location = new Point(18, 170);
            syncLabel.Margin = new Padding(5, 2, 5, 1);
            syncLabel.MaximumSize = new Size(0, 17);
            syncLabel.Name = "syncLabel";
            syncLabel.Size = new Size(294, 17);
            syncLabel.TabIndex = 6;
            syncLabel.Text = "Sync Version";
            syncLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // serverLabel
            // 
            serverLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(serverLabel, 1);
            serverLabel.Dock = DockStyle.Fill;
            serverLabel.ForeColor = Color.WhiteSmoke;
            serverLabel.Location = new Point(18, 194);
            serverLabel.Margin = new Padding(5, 2, 5, 1);
            serverLabel.MaximumSize = new Size(0, 17);
            serverLabel.Name = "serverLabel";
            serverLabel.Size = new Size(294, 17);
            serverLabel.TabIndex = 4;
            serverLabel.Text = "serverName";
            serverLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // copyrightLabel
            // 
            copyrightLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(copyrightLabel, 1);
            copyrightLabel.Dock = DockStyle.Fill;
            copyrightLabel.ForeColor = Color.WhiteSmoke;
            copyrightLabel.Location = new Point(18, 218);
            copyrightLabel.Margin = new Padding(5, 2, 5, 1);
            copyrightLabel.MaximumSize = new Size(0, 17);
            copyrightLabel.Name = "copyrightLabel";
            copyrightLabel.Size = new Size(294, 17);
            copyrightLabel.TabIndex = 5;
            copyrightLabel.Text = "Copyright";
            copyrightLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // supportLabel
            // 
            supportLabel.BackColor = Color.Transparent;
            brandingTableLayoutPanel.SetColumnSpan(supportLabel, 1);
            supportLabel.ForeColor = Color.WhiteSmoke;
            supportLabel.LinkBehavior = LinkBehavior.HoverUnderline;
            supportLabel.LinkColor = Color.LightBlue;
            supportLabel.Location = new Point(18, 242);
            supportLabel.Margin = new Padding(5, 2, 5, 1);
            supportLabel.Name = "supportLabel";
            supportLabel.Size = new Size(294, 34);
            supportLabel.TabIndex = 2;
            supportLabel.TabStop = true;
            supportLabel.Text = "Support";
            supportLabel.TextAlign = ContentAlignment.MiddleLeft;
            supportLabel.VisitedLinkColor = Color.MediumOrchid;
            // 
            // okButton
            // 
            okButton.AccessibleRole = AccessibleRole.PushButton;
            okButton.Anchor = AnchorStyles.Bottom;
            okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            okButton.DialogResult = DialogResult.OK;
            okButton.FocusCuesEnabled = false;
            okButton.Font = new System.Drawing.Font("Segoe UI Light", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            okButton.ImageFixedSize = new Size(17, 17);
            okButton.Location = new Point(134, 7);
            okButton.Name = "okButton";
            okButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            okButton.Size = new Size(82, 35);
            okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(15, 55, 74);
            panel1.Controls.Add(okButton);
            panel1.Location = new Point(0, 330);
            panel1.Name = "panel1";
            panel1.Size = new Size(351, 49);
            panel1.TabIndex = 2;
            // 
            // CatsAboutBox
            // 
            AcceptButton = okButton;
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(34, 60, 74);
            ClientSize = new Size(351, 379);
            Controls.Add(brandingTableLayoutPanel);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "CatsAboutBox";
            Padding = new Padding(2, 15, 7, 3);
            StartPosition = FormStartPosition.CenterParent;
            Text = "CatsAboutBox";
            Controls.SetChildIndex(panel1, 0);
            Controls.SetChildIndex(brandingPanel, 0);
            Controls.SetChildIndex(brandingTableLayoutPanel, 0);
            Controls.SetChildIndex(brandingPictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.brandingPictureBox)).EndInit();
            brandingTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private TableLayoutPanel brandingTableLayoutPanel;
        private PictureBox logoPictureBox;
        private Label productLabel;
        private Label toolLabel;
        private Label versionLabel;
        private Label serverLabel;
        private Label syncLabel;
        private Label copyrightLabel;
        private LinkLabel supportLabel;
        private MetroUIButtonX okButton;
        private Panel panel1;
    }
}
