using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Utility;
using App;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The session's server: logs in by reading the configuration block (probing the server's
    /// known addresses), reads the server version, claims and checks licences through
    /// ServerLicenseManager, and runs the softphone's SIP route checks.
    /// </summary>
    public class FensatixServerImpl : FensatixServer
    {
        private const string LicenseTypePrefix = "CATS/";
        /// <summary>
        /// A single instance; the constructor is private.
        /// </summary>
        private static readonly FensatixServerImpl instance = new FensatixServerImpl();

        private readonly ServerRecordCache recordCache = new ServerRecordCache();
        private readonly ServerLicenseManager licenseManager = new ServerLicenseManager();
        private readonly object loaderLock = new object();
        private ServerConfigLoader loader;
        private ServerLoginInfo login;
        private ServerConfig config;
        private Version serverVersion;
        private BatchTesterSip.BatchResultSip lastSipBatch;
        private bool lastSipAlt;

        private FensatixServerImpl()
        {
        }

        public new static FensatixServerImpl Instance
        {
            get { return instance; }
        }

        public override ServerLoginInfo Login
        {
            get { return login; }
            set { login = value; }
        }

        public override ServerConfig Config
        {
            get { return config; }
        }

        public override Version ServerVersion
        {
            get { return serverVersion; }
        }

        public override string MAC
        {
            get { return Address; }
        }

        public override string Address
        {
            get { return login == null ? string.Empty : login.Host; }
        }

        public override string ServerFriendlyName
        {
            get { return Address; }
        }

        public override List<ServerLicense> Licenses
        {
            get { return licenseManager.ValidLicenses; }
        }

        /// <summary>
        /// The user of the LoggedOnUser configuration line
        /// </summary>
        public override User CurrentUser
        {
            get { return ConfigObjects(ServerConfigEnums.LoggedOnUser).OfType<User>().FirstOrDefault(); }
        }

        public override List<User> Users
        {
            get
            {
                List<User> users = ConfigObjects(ServerConfigEnums.USERS).OfType<User>().ToList();
                User current = CurrentUser;
                // The logged-on user is added only if no USERS entry has the same Uid; entries
                // without a name never match.
                if (current != null && !users.Any(u => u.Name != null && current.Name != null && u.Name.Uid == current.Name.Uid))
                    users.Add(current);
                // the other users of the phone system, from the Extensions lines: extension|full name|user name
                foreach (Extension ext in ConfigObjects(ServerConfigEnums.Extensions).OfType<Extension>())
                {
                    // Owners already listed are skipped, so an owner with several extensions is
                    // added once, with the first extension.
                    if (!string.IsNullOrEmpty(ext.Owner) && !users.Any(u => u.Name != null && u.Name.Uid == ext.Owner))
                    {
                        // Description is split at the first space: "First Second Third" gives
                        // "First" and "Second Third".
                        string[] names = (ext.Description ?? string.Empty).Trim().Split(new[] { ' ' }, 2);
                        users.Add(new User { Name = new UserName(ext.Owner, names[0], null, names.Length > 1 ? names[1] : null), Extension = ext.Extension });
                    }
                }
                return users;
            }
        }

        /// <summary>
        /// First entry of the server's dial plan: the prefix for outside lines
        /// </summary>
        public override string ExternalPrefix
        {
            get
            {
                string prefix = ConfigObjects(ServerConfigEnums.Dialplan).OfType<string>().FirstOrDefault();
                return prefix == null ? string.Empty : prefix.Trim();
            }
        }

        /// <summary>
        /// Licences of this user that are turned off on the server
        /// </summary>
        public int DisabledLicenseCnt
        {
            get { return licenseManager.ValidLicenses.Count(l => !l.Enabled); }
        }

        /// <summary>
        /// The user has an enabled tool (Pro or Supervisor) licence
        /// </summary>
        public bool HasToolLicenses
        {
            get { return licenseManager.ValidLicenses.Any(l => l.Enabled && l.LicenseType != null && l.LicenseType.StartsWith(LicenseTypePrefix)); }
        }

        /// <summary>
        /// The valid softphone licence, or null
        /// </summary>
        public ServerLicense SoftphoneLicense
        {
            get { return licenseManager.ValidSoftphoneLicense; }
        }

        /// <summary>
        /// Address of the SIP route the last batch test found
        /// </summary>
        public string SipAddress
        {
            get { return lastSipBatch == null ? null : lastSipBatch.addr; }
        }

        public override Results Initialize(ServerLoginInfo logon)
        {
            Results results = new Results();
            if (logon == null || string.IsNullOrEmpty(logon.Host))
            {
                results.ErrorCode = ErrorCode.NoServerFound;
                return results;
            }

            ServerConfigLoader.LoadResult loaded = LoadConfig(logon);
            if (loaded == null)
            {
                results.ErrorCode = ErrorCode.NetworkFailure;
                return results;
            }
            switch (loaded.Result)
            {
                case InvokeResult.Success:
                    break;
                case InvokeResult.Unauthorized:
                case InvokeResult.Terminal:
                    results.ErrorCode = ErrorCode.LoginFailure;
                    return results;
                case InvokeResult.SERVER_CONNECTION_FAIL:
                case InvokeResult.TempUnavailable:
                    results.ErrorCode = ErrorCode.NetworkFailure;
                    return results;
                default:
                    results.ErrorCode = ErrorCode.LoginFailed;
                    return results;
            }

            // The loader may hand back the login it reached the server with; that one is used from
            // here on.
            login = loaded.LoginInfo ?? logon;
            config = loaded.Config;
            // The cache record is kept under the host as entered, together with the host that
            // answered and its addresses.
            recordCache.AddRecord(logon.Host, login.Host, loaded.Addresses);

            AMDSVersionRequest versionRequest = new AMDSVersionRequest();
            InvokeResult versionResult = versionRequest.Invoke(login, null);
            // When the version cannot be read, Initialize fails, but login and config stay set.
            if (versionResult != InvokeResult.Success)
            {
                Trace.Instance.TraceWarning("Server version not read: " + versionResult);
                results.ErrorCode = ErrorCode.BadServerVersion;
                return results;
            }
            serverVersion = versionRequest.ServerVersion;
            return results;
        }

        public override InvokeResult ReloadConfig(ServerLoginInfo logon)
        {
            // A null logon reloads with the current login.
            ServerConfigLoader.LoadResult loaded = LoadConfig(logon ?? login);
            if (loaded == null)
                return InvokeResult.SERVER_CONNECTION_FAIL;
            // A failed reload keeps the previous configuration and login.
            if (loaded.Result == InvokeResult.Success)
            {
                config = loaded.Config;
                if (loaded.LoginInfo != null)
                    login = loaded.LoginInfo;
            }
            return loaded.Result;
        }

        private ServerConfigLoader.LoadResult LoadConfig(ServerLoginInfo logon)
        {
            ServerConfigLoader current = new ServerConfigLoader(recordCache, false);
            lock (loaderLock)
            {
                // Published under the lock so that CancelHandler can abort this load while it
                // runs.
                loader = current;
            }
            try
            {
                return current.LoadConfig(logon);
            }
            finally
            {
                lock (loaderLock)
                {
                    // Cleared only if no newer load took its place, so a later load stays
                    // cancellable.
                    if (loader == current)
                        loader = null;
                }
            }
        }

        /// <summary>
        /// The user cancelled the login: stop the configuration requests under way
        /// </summary>
        public void CancelHandler(object sender, EventArgs args)
        {
            lock (loaderLock)
            {
                // Null when no load is under way.
                loader?.AbortRequests();
            }
        }

        /// <summary>
        /// Read the user's licences and claim those still to be claimed (licences stay as the server grants them)
        /// </summary>
        public Results CheckLicenses()
        {
            // Without a login, nothing is asked of the licence manager.
            if (login == null)
                return new Results(ErrorCode.AUAMissingAuthInfo);
            licenseManager.Login = login;
            return licenseManager.ObtainLicenses(MAC, AdminPassword);
        }

        /// <summary>
        /// Claim the softphone (WISP) licence for handset
        /// </summary>
        public Results CheckWispLicenses(LoggedOnHandset handset, string desiredHandsetName, bool forceLogin)
        {
            if (login == null)
                return new Results(ErrorCode.AUAMissingAuthInfo);
            licenseManager.Login = login;
            Trace.Instance.TraceVerbose("CheckWispLicenses for " + desiredHandsetName);
            return licenseManager.ObtainLicensesForHandset(MAC, AdminPassword, handset, login.Password, forceLogin);
        }

        private string AdminPassword
        {
            get { return config == null ? string.Empty : config.GetString(ServerConfigEnums.AdminKeySecret) ?? string.Empty; }
        }

        public override bool FeatureAllowed(ServerFeature feature)
        {
            if (config == null)
                return false;
            string features = config.GetString(ServerConfigEnums.Features);
            if (string.IsNullOrEmpty(features))
                return false;
            string name = feature.ToString();
            // Features are split on ';' or ',' and trimmed, case ignored: "A; b" allows a feature
            // named B.
            return features.Split(';', ',').Any(f => string.Equals(f.Trim(), name, StringComparison.OrdinalIgnoreCase));
        }

        public override List<Handset> GetHandsets()
        {
            return ConfigObjects(ServerConfigEnums.Handsets).OfType<Handset>().ToList();
        }

        public override bool IsParkOrbit(string number)
        {
            if (string.IsNullOrEmpty(number))
                return false;
            return ConfigObjects(ServerConfigEnums.ParkingOrbits).OfType<ParkingOrbit>().Any(o => o.Extension == number);
        }

        public override void DoWithAuthenticationErrorHandling(Action<AuthenticationErrorHandler> requests)
        {
            SessionAuthentication handler = new SessionAuthentication { Credentials = login };
            requests(handler);
            // Retried only once, and only for Unauthorized while a login is known.
            if (handler.LastResult == InvokeResult.Unauthorized && login != null)
            {
                // the login may have changed on the server: read it again and retry once
                if (ReloadConfig(login) == InvokeResult.Success)
                {
                    handler.Credentials = login;
                    requests(handler);
                }
            }
            // The failure is reported when the result is still Terminal or Unauthorized after the
            // retry.
            if (handler.LastResult == InvokeResult.Terminal || handler.LastResult == InvokeResult.Unauthorized)
            {
                OnAuthenticationFailed();
            }
        }

        /// <summary>
        /// Test the SIP routes to the server for the softphone (alternative ports when useAlt)
        /// </summary>
        public BatchTesterSip.BatchResultSip StartSipBatch(bool useAlt)
        {
            if (login == null)
                return null;
            ServerLicense softphone = SoftphoneLicense;
            List<string> hosts = new List<string>();
            ServerRecord record = recordCache.FindRecord(login.Host);
            // The login host comes first, then the cached LAN and WAN addresses, each only once.
            ServerConfigLoader.AddUniqueAddress(hosts, login.Host);
            if (record != null)
            {
                ServerConfigLoader.AddUniqueAddress(hosts, record.LanAddrV4);
                ServerConfigLoader.AddUniqueAddress(hosts, record.WanAddrV4);
            }
            // the softphone licence parameters name the ports; the alternative set is asked for by name
            string blfPort = useAlt ? "alt" : string.Empty;
            BatchTesterSip tester = new BatchTesterSip(login.Host, softphone == null ? string.Empty : softphone.Parameters, hosts, blfPort);
            lastSipBatch = tester.StartServerBatch();
            lastSipAlt = useAlt;
            return lastSipBatch;
        }

        /// <summary>
        /// The last SIP route found still answers
        /// </summary>
        public bool IsSipRouteValid()
        {
            string inUse = SipAddress;
            if (inUse == null)
                return false;
            BatchTesterSip.BatchResultSip kept = lastSipBatch;
            // This runs a full batch, which replaces lastSipBatch.
            BatchTesterSip.BatchResultSip now = StartSipBatch(lastSipAlt);
            // The route in use is put back, so the check alone does not change it.
            lastSipBatch = kept;
            return now != null && now.SipResult && string.Equals(now.addr, inUse);
        }

        /// <summary>
        /// A SIP route other than the one in use answers now
        /// </summary>
        public bool IsBetterRouteAvailable()
        {
            string before = SipAddress;
            BatchTesterSip.BatchResultSip now = StartSipBatch(false);
            // Unlike IsSipRouteValid, the new result stays in lastSipBatch.
            return now != null && now.SipResult && now.success && !string.Equals(before, now.addr);
        }

        private IEnumerable<object> ConfigObjects(ServerConfigEnums key)
        {
            if (config == null)
                return Enumerable.Empty<object>();
            object[] objects = config.GetObjects(key);
            // Null entries of the configuration are left out.
            return objects == null ? Enumerable.Empty<object>() : objects.Where(o => o != null);
        }

        /// <summary>
        /// Error handler of one run of requests in this session
        /// </summary>
        private class SessionAuthentication : AuthenticationErrorHandler
        {
        }
    }
}
