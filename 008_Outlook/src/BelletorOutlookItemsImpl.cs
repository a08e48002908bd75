/*
 * Exposes an Outlook Items collection as an enumerable of item wrappers and forwards count,
 * filtering, sorting and the recurrence switch to it. Added and changed items are raised to
 * subscribers as short-lived wrappers that are disposed once the handlers return. Removal carries
 * no item. Enumeration walks the collection with GetFirst and GetNext.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace OutlookAccess
{
    public partial class BelletorOutlookItemsImpl : BelletorOutlookItems, IDisposable
    {
        #region Data

        private readonly BelletorOutlook<Microsoft.Office.Interop.Outlook.Items> _items;

        #endregion

        #region Properties

        public int Count
        {
            get { return _items.Object.Count; }
        }

        public bool IncludeRecurrences
        {
            // Write-only: the value goes straight to Outlook and cannot be read back through this
            // wrapper.
            set { _items.Object.IncludeRecurrences = value; }
        }

        #endregion

        #region Events

        public event EventHandler<BelletorOutlookItem> ItemChange;

        public event EventHandler<BelletorOutlookItem> ItemAdd;

        /// <summary>
        /// Carries only EventArgs.Empty, since OnItemRemove receives no item to pass along.
        /// </summary>
        public event EventHandler ItemRemove;

        #endregion

        #region Methods

        /// <summary>
        /// The wrapper lives only for the duration of the Invoke, so subscribers must copy what
        /// they need before returning.
        /// </summary>
        private void OnItemAdd(object item)
        {
            using (BelletorOutlookItemImpl belletorItem = new BelletorOutlookItemImpl(item))
                ItemAdd?.Invoke(this, belletorItem);
        }

        private void OnItemChange(object item)
        {
            using (BelletorOutlookItemImpl belletorItem = new BelletorOutlookItemImpl(item))
                ItemChange?.Invoke(this, belletorItem);
        }

        private void OnItemRemove()
        {
            ItemRemove?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Internal Interface Methods

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<BelletorOutlookItem> GetEnumerator()
        {
            // An empty collection returns null here and ends the sequence without yielding
            // anything.
            object item = _items.Object.GetFirst();
            if (item == null)
                yield break;

            do
            {
                // Because of the using around yield return, each wrapper is disposed when the
                // caller asks for the next item or stops enumerating, so items kept from earlier
                // iterations are already disposed.
                using (BelletorOutlookItemImpl belletorItem = new BelletorOutlookItemImpl(item))
                    yield return belletorItem;
            } while ((item = _items.Object.GetNext()) != null);
        }

        public BelletorOutlookItem this[int index]
        {
            get
            {
                // Outlook collections are 1-based, so index 1 is the first item.
                object item = _items.Object[index];
                return item != null ? new BelletorOutlookItemImpl(item) : null;
            }
        }

        public BelletorOutlookItems Restrict(string filter)
        {
            Microsoft.Office.Interop.Outlook.Items items =
                _items.Object.Restrict(filter);
            // Returns a new wrapper over the filtered subset, leaving this collection untouched.
            return (items != null) ? new BelletorOutlookItemsImpl(items) : null;
        }

        public void Sort(string property, object descending)
        {
            _items.Object.Sort(property, descending);
        }

        #endregion
    }
}
