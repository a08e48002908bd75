using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Animates a contact tile while its user's phone rings: the tile's background flashes
    /// (on/off) or pulses (fades in and out) until <see cref="Stop"/>; <see cref="RingAnimationType.None"/> shows nothing.
    /// </summary>
    public class RingingAnimator : IDisposable
    {
        private const int FlashIntervalMs = 500;
        private const int PulseIntervalMs = 60;
        private const int PulseSteps = 10;
        private static readonly Color RingColor = Color.FromArgb(255, 200, 60);

        private readonly Control control;
        private readonly Timer timer = new Timer();
        private Color originalColor;
        private int step;
        private bool running;

        public RingingAnimator(Control control)
        {
            this.control = control ?? throw new ArgumentNullException(nameof(control));
            timer.Tick += OnTick;
        }

        /// <summary>How the ringing shows.</summary>
        public RingAnimationType RingingMode { get; set; } = RingAnimationType.Flash;

        public bool IsRunning => running;

        public void Start()
        {
            if (running || RingingMode == RingAnimationType.None)
            {
                return;
            }

            running = true;
            originalColor = control.BackColor;
            step = 0;
            timer.Interval = RingingMode == RingAnimationType.Pulse ? PulseIntervalMs : FlashIntervalMs;
            timer.Start();
        }

        public void Stop()
        {
            if (!running)
            {
                return;
            }

            running = false;
            timer.Stop();
            control.BackColor = originalColor;
        }

        private void OnTick(object sender, EventArgs e)
        {
            step++;
            if (RingingMode == RingAnimationType.Pulse)
            {
                int phase = step % (2 * PulseSteps);
                int level = phase < PulseSteps ? phase : 2 * PulseSteps - phase;
                control.BackColor = Blend(originalColor, RingColor, level / (float)PulseSteps);
            }
            else
            {
                control.BackColor = step % 2 == 1 ? RingColor : originalColor;
            }
        }

        private static Color Blend(Color from, Color to, float amount)
        {
            return Color.FromArgb(
                (int)(from.R + (to.R - from.R) * amount),
                (int)(from.G + (to.G - from.G) * amount),
                (int)(from.B + (to.B - from.B) * amount));
        }

        public void Dispose()
        {
            Stop();
            timer.Dispose();
        }
    }
}
