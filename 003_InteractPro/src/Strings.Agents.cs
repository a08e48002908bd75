using Fensatix.Interact.Data;

namespace Fensatix.Interact
{
    public sealed partial class Strings
    {
        /// <summary>
        /// The colour that stands for the agent's state in the queue: red while servicing a call, green when ready,
        /// yellow when logged in but not ready, gray when logged out or unknown.
        /// </summary>
        public static string GetDisplayStateColor(QueueAgent agent, int queueIndex)
        {
            AgentStateTracker tracker = agent?.GetAgentStateTracker(queueIndex);
            if (tracker == null)
                return GetString("StateColorGray");
            if (tracker.IsServicing)
                return GetString("StateColorRed");
            if (tracker.IsActive)
                return GetString("StateColorGreen");
            return tracker.IsLoggedIn ? GetString("StateColorYellow") : GetString("StateColorGray");
        }
    }
}
