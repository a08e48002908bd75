using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Base of the application's dialogs: a form with the brand strip across its top
    /// and the colors of the active theme.
    /// </summary>
    public class BrandedForm : Form
    {
        private const int BrandingPanelHeight = 28;
        private const int BlinkIntervalMs = 500;

        private Timer blinkTimer;
        private bool blinkOn;

        /// <summary>
        /// Brand strip at the top of the form.  Derived forms place their header controls on it.
        /// </summary>
        protected Panel brandingPanel;

        public BrandedForm()
        {
            brandingPanel = new Panel();
            brandingPanel.Name = "brandingPanel";
            brandingPanel.Dock = DockStyle.Top;
            brandingPanel.Height = BrandingPanelHeight;
            Controls.Add(brandingPanel);

            Font = FontHelper.Instance.CreateFont(FontStyle.Regular, FontHelper.StandardFontSize);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// True to blink the brand strip while the form is shown but not active, until the user activates it.
        /// </summary>
        public bool ShouldBlinkWhenInactive { get; set; }

        /// <summary>
        /// Applies the colors of the active theme to the form and its brand strip.
        /// </summary>
        public virtual void SetColorTheme()
        {
            BackColor = ThemeSupport.WindowBackground;
            ForeColor = ThemeSupport.Text;
            brandingPanel.BackColor = ThemeSupport.FensatixBlue;
            brandingPanel.ForeColor = ThemeSupport.WhiteText;
        }

        protected override void OnLoad(EventArgs e)
        {
            SetColorTheme();
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (ShouldBlinkWhenInactive && ActiveForm != this)
            {
                StartBlinking();
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            StopBlinking();
            base.OnActivated(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            StopBlinking();
            base.OnFormClosed(e);
        }

        private void StartBlinking()
        {
            if (blinkTimer == null)
            {
                blinkTimer = new Timer { Interval = BlinkIntervalMs };
                blinkTimer.Tick += (sender, args) =>
                {
                    blinkOn = !blinkOn;
                    brandingPanel.BackColor = blinkOn ? ThemeSupport.FensatixYellow : ThemeSupport.FensatixBlue;
                };
            }
            blinkTimer.Start();
        }

        private void StopBlinking()
        {
            if (blinkTimer == null)
            {
                return;
            }
            blinkTimer.Stop();
            blinkTimer.Dispose();
            blinkTimer = null;
            blinkOn = false;
            brandingPanel.BackColor = ThemeSupport.FensatixBlue;
        }
    }
}
