using System;
using System.Runtime.Serialization;

namespace Fensatix.Interact.Validation
{
    /// <summary>
    /// One tool of the compatibility table the portal returns: its name and the versions that work with which servers.
    /// </summary>
    [DataContract]
    public class VersionCompatibility
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "advertising")]
        public string Advertising { get; set; }

        [DataMember(Name = "versions")]
        public CompatibleVersion[] Versions { get; set; } = new CompatibleVersion[0];
    }

    /// <summary>
    /// A tool version and the server versions it works with (ServerMax empty: no upper limit).
    /// </summary>
    [DataContract]
    public class CompatibleVersion
    {
        [DataMember(Name = "version")]
        public string Version { get; set; }

        [DataMember(Name = "advertising")]
        public string Advertising { get; set; }

        [DataMember(Name = "serverMin")]
        public string ServerMin { get; set; }

        [DataMember(Name = "serverMax")]
        public string ServerMax { get; set; }
    }

    /// <summary>
    /// A tool the client asks the portal to upgrade, and the version it wants.
    /// </summary>
    [DataContract]
    public class UpgradeRequestData
    {
        public UpgradeRequestData(string toolName, string guid, string licenseKey, Version upgradeVersion)
        {
            ToolName = toolName;
            Guid = guid;
            LicenseKey = licenseKey;
            UpgradeVersion = upgradeVersion == null ? string.Empty : upgradeVersion.ToString();
        }

        [DataMember(Name = "name")]
        public string ToolName { get; set; }

        [DataMember(Name = "guid")]
        public string Guid { get; set; }

        [DataMember(Name = "licenseKey", EmitDefaultValue = false)]
        public string LicenseKey { get; set; }

        [DataMember(Name = "version")]
        public string UpgradeVersion { get; set; }
    }
}
