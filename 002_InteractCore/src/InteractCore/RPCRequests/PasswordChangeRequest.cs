/*
 * Asks the server's password-reset endpoint to change the password and keeps the JSON reply in
 * Results. Invoke3 sets Method, builds the URL from it and initializes against the server. If that
 * fails, it returns RESULT_COMMANDFAILED without sending; otherwise the base invoke runs.
 * createContent serializes NewPassword as the body, and generateObjects parses the reply,
 * returning false when the reply is unparsable or null.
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

namespace Fensatix.Interact.Server
{
    public class PasswordChangeRequest : RPCServerRequest
    {
        const string strMethod = "changePassword";
        const string strNewUrl = "/rpc/auth/authPwResetException.rpc";
        private JSONResult mResult;

        /// <summary>
        /// Unlike the PIN reply, this type has no success or message helpers, so callers compare
        /// Result and read ReasonCode and Reason themselves.
        /// </summary>
        [DataContract]
        internal class JSONResult
        {
            [DataMember(Name = "result")]
            internal string Result { get; set; }

            [DataMember(Name = "reasonCode")]
            internal string ReasonCode { get; set; }

            [DataMember(Name = "reason")]
            internal string Reason { get; set; }
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "newPassword")]
            internal string NewPassword;

            internal JSONRequest(string pass)
            {
                NewPassword = pass;
            }
        }

        internal JSONResult Results { get { return mResult; } private set { mResult = value; } }
        private string mNewPassword;
        /// <summary>
        /// Write-only from outside; set it before Invoke3 so createContent has a value to send,
        /// since a null value is serialized as "newPassword":null.
        /// </summary>
        public string NewPassword { private get { return mNewPassword; } set { mNewPassword = value; } }

        public PasswordChangeRequest()
        {
        }

        internal InvokeResult Invoke3(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
        {
            Method = strMethod;
            if (!PrepareRequest(serverInfo))
            {
                return InvokeResult.RESULT_COMMANDFAILED;
            }

            return base.Invoke(handler);
        }

        protected override string requestDetails(string user, string pwd)
        {
            return URL;
        }

        protected override byte[] createContent()
        {
            // Example: NewPassword "abc" yields the UTF-8 JSON body {"newPassword":"abc"}.
            JSONRequest req = new JSONRequest(NewPassword);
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
                // If deserialization throws, Results keeps whatever it held before, so a reused
                // instance can still expose an earlier reply; the raw bytes are traced instead.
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
            // Gives /rpc/auth/authPwResetException.rpc?method=changePassword, the same endpoint
            // that the password requirements request uses.
            URL = strNewUrl + "?method=" + Method;
            return Initialize(serverInfo);
        }

    }
}
