/*
 * Writes verbose traces of contacts RPC request and response bodies, shortening selected values
 * first. LogRequest and LogResponse decode the bytes through GetJsonString. A regex there finds
 * each "key":"string value" pair, and a match evaluator keeps the pair as it is unless the key is
 * listed and the value is not blank.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Fensatix.Interact.Data;
using System.Text;
using Fensatix.Utility;
using System.Threading;
using Fensatix.Interact.Utility;
using System.Linq;

namespace Fensatix.Interact.Server.RPC.Contacts {
    public abstract class ContactsRpcServerRequest : RPCServerRequest {
        /// <summary>
        /// Only pairs whose value is a quoted string match. The value group accepts backslash
        /// escapes, so an escaped quote does not end the match early; object and number values are
        /// never shortened.
        /// </summary>
        private static readonly Regex RegXPassword =
         new Regex(StringSurroundedByValue("(?<key>[^\"]+)")
         + "\\s*:\\s*"
         + StringSurroundedByValue("(?<value>(?:[^\"\\\\]|\\\\.)*)"));

        /// <summary>
        /// Keys whose string values get shortened in the trace; Contains compares them exactly and
        /// case-sensitively.
        /// </summary>
        private static readonly string[] NoLog = new string[] {
            "libraryContactUpdateReq",
            "getContactUpdatesReq",
            "getConnectionsReq",
            "contactSetReq",
            "contactGetReq",
            "contactImageUpdateReq",
            "contactListReq",
            "contactsDelReq",
            "contactsRestartReq",
            "connectionRulesUpdateReq",
            "contactSearchReq",
            "directorySearchReq"
        };

        /// <summary>
        /// Initializes a new instance of the ContactsRpcServerRequest class.
        /// </summary>
        protected ContactsRpcServerRequest() {
        }

        /// <summary>
        /// The time to wait for a response before timing out.
        /// </summary>
        protected override int Timeout { get { return 60 * 1000; } }

        protected void LogRequest(byte[] bytes) {
            // Any failure while decoding or masking is swallowed and logged as a short line, so
            // tracing never throws into the caller.
            try {
                Trace.Instance.TraceVerbose("request for method " + Method + ":\n" + GetJsonString(bytes));
            } catch {
                Trace.Instance.TraceVerbose("request for method " + Method + " - failed to log async content");
            }
        }

        protected void LogResponse(byte[] bytes) {
            try {
                Trace.Instance.TraceVerbose("response for method " + Method + ":\n" + GetJsonString(bytes));
            } catch {
                Trace.Instance.TraceVerbose("response for method " + Method + " - failed to log async content");
            }
        }

        protected string GetJsonString(byte[] bytes) {
            string tempString = CharacterEncoder.GetString(bytes);
            return RegXPassword.Replace(tempString, RemoveContentAfterColon);
        }

        private static string RemoveContentAfterColon(Match m) {
            string key = m.Groups["key"].Value;
            string value = m.Groups["value"].Value;

            // Blank values and unlisted keys return the whole original match unchanged.
            if (string.IsNullOrWhiteSpace(value) || !IsInNoLogList(key)) {
                return m.Groups[0].Value;
            }

            // For this key only the length is kept, e.g. a 5000-character value logs "would have
            // printed 5000 bytes".
            if (key == "libraryContactUpdateReq") {
                return string.Format("{0}: would have printed {1} bytes of data but was ignored", key, value.Length);
            }

            // Keeps the first text element, so "contactGetReq":"abc" becomes
            // "contactGetReq":"a"...[SNIPPED]; a surrogate pair or combining mark stays whole.
            string textElement = StringInfo.GetNextTextElement(value, 0);
            return "\"" + key + "\":\"" + textElement + "\"...[SNIPPED]";
        }

        private static string StringSurroundedByValue(string unsurroundedValue) {
            return "\"" + unsurroundedValue + "\"";
        }

        private static bool IsInNoLogList(string key) {
            return NoLog.Contains(key) == true;
        }
    }
}
