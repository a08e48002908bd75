/*
 * Extends a ring appearance with the wrap-up time and logged-in state, copied once from the key
 * fields when it is constructed.
 */
namespace Fensatix.Interact.Phone
{
    public class QueueAppearance : RingAppearance
    {
        public QueueAppearance(PfkTypeJson fields, bool useServerDialPlan)
            : base(fields, useServerDialPlan)
        {
            WrapUpTimeSec = fields.WrapUpTimeSec;
            LoggedIn = fields.LoggedIn;
        }

        public int WrapUpTimeSec { get; set; }
        public bool LoggedIn { get; set; }
    }
}
