// Stand-in for DevComponents DotNetBar: drawn controls (circular progress, line, slider).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Spinning progress indicator; turns while IsRunning.</summary>
    public class CircularProgress : Control, BaseItemControl
    {
        private const int Spokes = 12;
        private readonly Timer timer = new Timer();
        private int step;

        public CircularProgress()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            timer.Interval = 100;
            timer.Tick += (s, e) => { step = (step + 1) % Spokes; Invalidate(); };
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public bool FocusCuesEnabled { get; set; } = true;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public eCircularProgressType ProgressBarType { get; set; } = eCircularProgressType.Line;
        public Color ProgressColor { get; set; } = Color.DarkSlateGray;
        public int AnimationSpeed { get { return timer.Interval; } set { timer.Interval = Math.Max(1, value); } }
        public bool IsRunning { get { return timer.Enabled; } set { timer.Enabled = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            BackgroundStyle.Paint(e.Graphics, ClientRectangle);
            if (!IsRunning) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float size = Math.Min(Width, Height) - 4, cx = Width / 2f, cy = Height / 2f, outer = size / 2, inner = outer / 2;
            for (int i = 0; i < Spokes; i++)
            {
                int age = (step - i + Spokes) % Spokes;
                Color c = Color.FromArgb(Math.Max(30, 255 - age * 20), ProgressColor);
                double a = i * 2 * Math.PI / Spokes;
                float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
                if (ProgressBarType == eCircularProgressType.Dot)
                    using (var b = new SolidBrush(c)) { float r = Math.Max(1.5f, size / 14); g.FillEllipse(b, cx + cos * (outer - r) - r, cy + sin * (outer - r) - r, 2 * r, 2 * r); }
                else
                    using (var p = new Pen(c, Math.Max(1.5f, size / 12)) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                        g.DrawLine(p, cx + cos * inner, cy + sin * inner, cx + cos * outer, cy + sin * outer);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A straight line across the control (horizontal, or vertical when taller than wide).</summary>
    public class Line : Control
    {
        public Line() { SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true); BackColor = Color.Transparent; }
        public eLineEndType StartLineCap { get; set; } = eLineEndType.None;
        public eLineEndType EndLineCap { get; set; } = eLineEndType.None;
        public int Thickness { get; set; } = 1;

        private static LineCap Cap(eLineEndType t)
        {
            switch (t)
            {
                case eLineEndType.Arrow: return LineCap.ArrowAnchor;
                case eLineEndType.Circle: return LineCap.RoundAnchor;
                case eLineEndType.Rectangle: return LineCap.SquareAnchor;
                case eLineEndType.Diamond: return LineCap.DiamondAnchor;
                default: return LineCap.Flat;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(ForeColor, Thickness) { StartCap = Cap(StartLineCap), EndCap = Cap(EndLineCap) })
            {
                if (Height > Width) e.Graphics.DrawLine(pen, Width / 2, 0, Width / 2, Height);
                else e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
            }
            base.OnPaint(e);
        }
    }

    /// <summary>Horizontal slider with a label; drag the thumb or click the track to change Value.</summary>
    public class Slider : Control, BaseItemControl
    {
        private int minimum, maximum = 100, value, step = 1;
        private bool dragging;

        public Slider()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackgroundStyle.StyleChanged += (s, e) => Invalidate();
        }

        public event EventHandler ValueChanged;

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public bool FocusCuesEnabled { get; set; } = true;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public eSliderLabelPosition LabelPosition { get; set; } = eSliderLabelPosition.Left;
        public bool LabelVisible { get; set; } = true;
        public int LabelWidth { get; set; } = 38;
        public Color TextColor { get; set; } = Color.Empty;
        public int Step { get { return step; } set { step = Math.Max(1, value); } }
        public int Minimum { get { return minimum; } set { minimum = value; if (maximum < value) maximum = value; Value = this.value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; if (minimum > value) minimum = value; Value = this.value; Invalidate(); } }
        public int Value
        {
            get { return value; }
            set
            {
                int v = Math.Max(minimum, Math.Min(maximum, value));
                if (v == this.value) return;
                this.value = v;
                Invalidate();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private Rectangle Track()
        {
            int label = LabelVisible && !string.IsNullOrEmpty(Text) ? LabelWidth : 0;
            int left = LabelPosition == eSliderLabelPosition.Left ? label : 0;
            return new Rectangle(left + 6, Height / 2 - 2, Math.Max(1, Width - label - 12), 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            BackgroundStyle.Paint(g, ClientRectangle);
            Rectangle track = Track();
            if (LabelVisible && !string.IsNullOrEmpty(Text))
            {
                Rectangle label = LabelPosition == eSliderLabelPosition.Left ? new Rectangle(0, 0, LabelWidth, Height) : new Rectangle(Width - LabelWidth, 0, LabelWidth, Height);
                TextRenderer.DrawText(g, Text, Font, label, TextColor.IsEmpty ? ForeColor : TextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
            using (var b = new SolidBrush(SystemColors.ControlDark)) g.FillRectangle(b, track);
            int x = track.X + (maximum == minimum ? 0 : (int)((long)(value - minimum) * track.Width / (maximum - minimum)));
            using (var b = new SolidBrush(Enabled ? SystemColors.Highlight : SystemColors.GrayText)) g.FillRectangle(b, x - 3, Height / 2 - 7, 7, 14);
            if (Focused && FocusCuesEnabled) ControlPaint.DrawFocusRectangle(g, ClientRectangle);
        }

        private void SetFromX(int x)
        {
            Rectangle track = Track();
            int pos = Math.Max(0, Math.Min(track.Width, x - track.X));
            Value = minimum + (int)Math.Round((double)pos * (maximum - minimum) / track.Width / step) * step;
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (e.Button == MouseButtons.Left) { Focus(); dragging = true; SetFromX(e.X); } }
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); if (dragging) SetFromX(e.X); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragging = false; }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down) Value -= step;
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up) Value += step;
            base.OnKeyDown(e);
        }
        protected override void OnTextChanged(EventArgs e) { Invalidate(); base.OnTextChanged(e); }
    }
}
