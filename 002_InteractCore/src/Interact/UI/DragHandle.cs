/*
 * Draws a grid of small 2×2 squares in ForeColor across the panel, repainting whenever the size
 * changes; the number of dots and the gaps between them follow the current width and height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public sealed class DragHandle : PassThroughPanel
    {
        private const int _dotSize = 6;
        private const int _dotSpacing = 6;
        private const int _xSpacing = 2;

        public DragHandle()
        {
            SetStyle(
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.Selectable |
                ControlStyles.UserPaint,
                true);

            ForeColor = ThemeSupport.BaseShade3;
            SizeChanged += DragHandle_SizeChanged;
        }

        private void DragHandle_SizeChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Below 21 pixels on either side nothing is drawn, leaving a plain panel.
            if (Width <= 20 || Height <= 20) return;

            Graphics g = e.Graphics;
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {

                // For example, a 60×40 handle gives rows 14 and columns 18, so ySpacing 40/15 = 2
                // and xSpacing 60/19 = 3.
                int rows = (Height / 2) - 6;
                int columns = (Width / 3) - 2;
                if (rows <= 1 || columns <= 1) return;

                int ySpacing = Height / (rows + 1);
                int xSpacing = Width / (columns + 1);
                
                // Stepping rows by 4 and columns by 3 draws only some grid cells: 60×40 yields
                // rows 0, 4, 8, 12 and columns 0 to 15, so 4×6 dots at x 6, 15, 24… and y 2, 10,
                // 18, 26.
                for (int row = 0; row < rows; row += 4)
                {
                    for (int column = 0; column < columns; column += 3)
                    {
                        int x = (column + 2) * xSpacing;
                        int y = (row + 1) * ySpacing;
                        g.FillRectangle(brush, new Rectangle(x, y, 2, 2));
                    }
                }
            }
        }
    }
}
