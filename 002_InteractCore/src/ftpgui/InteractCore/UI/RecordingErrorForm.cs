/*
 * Shows a recording capture failure described by a RecordingCaptureErrorMessenger in an
 * always-on-top dialog. The user can choose a new storage folder or cancel further recording
 * attempts. The constructor builds the controls and fills them from the messenger. It then wires
 * the two buttons and finally subscribes to the messenger's StateChanged event. Each later state
 * change refreshes the text on the form's thread and closes the form once the messenger no longer
 * needs to wait for resolution.
 */
namespace Fensatix.Interact.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Fensatix.Interact.Data;
    using Fensatix.Interact.Phone;
    using Fensatix.Interact.UI.Invoke;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;

    public class RecordingErrorForm : BrandedForm
    {
        /// <summary>
        /// May be null, in which case a chosen folder is given to the messenger but not written
        /// back to the recording configuration.
        /// </summary>
        private readonly RecordingConfigurationElement configurationElement;
        private readonly RecordingCaptureErrorMessenger errorMessenger;
        private System.ComponentModel.IContainer components;
        private Panel controlsPanel;
        private Panel titlePanel;
        private MetroUIButtonX browseButton;
        private LabelX sorryLabel;
        private MetroUIButtonX cancelButton;
        private LabelX exceptionMessage;
        private LabelX locationLabel;
        private CircularProgress waitingProgress;
        private LabelX folderPathLabel;
        private FlowLayoutPanel buttonPanel;

        public RecordingErrorForm(RecordingCaptureErrorMessenger messenger, RecordingConfigurationElement recordingConfig)
        {
            configurationElement = recordingConfig;
            errorMessenger = messenger;

            this.InitializeComponent();
            this.SetupDisplay();
            this.SetupInstrumentation();

            // Subscribed after InitializeComponent and SetupDisplay, so any state change handled
            // here finds the labels already created and filled.
            errorMessenger.StateChanged += this.ErrorMessengerOnStateChanged;
        }

        private void ErrorMessengerOnStateChanged(object sender, EventArgs eventArgs)
        {
            // make sure any setup we might be receiving ourselves handles on the forms thread
            this.BeginInvokeIfRequired(this.UpdateFormPerMessageState);
        }

        private void SetupDisplay()
        {
            // One shared font replaces the Segoe UI fonts that InitializeComponent assigned to
            // each label and button.
            var font = FontHelper.Instance.CreateFont(FontStyle.Regular, 10F);
            this.sorryLabel.Font = font;
            this.exceptionMessage.Font = font;
            this.locationLabel.Font = font;
            this.folderPathLabel.Font = font;
            this.browseButton.Font = font;
            this.cancelButton.Font = font;

            this.sorryLabel.ForeColor = ThemeSupport.Text;
            this.exceptionMessage.ForeColor = ThemeSupport.Text;
            this.locationLabel.ForeColor = ThemeSupport.Text;
            this.folderPathLabel.ForeColor = ThemeSupport.Text;
            this.controlsPanel.BackColor = ThemeSupport.ControlsPanel;
            this.BackColor = ThemeSupport.WindowBackground;

            // make the controls text match the expected design
            this.sorryLabel.Text = UIStrings.RecordingError_Message1;
            // These three assignments repeat the logic in UpdateFormPerMessageState, so both
            // places must change together to keep the initial and refreshed text consistent.
            this.folderPathLabel.Text = this.errorMessenger.Location;
            this.exceptionMessage.Text = this.errorMessenger.Summary;
            this.locationLabel.Text = this.errorMessenger.CanChangeLocation
                ? UIStrings.RecordingError_Message3WithBrowse
                : UIStrings.RecordingError_Message3;

            this.browseButton.Text = UIStrings.RecordingError_Browse;
            this.cancelButton.Text = UIStrings.RecordingError_Cancel;
            this.Text = UIStrings.RecordingError_Title;
            this.browseButton.Visible = this.errorMessenger.CanChangeLocation;
            // When the spinner receives focus, focus is passed to the message label instead.
            this.waitingProgress.GotFocus += (s, e) => this.sorryLabel.Focus();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The spinner is started only after the base load has run, and it stays running for
            // the life of the form.
            this.waitingProgress.IsRunning = true;
        }

        private void SetupInstrumentation()
        {
            this.browseButton.Click += this.BrowseButtonOnClick;
            this.cancelButton.Click += this.CancelButtonOnClick;
        }

        private void BrowseButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Both buttons are disabled while the folder dialog is open. After OK they stay
            // disabled, and the form waits for the messenger's next state change to refresh or
            // close it.
            this.cancelButton.Enabled = this.browseButton.Enabled = false;

            var folderBrowser = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = UIStrings.RecordingError_BrowseTitle,
                SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
            };

            var browse = folderBrowser.ShowDialog();
            if (browse == DialogResult.OK)
            {
                this.errorMessenger.Location = folderBrowser.SelectedPath;
                if (this.configurationElement != null)
                {
                    this.configurationElement.PathToRecordings = folderBrowser.SelectedPath;
                    this.configurationElement.SaveChanges();
                }
            }
            else
            {
                // Only a dismissed or failed dialog re-enables the buttons, so the user can browse
                // again or cancel.
                this.cancelButton.Enabled = this.browseButton.Enabled = true;
            }
        }

        private void CancelButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Disabling both buttons first stops a second click from starting another cancel or
            // browse while CancelRecordingAttempts runs. The form then closes whatever the
            // messenger does.
            this.cancelButton.Enabled = this.browseButton.Enabled = false;
            this.cancelButton.Text = UIStrings.RecordingError_Canceling;
            this.errorMessenger.CancelRecordingAttempts();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The sizes and placeholder text set here are partly overwritten by SetupDisplay at
        /// construction.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingErrorForm));
            this.browseButton = new Fensatix.Interact.UI.MetroUIButtonX();
            this.controlsPanel = new Panel();
            this.buttonPanel = new FlowLayoutPanel();
            this.cancelButton = new MetroUIButtonX();
            this.waitingProgress = new CircularProgress();
            this.titlePanel = new Panel();
            this.folderPathLabel = new LabelX();
            this.locationLabel = new LabelX();
            this.exceptionMessage = new LabelX();
            this.sorryLabel = new LabelX();
            this.controlsPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.titlePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            brandingPanel.Size = new System.Drawing.Size(554, 30);
            // 
            // browseButton
            // 
            this.browseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.AutoSize = true;
            this.browseButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.browseButton.FocusCuesEnabled = false;
            this.browseButton.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseButton.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.browseButton.Location = new System.Drawing.Point(0, 6);
            this.browseButton.Name = "browseButton";
            this.browseButton.Padding = new System.Windows.Forms.Padding(4);
            this.browseButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.browseButton.Size = new System.Drawing.Size(329, 30);
            this.browseButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.browseButton.TabIndex = 8;
            this.browseButton.Text = "Browse File Storage Location";
            // 
            // controlsPanel
            // 
            this.controlsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.controlsPanel.Controls.Add(this.buttonPanel);
            this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlsPanel.Location = new System.Drawing.Point(0, 280);
            this.controlsPanel.Name = "controlsPanel";
            this.controlsPanel.Size = new System.Drawing.Size(554, 50);
            this.controlsPanel.TabIndex = 13;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.browseButton);
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonPanel.Location = new System.Drawing.Point(93, 10);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(438, 35);
            this.buttonPanel.TabIndex = 10;
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.AutoSize = true;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.cancelButton.FocusCuesEnabled = false;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.cancelButton.Location = new System.Drawing.Point(335, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Padding = new System.Windows.Forms.Padding(4);
            this.cancelButton.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.cancelButton.Size = new System.Drawing.Size(100, 30);
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            // 
            // waitingProgress
            // 
            this.waitingProgress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.waitingProgress.Location = new System.Drawing.Point(230, 90);
            this.waitingProgress.Name = "waitingProgress";
            this.waitingProgress.ProgressColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(239)))));
            this.waitingProgress.Size = new System.Drawing.Size(80, 75);
            this.waitingProgress.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.waitingProgress.TabIndex = 10;
            // 
            // titlePanel
            // 
            this.titlePanel.BackColor = System.Drawing.Color.Transparent;
            this.titlePanel.Controls.Add(this.folderPathLabel);
            this.titlePanel.Controls.Add(this.waitingProgress);
            this.titlePanel.Controls.Add(this.locationLabel);
            this.titlePanel.Controls.Add(this.exceptionMessage);
            this.titlePanel.Controls.Add(this.sorryLabel);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.titlePanel.ForeColor = System.Drawing.Color.White;
            this.titlePanel.Location = new System.Drawing.Point(0, 30);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(554, 250);
            this.titlePanel.TabIndex = 14;
            // 
            // folderPathLabel
            // 
            this.folderPathLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.folderPathLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.folderPathLabel.ForeColor = System.Drawing.Color.Black;
            this.folderPathLabel.Location = new System.Drawing.Point(16, 204);
            this.folderPathLabel.Name = "folderPathLabel";
            this.folderPathLabel.Size = new System.Drawing.Size(523, 43);
            this.folderPathLabel.TabIndex = 8;
            this.folderPathLabel.Text = "DEFAULT_PATH";
            this.folderPathLabel.TextLineAlignment = System.Drawing.StringAlignment.Center;
            this.folderPathLabel.WordWrap = true;
            // 
            // locationLabel
            // 
            this.locationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.locationLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.locationLabel.ForeColor = System.Drawing.Color.Black;
            this.locationLabel.Location = new System.Drawing.Point(16, 168);
            this.locationLabel.Name = "locationLabel";
            this.locationLabel.Size = new System.Drawing.Size(523, 30);
            this.locationLabel.TabIndex = 7;
            this.locationLabel.Text = resources.GetString("locationLabel.Text");
            this.locationLabel.WordWrap = true;
            // 
            // exceptionMessage
            // 
            this.exceptionMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.exceptionMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.exceptionMessage.ForeColor = System.Drawing.Color.Black;
            this.exceptionMessage.Location = new System.Drawing.Point(16, 132);
            this.exceptionMessage.Name = "exceptionMessage";
            this.exceptionMessage.Size = new System.Drawing.Size(523, 30);
            this.exceptionMessage.TabIndex = 6;
            this.exceptionMessage.Text = "EXCEPTION MESSAGE HERE";
            this.exceptionMessage.TextLineAlignment = System.Drawing.StringAlignment.Center;
            this.exceptionMessage.WordWrap = true;
            // 
            // sorryLabel
            // 
            this.sorryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sorryLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sorryLabel.ForeColor = System.Drawing.Color.Black;
            this.sorryLabel.Location = new System.Drawing.Point(16, 24);
            this.sorryLabel.Name = "sorryLabel";
            this.sorryLabel.Size = new System.Drawing.Size(523, 100);
            this.sorryLabel.TabIndex = 5;
            this.sorryLabel.Text = "Sorry! We had trouble recording this phone call and need to stop the process. Gui" +
    "de...";
            this.sorryLabel.WordWrap = true;
            // 
            // RecordingErrorForm
            // 
            this.AcceptButton = this.browseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 330);
            this.Controls.Add(this.titlePanel);
            this.Controls.Add(this.controlsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "RecordingErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Recording Error!";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.controlsPanel, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 1);
            this.Controls.SetChildIndex(this.titlePanel, 2);
            this.controlsPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.titlePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void UpdateFormPerMessageState()
        {
            this.exceptionMessage.Text = this.errorMessenger.Summary;
            this.browseButton.Visible = this.errorMessenger.CanChangeLocation;
            this.folderPathLabel.Text = this.errorMessenger.Location;
            this.locationLabel.Text = this.errorMessenger.CanChangeLocation
                ? UIStrings.RecordingError_Message3WithBrowse
                : UIStrings.RecordingError_Message3;
            // For example, if ShouldWaitForResolution is still true after a new folder is set, the
            // form stays open showing the new Summary and Location; once it turns false, the form
            // closes.
            if (!this.errorMessenger.ShouldWaitForResolution)
            {
                this.Close();
            }
        }
    }
}
