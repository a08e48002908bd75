namespace Fensatix.Interact.UI
{
    using Fensatix.Interact.Data;
    using Fensatix.Interact.Utility;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides a mechanism to package the summary information about a parked call (such as who
    /// the call is parked <b>for</b> and who the call is parked <b>by</b>).
    /// </summary>
    /// <seealso cref="Fensatix.Interact.UI.ScrollPanelItem" />
    public partial class ParkedCallEntry : ScrollPanelItem
    {
        #region Fields

        /// <summary>
        ///     The search match entries highlighted search results (for the list display).
        /// </summary>
        private List<SearchResultInfo> searchMatchEntries;

        /// <summary> Reference to the contained entry control. </summary>
        private ParkedCallEntryControl parkedCallEntryControl;

        /// <summary> The default (unexpanded) height for an entry item. </summary>
        private const int DEFAULT_ITEM_HEIGHT = 72;

        /// <summary> The fully expanded height for an entry item. </summary>
        private const int EXPANDED_ITEM_HEIGHT = 150;

        /// <summary>
        /// The <see cref="ParkingOrbit"/> represented by this entry.
        /// </summary>
        private ParkingOrbit orbit;

        /// <summary>
        /// The <see cref="RetrieveClick"/> event.
        /// </summary>
        private System.EventHandler retrieveClick;

        /// <summary>
        /// The <b>DoubleClick</b> event.
        /// </summary>
        private System.EventHandler doubleClick;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ParkedCallEntry"/> class.
        /// </summary>
        /// <param name="orbit">The <see cref="ParkingOrbit"/>.</param>
        public ParkedCallEntry(ParkingOrbit orbit)
            : base(0, DEFAULT_ITEM_HEIGHT)   // (width, height): the list gives the entry its width
        {
            this.Orbit = orbit;

            this.Orbit.InfoUpdated += this.OnOrbitChanged;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Fensatix.Interact.Data.ParkingOrbit"/> instance represented by this <see cref="ParkedCallEntry"/> instance.
        /// </summary>
        /// <value>
        /// The <see cref="Fensatix.Interact.Data.ParkingOrbit"/>.
        /// </value>
        internal ParkingOrbit Orbit
        {
            get
            {
                return this.orbit;
            }

            set
            {
                this.orbit = value;
            }
        }

        /// <summary>
        /// Gets the parking orbit identifier.
        /// </summary>
        /// <value>
        /// The parking orbit identifier.
        /// </value>
        /// <remarks>This is strictly a convenience property to reduce the amount of code used where this value is expected to be read.</remarks>
        internal uint OrbitId
        {
            get
            {
                return this.Orbit.ID.ID;
            }
        }

        /// <summary>
        /// Gets the extension for which the represented call is parked.
        /// </summary>
        /// <value>
        /// The parked for extension.
        /// </value>
        /// <summary>
        /// Gets the <see cref="Fensatix.Interact.Data.ParkingOrbit"/> the entry shows.
        /// </summary>
        internal ParkingOrbit ParkingOrbit
        {
            get
            {
                return this.Orbit;
            }
        }

        public string ParkedForExtension
        {
            get
            {
                return this.Orbit.ParkedForExtension;
            }
        }

        #endregion Properties

        /// <summary>
        /// Occurs when retrieve is clicked for the call represented by this entry.
        /// </summary>
        /// <remarks>This is primarily used to raise a corresponding event visible from within the containing list.  Within the item itself, this event is forwarded from within the <see cref="ParkedCallEntryControl"/> Control that it represents.</remarks>
        public event System.EventHandler RetrieveClick
        {
            add
            {
                System.EventHandler originalValue;
                System.EventHandler newValue;

                do
                {
                    originalValue = this.retrieveClick;
                    newValue = (System.EventHandler)System.Delegate.Combine(originalValue, value);
                }
                while (originalValue != System.Threading.Interlocked.CompareExchange(ref this.retrieveClick, newValue, originalValue));
            }

            remove
            {
                System.EventHandler originalValue;
                System.EventHandler newValue;

                do
                {
                    originalValue = this.retrieveClick;
                    newValue = (System.EventHandler)System.Delegate.Remove(originalValue, value);
                }
                while (originalValue != System.Threading.Interlocked.CompareExchange(ref this.retrieveClick, newValue, originalValue));
            }
        }

        /// <summary>
        /// Occurs when the current entry is "double clicked" by the user in the UI.
        /// </summary>
        public event System.EventHandler DoubleClick
        {
            add
            {
                System.EventHandler originalValue;
                System.EventHandler newValue;

                do
                {
                    originalValue = this.doubleClick;
                    newValue = (System.EventHandler)System.Delegate.Combine(originalValue, value);
                }
                while (originalValue != System.Threading.Interlocked.CompareExchange(ref this.doubleClick, newValue, originalValue));
            }

            remove
            {
                System.EventHandler originalValue;
                System.EventHandler newValue;

                do
                {
                    originalValue = this.doubleClick;
                    newValue = (System.EventHandler)System.Delegate.Remove(originalValue, value);
                }
                while (originalValue != System.Threading.Interlocked.CompareExchange(ref this.doubleClick, newValue, originalValue));
            }
        }

        /// <summary>
        /// Refreshes the contained display control when the represented orbit changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnOrbitChanged(object sender, System.EventArgs e)
        {
            var control = this.parkedCallEntryControl;

            if (null == control)
            {
                return;
            }

            control.ShowOrbit(this.Orbit);
        }

        /// <summary>
        /// Highlights the specified matches within the display for this entry.
        /// </summary>
        /// <param name="matches">The matches.</param>
        /// <remarks>
        /// This basically passes the match information to the underling contained display control.
        /// </remarks>
        public void HighlightMatches(IReadOnlyList<SearchResultInfo> matches)
        {
            this.searchMatchEntries = matches.ToList();

            var control = this.parkedCallEntryControl;

            if (null == control)
            {
                return;
            }

            control.HighlightSearchMatches(matches);
        }

        /// <summary>
        ///     Clears any search highlighting that may have been applied to this control.
        /// </summary>
        public void ClearSearchMatches()
        {
            this.searchMatchEntries?.Clear();

            var control = this.parkedCallEntryControl;

            if (null == control)
            {
                return;
            }

            control.ClearSearchMatches();
        }

        /// <summary>
        /// Creates the control that displays this entry and forwards its clicks.
        /// </summary>
        protected override System.Windows.Forms.Control CreateNewControl()
        {
            this.parkedCallEntryControl = new ParkedCallEntryControl(this);
            this.parkedCallEntryControl.RetrieveClick += this.OnControlRetrieveClick;
            this.parkedCallEntryControl.DoubleClick += this.OnControlDoubleClick;

            if (this.searchMatchEntries != null && this.searchMatchEntries.Count > 0)
            {
                this.parkedCallEntryControl.HighlightSearchMatches(this.searchMatchEntries);
            }

            return this.parkedCallEntryControl;
        }

        /// <summary>
        /// Disposes any Control instances used by this instance.
        /// </summary>
        /// <remarks>
        /// Control instances are intended to be disposed when they fall off the UI and are not re-used.
        /// </remarks>
		protected override void DisposeControlInternal()
        {
            this.parkedCallEntryControl.RetrieveClick -= this.OnControlRetrieveClick;
			this.parkedCallEntryControl.DoubleClick -= this.OnControlDoubleClick;

			this.parkedCallEntryControl.Dispose();
			this.parkedCallEntryControl = null;
		}

        /// <summary>
        /// Forwards a retrieve click of the control as this entry's.
        /// </summary>
        private void OnControlRetrieveClick(object sender, System.EventArgs e)
        {
            this.retrieveClick?.Invoke(this, e);
        }

        /// <summary>
        /// Forwards a double click of the control as this entry's.
        /// </summary>
        private void OnControlDoubleClick(object sender, System.EventArgs e)
        {
            this.doubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// Disposes any non-Control instances used by this instance.
        /// </summary>
        protected override void DisposeItemInternal()
        {
            this.Orbit.InfoUpdated -= this.OnOrbitChanged;
            this.Orbit = null;
        }
    }
}
