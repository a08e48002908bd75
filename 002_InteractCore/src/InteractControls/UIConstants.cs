/*
 * Holds shared UI constants and widens a MetroUIButtonX so its current text fits, measured with
 * its current font.
 */
using System.Windows.Forms;
using App;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Constants
    /// </summary>
    public static class UIConstants
    {
        private const int InterButtonSpacing = 10;
        public const int SecondsUntilRestart = 30;

        public static void SizeButtonToText(MetroUIButtonX button)
        {
            // The width is the rendered text width plus a fixed extra amount from ConstantTable,
            // so call this again after changing the text or font.
            button.Width = TextRenderer.MeasureText(button.Text, button.Font).Width + ConstantTable.Get(24108);
        }

    }
}
