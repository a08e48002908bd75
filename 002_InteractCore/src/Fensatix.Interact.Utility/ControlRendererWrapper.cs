/*
 * Draws a set of renderers onto one Graphics, each shifted to its own Location so it paints in
 * local coordinates; null entries are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fensatix.Interact.Utility
{
    public static class ControlRendererWrapper
    {
        /// <summary>
        /// Saving and then restoring the state undoes the translation, so offsets don't accumulate
        /// from one renderer to the next.
        /// </summary>
        private static void RenderInto(Graphics graphics, ControlRenderer renderer)
        {
            GraphicsState gState = graphics.Save();
            graphics.TranslateTransform(renderer.Location.X, renderer.Location.Y);
            renderer.PaintToOtherControl(graphics);
            graphics.Restore(gState);
        }

        public static void RenderAll(Graphics graphics, IEnumerable<ControlRenderer> renderers)
        {
            foreach (var renderer in renderers.Where(r => r != null))
            {
                RenderInto(graphics, renderer);
            }
        }

        /// <summary>
        /// Paint the renderers onto the control that holds them
        /// </summary>
        public static void DrawForParent(this IEnumerable<ControlRenderer> renderers, Graphics graphics)
        {
            RenderAll(graphics, renderers);
        }
    }
}
