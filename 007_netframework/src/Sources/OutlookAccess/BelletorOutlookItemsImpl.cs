using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookItems to wrap the Microsoft.Office.Interop.Outlook.Items interface
    /// </summary>
    public partial class BelletorOutlookItemsImpl : BelletorOutlookItems, IDisposable, IEnumerable<BelletorOutlookItem>
    {
        #region Fields

        /// <summary>
        /// The Outlook Items Object
        /// </summary>
        private readonly BelletorOutlook<Items> _items;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the amount of items available
        /// </summary>
        public int Count => _items.Object.Count;

        /// <summary>
        /// Setter
        /// </summary>
        public bool IncludeRecurrences
        {
            set
            {
                _items.Object.IncludeRecurrences = value;
            }
        }
        #endregion Properties

        #region Events

        /// <summary>
        /// Indicates that something happened on one of the items
        /// </summary>
        public event EventHandler<BelletorOutlookItem> ItemChange;

        /// <summary>
        /// Indicates that a new item has been added
        /// </summary>
        public event EventHandler<BelletorOutlookItem> ItemAdd;

        /// <summary>
        /// Indicates that an item was removed
        /// </summary>
        public event EventHandler ItemRemove;

        #endregion

        #region Item Event Handlers

        /// <summary>
        /// Informs about a new item
        /// </summary>
        /// <param name="item">may not be null</param>
        private void OnItemAdd(object item)
        {
            using (var belletorItem = new BelletorOutlookItemImpl(item))
            {
                ItemAdd?.Invoke(this, belletorItem);
            }
        }

        /// <summary>
        /// Informs about a change on an item
        /// </summary>
        /// <param name="item">may not be null</param>
        private void OnItemChange(object item)
        {
            using (var belletorItem = new BelletorOutlookItemImpl(item))
            {
                ItemChange?.Invoke(this, belletorItem);
            }
        }

        /// <summary>
        /// Informs about removing an item
        /// </summary>
        private void OnItemRemove()
        {
            ItemRemove?.Invoke(this, EventArgs.Empty);
        }

        #endregion Item Event Handlers

        #region Iterator

        /// <summary>
        /// returns the an belletor wrapped item
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// returns the an belletor wrapped item
        /// </summary>
        public IEnumerator<BelletorOutlookItem> GetEnumerator()
        {
            // this method is implemented as an iterator using yield return to be a lazy evaluated enumerator.
            // This way, only the first item needs to be filtered.
            // A normal return with a cached result, would filter all items, no matter whether they are used or not.
            object tmp = _items.Object.GetFirst();

            if (tmp == null)
            {
                yield break;
            }

            object next;

            do
            {
                using (var belletorItem = new BelletorOutlookItemImpl(tmp))
                {
                    yield return belletorItem;
                }

                next = _items.Object.GetNext();
                tmp = (next);
            } while (next != null);
        }

        #endregion Iterator

        #region Accessor

        /// <summary>
        /// Returns an belletor wrapped item
        /// </summary>
        public BelletorOutlookItem this[int index]
        {
            get
            {
                // returns a COM object, which could be of any type
                // so let's wrap it up into an belletor item
                object tmp = _items.Object[index];

                return tmp == null ? null : new BelletorOutlookItemImpl(tmp);
            }
        }

        /// <summary>
        /// returns an belletor wrapped item, who's properties are according to the filter string
        /// </summary>
        public BelletorOutlookItems Restrict(String filter)
        {
            Items restrictedItems = _items.Object.Restrict(filter);

            return restrictedItems == null ? null : new BelletorOutlookItemsImpl(restrictedItems);
        }

        /// <summary>
        /// sorts the items according to the passed parameter
        /// </summary>
        public void Sort(String property, Object descending)
        {
            _items.Object.Sort(property, descending);
        }

        #endregion Accessor

    }
}
