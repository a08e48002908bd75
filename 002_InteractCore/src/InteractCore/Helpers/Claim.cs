/*
 * Holds an identifier and password pair whose identity is the identifier alone. Equals, both
 * equality operators and GetHashCode compare or hash only ID, so two claims with different
 * passwords count as the same claim. A claim can be built from strings or from a key/value
 * dictionary using the claimID and claimPassword keys, and Clear resets both parts to empty
 * strings.
 */
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Server
{
    public class Claim : IEquatable<Claim>
    {
        #region Fields

        internal const string ClaimIdKey = "claimID";
        internal const string ClaimPasswordKey = "claimPassword";
        private string claimID;
        private string claimPassword;

        #endregion



        #region Con/destruction

        public Claim() : this(string.Empty, string.Empty) { }
        public Claim(string id) : this(id, string.Empty) { }
        public Claim(string id, string password)
        {
            ID = id;
            Password = password;
        }

        /// <summary>
        /// The claimID key is required, and a KeyNotFoundException is thrown without it. A missing
        /// claimPassword key gives an empty password rather than null.
        /// </summary>
        public Claim(Dictionary<string, string> claimInfo)
        {
            if (claimInfo.ContainsKey(ClaimIdKey))
            {
                ID = claimInfo[ClaimIdKey];
                if (claimInfo.ContainsKey(ClaimPasswordKey))
                {
                    Password = claimInfo[ClaimPasswordKey];
                }
                else
                {
                    Password = string.Empty;
                }
            }
            else
            {
                throw new KeyNotFoundException(ClaimIdKey + " missing");
            }
        }
        #endregion

        #region Properties

        public string ID
        {
            get { return claimID; }
            set { claimID = value; }
        }

        public string Password
        {
            get { return claimPassword; }
            set { claimPassword = value; }
        }

        #endregion

        #region Methods

        public bool Equals(Claim other)
        {
            if (other == null) return false;
            // The password plays no part here, so Claim("a", "x") equals Claim("a", "y").
            return (this.ID == other.ID);
        }
        public override bool Equals(Object obj)
        {
            if (obj != null)
            {
                return obj is Claim && Equals((Claim)obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashing only ID keeps claims that Equals treats as equal in the same hash bucket.
            return ID.GetHashCode();
        }

        public static bool operator ==(Claim claim1, Claim claim2)
        {
            // Casting to object stops this operator from calling itself. When either side is null,
            // Object.Equals is true only if both are null.
            if ((object)claim1 == null || (object)claim2 == null) return Object.Equals(claim1, claim2);
            else return claim1.Equals(claim2);
        }

        public static bool operator !=(Claim claim1, Claim claim2)
        {
            if ((object)claim1 == null || (object)claim2 == null) return !Object.Equals(claim1, claim2);
            else return !claim1.Equals(claim2);
        }

        internal void Clear() 
        {
            ID = string.Empty;
            Password = string.Empty;
        }
        #endregion
    }
}
