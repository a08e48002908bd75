using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.Server.RPC.Contacts {
    /// <summary>
    /// A request to the contacts RPC service with its result.
    /// </summary>
    public interface ContactsRpcRequest<TResult> {
        /// <summary>
        /// Method name of the request in the contacts service
        /// </summary>
        string ContactsRequestMethod { get; }

        /// <summary>
        /// The server's answer (after Invoke)
        /// </summary>
        TResult Results { get; }

        InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler);
    }

    /// <summary>
    /// A contacts request naming contacts by uid
    /// </summary>
    public interface ContactsRpcRequestWithContactIds<TResult> : ContactsRpcRequest<TResult> {
        IEnumerable<string> ContactUids { set; }
    }

    /// <summary>
    /// A contacts request carrying the changeset the client knows
    /// </summary>
    public interface ContactsRpcRequestWithChangesetId<TResult> : ContactsRpcRequest<TResult> {
        string LastChangesetId { set; }
    }

    /// <summary>
    /// A contacts request carrying source accounts
    /// </summary>
    public interface ContactsRpcRequestWithSourceAccounts<TResult> : ContactsRpcRequest<TResult> {
        string LastChangesetId { set; }
        IEnumerable<ReadonlySourceAccountData> Accounts { set; }
    }

    /// <summary>
    /// A contacts request carrying contacts to store
    /// </summary>
    public interface ContactsRpcRequestWithContacts<TResult> : ContactsRpcRequest<TResult> {
        IEnumerable<ReadonlyContactDataWithDirtyFlag> Contacts { set; }
    }

    public static class ContactsRpcRequestExtensions {
        /// <summary>
        /// Set the uids of the contacts the request is about
        /// </summary>
        public static void SetContactIds<TResult>(this ContactsRpcRequestWithContactIds<TResult> request, IEnumerable<string> contactIds) {
            request.ContactUids = contactIds;
        }
    }
}
