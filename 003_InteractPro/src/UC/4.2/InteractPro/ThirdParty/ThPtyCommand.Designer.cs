using Fensatix.Interact.UI.Bridge;
using Fensatix.Interact.UI.i18n;

#region

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

#endregion

namespace Fensatix.Interact.UI
{
    public partial class ThPtyCommand
    {
        private IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "WinForms Designer generated code")]
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof (ThPtyCommand));
            this.lblMacroText = new System.Windows.Forms.Label();
            this.pictureBoxMacroWarning = new System.Windows.Forms.PictureBox();
            this.optURL = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.optCommand = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblCommand = new System.Windows.Forms.Label();
            this.cboParameter = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.btnInsertParm = new MetroUIButtonX();
            this.MacroOptions = new ThPtyMacroOptions();
            this.txtMacroText = new FixedRichTextBox();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBoxMacroWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.MacroOptions);
            this.panelContent.Controls.Add(this.lblMacroText);
            this.panelContent.Controls.Add(this.pictureBoxMacroWarning);
            this.panelContent.Controls.Add(this.btnInsertParm);
            this.panelContent.Controls.Add(this.lblCommand);
            this.panelContent.Controls.Add(this.cboParameter);
            this.panelContent.Controls.Add(this.optURL);
            this.panelContent.Controls.Add(this.optCommand);
            this.panelContent.Controls.Add(this.lblMode);
            this.panelContent.Controls.Add(this.txtMacroText);
            this.panelContent.Size = new System.Drawing.Size(600, 300);
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Size = new System.Drawing.Size(600, 68);
            // 
            // lblMacroText
            // 
            this.lblMacroText.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
            this.lblMacroText.ForeColor = System.Drawing.Color.ForestGreen;
            this.lblMacroText.Location = new System.Drawing.Point(17, 129);
            this.lblMacroText.Name = "lblMacroText";
            this.lblMacroText.Size = new System.Drawing.Size(170, 20);
            this.lblMacroText.TabIndex = 11;
            this.lblMacroText.Text = "Third Party Application Label";
            this.lblMacroText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxMacroWarning
            // 
            this.pictureBoxMacroWarning.Image = ((System.Drawing.Image) (resources.GetObject("pictureBoxMacroWarning.Image")));
            this.pictureBoxMacroWarning.Location = new System.Drawing.Point(710, 128);
            this.pictureBoxMacroWarning.Name = "pictureBoxMacroWarning";
            this.pictureBoxMacroWarning.Size = new System.Drawing.Size(22, 20);
            this.pictureBoxMacroWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxMacroWarning.TabIndex = 30;
            this.pictureBoxMacroWarning.TabStop = false;
            // 
            // optURL
            // 
            this.optURL.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.optURL.FocusCuesEnabled = false;
            this.optURL.Location = new System.Drawing.Point(130, 14);
            this.optURL.Name = "optURL";
            this.optURL.Size = new System.Drawing.Size(177, 20);
            this.optURL.TabIndex = 7;
            this.optURL.Text = "URL";
            this.optURL.ForeColor = System.Drawing.Color.Black;
            // 
            // optCommand
            // 
            this.optCommand.Checked = true;
            this.optCommand.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.optCommand.FocusCuesEnabled = false;
            this.optCommand.Location = new System.Drawing.Point(330, 14);
            this.optCommand.Name = "optCommand";
            this.optCommand.Size = new System.Drawing.Size(183, 20);
            this.optCommand.TabIndex = 8;
            this.optCommand.Text = "Command";
            this.optCommand.ForeColor = System.Drawing.Color.Black;
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.ForeColor = System.Drawing.Color.Silver;
            this.lblMode.Location = new System.Drawing.Point(19, 16);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(219, 15);
            this.lblMode.TabIndex = 6;
            this.lblMode.Text = "Third-Party Application Command Mode";
            // 
            // lblCommand
            // 
            this.lblCommand.AutoSize = true;
            this.lblCommand.ForeColor = System.Drawing.Color.Silver;
            this.lblCommand.Location = new System.Drawing.Point(17, 46);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(92, 15);
            this.lblCommand.TabIndex = 3;
            this.lblCommand.Text = "Command Text";
            // 
            // cboParameter
            // 
            this.cboParameter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboParameter.FocusCuesEnabled = false;
            this.cboParameter.FormattingEnabled = true;
            this.cboParameter.Location = new System.Drawing.Point(110, 70);
            this.cboParameter.Name = "cboParameter";
            this.cboParameter.Size = new System.Drawing.Size(209, 23);
            this.cboParameter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cboParameter.TabIndex = 1;
            // 
            // btnInsertParm
            // 
            this.btnInsertParm.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnInsertParm.AutoSize = true;
            this.btnInsertParm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnInsertParm.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnInsertParm.Font = new System.Drawing.Font("Segoe UI", 9.75F, ((System.Drawing.FontStyle) ((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Strikeout))), System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.btnInsertParm.ImageFixedSize = new System.Drawing.Size(20, 20);
            this.btnInsertParm.Location = new System.Drawing.Point(325, 69);
            this.btnInsertParm.Name = "btnInsertParm";
            this.btnInsertParm.Size = new System.Drawing.Size(101, 22);
            this.btnInsertParm.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnInsertParm.TabIndex = 3;
            this.btnInsertParm.Text = "Insert >>";
            // 
            // MacroOptions
            // 
            this.MacroOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.MacroOptions.Expanded = true;
            this.MacroOptions.Location = new System.Drawing.Point(17, 150);
            this.MacroOptions.Name = "MacroOptions";
            this.MacroOptions.SectionName = "Macro Options";
            this.MacroOptions.Size = new System.Drawing.Size(560, 140);
            this.MacroOptions.TabIndex = 12;
            // 
            // txtMacroText
            // 
            this.txtMacroText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtMacroText.DetectUrls = false;
            this.txtMacroText.ForeColor = System.Drawing.Color.Black;
            this.txtMacroText.Location = new System.Drawing.Point(110, 40);
            this.txtMacroText.Name = "txtMacroText";
            this.txtMacroText.Size = new System.Drawing.Size(467, 24);
            this.txtMacroText.TabIndex = 2;
            this.txtMacroText.Text = "";
            // 
            // ThPtyCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (66)))), ((int) (((byte) (66)))), ((int) (((byte) (66)))));
            this.Name = "ThPtyCommand";
            this.Size = new System.Drawing.Size(600, 300);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBoxMacroWarning)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private Label lblMacroText;
        private PictureBox pictureBoxMacroWarning;
        private CheckBoxX optURL;
        private CheckBoxX optCommand;
        private Label lblMode;
        private Label lblCommand;
        private ComboBoxEx cboParameter;
        private MetroUIButtonX btnInsertParm;
        private ThPtyMacroOptions MacroOptions;
        private FixedRichTextBox txtMacroText;
    }
}
