/*
 * Wraps an Outlook AddressEntry, maps its user type to the library's enum, and resolves the entry
 * to a contact or an Exchange user. Each resolved object comes back as a new wrapper the caller
 * holds, or as null when Outlook returns null.
 */
using System;
using System.Runtime.InteropServices;
using OaOutlookAddressEntry = Microsoft.Office.Interop.Outlook.AddressEntry;

namespace OutlookAccess
{
    internal class BelletorOutlookAddressEntryImpl : BelletorOutlookAddressEntry, IDisposable
    {
        private readonly BelletorOutlook<OaOutlookAddressEntry> _entry;

        internal BelletorOutlookAddressEntryImpl(OaOutlookAddressEntry entry)
        {
            _entry = new BelletorOutlook<OaOutlookAddressEntry>(entry);
        }

        public BelletorOutlookAddressEntryUserType AddressEntryUserType
        {
            get
            {
                // Mapped through BelletorOutlookEnumMappers, so callers see the library's enum
                // rather than the interop one.
                return BelletorOutlookEnumMappers.ConvertAddressEntryUserType(_entry.Object.AddressEntryUserType);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // Only COMException is swallowed here; other exceptions from the wrapper's Dispose
                // reach the caller.
                _entry.Dispose();
            }
            catch (COMException)
            {
            }
        }

        #endregion

        public BelletorOutlookContactItem GetContact()
        {
            var contact = _entry.Object.GetContact();
            if (contact != null)
            {
                return new BelletorOutlookContactItemImpl(contact);
            }
            return null;
        }

        /// <summary>
        /// Follows the same null-or-new-wrapper rule as GetContact, for the Exchange user behind
        /// the entry.
        /// </summary>
        public BelletorOutlookExchangeUser GetExchangeUser()
        {
            var user = _entry.Object.GetExchangeUser();
            if (user != null)
            {
                return new BelletorOutlookExchangeUserImpl(user);
            }
            return null;
        }
    }
}
