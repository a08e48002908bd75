/*
 * Asks the server for the stored images of a list of contact UIDs and parses the JSON reply into
 * an overall status plus, for each UID, a request status and image data. Invoke sets Method to the
 * RPC name, builds the URL, initializes the base request and then calls the base Invoke with the
 * handler. createContent serializes the UID list and logs it through LogRequest. generateObjects
 * logs the reply through LogResponse and fills Results.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Utility;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Server.RPC.Contacts {
    public class GetContactImagesRequest : ContactsRpcServerRequest, ContactsRpcRequestWithContactIds<GetContactImagesRequest.JSONResult>, ContactsRpcRequest<GetContactImagesRequest.JSONResult> {
        private const string ContactService = "/rpc/contacts/contacts.rpc";

        public string ContactsRequestMethod { get { return "contactImageGetReq"; } }

        /// <summary>
        /// Has no default, so ContactUids must be set before the body is built; if it is still
        /// null, ToArray in the JSONRequest constructor throws.
        /// </summary>
        IEnumerable<string> cId;
        public IEnumerable<string> ContactUids { private get { return cId; } set { cId = value; } }

        JSONResult jr;
        public JSONResult Results {
            get { return jr; }
            private set { jr = value; }
        }

        /// <summary>
        /// Method has to be set before InitializeRequest, since the URL ends with it; an
        /// initialization failure returns invokeFail without going on.
        /// </summary>
        public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler) {
            Method = ContactsRequestMethod;
            if (!InitializeRequest(serverInfo)) {
                return InvokeResult.invokeFail;
            }

            return Invoke(handler);
        }

        /// <summary>
        /// The response is logged before parsing, so it is recorded even when deserialization
        /// fails. The method returns true only for a non-null result, and exceptions are logged and
        /// turned into false.
        /// </summary>
        protected override bool generateObjects(byte[] bytes) {
            LogResponse(bytes);
            bool retVal = false;

            MemoryStream ms = new MemoryStream(bytes);
            DataContractJsonSerializer ds = new DataContractJsonSerializer(typeof(JSONResult));
            ms.Position = 0;

            try {
                Results = (JSONResult)ds.ReadObject(ms);
                if (Results != null) {
                    retVal = true;
                }
            } catch (Exception e) {
                Trace.Instance.TraceError("Error GetContactImages.. ReadObject: "
                    + CharacterEncoder.GetString(bytes));
                Trace.Instance.TraceError("Error GetContactImages.. is: " + e.Message);
            }
            return retVal;
        }

        private bool InitializeRequest(ServerLoginInfo serverInfo) {
            // Same URL layout as the other contacts requests, ending here in "contactImageGetReq".
            URL = global::App.Strings.ReadString(112444) + global::App.Strings.ReadString(102271) + Method;
            return base.Initialize(serverInfo);
        }

        protected override string requestDetails(string user, string pwd) {
            return URL;
        }

        /// <summary>
        /// For UID "a" the body is {"contactUIDs":["a"]}.
        /// </summary>
        protected override byte[] createContent() {
            JSONRequest jr = new JSONRequest(ContactUids);

            // Create a stream to serialize the object to.
            MemoryStream ms = new MemoryStream();

            // Serialize the request object to the stream.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
            ser.WriteObject(ms, jr);
            byte[] json = ms.ToArray();

            LogRequest(json);

            return json;
        }

        #region JSON Request classes
        [DataContract]
        class JSONRequest {
            [DataMember(Name = "contactUIDs")]
            internal string[] ContactUids;
            internal JSONRequest(IEnumerable<string> cuids) {
                ContactUids = cuids.ToArray();
            }
        }
        #endregion

        #region JSON Response classes
        [DataContract]
        public class JSONResult {
            [DataMember(Name = "status")]
            public string Status { get; set; }
            /// <summary>
            /// Gives one entry per requested UID, each with its own requestStatus and an optional
            /// nested image.
            /// </summary>
            [DataMember(Name = "contactImages")]
            public JSONContactImage[] ContactImages { get; set; }
        }

        [DataContract]
        public class JSONContactImage {
            [DataMember(Name = "requestStatus")]
            public string RequestStatus { get; set; }
            [DataMember(Name = "UID")]
            public string Uid { get; set; }
            [DataMember(Name = "image")]
            public JSONContactImageData Image { get; set; }
        }

        [DataContract]
        public class JSONContactImageData {
            [DataMember(Name = "UID")]
            public string Uid { get; set; }
            /// <summary>
            /// If the reply leaves this member out, it stays 0, because the member is not marked as
            /// required.
            /// </summary>
            [DataMember(Name = "base64SizeInBytes")]
            public int Base64SizeInBytes { get; set; }
            [DataMember(Name = "originalHash")]
            public string OriginalHash { get; set; }
            [DataMember(Name = "originalVersion")]
            public string OriginalVersion { get; set; }
            /// <summary>
            /// The image bytes as Base64 text; nothing here decodes them, so callers get the string
            /// as sent.
            /// </summary>
            [DataMember(Name = "contentBase64")]
            public string ContentBase64 { get; set; }
        }

        #endregion
    }
}
