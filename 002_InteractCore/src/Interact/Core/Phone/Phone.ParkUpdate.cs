using Fensatix.Interact.Data;

namespace Fensatix.Interact.Phone
{
    public partial class Phone
    {
        /// <summary>
        /// State of one parked-status node while monitorParkUpdate looks for the call it parked.
        /// </summary>
        private class ParkUpdateContext
        {
            public ParkStatusNode parkStatusNode;
            public Appearance appearance;
            public Call parkedCall;

            /// <summary>
            /// True if the appearance is the one the orbit was parked from.
            /// </summary>
            public bool IsParkedByOrbit(Appearance candidate)
            {
                BLFNode parkedBy = parkStatusNode.Orbit.ParkedBy;
                return candidate != null && parkedBy != null && parkedBy.ID != null && parkedBy.ID.matchBase(candidate.BLFID);
            }

            /// <summary>
            /// True if the call is on the appearance that parked the orbit.
            /// </summary>
            public bool IsMatchingParkedCall(Call call)
            {
                return call != null && appearance != null && appearance.MatchesId(call.Appearance ?? string.Empty);
            }

            /// <summary>
            /// Copy the orbit's parked-for party to the parked call.
            /// </summary>
            public void SetParkedInfo(ParkingOrbit orbit)
            {
                parkedCall.SetParkedForInfo(orbit);
            }
        }
    }
}
