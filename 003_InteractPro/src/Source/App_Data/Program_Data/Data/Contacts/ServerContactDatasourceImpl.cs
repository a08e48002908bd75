/*
 * Declares a factory interface nested in ServerContactDatasourceImpl that supplies the request
 * objects for each contacts RPC. Each factory method returns a request typed by its input and by
 * the JSON result it yields.
 */
namespace Fensatix.Interact.Data.Contacts
{
    using System.Collections.Concurrent;

    public partial class ServerContactDatasourceImpl : ServerContactDatasource
    {
        #region Nested Interfaces

        /// <summary>
        /// Requests fall into four groups by input: a changeset id, contact ids, source accounts,
        /// or whole contacts.
        /// </summary>
        public interface ContactsRpcRequestFactory
        {
            /// <summary>
            /// This is the only request that takes a changeset id.
            /// </summary>
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithChangesetId<Fensatix.Interact.Server.RPC.Contacts.EnumUpdatedContactsRequest.JSONResult> CreateEnumUpdatedContacts();
            /// <summary>
            /// Fetching contacts and fetching their images are both keyed by contact ids.
            /// </summary>
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithContactIds<Fensatix.Interact.Server.RPC.Contacts.GetContactsRequest.JSONResult> CreateGetContacts();
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithContactIds<Fensatix.Interact.Server.RPC.Contacts.GetContactImagesRequest.JSONResult> CreateGetContactImages();
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithSourceAccounts<Fensatix.Interact.Server.RPC.Contacts.SetSourceAccountsRequest.JSONResult> CreateSetSourceAccounts();
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithContactIds<Fensatix.Interact.Server.RPC.Contacts.DeleteContactsRequest.JSONResult> CreateDeleteContacts();
            /// <summary>
            /// SetContacts and SetSystemContacts share both request and result types and differ
            /// only in which method creates them.
            /// </summary>
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithContacts<Fensatix.Interact.Server.RPC.Contacts.JSONSetContactsResult> CreateSetContacts();
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithContacts<Fensatix.Interact.Server.RPC.Contacts.JSONSetContactsResult> CreateSetSystemContacts();
            /// <summary>
            /// Setting and deleting source accounts use the same input type.
            /// </summary>
            Fensatix.Interact.Server.RPC.Contacts.ContactsRpcRequestWithSourceAccounts<Fensatix.Interact.Server.RPC.Contacts.DeleteSourceAccountsRequest.JSONResult> CreateDeleteSourceAccounts();
        }

        #endregion
    }
}
