/*
 * Sends the server a JSON list of contact UIDs to delete and reads back the reply, which has an
 * overall status, a reason code and reason, and a status for each UID. Invoke puts the RPC method
 * name into Method, builds the URL from it, and initializes the base request with the login info.
 * It then hands control to the base Invoke. createContent supplies the request body and
 * generateObjects turns the reply bytes into Results.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;
using System.Text;
using Fensatix.Interact.Data;
using Fensatix.Utility;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Server.RPC.Contacts {
    public class DeleteContactsRequest : ContactsRpcServerRequest, ContactsRpcRequestWithContactIds<DeleteContactsRequest.JSONResult>, ContactsRpcRequest<DeleteContactsRequest.JSONResult> {
        private const string ContactService = "/rpc/contacts/contacts.rpc";

        public string ContactsRequestMethod { get { return "contactsDelReq"; } }

        /// <summary>
        /// Starts as an empty list, so a request whose UIDs were never set serializes an empty
        /// array; setting it to null makes the ToArray call in JSONRequest throw.
        /// </summary>
        IEnumerable<string> cId = new List<string>();
        public IEnumerable<string> ContactUids { private get { return cId; } set { cId = value; } }

        JSONResult jr;
        public JSONResult Results {
            get { return jr; }
            private set { jr = value; }
        }

        /// <summary>
        /// Method is set first because InitializeRequest appends it to the URL. If base
        /// initialization fails, invokeFail is returned and the handler-based Invoke is never
        /// reached.
        /// </summary>
        public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler) {
            Method = ContactsRequestMethod;
            if (!InitializeRequest(serverInfo)) {
                return InvokeResult.invokeFail;
            }

            return Invoke(handler);
        }

        /// <summary>
        /// Returns true only when the body deserializes to a non-null JSONResult. A parse exception
        /// is logged together with the raw body and yields false, and in that case Results keeps
        /// whatever value it had before.
        /// </summary>
        protected override bool generateObjects(byte[] bytes) {
            bool retVal = false;

            Trace.Instance.TraceVerbose("Response data:" + CharacterEncoder.GetString(bytes));

            MemoryStream ms = new MemoryStream(bytes);
            DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(JSONResult));
            ms.Position = 0;
            try {
                Results = (JSONResult)ds.ReadObject(ms);
                if (Results != null) {
                    retVal = true;
                }
            } catch (Exception e) {
                Trace.Instance.TraceError("Error deleting.. ReadObject: "
                    + CharacterEncoder.GetString(bytes));
                Trace.Instance.TraceError("Error deleting..: " + e.Message);
            }

            return retVal;
        }

        private bool InitializeRequest(ServerLoginInfo serverInfo) {
            // The URL is two configured string resources followed by the method name, so here it
            // ends in "contactsDelReq".
            URL = global::App.Strings.ReadString(112444) + global::App.Strings.ReadString(102271) + Method;
            return base.Initialize(serverInfo);
        }

        /// <summary>
        /// The credentials are ignored; the request details are just the URL built in
        /// InitializeRequest.
        /// </summary>
        protected override string requestDetails(string user, string pwd) {
            return URL;
        }

        /// <summary>
        /// For UIDs "a" and "b" the body is {"contactUIDs":["a","b"]}, because the serializer uses
        /// the DataMember name and writes the array in order.
        /// </summary>
        protected override byte[] createContent() {
            JSONRequest jr = new JSONRequest(ContactUids);

            // Create a stream to serialize the object to.
            MemoryStream ms = new MemoryStream();

            // Serialize the request object to the stream.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
            ser.WriteObject(ms, jr);
            byte[] json = ms.ToArray();

            Trace.Instance.TraceVerbose("DelContact request=" + CharacterEncoder.GetString(json));

            return json;
        }

        #region JSON Request classes
        [DataContract]
        class JSONRequest {
            [DataMember(Name = "contactUIDs")]
            internal string[] ContactUids;
            internal JSONRequest(IEnumerable<string> cUids) {
                ContactUids = cUids.ToArray();
            }
        }
        #endregion

        #region JSON Response classes
        [DataContract]
        public class JSONResult {
            [DataMember(Name = "status")]
            public string Status { get; set; }
            /// <summary>
            /// Holds one entry per UID, and each entry carries its own requestStatus. This lets a
            /// caller see the result for each contact apart from the overall Status.
            /// </summary>
            [DataMember(Name = "contactUIDs")]
            public JSONResultContactUid[] ContactUids { get; set; }
            [DataMember(Name = "reasonCode")]
            public string ReasonCode { get; set; }
            [DataMember(Name = "reason")]
            public string Reason { get; set; }
        }

        [DataContract]
        public class JSONResultContactUid {
            [DataMember(Name = "requestStatus")]
            public string RequestStatus { get; set; }
            [DataMember(Name = "UID")]
            public string Uid { get; set; }
        }
        #endregion
    }
}
