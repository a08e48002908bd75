using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookUserProperty to wrap the
    /// Microsoft.Office.Interop.Outlook.UserProperty interface
    /// </summary>
    public class BelletorOutlookUserPropertyImpl : BelletorOutlookUserProperty, IDisposable
    {
        #region Fields

        /// <summary>
        /// The Outlook UserProperty object
        /// </summary>
        private readonly BelletorOutlook<UserProperty> _userProperty;

        #endregion Fields

        #region Properties

        public string ValueAsString
        {
            get
            {
                return _userProperty.Object.Value as string ?? string.Empty;
            }
            set
            {
                _userProperty.Object.Value = value;
            }
        }
        #endregion Properties

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook UserProperty Object
        /// </summary>
        internal BelletorOutlookUserPropertyImpl(UserProperty userProperty)
        {
            _userProperty = new BelletorOutlook<UserProperty>(userProperty);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                _userProperty.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }
        #endregion Construction / Destruction
    }
}
