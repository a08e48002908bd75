using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.UI;

namespace Singletons
{
    /// <summary>
    /// The fonts of the voicemail list by their use.
    /// </summary>
    internal enum FontTokens
    {
        Normal,
        NormalBold
    }

    /// <summary>
    /// Fonts by their use, scaled for the display.
    /// </summary>
    internal static class FontTokenExtensions
    {
        public static Font Font(this FontHelper helper, FontTokens token, float scale)
        {
            FontStyle style = token == FontTokens.NormalBold ? FontStyle.Bold : FontStyle.Regular;
            return helper.GetFont(style, FontHelper.StandardFontSize * scale);
        }
    }

    /// <summary>
    /// Keys given to the tooltip components (the same table entry the logon form's tooltip uses).
    /// </summary>
    internal static class LicenseProvider
    {
        public static string DOTNETBAR_SUPERTOOLTIP_LICENSE_KEY => App.Strings.ReadString(13373);
    }

    /// <summary>
    /// Stops and restarts the drawing of a panel while its items are replaced.
    /// </summary>
    internal static class PanelUtility
    {
        public static void SuspendDrawing(Control panel)
        {
            panel.SuspendLayout();
        }

        public static void ResumeDrawing(Control panel, bool reLayout)
        {
            panel.ResumeLayout(reLayout);
            panel.Invalidate(true);
        }
    }

    /// <summary>
    /// Puts item controls (tiles) into a panel.
    /// </summary>
    internal static class ControlUtility
    {
        /// <summary>
        /// Removes and disposes the tiles the panel holds (its own parts stay).
        /// </summary>
        public static void DisposeControls(Control panel)
        {
            foreach (ClickPanel item in panel.Controls.OfType<ClickPanel>().ToList())
            {
                panel.Controls.Remove(item);
                item.Dispose();
            }
        }

        /// <summary>
        /// Stacks the tile at the top of the panel in the panel's colour.
        /// </summary>
        public static void ConfigureControl(Control item, Color backColor)
        {
            item.BackColor = backColor;
            item.Dock = DockStyle.Top;
        }

        public static void SetToolTip(Control item, DevComponents.DotNetBar.SuperTooltip toolTip)
        {
            toolTip?.SetSuperTooltip(item, new DevComponents.DotNetBar.SuperTooltipInfo());
        }
    }
}
