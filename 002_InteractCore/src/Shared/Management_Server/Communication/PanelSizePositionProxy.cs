using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Annotations;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// An object that acts as a proxy to our panel's SetSize and SetLocation
    /// </summary>
    public class PanelSizePositionProxy : IDisposable
    {
        /// <summary>
        /// The event handler for the SizeChanged event.
        /// </summary>
        private EventHandler _sizeChanged;

        /// <summary>
        /// The panel.
        /// </summary>
        private readonly Control _panel;

        /// <summary>
        /// The minimum width for the panel.
        /// </summary>
        private int? _minimumWidth;

        /// <summary>
        /// The minimum height for the panel.
        /// </summary>
        private int? _minimumHeight;

        /// <summary>
        /// Initializes a new instance of the PanelSizePositionProxy class.
        /// </summary>
        [UsedImplicitly] protected PanelSizePositionProxy() {}

        /// <summary>
        /// Initializes a new instance of the PanelSizePositionProxy class.
        /// </summary>
        /// <param name="panel">The panel.</param>
        public PanelSizePositionProxy(Control panel)
        {
            _panel = panel;
            _panel.SizeChanged += PanelSizeChanged;
        }

        /// <summary>
        /// Delegates the panel to another object that supports a Panel property.
        /// </summary>
        public Control Panel { get { return _panel; } }

        /// <summary>
        /// Gets or sets the panel size.
        /// </summary>
        /// <value>
        /// The panel size.
        /// </value>
        public virtual Size Size
        {
            get { return _panel.Size; }
            set { _panel.Size = value; }
        }

        /// <summary>
        /// Gets or sets the panel width.
        /// </summary>
        /// <value>
        /// The panel width.
        /// </value>
        public virtual int Width
        {
            get { return _panel.Width; }
            set { _panel.Width = value; }
        }

        /// <summary>
        /// Gets or sets the panel height.
        /// </summary>
        /// <value>
        /// The panel height.
        /// </value>
        public virtual int Height
        {
            get { return _panel.Height; }
            set { _panel.Height = value; }
        }

        /// <summary>
        /// Gets or sets the panel minimum width.
        /// </summary>
        /// <value>
        /// The panel width.
        /// </value>
        public virtual int? MinimumWidth
        {
            get { return _minimumWidth; }
            set
            {
                if (value == _minimumWidth)
                    return;

                _minimumWidth = value;
                PanelSizeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the panel minimum height.
        /// </summary>
        /// <value>
        /// The panel height.
        /// </value>
        public virtual int? MinimumHeight
        {
            get { return _minimumHeight; }
            set
            {
                _minimumHeight = value;
                PanelSizeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the panel location.
        /// </summary>
        /// <value>
        /// The panel location.
        /// </value>
        public virtual Point Location
        {
            get { return _panel.Location; }
            set { _panel.Location = value; }
        }

        /// <summary>
        /// Gets or sets the panel left.
        /// </summary>
        /// <value>
        /// The panel left.
        /// </value>
        public virtual int Left
        {
            get { return _panel.Left; }
            set { _panel.Left = value; }
        }

        /// <summary>
        /// Gets or sets the panel top.
        /// </summary>
        /// <value>
        /// The panel top.
        /// </value>
        public virtual int Top
        {
            get { return _panel.Top; }
            set { _panel.Top = value; }
        }

        /// <summary>Occurs when [size changed].</summary>
        public virtual event EventHandler SizeChanged
        {
            add { _sizeChanged += value; }
            remove { _sizeChanged -= value; }
        }

        /// <summary>Handles the SizeChanged event of the panel.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void PanelSizeChanged(object sender, EventArgs e)
        {
            if (_sizeChanged != null)
                _sizeChanged(sender, e);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose() { _panel.Dispose(); }
    }
}
