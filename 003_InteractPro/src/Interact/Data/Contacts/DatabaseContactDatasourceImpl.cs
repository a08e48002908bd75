using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
  /// <summary>
  /// The contacts database of this device: the personal contacts and the accounts imported from Outlook or
  /// synchronized with the server, kept in memory and saved in the user's settings folder. What the server
  /// allows (adding, editing, contact park) is set by the factory through the set* methods.
  /// </summary>
  public class DatabaseContactDatasourceImpl : DatabaseContactDatasource
  {
    /// <summary>
    /// The file sits in the settings folder. Save also writes "Contacts.xml.tmp" and may write
    /// "Contacts.xml.unreadable" beside it.
    /// </summary>
    private const string DatabaseFileName = "Contacts.xml";

    private readonly FensatixServer server;
    private readonly RpcContext rpcContext;
    private readonly string databasePath;
    private readonly InteractDB.Logging.LogSink log;
    /// <summary>
    /// Guards the accounts list. Readers copy it under this lock, so callers enumerate a snapshot
    /// while others add or remove accounts.
    /// </summary>
    private readonly object syncRoot = new object();
    /// <summary>
    /// Never null. Load and ReplaceAccounts replace the whole list instead of changing it in place.
    /// </summary>
    private List<SimpleSourceAccountData> accounts = new List<SimpleSourceAccountData>();
    private string deviceId;
    /// <summary>
    /// The prohibited flags start false and the notify flags start true until the factory calls the
    /// set methods.
    /// </summary>
    private bool addProhibited, notifyOnAdd = true, editProhibited, notifyOnEdit = true;
    private bool hasContactPark, editProhibitedContactPark, notifyOnEditContactPark = true, readOnly;
    /// <summary>
    /// Set when a database file existed at startup but could not be read. The next Save first
    /// copies that file aside so it is not lost.
    /// </summary>
    private bool databaseUnreadable;

    public DatabaseContactDatasourceImpl(FensatixServer server, RpcContext rpcContext, string settingsPath, InteractDB.Logging.LogSink log)
    {
      this.server = server;
      this.rpcContext = rpcContext;
      this.log = log;
      // With a null settings path this is just "Contacts.xml", which is resolved against the
      // current directory.
      databasePath = Path.Combine(settingsPath ?? string.Empty, DatabaseFileName);
      // Loading in the constructor means DeviceId is set before any caller can read it.
      Load();
    }

    public string Name => "Database";

    public bool? ContactsSourceOutlook { get; set; }

    public bool SyncLocalDatasource { get; set; }

    /// <summary>The server's contacts and source accounts changesets the database holds.</summary>
    public string ServerChangesetId { get; set; }

    public string SourceAccountsChangesetId { get; set; }

    public bool ShouldInitializeLoggedInUserParkNotification { get; set; }

    /// <summary>Id of this device, made once and kept in the database.</summary>
    public string DeviceId => deviceId;

    public string UserId => Environment.UserName;

    #region Accounts and contacts

    public IEnumerable<SourceAccountData> Accounts
    {
      // The list is a copy, but the account objects in it are shared with the database.
      get { lock (syncRoot) { return accounts.Cast<SourceAccountData>().ToList(); } }
    }

    /// <summary>The accounts of this device (personal and local contacts).</summary>
    public IEnumerable<SourceAccountData> LocalAccounts
    {
      // Split by Group. The setter replaces only this part and keeps the other accounts.
      get { return Accounts.Where(IsLocal).ToList(); }
      set { ReplaceAccounts(IsLocal, value); }
    }

    /// <summary>The accounts synchronized with the server or imported from other sources.</summary>
    public IEnumerable<SourceAccountData> RemoteAccounts
    {
      get { return Accounts.Where(account => !IsLocal(account)).ToList(); }
      set { ReplaceAccounts(account => !IsLocal(account), value); }
    }

    public IEnumerable<SourceAccountData> SourceAccounts => Accounts;

    IEnumerable<ReadonlySourceAccountData> ReadonlyContactDatasource.SourceAccounts => Accounts;

    public IEnumerable<ContactData> Contacts => GetContacts();

    IEnumerable<ReadonlyContactData> ReadonlyContactDatasource.Contacts => GetContacts();

    public IEnumerable<SourceAccountData> GetSourceAccounts()
    {
      return Accounts;
    }

    public IEnumerable<ContactData> GetContacts()
    {
      // Each account's contacts are read outside the lock.
      return Accounts.SelectMany(account => account.Contacts).ToList();
    }

    /// <summary>The contacts of the accounts shown on this device.</summary>
    public IEnumerable<ReadonlyContactData> GetContactDataForDisplay()
    {
      // Personal and local accounts are shown even when they are not VisibleLocally.
      return Accounts.Where(account => account.VisibleLocally || IsLocal(account))
        .SelectMany(account => account.Contacts)
        .Cast<ReadonlyContactData>()
        .ToList();
    }

    public SourceAccountData AddSourceAccount(SourceAccountParameters newSource)
    {
      // The add is refused only when readOnly and addProhibited are both set. Callers get null and
      // must handle it.
      if (readOnly && addProhibited)
      {
        log?.Info("Adding source account " + newSource.SourceName + " refused: the contacts database is read-only");
        return null;
      }

      var account = new SimpleSourceAccountData(newSource);
      lock (syncRoot)
      {
        // There is no duplicate check, so adding the same source twice gives two accounts. Nothing
        // is saved here.
        accounts.Add(account);
      }
      return account;
    }

    public void DeleteSourceAccount(ReadonlySourceAccountData source)
    {
      lock (syncRoot)
      {
        // Removes every account that matches, which may be more than one.
        accounts.RemoveAll(account => SameAccount(account, source));
      }
    }

    public void RemoveAccount(SourceAccountData account)
    {
      DeleteSourceAccount(account);
      // Unlike DeleteSourceAccount, this also writes the file.
      Save();
    }

    public void DeleteContact(ReadonlyContactData contact)
    {
      if (readOnly && editProhibited)
      {
        log?.Info("Deleting a contact refused: the contacts database is read-only");
        return;
      }

      // Matching is by SourceGuid, so every account holding a contact with that guid loses it.
      // Nothing is saved here.
      foreach (SourceAccountData account in Accounts.Where(account => account.Contacts.Any(c => c.SourceGuid == contact.SourceGuid)))
      {
        account.RemoveContact(contact);
      }
    }

    /// <summary>
    /// Merges the accounts of another contacts database file (e.g. of a previous installation) into this one.
    /// </summary>
    public void ImportAccounts(string path)
    {
      List<SimpleSourceAccountData> imported = ReadDatabase(path);
      // A missing or unreadable file merges nothing and writes nothing.
      if (imported == null)
      {
        return;
      }

      new ContactDatasourceSynchronizer().Sync(this, new ImportedDatasource(imported));
      Save();
    }

    private static bool IsLocal(ReadonlySourceAccountData account)
    {
      // Only the Personal and Local groups are local. Every other group counts as remote.
      return account.Group == ContactGroup.Personal || account.Group == ContactGroup.Local;
    }

    private static bool SameAccount(ReadonlySourceAccountData first, ReadonlySourceAccountData second)
    {
      // Id 0 means the account has no server id. Ids 5 and 5 match whatever their names. Ids 0 and
      // 5 fall back to comparing name and group.
      if (first.Id != 0 && second.Id != 0)
      {
        return first.Id == second.Id;
      }
      return first.SourceName == second.SourceName && first.Group == second.Group;
    }

    private void ReplaceAccounts(Func<ReadonlySourceAccountData, bool> part, IEnumerable<SourceAccountData> replacement)
    {
      // A null replacement clears that part. Accounts of another type are copied with their
      // contacts, while SimpleSourceAccountData instances are kept as they are.
      List<SimpleSourceAccountData> added = (replacement ?? Enumerable.Empty<SourceAccountData>())
        .Select(account => account as SimpleSourceAccountData ?? CopyAccount(account))
        .ToList();
      lock (syncRoot)
      {
        // The kept accounts stay first in their old order, and the replacement accounts follow.
        accounts = accounts.Where(account => !part(account)).Concat(added).ToList();
      }
    }

    private static SimpleSourceAccountData CopyAccount(SourceAccountData account)
    {
      var copy = new SimpleSourceAccountData(new SourceAccountParameters(account));
      foreach (ContactData contact in account.Contacts)
      {
        copy.AddContact(new ContactParameters(contact));
      }
      return copy;
    }

    #endregion

    #region What the server allows

    /// <summary>
    /// Each supports method inverts its prohibited flag. Contact park stays off until
    /// setHasContactPark(true) is called.
    /// </summary>
    public bool supportsContacts() => !addProhibited;
    public bool supportsEdit() => !editProhibited;
    public bool supportsContactPark() => hasContactPark;
    public bool supportsEditContactPark() => !editProhibitedContactPark;
    public void setAddProhibited(bool value) => addProhibited = value;
    public void setNotifyOnAdd(bool value) => notifyOnAdd = value;
    public void setEditProhibited(bool value) => editProhibited = value;
    public void setNotifyOnEdit(bool value) => notifyOnEdit = value;
    public void setHasContactPark(bool value) => hasContactPark = value;
    public void setEditProhibitedContactPark(bool value) => editProhibitedContactPark = value;
    public void setNotifyOnEditContactPark(bool value) => notifyOnEditContactPark = value;
    public void setReadOnly(bool value) => readOnly = value;

    #endregion

    #region Database file

    public void CommitChanges()
    {
      Save();
    }

    public void SaveSynchronizationAccounts()
    {
      Save();
    }

    /// <summary>Writes the accounts and their contacts to the database file.</summary>
    public void Save()
    {
      // If the copy fails, Save writes nothing so the unreadable file is not overwritten. The copy
      // is tried again on the next Save.
      if (databaseUnreadable)
      {
        // the file that could not be read at startup is kept beside the new one
        try
        {
          File.Copy(databasePath, databasePath + ".unreadable", true);
          databaseUnreadable = false;
        }
        catch (Exception ex)
        {
          log?.Error("Unable to keep the unreadable contacts database " + databasePath, ex);
          return;
        }
      }

      var file = new DatabaseFile
      {
        DeviceId = deviceId,
        ContactsSourceOutlook = ContactsSourceOutlook,
        SyncLocalDatasource = SyncLocalDatasource,
        ServerChangesetId = ServerChangesetId,
        SourceAccountsChangesetId = SourceAccountsChangesetId,
        Accounts = Accounts.Select(StoredAccount.From).ToList()
      };

      try
      {
        // GetFullPath is needed because a bare file name has an empty directory name, and
        // CreateDirectory throws on an empty path.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databasePath)));
        // Serializing to a temporary file first leaves the old database intact if writing fails.
        string temporary = databasePath + ".tmp";
        using (var stream = File.Create(temporary))
        {
          new XmlSerializer(typeof(DatabaseFile)).Serialize(stream, file);
        }
        // File.Move throws when the target exists, so the old file is deleted first.
        if (File.Exists(databasePath))
        {
          File.Delete(databasePath);
        }
        File.Move(temporary, databasePath);
      }
      catch (Exception ex)
      {
        // Failures are only logged, so callers cannot tell that the save failed.
        log?.Error("Unable to save the contacts database " + databasePath, ex);
      }
    }

    private void Load()
    {
      DatabaseFile file = ReadFile(databasePath);
      // A new id is made when the file is missing, unreadable or has an empty id. The "N" format
      // gives 32 hex digits with no hyphens.
      deviceId = file?.DeviceId;
      if (string.IsNullOrEmpty(deviceId))
      {
        deviceId = Guid.NewGuid().ToString("N");
      }

      if (file == null)
      {
        // A missing file means a first start, and an existing but unread file means it is
        // unreadable. In both cases the changeset ids stay null.
        databaseUnreadable = File.Exists(databasePath);
        SyncLocalDatasource = true;
        return;
      }

      ContactsSourceOutlook = file.ContactsSourceOutlook;
      SyncLocalDatasource = file.SyncLocalDatasource;
      ServerChangesetId = file.ServerChangesetId;
      SourceAccountsChangesetId = file.SourceAccountsChangesetId;
      // A file without an Accounts element loads as an empty database.
      accounts = (file.Accounts ?? new List<StoredAccount>()).Select(stored => stored.ToAccount()).ToList();
      log?.Info(string.Format("Contacts database loaded: {0} accounts, {1} contacts", accounts.Count, accounts.Sum(a => a.Contacts.Count())));
    }

    private List<SimpleSourceAccountData> ReadDatabase(string path)
    {
      DatabaseFile file = ReadFile(path);
      // Null when the file is missing, unreadable or has no Accounts element.
      return file?.Accounts?.Select(stored => stored.ToAccount()).ToList();
    }

    private DatabaseFile ReadFile(string path)
    {
      // A missing file is not logged as an error.
      if (!File.Exists(path))
      {
        return null;
      }

      try
      {
        using (var stream = File.OpenRead(path))
        {
          return (DatabaseFile)new XmlSerializer(typeof(DatabaseFile)).Deserialize(stream);
        }
      }
      catch (Exception ex)
      {
        log?.Error("Unable to read the contacts database " + path, ex);
        return null;
      }
    }

    public void Dispose()
    {
      // Disposing writes the database.
      Save();
    }

    /// <summary>The accounts of an imported database, merged through the synchronizer.</summary>
    private sealed class ImportedDatasource : ReadonlyContactDatasource
    {
      private readonly List<SimpleSourceAccountData> accounts;

      public ImportedDatasource(List<SimpleSourceAccountData> accounts)
      {
        this.accounts = accounts;
      }

      public IEnumerable<ReadonlyContactData> Contacts => accounts.SelectMany(account => account.Contacts);

      public IEnumerable<ReadonlySourceAccountData> SourceAccounts => accounts;
    }

    // the stored form of the database: plain values only
    [XmlRoot("ContactsDatabase")]
    public class DatabaseFile
    {
      /// <summary>
      /// XmlSerializer writes the public fields under their names, so renaming a field changes the
      /// file format and older files lose that value.
      /// </summary>
      public string DeviceId;
      public bool? ContactsSourceOutlook;
      public bool SyncLocalDatasource;
      public string ServerChangesetId;
      public string SourceAccountsChangesetId;
      public List<StoredAccount> Accounts;
    }

    public class StoredAccount
    {
      public string SourceName;
      public int Id;
      public ContactGroup Group;
      public bool SharingDecisionMade, SharedGlobally, VisibleLocally, ImagesShared;
      public string DeviceName, DeviceNameDescription;
      public List<StoredContact> Contacts;

      internal static StoredAccount From(SourceAccountData account)
      {
        return new StoredAccount
        {
          SourceName = account.SourceName, Id = account.Id, Group = account.Group,
          SharingDecisionMade = account.SharingDecisionMade, SharedGlobally = account.SharedGlobally,
          VisibleLocally = account.VisibleLocally, ImagesShared = account.ImagesShared,
          DeviceName = account.DeviceName, DeviceNameDescription = account.DeviceNameDescription,
          Contacts = account.Contacts.Select(StoredContact.From).ToList()
        };
      }

      internal SimpleSourceAccountData ToAccount()
      {
        var parameters = new SourceAccountParameters(Group)
        {
          ServerAccountId = Id, SourceName = SourceName, SharingDecisionMade = SharingDecisionMade,
          SharedGlobally = SharedGlobally, VisibleLocally = VisibleLocally, ImagesShared = ImagesShared,
          DeviceName = DeviceName, DeviceNameDescription = DeviceNameDescription
        };
        var account = new SimpleSourceAccountData(parameters);
        // A stored account without contacts loads with none.
        foreach (StoredContact contact in Contacts ?? new List<StoredContact>())
        {
          account.AddContact(contact.ToParameters());
        }
        return account;
      }
    }

    public class StoredContact
    {
      public string ServerUid, ChangesetId, SourceGuid, OriginalSourceGuid;
      public string FirstName, MiddleName, LastName, Prefix, Suffix, Nickname, Organization;
      public bool IsFavorite, VoiceMailEnabled, CanEdit, CanSetImage, Parkable, NotifyOnPark;
      /// <summary>
      /// -1 means no default number. FindIndex also gives -1 when no number matches the default.
      /// </summary>
      public int DefaultNumberIndex = -1;
      public List<StoredPhoneNumber> PhoneNumbers;

      internal static StoredContact From(ContactData contact)
      {
        // Copied once so the default's index matches the stored order of the numbers.
        List<ReadonlyContactPhoneNumberData> numbers = contact.PhoneNumbers.ToList();
        return new StoredContact
        {
          ServerUid = contact.ServerUid, ChangesetId = contact.ChangesetId, SourceGuid = contact.SourceGuid,
          OriginalSourceGuid = contact.OriginalSourceGuid, FirstName = contact.FirstName, MiddleName = contact.MiddleName,
          LastName = contact.LastName, Prefix = contact.Prefix, Suffix = contact.Suffix, Nickname = contact.Nickname,
          Organization = contact.Organization, IsFavorite = contact.IsFavorite, VoiceMailEnabled = contact.VoiceMailEnabled,
          CanEdit = contact.CanEdit, CanSetImage = contact.CanSetImage, Parkable = contact.Parkable, NotifyOnPark = contact.NotifyOnPark,
          DefaultNumberIndex = numbers.FindIndex(number => ContactPhoneNumberUtils.SameNumber(number, contact.DefaultNumber)),
          PhoneNumbers = numbers.Select(number => new StoredPhoneNumber
          {
            Type = number.Type, Label = number.Label, PhoneNumber = number.PhoneNumber,
            OriginalNumber = number.OriginalNumber, SpeedDialDestination = number.SpeedDialDestination
          }).ToList()
        };
      }

      internal ContactParameters ToParameters()
      {
        var parameters = new ContactParameters
        {
          ServerUid = ServerUid, ChangesetId = ChangesetId, SourceGuid = SourceGuid, OriginalSourceGuid = OriginalSourceGuid,
          FirstName = FirstName, MiddleName = MiddleName, LastName = LastName, Prefix = Prefix, Suffix = Suffix,
          Nickname = Nickname, Organization = Organization, IsFavorite = IsFavorite, VoiceMailEnabled = VoiceMailEnabled,
          CanEdit = CanEdit, CanSetImage = CanSetImage, Parkable = Parkable, NotifyOnPark = NotifyOnPark
        };
        // A stored contact without numbers gets none. An index past the end sets no default.
        List<StoredPhoneNumber> numbers = PhoneNumbers ?? new List<StoredPhoneNumber>();
        for (int i = 0; i < numbers.Count; i++)
        {
          var number = new ContactPhoneNumberParameters(numbers[i].Type)
          {
            Label = numbers[i].Label, PhoneNumber = numbers[i].PhoneNumber,
            OriginalNumber = numbers[i].OriginalNumber, SpeedDialDestination = numbers[i].SpeedDialDestination
          };
          parameters.AddPhoneNumber(number);
          // With DefaultNumberIndex 1 and three numbers, the second number becomes the default.
          if (i == DefaultNumberIndex)
          {
            parameters.DefaultNumber = number;
          }
        }
        return parameters;
      }
    }

    public class StoredPhoneNumber
    {
      public PhoneNumberType Type;
      public string Label, PhoneNumber, OriginalNumber, SpeedDialDestination;
    }

    #endregion
  }
}
