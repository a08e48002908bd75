/*
 * Describes a disposable wrapped address entry. It exposes the entry's user type and conversions
 * to a contact or an Exchange user.
 */
using System;

namespace OutlookAccess
{
    public interface BelletorOutlookAddressEntry : IDisposable
    {
        BelletorOutlookAddressEntryUserType AddressEntryUserType { get; }
        /// <summary>
        /// This redeclares IDisposable.Dispose with the same signature, so a single implementation
        /// satisfies both.
        /// </summary>
        void Dispose();
        BelletorOutlookContactItem GetContact();
        BelletorOutlookExchangeUser GetExchangeUser();
    }

    public enum BelletorOutlookAddressEntryUserType
    {
        ExchangeAgent = 0,
        ExchangeDistributionList = 1,
        ExchangeOrganization = 2,
        ExchangePublicFolder = 3,
        ExchangeRemoteUser = 4,
        ExchangeUser = 5,
        OutlookContact = 6,
        OutlookDistributionList = 7,
        Ldap = 8,
        Smtp = 9,
        Other = 10,
        /// <summary>
        /// Each alias with the AddressEntry suffix has the same value as its short name, so the two
        /// compare equal and map to the same number from 0 to 10.
        /// </summary>
        ExchangeAgentAddressEntry = ExchangeAgent,
        ExchangeDistributionListAddressEntry = ExchangeDistributionList,
        ExchangeOrganizationAddressEntry = ExchangeOrganization,
        ExchangePublicFolderAddressEntry = ExchangePublicFolder,
        ExchangeRemoteUserAddressEntry = ExchangeRemoteUser,
        ExchangeUserAddressEntry = ExchangeUser,
        OutlookContactAddressEntry = OutlookContact,
        OutlookDistributionListAddressEntry = OutlookDistributionList,
        LdapAddressEntry = Ldap,
        SmtpAddressEntry = Smtp,
        OtherAddressEntry = Other,
    }
}
