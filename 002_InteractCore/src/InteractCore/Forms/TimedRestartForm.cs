/*
 * Shows a topmost countdown dialog that offers to restart, reporting the user's choice or the
 * timeout as a DialogResult through a callback the caller supplies. The constructor builds the
 * designer layout, applies theme fonts, colors and texts for the chosen kind, wires the buttons,
 * then starts a one-second timer. Each tick lowers a counter, and reaching zero restarts just as
 * the Restart button does. RestartInteract is the single place that stops the timer, calls the
 * callback and disposes the form.
 */
using DevComponents.DotNetBar;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class TimedRestartForm : BrandedForm
    {
        /// <summary>
        /// UnhandedException is an alias with the same value as Exception, so it gets the same
        /// texts and the Exit button.
        /// </summary>
        public enum RestartFormType
        {
            Exception,
            Reconfiguration,
            RpcFailure,
            BetterRoute,
            UnhandedException = Exception
        }

        private readonly Timer _timer;
        /// <summary>
        /// Receives Yes for timeout or Restart, No for Exit, and Cancel when the user closes the
        /// window.
        /// </summary>
        private readonly Action<DialogResult> _sendResultFunc;
        private readonly RestartFormType _formType;

        public TimedRestartForm(RestartFormType formType, Action<DialogResult> sendResultFunc)
        {
            _formType = formType;
            _sendResultFunc = sendResultFunc;

            InitializeComponent();
            SetupToolTips();
            SetupEvents();

            // The field initializer has already set the default count; only Reconfiguration
            // replaces it, here with 60.
            if (formType == RestartFormType.Reconfiguration)
            {
                _secondsUntilRestart = 60;
            }

            _timer = new Timer();
            _timer.Tick += TimerTick;
            // Ticks arrive once per second, so a count of 60 reaches zero on the sixtieth tick,
            // about a minute after opening.
            _timer.Interval = 1000;
            _timer.Start();
        }

        private void SetupToolTips()
        {
            Font f = FontHelper.Instance.CreateFont(FontStyle.Regular, 13.0f);
            _labelDetails.Font = f;
            _labelDuration.Font = f;
            _buttonRestart.Font = f;
            _buttonExit.Font = f;

            _labelDetails.ForeColor = ThemeSupport.Text;
            _labelDuration.ForeColor = ThemeSupport.Text;
            _labelDetails.ForeColor = ThemeSupport.Text;

            _controlPanel.BackColor = ThemeSupport.ControlsPanel;
            BackColor = ThemeSupport.WindowBackground;

            _labelDetails.Text = DetailText;
            _pictureBox.Image = UIResource.ic_warning_interact;

            UpdateLabel();

            _buttonRestart.Text = UIStrings.UnhandledException_RestartNow;
            _buttonExit.Text = UIStrings.UnhandledException_Exit;
            Text = Title;

            // Only the Exception kind, including its alias, lets the user leave without
            // restarting.
            _buttonExit.Visible = _formType == RestartFormType.Exception;
        }

        private string DetailText
        {
            get
            {
                switch (_formType)
                {
                    case RestartFormType.RpcFailure:
                        return UIStrings.RpcFailureException;
                    case RestartFormType.Reconfiguration:
                        return UIStrings.ReconfigureRestartMessage;
                    case RestartFormType.BetterRoute:
                        return UIStrings.BetterRouteMessage;
                    default:
                        return UIStrings.UnhandledException;
                }
            }
        }

        private string Title
        {
            get
            {
                switch (_formType)
                {
                    case RestartFormType.RpcFailure:
                        return UIStrings.RpcFailureException_Title;
                    case RestartFormType.Reconfiguration:
                        return UIStrings.ReconfigureRestartTitle;
                    case RestartFormType.BetterRoute:
                        return UIStrings.BetterRouteTitle;
                    default:
                        return UIStrings.UnhandledException_Title;
                }
            }
        }

        private void SetupEvents()
        {
            _buttonRestart.Click += ButtonRestart_Click;
            _buttonExit.Click += ButtonExit_Click;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // A tick already queued after the form was disposed must not touch its controls or
            // report a second result.
            if (IsDisposed)
            {
                return;
            }

            _secondsUntilRestart--;
            // The label update is posted to the form's message queue instead of running inline.
            var result = BeginInvoke(new Action(UpdateLabel));

            // The restart fires on the exact tick that brings the count to zero.
            if (_secondsUntilRestart == 0)
            {
                RestartInteract(DialogResult.Yes);
            }
        }

        private void RestartInteract(DialogResult result)
        {
            // The timer is disposed before the callback, so no further tick can report another
            // result.
            _timer.Dispose();
            _sendResultFunc(result);

            Dispose();
        }

        private void UpdateLabel()
        {
            _labelDuration.Text = string.Format(UIStrings.UnhandledException_Countdown, _secondsUntilRestart);
        }

        private void ButtonRestart_Click(object sender, EventArgs e)
        {
            RestartInteract(DialogResult.Yes);
        }

        private void ButtonExit_Click(object sender, EventArgs e)
        {
            RestartInteract(DialogResult.No);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close started by the user reports Cancel; closes for other reasons do not
            // call the callback here.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                RestartInteract(DialogResult.Cancel);
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Sealing Text means the title set during construction cannot run a derived class's
        /// override.
        /// </summary>
        public override sealed string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_components != null)
                {
                    _components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimedRestartForm));
            this._buttonRestart = new MetroUIButtonX();
            this._controlPanel = new Panel();
            this._buttonExit = new MetroUIButtonX();
            this._infoPanel = new Panel();
            this._pictureBox = new PictureBox();
            this._labelDuration = new LabelX();
            this._labelDetails = new LabelX();
            this.metroTilePanel3 = new FlowLayoutPanel();
            this._controlPanel.SuspendLayout();
            this._infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.metroTilePanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandingPanel
            // 
            this.brandingPanel.Size = new System.Drawing.Size(533, 58);
            // 
            // _buttonRestart
            // 
            this._buttonRestart.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._buttonRestart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonRestart.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this._buttonRestart.FocusCuesEnabled = false;
            this._buttonRestart.Font = new System.Drawing.Font("Arial", 15.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonRestart.ImageFixedSize = new System.Drawing.Size(24, 24);
            this._buttonRestart.Location = new System.Drawing.Point(278, 19);
            this._buttonRestart.Name = "_buttonRestart";
            this._buttonRestart.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this._buttonRestart.Size = new System.Drawing.Size(208, 40);
            this._buttonRestart.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._buttonRestart.TabIndex = 0;
            this._buttonRestart.Text = "Restart Now";
            // 
            // _controlPanel
            // 
            this._controlPanel.BackColor = Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this._controlPanel.Controls.Add(this.metroTilePanel3);
            this._controlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._controlPanel.Location = new System.Drawing.Point(0, 182);
            this._controlPanel.Name = "_controlPanel";
            this._controlPanel.Size = new System.Drawing.Size(533, 80);
            this._controlPanel.TabIndex = 2;
            // 
            // _buttonExit
            // 
            this._buttonExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExit.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this._buttonExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonExit.FocusCuesEnabled = false;
            this._buttonExit.Font = new System.Drawing.Font("Arial", 15.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonExit.ImageFixedSize = new System.Drawing.Size(24, 24);
            this._buttonExit.Location = new System.Drawing.Point(64, 19);
            this._buttonExit.Name = "_buttonExit";
            this._buttonExit.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this._buttonExit.Size = new System.Drawing.Size(208, 40);
            this._buttonExit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._buttonExit.TabIndex = 1;
            this._buttonExit.Text = "Exit Anyway";
            // 
            // _infoPanel
            // 
            this._infoPanel.BackColor = Color.Transparent;
            this._infoPanel.Controls.Add(this._pictureBox);
            this._infoPanel.Controls.Add(this._labelDuration);
            this._infoPanel.Controls.Add(this._labelDetails);
            this._infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._infoPanel.ForeColor = Color.White;
            this._infoPanel.Location = new System.Drawing.Point(0, 58);
            this._infoPanel.Name = "_infoPanel";
            this._infoPanel.Size = new System.Drawing.Size(533, 204);
            this._infoPanel.TabIndex = 1;
            // 
            // _pictureBox
            // 
            this._pictureBox.Location = new System.Drawing.Point(19, 11);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(40, 40);
            this._pictureBox.TabIndex = 6;
            this._pictureBox.TabStop = false;
            // 
            // _labelDuration
            // 
            this._labelDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._labelDuration.AutoSize = true;
            // 
            // 
            // 
            this._labelDuration.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._labelDuration.ForeColor = Color.Black;
            this._labelDuration.Location = new System.Drawing.Point(65, 129);
            this._labelDuration.Name = "_labelDuration";
            this._labelDuration.Size = new System.Drawing.Size(4, 4);
            this._labelDuration.TabIndex = 5;
            this._labelDuration.Text = "0";
            // 
            // _labelDetails
            // 
            this._labelDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this._labelDetails.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._labelDetails.ForeColor = Color.Black;
            this._labelDetails.Location = new System.Drawing.Point(65, 35);
            this._labelDetails.Name = "_labelDetails";
            this._labelDetails.Size = new System.Drawing.Size(450, 23);
            this._labelDetails.TabIndex = 3;
            this._labelDetails.Text = "0";
            this._labelDetails.WordWrap = true;
            // 
            // metroTilePanel3
            // 
            this.metroTilePanel3.BackColor = Color.Transparent;
            this.metroTilePanel3.Controls.Add(this._buttonExit);
            this.metroTilePanel3.Controls.Add(this._buttonRestart);
            this.metroTilePanel3.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.metroTilePanel3.Location = new System.Drawing.Point(11, 11);
            this.metroTilePanel3.Margin = new System.Windows.Forms.Padding(11, 11, 11, 11);
            this.metroTilePanel3.Name = "metroTilePanel3";
            this.metroTilePanel3.Padding = new System.Windows.Forms.Padding(11, 11, 11, 11);
            this.metroTilePanel3.Size = new System.Drawing.Size(509, 59);
            this.metroTilePanel3.TabIndex = 3;
            // 
            // TimedRestartForm
            // 
            this.AcceptButton = this._buttonRestart;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._buttonExit;
            this.ClientSize = new System.Drawing.Size(533, 262);
            this.ControlBox = false;
            this.Controls.Add(this._infoPanel);
            this.Controls.Add(this._controlPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "TimedRestartForm";
            this.TopMost = true;
            this.Controls.SetChildIndex(this._controlPanel, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            this.Controls.SetChildIndex(this._infoPanel, 0);
            this._controlPanel.ResumeLayout(false);
            this._infoPanel.ResumeLayout(false);
            this._infoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.metroTilePanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion 

        private IContainer _components;
        private Panel _infoPanel;
        private Panel _controlPanel;
        private MetroUIButtonX _buttonRestart;
        private LabelX _labelDuration;
        private MetroUIButtonX _buttonExit;
        private LabelX _labelDetails;
        private PictureBox _pictureBox;
        private FlowLayoutPanel metroTilePanel3;

        /// <summary>
        /// Counts down once per tick and is shown by UpdateLabel through the countdown format
        /// string.
        /// </summary>
        private int _secondsUntilRestart = UIConstants.SecondsUntilRestart;
    }
}
