using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public partial class DialpadBar : BrandedBar
    {
        private const int FlashCount = 6;
        private const int FlashIntervalMs = 150;

        /// <summary>
        /// Draws the user's attention to the floating dialpad: gives it the focus and
        /// blinks its background a few times.
        /// </summary>
        public void PerformFlash(Main.DialerPopupWindow popup)
        {
            if (popup == null || !popup.Visible)
            {
                return;
            }

            Focus();
            Color normal = BackColor;
            int ticks = 0;
            var timer = new Timer { Interval = FlashIntervalMs };
            timer.Tick += (sender, e) =>
            {
                ticks++;
                BackColor = ticks % 2 == 1 ? SystemColors.Highlight : normal;
                if (ticks >= FlashCount)
                {
                    BackColor = normal;
                    timer.Stop();
                    timer.Dispose();
                }
            };
            timer.Start();
        }
    }
}
