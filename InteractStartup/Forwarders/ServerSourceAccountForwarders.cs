using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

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
}
