using Fensatix.Interact.Data;

namespace Fensatix.Interact.Logic.Sync.DataClasses
{
    /// <summary>
    /// This represents a pair of presence and dnd values.
    /// </summary>
    public class PresenceDNDPair
    {
        public PresenceDNDPair(Presence? presence = null, bool? doNotDisturb = null)
        {
            Presence = presence;
            DoNotDisturb = doNotDisturb;
        }

        public PresenceDNDPair(bool doNotDisturb)
            : this(null, doNotDisturb)
        {
        }

        public Presence? Presence { get; private set; }
        public bool? DoNotDisturb { get; private set; }

        /// <summary>
        /// Both Presence and DoNotDisturb are nullable. This method makes it easy to see if at least
        /// one of them has a value.
        /// </summary>
        public bool HasSomeValue { get { return Presence.HasValue || DoNotDisturb.HasValue; } }

        /// <summary>
        /// Convenience method to get Do not Disturb.
        /// </summary>
        public bool IsDoNotDisturb { get { return DoNotDisturb.HasValue ? DoNotDisturb.Value : false; } }

		public override string ToString()
		{
			return "{ " + Presence + ", " + DoNotDisturb + " }";
		}
    }
}
