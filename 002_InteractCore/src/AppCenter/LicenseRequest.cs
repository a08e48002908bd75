using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.Common
{
    /// <summary>
    /// The login of the running session, for requests that name the user
    /// </summary>
    public static class ServerInfo
    {
        public static string User
        {
            get
            {
                ServerLoginInfo login = Fensatix.Interact.Server.FensatixServerImpl.Instance.Login;
                return login == null ? string.Empty : login.User;
            }
        }

        public static string Host
        {
            get
            {
                ServerLoginInfo login = Fensatix.Interact.Server.FensatixServerImpl.Instance.Login;
                return login == null ? string.Empty : login.Host;
            }
        }
    }
}

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// A request to the server's licence service. The RPC method (Method) is set when the request is sent.
    /// </summary>
    public abstract class LicenseRequest : RPCServerRequest
    {
        private const string LicenseService = "/rpc/license/license.rpc";

        protected LicenseRequest()
        {
        }

        public override bool Initialize(ServerLoginInfo serverInfo)
        {
            URL = LicenseService;
            return base.Initialize(serverInfo);
        }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            if (ServerInfo == null)
                return InvokeResult.NotInitialized;
            // the method is known only now: build the request for it
            URL = LicenseService + "?method=" + Method;
            if (!CreateRequest(ServerInfo, RpcPort))
                return InvokeResult.InitializationError;
            return base.Invoke(handler);
        }
    }

    /// <summary>
    /// A licence type some of whose licences are free (not claimed) on the server
    /// </summary>
    public class FreeLicense : ServerLicense
    {
        public FreeLicense(string licenseType, int quantityFreeToUser, int quantityFreeToSystem)
            : base(licenseType, true)
        {
            this.quantityFreeToUser = quantityFreeToUser;
            this.quantityFreeToSystem = quantityFreeToSystem;
        }

        public string licenseType { get { return LicenseType; } }

        /// <summary>
        /// Licences of this type the user may still claim
        /// </summary>
        public int quantityFreeToUser { get; private set; }

        /// <summary>
        /// Licences of this type free on the whole system
        /// </summary>
        public int quantityFreeToSystem { get; private set; }
    }

    /// <summary>
    /// Asks the server which licences the user has and which are free.
    /// Reply: {"status":"SUCCESS","userLicenses":[{"licenseType","licenseKey","licenseKeySlot","enabled","claimID"}],
    ///         "freeLicenses":[{"licenseType","quantityFreeToUser","quantityFreeToSystem"}]}
    /// </summary>
    public class LicenseInfoRequest : LicenseRequest
    {
        private const string METHOD = "getLicenseInfo";
        private const string SUCCESS = "SUCCESS";

        public LicenseInfoRequest()
        {
            UserLicenses = new List<ServerLicense>();
            FreeLicenses = new List<FreeLicense>();
        }

        public List<ServerLicense> UserLicenses { get; private set; }

        public List<FreeLicense> FreeLicenses { get; private set; }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            Method = METHOD;
            return base.Invoke(handler);
        }

        protected override bool generateObjects(byte[] bytes)
        {
            JSONResult json;
            try
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));
                json = (JSONResult)ser.ReadObject(new MemoryStream(bytes));
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Invalid licence info from server: " + e.Message);
                return false;
            }
            if (json == null || !string.Equals(json.Status, SUCCESS, StringComparison.OrdinalIgnoreCase))
                return false;

            UserLicenses.Clear();
            FreeLicenses.Clear();
            foreach (JSONUserLicense l in json.UserLicenses ?? new JSONUserLicense[0])
            {
                ServerLicense license = new ServerLicense(l.LicenseType, l.ClaimID ?? string.Empty, string.Empty)
                {
                    Enabled = l.Enabled,
                    LicenseKey = l.LicenseKey,
                    LicenseSlot = l.LicenseKeySlot
                };
                UserLicenses.Add(license);
            }
            foreach (JSONFreeLicense l in json.FreeLicenses ?? new JSONFreeLicense[0])
            {
                FreeLicenses.Add(new FreeLicense(l.LicenseType, l.QuantityFreeToUser, l.QuantityFreeToSystem));
            }
            return true;
        }

        [DataContract]
        private class JSONResult
        {
            [DataMember(Name = "status")]
            public string Status { get; set; }

            [DataMember(Name = "userLicenses")]
            public JSONUserLicense[] UserLicenses { get; set; }

            [DataMember(Name = "freeLicenses")]
            public JSONFreeLicense[] FreeLicenses { get; set; }
        }

        [DataContract]
        private class JSONUserLicense
        {
            [DataMember(Name = "licenseType")]
            public string LicenseType { get; set; }

            [DataMember(Name = "licenseKey")]
            public string LicenseKey { get; set; }

            [DataMember(Name = "licenseKeySlot")]
            public int LicenseKeySlot { get; set; }

            [DataMember(Name = "enabled")]
            public bool Enabled { get; set; }

            [DataMember(Name = "claimID")]
            public string ClaimID { get; set; }
        }

        [DataContract]
        private class JSONFreeLicense
        {
            [DataMember(Name = "licenseType")]
            public string LicenseType { get; set; }

            [DataMember(Name = "quantityFreeToUser")]
            public int QuantityFreeToUser { get; set; }

            [DataMember(Name = "quantityFreeToSystem")]
            public int QuantityFreeToSystem { get; set; }
        }
    }

    /// <summary>
    /// Asks the server whether claimed licences are valid and enabled, and for their parameters.
    /// Request {"claims":[{"licenseType","claimID","claimPassword"}]};
    /// reply {"status","configResults":[ConfigResult]}: each licence takes the result with its type and claim.
    /// </summary>
    public class GetClaimsConfigRequest : LicenseRequest
    {
        private const string METHOD = "getClaimsConfig";
        private const string SUCCESS = "SUCCESS";

        internal List<ServerLicense> Licenses { get; set; }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            if (Licenses == null)
                return InvokeResult.BAD_PARAMETERS;
            Method = METHOD;
            return base.Invoke(handler);
        }

        protected override byte[] createContent()
        {
            List<JSONClaim> claims = new List<JSONClaim>();
            foreach (ServerLicense l in Licenses)
            {
                claims.Add(new JSONClaim { LicenseType = l.LicenseType, ClaimID = l.Claim.ID, ClaimPassword = l.Claim.Password });
            }
            MemoryStream output = new MemoryStream();
            new DataContractJsonSerializer(typeof(JSONRequest)).WriteObject(output, new JSONRequest { Claims = claims.ToArray() });
            return output.ToArray();
        }

        protected override bool generateObjects(byte[] bytes)
        {
            JSONResult json;
            try
            {
                json = (JSONResult)new DataContractJsonSerializer(typeof(JSONResult)).ReadObject(new MemoryStream(bytes));
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Invalid claims config from server: " + e.Message);
                return false;
            }
            if (json == null || !string.Equals(json.Status, SUCCESS, StringComparison.OrdinalIgnoreCase))
                return false;

            foreach (ConfigResult result in json.ConfigResults ?? new ConfigResult[0])
            {
                foreach (ServerLicense l in Licenses)
                {
                    l.ApplyConfig(result);
                }
            }
            return true;
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "claims")]
            public JSONClaim[] Claims { get; set; }
        }

        [DataContract]
        private class JSONClaim
        {
            [DataMember(Name = "licenseType")]
            public string LicenseType { get; set; }

            [DataMember(Name = "claimID")]
            public string ClaimID { get; set; }

            [DataMember(Name = "claimPassword")]
            public string ClaimPassword { get; set; }
        }

        [DataContract]
        private class JSONResult
        {
            [DataMember(Name = "status")]
            public string Status { get; set; }

            [DataMember(Name = "configResults")]
            public ConfigResult[] ConfigResults { get; set; }
        }
    }
}
