using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookSelection to wrap the Microsoft.Office.Interop.Outlook.Selection interface
    /// </summary>
    public class BelletorOutlookSelectionImpl : BelletorOutlookSelection, IDisposable
    {
        /// <summary>
        /// The Outlook Selection object
        /// </summary>
        private readonly BelletorOutlook<Selection> _selection;

        #region Properties

        public int Count => _selection.Object.Count;

        #endregion Properties

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook Selection Object
        /// </summary>
        internal BelletorOutlookSelectionImpl(Selection selection)
        {
            _selection = new BelletorOutlook<Selection>(selection);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                _selection.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }

        #endregion Construction / Destruction

        #region Indexing

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookItem this[int index]
        {
            get
            {
                object item = _selection.Object[index];

                return item == null ? null : new BelletorOutlookItemImpl(item);
            }
        }

        #endregion Indexing
    }
}
