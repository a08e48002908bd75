using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A scroll panel drawn without a border.
    /// </summary>
    public class BorderlessScrollPanel : ScrollPanel
    {
        private bool horizontalScrollEnabled = true;

        public BorderlessScrollPanel()
        {
            BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// The direction the panel's items flow in.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get { return FillDirection; }
            set { FillDirection = value; }
        }

        /// <summary>
        /// Whether the horizontal scroll bar may show.
        /// </summary>
        public bool HorizontalScrollEnabled
        {
            get { return horizontalScrollEnabled; }
            set
            {
                horizontalScrollEnabled = value;
                horizBarPanel.Visible = value;
            }
        }

        /// <summary>
        /// Whether the mouse wheel scrolls the panel.
        /// </summary>
        public bool MouseWheelScrollEnabled { get; set; } = true;

        /// <summary>
        /// Scrolls the panel by a wheel turn the owning form received.
        /// </summary>
        public void DoMouseWheel(object sender, MouseEventArgs e)
        {
            if (MouseWheelScrollEnabled)
            {
                mouseWheelScroll(sender, e);
            }
        }
    }
}
