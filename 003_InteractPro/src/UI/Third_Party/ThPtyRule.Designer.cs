namespace Fensatix.Interact.UI
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Keyboard;
    using DevComponents.DotNetBar.Rendering;

    partial class ThPtyRule
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.PanelEx panelMain;
        private ThPtyExecutionTime thPtyExecutionTime1;
        private SettingsSeparator separatorTop;
        private ThPtyCommand thPtyCommand;
        private DevComponents.DotNetBar.PanelEx panelExecute;
        private DevComponents.DotNetBar.PanelEx panelTop;
        private DevComponents.DotNetBar.PanelEx panelBottom;
        private System.Windows.Forms.Label lblHowExecute;
        private DarkMetroUIButtonX btndnTop;
        private DarkMetroUIButtonX btndnBottom;
        private DarkMetroUIButtonX btndnUp;
        private DarkMetroUIButtonX btndnDown;
        private DarkMetroUIButtonX btndnDelete;
        private DarkMetroUIButtonX btndnCopy;

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThPtyRule));
            DevComponents.DotNetBar.Rendering.Office2007Renderer office2007Renderer1 = new DevComponents.DotNetBar.Rendering.Office2007Renderer();
            DevComponents.DotNetBar.Rendering.Office2007ColorTable office2007ColorTable1 = new DevComponents.DotNetBar.Rendering.Office2007ColorTable();
            this.panelMain = new DevComponents.DotNetBar.PanelEx();
            this.panelExecute = new DevComponents.DotNetBar.PanelEx();
            this.thPtyExecutionTime1 = new Fensatix.Interact.UI.ThPtyExecutionTime();
            this.separatorTop = new Fensatix.Interact.UI.SettingsSeparator();
            this.thPtyCommand = new Fensatix.Interact.UI.ThPtyCommand();
            this.panelTop = new DevComponents.DotNetBar.PanelEx();
            this.txbName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblName = new System.Windows.Forms.Label();
            this.panelBottom = new DevComponents.DotNetBar.PanelEx();
            this.btndnTop = new Fensatix.Interact.UI.DarkMetroUIButtonX();
            this.btndnUp = new Fensatix.Interact.UI.DarkMetroUIButtonX();
            this.btndnBottom = new Fensatix.Interact.UI.DarkMetroUIButtonX();
            this.btndnDown = new Fensatix.Interact.UI.DarkMetroUIButtonX();
            this.btndnCopy = new Fensatix.Interact.UI.DarkMetroUIButtonX();
            this.btndnDelete = new Fensatix.Interact.UI.DarkMetroUIButtonX();
            this.panelActions = new DevComponents.DotNetBar.PanelEx();
            this.lblHowExecute = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeaderDock.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctTriangle
            // 
            this.pctTriangle.Image = ((System.Drawing.Image)(resources.GetObject("pctTriangle.Image")));
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new System.Drawing.Size(447, 32);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panelMain);
            this.panelContent.Size = new System.Drawing.Size(1121, 152);
            // 
            // panelHeaderDock
            // 
            this.panelHeaderDock.Controls.Add(this.panelActions);
            this.panelHeaderDock.Controls.Add(this.panelBottom);
            this.panelHeaderDock.Size = new System.Drawing.Size(481, 32);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelHeader, 0);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelBottom, 0);
            this.panelHeaderDock.Controls.SetChildIndex(this.panelActions, 0);
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.Controls.Add(this.panelExecute);
            this.panelMain.Controls.Add(this.thPtyExecutionTime1);
            this.panelMain.Controls.Add(this.separatorTop);
            this.panelMain.Controls.Add(this.thPtyCommand);
            this.panelMain.Controls.Add(this.panelTop);
            this.panelMain.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelMain.Location = new System.Drawing.Point(4, 4);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1112, 144);
            this.panelMain.TabIndex = 32;
            // 
            // panelExecute
            // 
            this.panelExecute.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelExecute.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelExecute.Location = new System.Drawing.Point(0, 54);
            this.panelExecute.Name = "panelExecute";
            this.panelExecute.Size = new System.Drawing.Size(571, 20);
            this.panelExecute.TabIndex = 40;
            // 
            // thPtyExecutionTime1
            // 
            this.thPtyExecutionTime1.Dock = System.Windows.Forms.DockStyle.Top;
            this.thPtyExecutionTime1.Headless = true;
            this.thPtyExecutionTime1.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.thPtyExecutionTime1.Location = new System.Drawing.Point(0, 18);
            this.thPtyExecutionTime1.Name = "thPtyExecutionTime1";
            this.thPtyExecutionTime1.Size = new System.Drawing.Size(1112, 166);
            this.thPtyExecutionTime1.TabIndex = 39;
            // 
            // separatorTop
            // 
            this.separatorTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorTop.Location = new System.Drawing.Point(0, 17);
            this.separatorTop.Name = "separatorTop";
            this.separatorTop.Size = new System.Drawing.Size(1112, 1);
            this.separatorTop.TabIndex = 38;
            // 
            // thPtyCommand
            // 
            this.thPtyCommand.Dock = System.Windows.Forms.DockStyle.Top;
            this.thPtyCommand.Headless = true;
            this.thPtyCommand.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.thPtyCommand.Location = new System.Drawing.Point(0, 0);
            this.thPtyCommand.Expanded = true;
            this.thPtyCommand.Name = "thPtyCommand";
            this.thPtyCommand.Size = new System.Drawing.Size(1112, 300);
            this.thPtyCommand.TabIndex = 2;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.txbName);
            this.panelTop.Controls.Add(this.lblName);
            this.panelTop.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(1, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1099, 22);
            this.panelTop.TabIndex = 42;
            // 
            // txbName
            // 
            this.txbName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.txbName.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txbName.Border.BorderBottomWidth = 1;
            this.txbName.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txbName.Border.BorderLeftWidth = 1;
            this.txbName.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txbName.Border.BorderRightWidth = 1;
            this.txbName.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txbName.Border.BorderTopWidth = 1;
            this.txbName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txbName.Location = new System.Drawing.Point(51, 1);
            this.txbName.Name = "txbName";
            this.txbName.Size = new System.Drawing.Size(330, 20);
            this.txbName.TabIndex = 4;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.ForeColor = System.Drawing.Color.Black;
            this.lblName.Location = new System.Drawing.Point(3, 4);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(44, 13);
            this.lblName.TabIndex = 3;
            this.lblName.Text = "Name:";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btndnBottom);
            this.panelBottom.Controls.Add(this.btndnTop);
            this.panelBottom.Controls.Add(this.btndnDelete);
            this.panelBottom.Controls.Add(this.btndnCopy);
            this.panelBottom.Controls.Add(this.btndnDown);
            this.panelBottom.Controls.Add(this.btndnUp);
            this.panelBottom.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelBottom.Location = new System.Drawing.Point(335, 0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(146, 32);
            this.panelBottom.TabIndex = 6;
            // 
            // btndnTop
            // 
            this.btndnTop.FocusCuesEnabled = false;
            this.btndnTop.ImageFixedSize = _btndnMoveFirstDefaultBitmap.Size;
            this.btndnTop.Location = new System.Drawing.Point(36, 3);
            this.btndnTop.Name = "btndnTop";
            this.btndnTop.Size = new System.Drawing.Size(20, 21);
            this.btndnTop.TabIndex = 10;
            // 
            // btndnUp
            // 
            this.btndnUp.FocusCuesEnabled = false;
            this.btndnUp.ImageFixedSize = _btndnMoveUpDefaultBitmap.Size;
            this.btndnUp.Location = new System.Drawing.Point(56, 3);
            this.btndnUp.Name = "btndnUp";
            this.btndnUp.Size = new System.Drawing.Size(20, 21);
            this.btndnUp.TabIndex = 11;
            //
            // btndnBottom
            // 
            this.btndnBottom.FocusCuesEnabled = false;
            this.btndnBottom.ImageFixedSize = _btndnMoveLastDefaultBitmap.Size;
            this.btndnBottom.Location = new System.Drawing.Point(96, 3);
            this.btndnBottom.Name = "btndnBottom";
            this.btndnBottom.Size = new System.Drawing.Size(20, 21);
            this.btndnBottom.TabIndex = 13;
            // 
            // btndnDown
            // 
            this.btndnDown.FocusCuesEnabled = false;
            this.btndnDown.ImageFixedSize = _btndnMoveDownDefaultBitmap.Size;
            this.btndnDown.Location = new System.Drawing.Point(76, 3);
            this.btndnDown.Name = "btndnDown";
            this.btndnDown.Size = new System.Drawing.Size(20, 21);
            this.btndnDown.TabIndex = 12;
            // 
            // btndnCopy
            // 
            this.btndnCopy.FocusCuesEnabled = false;
            this.btndnCopy.ImageFixedSize = _btndnCopyDefaultBitmap.Size;
            this.btndnCopy.Location = new System.Drawing.Point(116, 3);
            this.btndnCopy.Name = "btndnCopy";
            this.btndnCopy.Size = new System.Drawing.Size(20, 21);
            this.btndnCopy.TabIndex = 14;
            // 
            // btndnDelete
            // 
            this.btndnDelete.FocusCuesEnabled = false;
            this.btndnDelete.ImageFixedSize = _btndnDeleteDefaultBitmap.Size;
            this.btndnDelete.Location = new System.Drawing.Point(4, 3);
            this.btndnDelete.Name = "btndnDelete";
            this.btndnDelete.Size = new System.Drawing.Size(20, 21);
            this.btndnDelete.TabIndex = 15;
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.lblHowExecute);
            this.panelActions.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelActions.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelActions.Location = new System.Drawing.Point(0, 0);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(335, 32);
            this.panelActions.TabIndex = 7;
            // 
            // lblHowExecute
            // 
            this.lblHowExecute.AutoSize = true;
            this.lblHowExecute.ForeColor = System.Drawing.Color.Gray;
            this.lblHowExecute.Location = new System.Drawing.Point(3, 3);
            this.lblHowExecute.Name = "lblHowExecute";
            this.lblHowExecute.Size = new System.Drawing.Size(243, 13);
            this.lblHowExecute.TabIndex = 1;
            // 
            // ThPtyRule
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ThPtyRule";
            this.Size = new System.Drawing.Size(1125, 190);
            this.Controls.SetChildIndex(this.panelHeaderDock, 0);
            this.Controls.SetChildIndex(this.panelContent, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pctTriangle)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelHeaderDock.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelActions.ResumeLayout(false);
            this.panelActions.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label lblName;
        private DevComponents.DotNetBar.Controls.TextBoxX txbName;
        private PanelEx panelActions;
    }
}
