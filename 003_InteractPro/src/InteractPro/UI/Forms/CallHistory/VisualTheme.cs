using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI.Framework.CallHistory
{
    /// <summary>
    /// The look of the call history forms.
    /// </summary>
    public static class VisualTheme
    {
        public static readonly Style StandardStyle = new Style();

        /// <summary>Colours of one look</summary>
        public sealed class Style
        {
            public Color DataFieldContentText => Color.FromArgb(38, 38, 38);
            public Color DataFieldLabelText => Color.FromArgb(109, 110, 113);
            public Color FooterBackground => Color.FromArgb(243, 243, 243);
            public Color MainContentAreaBackground => Color.White;
            public Color ButtonBackground => Color.FromArgb(243, 243, 243);
            public Color ButtonText => Color.FromArgb(38, 38, 38);
        }

        /// <summary>Gives a button the flat look of the standard style</summary>
        public static void ApplyButtonStyle(Control button)
        {
            var buttonX = button as ButtonX;
            if (buttonX != null)
                buttonX.ColorTable = eButtonColor.Flat;
            button.BackColor = StandardStyle.ButtonBackground;
            button.ForeColor = StandardStyle.ButtonText;
        }
    }
}
