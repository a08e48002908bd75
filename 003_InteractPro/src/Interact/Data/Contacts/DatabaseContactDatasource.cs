using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
  /// <summary>
  /// The contacts kept in the local contacts database of this device: the personal contacts,
  /// the accounts imported from Outlook and the accounts synchronized with the server.
  /// </summary>
  public interface DatabaseContactDatasource : ContactDatasource, IDisposable
  {
    /// <summary>The user's choice to read the Outlook contacts; null until the user decided.</summary>
    bool? ContactsSourceOutlook { get; set; }
    /// <summary>Whether the local datasource is kept in sync with the server.</summary>
    bool SyncLocalDatasource { get; set; }
    string DeviceId { get; }
    /// <summary>The server's contacts and source accounts changesets the database holds.</summary>
    string ServerChangesetId { get; set; }
    string SourceAccountsChangesetId { get; set; }
    string UserId { get; }

    IEnumerable<SourceAccountData> Accounts { get; }
    IEnumerable<SourceAccountData> LocalAccounts { get; set; }
    IEnumerable<SourceAccountData> RemoteAccounts { get; set; }

    IEnumerable<SourceAccountData> GetSourceAccounts();
    IEnumerable<ContactData> GetContacts();
    IEnumerable<ReadonlyContactData> GetContactDataForDisplay();

    void RemoveAccount(SourceAccountData account);
    void ImportAccounts(string path);
    void SaveSynchronizationAccounts();
    void Save();

    bool supportsContacts();
    bool supportsEdit();
    bool supportsContactPark();
    bool supportsEditContactPark();
    void setAddProhibited(bool value);
    void setNotifyOnAdd(bool value);
    void setEditProhibited(bool value);
    void setNotifyOnEdit(bool value);
    void setHasContactPark(bool value);
    void setEditProhibitedContactPark(bool value);
    void setNotifyOnEditContactPark(bool value);
    void setReadOnly(bool value);
  }
}
