/*
 * Wraps an Outlook address entry, mapping its user type to the library's enum and returning
 * wrapped contact or Exchange user objects. Each lookup passes a null from Outlook through as
 * null. Dispose disposes the held wrapper and ignores any COMException it throws.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    class BelletorOutlookAddressEntryImpl : BelletorOutlookAddressEntry
    {
        private readonly BelletorOutlook<AddressEntry> _entry;

        internal BelletorOutlookAddressEntryImpl(AddressEntry entry)
        {
            _entry = new BelletorOutlook<AddressEntry>(entry);
        }

        public BelletorOutlookAddressEntryUserType AddressEntryUserType => BelletorOutlookEnumMappers.ConvertAddressEntryUserType(_entry.Object.AddressEntryUserType);

        /// <summary>
        /// Only COM errors raised while disposing are ignored; other exceptions still reach the
        /// caller.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _entry.Dispose();
            }
            catch (COMException)
            {
                // ignored
            }
        }

        public BelletorOutlookContactItem GetContact()
        {
            // A null contact from Outlook is returned as null rather than wrapped.
            var contact = _entry.Object.GetContact();
            return contact != null ? new BelletorOutlookContactItemImpl(contact) : null;
        }

        public BelletorOutlookExchangeUser GetExchangeUser()
        {
            var exchangeUser = _entry.Object.GetExchangeUser();
            return exchangeUser != null ? new BelletorOutlookExchangeUserImpl(exchangeUser) : null;
        }
    }
}
