using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    partial class MessageForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox icon_PictureBox;
        private RichTextBox message_RichTextBox;
        private AutoSizingLabel errorDetail_txt;
        private MetroUIButtonX okBtn;
        private Panel controlsPanel;
        private Panel messagePanel;
        private DevComponents.DotNetBar.Controls.CircularProgress circularProgress_Progress;
        private Panel detailsPanel;
        private MetroUIButtonX cancelbtn;
        private FlowLayoutPanel buttonPanel;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(!this.IsDisposed)
                {
                    if(components != null)
                    {
                        components.Dispose();
                    }
                    if(circularProgress_Progress.IsRunning)
                    {
                        circularProgress_Progress.IsRunning = false;
                    }
                    circularProgress_Progress.Hide();
                    circularProgress_Progress.Dispose();
                    base.Dispose(disposing);
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this.icon_PictureBox = new System.Windows.Forms.PictureBox();
            this.message_RichTextBox = new System.Windows.Forms.RichTextBox();
            this.errorDetail_txt = new Fensatix.Interact.UI.AutoSizingLabel();
            this.okBtn = new Fensatix.Interact.UI.MetroUIButtonX();
            this.messagePanel = new System.Windows.Forms.Panel();
            this.controlsPanel = new System.Windows.Forms.Panel();
            this.circularProgress_Progress = new DevComponents.DotNetBar.Controls.CircularProgress();
            this.detailsPanel = new System.Windows.Forms.Panel();
            this.cancelbtn = new Fensatix.Interact.UI.MetroUIButtonX();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.icon_PictureBox)).BeginInit();
            this.messagePanel.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            this.detailsPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Location = new System.Drawing.Point(15, 14);
            this.brandingPanel.Size = new System.Drawing.Size(42, 41);
            // 
            // icon_PictureBox
            // 
            this.icon_PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.icon_PictureBox.Location = new System.Drawing.Point(11, 35);
            this.icon_PictureBox.Name = "icon_PictureBox";
            this.icon_PictureBox.Size = new System.Drawing.Size(45, 41);
            this.icon_PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.icon_PictureBox.TabIndex = 0;
            this.icon_PictureBox.TabStop = false;
            // 
            // message_RichTextBox
            // 
            this.message_RichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.message_RichTextBox.AutoSize = false;
            this.message_RichTextBox.BackColor = Fensatix.Interact.UI.ThemeSupport.WindowBackground;
            this.message_RichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.message_RichTextBox.CausesValidation = false;
            this.message_RichTextBox.ForeColor = Fensatix.Interact.UI.ThemeSupport.Text;
            this.message_RichTextBox.Location = new System.Drawing.Point(62, 36);
            this.message_RichTextBox.MaximumSize = new System.Drawing.Size(350, 0);
            this.message_RichTextBox.Name = "message_RichTextBox";
            this.message_RichTextBox.ReadOnly = true;
            this.message_RichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.message_RichTextBox.Size = new System.Drawing.Size(350, 40);
            this.message_RichTextBox.TabIndex = 1;
            this.message_RichTextBox.TabStop = false;
            this.message_RichTextBox.Text = "";
            this.message_RichTextBox.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.message_RichTextBox_ContentsResized);
            // 
            // errorDetail_txt
            // 
            this.errorDetail_txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorDetail_txt.AutoSize = true;
            this.errorDetail_txt.BackColor = System.Drawing.Color.Transparent;
            this.errorDetail_txt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.errorDetail_txt.CausesValidation = false;
            this.errorDetail_txt.ForeColor = Fensatix.Interact.UI.ThemeSupport.FensatixRed;
            this.errorDetail_txt.Location = new System.Drawing.Point(62, 87);
            this.errorDetail_txt.MaximumSize = new System.Drawing.Size(350, 20);
            this.errorDetail_txt.Name = "errorDetail_txt";
            this.errorDetail_txt.Size = new System.Drawing.Size(350, 20);
            this.errorDetail_txt.TabIndex = 2;
            this.errorDetail_txt.TabStop = false;
            this.errorDetail_txt.Text = "Please try again later.";
            this.errorDetail_txt.Visible = false;
            // 
            // okBtn
            // 
            this.okBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okBtn.AutoSize = true;
            this.okBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okBtn.FocusCuesEnabled = false;
            this.okBtn.Font = new System.Drawing.Font("Open Sans", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okBtn.ImageFixedSize = new System.Drawing.Size(80, 27);
            this.okBtn.Location = new System.Drawing.Point(331, 3);
            this.okBtn.Name = "okBtn";
            this.okBtn.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.okBtn.Size = new System.Drawing.Size(80, 27);
            this.okBtn.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.okBtn.TabIndex = 4;
            // 
            // messagePanel
            // 
            this.messagePanel.Controls.Add(this.icon_PictureBox);
            this.messagePanel.Controls.Add(this.message_RichTextBox);
            this.messagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.messagePanel.Location = new System.Drawing.Point(0, 100);
            this.messagePanel.Name = "messagePanel";
            this.messagePanel.Size = new System.Drawing.Size(445, 128);
            this.messagePanel.TabIndex = 5;
            // 
            // controlsPanel
            // 
            this.controlsPanel.Controls.Add(this.circularProgress_Progress);
            this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlsPanel.Location = new System.Drawing.Point(0, 228);
            this.controlsPanel.Name = "controlsPanel";
            this.controlsPanel.Size = new System.Drawing.Size(445, 128);
            this.controlsPanel.TabIndex = 6;
            // 
            // circularProgress_Progress
            // 
            this.circularProgress_Progress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.circularProgress_Progress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.circularProgress_Progress.FocusCuesEnabled = false;
            this.circularProgress_Progress.Location = new System.Drawing.Point(375, 61);
            this.circularProgress_Progress.Name = "circularProgress_Progress";
            this.circularProgress_Progress.ProgressColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(83)))), ((int)(((byte)(157)))));
            this.circularProgress_Progress.Size = new System.Drawing.Size(44, 34);
            this.circularProgress_Progress.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.circularProgress_Progress.TabIndex = 10;
            // 
            // detailsPanel
            // 
            this.detailsPanel.BackColor = Fensatix.Interact.UI.ThemeSupport.ControlsPanel;
            this.detailsPanel.Controls.Add(this.buttonPanel);
            this.detailsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.detailsPanel.Location = new System.Drawing.Point(0, 335);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new System.Drawing.Size(445, 58);
            this.detailsPanel.TabIndex = 7;
            // 
            // cancelbtn
            // 
            this.cancelbtn.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.cancelbtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelbtn.AutoSize = true;
            this.cancelbtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelbtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelbtn.FocusCuesEnabled = false;
            this.cancelbtn.Font = new System.Drawing.Font("Open Sans", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelbtn.ImageFixedSize = new System.Drawing.Size(80, 27);
            this.cancelbtn.Location = new System.Drawing.Point(243, 3);
            this.cancelbtn.Name = "cancelbtn";
            this.cancelbtn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cancelbtn.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.cancelbtn.Size = new System.Drawing.Size(80, 27);
            this.cancelbtn.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.cancelbtn.TabIndex = 7;
            this.cancelbtn.Visible = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okBtn);
            this.buttonPanel.Controls.Add(this.cancelbtn);
            this.buttonPanel.Controls.Add(this.errorDetail_txt);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buttonPanel.Size = new System.Drawing.Size(415, 57);
            this.buttonPanel.TabIndex = 9;
            // 
            // MessageForm
            // 
            this.BackColor = Fensatix.Interact.UI.ThemeSupport.WindowBackground;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(445, 393);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.controlsPanel);
            this.Controls.Add(this.detailsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MessageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Controls.SetChildIndex(this.detailsPanel, 0);
            this.Controls.SetChildIndex(this.controlsPanel, 0);
            this.Controls.SetChildIndex(this.messagePanel, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.icon_PictureBox)).EndInit();
            this.messagePanel.ResumeLayout(false);
            this.messagePanel.PerformLayout();
            this.controlsPanel.ResumeLayout(false);
            this.detailsPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
