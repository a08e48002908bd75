using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Data.Contacts
{
  /// <summary>
  /// Access a contact source gives the client: the phone system users are read-only,
  /// the system extensions may be changed (favourite, default number).
  /// </summary>
  public enum SourceAccessLevel
  {
    /// <summary>
    /// Users and owned extensions are ReadOnly. Only extensions without an owner get Write.
    /// </summary>
    ReadOnly,
    Write
  }

  /// <summary>
  /// The "legacy" contacts: the users and system extensions of the phone system, read from the
  /// server configuration (<see cref="ServerConfigEnums.USERS"/>, <see cref="ServerConfigEnums.Extensions"/>).
  /// </summary>
  public class LegacyContactDatasourceImpl : LegacyContactDatasource
  {
    /// <summary>
    /// The guid is this prefix plus the number. The same number gives the same guid on every
    /// reload, which is how favourites survive a reload.
    /// </summary>
    private const string SourceGuidPrefix = "legacy:";

    private readonly FensatixServer server;
    private readonly object syncRoot = new object();
    private readonly LegacySourceAccount account;
    /// <summary>
    /// Replaced with a new list under the lock, never changed in place.
    /// </summary>
    private List<LegacyContactData> contacts = new List<LegacyContactData>();
    /// <summary>
    /// Remembered so each Reload applies the park notification to the new contacts. Null stops
    /// that.
    /// </summary>
    private User parkNotifyUser;

    public LegacyContactDatasourceImpl(FensatixServer server)
    {
      this.server = server;
      account = new LegacySourceAccount(this);
      Reload();
    }

    public event EventHandler ContactsUpdated;

    /// <summary>Raised when a setting of the legacy contacts (e.g. the user colours) changed.</summary>
    public event Action OnSettingChanged;

    public IEnumerable<LegacyContactData> LegacyContacts
    {
      get { lock (syncRoot) { return contacts.ToList(); } }
    }

    public IEnumerable<ReadonlyContactData> Contacts => LegacyContacts;

    public IEnumerable<ReadonlySourceAccountData> SourceAccounts => new ReadonlySourceAccountData[] { account };

    public IEnumerable<ReadonlySourceAccountData> GetSourceAccounts()
    {
      return SourceAccounts;
    }

    /// <summary>
    /// Reads the users and extensions again from the server configuration, keeping the favourites.
    /// </summary>
    public void MergePersistantData(Configuration configuration)
    {
      // Raises ContactsUpdated from Reload first, then OnSettingChanged.
      Reload();
      OnSettingChanged?.Invoke();
    }

    /// <summary>
    /// The logged-in user is notified of calls parked for him or her.
    /// </summary>
    public void InitializeLoggedInUserParkNotification(User loggedInUser)
    {
      parkNotifyUser = loggedInUser;
      if (loggedInUser == null)
      {
        return;
      }

      // Matching is by number, so every contact with the user's number gets park notification.
      foreach (LegacyContactData contact in LegacyContacts.Where(c => c.ContactUser != null && c.ContactUser.Number == loggedInUser.Number))
      {
        contact.SetNotifyOnPark(true);
      }
    }

    /// <summary>
    /// Rebuilds the contacts from the server configuration and raises <see cref="ContactsUpdated"/>.
    /// </summary>
    public void Reload()
    {
      // Without a server or configuration the contacts become empty, and ContactsUpdated is still
      // raised.
      ServerConfig config = server?.Config;
      var rebuilt = new List<LegacyContactData>();
      if (config != null)
      {
        // The favourites are read from the previous contacts before they are replaced, keyed by
        // guid.
        var favorites = new HashSet<string>(LegacyContacts.Where(c => c.IsFavorite).Select(c => c.ContactId));
        foreach (User user in (config.GetObjects(ServerConfigEnums.USERS) ?? new object[0]).OfType<User>())
        {
          // The user manager's user is preferred. The configuration's user is used when no uid
          // matches.
          rebuilt.Add(new LegacyContactData(account, user, LiveUser(user.Name?.Uid) ?? user, SourceAccessLevel.ReadOnly, favorites));
        }

        foreach (SystemExt ext in (config.GetObjects(ServerConfigEnums.Extensions) ?? new object[0]).OfType<SystemExt>())
        {
          User known = rebuilt.Select(c => c.ContactUser).FirstOrDefault(u => u != null && u.Number == ext.Number);
          if (known != null && (known.Name == null || string.IsNullOrEmpty(known.FullName)))
          {
            // This changes the user object itself, which may be the user manager's user.
            known.Name = NameOf(ext as Extension, known.Name?.Uid);
          }
          // No extension contact is added for a user or for a number a contact already has.
          if (ext is User || known != null || rebuilt.Any(c => c.PrimaryNumber == ext.Number))
          {
            continue;
          }

          // an extension owned by a phone system user is that user's contact
          User owner = string.IsNullOrEmpty((ext as Extension)?.Owner) ? null
            : LiveUser(((Extension)ext).Owner) ?? new User(((Extension)ext).Owner) { Extension = ext.Number, Name = NameOf((Extension)ext, ((Extension)ext).Owner) };
          // An owned extension is read-only under its owner, and an unowned one is writable.
          rebuilt.Add(new LegacyContactData(account, ext, owner, owner == null ? SourceAccessLevel.Write : SourceAccessLevel.ReadOnly, favorites));
        }
      }

      lock (syncRoot)
      {
        // The list is built outside the lock and swapped in with one assignment.
        contacts = rebuilt;
      }
      // This runs after the swap so the notification reaches the new contacts.
      InitializeLoggedInUserParkNotification(parkNotifyUser);

      // Raised outside the lock.
      ContactsUpdated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The user manager's user of the given user name, whose state follows the user's handsets.
    /// </summary>
    private static User LiveUser(string uid)
    {
      // Returns null when the user manager has no users or none matches.
      return UserManager.Instance.Users?.Find(u => u.Name != null && u.Name.Uid == uid);
    }

    /// <summary>
    /// The name of a user as its extension describes it ("First Last").
    /// </summary>
    private static UserName NameOf(Extension extension, string uid)
    {
      // With at most two parts, "First Middle Last" gives "First" and "Middle Last". Split always
      // returns at least one element, so parts[0] exists.
      string[] parts = (extension?.Description ?? string.Empty).Trim().Split(new[] { ' ' }, 2);
      return new UserName(uid, parts[0], null, parts.Length > 1 ? parts[1] : null);
    }

    /// <summary>
    /// Saves the users and system extensions read from the server in the configuration (under the logged-in
    /// user), so the contacts are known before the server answers on the next start.
    /// </summary>
    public void Export(Configuration configuration)
    {
      Export(configuration, server?.Credentials?.User);
    }

    /// <summary>
    /// Saves the users and system extensions read from the server in the configuration under the given user.
    /// </summary>
    public void Export(User user)
    {
      Export(Configuration.Instance, user?.SystemName ?? server?.Credentials?.User);
    }

    private void Export(Configuration configuration, string userName)
    {
      // Nothing is saved without a configuration, the server MAC and a user name.
      if (configuration == null || server?.MAC == null || string.IsNullOrEmpty(userName))
      {
        return;
      }

      List<LegacyContactData> list = LegacyContacts.ToList();
      // Owned extensions have a ContactUser, so they are saved as their owner, not as extensions.
      configuration.SaveSystemData(server.MAC, userName,
        list.Where(c => c.ContactUser != null).Select(c => c.ContactUser).ToList(),
        list.Where(c => c.ContactUser == null).Select(c => c.Extension).ToList());
    }

    /// <summary>
    /// Where a legacy contact comes from.
    /// </summary>
    public sealed class LegacyAccountInformation
    {
      public LegacyAccountInformation(ContactAppearenceHelper.ContactTypeHelper contactType)
      {
        ContactType = contactType;
      }

      /// <summary>The phone system configuration is always available once logged in.</summary>
      public bool IsAvailable => true;

      public ContactAppearenceHelper.ContactTypeHelper ContactType { get; }
    }

    /// <summary>
    /// A phone system user or system extension seen as a contact.
    /// </summary>
    public class LegacyContactData : ReadonlySimpleContactData
    {
      /// <summary>
      /// One shared instance serves every legacy contact.
      /// </summary>
      private static readonly LegacyAccountInformation SystemInformation = new LegacyAccountInformation(ContactAppearenceHelper.ContactTypeHelper.System);

      public LegacyContactData(ReadonlySourceAccountData source, SystemExt ext, User user, SourceAccessLevel accessLevel, ICollection<string> favorites)
        : base(source, BuildParameters(ext, favorites))
      {
        Extension = ext;
        ContactUser = user;
        AccessLevel = accessLevel;
        // The settable value starts as the extension number. SpeedDial and ForwardToWorkNumber
        // follow it.
        PrimaryNumber = ext.Number;
      }

      /// <summary>The id of the contact (the same for every reload of the configuration).</summary>
      public string ContactId => SourceGuid;

      public SystemExt Extension { get; }

      /// <summary>The phone system user, null for a system extension.</summary>
      public User ContactUser { get; }

      public SourceAccessLevel AccessLevel { get; }

      /// <summary>The phone system user, null for a system extension.</summary>
      public User User => ContactUser;

      /// <summary>The contact as a speed dial: its number, name and the number dialled.</summary>
      public SpeedDial SpeedDial => new SpeedDial(PrimaryNumber, Extension.ContactDisplayName, ForwardToWorkNumber);

      public LegacyAccountInformation ParentDatasourceAccountInformation => SystemInformation;

      /// <summary>The number dialled for the contact.</summary>
      public string PrimaryNumber { get; set; }

      /// <summary>The number a call to this contact is forwarded to (its own number).</summary>
      public string ForwardToWorkNumber => PrimaryNumber;

      public new bool IsFavorite
      {
        get { return base.IsFavorite; }
        set { base.IsFavorite = value; }
      }

      public void SetNotifyOnPark(bool notify)
      {
        NotifyOnPark = notify;
      }

      private static ContactParameters BuildParameters(SystemExt ext, ICollection<string> favorites)
      {
        string guid = SourceGuidPrefix + ext.Number;
        var number = new ContactPhoneNumberParameters(PhoneNumberType.Work) { PhoneNumber = ext.Number, OriginalNumber = ext.Number };
        // A contact is a favourite when the extension says so or when its guid was a favourite
        // before the reload.
        var parameters = new ContactParameters
        {
          SourceGuid = guid,
          FirstName = ext.ContactDisplayName,
          IsFavorite = ext.IsFavorite || favorites.Contains(guid),
          Parkable = ext.Parkable,
          CanEdit = false
        };
        parameters.AddPhoneNumber(number);
        // The single work number is always the default.
        parameters.DefaultNumber = number;
        return parameters;
      }
    }

    /// <summary>
    /// The one source account of the legacy contacts: the phone system.
    /// </summary>
    private sealed class LegacySourceAccount : ReadonlySourceAccountData
    {
      private readonly LegacyContactDatasourceImpl owner;

      public LegacySourceAccount(LegacyContactDatasourceImpl owner)
      {
        this.owner = owner;
      }

      public string SourceName => "System";
      /// <summary>
      /// With Id 0, SameAccount compares this account by name and group.
      /// </summary>
      public int Id => 0;
      public IEnumerable<ReadonlyContactData> Contacts => owner.Contacts;
      public ContactGroup Group => ContactGroup.System;
      public bool SharingDecisionMade => true;
      public bool SharedGlobally => true;
      public bool VisibleLocally => true;
      public bool ImagesShared => false;
      public bool IsSourceAccountOptionProvider => false;
      public int PossiblyWrongContactCount => 0;
      public bool UseAsContactSource => true;
      public string DeviceName => string.Empty;
      public string DeviceNameDescription => string.Empty;
      public bool IsAContactSourceFromThisDevice => false;
    }
  }
}
