/*
 * Sends a changePIN RPC to the auth endpoint and turns the JSON reply into an object that reports
 * success and a user-facing failure message. A caller sets NewPin and then calls Invoke. Invoke
 * sets Method, builds the URL from it, initializes against the server and only then hands off to
 * the base invoke. createContent serializes the new PIN as the JSON body, and generateObjects
 * deserializes the reply into Results.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System.Windows.Forms;
using System.Collections.Generic;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Server
{
    public class PinChangeRequest : RPCServerRequest
    {
        const string strMethod = "changePIN";
        const string strUrl = "/rpc/auth/auth.rpc";
        const string strSuccess = "success";

        /// <summary>
        /// Maps server reason codes to localized UI text; any code not listed here falls back to
        /// the server's own reason string in FailureReason.
        /// </summary>
        private static readonly Dictionary<string, string> mReasonTranslation = new Dictionary<string, string> 
            {
                { "invalidRequest", UIStrings.Pin_Invalid },
                { "badRequest", UIStrings.Pin_BadRequest },
                { "unknownError", UIStrings.Pin_UnknownError }
            };

        private JSONResult mResult;

        [DataContract]
        public class JSONResult
        {
            [DataMember(Name = "result")]
            internal string Result { get; set; }

            [DataMember(Name = "reasonCode")]
            public string ReasonCode { get; set; }

            [DataMember(Name = "reason")]
            public string Reason { get; set; }

            /// <summary>
            /// True only when the result field equals "success" exactly, with case-sensitive
            /// comparison; any other value, or a missing field, counts as failure.
            /// </summary>
            public bool Success
            {
                get
                {
                    return Result == strSuccess;
                }
            }

            /// <summary>
            /// Example: reasonCode "badRequest" yields UIStrings.Pin_BadRequest, while an unlisted
            /// code returns the raw reason text unchanged.
            /// </summary>
            public string FailureReason
            {
                get
                {
                    if (mReasonTranslation.ContainsKey(ReasonCode))
                    {
                        return mReasonTranslation[ReasonCode];
                    }

                    return Reason;
                }
            }
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "newPIN")]
            internal string NewPin;

            internal JSONRequest(string pin)
            {
                NewPin = pin;
            }
        }

        public JSONResult Results { get { return mResult; } private set { mResult = value; } }
        private string mNewPin;
        /// <summary>
        /// Public set but private get, so callers can only supply the PIN; createContent reads it
        /// when building the body.
        /// </summary>
        public string NewPin { private get { return mNewPin; } set { mNewPin = value; } }

        public PinChangeRequest()
        {
        }

        public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
        {
            // Method has to be set before PrepareRequest because the URL is built from it; if
            // initialization fails, the request is never sent and RESULT_COMMANDFAILED is
            // returned.
            Method = strMethod;

            if (PrepareRequest(serverInfo))
            {
                return base.Invoke(handler);
            }
            else
            {
                return InvokeResult.RESULT_COMMANDFAILED;
            }
        }
 
        /// <summary>
        /// The user and pwd arguments are ignored; the details are just the URL that PrepareRequest
        /// built.
        /// </summary>
        protected override string requestDetails(string user, string pwd)
        {
            return URL;
        }

        protected override byte[] createContent()
        {
            JSONRequest req = new JSONRequest(NewPin);
            MemoryStream mem = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
            ser.WriteObject(mem, req);
            
            return mem.ToArray();
        }

        protected override bool generateObjects(byte[] bytes)
        {
            bool status = false;
            MemoryStream mem = new MemoryStream(bytes);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));

            mem.Position = 0;
            try
            {
                // If ReadObject throws, Results keeps whatever it held before and only the raw
                // reply is traced, so check the returned status rather than Results alone.
                Results = (JSONResult)ser.ReadObject(mem);
                if (Results != null)
                {
                    status = true;
                }
            }
            catch (Exception)
            {
                Trace.Instance.TraceError("Invalid JSON response from server: " + CharacterEncoder.GetString(bytes));
            }

            return status;
        }

        private bool PrepareRequest(ServerLoginInfo serverInfo)
        {
            // Example: with Method set to changePIN, this gives
            // /rpc/auth/auth.rpc?method=changePIN.
            URL = strUrl + "?method=" + Method;
            return Initialize(serverInfo);
        }

    }
}
