using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.Portal
{
    /// <summary>
    /// Reports the tool licences this installation activated to the vendor portal.
    /// Request {"mac","version","activations":[ToolActivation]}; reply {"status":"SUCCESS"}.
    /// </summary>
    public class ActivationRequest : PortalRequest
    {
        private const string METHOD = "activate";
        private const string SUCCESS = "SUCCESS";

        /// <summary>
        /// Identity of the phone system the licences belong to
        /// </summary>
        public string MAC { get; set; }

        internal ToolActivation[] Activations { get; set; }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            ServerLoginInfo portal = ServerLoginInfo.Create();
            portal.Host = PortalURL;
            Method = METHOD;
            URL = "/";
            if (!Initialize(portal))
                return InvokeResult.InitializationError;
            return base.Invoke(handler);
        }

        protected override byte[] createContent()
        {
            MemoryStream output = new MemoryStream();
            new DataContractJsonSerializer(typeof(JSONRequest)).WriteObject(output,
                new JSONRequest { MAC = MAC, Version = Version, Activations = Activations ?? new ToolActivation[0] });
            return output.ToArray();
        }

        protected override bool generateObjects(byte[] bytes)
        {
            try
            {
                JSONResult result = (JSONResult)new DataContractJsonSerializer(typeof(JSONResult)).ReadObject(new MemoryStream(bytes));
                return result != null && string.Equals(result.Status, SUCCESS, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Invalid activation reply: " + e.Message);
                return false;
            }
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "mac")]
            public string MAC { get; set; }

            [DataMember(Name = "version")]
            public string Version { get; set; }

            [DataMember(Name = "activations")]
            public ToolActivation[] Activations { get; set; }
        }

        [DataContract]
        private class JSONResult
        {
            [DataMember(Name = "status")]
            public string Status { get; set; }
        }
    }
}
