/*
 * Builds a shared ring appearance from either a delimited string array or a JSON key record, and
 * both constructors set InboundOnly to false.
 */
namespace Fensatix.Interact.Phone
{
    public class SharedAppearance : RingAppearance
	{
		private const int MAX_FIELD = 5;
		private const int ID_FIELD = 1;
		private const int BLFID_FIELD = 2;
		private const int INBOUND_FIELD = 3;
		private const int PRESET_FIELD = 4;

		public SharedAppearance(string[] fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
        {
            InboundOnly = false;
        }
		public SharedAppearance(PfkTypeJson fields, bool useServerDialPlan)
			: base(fields, useServerDialPlan)
		{
			InboundOnly = false;
        }
		public string Description { get; protected set; }

        protected override void setFields(string[] fields)
		{
			int count = fields.Length;
            // Any count other than five reads the maximum allowed from index five, using
            // DefaultMaxAllowed when that value is not numeric.
            if (count != 5)
            {
                int max;
				if (int.TryParse(fields[MAX_FIELD], out max)) {
					MaxAllowed = max;
				}
				else {
					MaxAllowed = DefaultMaxAllowed;
                }
            }
			ID = fields[ID_FIELD];
			Name = Description = fields[PRESET_FIELD];
			InboundOnly = false;
			// When ID has two or more characters and ends in a digit, that digit is shown plus
			// one, so ID "ab3" gives the suffix " - 04@".
			int pos = ID.Length - 1;
			string Suffix = string.Empty;
			if (pos >= 1) {
				int slot;
				if (int.TryParse(ID.Substring(pos), out slot)) {
					Suffix = $"{" - "}{(slot + 1).ToString("00")}{"@"}";
				}
			}
			DisplayName = fields[PRESET_FIELD] + Suffix;
			BLFID = fields[BLFID_FIELD];
		}

		protected override void SetFields(PfkTypeJson fields)
		{
			// The base call runs first so that the lines below replace its Name, Description and
			// DisplayName.
			base.SetFields(fields);
			Name = fields.LineNumber.ToString();
			Description = fields.LineNumber.ToString();
			DisplayName = fields.Description;
		}
	}
}
