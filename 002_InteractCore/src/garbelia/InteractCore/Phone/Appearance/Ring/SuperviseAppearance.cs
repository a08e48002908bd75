/*
 * Builds a supervise key from the key fields by mapping its mode text to a SuperviseMode, then
 * derives both the label and the ID from that mode.
 */
namespace Fensatix.Interact.Phone
{
    public class SuperviseAppearance : RingAppearance
    {
        public SuperviseAppearance(PfkTypeJson fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
		{
			Mode = SuperviseMode.NotSet;
			string mode = fields.Mode;
			// Matches are case-sensitive, and any other text leaves Mode as NotSet.
			if (mode == "singleline")
				Mode = SuperviseMode.SingleLine;
			else if (mode == "agent")
				Mode = SuperviseMode.Agent;
			else if (mode == "queue")
				Mode = SuperviseMode.Queue;
			else if (mode == "monitor" || mode == "barge" || mode == "whisper")   // a key of one way to join: the phone supervises in that mode
				Mode = (SuperviseMode)System.Enum.Parse(typeof(SuperviseMode), mode, true);
			InboundOnly = false;
			// Because ID is then set to this label, two supervise keys with the same mode end up
			// with the same ID.
			DisplayName = string.Format(strings.Supervise, Mode);
            ID = DisplayName;
        }

		public SuperviseMode Mode { get; set; }

        /// <summary>
        /// Always true for supervise keys, whatever their mode.
        /// </summary>
        public override bool RequiresPfkIndex
        {
            get
            {
                return true;
            }
        }
    }
}
