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
        /// A control the owner adds (a column or row of its own) flows in the viewport, which scrolls when they overflow it.
        /// The list panels built on this one lay out their own items.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is UserControl && GetType() == typeof(BorderlessScrollPanel))
            {
                if (items == null)
                {
                    items = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection, WrapContents = false, Name = "items" };
                    viewportPanel.Controls.Add(items);
                }
                items.Controls.Add(e.Control);
            }
        }
        private FlowLayoutPanel items;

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
