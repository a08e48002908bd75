namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Appearance of an outside line: legacy fields [0]=max calls, [1]=ID, [2]=line number, [3]=name.
    /// </summary>
    public class LineAppearance : RingAppearance
    {
        /// <summary>
        /// Start of the appearance id of calls on the Bluetooth link
        /// </summary>
        public const string BT_APP = "Bluetooth";

        private const int MAX_FIELD = 0;
        private const int ID_FIELD = 1;
        private const int LINE_FIELD = 2;
        private const int NAME_FIELD = 3;

        public LineAppearance(string[] fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
        {
        }

        public LineAppearance(PfkTypeJson fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
        {
        }

        public int LineNumber { get; protected set; }

        /// <summary>
        /// The inbound call on the line, if any.
        /// </summary>
        public Call Incoming => Call != null && !Call.Outbound ? Call : null;

        /// <summary>
        /// The outbound call on the line, if any.
        /// </summary>
        public Call Outgoing => Call != null && Call.Outbound ? Call : null;

        protected override void setFields(string[] fields)
        {
            int max;
            MaxAllowed = (fields.Length > MAX_FIELD && int.TryParse(fields[MAX_FIELD], out max)) ? max : 1;
            ID = fields.Length > ID_FIELD ? fields[ID_FIELD] : string.Empty;
            BLFID = ID;
            int line;
            if (fields.Length > LINE_FIELD && int.TryParse(fields[LINE_FIELD], out line))
                LineNumber = line;
            Name = DisplayName = fields.Length > NAME_FIELD ? fields[NAME_FIELD] : ID;
        }

        protected override void SetFields(PfkTypeJson fields)
        {
            base.SetFields(fields);
            LineNumber = fields.LineNumber ?? 0;
            Name = LineNumber.ToString();
        }
    }
}
