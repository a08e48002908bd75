namespace Fensatix.Interact.Data
{
    /// <summary>
    /// The names the agent lists call a queue agent by
    /// </summary>
    public partial class QueueAgent
    {
        /// <summary>
        /// The agent's id on the phone system: its extension
        /// </summary>
        public string GetFensatixId() => Extension;

        /// <summary>
        /// The agent's first name: the first word of its display name
        /// </summary>
        public string UserFirstname => (DisplayName ?? string.Empty).Trim().Split(' ')[0];

        public event AgentUpdateHandler UpdateRefresh
        {
            add { StateUpdate += value; }
            remove { StateUpdate -= value; }
        }

        public event AgentUpdateHandler UpdatePoll
        {
            add { ServiceUpdate += value; }
            remove { ServiceUpdate -= value; }
        }
    }
}
