using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the macro options.
    /// </summary>
    public static class ControlColor
    {
        public static readonly Color BackColorTextBoxColor = Color.FromArgb(255, 255, 255);
        public static readonly Color TextNormalColor = Color.FromArgb(51, 51, 51);
    }
}
