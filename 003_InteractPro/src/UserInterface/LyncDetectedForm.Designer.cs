namespace Fensatix.Interact.UI
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class LyncDetectedForm
    {
        private System.ComponentModel.IContainer components_ = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LyncDetectedForm));
            this.metroUIButtonOk_ = new MetroUIButtonX();
            this.panel4_ = new System.Windows.Forms.Panel();
            this.labelX9_ = new DevComponents.DotNetBar.LabelX();
            this.labelX8_ = new DevComponents.DotNetBar.LabelX();
            this.dontAskMeAgainCheckBox_ = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.dontShowThisMessageCheckBox_ = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.useMyPhonesystemOrLyncCheckBox_ = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.panel4_.SuspendLayout();
            this.SuspendLayout();
            this.brandingPanel.Size = new System.Drawing.Size(446, 60);
            this.metroUIButtonOk_.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.metroUIButtonOk_.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.metroUIButtonOk_.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this.metroUIButtonOk_.FocusCuesEnabled = false;
            this.metroUIButtonOk_.Font = new System.Drawing.Font("Open Sans", 11.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)(0));
            this.metroUIButtonOk_.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.metroUIButtonOk_.Location = new System.Drawing.Point(350, 202);
            this.metroUIButtonOk_.Name = "metroUIButtonOk_";
            this.metroUIButtonOk_.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.metroUIButtonOk_.Size = new System.Drawing.Size(68, 30);
            this.metroUIButtonOk_.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.metroUIButtonOk_.TabIndex = 1;
            this.metroUIButtonOk_.Text = "Ok";
            this.panel4_.BackColor = System.Drawing.Color.Transparent;
            this.panel4_.Controls.Add(this.labelX9_);
            this.panel4_.Controls.Add(this.labelX8_);
            this.panel4_.Controls.Add(this.metroUIButtonOk_);
            this.panel4_.Controls.Add(this.dontAskMeAgainCheckBox_);
            this.panel4_.Controls.Add(this.dontShowThisMessageCheckBox_);
            this.panel4_.Controls.Add(this.useMyPhonesystemOrLyncCheckBox_);
            this.panel4_.Dock = DockStyle.Fill;
            this.panel4_.ForeColor = System.Drawing.Color.White;
            this.panel4_.Location = new System.Drawing.Point(0, 60);
            this.panel4_.Name = "panel4_";
            this.panel4_.Size = new System.Drawing.Size(446, 247);
            this.panel4_.TabIndex = 3;
            this.labelX9_.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9_.ForeColor = System.Drawing.Color.Silver;
            this.labelX9_.Location = new System.Drawing.Point(12, 155);
            this.labelX9_.Name = "labelX9_";
            this.labelX9_.Size = new System.Drawing.Size(405, 41);
            this.labelX9_.TabIndex = 4;
            this.labelX9_.Text = "Note: You can always change which method you prefer, as well as reinstall Interact on the \"Other\" tab.";
            this.labelX9_.WordWrap = true;
            this.labelX8_.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.labelX8_.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8_.ForeColor = System.Drawing.Color.Silver;
            this.labelX8_.Location = new System.Drawing.Point(12, 26);
            this.labelX8_.Name = "labelX8_";
            this.labelX8_.Size = new System.Drawing.Size(405, 81);
            this.labelX8_.TabIndex = 3;
            this.labelX8_.Text = resources.GetString("labelX8_.Text");
            this.labelX8_.WordWrap = true;
            this.dontAskMeAgainCheckBox_.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.dontAskMeAgainCheckBox_.AutoSize = true;
            this.dontAskMeAgainCheckBox_.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dontAskMeAgainCheckBox_.ForeColor = System.Drawing.Color.Silver;
            this.dontAskMeAgainCheckBox_.Location = new System.Drawing.Point(12, 112);
            this.dontAskMeAgainCheckBox_.Name = "dontAskMeAgainCheckBox_";
            this.dontAskMeAgainCheckBox_.Size = new System.Drawing.Size(415, 21);
            this.dontAskMeAgainCheckBox_.TabIndex = 2;
            this.dontAskMeAgainCheckBox_.Text = "Don't ask me again.";
            this.dontShowThisMessageCheckBox_.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.dontShowThisMessageCheckBox_.AutoSize = true;
            this.dontShowThisMessageCheckBox_.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dontShowThisMessageCheckBox_.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchOnOff;
            this.dontShowThisMessageCheckBox_.ForeColor = System.Drawing.Color.Black;
            this.dontShowThisMessageCheckBox_.Location = new System.Drawing.Point(12, 213);
            this.dontShowThisMessageCheckBox_.Name = "dontShowThisMessageCheckBox_";
            this.dontShowThisMessageCheckBox_.Size = new System.Drawing.Size(255, 21);
            this.dontShowThisMessageCheckBox_.TabIndex = 1;
            this.dontShowThisMessageCheckBox_.Text = "Treat Microsoft Lync as the primary phone.";
            this.useMyPhonesystemOrLyncCheckBox_.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)));
            this.useMyPhonesystemOrLyncCheckBox_.AutoSize = true;
            this.useMyPhonesystemOrLyncCheckBox_.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.useMyPhonesystemOrLyncCheckBox_.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchOnOff;
            this.useMyPhonesystemOrLyncCheckBox_.ForeColor = System.Drawing.Color.Black;
            this.useMyPhonesystemOrLyncCheckBox_.Location = new System.Drawing.Point(12, 186);
            this.useMyPhonesystemOrLyncCheckBox_.Name = "useMyPhonesystemOrLyncCheckBox_";
            this.useMyPhonesystemOrLyncCheckBox_.Size = new System.Drawing.Size(255, 21);
            this.useMyPhonesystemOrLyncCheckBox_.TabIndex = 0;
            this.useMyPhonesystemOrLyncCheckBox_.Text = "Treat your phone system as the primary phone.";
            this.AcceptButton = this.metroUIButtonOk_;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 307);
            this.ControlBox = false;
            this.Controls.Add(this.panel4_);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "LyncDetectedForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Controls.SetChildIndex(this.panel4_, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            this.panel4_.ResumeLayout(false);
            this.panel4_.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private MetroUIButtonX metroUIButtonOk_;
        private System.Windows.Forms.Panel panel4_;
        private DevComponents.DotNetBar.Controls.CheckBoxX dontAskMeAgainCheckBox_;
        private DevComponents.DotNetBar.Controls.CheckBoxX dontShowThisMessageCheckBox_;
        private DevComponents.DotNetBar.Controls.CheckBoxX useMyPhonesystemOrLyncCheckBox_;
        private DevComponents.DotNetBar.LabelX labelX9_;
        private DevComponents.DotNetBar.LabelX labelX8_;
    }
}
