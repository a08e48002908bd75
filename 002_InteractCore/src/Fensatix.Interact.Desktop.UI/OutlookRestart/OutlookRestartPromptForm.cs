/*
 * Shows a topmost prompt with a countdown that starts at 30 seconds and answers Yes when it runs
 * out. A one-second timer calls the supplied check function on each tick. If the check returns
 * true, the prompt closes with Retry; otherwise the count drops by one. The Restart button gives
 * Yes, while Cancel or a user close gives No. Each outcome goes through CloseDialog, which stops
 * the timer, hands the result to the supplied callback on a thread-pool thread and disposes the
 * form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.UI.Invoke;
namespace Fensatix.Interact.UI
{
    public class OutlookRestartPromptForm : BrandedForm
    {
        private readonly Timer _countDownTimer;
        /// <summary>
        /// Seconds left in the countdown. Each tick takes one off, so from 30 the prompt answers
        /// Yes on the 30th tick, about 30 seconds after construction.
        /// </summary>
        private int _waitTime = 30;
        private readonly Func<bool> _checkForOutlook;
        private readonly Action<DialogResult> _sendResultMethod;
        private IContainer _container;
        private Panel _controlHost;
        private Panel restartPanel;
        private MetroUIButtonX _btnRestart;
        private DevComponents.DotNetBar.LabelX labelX1;
        private MetroUIButtonX _btnCancel;
        private DevComponents.DotNetBar.LabelX _lblCountDown;
        /// <summary>
        /// signature of checkForOutlookFunc is Func&lt;bool&gt;, indicating whether or not Outlook is currently running
        /// signature of sendResultFunc is Action&lt;DialogResult&gt;, indicating the response
        /// </summary>
        public OutlookRestartPromptForm(Func<bool> checkForOutlookFunc, Action<DialogResult> sendResultFunc)
        {
            _checkForOutlook = checkForOutlookFunc;
            _sendResultMethod = sendResultFunc;
            InitializeComponent();
            SetUpControls();
            SetUpEvents();
            _countDownTimer = new Timer();
            _countDownTimer.Tick += OnCountdownTimerTick;
            // Interval is in milliseconds, so the count moves once a second. A Windows Forms timer
            // raises Tick on the UI thread.
            _countDownTimer.Interval = 1000;
            _countDownTimer.Start();
        }
        private void SetUpControls()
        {
            var buttonFont = FontHelper.Instance.CreateFont(FontStyle.Bold, 10.2f);
            _lblCountDown.Font = buttonFont;
            labelX1.Font = buttonFont;
            _btnRestart.Font = buttonFont;
            _btnCancel.Font = buttonFont;
            _lblCountDown.ForeColor = ThemeSupport.Text;
            labelX1.ForeColor = ThemeSupport.Text;
            _lblCountDown.ForeColor = ThemeSupport.Text;
            restartPanel.BackColor = ThemeSupport.ControlsPanel;
            BackColor = ThemeSupport.WindowBackground;
            labelX1.Text = UIStrings.Sync_OutlookRestartMessage;
            UpdateCountdownText();
            _btnRestart.Text = UIStrings.Sync_OutlookRestartNow;
            _btnCancel.Text = UIStrings.Cancel;
            Text = UIStrings.Sync_OutlookRestartPromptTitle;
        }
        private void SetUpEvents()
        {
            _btnRestart.Click += OnApplyChangesClicked;
            _btnCancel.Click += OnCancelClicked;
        }
        private void OnCountdownTimerTick(object sender, EventArgs e)
        {
            // Ignores ticks that arrive after CloseDialog has disposed the form.
            if (IsDisposed)
                return;

            // When the check returns true, the countdown ends early with Retry, without
            // decrementing.
            if (_checkForOutlook.Invoke())
            {
                CloseDialog(DialogResult.Retry);
                return;
            }
            _waitTime -= 1;
            UpdateCountdownText();
            if (_waitTime != 0)
            {
                return;
            }
            CloseDialog(DialogResult.Yes);
        }
        private void CloseDialog(DialogResult dialogResult)
        {
            // The timer is disposed first so that no later tick can close the dialog a second
            // time.
            _countDownTimer.Dispose();
            // The callback runs on a thread-pool thread rather than the UI thread, and may still
            // be running after the form below has been disposed.
            Fensatix.Interact.Threading.ThreadPoolWrapper.QueueUserWorkItem(delegate {
                _sendResultMethod(dialogResult);
            }, "OutlookRestartPromptForm");
            Dispose();
        }
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close started by the user maps to No; closes started from code pass straight
            // through.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                CloseDialog(DialogResult.No);
            }
            base.OnFormClosing(e);
        }
        private void UpdateCountdownText()
        {
            // Marshals the label update onto the UI thread when needed, formatting whatever
            // _waitTime holds when the delegate runs.
            this.BeginInvokeIfRequired(() => _lblCountDown.Text = string.Format(UIStrings.Sync_OutlookRestartCountdown, _waitTime));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_container != null))
            {
                _container.Dispose();
            }
            base.Dispose(disposing);
        }
        private void OnApplyChangesClicked(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.Yes);
        }
        private void OnCancelClicked(object sender, EventArgs e)
        {
            CloseDialog(DialogResult.No);
        }
        private void InitializeComponent()
        {
            var componentResourceManager = new ComponentResourceManager(typeof(OutlookRestartPromptForm));
            _btnRestart = new MetroUIButtonX();
            restartPanel = new Panel();
            _btnCancel = new MetroUIButtonX();
            _controlHost = new Panel();
            _lblCountDown = new DevComponents.DotNetBar.LabelX();
            labelX1 = new DevComponents.DotNetBar.LabelX();
            restartPanel.SuspendLayout();
            _controlHost.SuspendLayout();
            SuspendLayout();
            brandingPanel.Size = new Size(12, 12);
            _btnRestart.AccessibleRole = AccessibleRole.Cursor;
            _btnRestart.Anchor = AnchorStyles.None;
            _btnRestart.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            _btnRestart.FocusCuesEnabled = false;
            _btnRestart.Font = new Font("Segoe UI", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnRestart.ImageFixedSize = new Size(16, 16);
            _btnRestart.Location = new Point(109, 5);
            _btnRestart.Name = "_btnRestart";
            _btnRestart.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            _btnRestart.Size = new Size(124, 29);
            _btnRestart.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            _btnRestart.TabIndex = 0;
            _btnRestart.Text = "Restart Now";
            restartPanel.BackColor = Color.FromArgb(241, 241, 241);
            restartPanel.Controls.Add(_btnRestart);
            restartPanel.Controls.Add(_btnCancel);
            restartPanel.Dock = DockStyle.Bottom;
            restartPanel.Location = new Point(0, 349);
            restartPanel.Name = "restartPanel";
            restartPanel.Size = new Size(612, 39);
            restartPanel.TabIndex = 6;
            _btnCancel.AccessibleRole = AccessibleRole.Cursor;
            _btnCancel.Anchor = AnchorStyles.None;
            _btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.FocusCuesEnabled = false;
            _btnCancel.Font = new Font("Segoe UI", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnCancel.ImageFixedSize = new Size(16, 16);
            _btnCancel.Location = new Point(353, 5);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            _btnCancel.Size = new Size(124, 29);
            _btnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            _btnCancel.TabIndex = 1;
            _btnCancel.Text = "Cancel";
            _controlHost.BackColor = Color.Transparent;
            _controlHost.Controls.Add(_lblCountDown);
            _controlHost.Controls.Add(labelX1);
            _controlHost.Dock = DockStyle.Fill;
            _controlHost.Location = new Point(0, 12);
            _controlHost.Name = "_controlHost";
            _controlHost.Size = new Size(612, 376);
            _controlHost.TabIndex = 7;
            _lblCountDown.Anchor = AnchorStyles.None;
            _lblCountDown.AutoSize = true;
            _lblCountDown.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            _lblCountDown.ForeColor = Color.Black;
            _lblCountDown.Location = new Point(10, 129);
            _lblCountDown.Name = "_lblCountDown";
            _lblCountDown.Size = new Size(590, 43);
            _lblCountDown.TabIndex = 5;
            _lblCountDown.Text = "<strong>{0}</strong>";
            labelX1.Anchor = AnchorStyles.None;
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            labelX1.ForeColor = Color.Black;
            labelX1.Location = new Point(10, 94);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(590, 29);
            labelX1.TabIndex = 5;
            labelX1.Text = "<strong>{0}</strong>";
            labelX1.WordWrap = true;
            AcceptButton = _btnRestart;
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _btnCancel;
            ClientSize = new Size(612, 400);
            ControlBox = false;
            Controls.Add(_controlHost);
            Controls.Add(restartPanel);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = ((Icon)componentResourceManager.GetObject("$this.Icon"));
            MaximizeBox = false;
            Name = "OutlookRestartPromptForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            TopMost = true;
            Controls.SetChildIndex(restartPanel, 0);
            Controls.SetChildIndex(brandingPanel, 1);
            Controls.SetChildIndex(_controlHost, 2);
            restartPanel.ResumeLayout(false);
            _controlHost.ResumeLayout(false);
            _controlHost.PerformLayout();
            ResumeLayout(false);
        }
    }
}
