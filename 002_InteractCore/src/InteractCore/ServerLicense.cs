/*
 * Models one server license whose identity, for equality and config matching, is its license type
 * plus its claim ID. A ConfigResult, a data-contract record, is tested against a license by
 * MatchesConfig and copied into it by ApplyConfig, which updates Valid, Enabled and Parameters
 * only when both type and claim ID match. CreateToolActivation snapshots type, GUID, key and slot,
 * so SetGUID and the key and slot setters should run before it. The == and != operators handle
 * null operands, then defer to Equals.
 */
using System;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
    public class ServerLicense : IEquatable<ServerLicense>
    {
        internal const int UnsetValue = -1;
        /// <summary>
        /// Type matching in this class uses string.Equals, which is ordinal and case-sensitive, so
        /// a type must be spelled exactly.
        /// </summary>
        public const string ProfessionalType = "CATS/PCA";
        public const string SupervisorType = "CATS/SUPER";
        public const string SoftphoneType = "WISP";

        private bool valid;
        private bool enabled;
        private bool activated;
        private string licenseType;
        private string licenseKey;
        private int licenseSlot;
        private string nickName;
        private Claim claim;
        private DateTime expirationDate;
        private string parameters;
        private string guid;

        #region Constructors
        /// <summary>
        /// Enabled is set after the chained constructors finish, so the claim is empty and the slot
        /// is -1 here too.
        /// </summary>
        public ServerLicense(string licenseType, bool enabled)
            : this(licenseType)
        {
            this.Enabled = enabled;
        }
        public ServerLicense(string licenseType)
            : this(licenseType, string.Empty, string.Empty)
        { }

        /// <summary>
        /// Every constructor ends here, and Equals, MatchesConfig and ApplyConfig call
        /// LicenseType.Equals and Claim.ID.Equals directly, so a null licenseType or a null claim
        /// ID makes them throw NullReferenceException.
        /// </summary>
        public ServerLicense(string licenseType, string claimID, string claimPassword)
        {
            this.LicenseType = licenseType;
            this.Claim = new Claim(claimID, claimPassword);
            // -1 is the same value as UnsetValue and marks that no slot is assigned yet.
            this.LicenseSlot = -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter is private and only ApplyConfig uses it, so Valid stays false until a
        /// matching config is applied.
        /// </summary>
        public bool Valid
        {
            get { return valid; }
            private set { valid = value; }
        }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        internal bool Activated
        {
            get { return activated; }
            set { activated = value; }
        }
        public string LicenseType
        {
            get { return licenseType; }
            set { licenseType = value; }
        }
        public string LicenseKey
        {
            get { return licenseKey; }
            set { licenseKey = value; }
        }
        public int LicenseSlot
        {
            get { return licenseSlot; }
            set { licenseSlot = value; }
        }
        public string NickName
        {
            get { return nickName; }
            set { nickName = value; }
        }
        internal Claim Claim
        {
            get { return claim; }
            set { claim = value; }
        }
        internal DateTime ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }
        public string Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        public string GUID
        {
            get { return guid; }
            set { this.guid = value; }
        }
        internal bool IsClaimUnset
        {
            get
            {
                return ((this.Claim.ID != null) && (!this.Claim.ID.Equals(string.Empty)));
            }
        }
        #endregion
        /// <summary>
        /// Replacing the Claim changes the claim ID used by Equals and config matching. The method
        /// always returns true.
        /// </summary>
        public bool SetClaim(string claimID, string claimPassword)
        {
            this.Claim = new Claim(claimID, claimPassword);
            return true;
        }

        /// <summary>
        /// Only null triggers generation, giving a new random GUID in hyphenated form. An empty
        /// string is kept as given.
        /// </summary>
        public void SetGUID(string guid)
        {
            //assign guid if one exists else generate one
            if (guid == null)
                this.GUID = System.Guid.NewGuid().ToString();
            else
                this.GUID = guid;
        }

        /// <summary>
        /// Values are copied when this runs, so later changes to the license do not reach the
        /// returned activation.
        /// </summary>
        internal ToolActivation CreateToolActivation()
        {
            return new ToolActivation(this.LicenseType) {Guid=this.GUID, LicenseKey = this.LicenseKey, LicenseSlot=this.LicenseSlot};
        }
        /// <summary>
        /// Example: a license of type "WISP" with claim "A1" against a config of "WISP" and "a1"
        /// returns false, because the claim comparison is case-sensitive.
        /// </summary>
        internal bool MatchesConfig(ConfigResult configResult)
        {
            if (configResult == null)
                return false;
            if (this.LicenseType.Equals(configResult.licenseType))
            {
                if (this.Claim.ID.Equals(configResult.claimID))
                    return true;
            }
            return false;
        }
        #region Overrides

        /// <summary>
        /// Only type and claim ID count, so two licenses that differ in password, key, slot, GUID
        /// or enabled state still compare equal.
        /// </summary>
        public bool Equals(ServerLicense other)
        {
            if (other == null)
                return false;

            if (this.LicenseType.Equals(other.LicenseType))
            {
                if (this.Claim.ID.Equals(other.Claim.ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A non-ServerLicense argument becomes null through the as cast, so the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ServerLicense other = obj as ServerLicense;
            return this.Equals(other);
        }

        public override int GetHashCode()
        {
            return this.LicenseType.GetHashCode() +
            this.ExpirationDate.GetHashCode() +
            this.Claim.GetHashCode();
        }
        /// <summary>
        /// Casting to object avoids calling this operator again. Two nulls give true, and one null
        /// gives false.
        /// </summary>
        public static bool operator ==(ServerLicense license1, ServerLicense license2)
        {
            if ((object)license1 == null || (object)license2 == null)
                return object.Equals(license1, license2);

            return license1.Equals(license2);
        }

        public static bool operator !=(ServerLicense license1, ServerLicense license2)
        {
            if ((object)license1 == null || (object)license2 == null)
                return !(object.Equals(license1, license2));

            return !(license1.Equals(license2));
        }

        #endregion
        #region Internal Functions
        /// <summary>
        /// Unlike MatchesConfig, result is dereferenced without a null check, so callers must pass
        /// a non-null value. The key and slot in result are not copied here.
        /// </summary>
        internal void ApplyConfig(ConfigResult result)
        {
            if (this.LicenseType.Equals(result.licenseType))
            {
                if (this.Claim.ID.Equals(result.claimID))
                {
                    this.Valid = result.isValid;
                    this.Enabled = result.isEnabled;
                    this.Parameters = result.applicationParameters;
                }
            }
        }
        /// <summary>
        /// Clears the existing Claim object in place rather than replacing it, so any earlier
        /// reference to this Claim sees the change.
        /// </summary>
        internal void RefreshClaim()
        {
            this.Claim.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Wire names follow the property names, except the two key members, which take explicit Names.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    internal class ConfigResult
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool doesExist { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string licenseType { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string claimID { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool isValid { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool isEnabled { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string applicationParameters { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Name = "licenseKey")]
        internal string LicenseKey { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Name = "licenseKeySlot")]
        internal int LicenseKeySlot { get; set; }
    }
}
