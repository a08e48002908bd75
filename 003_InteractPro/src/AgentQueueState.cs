using System;

namespace Fensatix.Interact.Data
{
    public class AgentQueueState
    {
        private DateTime? m_timeLastStateChanged;

        public AgentQueueState()
        {
            State = new AgentState();
        }

        public bool IsLoggedIn
        {
            get
            {
                return State.IsReady;
            }
        }

        public bool IsActive
        {
            get
            {
                return State.IsReady;
            }
        }

        internal string FormattedElapsed
        {
            get
            {

                if ((!m_timeLastStateChanged.HasValue) || (!State.IsReady))
                {
                    return string.Empty;
                }

                return DatetimeHelper.PrintableTimeSpan(TimeAgentHasBeenInCurrentState);
            }
        }

        public AgentState State { get; set; }

        public AgentState PrimaryState
        {
            get
            {
                return State;
            }
        }

        /// <summary>
        /// How long the agent has been in the current state, as shown in the agent list.
        /// </summary>
        public string InfoString
        {
            get
            {
                return FormattedElapsed;
            }
        }

        private TimeSpan TimeAgentHasBeenInCurrentState
        {
            get
            {
                return DateTime.UtcNow.Subtract(m_timeLastStateChanged ?? DateTime.UtcNow);
            }
        }

        public bool UpdateState(AgentStatusNode statusNode)
        {
            bool changed = false;
            if (State.StateChanged(statusNode.AgentState))
            {
                State.CopyFrom(statusNode.AgentState);
                m_timeLastStateChanged = DateTime.UtcNow;
                changed = true;
            }

            return changed;
        }

        internal void SetStateAt(AgentState newState, DateTime timeAgentStateChanged)
        {
            State = newState;
            m_timeLastStateChanged = timeAgentStateChanged;
        }

        internal void MarkLoggedIn()
        {
            State.Login();
            m_timeLastStateChanged = DateTime.UtcNow;
        }

        internal void MarkLoggedOut()
        {
            State.Logout();
        }

        internal void Clear()
        {
            State.SetNotReady();
        }
    }
}
