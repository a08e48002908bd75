using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.Validation;
using Fensatix.Utility;

namespace Fensatix.Interact.Portal
{
    /// <summary>
    /// Asks the vendor portal which tool versions work with which server versions.
    /// Request {"version"}; reply {"status":"SUCCESS","compatibility":[VersionCompatibility],"advertising":url}.
    /// </summary>
    public class CompatibilityRequest : PortalRequest
    {
        private const string METHOD = "compatibility";

        /// <summary>
        /// The reply, once Invoke returned ErrorCode.OK
        /// </summary>
        public JSONResult Results { get; private set; }

        public new ErrorCode Invoke(AuthenticationErrorHandler handler)
        {
            Method = METHOD;
            URL = "/";
            if (!Initialize(PortalCall.PortalLogin()))
                return ErrorCode.CompatibilityRequestFailure;
            return base.Invoke(handler) == InvokeResult.Success ? ErrorCode.OK : ErrorCode.CompatibilityRequestFailure;
        }

        protected override byte[] createContent()
        {
            return PortalCall.Serialize(new JSONRequest { Version = Version });
        }

        protected override bool generateObjects(byte[] bytes)
        {
            Results = PortalCall.Deserialize<JSONResult>(bytes);
            return Results != null;
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "version")]
            public string Version { get; set; }
        }

        [DataContract]
        public class JSONResult
        {
            [DataMember(Name = "status")]
            public string Status { get; set; }

            [DataMember(Name = "compatibility")]
            public VersionCompatibility[] CompatibilityTable { get; set; } = new VersionCompatibility[0];

            [DataMember(Name = "advertising")]
            public string Advertising { get; set; }

            public bool Success => PortalCall.IsSuccess(Status);
        }
    }

    /// <summary>
    /// Asks the vendor portal for the upgrades of the licensed tools.
    /// Request {"version","mac","serverVersion","upgrades":[UpgradeRequestData]}; reply {"status":"SUCCESS","upgrades":[UpgradeResult]}.
    /// </summary>
    public class UpgradeListRequest : PortalRequest
    {
        private const string METHOD = "upgradeList";

        /// <summary>
        /// Identity of the phone system the licences belong to
        /// </summary>
        public string MAC { get; set; }

        public System.Version ServerVersion { get; set; }

        public List<UpgradeRequestData> Upgrades { get; set; } = new List<UpgradeRequestData>();

        /// <summary>
        /// The reply, once Invoke returned ErrorCode.OK
        /// </summary>
        public JSONResult Results { get; private set; }

        public new ErrorCode Invoke(AuthenticationErrorHandler handler)
        {
            Method = METHOD;
            URL = "/";
            if (!Initialize(PortalCall.PortalLogin()))
                return ErrorCode.UpgradeListRequestFailure;
            return base.Invoke(handler) == InvokeResult.Success ? ErrorCode.OK : ErrorCode.UpgradeListRequestFailure;
        }

        protected override byte[] createContent()
        {
            return PortalCall.Serialize(new JSONRequest
            {
                Version = Version,
                MAC = MAC,
                ServerVersion = ServerVersion == null ? string.Empty : ServerVersion.ToString(),
                Upgrades = (Upgrades ?? new List<UpgradeRequestData>()).ToArray()
            });
        }

        protected override bool generateObjects(byte[] bytes)
        {
            Results = PortalCall.Deserialize<JSONResult>(bytes);
            return Results != null;
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "version")]
            public string Version { get; set; }

            [DataMember(Name = "mac")]
            public string MAC { get; set; }

            [DataMember(Name = "serverVersion")]
            public string ServerVersion { get; set; }

            [DataMember(Name = "upgrades")]
            public UpgradeRequestData[] Upgrades { get; set; }
        }

        [DataContract]
        public class JSONResult
        {
            [DataMember(Name = "status")]
            public string Status { get; set; }

            [DataMember(Name = "upgrades")]
            public UpgradeResult[] AvailableUpgrades { get; set; } = new UpgradeResult[0];

            public bool Success => PortalCall.IsSuccess(Status);
        }
    }

    /// <summary>
    /// What the portal requests share: the portal address, JSON bodies and the "SUCCESS" status.
    /// </summary>
    internal static class PortalCall
    {
        private const string SUCCESS = "SUCCESS";

        internal static ServerLoginInfo PortalLogin()
        {
            ServerLoginInfo portal = ServerLoginInfo.Create();
            portal.Host = PortalRequest.PortalURL;
            return portal;
        }

        internal static byte[] Serialize<T>(T body)
        {
            MemoryStream output = new MemoryStream();
            new DataContractJsonSerializer(typeof(T)).WriteObject(output, body);
            return output.ToArray();
        }

        internal static T Deserialize<T>(byte[] bytes) where T : class
        {
            try
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(bytes));
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Invalid portal reply: " + e.Message);
                return null;
            }
        }

        internal static bool IsSuccess(string status)
        {
            return string.Equals(status, SUCCESS, StringComparison.OrdinalIgnoreCase);
        }
    }
}
