using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Server.RPC.Contacts;

namespace Singletons
{
    // Static forwarders of the server contact datasource that read its source accounts, its predicate cache and its changeset.

    /// <summary>new ServerContactDatasourceImpl.PredicateCache()</summary>
    internal static class InstanceHolder1208
    {
        public static ServerContactDatasourceImpl.PredicateCache Call()
        {
            return new ServerContactDatasourceImpl.PredicateCache();
        }
    }

    /// <summary>sourceAccount.Contacts</summary>
    internal static class ContactsGetter
    {
        public static IEnumerable<ContactData> Invoke(ServerSourceAccountData sourceAccount)
        {
            return sourceAccount.Contacts;
        }
    }

    /// <summary>sourceAccount.UseAsContactSource</summary>
    internal static class SingletonHolder117
    {
        public static bool Invoke(ServerSourceAccountData sourceAccount)
        {
            return sourceAccount.UseAsContactSource;
        }
    }

    /// <summary>sourceAccount.SharingDecisionMade</summary>
    internal static class InstanceHolder016
    {
        public static bool Invoke(ServerSourceAccountData sourceAccount)
        {
            return sourceAccount.SharingDecisionMade;
        }
    }

    /// <summary>sourceAccount.Id</summary>
    internal static class SingletonHolder110
    {
        public static int Invoke(ServerSourceAccountData sourceAccount)
        {
            return sourceAccount.Id;
        }
    }

    /// <summary>sourceAccount.FindContactByUid(uid)</summary>
    internal static class ContactFinder
    {
        public static ServerContactData Invoke(ServerSourceAccountData sourceAccount, string uid)
        {
            return sourceAccount.FindContactByUid(uid);
        }
    }

    /// <summary>datasource.ServerChangesetId, passed to the contacts changed handler</summary>
    internal static class InstanceHolder0936
    {
        public static string Call(ServerContactDatasourceImpl datasource)
        {
            return datasource.ServerChangesetId;
        }
    }

    /// <summary>sourceAccount.IsDirty</summary>
    internal static class InstanceHolder055
    {
        public static bool Invoke(ServerSourceAccountData sourceAccount)
        {
            return sourceAccount.IsDirty;
        }
    }

    /// <summary>sourceAccount.IsLocallyManagedAccount</summary>
    internal static class SingletonHolder0456
    {
        public static bool Invoke(ServerSourceAccountData sourceAccount)
        {
            return sourceAccount.IsLocallyManagedAccount;
        }
    }

    /// <summary>A source account id the server knows (not one still to create)</summary>
    internal static class AccessRestrictionFilter
    {
        public static bool Call(int sourceAccountId)
        {
            return sourceAccountId != SetSourceAccountsRequest.CreateAccountId;
        }
    }

    /// <summary>image.UniqueId (of contact.Image, InstanceHolder1089 in ContactsMgrForwarders)</summary>
    internal static class SingletonHolder076
    {
        public static string Invoke(ReadonlyContactImageData image)
        {
            return image.UniqueId;
        }
    }

    /// <summary>contact.ServerUid of a server contact</summary>
    internal static class SingletonHolder0034
    {
        public static string Invoke(ServerContactData contact)
        {
            return contact.ServerUid;
        }
    }

    /// <summary>Whether a uid is set</summary>
    internal static class InstanceHolder1403
    {
        public static bool Invoke(string uid)
        {
            return !string.IsNullOrEmpty(uid);
        }
    }

    /// <summary>contact's source account .RemoveContact(contact)</summary>
    internal static class Mantle
    {
        public static void Invoke(ServerContactData contact)
        {
            ((ServerSourceAccountData)contact.Source).RemoveContact(contact);
        }
    }

    /// <summary>!contact.IsDirty: the server has the contact as the client has it</summary>
    internal static class ContactStateCheck
    {
        public static bool Invoke(ServerContactData contact)
        {
            return !contact.IsDirty;
        }
    }
}
