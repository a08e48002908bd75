#region Using Directives

using System;

#endregion

namespace OutlookAccess
{
    public partial class BelletorOutlookItemsImpl
    {
        #region Constructor

        internal BelletorOutlookItemsImpl(Microsoft.Office.Interop.Outlook.Items items)
        {
            _items = new BelletorOutlook<Microsoft.Office.Interop.Outlook.Items>(items);
            items.ItemAdd += OnItemAdd;
            items.ItemChange += OnItemChange;
            items.ItemRemove += OnItemRemove;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            try
            {
                if (!_items.Disposed)
                {
                    _items.Object.ItemAdd -= OnItemAdd;
                    _items.Object.ItemChange -= OnItemChange;
                    _items.Object.ItemRemove -= OnItemRemove;
                }
                _items.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the items collection is not valid anymore
                   because the folder has been deleted meanwhile.
                 */
            }
        }

        #endregion
    }
}
