/*
 * Editable contact source: it redeclares Contacts and SourceAccounts with editable element types,
 * adds contact deletion and source-account creation, and gets DeleteSourceAccount from the
 * account-deletion interface.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Editable source of contacts
    /// </summary>
    public interface ContactDatasource : ReadonlyContactDatasourceSupportsAccountDeletion, ReadonlyContactDatasource
    {
        string Name { get; }

        void CommitChanges();

        new IEnumerable<ContactData> Contacts { get; }
        new IEnumerable<SourceAccountData> SourceAccounts { get; }
        bool ShouldInitializeLoggedInUserParkNotification { get; set; }

        void DeleteContact(ReadonlyContactData contact);
        SourceAccountData AddSourceAccount(SourceAccountParameters newSource);
    }
}
