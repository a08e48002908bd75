/*
 * Designer half of UpgradeSyncForm. It builds a transparent panel holding a label and two round
 * MetroUI buttons, adds that panel to the form and sets the window options. The other half
 * overwrites the label and button text, fonts and colors at runtime.
 */
using DevComponents.DotNetBar;
using Singletons;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public partial class UpgradeSyncForm : BrandedForm
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel buttonPanel;
        private MetroUIButtonX cUpgradeNowButton;
        private LabelX labelX1;
        private MetroUIButtonX cUpgradeDeferButton;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(UpgradeSyncForm));
            this.cUpgradeNowButton = new MetroUIButtonX();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.labelX1 = new LabelX();
            this.cUpgradeDeferButton = new MetroUIButtonX();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // branding panel
            // 
            this.brandingPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(408204), EmbeddedBinaryReader.ReadInt32(408208));
            // 
            // cUpgradeNowButton
            // 
            this.cUpgradeNowButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(408212);
            this.cUpgradeNowButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(408216);
            this.cUpgradeNowButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(408220);
            this.cUpgradeNowButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(408224) != 0;
            this.cUpgradeNowButton.Font = new Font(EmbeddedStringTable.ReadString(1191), EmbeddedBinaryReader.ReadSingle(408228), (FontStyle)EmbeddedBinaryReader.ReadInt32(408232), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(408236), (byte)EmbeddedBinaryReader.ReadInt32(408240));
            this.cUpgradeNowButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(408244), EmbeddedBinaryReader.ReadInt32(408248));
            this.cUpgradeNowButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(408252), EmbeddedBinaryReader.ReadInt32(408256));
            this.cUpgradeNowButton.Name = EmbeddedStringTable.ReadString(1379246);
            this.cUpgradeNowButton.Shape = new RoundRectangleShapeDescriptor();
            this.cUpgradeNowButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(408260), EmbeddedBinaryReader.ReadInt32(408264));
            this.cUpgradeNowButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(408268);
            this.cUpgradeNowButton.TabIndex = EmbeddedBinaryReader.ReadInt32(408272);
            this.cUpgradeNowButton.Text = EmbeddedStringTable.ReadString(1379267);
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = Color.Transparent;
            this.buttonPanel.Controls.Add(this.labelX1);
            this.buttonPanel.Controls.Add(this.cUpgradeNowButton);
            this.buttonPanel.Controls.Add(this.cUpgradeDeferButton);
            this.buttonPanel.Dock = (DockStyle)EmbeddedBinaryReader.ReadInt32(408276);
            this.buttonPanel.ForeColor = Color.White;
            this.buttonPanel.Location = new Point(EmbeddedBinaryReader.ReadInt32(408280), EmbeddedBinaryReader.ReadInt32(408284));
            this.buttonPanel.Name = EmbeddedStringTable.ReadString(1362669);
            this.buttonPanel.Size = new Size(EmbeddedBinaryReader.ReadInt32(408288), EmbeddedBinaryReader.ReadInt32(408292));
            this.buttonPanel.TabIndex = EmbeddedBinaryReader.ReadInt32(408296);
            // 
            // labelX1
            // 
            this.labelX1.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(408300);
            this.labelX1.BackgroundStyle.CornerType = (DevComponents.DotNetBar.eCornerType)EmbeddedBinaryReader.ReadInt32(408304);
            this.labelX1.ForeColor = Color.Silver;
            this.labelX1.Location = new Point(EmbeddedBinaryReader.ReadInt32(408308), EmbeddedBinaryReader.ReadInt32(408312));
            this.labelX1.Name = EmbeddedStringTable.ReadString(1355598);
            this.labelX1.Size = new Size(EmbeddedBinaryReader.ReadInt32(408316), EmbeddedBinaryReader.ReadInt32(408320));
            this.labelX1.TabIndex = EmbeddedBinaryReader.ReadInt32(408324);
            this.labelX1.Text = EmbeddedStringTable.ReadString(1355619);
            this.labelX1.WordWrap = EmbeddedBinaryReader.ReadInt32(408328) != 0;
            // 
            // cUpgradeDeferButton
            // 
            this.cUpgradeDeferButton.AccessibleRole = (AccessibleRole)EmbeddedBinaryReader.ReadInt32(408332);
            this.cUpgradeDeferButton.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(408336);
            this.cUpgradeDeferButton.ColorTable = (eButtonColor)EmbeddedBinaryReader.ReadInt32(408340);
            this.cUpgradeDeferButton.FocusCuesEnabled = EmbeddedBinaryReader.ReadInt32(408344) != 0;
            this.cUpgradeDeferButton.Font = new Font(EmbeddedStringTable.ReadString(1191), EmbeddedBinaryReader.ReadSingle(408348), (FontStyle)EmbeddedBinaryReader.ReadInt32(408352), (GraphicsUnit)EmbeddedBinaryReader.ReadInt32(408356), (byte)EmbeddedBinaryReader.ReadInt32(408360));
            this.cUpgradeDeferButton.ImageFixedSize = new Size(EmbeddedBinaryReader.ReadInt32(408364), EmbeddedBinaryReader.ReadInt32(408368));
            this.cUpgradeDeferButton.Location = new Point(EmbeddedBinaryReader.ReadInt32(408372), EmbeddedBinaryReader.ReadInt32(408376));
            this.cUpgradeDeferButton.Name = EmbeddedStringTable.ReadString(1379318);
            this.cUpgradeDeferButton.Shape = new RoundRectangleShapeDescriptor();
            this.cUpgradeDeferButton.Size = new Size(EmbeddedBinaryReader.ReadInt32(408380), EmbeddedBinaryReader.ReadInt32(408384));
            this.cUpgradeDeferButton.Style = (eDotNetBarStyle)EmbeddedBinaryReader.ReadInt32(408388);
            this.cUpgradeDeferButton.TabIndex = EmbeddedBinaryReader.ReadInt32(408392);
            this.cUpgradeDeferButton.Text = EmbeddedStringTable.ReadString(1379347);
            // 
            // UpgradeSyncForm
            // 
            this.AcceptButton = this.cUpgradeNowButton;
            this.AutoScaleDimensions = new SizeF(EmbeddedBinaryReader.ReadSingle(408396), EmbeddedBinaryReader.ReadSingle(408400));
            this.AutoScaleMode = (AutoScaleMode)EmbeddedBinaryReader.ReadInt32(408404);
            this.ClientSize = new Size(EmbeddedBinaryReader.ReadInt32(408408), EmbeddedBinaryReader.ReadInt32(408412));
            this.ControlBox = EmbeddedBinaryReader.ReadInt32(408416) != 0;
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = (FormBorderStyle)EmbeddedBinaryReader.ReadInt32(408420);
            this.Icon = (Icon)resources.GetObject(EmbeddedStringTable.ReadString(1362798));
            this.MaximizeBox = EmbeddedBinaryReader.ReadInt32(408424) != 0;
            this.Name = EmbeddedStringTable.ReadString(1379398);
            this.ShowIcon = EmbeddedBinaryReader.ReadInt32(408428) != 0;
            this.TopMost = EmbeddedBinaryReader.ReadInt32(408432) != 0;
            this.buttonPanel.ResumeLayout(EmbeddedBinaryReader.ReadInt32(408436) != 0);
            this.ResumeLayout(EmbeddedBinaryReader.ReadInt32(408440) != 0);
        }
        #endregion
    }
}
