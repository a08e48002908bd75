using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookPropertyAccessor to wrap the
    /// Microsoft.Office.Interop.Outlook.PropertyAccessor interface
    /// </summary>
    public class BelletorOutlookPropertyAccessorImpl : BelletorOutlookPropertyAccessor, IDisposable
    {
        /// <summary>
        /// The Outlook PropertyAccessor object
        /// </summary>
        private readonly BelletorOutlook<PropertyAccessor> _accessor;

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook PropertyAccessor Object
        /// </summary>
        internal BelletorOutlookPropertyAccessorImpl(PropertyAccessor accessor)
        {
            _accessor = new BelletorOutlook<PropertyAccessor>(accessor);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                _accessor.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }
        #endregion Construction / Destruction

        #region Operations

        public object GetProperties(object schemaNames)
        {
            return _accessor.Object.GetProperties(schemaNames);
        }
        #endregion Operations
    }
}
