using System.Runtime.Serialization;

using Fensatix.Interact.Properties;

namespace Fensatix.Interact.Data
{
  ///<summary>Contains the data for an upgrade check result.</summary>
  [DataContract]
  public class UpgradeInfo
  {
    ///<summary>Gets or sets the version of the upgrade</summary>
    [DataMember]
    internal string version { get; set; }

    ///<summary>Gets or sets the description of the upgrade</summary>
    [DataMember]
    internal string description { get; set; }

    ///<summary>Gets or sets the additional info of an upgrade</summary>
    [DataMember]
    private string additionalInfo { get; set; }

    ///<summary>Gets or sets the manifest for the upgrade</summary>
    [DataMember]
    internal string manifest { get; set; }

    ///<summary>Gets or sets the upgrade credentials</summary>
    [DataMember]
    internal Credentials credentials { get; set; }
  }

  ///<summary>Contains the credentials necessary to access the upgrade.</summary>
  [DataContract]
  public class Credentials
  {
    ///<summary>Gets or sets the userId for the upgrade site.</summary>
    [DataMember] public string userID { get; set; }

    ///<summary>Gets or sets the password for the upgrade site.</summary>
    [DataMember] public string pw { get; set; }

    ///<summary>Gets or sets the domain for the upgrade site.</summary>
    [DataMember] public string domain { get; set; }
  }

  ///<summary>Contains the result of an upgrade check</summary>
  [DataContract]
  public class UpgradeResult
  {
    ///<summary>Gets or sets the result of the upgrade.</summary>
    /// <returns>The result of the upgrade.</returns>
    [DataMember(Name = "result")]
    public string Result { get; set; }

    /// <summary>Gets or sets the name of the upgrade item.</summary>
    /// <returns>The name of the upgrade item.</returns>
    [DataMember(Name = "name")]
    public string ToolName { get; set; }

    /// <summary>Gets or sets the version of the upgrade.</summary>
    /// <returns>The version of the upgrade.</returns>
    [DataMember(Name ="version")]
    public string Version { get; set; }

    /// <summary>Gets or sets the description of the upgrade.</summary>
    /// <returns>The description of the upgrade.</returns>
    [DataMember(Name ="description")]
    public string Description { get; set; }

    /// <summary>Gets or sets the additional info of the upgrade.</summary>
    /// <returns>Gets or sets the additional info of the upgrade.</returns>
    [DataMember(Name ="additionalInfo")]
    public string AdditionalInfo { get; set; }

    /// <summary>Gets or sets the manifest of the upgrade.</summary>
    /// <returns>Gets or sets the manifest of the upgrade.</returns>
    [DataMember(Name ="manifest")]
    public string Manifest { get; set; }

    /// <summary>Gets or sets the credentials of the upgrade.</summary>
    /// <returns>Gets or sets the credentials of the upgrade.</returns>
    [DataMember(Name = "credentials")]
    public Credentials PortalCredentials { get; set; }

    /// <summary>Gets a bool value which indicates whether the upgrade succeeded.</summary>
    /// <returns><c>true</c> if the result string indicates success.</returns>
    public bool Success { get { return Result.ToUpper().Equals(Localizable.UpgradeManager_UpgradeSuccess); } }
  }
}
