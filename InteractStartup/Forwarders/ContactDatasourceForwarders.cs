using System.Collections.Generic;
using System.Reflection;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Server.RPC.Contacts;

namespace Singletons
{
    // Static forwarders of the server contact datasource: the request factory's constructors and the
    // members of the contact, source account and RPC result objects its predicates read.

    /// <summary>new EnumUpdatedContactsRequest()</summary>
    internal static class Marker090
    {
        public static ContactsRpcRequestWithChangesetId<EnumUpdatedContactsRequest.JSONResult> Call()
        {
            return new EnumUpdatedContactsRequest();
        }
    }

    /// <summary>new GetContactsRequest()</summary>
    internal static class SingletonHolder1212
    {
        public static ContactsRpcRequestWithContactIds<GetContactsRequest.JSONResult> Call()
        {
            return new GetContactsRequest();
        }
    }

    /// <summary>new GetContactImagesRequest()</summary>
    internal static class SingletonHolder1275
    {
        public static ContactsRpcRequestWithContactIds<GetContactImagesRequest.JSONResult> Call()
        {
            return new GetContactImagesRequest();
        }
    }

    /// <summary>new SetSourceAccountsRequest()</summary>
    internal static class DockPanel
    {
        public static ContactsRpcRequestWithSourceAccounts<SetSourceAccountsRequest.JSONResult> Call()
        {
            return new SetSourceAccountsRequest();
        }
    }

    /// <summary>new DeleteContactsRequest()</summary>
    internal static class SingletonHolder0264
    {
        public static ContactsRpcRequestWithContactIds<DeleteContactsRequest.JSONResult> Call()
        {
            return new DeleteContactsRequest();
        }
    }

    /// <summary>new SetContactsRequest()</summary>
    internal static class InstanceHolder282
    {
        public static ContactsRpcRequestWithContacts<JSONSetContactsResult> Call()
        {
            return new SetContactsRequest();
        }
    }

    /// <summary>new SetSystemContactsRequest()</summary>
    internal static class GlacierMarker
    {
        public static ContactsRpcRequestWithContacts<JSONSetContactsResult> Call()
        {
            return new SetSystemContactsRequest();
        }
    }

    /// <summary>new DeleteSourceAccountsRequest()</summary>
    internal static class SingletonHolder1393
    {
        public static ContactsRpcRequestWithSourceAccounts<DeleteSourceAccountsRequest.JSONResult> Call()
        {
            return new DeleteSourceAccountsRequest();
        }
    }

    /// <summary>sourceAccount.Id of a source account in an RPC result</summary>
    internal static class SingletonHolder0294
    {
        public static int Invoke(JSONSourceAccount sourceAccount)
        {
            return sourceAccount.Id;
        }
    }

    /// <summary>sourceAccountContacts.ContactUids</summary>
    internal static class StaticHolder0692
    {
        public static IEnumerable<string> Invoke(EnumUpdatedContactsRequest.JSONSourceAccountContacts sourceAccountContacts)
        {
            return sourceAccountContacts.ContactUids;
        }
    }

    /// <summary>sourceAccount.RequestStatus of a deleted source account</summary>
    internal static class ProgressTracker
    {
        public static string Invoke(DeleteSourceAccountsRequest.JSONResultSourceAccount sourceAccount)
        {
            return sourceAccount.RequestStatus;
        }
    }

    /// <summary>contactUid.RequestStatus of a deleted contact</summary>
    internal static class InstanceHolder0617
    {
        public static string Invoke(DeleteContactsRequest.JSONResultContactUid contactUid)
        {
            return contactUid.RequestStatus;
        }
    }

    /// <summary>contactUid.Uid of a deleted contact</summary>
    internal static class ContactUidGetter
    {
        public static string Invoke(DeleteContactsRequest.JSONResultContactUid contactUid)
        {
            return contactUid.Uid;
        }
    }

    /// <summary>contact.ServerUid</summary>
    internal static class Acorn
    {
        public static string Invoke(ContactData contact)
        {
            return contact.ServerUid;
        }
    }

    /// <summary>contact.PhoneNumbers</summary>
    internal static class PhoneNumbersGetter
    {
        public static IEnumerable<ReadonlyContactPhoneNumberData> Invoke(ContactData contact)
        {
            return contact.PhoneNumbers;
        }
    }

    /// <summary>contact.PhoneNumbers of a server contact</summary>
    internal static class InstanceHolder0963
    {
        public static IEnumerable<ReadonlyContactPhoneNumberData> Invoke(ServerContactData contact)
        {
            return contact.PhoneNumbers;
        }
    }

    /// <summary>phoneNumber.PhoneNumber</summary>
    internal static class SingletonHolder0864
    {
        public static string Invoke(ReadonlyContactPhoneNumberData phoneNumber)
        {
            return phoneNumber.PhoneNumber;
        }

        public static string cf826aee1cfcd3bc4dd484ad24f974eae(ReadonlyContactPhoneNumberData phoneNumber)
        {
            return phoneNumber.PhoneNumber;
        }
    }

    /// <summary>Extension of a system extension or of a user</summary>
    internal static class InstanceHolder1183
    {
        public static string Invoke(SystemExt systemExt)
        {
            return systemExt.Extension;
        }

        public static string Invoke(User user)
        {
            return user.Extension;
        }
    }

    /// <summary>result.Success of the datasource's private sync result</summary>
    internal static class SingletonHolder1173
    {
        public static bool Invoke(object result)
        {
            return (bool)result.GetType().GetProperty("Success", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(result, null);
        }
    }

    /// <summary>result.ContactsNotModified of the datasource's private sync result</summary>
    internal static class SingletonHolder0844
    {
        public static int Invoke(object result)
        {
            return (int)result.GetType().GetProperty("ContactsNotModified", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(result, null);
        }
    }

    /// <summary>contact.ResetImageCache(), after the contact's images were collected again</summary>
    internal static class StaticHolder122
    {
        public static void Call(ServerContactData contact)
        {
            contact.ResetImageCache();
        }
    }

    /// <summary>context.LoginInfo</summary>
    internal static class SingletonHolder0535
    {
        public static ServerLoginInfo Invoke(RpcContext context)
        {
            return context.LoginInfo;
        }
    }

    /// <summary>result.CurrentChangesetId</summary>
    internal static class InstanceHolder114
    {
        public static string Invoke(EnumUpdatedContactsRequest.JSONResult result)
        {
            return result.CurrentChangesetId;
        }
    }

    /// <summary>sourceAccountContacts.SourceAccountId</summary>
    internal static class Sentinel008
    {
        public static int Invoke(EnumUpdatedContactsRequest.JSONSourceAccountContacts sourceAccountContacts)
        {
            return sourceAccountContacts.SourceAccountId;
        }
    }
}
