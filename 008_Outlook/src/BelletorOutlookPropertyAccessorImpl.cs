#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public class BelletorOutlookPropertyAccessorImpl : BelletorOutlookPropertyAccessor, IDisposable
    {
        #region Data

        private readonly BelletorOutlook<PropertyAccessor> _accessor;

        #endregion

        #region Constructor

        internal BelletorOutlookPropertyAccessorImpl(PropertyAccessor accessor)
        {
            _accessor = new BelletorOutlook<PropertyAccessor>(accessor);
        }

        #endregion

        #region Public Interface Method

        public void Dispose()
        {
            try
            {
                _accessor.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the accessor is not valid anymore
                   because the item has been deleted. this happens often on linux
                   platforms and do no real harm for the system.
                */
            }
        }

        public object GetProperties(object schemaNames)
        {
            return _accessor.Object.GetProperties(schemaNames);
        }

        #endregion
    }
}
