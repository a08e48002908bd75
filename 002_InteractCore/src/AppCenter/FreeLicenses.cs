/*
 * Releases server licenses through a JSON call named freeLicenses. Invoke only sets Method and
 * defers to the base request. createContent serializes Licenses as an array of type, key and slot,
 * and generateObjects parses the reply into LicensesSetFree. LicensesSetFree is rebuilt on every
 * parse and holds one entry per reported result, whether or not that license was freed. Each
 * entry's per-license status is stored in its NickName.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Fensatix.Interact.Common;

namespace Fensatix.Interact.Server
{
    public class FreeLicensesRequest : LicenseRequest
    {
        private const string METHOD = "freeLicenses";
        /// <summary>
        /// This is the input list read by createContent; this class never modifies it.
        /// </summary>
        private List<ServerLicense> m_licensesToFree;
        private List<ServerLicense> m_licensesSetFree;

        public FreeLicensesRequest() : base() { }

        public List<ServerLicense> Licenses
        {
            get { return m_licensesToFree; }
            set { m_licensesToFree = value; }
        }

        public List<ServerLicense> LicensesSetFree
        {
            get { return m_licensesSetFree; }
            set { m_licensesSetFree = value; }
        }

        public override InvokeResult Invoke(AuthenticationErrorHandler handler)
        {
            this.Method = METHOD;
            return base.Invoke(handler);
        }

        protected override byte[] createContent()
        {
            // Licenses must be set before Invoke. The body takes the form { "licenses": [
            // {licenseType, licenseKey, licenseKeySlot}, ... ] } in list order.
            JSONRequest request = new JSONRequest(Licenses);
            MemoryStream output = new MemoryStream();
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
            ser.WriteObject(output, request);
            return output.ToArray();
        }

        protected override bool generateObjects(byte[] bytes)
        {
            MemoryStream instream = new MemoryStream(bytes);
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));
            instream.Position = 0;
            JSONResult json = (JSONResult)ser.ReadObject(instream);
            // A null parse result is passed through and counted as a failure.
            return generateLicenseSet(json);
        }

        private bool generateLicenseSet(JSONResult json)
        {
            // Starts true and is cleared by any failing entry. For example, one failed license out
            // of three makes the call return false, while all three still appear in
            // LicensesSetFree.
            bool bRet = true;
            // A fresh list replaces earlier results, so a top-level failure leaves it empty.
            m_licensesSetFree = new List<ServerLicense>();

            if (json != null && json.IsSuccess)
            {
                foreach (FreeResult fr in json.licenses)
                {
                    bool bReturned = fr.status.ToUpper().Equals("SUCCESS");
                    ServerLicense l = new ServerLicense(fr.licenseType);
                    l.LicenseKey = fr.licenseKey;
                    l.LicenseSlot = fr.licenseKeySlot;
                    // NickName holds the server's status text for this license rather than a
                    // nickname, so callers can see which entry failed and why.
                    l.NickName = fr.status;
                    m_licensesSetFree.Add(l);
                    if (!bReturned)
                        bRet = false;
                }
            }
            else
                bRet = false;
            return bRet;
        }

        [DataContract]
        private class JSONRequest
        {
            internal JSONRequest(List<ServerLicense> licenses)
            {
                int next = 0;
                // Sized to the input list, which must not be null.
                this.licenses = new FreeLicenseRequest[licenses.Count];
                foreach (ServerLicense l in licenses)
                    this.licenses[next++] = new FreeLicenseRequest(l);
            }

            [DataMember]
            internal FreeLicenseRequest[] licenses;
        }

        [DataContract]
        private class FreeLicenseRequest
        {
            public FreeLicenseRequest(ServerLicense license)
            {
                this.licenseType = license.LicenseType;
                this.licenseKey = license.LicenseKey;
                this.licenseKeySlot = license.LicenseSlot;
            }

            [DataMember]
            private string licenseType;

            [DataMember]
            private string licenseKey;

            [DataMember]
            private int licenseKeySlot;
        }

        [DataContract]
        private class FreeResult
        {
            [DataMember]
            public string licenseType { get; set; }
            [DataMember]
            public string licenseKey { get; set; }
            [DataMember]
            public int licenseKeySlot { get; set; }
            [DataMember]
            public string status { get; set; }
        }

        [DataContract]
        private class JSONResult
        {
            [DataMember]
            private string status;
            [DataMember]
            public FreeResult[] licenses;

            public bool IsSuccess
            {
                // Upper-cases the top-level status, matching the per-license check, so any casing
                // of "success" counts.
                get { return status.ToUpper().Equals("SUCCESS"); }
            }
        }
    }

}
