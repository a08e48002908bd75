using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The current look of the troubleshooter.
    /// </summary>
    public class Theme
    {
        private Theme()
        {
        }

        public static Theme Current { get; } = new Theme();

        public TroubleshooterColors TroubleshooterForm { get; } = new TroubleshooterColors();

        public sealed class TroubleshooterColors
        {
            public Color LabelColor() => Color.FromArgb(51, 51, 51);
            public Color SubSectionBackColor() => Color.FromArgb(247, 247, 247);
        }
    }
}
