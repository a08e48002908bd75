/*
 * Builds a call appearance from either a split string array or a PfkTypeJson record, adding a
 * number and a caller-ID name to the ring appearance. The array path chooses a field layout by how
 * many fields there are beyond a count read from the constant table. The JSON path lets the base
 * class fill its fields first. Each constructor then sets InboundOnly from a table flag.
 */
using App;

namespace Fensatix.Interact.Phone
{
    public class CallAppearance : RingAppearance
    {
        string number;
        string cidName;
        public CallAppearance(string[] fields, bool useServerDialPlan) : base(fields, useServerDialPlan)
        {
            // Any nonzero table value makes the appearance inbound-only; the array and JSON
            // constructors read different table entries.
            InboundOnly = ConstantTable.GetInt32(37145) != 0;
        }
        public CallAppearance(PfkTypeJson fields, bool useServerDialPlan) : base(fields, useServerDialPlan)
        {
            InboundOnly = ConstantTable.GetInt32(37149) != 0;
        }
        public string Number { get => number; protected set => number = value; }
        public string CIDName { get => cidName; protected set => cidName = value; }
        protected override void setFields(string[] fields)
        {
            // No extra fields gives the short layout with an empty display name; one extra reads
            // BLFID and DisplayName from other positions; more also parse MaxAllowed.
            switch (fields.Length - ConstantTable.GetInt32(37105))
            {
                case 0:
                    BLFID = fields[ConstantTable.GetInt32(37125)];
                    DisplayName = string.Empty;
                    SetCommonFields(fields);
                    return;
                case 1:
                    break;
                default:
                    if (int.TryParse(fields[ConstantTable.GetInt32(37109)], out int max))
                    {
                        MaxAllowed = max;
                    }
                    else
                    {
                        // A non-integer limit falls back to a default from the constant table.
                        MaxAllowed = ConstantTable.GetInt32(37113);
                    }
                    break;
            }

            BLFID = fields[ConstantTable.GetInt32(37117)];
            DisplayName = fields[ConstantTable.GetInt32(37121)];
            SetCommonFields(fields);
        }
        /// <summary>
        /// Both array layouts share these positions for ID, number and names.
        /// </summary>
        private void SetCommonFields(string[] fields)
        {
            ID = fields[ConstantTable.GetInt32(37129)];
            Number = fields[ConstantTable.GetInt32(37133)];
            Name = fields[ConstantTable.GetInt32(37137)];
            CIDName = fields[ConstantTable.GetInt32(37141)];
        }
        protected override void SetFields(PfkTypeJson fields)
        {
            // The base runs first, so the assignments below take effect after anything it sets.
            base.SetFields(fields);
            Number = fields.PrimaryNumber;
            Name = fields.UserName;
            CIDName = fields.DisplayName;
            DisplayName = fields.Description;
        }
    }
}
