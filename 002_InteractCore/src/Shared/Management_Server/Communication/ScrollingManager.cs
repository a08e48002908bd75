using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Scrolls a content panel inside a viewport: keeps the scrollbars' ranges and visibility in step with the
    /// two sizes and moves the content when a scrollbar moves.
    /// </summary>
    public class ScrollingManager
    {
        private readonly PanelSizePositionProxy content;
        private readonly PanelSizePositionProxy viewport;
        private readonly ScrollbarProxy scrollbars;
        private int transactionCount;
        private bool updatePending;

        public ScrollingManager(PanelSizePositionProxy content, PanelSizePositionProxy viewport, ScrollbarProxy scrollbars)
        {
            this.content = content;
            this.viewport = viewport;
            this.scrollbars = scrollbars;

            content.SizeChanged += OnSizeChanged;
            viewport.SizeChanged += OnSizeChanged;
            scrollbars.PositionChanged += OnScrollbarPositionChanged;
            UpdateScrollBars();
        }

        /// <summary>
        /// Raised when a scrollbar appears or disappears.
        /// </summary>
        public event EventHandler ScrollbarVisiblilityChanged;

        /// <summary>
        /// Holds scrollbar updates back until the returned object is disposed.
        /// </summary>
        public IDisposable Transaction()
        {
            return new ScrollTransaction(this);
        }

        public bool WouldVerticalScrollbarBeVisible(Size viewportSize)
        {
            return ContentHeight > viewportSize.Height;
        }

        public bool WouldHorizontalScrollbarBeVisible(Size viewportSize)
        {
            return ContentWidth > viewportSize.Width;
        }

        /// <summary>
        /// Scrolls the content vertically by the given number of pixels (positive = down).
        /// </summary>
        public void ScrollVertical(int pixels)
        {
            if (!scrollbars.VerticalVisible)
            {
                return;
            }

            int maxTop = Math.Max(0, ContentHeight - viewport.Height);
            int top = Math.Max(0, Math.Min(maxTop, scrollbars.Position.Y + pixels));
            scrollbars.Position = new Point(scrollbars.Position.X, top);
            PlaceContent();
        }

        /// <summary>
        /// Recomputes which scrollbars are needed and their ranges.
        /// </summary>
        public void UpdateScrollBars()
        {
            if (transactionCount > 0)
            {
                updatePending = true;
                return;
            }
            updatePending = false;

            // the content fills the viewport's width, less the vertical scrollbar when one is needed
            int width = viewport.Width - (WouldVerticalScrollbarBeVisible(viewport.Size) ? scrollbars.Size : 0);
            if (width > 0 && content.Width != width)
            {
                content.Width = width;
            }

            bool vertical = WouldVerticalScrollbarBeVisible(viewport.Size);
            bool horizontal = WouldHorizontalScrollbarBeVisible(viewport.Size);
            bool changed = vertical != scrollbars.VerticalVisible || horizontal != scrollbars.HorizontalVisible;

            if (horizontal)
            {
                scrollbars.SetHorizontalRange(0, viewport.Width, ContentWidth);
            }
            if (vertical)
            {
                scrollbars.SetVerticalRange(0, viewport.Height, ContentHeight);
                // the bar stands at the viewport's right edge, in front of it (the viewport starts at its host's corner);
                // a bar given no size stands beside the viewport, where its owner lays it out
                if (scrollbars.Size > 0)
                {
                    var bar = (Control)scrollbars.VerticalScrollbar;
                    bar.Bounds = new Rectangle(viewport.Width - scrollbars.Size, 0, scrollbars.Size, viewport.Height);
                    bar.BringToFront();
                }
            }
            scrollbars.HorizontalVisible = horizontal;
            scrollbars.VerticalVisible = vertical;

            Point position = scrollbars.Position;
            int x = horizontal ? Math.Min(position.X, Math.Max(0, ContentWidth - viewport.Width)) : 0;
            int y = vertical ? Math.Min(position.Y, Math.Max(0, ContentHeight - viewport.Height)) : 0;
            if (x != position.X || y != position.Y)
            {
                scrollbars.Position = new Point(x, y);
            }
            PlaceContent();

            if (changed)
            {
                ScrollbarVisiblilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private int ContentWidth
        {
            get { return Math.Max(content.Width, content.MinimumWidth ?? 0); }
        }

        private int ContentHeight
        {
            get { return Math.Max(content.Height, content.MinimumHeight ?? 0); }
        }

        private void PlaceContent()
        {
            Point position = scrollbars.Position;
            content.Location = new Point(scrollbars.HorizontalVisible ? -position.X : 0, scrollbars.VerticalVisible ? -position.Y : 0);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            UpdateScrollBars();
        }

        private void OnScrollbarPositionChanged(object sender, EventArgs e)
        {
            PlaceContent();
        }

        private sealed class ScrollTransaction : IDisposable
        {
            private ScrollingManager owner;

            public ScrollTransaction(ScrollingManager owner)
            {
                this.owner = owner;
                owner.transactionCount++;
            }

            public void Dispose()
            {
                if (owner == null)
                {
                    return;
                }
                owner.transactionCount--;
                if (owner.transactionCount == 0 && owner.updatePending)
                {
                    owner.UpdateScrollBars();
                }
                owner = null;
            }
        }
    }

    /// <summary>
    /// Keeps the view window of an options page as large as the page's tab.
    /// </summary>
    public class ConfigScrollPanelSizer
    {
        private readonly Control container;
        private readonly Control viewWindow;
        private readonly ScrollingManager scrollingManager;

        public ConfigScrollPanelSizer(Control container, Control viewWindow, ScrollingManager scrollingManager)
        {
            this.container = container;
            this.viewWindow = viewWindow;
            this.scrollingManager = scrollingManager;
        }

        public void Start()
        {
            container.SizeChanged += OnContainerSizeChanged;
            OnContainerSizeChanged(container, EventArgs.Empty);
        }

        private void OnContainerSizeChanged(object sender, EventArgs e)
        {
            viewWindow.Location = Point.Empty;
            viewWindow.Size = container.ClientSize;
            scrollingManager.UpdateScrollBars();
        }
    }

    /// <summary>
    /// Scrolls an options page with the mouse wheel wherever the pointer is on it.
    /// </summary>
    public class ConfigMouseWheelScroller
    {
        private const int WheelDeltaPerNotch = 120;
        private const int PixelsPerNotch = 40;

        private readonly Control container;
        private readonly ScrollingManager scrollingManager;

        public ConfigMouseWheelScroller(Control container, ScrollingManager scrollingManager)
        {
            this.container = container;
            this.scrollingManager = scrollingManager;
        }

        /// <summary>
        /// Starts listening to the wheel on the page and all of its controls.
        /// </summary>
        public void Start()
        {
            ConfigureControl(container);
        }

        /// <summary>
        /// Listens to the wheel on a control and its children, also the ones added later.
        /// </summary>
        public void ConfigureControl(Control control)
        {
            SubscribeControl(control);
            control.ControlAdded += (sender, e) => ConfigureControl(e.Control);
            foreach (Control child in control.Controls)
            {
                ConfigureControl(child);
            }
        }

        /// <summary>
        /// Listens to the wheel on one control.
        /// </summary>
        public void SubscribeControl(Control control)
        {
            control.MouseWheel -= OnMouseWheel;
            control.MouseWheel += OnMouseWheel;
        }

        /// <summary>
        /// Scrolls the page for a wheel movement over the given control.
        /// </summary>
        public void MouseWheelScroll(Control sender, MouseEventArgs e)
        {
            scrollingManager.ScrollVertical(-e.Delta * PixelsPerNotch / WheelDeltaPerNotch);
        }

        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            MouseWheelScroll(sender as Control, e);
        }
    }
}
