using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Asks the server to send the user's notification e-mail (voicemail and alert notices) to the address given.
    /// Request {"emailAddress":".."}; reply {"result":"success"} or a reasonCode and reason.
    /// </summary>
    public class NotificationEmailRequest : RPCServerRequest
    {
        const string strMethod = "sendNotificationEmail";
        const string strUrl = "/rpc/amds/notification.rpc";
        const string strSuccess = "success";

        [DataContract]
        public class JSONResult
        {
            [DataMember(Name = "result")]
            internal string Result { get; set; }

            [DataMember(Name = "reasonCode")]
            public string ReasonCode { get; set; }

            [DataMember(Name = "reason")]
            public string Reason { get; set; }

            public bool Success
            {
                get { return Result == strSuccess; }
            }
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "emailAddress")]
            internal string EmailAddress;

            internal JSONRequest(string emailAddress)
            {
                EmailAddress = emailAddress;
            }
        }

        public JSONResult Results { get; private set; }

        public string EmailAddress { private get; set; }

        /// <summary>
        /// Send with the session's login (or the handler's); Success only when the server sent the e-mail
        /// </summary>
        public InvokeResult Send(AuthenticationErrorHandler handler)
        {
            ServerLoginInfo login = handler == null ? FensatixServerImpl.Instance.Login : handler.Credentials;
            Method = strMethod;
            URL = strUrl + "?method=" + Method;
            if (!Initialize(login))
                return InvokeResult.InitializationError;

            InvokeResult result = base.Invoke(handler);
            if (result == InvokeResult.Success && (Results == null || !Results.Success))
            {
                Trace.Instance.TraceWarning("Notification e-mail not sent: " + (Results == null ? string.Empty : Results.Reason));
                result = InvokeResult.Failure;
            }
            return result;
        }

        protected override string requestDetails(string user, string pwd)
        {
            return URL;
        }

        protected override byte[] createContent()
        {
            MemoryStream mem = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
            ser.WriteObject(mem, new JSONRequest(EmailAddress));

            return mem.ToArray();
        }

        protected override bool generateObjects(byte[] bytes)
        {
            MemoryStream mem = new MemoryStream(bytes);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));
            try
            {
                Results = (JSONResult)ser.ReadObject(mem);
            }
            catch (Exception)
            {
                Trace.Instance.TraceError("Invalid JSON response from server: " + CharacterEncoder.GetString(bytes));
            }

            return Results != null;
        }
    }
}
