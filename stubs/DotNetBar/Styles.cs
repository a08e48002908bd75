// Stand-in for DevComponents DotNetBar: style objects (element and panel styles, button shapes, the style manager).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevComponents.DotNetBar
{
    /// <summary>Background and border settings of a control; the owner repaints when a value changes.</summary>
    public class ElementStyle
    {
        private Color backColor = Color.Empty, backColor2 = Color.Empty, borderColor = Color.Empty, textColor = Color.Empty;
        private eStyleBorderType left, right, top, bottom;
        private int leftWidth, rightWidth, topWidth, bottomWidth;
        private eCornerType cornerType = eCornerType.Square;
        public event EventHandler StyleChanged;

        public string Class { get; set; } = "";
        public Color BackColor { get { return backColor; } set { backColor = value; Changed(); } }
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; Changed(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Changed(); } }
        public Color TextColor { get { return textColor; } set { textColor = value; Changed(); } }
        public eCornerType CornerType { get { return cornerType; } set { cornerType = value; Changed(); } }
        public eStyleBorderType Border { get { return top; } set { left = right = top = bottom = value; Changed(); } }
        public eStyleBorderType BorderLeft { get { return left; } set { left = value; Changed(); } }
        public eStyleBorderType BorderRight { get { return right; } set { right = value; Changed(); } }
        public eStyleBorderType BorderTop { get { return top; } set { top = value; Changed(); } }
        public eStyleBorderType BorderBottom { get { return bottom; } set { bottom = value; Changed(); } }
        public int BorderWidth { get { return topWidth; } set { leftWidth = rightWidth = topWidth = bottomWidth = value; Changed(); } }
        public int BorderLeftWidth { get { return leftWidth; } set { leftWidth = value; Changed(); } }
        public int BorderRightWidth { get { return rightWidth; } set { rightWidth = value; Changed(); } }
        public int BorderTopWidth { get { return topWidth; } set { topWidth = value; Changed(); } }
        public int BorderBottomWidth { get { return bottomWidth; } set { bottomWidth = value; Changed(); } }

        private void Changed() { StyleChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>Fills the background and draws the configured border sides inside bounds.</summary>
        public void Paint(Graphics g, Rectangle bounds)
        {
            if (!backColor.IsEmpty && bounds.Width > 0 && bounds.Height > 0)
            {
                using (Brush b = backColor2.IsEmpty ? (Brush)new SolidBrush(backColor)
                    : new LinearGradientBrush(bounds, backColor, backColor2, 90f))
                    g.FillRectangle(b, bounds);
            }
            if (borderColor.IsEmpty) return;
            DrawSide(g, left, leftWidth, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
            DrawSide(g, right, rightWidth, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            DrawSide(g, top, topWidth, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
            DrawSide(g, bottom, bottomWidth, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
        }

        private void DrawSide(Graphics g, eStyleBorderType type, int width, int x1, int y1, int x2, int y2)
        {
            if (type == eStyleBorderType.None) return;
            using (var pen = new Pen(borderColor, Math.Max(1, width)))
            {
                if (type == eStyleBorderType.Dash) pen.DashStyle = DashStyle.Dash;
                else if (type == eStyleBorderType.Dot) pen.DashStyle = DashStyle.Dot;
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }

    /// <summary>A colour of an item style, given directly or as a part of the colour scheme.</summary>
    public class ItemStyleColor
    {
        private readonly ItemStyle owner;
        private Color color = Color.Empty;
        private eColorSchemePart part;
        internal ItemStyleColor(ItemStyle owner) { this.owner = owner; }
        public Color Color { get { return color; } set { color = value; owner.OnChanged(); } }
        public eColorSchemePart ColorSchemePart { get { return part; } set { part = value; owner.OnChanged(); } }
        /// <summary>The colour to paint with: the explicit colour, else the scheme part's colour.</summary>
        public Color Resolve(Color fallback)
        {
            if (!color.IsEmpty) return color;
            switch (part)
            {
                case eColorSchemePart.PanelText:
                case eColorSchemePart.ItemText: return SystemColors.ControlText;
                case eColorSchemePart.PanelBackground:
                case eColorSchemePart.BarBackground:
                case eColorSchemePart.ItemBackground: return SystemColors.Control;
                case eColorSchemePart.PanelBackground2: return SystemColors.ControlLight;
                case eColorSchemePart.PanelBorder: return SystemColors.ControlDark;
                default: return fallback;
            }
        }
    }

    /// <summary>Style of a panel: gradient background, border, text colour and alignment.</summary>
    public class ItemStyle
    {
        private StringAlignment alignment = StringAlignment.Near;
        private eBorderType border = eBorderType.None;
        private int gradientAngle;
        private eCornerType cornerType = eCornerType.Square;
        public event EventHandler StyleChanged;

        public ItemStyle()
        {
            BackColor1 = new ItemStyleColor(this);
            BackColor2 = new ItemStyleColor(this);
            BorderColor = new ItemStyleColor(this);
            ForeColor = new ItemStyleColor(this);
        }

        public ItemStyleColor BackColor1 { get; }
        public ItemStyleColor BackColor2 { get; }
        public ItemStyleColor BorderColor { get; }
        public ItemStyleColor ForeColor { get; }
        public StringAlignment Alignment { get { return alignment; } set { alignment = value; OnChanged(); } }
        public eBorderType Border { get { return border; } set { border = value; OnChanged(); } }
        public int GradientAngle { get { return gradientAngle; } set { gradientAngle = value; OnChanged(); } }
        public eCornerType CornerType { get { return cornerType; } set { cornerType = value; OnChanged(); } }

        internal void OnChanged() { StyleChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>Paints background, border and text of a panel in bounds.</summary>
        public void Paint(Graphics g, Rectangle bounds, string text, Font font, Color backFallback, Color foreFallback)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0) return;
            Color c1 = BackColor1.Resolve(Color.Empty), c2 = BackColor2.Resolve(Color.Empty);
            if (!c1.IsEmpty)
            {
                using (Brush b = c2.IsEmpty ? (Brush)new SolidBrush(c1) : new LinearGradientBrush(bounds, c1, c2, gradientAngle))
                    g.FillRectangle(b, bounds);
            }
            if (border != eBorderType.None)
            {
                using (var pen = new Pen(BorderColor.Resolve(SystemColors.ControlDark)))
                    g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
            if (!string.IsNullOrEmpty(text))
            {
                using (var brush = new SolidBrush(ForeColor.Resolve(foreFallback)))
                using (var format = new StringFormat { Alignment = alignment, LineAlignment = StringAlignment.Center })
                    g.DrawString(text, font, brush, bounds, format);
            }
        }
    }

    /// <summary>Outline of a button.</summary>
    public abstract class ShapeDescriptor
    {
        public abstract GraphicsPath GetShape(Rectangle bounds);
    }

    /// <summary>Rectangle with rounded corners of the given radius.</summary>
    public class RoundRectangleShapeDescriptor : ShapeDescriptor
    {
        public RoundRectangleShapeDescriptor() : this(2) { }
        public RoundRectangleShapeDescriptor(int cornerSize) { TopLeft = TopRight = BottomLeft = BottomRight = cornerSize; }
        public int TopLeft { get; set; }
        public int TopRight { get; set; }
        public int BottomLeft { get; set; }
        public int BottomRight { get; set; }

        public override GraphicsPath GetShape(Rectangle r)
        {
            var path = new GraphicsPath();
            Corner(path, r.Left, r.Top, TopLeft, 180);
            Corner(path, r.Right - 1 - 2 * TopRight, r.Top, TopRight, 270);
            Corner(path, r.Right - 1 - 2 * BottomRight, r.Bottom - 1 - 2 * BottomRight, BottomRight, 0);
            Corner(path, r.Left, r.Bottom - 1 - 2 * BottomLeft, BottomLeft, 90);
            path.CloseFigure();
            return path;
        }

        private static void Corner(GraphicsPath path, int x, int y, int radius, float start)
        {
            if (radius <= 0)
            {
                path.AddLine(x, y, x, y);
                return;
            }
            path.AddArc(x, y, 2 * radius, 2 * radius, start, 90);
        }
    }

    /// <summary>Holds the application-wide style that controls with StyleManagerControlled follow.</summary>
    public class StyleManager : System.ComponentModel.Component
    {
        private static eDotNetBarStyle style = eDotNetBarStyle.Office2007;
        public static eDotNetBarStyle GetEffectiveStyle() { return style; }
    }
}
