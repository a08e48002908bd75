/*
 * Claims server licenses through a JSON call named claimLicenses. Invoke gives each license in
 * Licenses a refreshed claim and a nickname, sets Method, then hands off to the base request.
 * createContent serializes Licenses with DataContractJsonSerializer, and generateObjects reads the
 * reply. The same Licenses list serves both directions: it is sent out, then cleared and refilled
 * with one ServerLicense per successful claim. As a result, after a reply is parsed the list holds
 * only the licenses that were actually claimed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Fensatix.Utility;
using Fensatix.Interact.Common;

namespace Fensatix.Interact.Server
{
    public class ClaimLicensesRequest : LicenseRequest
    {
        private const string METHOD = "claimLicenses";
        private const string LICENSES_START = "{ \"licenseRequests\": [";
        private const string LICENSES_END = "] }";
        private const string CLAIM_RESULTS = "claimResults";
        private const string SUCCESS = "success";
        private const string SUCCESS_VALUE = "true";

        private List<ServerLicense> m_licenses;

        /// <summary>
        /// Used only for licenses whose type contains "LAW". It stays null until SetNickName is
        /// called, so it has to be set before Invoke.
        /// </summary>
        private string m_sNickname;

        public ClaimLicensesRequest() : base()
        {
        }

        internal List<ServerLicense> Licenses
        {
            get { return m_licenses; }
            set { m_licenses = value; }
        }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            // With no Licenses set, nothing is sent and SUCCESS is returned unchanged.
            InvokeResult result = InvokeResult.SUCCESS;
            if (Licenses != null)
            {
                foreach (ServerLicense l in Licenses)
                {
                    // Each license is refreshed and renamed in place, so the caller's own objects
                    // are changed before the call is made.
                    l.RefreshClaim();
                    string nickname;
                    // Contains is case-sensitive. Any other type gets user@machine; for example,
                    // ServerInfo.User "user1" on machine "PC1" gives "user1@PC1".
                    if (l.LicenseType.Contains("LAW"))
                        nickname = m_sNickname;
                    else
                        nickname = Common.ServerInfo.User + "@" + Environment.MachineName;
                    l.NickName = nickname;
                }
                // Method is assigned before base.Invoke so the base request runs under this call's
                // name.
                this.Method = METHOD;
                result = base.Invoke(handler);
            }
            return result;
        }

        protected override byte[] createContent()
        {
            // The body takes the form { "licenseRequests": [ ... ] }, with one entry per license
            // in list order.
            JSONRequest request = new JSONRequest(Licenses);
            MemoryStream output = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
            ser.WriteObject(output, request);
            return output.ToArray();
        }

        protected override bool generateObjects(byte[] bytes)
        {
            bool result = false;
            // The list is cleared before parsing, so an empty or failed reply leaves Licenses
            // empty. Licenses must not be null at this point.
            Licenses.Clear();
            MemoryStream instream = new MemoryStream(bytes);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));
            instream.Position = 0;
            JSONResult json = (JSONResult)ser.ReadObject(instream);
            if (json != null)
                result = generateClaimSet(json);
            return result;
        }

        private bool generateClaimSet(JSONResult json)
        {
            bool result = false;
            // Returns true only if at least one result has status SUCCESS (in any case) and
            // converts to a license. Failed results are traced and left out of Licenses.
            if (json != null && json.IsSuccess)
            {
                if (0 < json.claimResults.Length)
                {
                    foreach (ClaimResult cr in json.claimResults)
                    {
                        if (cr == null)
                        {
                            // A null entry has no status to show, so the trace uses "(Unknown)" in
                            // its place.
                            Trace.Instance.WriteLine(
                                string.Format(
                                    Strings.CLAIM_FAIL_FORMAT,
                                    "(Unknown)"));
                        }
                        else if (!cr.status.ToUpper().Equals("SUCCESS"))
                        {
                            Trace.Instance.WriteLine(
                                string.Format(
                                    Strings.CLAIM_FAIL_FORMAT,
                                    cr.status));
                        }
                        else
                        {
                            ServerLicense l = cr.ToServerLicense();
                            if (l != null)
                            {
                                Licenses.Add(l);
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal void SetNickName(string nickname)
        {
            m_sNickname = nickname;
        }

        [DataContract]
        private class JSONRequest
        {
            [DataMember]
            internal LicenseRequest[] licenseRequests;

            public JSONRequest(List<ServerLicense> licenses)
            {
                // The array has the same length as the input list, which must not be null.
                int next = 0;
                licenseRequests = new LicenseRequest[licenses.Count];
                foreach (ServerLicense l in licenses)
                    licenseRequests[next++] = new LicenseRequest(l);
            }
        }

        [DataContract]
        private class LicenseRequest
        {
            [DataMember]
            private string licenseType;
            [DataMember]
            private string licenseKey;
            [DataMember]
            private int licenseKeySlot;
            [DataMember]
            private string licenseNickname;

            /// <summary>
            /// Inside ClaimLicensesRequest this nested type hides the base class name
            /// LicenseRequest. It carries type, key, slot and the nickname set in Invoke.
            /// </summary>
            public LicenseRequest(ServerLicense license)
            {
                licenseType = license.LicenseType;
                licenseKey = license.LicenseKey;
                licenseKeySlot = license.LicenseSlot;
                licenseNickname = license.NickName;
            }
        }

        [DataContract]
        private class JSONResult
        {
            [DataMember]
            private string status;
            [DataMember]
            private string serverMAC;
            [DataMember]
            public ClaimResult[] claimResults;

            public JSONResult() { }
            /// <summary>
            /// The top-level status is upper-cased before the comparison, so "success" and
            /// "Success" both pass.
            /// </summary>
            public bool IsSuccess
            {
                get { return status.ToUpper().Equals("SUCCESS"); }
            }
        }

        [DataContract]
        private class ClaimResult
        {
            [DataMember]
            internal string status;
            [DataMember]
            private string licenseType;
            [DataMember]
            private string licenseKey;
            [DataMember]
            private int licenseKeySlot;
            [DataMember]
            private string licenseNickname;
            [DataMember]
            private int licenseExpiration;
            [DataMember]
            private string claimID;
            [DataMember]
            private string claimPassword;

            public ClaimResult() { }

            /// <summary>
            /// ExpirationDate is built with the DateTime(long ticks) constructor from the integer
            /// licenseExpiration. The claim id and password are wrapped together into a Claim.
            /// </summary>
            internal ServerLicense ToServerLicense()
            {
                return new ServerLicense(licenseType)
                {
                    LicenseKey = licenseKey,
                    LicenseSlot = licenseKeySlot,
                    NickName = licenseNickname,
                    ExpirationDate = new DateTime(licenseExpiration),
                    Claim = new Claim(claimID, claimPassword)
                };
            }
        }
    }
}
