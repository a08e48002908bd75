using System;
using System.Drawing;
using Fensatix.Interact.Annotations;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// An object that acts as a proxy to an arbitrary object with a Scrollbar property.
    /// </summary>
    public class ScrollbarProxy
    {
        /// <summary>
        /// The horizontal scroll bar.
        /// </summary>
        private readonly ScrollBarAdv _horizontalScroll;

        /// <summary>
        /// The vertical scroll bar.
        /// </summary>
        private readonly ScrollBarAdv _verticalScroll;

        /// <summary>
        /// The small change.
        /// </summary>
        private readonly int _smallChange;

        /// <summary>
        /// true if horizontal visible.
        /// </summary>
        private bool _horizontalVisible;

        /// <summary>
        /// true if vertical visible.
        /// </summary>
        private bool _verticalVisible;

        /// <summary>
        /// The event handler for the PositionChanged event.
        /// </summary>
        private EventHandler _positionChanged;

        /// <summary>
        /// Initializes a new instance of the ScrollbarProxy class.
        /// </summary>
        [UsedImplicitly]
        protected ScrollbarProxy()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ScrollbarProxy class.
        /// </summary>
        /// <param name="horizontal">The horizontal scroll bar.</param>
        /// <param name="vertical">The vertical scroll bar.</param>
        /// <param name="size">The panel size.</param>
        public ScrollbarProxy(ScrollBarAdv horizontal, ScrollBarAdv vertical, int size)
        {
            _horizontalScroll = horizontal;
            _horizontalScroll.ValueChanged += vScroll_ValueChanged;
            _verticalScroll = vertical;
            _verticalScroll.ValueChanged += vScroll_ValueChanged;
            _smallChange = size;
        }

        /// <summary>
        /// Gets or sets the scroll position.
        /// </summary>
        /// <value>
        ///     The scroll position.
        /// </value>
        public virtual Point Position
        {
            get { return new Point(_horizontalScroll.Value, _verticalScroll.Value); }
            set
            {
                _horizontalScroll.Value = value.X;
                _verticalScroll.Value = value.Y;
            }                
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal visibility.
        /// </summary>
        /// <value>
        /// true if horizontal visible, false if not.
        /// </value>
        public virtual bool HorizontalVisible
        {
            get { return _horizontalVisible; }
            set
            {
                _horizontalVisible = value;
                _horizontalScroll.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the vertical visibility.
        /// </summary>
        /// <value>
        /// true if vertical visible, false if not.
        /// </value>
        public virtual bool VerticalVisible
        {
            get { return _verticalVisible; }
            set
            {
                _verticalVisible = value;
                _verticalScroll.Visible = value;
            }
        }

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>
        ///     The size.
        /// </value>
        public virtual int Size
        {
            get { return _smallChange; }
        }

        /// <summary>
        /// Gets the vertical minimum.
        /// </summary>
        /// <value>
        /// The vertical minimum.
        /// </value>
        public int VerticalMinimum
        {
            get
            {
                return _verticalScroll.Minimum;
            }
        }

        /// <summary>
        /// Gets the vertical maximum.
        /// </summary>
        /// <value>
        /// The vertical maximum.
        /// </value>
        public int VerticalMaximum
        {
            get
            {
                return _verticalScroll.Maximum;
            }
        }

        /// <summary>
        /// Gets the vertical scrollbar.
        /// </summary>
        /// <value>
        /// The vertical scrollbar.
        /// </value>
        public ScrollBarAdv VerticalScrollbar
        {
            get
            {
                return _verticalScroll;
            }
        }

        /// <summary>
        /// Occurs when [position changed].
        /// </summary>
        public virtual event EventHandler PositionChanged
        {
            add { _positionChanged += value; }
            remove { _positionChanged -= value; }
        }

        /// <summary>
        /// Handles the ValueChanged event of the scrollbars.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// Event information to send to registered event handlers.
        /// </param>
        private void vScroll_ValueChanged(object sender, EventArgs e)
        {
            if (_positionChanged != null)
                _positionChanged(this, e);
        }

        /// <summary>
        /// Sets the horizontal range of the scrollbar.
        /// </summary>
        /// <param name="min">The minimum.</param>
        /// <param name="singlePage">The single page.</param>
        /// <param name="max">The maximum.</param>
        public virtual void SetHorizontalRange(int min, int singlePage, int max) { setRange(_horizontalScroll, min, singlePage, max); }

        /// <summary>
        /// Sets the vertical range of the scrollbar.
        /// </summary>
        /// <param name="min">The minimum.</param>
        /// <param name="singlePage">The single page.</param>
        /// <param name="max">The maximum.</param>
        public virtual void SetVerticalRange(int min, int singlePage, int max) { setRange(_verticalScroll, min, singlePage, max); }

        /// <summary>
        /// Sets a range.
        /// </summary>
        /// <param name="scroll">The scroll.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="singlePage">The single page.</param>
        /// <param name="max">The maximum.</param>
        private static void setRange(ScrollBarAdv scroll, int min, int singlePage, int max)
        {
            if (singlePage < Lookup.ConstantTable.GetInt(23516)) singlePage = Lookup.ConstantTable.GetInt(23520);

            scroll.Minimum = min;
            scroll.Maximum = max - Lookup.ConstantTable.GetInt(23524);
            scroll.LargeChange = singlePage;
            scroll.SmallChange = singlePage / Lookup.ConstantTable.GetInt(23528);
        }
    }
}
