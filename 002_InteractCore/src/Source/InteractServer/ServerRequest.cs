/*
 * Sends HTTP requests to a server and reads back the reply. CreateRequest stores the login info
 * and port, then builds an HttpWebRequest from the host, the port and the text returned by the
 * virtual requestDetails. Reading the Response property sends that request, records status, timing
 * and a failure message, and keeps the HttpWebResponse in a shared field that getResponseData and
 * getData later read and close, so the order is create, Response (or validResponse), then read.
 * Abort sets Cancel and aborts the live request under the same lock that guards request creation.
 * ViewPresenceCheck instead asks once for a fixed image under a given address and reports whether
 * the server answers 200 OK.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using Net = System.Net;
using Xml = System.Xml;

using Fensatix.Utility;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
#region ServerRequest:
/// <summary>
/// This class generates different HTTP requests for data.
/// </summary>
    public class ServerRequest
    {
        private const string HttpPrefix = "http://";
        private const string Colon = ":";

        /// <summary>
        /// Values returned by RequestMethod and copied onto HttpWebRequest.Method; the base class
        /// always uses GET.
        /// </summary>
        protected const string GETMETHOD = "GET";
        protected const string POSTMETHOD = "POST";

        /// <summary>
        /// Default request timeout in milliseconds, the unit HttpWebRequest.Timeout expects, so
        /// 45000 is 45 seconds.
        /// </summary>
        protected const int MaxTimeout = 45000;
        /// <summary>
        /// Backing flag for GetQuickFail and SetQuickFail; setting it also changes retryThisMany.
        /// </summary>
        private bool m_QuickFail = false;

        /// <summary>
        /// The enum's default value is Success, so serverLinkUp reports true before any request has
        /// been sent.
        /// </summary>
        private WebExceptionStatus linkStatus;
        /// <summary>
        /// Rebuilt by CreateHttpRequest on each create or retry, and aborted by Abort under Lock.
        /// </summary>
        protected HttpWebRequest httpRequest;
        /// <summary>
        /// Holds the last response Response obtained, including error responses carried by a
        /// WebException; getResponseData reads its body and closes it.
        /// </summary>
        protected HttpWebResponse httpResponse;
        private string tmpPassword;
        private string tmpUserAgent;
        private string m_ContentType;
        private string failureMessage;
        private Results failureResults;
        private bool tmpCancel;
        /// <summary>
        /// In this class these two are only read, in the trace written when a
        /// ProtocolViolationException is caught.
        /// </summary>
        protected int RequestStreamDataLength;
        protected bool RequestStreamWriteSuccess;

        /// <summary>
        /// Default attempt count for the Response loop; SetQuickFail(false) restores retryThisMany
        /// to this value.
        /// </summary>
        private static int Retries = 1;
        /// <summary>
        /// Server info and port are kept so the Response loop can rebuild the request on later
        /// attempts.
        /// </summary>
        private ServerLoginInfo tmpServerInfo;
        private int tmpServerPort;
        private int retryThisMany = Retries;
        /// <summary>
        /// Guards creation and abort of httpRequest so Abort cannot act on a half-built request.
        /// </summary>
        protected object Lock = new object();
        /// <summary>
        /// Milliseconds spent on the latest attempt; -1 means no attempt has finished yet.
        /// </summary>
        private int m_ResponseDuration = -1;

        public ServerRequest()
        {
        }

        /// <summary>
        /// Set from the WebException status on failure and reset to Success before each attempt;
        /// serverLinkUp interprets it.
        /// </summary>
        public WebExceptionStatus LinkStatusValue
        {
            get
            {
                return linkStatus;
            }
            protected set
            {
                linkStatus = value;
            }
        }

        /// <summary>
        /// Readable only inside this class, where BuildUriString passes it to requestDetails.
        /// </summary>
        public string Password
        {
            private get
            {
                return tmpPassword;
            }
            set
            {
                tmpPassword = value;
            }
        }

        /// <summary>
        /// Copied onto the request only when it is not null, so the platform default applies
        /// otherwise.
        /// </summary>
        internal string UserAgent
        {
            get
            {
                return tmpUserAgent;
            }
            set
            {
                tmpUserAgent = value;
            }
        }

        protected string ContentType
        {
            get
            {
                return m_ContentType;
            }
            set
            {
                m_ContentType = value;
            }
        }

        /// <summary>
        /// Cleared each time a WebException is handled, then filled according to the exception's
        /// status.
        /// </summary>
        public string FailureMessage
        {
            get
            {
                return failureMessage;
            }
            set
            {
                failureMessage = value;
            }
        }

        internal Results ErrorResults
        {
            get
            {
                return failureResults;
            }
            set
            {
                failureResults = value;
            }
        }

        /// <summary>
        /// Set by Abort; while true, request creation and body reading refuse to proceed and trace
        /// lines get the Aborted prefix.
        /// </summary>
        internal bool Cancel
        {
            get
            {
                return tmpCancel;
            }
            set
            {
                tmpCancel = value;
            }
        }

        /// <summary>
        /// Measured from just before GetResponse to the response or the exception, whichever comes
        /// first.
        /// </summary>
        public int ResponseDuration
        {
            get
            {
                return m_ResponseDuration;
            }
            private set
            {
                m_ResponseDuration = value;
            }
        }

        /// <summary>
        /// Derived classes override this to choose the HTTP verb used by CreateHttpRequest.
        /// </summary>
        protected virtual string RequestMethod
        {
            get
            {
                return GETMETHOD;
            }
        }

        /// <summary>
        /// Derived classes override this to change the timeout; ViewPresenceCheck sets its own
        /// timeout instead.
        /// </summary>
        protected virtual int Timeout
        {
            get
            {
                return MaxTimeout;
            }
        }

        /// <summary>
        /// Prefixes the message when Cancel is set so aborted requests can be told apart in the
        /// trace.
        /// </summary>
        private void TraceInfo(string message)
        {
            if (Cancel)
                message = "Aborted: " + message;

            Trace.Instance.TraceInformation(message);
        }

        private void TraceWarn(string message)
        {
            if (Cancel)
                message = "Aborted: " + message;

            Trace.Instance.TraceWarning(message);
        }


        /// <summary>
        /// Sends the prepared request up to retryThisMany times and returns the stored response;
        /// with no request it returns whatever httpResponse already holds without touching the
        /// network.
        /// </summary>
        protected virtual HttpWebResponse Response
        {
            get
            {
                if (httpRequest != null)
                {
                    // Cleared only by a WebException whose status is neither ProtocolError nor
                    // Timeout, which ends the loop early.
                    bool failure = true;
                    for (int i = 0; i < retryThisMany; ++i)
                    {
                        bool log = true;
                        // Start time used to compute ResponseDuration for this attempt.
                        DateTime t = DateTime.Now;
                        TraceInfo(string.Format("{0} link starting at {1} of {2}", GetType().Name, i, retryThisMany));
                        try
                        {
                            //if the server link is being re-initialized for a second time
                            if (i != 0)
                            {
                                // A sent HttpWebRequest cannot be sent again, so later attempts
                                // build a fresh one from the stored server info.
                                if (CreateHttpRequest() == false)
                                {
                                    TraceInfo(string.Format("{0} failed canceling during retry connection={1} of {2}", GetType().Name, i, retryThisMany));
                                    // Creation failed, typically because Cancel was set, so the
                                    // previous response is returned without another attempt.
                                    return httpResponse;
                                }
                                // Fixed 500 ms pause before each retry.
                                int sleepTime = 500;
                                if (sleepTime > 0)
                                {
                                    TraceInfo(string.Format("{0} failed retrying connection={1} of {2} in {3}ms", 
                                        GetType().Name, i, retryThisMany, sleepTime));
                                    System.Threading.Thread.Sleep(sleepTime);
                                }
                            }
                            // Reset first so a successful GetResponse leaves the status at
                            // Success.
                            linkStatus = WebExceptionStatus.Success;
                            //Generate a get or post Http request based on RequestMethod and return an HttpWebResponse.
                            WebResponse r = httpRequest.GetResponse();
                            // The cast yields null if the response is not HTTP.
                            httpResponse = r as System.Net.HttpWebResponse;
                            ResponseDuration = (int)(DateTime.Now - t).TotalMilliseconds;
                            TraceInfo(string.Format("{0} connection={1} of {2} Response Duration={3}", GetType().Name, i, retryThisMany, ResponseDuration));
                        }
                        catch (ProtocolViolationException pve)
                        {
                            // A protocol violation is logged with the request-stream state and
                            // rethrown to the caller rather than retried.
                            Trace.Instance.TraceError(string.Format("Pve: RequestStreamWriteSuccess: {0}, RequestStreamDataLength: {1}", RequestStreamWriteSuccess, RequestStreamDataLength));
                            Trace.Instance.TraceError(string.Format("ProtocolViolationException was {0}", pve));
                            throw pve;
                        }
                        catch (WebException e)
                        {
                            // Timing is recorded on failure too, so ResponseDuration covers
                            // timed-out attempts.
                            ResponseDuration = (int)(DateTime.Now - t).TotalMilliseconds;

                            if (e.Status != WebExceptionStatus.Success)
                            {
                                TraceInfo(string.Format("{0} connection={1} of {2} status={3}",
                                    GetType().Name, i, retryThisMany, e.Status));
                            }

                            failureMessage = string.Empty;
                            log = true;
                            LinkStatusValue = e.Status;
                            // Default outcome for this exception: only a ProtocolError keeps the
                            // loop going unless the switch below changes it.
                            failure = e.Status == WebExceptionStatus.ProtocolError ;
                            switch (e.Status)
                            {
                                // Timeouts are also treated as retryable.
                                case WebExceptionStatus.Timeout :
                                    failureMessage = "Server timeout";
                                    failure = true;
                                    break;
                                // Connect failures end the loop, since failure stays false here.
                                case WebExceptionStatus.ConnectFailure :
                                    failureMessage = "Server Connect Failure";
                                    break ;
                                default:
                                    // Other statuses may carry the server's error response; it is
                                    // kept so callers can inspect its status code.
                                    WebResponse wr = e.Response;
                                    httpResponse = wr as System.Net.HttpWebResponse;
                                    if (httpResponse != null)
                                    {
                                        // A 404 is not logged; any other HTTP status becomes the
                                        // failure message, e.g. a 500 yields Info, the code name,
                                        // then its description.
                                        if (httpResponse.StatusCode != System.Net.HttpStatusCode.NotFound)
                                        {
                                            failureMessage = "Info: " + httpResponse.StatusCode +
                                            " - " + httpResponse.StatusDescription;
                                        }
                                        else
                                        {
                                            log = false;
                                        }
                                    }
                                    else
                                    {
                                        // No HTTP response came back, so the whole exception text
                                        // becomes the message.
                                        failureMessage = e.ToString();
                                    }
                                    break;
                            }
                            // log is only cleared for a 404 response.
                            if (log)
                            {
                                LogRequestFailure();
                            }

                        }
                        // Leaves the loop once failure has been cleared.
                        if (!failure)
                        {
                            break;
                        }
                    }
                }
                return httpResponse;
            }
        }

        /// <summary>
        /// Hook for derived classes to report a failure differently; the base writes a warning
        /// trace.
        /// </summary>
        protected virtual void LogRequestFailure()
        {
            TraceWarn(failureMessage);
        }

        /// <summary>
        /// True for Success and for name-resolution, closed-connection, send and receive failures;
        /// false for every other status, such as Timeout, ConnectFailure or ProtocolError.
        /// </summary>
        public bool serverLinkUp()
        {
            bool linkUp = false;
            switch(LinkStatusValue)
            {
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.Success:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.ReceiveFailure:
                    linkUp = true;
                    break;
                default:
                    break;
            }
            return linkUp;
        }

        /// <summary>
        /// Each read calls Response and so sends the request again; true only for HTTP 200.
        /// </summary>
        protected virtual bool validResponse
        {
            get
            {
                HttpWebResponse r = Response;
                if (r != null)
                {
                    return r.StatusCode == HttpStatusCode.OK;
                }
                return false;
            }
        }

        /// <summary>
        /// Creates an HTTP request for a login.  The actual stream creation is done
        /// at a later time.  This call does not block on the network being available.
        /// </summary>
        /// <param name="serverInfo">The parameters used to create the login request.</param>
        /// <param name="port">The port to be used in the login request.</param>
        /// <returns>true/false indicating success of creating the login request.</returns>
        public bool CreateRequest(ServerLoginInfo serverInfo, int port)
        {
            // Stored before building so retries in Response can reuse them.
            tmpServerInfo = serverInfo;
            tmpServerPort = port;
            return CreateHttpRequest();
        }

        /// <summary>
        /// Creates an HTTP request for a login.  The actual stream creation is done
        /// at a later time. (serverInfo and port are maintained for retry attempts)
        /// </summary>
        /// <returns>true/false indicating success of creating the login request.</returns>
        private bool CreateHttpRequest()
        {
            // Holding Lock means Abort either runs before the request exists or sees the finished
            // one.
            lock (Lock)
            {
                if (!Cancel)
                {
                    // Cleared first so a cancelled or non-HTTP creation leaves no stale request
                    // behind.
                    httpRequest = null;
                    WebRequest request = WebRequest.Create(BuildUriString(tmpServerInfo, tmpServerPort));
                    // WebRequest.Create can return another subclass; only HTTP requests are
                    // configured and kept.
                    if (request is System.Net.HttpWebRequest)
                    {
                        httpRequest = request as System.Net.HttpWebRequest;
                        httpRequest.Method = RequestMethod;
                        httpRequest.Timeout = Timeout;
                        // HTTP/1.1 without keep-alive and with a zero body length; each request
                        // uses its own connection.
                        httpRequest.ProtocolVersion = HttpVersion.Version11;
                        httpRequest.KeepAlive = false;
                        httpRequest.ContentLength = 0;

                        // Only hosts containing a dot get an explicit proxy.
                        if (tmpServerInfo.Host.Contains("."))
                        {
                            IWebProxy proxy = httpRequest.Proxy;
                            if (proxy != null)
                            {
                                // Resolves the proxy URI for this request, then replaces the proxy
                                // with one at that address that does not bypass local hosts and
                                // uses the default credentials.
                                string proxyaddress = proxy.GetProxy(httpRequest.RequestUri).ToString();
                                Trace.Instance.TraceInformation(string.Format("~ Using proxy {0}", proxyaddress));
                                httpRequest.UseDefaultCredentials = false;
                                httpRequest.Proxy = new WebProxy(proxyaddress, false);
                                httpRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;
                            }
                        }
                        if (UserAgent != null)
                        {
                            httpRequest.UserAgent = UserAgent;
                        }
                    }
                }
            }
            // Cancel is read again after the lock, so an Abort during creation also yields false.
            return (Cancel == false) && (httpRequest != null);
        }

        /// <summary>
        /// Constructs the URI from the server params 
        /// </summary>
        /// <param name="serverInfo">The parameters used to create the uri.</param>
        /// <param name="port">port to use in the request</param>
        /// <returns>the URI as a string.</returns>
        protected string BuildUriString(ServerLoginInfo serverInfo, int port)
        {  
            // Builds scheme, host, a colon and the port, then appends requestDetails; with port 80
            // and empty details the result ends in the host, a colon and 80.
            StringBuilder uri = new StringBuilder("http://");
            uri.Append(serverInfo.Host);

            uri.Append(":");
            uri.Append(port);

            // Only the user name and Password reach derived classes through this call.
            uri.Append(requestDetails(serverInfo.User, Password));

            return uri.ToString();
        }

        /// <summary>
        /// Signals the server request to abort.
        /// </summary>
        public virtual void Abort()
        {
            // Set before taking the lock so a creation already waiting on it will see the cancel.
            Cancel = true;
            lock (Lock)
            {
                if (httpRequest != null)
                {
                    // Aborting makes a pending GetResponse throw a WebException, which the
                    // Response loop handles.
                    httpRequest.Abort();
                }
            }
        }

        /// <summary>
        /// This method is used by derived classes to specify their own parameters. 
        /// </summary>
        /// <param name="user">user name</param>
        /// <param name="pwd">password</param>
        /// <returns>string of request parameters</returns>
        protected virtual string requestDetails(string user, string pwd)
        {
            // The base request adds nothing after the port.
            return string.Empty;
        }

        protected virtual string GetSandBoxTag()
        {
            return string.Empty;
        }

        /// <summary>
        ///  Returns the response as a string.
        /// </summary>
        /// <returns>The response as a string.</returns>
        protected virtual string getData()
        {
            // Empty when no body could be read.
            byte[] data = getResponseData();
            if (data == null)
            {
                return string.Empty;
            }
            // Decoded as ASCII, so bytes above 127 become question marks.
            return System.Text.Encoding.ASCII.GetString(
                    data);
        }

        /// <summary>
        ///  Returns the response as array of bytes.
        /// </summary>
        /// <returns>The response as a array of bytes.</returns>
        protected virtual byte[] getResponseData()
        {
            // Stays null when there is no response or Cancel is set.
            byte[] results = null;

            if (httpResponse != null)
            {
                if (!Cancel)
                {
                    // ContentLength is -1 when the response gave no length.
                    long length = httpResponse.ContentLength;
 
                    //Get the stream associated with the response.
                    Stream responseStream = httpResponse.GetResponseStream();
                    try
                    {
                        // Without a known length the whole stream is copied into memory until it
                        // ends.
                        if (length < 0)
                        {
                            //Length is unknown, so read until the stream ends.
                            MemoryStream buffered = new MemoryStream();
                            responseStream.CopyTo(buffered);
                            results = buffered.ToArray();
                            return results;
                        }
                        // With a known length exactly that many bytes are read; a length of 0
                        // gives an empty array.
                        results = new byte[length];
                        // Counts the bytes still missing; with length 10 and a first read of 4, it
                        // drops to 6 and the next read starts at offset 4.
                        int offsetIndex = (int)length;
                        while (offsetIndex > 0)
                        {
                            //This loop ensures that all of the data is downloaded.
                            int bytesRead = responseStream.Read(results, (int)(length - offsetIndex), offsetIndex);
                            // The stream ended early; the general catch below turns this into a
                            // null result.
                            if (bytesRead <= 0)
                            {
                                throw new EndOfStreamException("Response ended before the expected length was read.");
                            }
                            offsetIndex -= bytesRead;
                        }
                    }
                    catch (ProtocolViolationException)
                    {
                        // Read errors are traced and reported as a null result rather than thrown.
                        results = null;
                        Trace.Instance.TraceWarning("Warning: ProtocolViolationException");
                    }
                    catch (Exception e)
                    {
                        results = null;
                        Trace.Instance.TraceWarning("Error - getResponseData() failed on " + GetType().Name + " Exception: " + e.Message);
                        Trace.Instance.TraceWarning("Error - getResponseData() failed on " + GetType().Name + " Exception: " + e.StackTrace);
                    }
                    finally
                    {
                        // Runs after every path, including the early return, so the response is
                        // closed once its body is read.
                        responseStream.Close();
                        httpResponse.Close();
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Get the flag for quick fail.
        /// </summary>
        /// <returns>Return true if Quick fail enabled.</returns>
        public bool GetQuickFail()
        {
            return m_QuickFail;
        }

        /// <summary>
        /// Set the flag to enable retries or not.
        /// </summary>
        public void SetQuickFail(bool value)
        {
            m_QuickFail = value;
            // Quick fail limits Response to a single attempt; otherwise it uses Retries.
            retryThisMany = m_QuickFail ? 1 : Retries;
        }

    }
    #endregion  // ServerRequest:

    #region ViewPresenceCheck
    /// <summary>
    /// Checks whether a view server answers by requesting a fixed image beneath a given address,
    /// with one attempt and no retry.
    /// </summary>
    public class ViewPresenceCheck : ServerRequest
    {
        /// <summary>
        /// Timeout in milliseconds for the presence check, 15 seconds.
        /// </summary>
        private const int defaultTimeout = 15000;
        /// <summary>
        /// Appended directly to the address, so the address should not end with a slash.
        /// </summary>
        private const string picturePath = "/images/bullet.png";
        /// <summary>
        /// Format strings whose placeholder receives the checked address.
        /// </summary>
        private const string pass = "View server {0} found";
        private const string fail = "View server {0} could not be accessed"; 

        public ViewPresenceCheck()
        {
        }
        /// <summary>
        /// Gets the response to the image request.
        /// </summary>
        protected override  HttpWebResponse Response
        {
            get
            {
                // Cleared first so a missing request returns null instead of an older response.
                httpResponse = null;
                if (httpRequest != null)
                {
                    try
                    {
                        // Reset before sending so a success leaves Success as the status.
                        LinkStatusValue = WebExceptionStatus.Success;
                        httpResponse = httpRequest.GetResponse() as System.Net.HttpWebResponse;
                    }
                    catch (WebException e)
                    {
                        FailureMessage = string.Empty;
                        LinkStatusValue = e.Status;
                        // Keeps an error response so validResponse can still read its status code;
                        // no failure is traced here.
                        httpResponse = e.Response as System.Net.HttpWebResponse;
                        if (httpResponse != null)
                        {
                            if (httpResponse.StatusCode != System.Net.HttpStatusCode.NotFound)
                            {
                                FailureMessage = "Info: " + httpResponse.StatusCode +
                                " - " + httpResponse.StatusDescription;
                            }
                        }
                        else
                        {
                            FailureMessage = e.ToString();
                        }
                    }
                }
                return httpResponse;
            }
        }

        /// <summary>
        /// Builds the request, sends it through validResponse and closes the response; returns
        /// false without a trace when the request could not be created.
        /// </summary>
        internal bool CheckPresence(string address)
        {
            bool found = false;
            if (CreateRequest(address))
            {
                // validResponse calls the overridden Response, so only a single attempt is made.
                found = this.validResponse;
                if (httpResponse != null)
                {
                    // Closes the response since the body is not read.
                    httpResponse.Close();
                }
                string s = found ? pass : fail;
                Trace.Instance.TraceInformation(string.Format(s, address));
            }
            return found;
        }

        public bool CreateRequest(string address)
        {
            lock (Lock)
            {
                if (!Cancel)
                {
                    httpRequest = null;
                    // Sets the process-wide certificate callback, which then applies to every
                    // HTTPS request made through ServicePointManager.
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertificates;
                    // The image path is concatenated to the address as given.
                    WebRequest request = WebRequest.Create(address + picturePath);
                    if (request is System.Net.HttpWebRequest)
                    {
                        httpRequest = request as System.Net.HttpWebRequest;
                        httpRequest.Method = RequestMethod;
                        // Uses the 15-second check timeout rather than the virtual Timeout.
                        httpRequest.Timeout = defaultTimeout;

                    }
                }
            }
            // False if Abort ran or the address did not produce an HTTP request.
            return (Cancel == false) && (httpRequest != null);
        }

        public bool AcceptAllCertificates(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, 
                                           System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when the platform reported no policy errors, the same
            // outcome as default validation.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

    }
    #endregion  // ViewPresenceCheck

}
