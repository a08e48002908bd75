using System.Drawing;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// A light-weight control that paints itself into its parent's graphics at its location
    /// instead of owning a window.
    /// </summary>
    public interface ControlRenderer
    {
        Point Location { get; }

        void PaintToOtherControl(Graphics graphics);
    }
}
