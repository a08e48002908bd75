// Stand-in for DevComponents DotNetBar: super tooltips (header, body, footer) shown on hover, and a plain tooltip window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public delegate void SuperTooltipEventHandler(object sender, SuperTooltipEventArgs e);

    public class SuperTooltipEventArgs : EventArgs
    {
        public SuperTooltipEventArgs(object source, SuperTooltipInfo info, Point location) { Source = source; TooltipInfo = info; Location = location; }
        public object Source { get; }
        public SuperTooltipInfo TooltipInfo { get; set; }
        public Point Location { get; set; }
        public bool Cancel { get; set; }
    }

    public class SuperTooltipInfo
    {
        public SuperTooltipInfo() { }
        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            HeaderText = headerText; FooterText = footerText; BodyText = bodyText; BodyImage = bodyImage; FooterImage = footerImage; Color = color;
        }
        public string HeaderText { get; set; } = "";
        public string BodyText { get; set; } = "";
        public string FooterText { get; set; } = "";
        public Image BodyImage { get; set; }
        public Image FooterImage { get; set; }
        public eTooltipColor Color { get; set; } = eTooltipColor.Default;
        public bool HeaderVisible { get; set; } = true;
        public bool FooterVisible { get; set; } = true;
        public Size CustomSize { get; set; } = Size.Empty;

        public SuperTooltipInfo Copy() { return (SuperTooltipInfo)MemberwiseClone(); }
    }

    /// <summary>Shows a control's tooltip info after the mouse rests on it; BeforeTooltipDisplay may change or cancel it.</summary>
    public class SuperTooltip : Component
    {
        private readonly Dictionary<Control, SuperTooltipInfo> infos = new Dictionary<Control, SuperTooltipInfo>();
        private readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip { UseAnimation = false, UseFading = false };
        private readonly Timer hoverTimer = new Timer();
        private Control pending, shownOn;

        public SuperTooltip()
        {
            hoverTimer.Tick += (s, e) => { hoverTimer.Stop(); Display(pending); };
        }
        public SuperTooltip(IContainer container) : this() { container?.Add(this); }

        public event SuperTooltipEventHandler BeforeTooltipDisplay;

        public string LicenseKey { get; set; } = "";
        /// <summary>Seconds a tooltip stays up.</summary>
        public int TooltipDuration { get; set; } = 20;
        public int HoverDelayMultiplier { get; set; } = 1;
        public Font DefaultFont { get; set; }
        public Size MinimumTooltipSize { get; set; } = new Size(150, 20);
        public int MaximumWidth { get; set; }
        public SuperTooltipInfo DefaultTooltipSettings { get; set; } = new SuperTooltipInfo();

        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            if (control == null) return;
            if (info == null) { if (infos.Remove(control)) { control.MouseEnter -= OnEnter; control.MouseLeave -= OnLeave; } return; }
            if (!infos.ContainsKey(control)) { control.MouseEnter += OnEnter; control.MouseLeave += OnLeave; control.MouseDown += OnLeave; }
            infos[control] = info;
        }

        private void OnEnter(object sender, EventArgs e)
        {
            pending = sender as Control;
            hoverTimer.Interval = Math.Max(1, SystemInformation.MouseHoverTime * Math.Max(1, HoverDelayMultiplier));
            hoverTimer.Start();
        }

        private void OnLeave(object sender, EventArgs e)
        {
            hoverTimer.Stop();
            pending = null;
            HideTooltip();
        }

        private void Display(Control control)
        {
            if (control == null || control.IsDisposed || !infos.TryGetValue(control, out var stored)) return;
            Point at = control.PointToClient(Control.MousePosition);
            var args = new SuperTooltipEventArgs(control, stored.Copy(), at);
            BeforeTooltipDisplay?.Invoke(this, args);
            var info = args.TooltipInfo;
            if (args.Cancel || info == null) return;
            string body = info.BodyText ?? "";
            if (info.FooterVisible && !string.IsNullOrEmpty(info.FooterText)) body += Environment.NewLine + Environment.NewLine + info.FooterText;
            if (body.Length == 0 && !(info.HeaderVisible && !string.IsNullOrEmpty(info.HeaderText))) return;
            tip.ToolTipTitle = info.HeaderVisible ? info.HeaderText ?? "" : "";
            HideTooltip();
            shownOn = control;
            tip.Show(body.Length == 0 ? " " : body, control, args.Location.X, args.Location.Y + 20, Math.Max(1, TooltipDuration) * 1000);
        }

        private void HideTooltip()
        {
            if (shownOn != null && !shownOn.IsDisposed) tip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { hoverTimer.Dispose(); tip.Dispose(); }
            base.Dispose(disposing);
        }
    }

    /// <summary>Plain tooltip window shown under its reference rectangle (screen coordinates).</summary>
    public class ToolTip : Component
    {
        private Form window;

        public string Text { get; set; } = "";
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public Rectangle ReferenceRectangle { get; set; }
        /// <summary>Whether the owner counts the tip as shown.</summary>
        public bool Visible { get; set; }
        public Font Font { get; set; } = SystemFonts.StatusFont;

        public void ShowToolTip()
        {
            Hide();
            Size s = TextRenderer.MeasureText(Text, Font);
            window = new TipWindow(Text, Font)
            {
                Bounds = new Rectangle(ReferenceRectangle.Left, ReferenceRectangle.Bottom + 2, s.Width + 10, s.Height + 6)
            };
            window.Show();
        }

        public void Hide()
        {
            if (window != null) { window.Close(); window.Dispose(); window = null; }
        }

        protected override void Dispose(bool disposing) { if (disposing) Hide(); base.Dispose(disposing); }

        private sealed class TipWindow : Form
        {
            private readonly string text;
            public TipWindow(string text, Font font)
            {
                this.text = text; Font = font;
                FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; TopMost = true;
                StartPosition = FormStartPosition.Manual; BackColor = SystemColors.Info; ForeColor = SystemColors.InfoText;
            }
            protected override bool ShowWithoutActivation { get { return true; } }
            protected override void OnPaint(PaintEventArgs e)
            {
                TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.InfoText, ButtonBorderStyle.Solid);
            }
        }
    }
}
