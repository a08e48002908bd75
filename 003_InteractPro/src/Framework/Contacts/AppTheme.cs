using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the contact forms.
    /// </summary>
    public class AppTheme
    {
        private AppTheme()
        {
        }

        public static readonly AppTheme Instance = new AppTheme();

        public Color ContactbackColorDefault => Color.FromArgb(255, 255, 255);
        public Color ContactsFolderMessageBackColor => Color.FromArgb(243, 243, 243);
        public Color ContactsLabelColor => Color.FromArgb(89, 89, 89);
        public Color ContactsTitleColor => Color.FromArgb(38, 38, 38);
        public Color TextBoxBorderColorDefault => Color.FromArgb(171, 171, 171);
        public Color TextBoxWatermarkColorDefault => Color.FromArgb(166, 166, 166);
        public Color TextBoxforeColorDefault => Color.FromArgb(38, 38, 38);
    }
}
