/*
 * Converts server licenses to and from a single XML element and checks the root element name of an
 * XML string. LicenseToXML writes a License element with type, claim ID, claim password,
 * activation flag and GUID attributes. LicenseFromXML reads those same attributes back, but builds
 * a license only when the required ones are present and the type starts with "CATS". The class is
 * a singleton reached through Instance, and its methods keep no state between calls.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using Fensatix.Interact.Server;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Classes for dealing with string translation from / to specified XML.
    /// </summary>
    public sealed class ConfigurationHelper
    {
        #region Constants

        private const string LICENSE_TYPE = "LicenseType";
		private const string CLAIM_PASSWORD = "ClaimPassword";
        private const string CLAIM_ID = "ClaimId";
        private const string ACTIVATED = "Activated";
        private const string GUID = "GUID";

        /// <summary>
        /// The CATS key prefix before we specified CATS as a path prefix for all keys.
        /// </summary>
        private const string OLD_CATS_PREFIX = "CATS/";
        private const string CATS = "CATS";
        private const string LOGIN = "Login";
        private const string DISPLAY = "Display";
        private const string LICENSES = "Licenses";
        internal const string LicenseName = "License";
        private const string ENCRYPTED_DATA = "EncryptedData";

        #endregion // Constants

        private object m_syncObj = new object();

        /// <summary>
        /// The private constructor means the static Instance field is the only way to reach this
        /// class.
        /// </summary>
        private ConfigurationHelper() { }

        public static readonly ConfigurationHelper Instance = new ConfigurationHelper();

        /// <summary>
        /// A null license gives an empty string rather than XML; otherwise the result is the
        /// element's outer XML, such as &lt;License LicenseType="..." ClaimId="..." .../&gt;.
        /// </summary>
        public string LicenseToXML(ServerLicense license)
        {
            String Result = string.Empty;

            if (license != null)
            {
                XmlDocument XMLDoc = new XmlDocument();
                XmlElement XMLLicense = XMLDoc.CreateElement("License");
                XMLLicense.SetAttribute("LicenseType", license.LicenseType);
                XMLLicense.SetAttribute("ClaimId", license.Claim.ID);
                XMLLicense.SetAttribute("ClaimPassword", license.Claim.Password);
                // XmlConvert writes "true" or "false", which is the form LicenseFromXML reads back
                // with XmlConvert.ToBoolean.
                XMLLicense.SetAttribute("Activated", XmlConvert.ToString(license.Activated));
                XMLLicense.SetAttribute("GUID", license.GUID);
                Result = XMLLicense.OuterXml.ToString();
            }

            return Result;

        }

        public ServerLicense LicenseFromXML(string licenseXml)
        {
            ServerLicense license = null;

            XmlDocument doc = new XmlDocument();
            // With no resolver, the document cannot fetch external DTDs or entities while loading.
            // Malformed XML still throws from LoadXml, because nothing here catches it.
            doc.XmlResolver = null;

            doc.LoadXml(licenseXml);

            XmlElement node = doc.DocumentElement;

            // Any failed check below (wrong root name, type not starting with "CATS", missing
            // ClaimId or ClaimPassword) leaves license null, so callers must handle a null return.
            if (node.Name == "License")
            {
                if (node.HasAttribute("LicenseType"))
                {
                    string strLicenseType = node.GetAttribute("LicenseType");

                    if (strLicenseType.StartsWith("CATS"))
                    {
                        if (node.HasAttribute("ClaimId"))
                        {
                            if (node.HasAttribute("ClaimPassword"))
                            {
                                license = new ServerLicense(strLicenseType,
                                                            node.GetAttribute("ClaimId"),
                                                            node.GetAttribute("ClaimPassword"));

                                // A missing Activated attribute means not activated. A value other
                                // than "true", "false", "1" or "0" makes ToBoolean throw.
                                bool activated = false;

                                if (node.HasAttribute("Activated"))
                                {
                                    activated = XmlConvert.ToBoolean(node.GetAttribute("Activated"));
                                }
                                license.Activated = activated;

                                // A missing GUID attribute is passed to SetGUID as null.
                                string guid = null;

                                if (node.HasAttribute("GUID"))
                                {
                                    guid = node.GetAttribute("GUID");
                                }

                                license.SetGUID(guid);
                            }
                        }
                    }
                }
            }

            return license;
        }

        /// <summary>
        /// Determines if XML string contains the specified root element name
        /// </summary>
        /// <param name="xml">XML to check</param>
        /// <param name="elementName">Root element name</param>
        /// <returns>T == has root, F == does not have root</returns>
        internal bool HasRootElement(string xml, string elementName)
        {
            bool bRet = false;

            // Parse errors, and any other exception from reading, are caught below and reported as
            // false rather than thrown.
            MemoryStream ms = new MemoryStream(CharacterEncoder.GetBytes(xml));
            try
            {
                ExtendedXmlTextReader reader = new ExtendedXmlTextReader(ms);

                // MoveToContent skips leading non-content nodes such as the XML declaration and
                // comments, so the name checked is that of the first element.
                XmlNodeType node = reader.MoveToContent();

                // The comparison is ordinal and case-sensitive, so "license" does not match
                // "License".
                bRet = (reader.Name.Equals(elementName));
            }
            catch (System.Exception)
            {

            }

            return bRet;
        }
    }
}
