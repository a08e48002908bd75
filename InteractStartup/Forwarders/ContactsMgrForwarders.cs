using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
    // Static forwarders of the contacts manager: the sync data's contact lists, the contacts' fields and
    // the manager's own members it reaches through them.

    /// <summary>data.Any()</summary>
    internal static class InstanceHolder0026
    {
        public static bool Invoke(SourceAccountSyncData data)
        {
            return data.Any();
        }
    }

    /// <summary>data.AddedContacts</summary>
    internal static class InstanceHolder1365
    {
        public static IEnumerable<ReadonlyContactData> Invoke(SourceAccountSyncData data)
        {
            return data.AddedContacts;
        }
    }

    /// <summary>data.ModifiedContacts</summary>
    internal static class InstanceHolder0893
    {
        public static IEnumerable<ReadonlyContactData> Invoke(SourceAccountSyncData data)
        {
            return data.ModifiedContacts;
        }
    }

    /// <summary>data.RemovedContacts</summary>
    internal static class SingletonHolder112
    {
        public static IEnumerable<ReadonlyContactData> Invoke(SourceAccountSyncData data)
        {
            return data.RemovedContacts;
        }
    }

    /// <summary>worker.Trigger()</summary>
    internal static class SingletonHolder070
    {
        public static void Invoke(ContactsMgr.ContactsWorker worker)
        {
            worker.Trigger();
        }
    }

    /// <summary>manager.RunOnThread(action), a private member of the contacts manager</summary>
    internal static class SingletonHolder0585
    {
        private static readonly System.Reflection.MethodInfo method = typeof(ContactsMgr).GetMethod("RunOnThread",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new[] { typeof(Action) }, null);

        public static void Invoke(ContactsMgr manager, Action action)
        {
            method.Invoke(manager, new object[] { action });
        }
    }

    /// <summary>contact.Group</summary>
    internal static class ContactGroupReader
    {
        public static ContactGroup Invoke(ReadonlyContactData contact)
        {
            return contact.Group;
        }
    }

    /// <summary>contactId.IsNormalized()</summary>
    internal static class InstanceHolder1406
    {
        public static bool Invoke(string contactId)
        {
            return contactId.IsNormalized();
        }
    }

    /// <summary>datasource.Contacts</summary>
    internal static class SingletonHolder0762
    {
        public static IEnumerable<ContactData> Invoke(ContactDatasource datasource)
        {
            return datasource.Contacts;
        }
    }

    /// <summary>datasource.Name</summary>
    internal static class FormatCache
    {
        public static string Invoke(ContactDatasource datasource)
        {
            return datasource.Name;
        }
    }

    /// <summary>contact.PhoneNumbers</summary>
    internal static class StaticHolder1132
    {
        public static IEnumerable<ReadonlyContactPhoneNumberData> Invoke(ReadonlyContactData contact)
        {
            return contact.PhoneNumbers;
        }
    }

    /// <summary>contact.ServerUid, the contact's id in traces</summary>
    internal static class Marker005
    {
        public static string Invoke(ReadonlyContactData contact)
        {
            return contact.ServerUid;
        }
    }

    /// <summary>contact.SourceGuid, the id the contact control handlers look the contact up by</summary>
    internal static class ContactNameReader
    {
        public static string Invoke(ReadonlyContactData contact)
        {
            return contact.SourceGuid;
        }
    }

    /// <summary>contact.Source</summary>
    internal static class Sentinel116
    {
        public static ReadonlySourceAccountData Invoke(ReadonlyContactData contact)
        {
            return contact.Source;
        }
    }

    /// <summary>manager.MouseEvents</summary>
    internal static class Locket
    {
        public static ContactMouseEvents Invoke(ContactsMgr manager)
        {
            return manager.MouseEvents;
        }
    }

    /// <summary>proxy.UpdateNameOrder(order)</summary>
    internal static class StaticHolder117
    {
        public static void Invoke(ContactControlProxy proxy, DisplayOrder order)
        {
            proxy.UpdateNameOrder(order);
        }
    }

    /// <summary>ce.ServerUid, the contact whose image could not be changed</summary>
    internal static class InstanceHolder0737
    {
        public static string Invoke(CannotChangeContactImageException ce)
        {
            return ce.ServerUid;
        }
    }

    /// <summary>datasource.ForceUpdateContactInfoFromServer(uid)</summary>
    internal static class ProxyHolder01
    {
        public static void Invoke(ServerContactDatasource datasource, string uid)
        {
            datasource.ForceUpdateContactInfoFromServer(uid);
        }
    }

    /// <summary>datasource.UpdateFromServer(): name is the reason of the reload, not a change set id</summary>
    internal static class ProxyHolder03
    {
        public static bool Invoke(ServerContactDatasource datasource, string name)
        {
            return datasource.UpdateFromServer();
        }
    }

    /// <summary>datasource.PersonalContacts</summary>
    internal static class SingletonHolder0253
    {
        public static IEnumerable<PersonalContactData> Invoke(Fensatix.Interact.Data.Outlook.OutlookContactDatasource datasource)
        {
            return datasource.PersonalContacts;
        }
    }

    /// <summary>datasource.GetOutlookAccounts(): the source's accounts, none while there is no Outlook source</summary>
    internal static class Sentinel1073
    {
        public static IEnumerable<Fensatix.Interact.Data.Outlook.OutlookSourceAccountData> Invoke(Fensatix.Interact.Data.Outlook.OutlookContactDatasource datasource)
        {
            return datasource.GetOutlookAccounts();
        }
    }

    /// <summary>account.UseAsContactSource</summary>
    internal static class Marker121
    {
        public static bool Invoke(Fensatix.Interact.Data.Outlook.OutlookSourceAccountData account)
        {
            return account.UseAsContactSource;
        }
    }

    /// <summary>account.PersonalContacts</summary>
    internal static class Marker029
    {
        public static IEnumerable<PersonalContactData> Invoke(Fensatix.Interact.Data.Outlook.OutlookSourceAccountData account)
        {
            return account.PersonalContacts;
        }
    }

    /// <summary>datasource.Ready</summary>
    internal static class InstanceHolder011
    {
        public static bool Invoke(Fensatix.Interact.Data.Outlook.OutlookContactDatasource datasource)
        {
            return datasource != null && datasource.Ready;
        }
    }

    /// <summary>trace.TraceStart()</summary>
    internal static class Sentinel063
    {
        public static void Invoke(Fensatix.Utility.Trace trace)
        {
            trace.TraceStart();
        }
    }

    /// <summary>trace.TraceStop()</summary>
    internal static class InstanceHolder1033
    {
        public static void Invoke(Fensatix.Utility.Trace trace)
        {
            trace.TraceStop();
        }
    }

    /// <summary>manager.SyncContactsFromOutlook(), a non-public member of the contacts manager</summary>
    internal static class StaticHolder0052
    {
        private static readonly System.Reflection.MethodInfo method = typeof(ContactsMgr).GetMethod("SyncContactsFromOutlook",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);

        public static void Invoke(ContactsMgr manager)
        {
            method.Invoke(manager, null);
        }
    }

    /// <summary>manager.AllowServerContacts</summary>
    internal static class InstanceHolder0754
    {
        public static bool Invoke(ContactsMgr manager)
        {
            return manager.AllowServerContacts;
        }
    }

    /// <summary>account.Contacts</summary>
    internal static class Sentinel005
    {
        public static IEnumerable<ContactData> Invoke(SourceAccountData account)
        {
            return account.Contacts;
        }
    }

    /// <summary>datasource.FensatixBasedSourceAccount</summary>
    internal static class StaticHolder1202
    {
        public static SourceAccountData Invoke(ServerContactDatasource datasource)
        {
            return datasource.FensatixBasedSourceAccount;
        }
    }

    /// <summary>datasource.SourceAccounts</summary>
    internal static class OakMarker
    {
        public static IEnumerable<SourceAccountData> Invoke(ContactDatasource datasource)
        {
            return datasource.SourceAccounts;
        }
    }

    /// <summary>datasource.ServerSourceAccounts</summary>
    internal static class InstanceHolder07
    {
        public static IReadOnlyList<ServerSourceAccountData> Invoke(ServerContactDatasource datasource)
        {
            return datasource.ServerSourceAccounts;
        }
    }

    /// <summary>account.IsAContactSourceFromThisDevice</summary>
    internal static class DeviceFilter
    {
        public static bool Invoke(ReadonlySourceAccountData account)
        {
            return account.IsAContactSourceFromThisDevice;
        }

        public static bool Call(ReadonlySourceAccountData account)
        {
            return account.IsAContactSourceFromThisDevice;
        }
    }

    /// <summary>account.Contacts</summary>
    internal static class ProxyHolder05
    {
        public static IEnumerable<ReadonlyContactData> Invoke(ReadonlySourceAccountData account)
        {
            return account.Contacts;
        }
    }

    /// <summary>account.RemoveContact(contact)</summary>
    internal static class InstanceHolder742
    {
        public static void Invoke(SourceAccountData account, ContactData contact)
        {
            account.RemoveContact(contact);
        }
    }

    /// <summary>account.Group</summary>
    internal static class Nebula
    {
        public static ContactGroup Invoke(ReadonlySourceAccountData account)
        {
            return account.Group;
        }
    }

    /// <summary>datasource.DeleteSourceAccount(account)</summary>
    internal static class SelfHolder078
    {
        public static void Invoke(ReadonlyContactDatasourceSupportsAccountDeletion datasource, ReadonlySourceAccountData account)
        {
            datasource.DeleteSourceAccount(account);
        }
    }

    /// <summary>datasource.SourceAccounts</summary>
    internal static class SelfHolder136
    {
        public static IEnumerable<ReadonlySourceAccountData> Invoke(ReadonlyContactDatasource datasource)
        {
            return datasource.SourceAccounts;
        }
    }

    /// <summary>datasource.MergePersistentData(configuration)</summary>
    internal static class SingletonHolder0432
    {
        public static void Invoke(ServerContactDatasource datasource, Configuration configuration)
        {
            datasource.MergePersistentData(configuration);
        }
    }

    /// <summary>datasource.Save()</summary>
    internal static class InstanceHolder0353
    {
        public static void Invoke(DatabaseContactDatasource datasource)
        {
            datasource.Save();
        }
    }

    /// <summary>datasource.ServerChangesetId = changesetId</summary>
    internal static class SingletonHolder1246
    {
        public static void Invoke(ServerContactDatasource datasource, string changesetId)
        {
            datasource.ServerChangesetId = changesetId;
        }
    }

    /// <summary>datasource.ServerChangesetId</summary>
    internal static class TimerService
    {
        public static string Invoke(ServerContactDatasource datasource)
        {
            return datasource.ServerChangesetId;
        }
    }

    /// <summary>datasource.SourceAccountsChangesetId</summary>
    internal static class InstanceHolder0905
    {
        public static string Invoke(ServerContactDatasource datasource)
        {
            return datasource.SourceAccountsChangesetId;
        }
    }

    /// <summary>contact.IsFavorite = favorite</summary>
    internal static class InstanceHolder1223
    {
        public static void Invoke(ContactData contact, bool favorite)
        {
            contact.IsFavorite = favorite;
        }
    }

    /// <summary>contact.PhoneNumbers</summary>
    internal static class PhoneNumberReader
    {
        public static IEnumerable<ReadonlyContactPhoneNumberData> Invoke(ContactData contact)
        {
            return contact.PhoneNumbers;
        }
    }

    /// <summary>contact.DefaultNumber = number</summary>
    internal static class InstanceHolder0397
    {
        public static void Invoke(ContactData contact, ReadonlyContactPhoneNumberData number)
        {
            contact.DefaultNumber = number;
        }
    }

    /// <summary>personalContact.DefaultNumber = number</summary>
    internal static class InstanceHolder1288
    {
        public static void Invoke(PersonalContactData personalContact, ReadonlyContactPhoneNumberData number)
        {
            personalContact.DefaultNumber = number;
        }
    }

    /// <summary>personalContact.ServerUid = serverUid</summary>
    internal static class StaticHolder051
    {
        public static void Invoke(PersonalContactData personalContact, string serverUid)
        {
            personalContact.ServerUid = serverUid;
        }
    }

    /// <summary>personalContact.Source = source</summary>
    internal static class ProxyHolder02
    {
        public static void Invoke(PersonalContactData personalContact, ReadonlySourceAccountData source)
        {
            personalContact.Source = source;
        }
    }

    /// <summary>contact.Source</summary>
    internal static class InstanceHolder0195
    {
        public static ReadonlySourceAccountData Invoke(ReadonlyContactData contact)
        {
            return contact.Source;
        }
    }

    /// <summary>contact.DefaultNumber</summary>
    internal static class SingletonHolder0743
    {
        public static ReadonlyContactPhoneNumberData Invoke(ReadonlyContactData contact)
        {
            return contact.DefaultNumber;
        }
    }

    /// <summary>personalContact.PhoneNumbers</summary>
    internal static class InstanceHolder1129
    {
        public static IEnumerable<ReadonlyContactPhoneNumberData> Invoke(PersonalContactData personalContact)
        {
            return personalContact.PhoneNumbers;
        }
    }

    /// <summary>account.NeedToSendImages = value</summary>
    internal static class Sentinel09
    {
        public static void Invoke(ServerSourceAccountData account, bool value)
        {
            account.NeedToSendImages = value;
        }
    }

    /// <summary>account.ImagesShared</summary>
    internal static class SingletonHolder1414
    {
        public static bool Call(ServerSourceAccountData account)
        {
            return account.ImagesShared;
        }
    }

    /// <summary>account.IsAContactSourceFromThisDevice</summary>
    internal static class InstanceHolder1082
    {
        public static bool Call(ReadonlySourceAccountData account)
        {
            return account.IsAContactSourceFromThisDevice;
        }
    }

    /// <summary>account.UseAsContactSource</summary>
    internal static class InstanceHolder0935
    {
        public static bool Invoke(SourceAccountData account)
        {
            return account.UseAsContactSource;
        }
    }

    /// <summary>account.IsSourceAccountOptionProvider</summary>
    internal static class SingletonHolder0954
    {
        public static bool Invoke(SourceAccountData account)
        {
            return account.IsSourceAccountOptionProvider;
        }
    }

    /// <summary>accountId == ContactSourceAccountIds.Uncreated</summary>
    internal static class InstanceHolder0176
    {
        public static bool Call(int accountId)
        {
            return accountId == ContactSourceAccountIds.Uncreated;
        }
    }

    /// <summary>accountId == ContactSourceAccountIds.Uncreated</summary>
    internal static class Sentinel1002
    {
        public static bool Invoke(int accountId)
        {
            return accountId == ContactSourceAccountIds.Uncreated;
        }
    }

    /// <summary>accountId == ContactSourceAccountIds.LegacySpeedDial</summary>
    internal static class Sentinel070
    {
        public static bool Invoke(int accountId)
        {
            return accountId == ContactSourceAccountIds.LegacySpeedDial;
        }
    }

    /// <summary>options.Compare(dest, source)</summary>
    internal static class Sentinel068
    {
        public static SourceAccountSyncData Call(ContactSyncOptions options, ContactDatasource dest, ReadonlyContactDatasource source)
        {
            return options.Compare(dest, source);
        }
    }

    /// <summary>new ContactSyncOptions(syncUserPreferences)</summary>
    internal static class InstanceHolder0054
    {
        public static ContactSyncOptions Call(bool syncUserPreferences)
        {
            return new ContactSyncOptions(syncUserPreferences);
        }
    }

    /// <summary>datasource.ServerChangesetId = changesetId</summary>
    internal static class InstanceHolder0927
    {
        public static void Invoke(DatabaseContactDatasource datasource, string changesetId)
        {
            datasource.ServerChangesetId = changesetId;
        }
    }

    /// <summary>datasource.SourceAccountsChangesetId = changesetId</summary>
    internal static class InstanceHolder962
    {
        public static void Invoke(DatabaseContactDatasource datasource, string changesetId)
        {
            datasource.SourceAccountsChangesetId = changesetId;
        }
    }

    /// <summary>analytics.LogServerContactCount(count)</summary>
    internal static class InstanceHolder1216
    {
        public static void Invoke(Fensatix.Analytics.ContactsAnalytics analytics, int count)
        {
            analytics.LogServerContactCount(count);
        }
    }

    /// <summary>analytics.LogPrimaryAccountContactCount(count)</summary>
    internal static class ProxyHolder04
    {
        public static void Invoke(Fensatix.Analytics.ContactsAnalytics analytics, int count)
        {
            analytics.LogPrimaryAccountContactCount(count);
        }
    }

    /// <summary>manager.NotificationConfig</summary>
    internal static class SingletonHolder0895
    {
        public static NotificationConfigurationElement Invoke(ContactsMgr manager)
        {
            return manager.NotificationConfig;
        }
    }

    /// <summary>contact.Image</summary>
    internal static class InstanceHolder1089
    {
        public static ReadonlyContactImageData Invoke(ReadonlyContactData contact)
        {
            return contact.Image;
        }
    }

    /// <summary>image.Bytes</summary>
    internal static class InstanceHolder1166
    {
        public static byte[] Invoke(ReadonlyContactImageData image)
        {
            return image.Bytes;
        }
    }

    /// <summary>proxy.SetImage(bytes)</summary>
    internal static class Marker003
    {
        public static void Invoke(ContactControlProxy proxy, byte[] bytes)
        {
            proxy.SetImage(bytes);
        }
    }
}
