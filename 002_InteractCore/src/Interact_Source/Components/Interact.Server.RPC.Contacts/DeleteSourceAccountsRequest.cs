/*
 * Builds, sends and parses the contacts RPC call that deletes source accounts. Callers set
 * Accounts and LastChangesetId, then call Invoke, which sets Method, builds URL from it in
 * initialize and hands off to the base request's Invoke. createContent serializes the account ids
 * and changeset id as JSON, and generateObjects parses the response bytes into Results. Nested
 * data contracts define both the request body, JSONSourceAccounts, and the reply, JSONResult with
 * one JSONResultSourceAccount per account.
 */
using Fensatix.Interact.Data.ServerProfile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Fensatix.Utility;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.Server.RPC.Contacts
{
    public class DeleteSourceAccountsRequest : ContactsRpcServerRequest, ContactsRpcRequestWithSourceAccounts<DeleteSourceAccountsRequest.JSONResult> 
    {
        /// <summary>
        /// One endpoint serves several contacts calls; the method name travels in the query string,
        /// not the path.
        /// </summary>
        const string RPC_PATH = "/rpc/contacts/contacts.rpc";

        private string lastChangesetId;
        private IEnumerable<ReadonlySourceAccountData> accounts;


        public string ContactsRequestMethod { get { return "delete_source_accounts"; } }

        /// <summary>
        /// Its getter is private, so callers can only write it; createContent reads it when
        /// building the body.
        /// </summary>
        public string LastChangesetId
        {
            private get { return lastChangesetId; }
            set { lastChangesetId = value; }
        }

        /// <summary>
        /// Must be non-null when the body is built, because JSONSourceAccounts calls Select on it,
        /// which throws ArgumentNullException for null. An empty sequence is sent as an empty
        /// array.
        /// </summary>
        public IEnumerable<ReadonlySourceAccountData> Accounts
        {
            private get { return accounts; }
            set { accounts = value; }
        }

        //Application reads this only
        //Results are deserialized from Fensatix servers json response

        public JSONResult Results
        {
            // Null until a response parses; a failed parse leaves whatever value it already held.
            get;
            private set;
        }

         //Invoke will generate the request and send it to the Fensatix server.
        //After this method runs, your results object will have been generated from the JsonResponse
        public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
        {
            // Has to be set before initialize, which builds URL from Method.
            Method = ContactsRequestMethod;

            // If base initialization fails, this returns InitializationError and no request is
            // made.
            if (!initialize(serverInfo)) return InvokeResult.InitializationError;
            
            return base.Invoke(handler);
             
        }

        /// <summary>
        /// User and pwd are ignored; only the URL built in initialize is returned.
        /// </summary>
        protected override string requestDetails(string user, string pwd)
        {
            return URL;
        }

        protected override byte[] createContent()
        {
            var requestObj = new JSONSourceAccounts(Accounts,LastChangesetId);

            MemoryStream requestBytes = new MemoryStream();
            DataContractJsonSerializer requestSerializer = new DataContractJsonSerializer(typeof(JSONSourceAccounts));
            requestSerializer.WriteObject(requestBytes, requestObj);

            byte[] bytes = requestBytes.ToArray();

            // Logs the whole outgoing JSON body at verbose level.
            Trace.Instance.TraceVerbose("Sent: " + CharacterEncoder.GetString(bytes));


            return bytes;
        }


        protected override bool generateObjects(byte[] bytes)
        {
            //create the object by parsing the response content bytes (in json format) into objects
            bool success = false;

            Trace.Instance.TraceVerbose("Received: " + CharacterEncoder.GetString(bytes));

            MemoryStream responseBytes = new MemoryStream(bytes);
            DataContractJsonSerializer responseSerializer = new DataContractJsonSerializer(typeof(JSONResult));
            
            responseBytes.Position = 0;

            try
            {
                // Malformed JSON or a type mismatch lands in the catch, which logs the raw body
                // and the message and returns false instead of rethrowing.
                Results = (JSONResult)responseSerializer.ReadObject(responseBytes);
                   
                // A JSON body of null deserializes to null, which is also reported as failure.
                if (Results != null) success = true;

            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Error converting Json :\n" + CharacterEncoder.GetString(bytes));
                Trace.Instance.TraceError("Error message :\n" + e.Message);
            }

            return success;
        }

        //The private initialize method sets the URL, the specific API method, and other aspects of the request that are not generic to all requests.
        private bool initialize(ServerLoginInfo serverInfo)
        {
            // For this call the URL becomes
            // "/rpc/contacts/contacts.rpc?method=delete_source_accounts".
            URL = RPC_PATH + "?method=" + Method;
            
            return base.Initialize(serverInfo);
        }



        [DataContract]
        public class JSONSourceAccounts
        {
            private string changesetId;
            [DataMember(Name = "changesetId")]
            public string ChangesetId
            {
                get { return changesetId; }
                set { changesetId = value; }
            }

            private int[] accounts;
            [DataMember(Name = "accounts")]
            public int[] Accounts
            {
                get { return accounts; }
                set { accounts = value; }
            }

            /// <summary>
            /// Sends only each account's Id: accounts with Ids 4 and 9 give an accounts array of
            /// [4, 9].
            /// </summary>
            public JSONSourceAccounts(IEnumerable<ReadonlySourceAccountData> accounts, string chagesetId)
            {
                Accounts = accounts.Select(account => account.Id).ToArray();
                ChangesetId = chagesetId;
            }

            /// <summary>
            /// Overload for callers that already hold bare ids; they are copied into a new array.
            /// </summary>
            public JSONSourceAccounts(IEnumerable<int> accounts, string chagesetId)
            {
                Accounts = accounts.ToArray();
                ChangesetId = chagesetId;
            }
        }
        
        [DataContract]
        public class JSONResult
        {
            private string status;
            [DataMember(Name = "status")]
            public string Status
            {
                get { return status; }
                set { status = value; }
            }

            /// <summary>
            /// Changeset id as returned by the server in the reply.
            /// </summary>
            private string changesetId;
            [DataMember(Name = "changesetId")]
            public string ChangesetId
            {
                get { return changesetId; }
                set { changesetId = value; }
            }

            /// <summary>
            /// Each entry pairs an account Id with its own RequestStatus, separate from the overall
            /// Status.
            /// </summary>
            private JSONResultSourceAccount[] accounts;
            [DataMember(Name = "accounts")]
            public JSONResultSourceAccount[] Accounts
            {
                get { return accounts; }
                set { accounts = value; }
            }

            private string reasonCode;
            [DataMember(Name = "reasonCode")]
            public string ReasonCode
            {
                get { return reasonCode; }
                set { reasonCode = value; }
            }

            private string reason;
            [DataMember(Name = "reason")]
            public string Reason
            {
                get { return reason; }
                set { reason = value; }
            }
        }

        [DataContract]
        public class JSONResultSourceAccount
        {
            private string requestStatus;
            [DataMember(Name = "requestStatus")]
            public string RequestStatus
            {
                get { return requestStatus; }
                set { requestStatus = value; }
            }

            private int id;
            [DataMember(Name = "id")]
            public int Id
            {
                get { return id; }
                set { id = value; }
            }
        }

    }
}
