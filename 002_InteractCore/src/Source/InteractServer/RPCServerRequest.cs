using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Fensatix.Utility;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// A request to the server's RPC service: the body from createContent is posted to URL,
    /// a digest challenge (401) is answered once with the login's credentials, and the
    /// reply body goes to generateObjects.
    ///
    /// Older services answer in a key/value text instead of JSON:
    ///   {
    ///   key:"value"
    ///   list:["a","b"]
    ///   }
    /// one pair per line; a value may itself hold such blocks. The parse helpers below read it.
    /// </summary>
    public abstract class RPCServerRequest : ServerRequest
    {
        /// <summary>
        /// Port of the server's RPC service
        /// </summary>
        public const int DefaultRpcPort = 80;

        private const string AuthenticateHeader = "WWW-Authenticate";
        protected const string AuthorizationHeader = "Authorization";

        /// <summary>
        /// Path the server's RPC services sit under (they sit at the root of the server)
        /// </summary>
        protected const string SERVLET_PATH_PREFIX = "";
        private const string JsonContentType = "application/json";

        /// <summary>
        /// Static, so the port is shared by every request.
        /// </summary>
        private static int rpcPort = DefaultRpcPort;

        private ServerLoginInfo serverInfo;
        private byte[] sentContent;

        protected RPCServerRequest()
        {
            authRequest = new RpcAuthentication();
        }

        /// <summary>
        /// Port the RPC requests go to (a setting of the client)
        /// </summary>
        public static int RpcPort
        {
            get { return rpcPort; }
            // Zero or a negative port falls back to 80.
            set { rpcPort = value > 0 ? value : DefaultRpcPort; }
        }

        /// <summary>
        /// The RPC method name
        /// </summary>
        protected string Method { get; set; }

        /// <summary>
        /// Path (and query) of the request on the server
        /// </summary>
        protected string URL { get; set; }

        /// <summary>
        /// Path of a key/value request; with RequestKey it makes URL
        /// </summary>
        protected string InvokeURL { get; set; }

        /// <summary>
        /// Request name of a key/value request
        /// </summary>
        protected string RequestKey { get; set; }

        /// <summary>
        /// The digest answer of this request
        /// </summary>
        protected RpcAuthentication authRequest;

        /// <summary>
        /// The login the request was prepared with
        /// </summary>
        protected ServerLoginInfo ServerInfo
        {
            get { return serverInfo; }
        }

        protected override string RequestMethod
        {
            get { return POSTMETHOD; }
        }

        /// <summary>
        /// Prepare the HTTP request for the server of serverInfo
        /// </summary>
        public virtual bool Initialize(ServerLoginInfo serverInfo)
        {
            // Fails on a missing login or host.
            if (serverInfo == null || string.IsNullOrEmpty(serverInfo.Host))
                return false;
            this.serverInfo = serverInfo;
            // a service account (BLF legend) carries its password only in the form sent to the server
            Password = string.IsNullOrEmpty(serverInfo.Password) ? serverInfo.EncryptedPass : serverInfo.Password;
            // URL is built only when a subclass has not set it. Example: InvokeURL "/svc" with
            // RequestKey "list" gives "/svc?method=list"; with no key it is just "/svc".
            if (string.IsNullOrEmpty(URL) && !string.IsNullOrEmpty(InvokeURL))
            {
                URL = string.IsNullOrEmpty(RequestKey) ? InvokeURL : InvokeURL + "?method=" + RequestKey;
            }
            return CreateRequest(serverInfo, RpcPort);
        }

        /// <summary>
        /// Send the request and read the reply. handler keeps count of refused credentials.
        /// </summary>
        public virtual InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            if (httpRequest == null || serverInfo == null)
                return InvokeResult.NotInitialized;
            if (Cancel)
                return InvokeResult.Aborted;

            // A null body is sent as empty. The stored body is the one after processEncryption.
            byte[] content = createContent() ?? new byte[0];
            processEncryption(true, ref content);
            sentContent = content;

            HttpWebResponse response = Send();
            // A 401 is answered once. The challenge is read before the response is closed, and a
            // fresh request is created because a web request cannot be sent twice.
            if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
            {
                string challenge = response.Headers[AuthenticateHeader];
                response.Close();
                response = null;
                if (!string.IsNullOrEmpty(challenge) && PrepareDigest(challenge) && CreateRequest(serverInfo, RpcPort))
                {
                    // The body is built and passed through processEncryption again for the new
                    // request.
                    sentContent = createContent() ?? new byte[0];
                    processEncryption(true, ref sentContent);
                    response = Send();
                }
                // A second 401, or a challenge that cannot be answered, goes to the handler.
                // Without a handler the result is Unauthorized.
                if (response == null || response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    response?.Close();
                    InvokeResult refused = handler == null ? InvokeResult.Unauthorized : handler.Refused(this);
                    return refused;
                }
            }

            if (response == null)
            {
                // LinkStatusValue comes from the failed send. Timeouts, failed connections and
                // unresolved names count as a lost server; anything else is a plain failure.
                return (LinkStatusValue == WebExceptionStatus.Timeout || LinkStatusValue == WebExceptionStatus.ConnectFailure
                        || LinkStatusValue == WebExceptionStatus.NameResolutionFailure)
                    ? InvokeResult.SERVER_CONNECTION_FAIL : InvokeResult.Failure;
            }
            if (!validResponse)
            {
                HttpStatusCode status = response.StatusCode;
                response.Close();
                // A 503 maps to TempUnavailable, and any other invalid reply maps to Failure.
                return status == HttpStatusCode.ServiceUnavailable ? InvokeResult.TempUnavailable : InvokeResult.Failure;
            }

            byte[] data = getResponseData() ?? new byte[0];
            processEncryption(false, ref data);
            // The handler hears of acceptance before the body is read, so a reply that
            // generateObjects rejects still counts as accepted credentials.
            handler?.Accepted(this);
            return generateObjects(data) ? InvokeResult.Success : InvokeResult.Failure;
        }

        private HttpWebResponse Send()
        {
            try
            {
                // Every request goes out as JSON, key/value services included. Headers are added
                // before the body stream is opened, since they cannot change after that.
                httpRequest.ContentType = JsonContentType;
                addHeaderData();
                // ContentLength is set even for an empty body. The stream is opened only when
                // there is something to write.
                httpRequest.ContentLength = sentContent.Length;
                if (sentContent.Length > 0)
                {
                    using (Stream body = httpRequest.GetRequestStream())
                    {
                        body.Write(sentContent, 0, sentContent.Length);
                    }
                    RequestStreamDataLength = sentContent.Length;
                    RequestStreamWriteSuccess = true;
                }
            }
            catch (WebException e)
            {
                // A failed send yields null and leaves the reason here for Invoke.
                LinkStatusValue = e.Status;
                Trace.Instance.TraceWarning(GetType().Name + " could not send: " + e.Message);
                return null;
            }
            return Response;
        }

        private bool PrepareDigest(string challenge)
        {
            // Uses the same password fallback as Initialize. The digest covers the request path
            // from requestDetails, and an unparsable challenge stops the retry.
            string password = string.IsNullOrEmpty(serverInfo.Password) ? serverInfo.EncryptedPass : serverInfo.Password;
            Digest digest = new Digest
            {
                UserName = serverInfo.User,
                Password = password,
                Method = RequestMethod,
                URL = requestDetails(serverInfo.User, password)
            };
            if (!digest.ParseData(challenge))
                return false;
            authRequest.Digest = digest;
            return true;
        }

        protected override string requestDetails(string user, string pwd)
        {
            return URL ?? string.Empty;
        }

        /// <summary>
        /// The request body (none by default)
        /// </summary>
        protected virtual byte[] createContent()
        {
            return null;
        }

        /// <summary>
        /// Read the reply body; true when it held what the request asked for (here: a reply came)
        /// </summary>
        protected virtual bool generateObjects(byte[] bytes)
        {
            // Invoke never passes null, so by default any reply counts as success.
            return bytes != null;
        }

        /// <summary>
        /// Add headers to the request: the digest answer once the server asked for one
        /// </summary>
        protected virtual void addHeaderData()
        {
            // No Authorization header is sent until a challenge has been parsed, so the first send
            // goes without one. The answer is recomputed for each send.
            if (authRequest.Digest != null && authRequest.Digest.Nonce != null)
            {
                httpRequest.Headers[AuthorizationHeader] = authRequest.Digest.ComputeDigestResponse();
            }
        }

        /// <summary>
        /// Encrypt the body before sending (encrypt) or decrypt the reply; plain by default
        /// </summary>
        protected virtual void processEncryption(bool encrypt, ref byte[] data)
        {
        }

        #region key/value text
        /// <summary>
        /// Read the next { } block of content into key/values (string values without their quotes)
        /// and remove it from content; null when content holds no further block.
        /// </summary>
        protected Dictionary<string, string> parseKeyValues(ref string content)
        {
            return ReadBlock(ref content, true);
        }

        /// <summary>
        /// As parseKeyValues, keeping the values as written (quotes included)
        /// </summary>
        protected Dictionary<string, string> FormParameters(ref string content)
        {
            return ReadBlock(ref content, false);
        }

        /// <summary>
        /// Number of { } blocks at the top of data
        /// </summary>
        protected int getRecordCount(string data)
        {
            // Counts top-level blocks only. Braces inside quotes are ignored, and a backslash in
            // quotes skips the next character. Example: {a:"}"}{b:{c:1}} gives 2.
            int count = 0;
            int depth = 0;
            bool quoted = false;
            for (int i = 0; data != null && i < data.Length; i++)
            {
                char c = data[i];
                if (quoted)
                {
                    if (c == '\\')
                        i++;
                    else if (c == '"')
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == '{' && depth++ == 0)
                    count++;
                else if (c == '}' && depth > 0)
                    depth--;
            }
            return count;
        }

        protected static string removeQuotes(string value)
        {
            if (value == null)
                return null;
            string text = value.Trim();
            // Only one pair of outer quotes is removed, and only when both ends have one; "a stays
            // as it is.
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
                text = text.Substring(1, text.Length - 2);
            return text;
        }

        /// <summary>
        /// Undo the escapes of a value (\" \\ \n \r \t and %XX)
        /// </summary>
        protected static string unescape(string value)
        {
            if (value == null)
                return null;
            // Backslash escapes are resolved before percent-decoding. Example: a\"b%20c becomes
            // a"b c. A lone trailing backslash is kept.
            StringBuilder text = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char next = value[++i];
                    switch (next)
                    {
                        case 'n': text.Append('\n'); break;
                        case 'r': text.Append('\r'); break;
                        case 't': text.Append('\t'); break;
                        default: text.Append(next); break;
                    }
                }
                else
                {
                    text.Append(c);
                }
            }
            return Uri.UnescapeDataString(text.ToString());
        }

        /// <summary>
        /// The items of a list value ["a","b"] (or a,b)
        /// </summary>
        protected static string[] parseStringArray(string value)
        {
            // Null, blank and [] give an empty array. Commas inside quotes do not split, quotes
            // are dropped and items are trimmed: ["a","b,c", d] gives a, b,c and d. A trailing
            // comma yields an empty last item.
            if (value == null)
                return new string[0];
            string text = value.Trim();
            if (text.StartsWith("[") && text.EndsWith("]"))
                text = text.Substring(1, text.Length - 2);
            if (text.Trim().Length == 0)
                return new string[0];

            List<string> items = new List<string>();
            StringBuilder item = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '\\' && i + 1 < text.Length)
                        item.Append(text[++i]);
                    else if (c == '"')
                        quoted = false;
                    else
                        item.Append(c);
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    items.Add(item.ToString().Trim());
                    item.Clear();
                }
                else
                    item.Append(c);
            }
            items.Add(item.ToString().Trim());
            return items.ToArray();
        }

        protected static string[] generateStringArray(string value)
        {
            return parseStringArray(value);
        }

        protected static int[] generateIntArray(string value)
        {
            // Items are parsed with the invariant culture. An empty or non-numeric item throws
            // FormatException, and an out-of-range one throws OverflowException.
            return Array.ConvertAll(parseStringArray(value), s => int.Parse(s, CultureInfo.InvariantCulture));
        }

        protected static long[] generateLongArray(string value)
        {
            return Array.ConvertAll(parseStringArray(value), s => long.Parse(s, CultureInfo.InvariantCulture));
        }

        protected static short[] generateShortArray(string value)
        {
            // Example: an item of 40000 overflows a short.
            return Array.ConvertAll(parseStringArray(value), s => short.Parse(s, CultureInfo.InvariantCulture));
        }

        private static Dictionary<string, string> ReadBlock(ref string content, bool stripQuotes)
        {
            if (content == null)
                return null;
            // Text before the first { is skipped.
            int start = content.IndexOf('{');
            if (start < 0)
                return null;

            Dictionary<string, string> values = new Dictionary<string, string>();
            int i = start + 1;
            while (i < content.Length)
            {
                // skip separators
                while (i < content.Length && (char.IsWhiteSpace(content[i]) || content[i] == ','))
                    i++;
                if (i >= content.Length)
                    break;
                if (content[i] == '}')
                {
                    i++;
                    // content keeps what follows the block, so the next call reads the next block.
                    // Example: {name:"x", list:[1,2]} followed by more text gives name=x and
                    // list=[1,2], leaving the rest.
                    content = content.Substring(i);
                    return values;
                }

                int colon = content.IndexOf(':', i);
                // A pair without a colon ends the block early.
                if (colon < 0)
                    break;
                string key = removeQuotes(content.Substring(i, colon - i));
                i = colon + 1;
                while (i < content.Length && content[i] == ' ')
                    i++;

                int valueStart = i;
                int depth = 0;
                bool quoted = false;
                // A value ends at a newline, comma or } outside quotes and nested brackets, so
                // nested blocks and lists stay whole. The closing } is not consumed here, so the
                // loop above sees it and ends the block.
                for (; i < content.Length; i++)
                {
                    char c = content[i];
                    if (quoted)
                    {
                        if (c == '\\')
                            i++;
                        else if (c == '"')
                            quoted = false;
                    }
                    else if (c == '"')
                        quoted = true;
                    else if (c == '{' || c == '[')
                        depth++;
                    else if ((c == '}' || c == ']') && depth > 0)
                        depth--;
                    else if (depth == 0 && (c == '\n' || c == ',' || c == '}'))
                        break;
                }
                // Math.Min guards against an escape that stepped past the end.
                string value = content.Substring(valueStart, Math.Min(i, content.Length) - valueStart).Trim();
                // A repeated key keeps its last value.
                values[key] = stripQuotes ? removeQuotes(value) : value;
            }

            // no closing brace: the block is what is left
            content = string.Empty;
            // An unclosed block with no pairs gives null.
            return values.Count > 0 ? values : null;
        }
        #endregion

        /// <summary>
        /// The digest state of a request
        /// </summary>
        protected class RpcAuthentication
        {
            public Digest Digest { get; set; }
        }
    }
}
