/*
 * Shows a bold orange prompt to download the sync product, with an Install button below it, and
 * keeps the control tall enough for the wrapped text. OnLoad fills in the text, fits the label to
 * its measured height, then hooks label size and panel location changes so the control's height
 * follows. Clicking Install opens the upgrade form and then notifies subscribers of either public
 * event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class SyncNeedsUpgrade : UserControl
    {
        /// <summary>
        /// Backing delegate shared by both public events, so a handler added through either one
        /// runs on every Install click.
        /// </summary>
        private EventHandler _installed;

        public SyncNeedsUpgrade()
        {
            InitializeComponent();
        }

        public event EventHandler Installed
        {
            add => _installed += value;
            remove => _installed -= value;
        }

        /// <summary>
        /// Raised once the user answered the upgrade prompt (same as Installed).
        /// </summary>
        public event EventHandler InitiateSyncSetup
        {
            add => _installed += value;
            remove => _installed -= value;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var font = FontHelper.Instance.GetFont(FontStyle.Bold, 14F);
            lblInfo.Text = string.Format(Strings.DownloadPrompt, Strings.ProductNameSyncNoTrans);
            lblInfo.Font = font;
            lblInfo.ForeColor = Color.FromArgb(unchecked((int)(0x00ff8000 | 0xff000000)));
            btnInstall.Text = Strings.Install;
            btnInstall.Click += btnInstall_Click;
            BackColor = Color.LightGray;
            // The label is sized before the SizeChanged hook is attached; when the handler later
            // sets Height to the same measured value, no further SizeChanged follows, so it does
            // not loop.
            UpdateMessageSize();
            lblInfo.SizeChanged += lblInfo_SizeChanged;
            UpdateFromControls();
            bShadow.LocationChanged += bShadow_LocationChanged;
        }

        private void bShadow_LocationChanged(object sender, EventArgs e)
        {
            UpdateFromControls();
        }

        private void UpdateFromControls()
        {
            // With the designer sizes, label bottom 55 plus 19 and 23 gives a panel height of 97,
            // and adding its top of 12 gives 109.
            pMain.Height = lblInfo.Bottom + pbColor.Height + bShadow.Height;
            Height = pMain.Height + pMain.Top;
        }

        private void lblInfo_SizeChanged(object sender, EventArgs e)
        {
            UpdateMessageSize();
        }

        private void UpdateMessageSize()
        {
            lblInfo.Height = MeasureTextHeight(lblInfo);
        }

        private static int MeasureTextHeight(Control label)
        {
            // Width is fixed and height unbounded, so the result is the height of the text wrapped
            // to the label's current width.
            var size = TextRenderer.MeasureText(label.Text, label.Font, new Size(label.Width, int.MaxValue), TextFormatFlags.TextBoxControl);
            return size.Height;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            UpgradeHelper.ShowUpgradeForm(FindForm(), null);

            var installed = _installed;
            // Raised after the upgrade form call returns, whatever the user chose there.
            installed?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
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
        	this.lblInfo = new System.Windows.Forms.Label();
        	this.btnInstall = new Fensatix.Interact.UI.MetroUIButtonX();
        	this.pMain = new System.Windows.Forms.Panel();
        	this.bShadow = new System.Windows.Forms.Panel();
        	this.pbColor = new System.Windows.Forms.Panel();
        	this.pSpacer = new System.Windows.Forms.Panel();
        	this.pMain.SuspendLayout();
        	this.pbColor.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// lblInfo
        	// 
        	this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
        	this.lblInfo.ForeColor = System.Drawing.Color.Silver;
        	this.lblInfo.Location = new System.Drawing.Point(10, 7);
        	this.lblInfo.Name = "lblInfo";
        	this.lblInfo.Size = new System.Drawing.Size(509, 48);
        	this.lblInfo.TabIndex = 3;
        	this.lblInfo.Text = "lblInfo";
        	// 
        	// btnInstall
        	// 
        	this.btnInstall.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        	this.btnInstall.Anchor = System.Windows.Forms.AnchorStyles.Left;
        	this.btnInstall.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        	this.btnInstall.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        	this.btnInstall.ImageFixedSize = new System.Drawing.Size(16, 16);
        	this.btnInstall.Location = new System.Drawing.Point(11, 13);
        	this.btnInstall.Name = "btnInstall";
        	this.btnInstall.Size = new System.Drawing.Size(99, 25);
        	this.btnInstall.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
        	this.btnInstall.TabIndex = 0;
        	this.btnInstall.Text = "Install";
        	// 
        	// pMain
        	// 
        	this.pMain.Anchor = System.Windows.Forms.AnchorStyles.Top;
        	this.pMain.Controls.Add(this.bShadow);
        	this.pMain.Controls.Add(this.pbColor);
        	this.pMain.Controls.Add(this.pSpacer);
        	this.pMain.Controls.Add(this.lblInfo);
        	this.pMain.Location = new System.Drawing.Point(22, 12);
        	this.pMain.Name = "pMain";
        	this.pMain.Size = new System.Drawing.Size(529, 96);
        	this.pMain.TabIndex = 4;
        	// 
        	// bShadow
        	// 
        	this.bShadow.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.bShadow.Location = new System.Drawing.Point(0, 74);
        	this.bShadow.Name = "bShadow";
        	this.bShadow.Size = new System.Drawing.Size(532, 23);
        	this.bShadow.TabIndex = 4;
        	// 
        	// pbColor
        	// 
        	this.pbColor.Controls.Add(this.btnInstall);
        	this.pbColor.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.pbColor.Location = new System.Drawing.Point(0, 55);
        	this.pbColor.Name = "pbColor";
        	this.pbColor.Size = new System.Drawing.Size(532, 19);
        	this.pbColor.TabIndex = 5;
        	// 
        	// pSpacer
        	// 
        	this.pSpacer.Dock = System.Windows.Forms.DockStyle.Top;
        	this.pSpacer.Location = new System.Drawing.Point(0, 0);
        	this.pSpacer.Name = "pSpacer";
        	this.pSpacer.Size = new System.Drawing.Size(532, 7);
        	this.pSpacer.TabIndex = 6;
        	// 
        	// SyncNeedsUpgrade
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.BackColor = System.Drawing.Color.LightGray;
        	this.Controls.Add(this.pMain);
        	this.Name = "SyncNeedsUpgrade";
        	this.Size = new System.Drawing.Size(571, 120);
        	this.pMain.ResumeLayout(false);
        	this.pbColor.ResumeLayout(false);
        	this.ResumeLayout(false);
        }
        private Label lblInfo;
        private MetroUIButtonX btnInstall;
        private IContainer components;
        private Panel pMain;
        private Panel pbColor;
        private Panel bShadow;
        private Panel pSpacer;
        #endregion
    }
}
