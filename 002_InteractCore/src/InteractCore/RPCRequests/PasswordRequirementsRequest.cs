/*
 * Fetches the server's password rules, such as length limits and required character classes, from
 * the password-reset endpoint. Invoke2 sets Method, builds the URL from it and initializes,
 * returning RESULT_COMMANDFAILED without sending if that fails. This class does not override
 * createContent. generateObjects parses the JSON reply into Results for callers to read.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
    public class GetPasswordRequirementsRequest : RPCServerRequest
    {
        const string strMethod = "getPasswordRequirements";
        const string strNewUrl = "/rpc/auth/authPwResetException.rpc";
        private JSONResult mResult;

        [DataContract]
        public class JSONResult
        {
            [DataMember(Name = "result")]
            internal string Result { get; set; }

            [DataMember(Name = "reasonCode")]
            internal string ReasonCode { get; set; }

            [DataMember(Name = "reason")]
            internal string Reason { get; set; }

            /// <summary>
            /// Each entry names a class, the characters in it and how many of them are needed; the
            /// array stays null when the reply has no characterClasses field.
            /// </summary>
            [DataMember(Name = "characterClasses")]
            internal JSONCharacterClass[] CharacterClasses;

            /// <summary>
            /// The numeric limits are kept as the strings the server sent, so callers must parse
            /// them before comparing lengths or counts.
            /// </summary>
            [DataMember(Name = "minimumUsedClassCount")]
            internal string MinimumUsedClassCount;

            [DataMember(Name = "minimumLength")]
            internal string MinimumLength;

            [DataMember(Name = "maximumLength")]
            internal string MaximumLength;

        }

        [DataContract]
        public class JSONCharacterClass
        {
            [DataMember(Name = "className")]
            internal string ClassName;

            [DataMember(Name = "characters")]
            internal string Characters;

            [DataMember(Name = "atLeast")]
            internal string AtLeast;
        }


        internal JSONResult Results { get { return mResult; } private set { mResult = value; } }

        public GetPasswordRequirementsRequest()
        {
        }

        /// <summary>
        /// Method must be assigned before PrepareRequest because the URL query is built from it,
        /// giving ?method=getPasswordRequirements.
        /// </summary>
        internal InvokeResult Invoke2(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
        {
            Method = strMethod;
            if (!PrepareRequest(serverInfo))
            {
                return InvokeResult.RESULT_COMMANDFAILED;
            }

            return base.Invoke(handler);
        }

        /// <summary>
        /// The user and password arguments are not used; only the prepared URL is returned.
        /// </summary>
        protected override string requestDetails(string user, string pwd)
        {
            return URL;
        }

        protected override bool generateObjects(byte[] bytes)
        {
            bool status = false;
            MemoryStream mem = new MemoryStream(bytes);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));

            mem.Position = 0;
            try
            {
                Results = (JSONResult)ser.ReadObject(mem);
                if (Results != null)
                {
                    status = true;
                }
            }
            catch (Exception e)
            {
                // Unlike the other auth requests, this one also traces the exception message
                // alongside the raw reply; Results keeps its previous value when parsing fails.
                Trace.Instance.TraceError("Invalid JSON response from server: " + CharacterEncoder.GetString(bytes));
                Trace.Instance.TraceError("   Exception: " + e.Message);
            }

            return status;
        }

        private bool PrepareRequest(ServerLoginInfo serverInfo)
        {
            URL = strNewUrl + "?method=" + Method;
            return Initialize(serverInfo);
        }

    }
}
