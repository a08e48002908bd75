#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public class BelletorOutlookInspectorImpl : BelletorOutlookInspector, IDisposable
    {
        #region Data

        private readonly BelletorOutlook<Inspector> _inspector;

        #endregion

        #region Constructor

        internal BelletorOutlookInspectorImpl(Inspector inspector)
        {
            _inspector = new BelletorOutlook<Inspector>(inspector);
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            try
            {
                _inspector.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the inspector is not valid anymore
                   because the item has been deleted. this happens often on linux
                   platforms and do no real harm for the system.
                 */
            }
        }

        public BelletorOutlookItem GetCurrentItem()
        {
            var item = _inspector.Object.CurrentItem;
            return item != null ? new BelletorOutlookItemImpl(item) : null;
        }

        #endregion
    }
}
