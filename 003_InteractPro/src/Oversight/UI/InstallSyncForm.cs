/*
 * Shows a branded modal dialog that asks whether to install Interact Sync, and turns the user's
 * choice into an InstallResponse. PromptForInstall creates the form and calls PromptUser.
 * PromptUser seeds a fresh response from the DontAsk flag, sets the checkboxes to match, and
 * blocks in ShowDialog. The Apply button's handler copies the checkbox states into that same
 * response object and closes the form, and PromptUser then returns it. PromptForInstall may swap
 * in the shared SYNC or LYNC instance, depending on the answer and the prompt type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DevComponents.DotNetBar;

using Fensatix.Interact.UI.Brand;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The layout comes from InitializeComponent. Brand colours, fonts and localized texts are
    /// applied afterwards in InitControlProperties.
    /// </summary>
    public class InstallSyncForm : BrandedForm
    {
        /// <summary>
        /// Holds the result of one prompt. A new instance starts with both flags false, which is
        /// also the state of the shared LYNC instance.
        /// </summary>
        public class InstallResponse
        {
            private bool installNow;
            public bool InstallNow
            {
                get { return installNow; }
                set { installNow = value; }
            }
            private bool askAgain;
            public bool AskAgain
            {
                get { return askAgain; }
                set { askAgain = value; }
            }

            /// <summary>The user keeps synchronizing through Lync and installs nothing.</summary>
            public static readonly InstallResponse LYNC = new InstallResponse();
            /// <summary>The user installs Interact Sync now.</summary>
            public static readonly InstallResponse SYNC = new InstallResponse { InstallNow = true };
        }

        /// <summary>
        /// Only CONNECT_TO_LYNC changes the outcome: if the user declines, the shared LYNC instance
        /// is returned instead of the user's answer.
        /// </summary>
        public enum InstallPromptType
        {
            NORMAL,
            CONNECT_TO_LYNC
        }

        /// <summary>
        /// Asks whether to install Sync: SYNC to install it, LYNC (when Lync sync was chosen) to keep Lync,
        /// otherwise the user's answer as given.
        /// </summary>
        public static InstallResponse PromptForInstall(InstallPromptType promptType, Form parentForm)
        {
            InstallResponse answer;
            // The using block disposes the form as soon as PromptUser returns, while the response
            // object it hands back outlives the form.
            using (var form = new InstallSyncForm())
            {
                answer = form.PromptUser(parentForm);
            }
            // Example: choosing install with the show-message box unchecked gives AskAgain true in
            // answer, yet the shared SYNC instance returned here carries AskAgain false.
            if (answer.InstallNow)
            {
                return InstallResponse.SYNC;
            }
            // With NORMAL the user's own object comes back, keeping its AskAgain value.
            return promptType == InstallPromptType.CONNECT_TO_LYNC ? InstallResponse.LYNC : answer;
        }

        /// <summary>
        /// True when VistaUtility reports UAC as not enabled.
        /// </summary>
        public static bool IsUacDisabled()
        {
            return !Fensatix.Utility.VistaUtility.UacEnabled;
        }

        /// <summary>
        /// Reports whether the process is elevated, using VistaUtility.ProcessIsElevated.
        /// </summary>
        public static bool IsUserAdministrator()
        {
            return Fensatix.Utility.VistaUtility.ProcessIsElevated;
        }

        /// <summary>
        /// Shared between PromptUser and the Apply handler. PromptUser must assign it before the
        /// dialog is shown, because the handler writes straight into it.
        /// </summary>
        InstallResponse response;
        /// <summary>
        /// When true, the show-message box starts checked and the default answer has AskAgain
        /// false.
        /// </summary>
        readonly bool DontAsk;
        IContainer components;

        public InstallSyncForm()
            :this(false)
        {
        }
        /// <summary>
        /// InitControlProperties and SetEventHandlers use controls created by InitializeComponent,
        /// so they must run after it.
        /// </summary>
        public InstallSyncForm(bool dontAskValue)
            : base()
        {
            DontAsk = dontAskValue;
            InitializeComponent();
            InitControlProperties();
            SetEventHandlers();
        }
        void InitControlProperties()
        {
            // One bold 10-point font instance is shared by every label, checkbox and the button
            // below.
            Font boldContentFont = FontHelper.Instance.CreateFont(FontStyle.Bold, 10F);

            syncDisplaysLabel.Font = boldContentFont;
            unregisterIfNotSyncingLabel.Font = boldContentFont;
            productivityToolbarLabel.Font = boldContentFont;
            unregisterWarningLabel.Font = boldContentFont;
            outlookWarningLabel.Font = boldContentFont;
            markerLabel4.Font = boldContentFont;
            markerLabel3.Font = boldContentFont;
            markerLabel2.Font = boldContentFont;
            markerLabel1.Font = boldContentFont;
            saveResponseButton.Font = boldContentFont;
            showMessageCheckBox.Font = boldContentFont;
            installCheckBox.Font = boldContentFont;
            cancelCheckBox.Font = boldContentFont;

            syncDisplaysLabel.ForeColor = Colors.BrandColor;
            unregisterIfNotSyncingLabel.ForeColor = Colors.BrandColor;
            productivityToolbarLabel.ForeColor = Colors.BrandColor;
            unregisterWarningLabel.ForeColor = Colors.BrandColor;
            outlookWarningLabel.ForeColor = Colors.BrandColor;
            markerLabel4.ForeColor = Colors.BrandColor;
            markerLabel3.ForeColor = Colors.BrandColor;
            markerLabel2.ForeColor = Colors.BrandColor;
            markerLabel1.ForeColor = Colors.BrandColor;

            showMessageCheckBox.TextColor = Colors.LightColor;
            installCheckBox.TextColor = Colors.LightColor;
            cancelCheckBox.TextColor = Colors.LightColor;

            BackColor = Colors.ButtonColor;
            topPanel.BackColor = Colors.TextColor;
            bottomPanel.BackColor = Colors.TextColor;

            // These resource strings replace the texts set in InitializeComponent.
            syncDisplaysLabel.Text = Properties.Resources.vBtnInstallSyncDisplays;
            unregisterIfNotSyncingLabel.Text = Properties.Resources.vBtnInstallSyncUnregister;
            productivityToolbarLabel.Text = Properties.Resources.vBtnInstallSyncProductivity;
            unregisterWarningLabel.Text = Properties.Resources.tSetInstallSyncDoNotUnregisterWarn;
            outlookWarningLabel.Text = Properties.Resources.tSetInstallSyncDoNotUnregisterOutlookWarn;
            saveResponseButton.Text = Properties.Resources.tTaskButtonOnApply;
            showMessageCheckBox.Text = Properties.Resources.vBtnInstallSyncHide;
            installCheckBox.Text = Properties.Resources.vBtnInstallInstall;
            cancelCheckBox.Text = Properties.Resources.vBtnInstallCancel;
            this.Text = Properties.Resources.tSetInstallSyncTitle;
        }

        void SetEventHandlers()
        {
            saveResponseButton.Click += new EventHandler(saveResponseButton_Click);
        }

        /// <summary>
        /// Sealed so that no subclass override can run when InitControlProperties sets the title
        /// during construction.
        /// </summary>
        public sealed override string Text {
            get {
                return base.Text;
            }
            set {
                base.Text = value;
            }
        }

        /// <summary>
        /// A checked show-message box means do not ask again, hence the negation. Only
        /// installCheckBox decides InstallNow; the cancel radio is not read.
        /// </summary>
        void saveResponseButton_Click(object sender, EventArgs e)
        {
            response.InstallNow = installCheckBox.Checked;
            response.AskAgain = showMessageCheckBox.Checked == false;
            Close();
        }
        public InstallResponse PromptUser(Form parentForm)
        {
            // If the dialog closes without the Apply button, these defaults are returned
            // unchanged.
            InstallResponse theResponse = new InstallResponse();
            theResponse.AskAgain = DontAsk == false;
            theResponse.InstallNow = false;
            this.response = theResponse;
            
            this.cancelCheckBox.Checked = false;
            this.showMessageCheckBox.Checked = DontAsk;


            // ShowDialog blocks until Close, called in the Apply handler, ends the modal loop.
            this.ShowDialog(parentForm);//Blocks. Then resume.

            return this.response;
        }
        /// <summary>
        /// Releases the container only on explicit disposal, then lets the base form free its own
        /// resources.
        /// </summary>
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
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InstallSyncForm));
            this.saveResponseButton = new MetroUIButtonX();
            this.markerLabel1 = new DevComponents.DotNetBar.LabelX();
            this.outlookWarningLabel = new DevComponents.DotNetBar.LabelX();
            this.markerLabel2 = new DevComponents.DotNetBar.LabelX();
            this.unregisterWarningLabel = new DevComponents.DotNetBar.LabelX();
            this.markerLabel3 = new DevComponents.DotNetBar.LabelX();
            this.markerLabel4 = new DevComponents.DotNetBar.LabelX();
            this.productivityToolbarLabel = new DevComponents.DotNetBar.LabelX();
            this.unregisterIfNotSyncingLabel = new DevComponents.DotNetBar.LabelX();
            this.syncDisplaysLabel = new DevComponents.DotNetBar.LabelX();
            this.cancelCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.installCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.topPanel = new System.Windows.Forms.Panel();
            this.showMessageCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.topPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.brandingPanel.Size = new System.Drawing.Size(72, 525);
            // 
            // saveResponseButton
            // 
            this.saveResponseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveResponseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveResponseButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.saveResponseButton.FocusCuesEnabled = false;
            this.saveResponseButton.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveResponseButton.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.saveResponseButton.Location = new System.Drawing.Point(896, 392);
            this.saveResponseButton.Name = "saveResponseButton";
            this.saveResponseButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.saveResponseButton.Size = new System.Drawing.Size(110, 40);
            this.saveResponseButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.saveResponseButton.TabIndex = 66;
            this.saveResponseButton.Text = "";
            // 
            // markerLabel1
            // 
            this.markerLabel1.AutoSize = true;
            this.markerLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.markerLabel1.ForeColor = System.Drawing.Color.Black;
            this.markerLabel1.Location = new System.Drawing.Point(140, 150);
            this.markerLabel1.Name = "markerLabel1";
            this.markerLabel1.Size = new System.Drawing.Size(15, 21);
            this.markerLabel1.TabIndex = 67;
            this.markerLabel1.Text = "";
            // 
            // outlookWarningLabel
            // 
            this.outlookWarningLabel.AutoSize = true;
            this.outlookWarningLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.outlookWarningLabel.ForeColor = System.Drawing.Color.Black;
            this.outlookWarningLabel.Location = new System.Drawing.Point(490, 422);
            this.outlookWarningLabel.Name = "outlookWarningLabel";
            this.outlookWarningLabel.Size = new System.Drawing.Size(671, 23);
            this.outlookWarningLabel.TabIndex = 65;
            this.outlookWarningLabel.Text = "Do not unregister this app, as it is used to monitor Outlook Plugin running state" +
    ".";
            // 
            // markerLabel2
            // 
            this.markerLabel2.AutoSize = true;
            this.markerLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.markerLabel2.ForeColor = System.Drawing.Color.Black;
            this.markerLabel2.Location = new System.Drawing.Point(140, 299);
            this.markerLabel2.Name = "markerLabel2";
            this.markerLabel2.Size = new System.Drawing.Size(15, 21);
            this.markerLabel2.TabIndex = 68;
            this.markerLabel2.Text = "";
            // 
            // unregisterWarningLabel
            // 
            this.unregisterWarningLabel.AutoSize = true;
            this.unregisterWarningLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.unregisterWarningLabel.ForeColor = System.Drawing.Color.Black;
            this.unregisterWarningLabel.Location = new System.Drawing.Point(490, 361);
            this.unregisterWarningLabel.Name = "unregisterWarningLabel";
            this.unregisterWarningLabel.Size = new System.Drawing.Size(544, 23);
            this.unregisterWarningLabel.TabIndex = 64;
            this.unregisterWarningLabel.Text = "Do not automatically unregister this app based on running state of Outlook.";
            // 
            // markerLabel3
            // 
            this.markerLabel3.AutoSize = true;
            this.markerLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.markerLabel3.ForeColor = System.Drawing.Color.Black;
            this.markerLabel3.Location = new System.Drawing.Point(140, 362);
            this.markerLabel3.Name = "markerLabel3";
            this.markerLabel3.Size = new System.Drawing.Size(15, 21);
            this.markerLabel3.TabIndex = 69;
            this.markerLabel3.Text = "";
            // 
            // markerLabel4
            // 
            this.markerLabel4.AutoSize = true;
            this.markerLabel4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.markerLabel4.ForeColor = System.Drawing.Color.Black;
            this.markerLabel4.Location = new System.Drawing.Point(140, 423);
            this.markerLabel4.Name = "markerLabel4";
            this.markerLabel4.Size = new System.Drawing.Size(15, 21);
            this.markerLabel4.TabIndex = 70;
            this.markerLabel4.Text = "";
            // 
            // productivityToolbarLabel
            // 
            this.productivityToolbarLabel.AutoSize = true;
            this.productivityToolbarLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.productivityToolbarLabel.ForeColor = System.Drawing.Color.Black;
            this.productivityToolbarLabel.Location = new System.Drawing.Point(163, 299);
            this.productivityToolbarLabel.Name = "productivityToolbarLabel";
            this.productivityToolbarLabel.Size = new System.Drawing.Size(234, 21);
            this.productivityToolbarLabel.TabIndex = 61;
            this.productivityToolbarLabel.Text = "Outlook Productivity Panel Install?";
            // 
            // unregisterIfNotSyncingLabel
            // 
            this.unregisterIfNotSyncingLabel.AutoSize = true;
            this.unregisterIfNotSyncingLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.unregisterIfNotSyncingLabel.ForeColor = System.Drawing.Color.Black;
            this.unregisterIfNotSyncingLabel.Location = new System.Drawing.Point(163, 362);
            this.unregisterIfNotSyncingLabel.Name = "unregisterIfNotSyncingLabel";
            this.unregisterIfNotSyncingLabel.Size = new System.Drawing.Size(207, 21);
            this.unregisterIfNotSyncingLabel.TabIndex = 60;
            this.unregisterIfNotSyncingLabel.Text = "Unregister if not syncing?";
            // 
            // syncDisplaysLabel
            // 
            this.syncDisplaysLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.syncDisplaysLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.syncDisplaysLabel.ForeColor = System.Drawing.Color.Black;
            this.syncDisplaysLabel.Location = new System.Drawing.Point(163, 150);
            this.syncDisplaysLabel.Name = "syncDisplaysLabel";
            this.syncDisplaysLabel.Size = new System.Drawing.Size(314, 46);
            this.syncDisplaysLabel.TabIndex = 59;
            this.syncDisplaysLabel.Text = "Permanently sync displays?";
            this.syncDisplaysLabel.WordWrap = true;
            // 
            // cancelCheckBox
            // 
            this.cancelCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelCheckBox.AutoSize = true;
            this.cancelCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cancelCheckBox.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.cancelCheckBox.ForeColor = System.Drawing.Color.Black;
            this.cancelCheckBox.Location = new System.Drawing.Point(610, 299);
            this.cancelCheckBox.Name = "cancelCheckBox";
            this.cancelCheckBox.Size = new System.Drawing.Size(90, 23);
            this.cancelCheckBox.TabIndex = 72;
            this.cancelCheckBox.Text = "";
            // 
            // installCheckBox
            // 
            this.installCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.installCheckBox.AutoSize = true;
            this.installCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.installCheckBox.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.installCheckBox.ForeColor = System.Drawing.Color.Black;
            this.installCheckBox.Location = new System.Drawing.Point(490, 299);
            this.installCheckBox.Name = "installCheckBox";
            this.installCheckBox.Size = new System.Drawing.Size(90, 23);
            this.installCheckBox.TabIndex = 71;
            this.installCheckBox.Text = "";
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.Gainsboro;
            this.topPanel.Controls.Add(this.saveResponseButton);
            this.topPanel.Controls.Add(this.showMessageCheckBox);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.ForeColor = System.Drawing.Color.White;
            this.topPanel.Location = new System.Drawing.Point(72, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(1028, 451);
            this.topPanel.TabIndex = 62;
            // 
            // showMessageCheckBox
            // 
            this.showMessageCheckBox.AutoSize = true;
            this.showMessageCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.showMessageCheckBox.ForeColor = System.Drawing.Color.Black;
            this.showMessageCheckBox.Location = new System.Drawing.Point(380, 148);
            this.showMessageCheckBox.Name = "showMessageCheckBox";
            this.showMessageCheckBox.Size = new System.Drawing.Size(629, 46);
            this.showMessageCheckBox.TabIndex = 63;
            this.showMessageCheckBox.Text = "Make sure change display push is enabled, if you installed this plug-in using the" +
    " installer.\r\n";
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.markerLabel1);
            this.bottomPanel.Controls.Add(this.outlookWarningLabel);
            this.bottomPanel.Controls.Add(this.markerLabel2);
            this.bottomPanel.Controls.Add(this.unregisterWarningLabel);
            this.bottomPanel.Controls.Add(this.markerLabel3);
            this.bottomPanel.Controls.Add(this.markerLabel4);
            this.bottomPanel.Controls.Add(this.productivityToolbarLabel);
            this.bottomPanel.Controls.Add(this.unregisterIfNotSyncingLabel);
            this.bottomPanel.Controls.Add(this.syncDisplaysLabel);
            this.bottomPanel.Controls.Add(this.cancelCheckBox);
            this.bottomPanel.Controls.Add(this.installCheckBox);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(72, 451);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(1028, 464);
            this.bottomPanel.TabIndex = 63;
            // 
            // InstallSyncForm
            // 
            this.AcceptButton = this.saveResponseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 915);
            this.ControlBox = false;
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.bottomPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "InstallSyncForm";
            this.ShowIcon = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.topPanel, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 2);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The two panels stack 451 + 464 = 915 pixels, filling the client height beside the
        /// 72-pixel branding panel.
        /// </summary>
        MetroUIButtonX saveResponseButton;
        LabelX markerLabel1;
        LabelX outlookWarningLabel;
        LabelX markerLabel2;
        LabelX unregisterWarningLabel;
        LabelX markerLabel3;
        LabelX markerLabel4;
        LabelX productivityToolbarLabel;
        LabelX unregisterIfNotSyncingLabel;
        LabelX syncDisplaysLabel;
        DevComponents.DotNetBar.Controls.CheckBoxX cancelCheckBox;
        DevComponents.DotNetBar.Controls.CheckBoxX installCheckBox;
        DevComponents.DotNetBar.Controls.CheckBoxX showMessageCheckBox;
        Panel topPanel;
        Panel bottomPanel;
        #endregion
    }
}
