using System;
using System.Windows.Forms;
using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A Scrollpanel that does not adjust its viewport size to include or exclude scroll bars.
    /// Scrollbars become visible when the work area is larger than the viewport, but don't affect
    /// the size of the content area.
    /// </summary>
    public class FixedViewportScrollPanel : BorderlessScrollPanel
    {
        protected FixedViewportScrollPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
			this.viewportPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.viewportPanel.Dock = DockStyle.Fill;
			this.viewportPanel.Width = 180;
			this.vertBarPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.vertBarPanel.Dock = DockStyle.Right;
			this.vertBarPanel.Width = 15;
			this.verticalScrollBar.Width = 15;
            this.verticalScrollBar.Visible = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// This method is called whenever the scrollbar layout needs updating.  Unlike BorderlessScrollPanel, this method
        /// doesn't allow the viewport to shrink side to accommodate any scrollbars.  The viewport size is fixed.
        /// </summary>
        protected override void ReconcileViewportAndScrollbarSizes()
        {
            if (_scrollingManager == null) return;
            if (LayoutSuspended == true) return;

            SuspendLayout();
            content.SuspendLayout();

            {
                // first set the visibility of the scrollbars correctly - as they determine where the viewport is. 
                Size currentsize = Size.Subtract(Size, new Size(15, 15));
                verticalScrollBar.Visible = _scrollingManager.WouldVerticalScrollbarBeVisible(currentsize);
                horizBarPanel.Height = (_scrollingManager.WouldHorizontalScrollbarBeVisible(currentsize) ? 17 : 2);
            }

            // fit the viewport within the scrollbars.
            int vpw = Math.Max(10, Width - vertBarPanel.Width);
            int vph = Math.Max(10, Height - horizBarPanel.Height);
            viewport.Size = new Size(vpw, vph);

            // fit the scrollbars within the viewport.
            verticalScrollBar.Height = viewport.Height;
            if (horizBarPanel.Height > 2)
            {
                horizontalScrollBar.Width = viewport.Width;
                horizBarPanel.Location = new Point(0, viewport.Height);
                horizBarPanel.Width = viewport.Width;
            }

            // for good measure - double check the displayed items in the content
            content.UpdateDisplayedItems();

            content.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
