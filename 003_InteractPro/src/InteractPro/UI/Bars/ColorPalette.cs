using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the dialpad and third-party panels.
    /// </summary>
    public class ColorPalette
    {
        private ColorPalette()
        {
        }

        public static readonly ColorPalette Instance = new ColorPalette();

        /// <summary>The background of the dialpad</summary>
        public static readonly Color MainColor = Color.FromArgb(243, 243, 243);

        /// <summary>Gives a control and its child panels the background colour</summary>
        public static void ApplyBackColor(Control control, Color color)
        {
            control.BackColor = color;
            foreach (Control child in control.Controls)
            {
                if (child is Panel || child is UserControl)
                    ApplyBackColor(child, color);
            }
        }

        public Color Border => Color.FromArgb(171, 171, 171);
        public Color DisabledControls => Color.FromArgb(240, 240, 240);
        public Color TextForeColor => Color.FromArgb(51, 51, 51);
        public Shades Primary { get; } = new Shades(Color.FromArgb(43, 87, 154));

        /// <summary>A colour and its lighter shade</summary>
        public sealed class Shades
        {
            public Shades(Color color)
            {
                Color = color;
                Lighter = ControlPaint.LightLight(color);
            }

            public Color Color { get; }
            public Color Lighter { get; }
        }
    }
}
