/*
 * Builds an appearance for a ringing key from either a string array or a key-field object, and
 * starts every instance as not inbound-only. Subclasses may change InboundOnly through its
 * protected setter.
 */
namespace Fensatix.Interact.Phone
{
    public class RingAppearance : Appearance
    {
        public RingAppearance(string[] fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
        {
            InboundOnly = false;
        }
        public RingAppearance(PfkTypeJson fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
        {
            InboundOnly = false;
        }
        public bool InboundOnly { get; protected set; }

        /// <summary>
        /// Reads the key layout: the seventh element is read as the maximum only when the array
        /// length is not six.
        /// </summary>
        protected override void setFields(string[] fields)
        {
            int count = fields.Length;
            if (count != 6)
            {
                int max;
                // For example "4" sets MaxAllowed to 4, while "" or "x" falls back to
                // DefaultMaxAllowed.
                if (int.TryParse(fields[6], out max))
                {
                    MaxAllowed = max;
                }
                else
                {
                    MaxAllowed = DefaultMaxAllowed;
                }
            }
            ID = fields[0];
            // An existing BLFID is kept. Otherwise an ID starting with a digit is used whole, and
            // any other ID loses its first three characters, so "abc123" gives "123".
            if (BLFID == null)
            {
                BLFID = (char.IsDigit(ID[0])) ? ID : ID.Substring(3);
            }
            string FeatureCodeName = fields[5];
            DisplayName = FeatureCodeName;
        }
    }
}
