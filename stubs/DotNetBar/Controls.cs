// Stand-in for DevComponents DotNetBar: label, button and panel controls over their Windows Forms bases.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    /// <summary>What item-based controls (labels, check boxes, progress) share.</summary>
    public interface BaseItemControl
    {
        ElementStyle BackgroundStyle { get; }
        bool FocusCuesEnabled { get; set; }
        eDotNetBarStyle Style { get; set; }
    }

    /// <summary>What pop-up capable controls (buttons) share.</summary>
    public interface PopupItemControl
    {
        eDotNetBarStyle Style { get; set; }
    }

    internal static class Align
    {
        public static ContentAlignment Of(StringAlignment h, StringAlignment v)
        {
            int col = h == StringAlignment.Near ? 0 : h == StringAlignment.Center ? 1 : 2;
            int row = v == StringAlignment.Near ? 0 : v == StringAlignment.Center ? 1 : 2;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
        public static StringAlignment Horizontal(ContentAlignment a)
        {
            int bit = (int)Math.Log((int)a, 2) % 4;
            return bit == 0 ? StringAlignment.Near : bit == 1 ? StringAlignment.Center : StringAlignment.Far;
        }
        public static StringAlignment Vertical(ContentAlignment a)
        {
            int row = (int)Math.Log((int)a, 2) / 4;
            return row == 0 ? StringAlignment.Near : row == 1 ? StringAlignment.Center : StringAlignment.Far;
        }
        public static TextFormatFlags Flags(ContentAlignment a, bool wrap)
        {
            var f = TextFormatFlags.NoPrefix;
            var h = Horizontal(a); var v = Vertical(a);
            if (h == StringAlignment.Center) f |= TextFormatFlags.HorizontalCenter; else if (h == StringAlignment.Far) f |= TextFormatFlags.Right;
            if (v == StringAlignment.Center) f |= TextFormatFlags.VerticalCenter; else if (v == StringAlignment.Far) f |= TextFormatFlags.Bottom;
            f |= wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            return f;
        }
    }

    /// <summary>Label with a background style and separate horizontal/vertical text alignment.</summary>
    public class LabelX : Label, BaseItemControl
    {
        private bool wordWrap;
        public LabelX()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackgroundStyle.StyleChanged += (s, e) => Invalidate();
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public bool FocusCuesEnabled { get; set; } = true;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool WordWrap { get { return wordWrap; } set { wordWrap = value; Invalidate(); } }
        public StringAlignment TextAlignment
        {
            get { return Align.Horizontal(TextAlign); }
            set { TextAlign = Align.Of(value, TextLineAlignment); }
        }
        public StringAlignment TextLineAlignment
        {
            get { return Align.Vertical(TextAlign); }
            set { TextAlign = Align.Of(TextAlignment, value); }
        }
        public bool FontBold
        {
            get { return Font.Bold; }
            set { Font = new Font(Font, value ? Font.Style | FontStyle.Bold : Font.Style & ~FontStyle.Bold); }
        }
        public int PaddingRight { get { return Padding.Right; } set { Padding = new Padding(Padding.Left, Padding.Top, value, Padding.Bottom); } }

        public override Size GetPreferredSize(Size proposed)
        {
            Size text = TextRenderer.MeasureText(Text, Font, wordWrap && proposed.Width > 0 ? new Size(proposed.Width, int.MaxValue) : Size.Empty,
                wordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
            return new Size(text.Width + Padding.Horizontal + 2, text.Height + Padding.Vertical + 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            BackgroundStyle.Paint(e.Graphics, ClientRectangle);
            Rectangle r = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            if (Image != null)
                e.Graphics.DrawImage(Image, r.X, r.Y + (r.Height - Image.Height) / 2, Image.Width, Image.Height);
            Color color = Enabled ? (BackgroundStyle.TextColor.IsEmpty ? ForeColor : BackgroundStyle.TextColor) : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, Text, Font, r, color, Align.Flags(TextAlign, wordWrap));
        }
    }

    /// <summary>Button painted from the Office 2007 colour tables; sub-items open as a drop-down menu. A button without text
    /// shows its tooltip; text wraps only where two lines fit.</summary>
    public class ButtonX : Button, PopupItemControl
    {
        private static readonly System.Windows.Forms.ToolTip tips = new System.Windows.Forms.ToolTip();
        private readonly ButtonItem root = new ButtonItem();
        private bool isChecked, mouseOver, pressed;
        private string tooltip = "";
        private DropDownMenu menu;

        public ButtonX()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public SubItemsCollection SubItems { get { return root.SubItems; } }
        public bool AutoExpandOnClick { get; set; }
        public bool AutoCheckOnClick { get; set; }
        public eImagePosition ImagePosition { get; set; } = eImagePosition.Left;
        public eButtonColor ColorTable { get; set; } = eButtonColor.BlueWithBackground;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public ShapeDescriptor Shape { get; set; }
        public Size ImageFixedSize { get; set; } = Size.Empty;
        public Image DisabledImage { get; set; }
        public Image PressedImage { get; set; }
        public bool FocusCuesEnabled { get; set; } = true;
        public bool AntiAlias { get; set; } = true;
        public eRenderMode RenderMode { get; set; } = eRenderMode.Global;
        public BaseRenderer Renderer { get; set; }
        public Color TextColor { get; set; } = Color.Empty;
        public bool Expanded { get; private set; }
        public virtual bool Checked { get { return isChecked; } set { isChecked = value; Invalidate(); } }
        public string Tooltip
        {
            get { return tooltip; }
            set { tooltip = value ?? ""; tips.SetToolTip(this, tooltip); }
        }

        /// <summary>The colour table for the current state, or null when the tables give no background.</summary>
        private Office2007ButtonItemStateColorTable StateColors()
        {
            var renderer = (RenderMode == eRenderMode.Custom ? Renderer : null) ?? GlobalManager.Renderer;
            var tables = (renderer as Office2007Renderer)?.ColorTable?.ButtonItemColors;
            if (tables == null || tables.Count == 0) return null;
            string key = ColorTable.ToString();
            Office2007ButtonItemColorTable t = tables.Contains(key) ? tables[key] : tables[0];
            if (!HasBackground(t.Default) && HasBackground(tables[0].Default)) t = tables[0];
            Office2007ButtonItemStateColorTable s = !Enabled ? t.Disabled : Expanded ? t.Expanded : pressed ? t.Pressed
                : mouseOver ? t.MouseOver : isChecked ? t.Checked : t.Default;
            if (s?.Background == null || s.Background.IsEmpty) s = isChecked && t.Checked?.Background != null ? t.Checked : t.Default;
            return s?.Background == null || s.Background.IsEmpty ? null : s;
        }

        private static bool HasBackground(Office2007ButtonItemStateColorTable s) { return s?.Background != null && !s.Background.IsEmpty; }

        /// <summary>Paints the button's face in its own BackColor when no colour table gives it colours; returns the face's colour.</summary>
        private Color PaintPlain(Graphics g)
        {
            Color back = pressed || isChecked ? ControlPaint.Dark(BackColor) : mouseOver ? ControlPaint.Light(BackColor) : BackColor;
            var bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var b = new SolidBrush(back)) g.FillRectangle(b, bounds);
            using (var pen = new Pen(ControlPaint.Dark(BackColor))) g.DrawRectangle(pen, bounds);
            return back.A == 255 ? back : Face();
        }

        /// <summary>The first solid BackColor from the button up through its parents.</summary>
        private Color Face()
        {
            for (Control c = this; c != null; c = c.Parent) if (c.BackColor.A == 255) return c.BackColor;
            return SystemColors.Control;
        }

        /// <summary>The ForeColor where it reads on the face, else dark text on a light face and white on a dark one
        /// (as the Office 2007 colour tables give their buttons).</summary>
        private static Color Readable(Color fore, Color face)
        {
            if (Math.Abs(fore.GetBrightness() - face.GetBrightness()) >= 0.4f) return fore;
            return face.GetBrightness() > 0.5f ? SystemColors.ControlText : Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var colors = StateColors();
            Graphics g = e.Graphics;
            g.SmoothingMode = AntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.Default;
            var bounds = new Rectangle(0, 0, Width, Height);
            Color face = colors == null ? PaintPlain(g) : colors.Background.Start;
            if (colors != null)
            {
                using (var back = new SolidBrush(Parent?.BackColor ?? BackColor)) g.FillRectangle(back, bounds);
                using (GraphicsPath path = (Shape ?? new RoundRectangleShapeDescriptor(0)).GetShape(new Rectangle(0, 0, Width - 1, Height - 1)))
                {
                    var bg = colors.Background;
                    using (Brush b = bg.End.IsEmpty ? (Brush)new SolidBrush(bg.Start) : new LinearGradientBrush(bounds, bg.Start, bg.End, bg.GradientAngle))
                        g.FillPath(b, path);
                    if (colors.OuterBorder != null && !colors.OuterBorder.IsEmpty && colors.OuterBorderWidth > 0)
                        using (var pen = new Pen(colors.OuterBorder.Start, colors.OuterBorderWidth)) g.DrawPath(pen, path);
                }
            }
            Image img = !Enabled && DisabledImage != null ? DisabledImage : pressed && PressedImage != null ? PressedImage : Image;
            Rectangle text = new Rectangle(Padding.Left + 2, Padding.Top, Width - Padding.Horizontal - 4, Height - Padding.Vertical);
            if (img != null)
            {
                Size s = ImageFixedSize.IsEmpty ? img.Size : ImageFixedSize;
                Rectangle ir;
                switch (ImagePosition)
                {
                    case eImagePosition.Right: ir = new Rectangle(text.Right - s.Width, text.Y + (text.Height - s.Height) / 2, s.Width, s.Height); text.Width -= s.Width + 2; break;
                    case eImagePosition.Top: ir = new Rectangle(text.X + (text.Width - s.Width) / 2, text.Y + 2, s.Width, s.Height); text.Y += s.Height + 2; text.Height -= s.Height + 2; break;
                    case eImagePosition.Bottom: ir = new Rectangle(text.X + (text.Width - s.Width) / 2, text.Bottom - s.Height - 2, s.Width, s.Height); text.Height -= s.Height + 2; break;
                    default:
                        ir = new Rectangle(string.IsNullOrEmpty(Text) ? text.X + (text.Width - s.Width) / 2 : text.X, text.Y + (text.Height - s.Height) / 2, s.Width, s.Height);
                        text.X += s.Width + 2; text.Width -= s.Width + 2; break;
                }
                g.DrawImage(img, ir);
            }
            Color fore = !TextColor.IsEmpty ? TextColor : colors != null && !colors.Text.IsEmpty ? colors.Text : Readable(ForeColor, face);
            TextRenderer.DrawText(g, string.IsNullOrEmpty(Text) ? tooltip : Text, Font, text, Enabled ? fore : SystemColors.GrayText,
                Align.Flags(TextAlign, text.Height >= 2 * Font.Height));
            if (SubItems.Count > 0)
            {
                int x = Width - 10, y = Height / 2 - 1;
                using (var b = new SolidBrush(fore)) g.FillPolygon(b, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
            }
            if (Focused && FocusCuesEnabled && ShowFocusCues) ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -3, -3));
        }

        protected override void OnMouseEnter(EventArgs e) { mouseOver = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { mouseOver = false; pressed = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { if (e.Button == MouseButtons.Left) { pressed = true; Invalidate(); } base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnClick(EventArgs e)
        {
            bool onArrow = SubItems.Count > 0 && PointToClient(MousePosition).X >= Width - 14;
            if (SubItems.Count > 0 && (AutoExpandOnClick || onArrow)) { Expand(); if (!onArrow) base.OnClick(e); return; }
            if (AutoCheckOnClick) Checked = !Checked;
            base.OnClick(e);
        }

        /// <summary>Shows the sub-items as a drop-down menu under the button.</summary>
        public void Expand()
        {
            var menu = new DropDownMenu();
            root.FillMenu(menu.Items);
            if (menu.Items.Count == 0) { menu.Dispose(); return; }
            Expanded = true; Invalidate();
            this.menu = menu;
            menu.Closed += (s, e) => { this.menu = null; Expanded = false; Invalidate(); menu.BeginInvoke(new MethodInvoker(menu.Dispose)); };
            menu.Show(this, new Point(0, Height));
        }

        /// <summary>The open drop-down menu closes with the button.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) menu?.Dismiss();
            base.Dispose(disposing);
        }

        /// <summary>The drop-down menu: it is dismissed as Escape dismisses it, which also gives back the keyboard it took.</summary>
        private class DropDownMenu : ContextMenuStrip
        {
            public void Dismiss() { if (!ProcessDialogKey(Keys.Escape)) Close(); }
        }
    }

    /// <summary>Panel painted from its item style (gradient, border, aligned text).</summary>
    public class PanelEx : Panel
    {
        private Color disabledBackColor = Color.Empty, canvasColor = SystemColors.Control;
        public PanelEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            Style.StyleChanged += (s, e) => Invalidate();
            StyleMouseDown.StyleChanged += (s, e) => Invalidate();
            StyleMouseOver.StyleChanged += (s, e) => Invalidate();
        }

        private bool mouseOver, mouseDown;
        public ItemStyle Style { get; } = new ItemStyle();
        /// <summary>Style painted while a mouse button is down on the panel (when it sets a background).</summary>
        public ItemStyle StyleMouseDown { get; } = new ItemStyle();
        /// <summary>Style painted while the mouse is over the panel (when it sets a background).</summary>
        public ItemStyle StyleMouseOver { get; } = new ItemStyle();
        public eDotNetBarStyle ColorSchemeStyle { get; set; } = eDotNetBarStyle.Office2007;
        public bool AntiAlias { get; set; } = true;
        public bool ThemeAware { get; set; }
        public Color CanvasColor { get { return canvasColor; } set { canvasColor = value; Invalidate(); } }
        public Color DisabledBackColor { get { return disabledBackColor; } set { disabledBackColor = value; Invalidate(); } }
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!Enabled && !disabledBackColor.IsEmpty)
                using (var b = new SolidBrush(disabledBackColor)) e.Graphics.FillRectangle(b, ClientRectangle);
            else base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AntiAlias) e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (Enabled || disabledBackColor.IsEmpty)
            {
                var style = mouseDown ? StyleMouseDown : mouseOver ? StyleMouseOver : Style;
                if (style.BackColor1.Color.IsEmpty) style = Style;
                style.Paint(e.Graphics, ClientRectangle, Text, Font, BackColor, ForeColor);
            }
            base.OnPaint(e);
        }

        protected override void OnMouseEnter(EventArgs e) { mouseOver = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { mouseOver = mouseDown = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { mouseDown = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { mouseDown = false; Invalidate(); base.OnMouseUp(e); }
    }

    /// <summary>Panel inside a dock bar that holds the bar's content.</summary>
    public class PanelDockContainer : PanelEx
    {
        public DockContainerItem DockContainerItem { get; set; }
    }
}
