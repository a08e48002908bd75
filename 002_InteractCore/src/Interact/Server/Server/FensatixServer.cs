using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The phone-system server as the client sees it: login, configuration, licences,
    /// features, and the running of RPC requests with the login's credentials.
    /// </summary>
    public abstract class FensatixServer
    {
        /// <summary>
        /// The server of this session
        /// </summary>
        public static FensatixServer Instance
        {
            get { return FensatixServerImpl.Instance; }
        }

        /// <summary>
        /// The user name of this session (names the user's folders)
        /// </summary>
        public static string TheUsernameThatIUseInPathsAsFirstDirectory
        {
            get
            {
                ServerLoginInfo login = FensatixServerImpl.Instance.Login;
                return login == null ? string.Empty : login.User;
            }
        }

        /// <summary>
        /// The login (user, password, the host that answered)
        /// </summary>
        public abstract ServerLoginInfo Login { get; set; }

        /// <summary>
        /// Same as Login: the credentials RPC requests use
        /// </summary>
        public ServerLoginInfo Credentials
        {
            get { return Login; }
        }

        public abstract ServerConfig Config { get; }

        /// <summary>
        /// The context RPC requests run in (the main window registers itself)
        /// </summary>
        public RpcContext RpcContext { get; set; }

        /// <summary>
        /// Folder of this user's settings for this server
        /// </summary>
        public string SettingsPath
        {
            get
            {
                string root = Fensatix.Utility.ApplicationHelper.LocalApplicationDataPath;
                string user = TheUsernameThatIUseInPathsAsFirstDirectory;
                string server = Address ?? string.Empty;
                foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                {
                    user = user.Replace(c, '_');
                    server = server.Replace(c, '_');
                }
                return System.IO.Path.Combine(root, user, server);
            }
        }
        public abstract Version ServerVersion { get; }

        /// <summary>
        /// Identity of the server (the address it answered on)
        /// </summary>
        public abstract string MAC { get; }

        public abstract string Address { get; }
        public abstract string ServerFriendlyName { get; }
        public abstract List<ServerLicense> Licenses { get; }
        public abstract User CurrentUser { get; }
        public abstract List<User> Users { get; }
        public abstract string ExternalPrefix { get; }

        /// <summary>
        /// Log in and read the configuration
        /// </summary>
        public abstract Results Initialize(ServerLoginInfo login);

        /// <summary>
        /// Read the configuration again (e.g. after the phone reconnected)
        /// </summary>
        public abstract InvokeResult ReloadConfig(ServerLoginInfo login);

        public abstract bool FeatureAllowed(ServerFeature feature);
        public abstract List<Handset> GetHandsets();
        public abstract bool IsParkOrbit(string number);

        /// <summary>
        /// Run requests with this session's credentials: a refused login is read again and the requests
        /// run once more; a second refusal ends the session's authentication (AuthenticationFailed).
        /// </summary>
        public abstract void DoWithAuthenticationErrorHandling(Action<AuthenticationErrorHandler> requests);

        public void Invoke(Action<AuthenticationErrorHandler> requests)
        {
            DoWithAuthenticationErrorHandling(requests);
        }

        public void DoRequestWithErrorHandling(Action<AuthenticationErrorHandler> requests)
        {
            DoWithAuthenticationErrorHandling(requests);
        }

        /// <summary>
        /// The server refused this session's credentials for good
        /// </summary>
        public event EventHandler AuthenticationFailed;

        protected void OnAuthenticationFailed()
        {
            AuthenticationFailed?.Invoke(this, EventArgs.Empty);
        }
    }
}
