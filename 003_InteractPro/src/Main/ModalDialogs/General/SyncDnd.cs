using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public partial class SyncDnd
    {
        /// <summary>
        /// The do-not-disturb choices read as active (normal text) only while Sync sets do-not-disturb.
        /// </summary>
        private void SetAdaptiveLabelFont()
        {
            bool enabled = chkSyncDnd.Checked;
            Color color = enabled ? Skin.InteractEnabledColor : Skin.UtilityColor;
            chkDndMeetings.TextColor = color;
            chkDndBusy.TextColor = color;
            radioSyncMeeting.TextColor = color;
            radioSyncBusy.TextColor = color;
            dndTable.Enabled = enabled;
            syncTable.Enabled = enabled;
        }
    }

    /// <summary>
    /// Layout helpers of the settings sections.
    /// </summary>
    internal static class UIHelper
    {
        /// <summary>
        /// Moves the section's expand triangle so that its middle is at the given height (section coordinates).
        /// </summary>
        public static void CenterVertically(Control section, int y)
        {
            Control[] found = section.Controls.Find("pctTriangle", true);
            if (found.Length == 0 || found[0].Parent == null)
            {
                return;
            }
            Control triangle = found[0];
            int top = triangle.Parent.PointToClient(section.PointToScreen(new Point(0, y))).Y - triangle.Height / 2;
            triangle.Top = System.Math.Max(0, System.Math.Min(top, triangle.Parent.Height - triangle.Height));
        }
    }
}
