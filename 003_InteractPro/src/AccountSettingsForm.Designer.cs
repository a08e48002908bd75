namespace Fensatix.Interact.UI
{
    partial class AccountSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Fensatix.Interact.UI.MetroUIButtonX buttonCancel;
        private Fensatix.Interact.UI.MetroUIButtonX buttonOk;
        private System.Windows.Forms.Panel panelBody;
        private System.Windows.Forms.FlowLayoutPanel flowButtons;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Panel panelOptionsPanel;
        private DevComponents.DotNetBar.LabelX labelProvides;
        private System.Windows.Forms.Panel panelSourceIcon;
        private DevComponents.DotNetBar.LabelX labelSource;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkSourceExclusion;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkSourceVisibility;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkShareContactsGlobally;
        private DevComponents.DotNetBar.LabelX labelForgetAccount;
        private System.Windows.Forms.Panel panelUsage;
        private Fensatix.Interact.UI.ClickableLabel linkForget;
        private DevComponents.DotNetBar.LabelX labelUsage;
        private System.Windows.Forms.Panel panelDisplayImages;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkDisplayImages;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new Fensatix.Interact.UI.MetroUIButtonX();
            this.buttonOk = new Fensatix.Interact.UI.MetroUIButtonX();
            this.panelBody = new System.Windows.Forms.Panel();
            this.flowButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.labelForgetAccount = new DevComponents.DotNetBar.LabelX();
            this.panelUsage = new System.Windows.Forms.Panel();
            this.linkForget = new Fensatix.Interact.UI.ClickableLabel();
            this.labelUsage = new DevComponents.DotNetBar.LabelX();
            this.panelOptionsPanel = new System.Windows.Forms.Panel();
            this.checkSourceExclusion = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkSourceVisibility = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.panelDisplayImages = new System.Windows.Forms.Panel();
            this.checkDisplayImages = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkShareContactsGlobally = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelProvides = new DevComponents.DotNetBar.LabelX();
            this.panelSourceIcon = new System.Windows.Forms.Panel();
            this.labelSource = new DevComponents.DotNetBar.LabelX();
            this.panelBody.SuspendLayout();
            this.flowButtons.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.panelUsage.SuspendLayout();
            this.panelOptionsPanel.SuspendLayout();
            this.panelDisplayImages.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Size = new System.Drawing.Size(480, 45);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FocusCuesEnabled = false;
            this.buttonCancel.Font = new System.Drawing.Font(FensatixFontFamily.Name, 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ImageFixedSize = new System.Drawing.Size(26, 26);
            this.buttonCancel.Location = new System.Drawing.Point(84, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.buttonCancel.Size = new System.Drawing.Size(190, 25);
            this.buttonCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.buttonOk.FocusCuesEnabled = false;
            this.buttonOk.Font = new System.Drawing.Font(FensatixFontFamily.Name, 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOk.ImageFixedSize = new System.Drawing.Size(26, 26);
            this.buttonOk.Location = new System.Drawing.Point(278, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.buttonOk.Size = new System.Drawing.Size(190, 25);
            this.buttonOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            // 
            // panelBody
            // 
            this.panelBody.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(235)))), ((int)(((byte)(238)))));
            this.panelBody.Controls.Add(this.flowButtons);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBody.Location = new System.Drawing.Point(0, 212);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(480, 45);
            this.panelBody.TabIndex = 2;
            // 
            // flowButtons
            // 
            this.flowButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowButtons.Controls.Add(this.buttonCancel);
            this.flowButtons.Controls.Add(this.buttonOk);
            this.flowButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowButtons.Location = new System.Drawing.Point(0, 0);
            this.flowButtons.Name = "flowButtons";
            this.flowButtons.Padding = new System.Windows.Forms.Padding(4);
            this.flowButtons.Size = new System.Drawing.Size(480, 32);
            this.flowButtons.TabIndex = 18;
            // 
            // panelInfo
            // 
            this.panelInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelInfo.AutoSize = true;
            this.panelInfo.Controls.Add(this.labelForgetAccount);
            this.panelInfo.Controls.Add(this.panelUsage);
            this.panelInfo.Controls.Add(this.labelUsage);
            this.panelInfo.Controls.Add(this.panelOptionsPanel);
            this.panelInfo.Controls.Add(this.labelProvides);
            this.panelInfo.Controls.Add(this.panelSourceIcon);
            this.panelInfo.Controls.Add(this.labelSource);
            this.panelInfo.Location = new System.Drawing.Point(0, 45);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Padding = new System.Windows.Forms.Padding(16, 8, 16, 8);
            this.panelInfo.Size = new System.Drawing.Size(480, 167);
            this.panelInfo.TabIndex = 19;
            // 
            // labelForgetAccount
            // 
            this.labelForgetAccount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelForgetAccount.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelForgetAccount.Location = new System.Drawing.Point(16, 8);
            this.labelForgetAccount.Name = "labelForgetAccount";
            this.labelForgetAccount.Size = new System.Drawing.Size(448, 59);
            this.labelForgetAccount.TabIndex = 19;
            this.labelForgetAccount.Text = "If you no longer have an account on *microsoft active directory* for jordan.sampl" +
    "e@corp.example you may disconnect this source.";
            // 
            // panelUsage
            // 
            this.panelUsage.Controls.Add(this.linkForget);
            this.panelUsage.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelUsage.Location = new System.Drawing.Point(16, 32);
            this.panelUsage.Name = "panelUsage";
            this.panelUsage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.panelUsage.Size = new System.Drawing.Size(448, 40);
            this.panelUsage.TabIndex = 24;
            // 
            // linkForget
            // 
            this.linkForget.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.linkForget.Location = new System.Drawing.Point(0, 16);
            this.linkForget.Name = "linkForget";
            this.linkForget.Size = new System.Drawing.Size(448, 24);
            this.linkForget.TabIndex = 19;
            this.linkForget.Text = "forget this account";
            this.linkForget.TextAlignment = System.Drawing.StringAlignment.Center;
            this.linkForget.TextLineAlignment = System.Drawing.StringAlignment.Near;
            // 
            // labelUsage
            // 
            this.labelUsage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelUsage.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUsage.Location = new System.Drawing.Point(0, 0);
            this.labelUsage.Name = "labelUsage";
            this.labelUsage.Size = new System.Drawing.Size(448, 32);
            this.labelUsage.TabIndex = 25;
            this.labelUsage.Text = "before being checked against the global network";
            // 
            // panelOptionsPanel
            // 
            this.panelOptionsPanel.Controls.Add(this.checkSourceExclusion);
            this.panelOptionsPanel.Controls.Add(this.checkSourceVisibility);
            this.panelOptionsPanel.Controls.Add(this.panelDisplayImages);
            this.panelOptionsPanel.Controls.Add(this.checkShareContactsGlobally);
            this.panelOptionsPanel.AutoSize = true;
            this.panelOptionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelOptionsPanel.Location = new System.Drawing.Point(16, 72);
            this.panelOptionsPanel.Name = "panelOptionsPanel";
            this.panelOptionsPanel.Padding = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.panelOptionsPanel.Size = new System.Drawing.Size(448, 93);
            this.panelOptionsPanel.TabIndex = 20;
            // 
            // checkSourceExclusion
            // 
            // 
            // 
            // 
            this.checkSourceExclusion.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkSourceExclusion.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.CheckBoxStyleSingle;
            this.checkSourceExclusion.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkSourceExclusion.ForeColor = System.Drawing.Color.Silver;
            this.checkSourceExclusion.Location = new System.Drawing.Point(16, 32);
            this.checkSourceExclusion.Name = "checkSourceExclusion";
            this.checkSourceExclusion.Size = new System.Drawing.Size(152, 24);
            this.checkSourceExclusion.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.checkSourceExclusion.TabIndex = 21;
            this.checkSourceExclusion.Text = "Exclude from export";
            // 
            // checkSourceVisibility
            // 
            // 
            // 
            // 
            this.checkSourceVisibility.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkSourceVisibility.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.CheckBoxStyleSingle;
            this.checkSourceVisibility.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkSourceVisibility.ForeColor = System.Drawing.Color.Silver;
            this.checkSourceVisibility.Location = new System.Drawing.Point(16, 44);
            this.checkSourceVisibility.Name = "checkSourceVisibility";
            this.checkSourceVisibility.Size = new System.Drawing.Size(216, 24);
            this.checkSourceVisibility.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.checkSourceVisibility.TabIndex = 20;
            this.checkSourceVisibility.Text = "Include in cross matching against other sources";
            // 
            // panelDisplayImages
            // 
            this.panelDisplayImages.Controls.Add(this.checkDisplayImages);
            this.panelDisplayImages.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDisplayImages.Location = new System.Drawing.Point(8, 32);
            this.panelDisplayImages.Name = "panelDisplayImages";
            this.panelDisplayImages.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this.panelDisplayImages.Size = new System.Drawing.Size(440, 24);
            this.panelDisplayImages.TabIndex = 22;
            // 
            // checkDisplayImages
            // 
            // 
            // 
            // 
            this.checkDisplayImages.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkDisplayImages.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkDisplayImages.ForeColor = System.Drawing.Color.Silver;
            this.checkDisplayImages.Location = new System.Drawing.Point(16, 0);
            this.checkDisplayImages.Name = "checkDisplayImages";
            this.checkDisplayImages.Size = new System.Drawing.Size(180, 24);
            this.checkDisplayImages.TabIndex = 19;
            this.checkDisplayImages.Text = "Enable links to source contact pictures";
            // 
            // checkShareContactsGlobally
            // 
            // 
            // 
            // 
            this.checkShareContactsGlobally.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkShareContactsGlobally.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.CheckBoxStyleSingle;
            this.checkShareContactsGlobally.Checked = true;
            this.checkShareContactsGlobally.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkShareContactsGlobally.CheckValue = "Y";
            this.checkShareContactsGlobally.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkShareContactsGlobally.ForeColor = System.Drawing.Color.Silver;
            this.checkShareContactsGlobally.Location = new System.Drawing.Point(16, 56);
            this.checkShareContactsGlobally.Name = "checkShareContactsGlobally";
            this.checkShareContactsGlobally.Size = new System.Drawing.Size(180, 24);
            this.checkShareContactsGlobally.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.checkShareContactsGlobally.TabIndex = 18;
            this.checkShareContactsGlobally.Text = "Enable source to submit unknown contacts";
            // 
            // labelProvides
            // 
            this.labelProvides.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelProvides.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelProvides.Location = new System.Drawing.Point(16, 8);
            this.labelProvides.Name = "labelProvides";
            this.labelProvides.Size = new System.Drawing.Size(448, 24);
            this.labelProvides.TabIndex = 25;
            this.labelProvides.Text = "Provides personal contact information";
            // 
            // panelSourceIcon
            // 
            this.panelSourceIcon.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSourceIcon.Location = new System.Drawing.Point(16, 165);
            this.panelSourceIcon.Name = "panelSourceIcon";
            this.panelSourceIcon.Size = new System.Drawing.Size(448, 1);
            this.panelSourceIcon.TabIndex = 22;
            // 
            // labelSource
            // 
            this.labelSource.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSource.Location = new System.Drawing.Point(16, 165);
            this.labelSource.Name = "labelSource";
            this.labelSource.Size = new System.Drawing.Size(448, 24);
            this.labelSource.TabIndex = 23;
            this.labelSource.Text = "Microsoft Active Directory";
            // 
            // AccountSettingsForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(480, 389);
            this.ControlBox = false;
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.panelBody);
            this.MaximizeBox = false;
            this.Name = "AccountSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Account Configuration";
            this.Controls.SetChildIndex(this.panelBody, 0);
            this.Controls.SetChildIndex(this.panelInfo, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            this.panelBody.ResumeLayout(false);
            this.flowButtons.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.panelUsage.ResumeLayout(false);
            this.panelOptionsPanel.ResumeLayout(false);
            this.panelDisplayImages.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
