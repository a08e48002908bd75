using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the contact labels.
    /// </summary>
    public static class LabelColors
    {
        public static readonly Color NameColor = Color.FromArgb(38, 38, 38);
    }
}
