using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// The names the contacts manager and the contact import/export use for the fields of the
    /// contacts, accounts and datasources.
    /// </summary>
    public static class ContactsDataExtensions
    {
        extension(ReadonlySourceAccountData account)
        {
            /// <summary>The account's identity among the accounts of a datasource: its source name.</summary>
            public string AccountID => account.SourceName;

            public string ContactAccountID => account.SourceName;

            public int AccountId => account.Id;

            public int Interact_SourceAccountId => account.Id;

            public int AccountType => (int)account.Group;

            public string Name => account.SourceName;

            public ContactGroup ContactGroup => account.Group;

            /// <summary>An account whose contacts cannot be changed from here: one sourced on another device.</summary>
            public bool ReadOnlyData => !account.IsAContactSourceFromThisDevice;

            /// <summary>An account neither shown on this device nor shared: it is out of use.</summary>
            public bool IsDeleted => !account.VisibleLocally && !account.SharedGlobally;

            public bool IsAutoSyncSource => account.UseAsContactSource;

            public string OriginUrl => account.SourceName;

            /// <summary>The import of the account went without contacts in doubt.</summary>
            public bool DbImportStatus => account.PossiblyWrongContactCount == 0;

            public int ContactCount => account.Contacts.Count();

            /// <summary>The account's contacts are shown on this device.</summary>
            public bool IsEnabled => account.VisibleLocally;
        }

        extension(ReadonlyContactData contact)
        {
            public ReadonlySourceAccountData SourceAccount => contact.Source;

            /// <summary>The legacy contacts carry their own level (users are read-only); every other contact is written through its datasource.</summary>
            public SourceAccessLevel AccessLevel =>
                (contact as LegacyContactDatasourceImpl.LegacyContactData)?.AccessLevel
                ?? SourceAccessLevel.Write;

            public string MangoId => contact.SourceGuid;

            public string DisplayName => contact.FullName;

            public string AccountID => contact.Source?.SourceName;

            /// <summary>The contact's id in the account it was copied from.</summary>
            public string ContactID => contact.OriginalSourceGuid ?? contact.SourceGuid;

            public string Uid => contact.ServerUid;

            public bool IsUserPerson => contact.Group == ContactGroup.User;

            public User UserPerson => new User(contact);
        }

        /// <summary>The columns of an exported contact.</summary>
        extension(ContactData contact)
        {
            public string EmailAddress => contact.PhoneNumbers.FirstOrDefault(n => n.Type == PhoneNumberType.SipAddress)?.PhoneNumber;

            public string Title => contact.Prefix;

            public string Company => contact.Organization;

            public string Department => contact.Source?.DeviceNameDescription;

            public bool Favorite => contact.IsFavorite;

        }

        extension(ReadonlyContactPhoneNumberData number)
        {
            public string Digits => new string((number.PhoneNumber ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        extension(User user)
        {
            public string ServerUserId => user.SystemName;
        }

        extension(ServerContactDatasource datasource)
        {
            /// <summary>The account new contacts of this client go to.</summary>
            public SourceAccountData DefaultAccount => datasource.FensatixBasedSourceAccount;

            /// <summary>The server's own account (its users and extensions), which the legacy contacts already show.</summary>
            public SourceAccountData Account => datasource.SourceAccounts.FirstOrDefault(a => a.Group == ContactGroup.System);

            public IEnumerable<SourceAccountData> RemoteAccounts => datasource.SourceAccounts.Where(a => !a.IsAContactSourceFromThisDevice).ToList();

            public IEnumerable<SourceAccountData> LocalAccounts => datasource.SourceAccounts.Where(a => a.IsAContactSourceFromThisDevice).ToList();
        }

        extension(DatabaseContactDatasource datasource)
        {
            public IEnumerable<SourceAccountData> AccessProviders => datasource.SourceAccounts;
        }

        extension(OutlookContactDatasource datasource)
        {
            public IEnumerable<OutlookSourceAccountData> AccessProviders => datasource.OutlookSourceAccounts;

            public IEnumerable<OutlookSourceAccountData> Accounts => datasource.OutlookSourceAccounts;

            public bool IsAvailable => datasource.Ready && !datasource.OutlookAccessError;

            public bool Inactive => !datasource.Ready;
        }

        extension(ContactParameters parameters)
        {
            public static ContactParameters CreateNew() => new ContactParameters();

            public string Title { get => parameters.Prefix; set => parameters.Prefix = value; }

            public string JobTitle { get => parameters.Prefix; set => parameters.Prefix = value; }

            public string Company { get => parameters.Organization; set => parameters.Organization = value; }

            public ContactPhoneNumberParameters DefaultPhoneNumber { get => parameters.DefaultNumber; set => parameters.DefaultNumber = value; }

            public ContactPhoneNumberParameters PreferredPhoneNumber { get => parameters.DefaultNumber; set => parameters.DefaultNumber = value; }

            /// <summary>The second line of a contact tile: the organization.</summary>
            public string SecondaryHeader => parameters.Organization;

            /// <summary>The third line of a contact tile: the default number.</summary>
            public string TertiaryHeader => parameters.DefaultNumber?.PhoneNumber;
        }

        extension(ContactPhoneNumberParameters number)
        {
            public static ContactPhoneNumberParameters CreateNew(PhoneNumberType type) => new ContactPhoneNumberParameters(type);

            public string Name { get => number.Label; set => number.Label = value; }

            public string CellName { get => number.TextType; set => number.TextType = value; }

            public string SearchNumber { get => number.OriginalNumber; set => number.OriginalNumber = value; }
        }

        extension(ContactImageParameters image)
        {
            public byte[] ImageData { get => image.Bytes; set => image.Bytes = value; }

            public string Note { get => image.Description; set => image.Description = value; }
        }

        extension(ContactControlProxy proxy)
        {
            public string SecondaryHeader => proxy.Organization;

            public string TertiaryHeader => proxy.DisplayedNumber;

            public ContactNumberMatch NumberMatchString => new ContactNumberMatch(proxy.DefaultNumber?.PhoneNumber, proxy.Numbers);
        }

        public static void OnSecondaryHeaderChangeInternal(this ContactControlProxy proxy)
        {
            proxy.RefreshContactControl();
        }

        public static void OnTertiaryHeaderChangeInternal(this ContactControlProxy proxy)
        {
            proxy.RefreshContactControl();
        }

        public static IEnumerable<ReadonlySourceAccountData> GetSourceAccounts(this OutlookContactDatasource datasource)
        {
            return datasource.SourceAccounts;
        }

        public static IEnumerable<SourceAccountData> GetSourceAccounts(this ContactDatasource datasource)
        {
            return datasource.SourceAccounts;
        }

        public static IEnumerable<OutlookSourceAccountData> GetOutlookAccounts(this OutlookContactDatasource datasource)
        {
            return datasource?.OutlookSourceAccounts ?? Enumerable.Empty<OutlookSourceAccountData>();
        }

        public static void Dispose(this OutlookContactDatasource datasource)
        {
            datasource.Shutdown();
        }

        public static IEnumerable<ReadonlyContactPhoneNumberData> GetNumbers(this ReadonlyContactData contact)
        {
            return contact.PhoneNumbers;
        }

        public static ContactData CreateContact(this SourceAccountData account, ContactParameters parameters)
        {
            parameters.SourceGuid = parameters.SourceGuid ?? Guid.NewGuid().ToString();
            return account.AddContact(parameters);
        }

        /// <summary>
        /// Adds the contact unless the account holds one with the same name and default number.
        /// </summary>
        public static ContactData ContactAccountIfAbsent(this SourceAccountData account, ContactParameters parameters)
        {
            string number = (parameters.DefaultNumber ?? parameters.PhoneNumbers.FirstOrDefault())?.PhoneNumber;
            ContactData existing = account.Contacts.FirstOrDefault(c =>
                c.FirstName == parameters.FirstName && c.LastName == parameters.LastName
                && c.PhoneNumbers.Any(n => n.PhoneNumber == number));
            return existing ?? account.CreateContact(parameters);
        }

        /// <summary>
        /// Keeps an e-mail address with the contact's numbers, as a SIP address (the way the export reads it); a contact
        /// with no number stays one.
        /// </summary>
        public static void AddEmailAddress(this ContactParameters parameters, string address)
        {
            if (!string.IsNullOrWhiteSpace(address) && parameters.IsValid)
            {
                parameters.AddPhoneNumber(new ContactPhoneNumberParameters(PhoneNumberType.SipAddress) { PhoneNumber = address.Trim(), OriginalNumber = address.Trim() });
            }
        }

        /// <summary>
        /// Changes the contact to the given fields (names, flags, numbers and picture).
        /// </summary>
        public static void ModifyFromParameters(this ContactData contact, ContactParameters parameters)
        {
            contact.FirstName = parameters.FirstName;
            contact.MiddleName = parameters.MiddleName;
            contact.LastName = parameters.LastName;
            contact.Prefix = parameters.Prefix;
            contact.Suffix = parameters.Suffix;
            contact.Nickname = parameters.Nickname;
            contact.Organization = parameters.Organization;
            contact.IsFavorite = parameters.IsFavorite;
            contact.VoiceMailEnabled = parameters.VoiceMailEnabled;
            contact.Parkable = parameters.Parkable;
            contact.NotifyOnPark = parameters.NotifyOnPark;

            foreach (ReadonlyContactPhoneNumberData number in contact.PhoneNumbers.ToList())
            {
                contact.RemovePhoneNumber(number);
            }

            ReadonlyContactPhoneNumberData defaultNumber = null;
            foreach (ContactPhoneNumberParameters number in parameters.PhoneNumbers)
            {
                ReadonlyContactPhoneNumberData added = contact.AddPhoneNumber(number);
                if (ReferenceEquals(number, parameters.DefaultNumber))
                {
                    defaultNumber = added;
                }
            }

            contact.DefaultNumber = defaultNumber ?? contact.PhoneNumbers.FirstOrDefault();

            if (parameters.Image == null)
            {
                contact.ClearImage();
            }
            else
            {
                contact.AddOrReplaceImage(parameters.Image);
            }
        }
    }

    /// <summary>
    /// Compares a dialled or calling number with the numbers of a contact tile.
    /// </summary>
    public sealed class ContactNumberMatch
    {
        private readonly List<string> numbers;

        public ContactNumberMatch(string number, IEnumerable<string> numbers)
        {
            Number = number;
            this.numbers = (numbers ?? Enumerable.Empty<string>()).Where(n => !string.IsNullOrEmpty(n)).ToList();
        }

        /// <summary>The tile's default number.</summary>
        public string Number { get; }

        /// <summary>
        /// Whether one of the numbers is the given one, as the phone number rules compare them (country code, area code).
        /// </summary>
        public bool MatchesNumber(string number, string areaCode)
        {
            string digits = StringSupport.TrimOutFormatting(number);
            if (string.IsNullOrEmpty(digits))
            {
                return false;
            }

            string area = StringSupport.TrimOutFormatting(areaCode);
            return numbers.Select(StringSupport.TrimOutFormatting).Any(n => Fensatix.Interact.Utility.PhoneNumberUtils.PhoneNumberMatch(n, digits, area, string.Empty));
        }
    }

    /// <summary>
    /// Phone number text: the dialable characters of a number and its display form.
    /// </summary>
    public static class StringSupport
    {
        /// <summary>The digits of a number, with a leading '+' and the '*' and '#' keys kept.</summary>
        public static string TrimOutFormatting(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return string.Empty;
            }

            string trimmed = number.Trim();
            string digits = new string(trimmed.Where(c => char.IsDigit(c) || c == '*' || c == '#').ToArray());
            return trimmed.StartsWith("+") ? "+" + digits : digits;
        }

        /// <summary>A ten digit number as (555) 123-4567; other numbers as their dialable characters.</summary>
        public static string FormatPhoneNumber(string number)
        {
            string digits = TrimOutFormatting(number);
            if (digits.Length == 10 && digits.All(char.IsDigit))
            {
                return string.Format("({0}) {1}-{2}", digits.Substring(0, 3), digits.Substring(3, 3), digits.Substring(6));
            }

            return digits;
        }
    }

    /// <summary>
    /// The form phone numbers are stored in.
    /// </summary>
    public static class InteractPhoneNumber
    {
        public static string Normalize(string number)
        {
            return StringSupport.TrimOutFormatting(number);
        }
    }

    /// <summary>
    /// Stores a new source account in a datasource.
    /// </summary>
    public static class UserSourceExtensions
    {
        public static SourceAccountData StoreSource(ContactDatasource datasource, SourceAccountParameters parameters)
        {
            SourceAccountData account = datasource.AddSourceAccount(parameters);
            datasource.CommitChanges();
            return account;
        }
    }

    /// <summary>
    /// Loads the server contacts again when the first load failed (the server may still be starting).
    /// </summary>
    public static class ContactSourceRetry
    {
        private const int Attempts = 3;
        private const int DelayMilliseconds = 1000;

        public static void RetryErrors(ServerContactDatasource datasource)
        {
            for (int attempt = 1; attempt <= Attempts; attempt++)
            {
                try
                {
                    datasource.UpdateFromServer();
                    return;
                }
                catch (Exception ex)
                {
                    Trace.Instance.WriteLine("Loading server contacts failed (attempt " + attempt + "): " + ex.Message);
                    Thread.Sleep(DelayMilliseconds);
                }
            }
        }
    }

    /// <summary>
    /// The device and user the local contacts database belongs to when it names none.
    /// </summary>
    public static class Defaults
    {
        public static class LocalContacts
        {
            public static string DeviceId => Environment.MachineName;

            public static string UserId => Environment.UserName;
        }
    }

    /// <summary>
    /// The source account ids with a meaning of their own.
    /// </summary>
    public static class ContactSourceAccountIds
    {
        /// <summary>The account of the speed dial entries.</summary>
        public const int SpeedDial = 0;

        /// <summary>An account not created on the server yet (its contacts are stale copies).</summary>
        public const int Uncreated = Fensatix.Interact.Server.RPC.Contacts.SetSourceAccountsRequest.CreateAccountId;

        /// <summary>The account of the speed dial entries of the phone system's own list.</summary>
        public const int LegacySpeedDial = -2;
    }

    public static class UserDebugExtensions
    {
        /// <summary>The user as written in the traces: name and extension.</summary>
        public static string ToDebugDisplay(this User user)
        {
            return user == null ? "(none)" : user.DisplayName + " (" + user.Extension + ")";
        }
    }

    /// <summary>
    /// Records the contact counts in the analytics.
    /// </summary>
    public static class AnalyticsMgr
    {
        public static void logEvent(Fensatix.Analytics.ContactsAnalytics analytics, int outlookAccountCount)
        {
            analytics.LogOutlookAccountCount(outlookAccountCount);
        }

        public static void logContactCount(Fensatix.Analytics.ContactsAnalytics analytics, int contactCount)
        {
            analytics.LogOutlookContactCount(contactCount);
        }
    }
}

namespace Fensatix.Settings { }

namespace Fensatix.Analytics
{
    /// <summary>
    /// The numbers of contacts and contact accounts in use.
    /// </summary>
    public class ContactsAnalytics : AnalyticsRecorder
    {
        public ContactsAnalytics() : base("Contacts") { }

        public void LogServerContactCount(int count) => LogEvent("ServerContactCount", "Server", count);

        public void LogPrimaryAccountContactCount(int count) => LogEvent("PrimaryAccountContactCount", "Personal", count);

        public void LogOutlookAccountCount(int count) => LogEvent("OutlookAccountCount", "Outlook", count);

        public void LogOutlookContactCount(int count) => LogEvent("OutlookContactCount", "Outlook", count);
    }
}

namespace Fensatix.Interact.Phone
{
    public static class ContactInfoSourceExtensions
    {
        /// <summary>Whether a uid or number is worth looking up in the contacts.</summary>
        public static bool IsOutputShowable(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}

namespace Fensatix.Interact.Threading
{
    /// <summary>
    /// Wakes the contacts manager's worker threads.
    /// </summary>
    internal sealed class WorkerThreadManager
    {
        public static readonly WorkerThreadManager Instance = new WorkerThreadManager();

        public void UpdateThread(Fensatix.Interact.Data.Contacts.ContactsMgr.ContactsWorker worker)
        {
            worker?.Trigger();
        }
    }
}

namespace Fensatix.Interact.Core
{
    /// <summary>
    /// Releases the worker threads of the contacts manager at shutdown.
    /// </summary>
    internal static class CoreWorkOrders
    {
        public static void ReleaseResourceTriggeredExecutionThread(Fensatix.Interact.Data.Contacts.ContactsMgr.ContactsWorker worker)
        {
            worker.Reset();
            worker.Dispose();
        }

        public static void ReleaseResouceExecutionThread(Fensatix.Interact.Data.Contacts.ContactsMgr.ContactsWorker worker)
        {
            worker.Dispose();
        }
    }

    /// <summary>
    /// The names of the user attributes kept with the user's own contact.
    /// </summary>
    internal static class DatabaseWorkOrders
    {
        public const string NotifyOnParkAttribute = "notifyOnPark";

        /// <summary>The attribute telling whether the user is notified of the calls parked for him or her.</summary>
        public static string GetFormMyParkedCallsSignalRequestAttr(Fensatix.Interact.Data.User user)
        {
            return NotifyOnParkAttribute;
        }
    }
}
