using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookUserProperties to wrap the
    /// Microsoft.Office.Interop.Outlook.UserProperties interface
    /// </summary>
    public class BelletorOutlookUserPropertiesImpl : BelletorOutlookUserProperties, IDisposable
    {
        #region Fields

        /// <summary>
        /// The Outlook UserProperties object
        /// </summary>
        private readonly BelletorOutlook<UserProperties> _userProperties;

        #endregion Fields

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook UserProperties Object
        /// </summary>
        internal BelletorOutlookUserPropertiesImpl(UserProperties userProperties)
        {
            _userProperties = new BelletorOutlook<UserProperties>(userProperties);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                _userProperties.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }
        #endregion Construction / Destruction

        #region Manipulation

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookUserProperty Find(string propertyName)
        {
            UserProperty property = _userProperties.Object.Find(propertyName);

            return property == null ? null : new BelletorOutlookUserPropertyImpl(property);
        }

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookUserProperty Add(string name, BelletorOutlookUserPropertyType type)
        {
            UserProperty property = _userProperties.Object.Add(name, BelletorOutlookEnumMappers.ConvertUserPropertyType(type));

            return property == null ? null : new BelletorOutlookUserPropertyImpl(property);
        }
        #endregion Manipulation
    }
}
