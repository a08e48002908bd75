/*
 * Wraps an Outlook explorer, raises SelectionChange and Close as plain events with
 * EventArgs.Empty, and returns the current selection as a new wrapper or null.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal partial class BelletorOutlookExplorerImpl : BelletorOutlookExplorer, IDisposable
    {
        private readonly BelletorOutlook<Outlook.Explorer> _explorer;

        public event EventHandler SelectionChange;
        public event EventHandler Close;

        /// <summary>
        /// Builds a second wrapper around the same underlying explorer object that the given
        /// wrapper holds.
        /// </summary>
        private BelletorOutlookExplorerImpl(BelletorOutlookExplorerImpl explorer)
            : this(explorer._explorer.Object)
        {
        }

        private void OnClose()
        {
            Close?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectionChange()
        {
            SelectionChange?.Invoke(this, EventArgs.Empty);
        }

        public BelletorOutlookSelection GetSelection()
        {
            // Each call reads the live selection from Outlook, so two calls can return different
            // items.
            var selection = _explorer.Object.Selection;
            return selection != null ? new BelletorOutlookSelectionImpl(selection)
                                       : null;
        }

        /// <summary>
        /// Gives the caller a separate wrapper it can keep and dispose on its own, for example
        /// after the wrapper passed to a NewExplorer handler has been disposed.
        /// </summary>
        public BelletorOutlookExplorer AddReference()
        {
            return new BelletorOutlookExplorerImpl(this);
        }
    }
}
