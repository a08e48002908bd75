/*
 * Draws a horizontal level bar whose filled width follows the value passed to SetPercent, and
 * shows a docked label reading "Muted" or "Silent" when the meter is muted through SetActive or
 * has no level. SetPercent and SetActive each keep the previous state in a field and call
 * UpdateStatusLabel only when that state flips. OnPaintBackground paints from the stored value,
 * and a visibility change resets the meter to zero and unmuted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Summary description for PeakMeter.
	/// </summary>
	public class PeakMeter : UserControl
	{
		private float percent;
        private bool muted;

		private System.ComponentModel.IContainer components = null;

        // UI Components
        private Color barColor;
        private Label label;
        private bool percentSet;

		public PeakMeter()
		{
            // Initialize member variables
            percent = 0;
            percentSet = false;
            this.BackColor = ThemeSupport.PeakMeterBackground;
            BarColor = ThemeSupport.PeakMeterForeground;
            InitializeComponent();
		}

		/// <summary>
		/// The color to fill the peak meter
		/// </summary>
		public Color BarColor
		{
            get { return barColor; }
            set { barColor = value; }
		}

		/// <summary>
		/// Method to set the percent of the peak meter
		/// </summary>
		/// <param name="value"></param>
		public void SetPercent(float value)
		{
            percent = value;

            this.Invalidate();

            bool oldValue = percentSet;
            // Any nonzero value, including a negative one, counts as set; exactly 0 hides the bar
            // and lets the label show.
            percentSet = percent != 0;

            if (percentSet != oldValue)
            {
                UpdateStatusLabel();
            }
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			// Reset the peak meter when switching visibility
            SetPercent(0);
            SetActive(false);
		}

        internal void SetActive(bool muted)
        {
            bool oldValue = this.muted;

            this.muted = muted;

            if (this.muted != oldValue)
            {
                UpdateStatusLabel();
            }
        }

        internal void UpdateStatusLabel()
        {
            // A call from a non-UI thread returns without touching the label, so the label stays
            // as it was until a later state flip made on the UI thread.
            if (InvokeRequired)
            {
                return;
            }

            // Muted takes priority: while muted, the label shows "Muted" even when a level is set.
            label.Visible = muted || !percentSet;
            label.Text = muted ? "Muted" : "Silent";
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label = new Label();
            SuspendLayout();
            // 
            // label
            // 
            label.Dock = DockStyle.Fill;
            label.Font = new Font("Arial", 8f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label.Location = new Point(0, 0);
            label.Name = "label";
            label.Size = new Size(80, 23);
            label.TabIndex = 0;
            label.Text = "Silent";
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Visible = false;
            label.ForeColor = ThemeSupport.FensatixRed;
            // 
            // PeakMeter
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label);
            Name = "PeakMeter";
            ResumeLayout(false);
        }
        #endregion

        protected override void OnResize(EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {

            Graphics g = e.Graphics;

            Rectangle bounds = ClientRectangle;

            SolidBrush backBrush = new SolidBrush(BackColor);

            g.FillRectangle(backBrush, bounds);

            if (percentSet)
            {
                SolidBrush meterBrush = new SolidBrush(BarColor);

                // Scales the client width by the stored value, with a floor of one pixel: width 80
                // at 0.25 gives 20 pixels, and 0.001 gives 0, which is raised to 1.
                bounds.Width = Math.Max((Int32)(bounds.Width * percent), 1);

                g.FillRectangle(meterBrush, bounds);
            }
        }

	}
}
