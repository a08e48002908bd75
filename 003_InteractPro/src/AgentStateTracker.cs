using System;

namespace Fensatix.Interact.Data
{
    public class AgentStateTracker
    {
        private int QueueIndex { get; set; }

        public bool IsServicing { get; set; }

        public bool IsActive
        {
            get
            {
                return QueueState.IsActive;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return QueueState.IsLoggedIn;
            }
        }

        public AgentQueueState QueueState { get; set; }

        public AgentQueueState CurrentState
        {
            get
            {
                return QueueState;
            }
        }


        public AgentStateTracker(int index)
        {
            QueueIndex = index;
            QueueState = new AgentQueueState();
        }


        public static AgentStateTracker Create(int index)
        {
            return new AgentStateTracker(index);
        }

        public bool UpdateState(AgentStatusNode statusNode)
        {
            return QueueState.UpdateState(statusNode);

        }
        internal void ApplyState(AgentState agentState, DateTime timeChanged)
        {
            if (agentState != null) { QueueState.SetStateAt(agentState, timeChanged); }
        }

        internal void ResetQueueState()
        {
            if (IsLoggedIn)
            {
                QueueState.Clear();
            }
        }

        internal bool TrySetServicing(bool loggedIn)
        {
            var changed = false;

            if (loggedIn )
            {
                if (!IsActive)
                {
                    QueueState.MarkLoggedIn();
                    changed = true;
                }
            }
            else if (IsActive)
            {
                QueueState.MarkLoggedOut();
                changed = true;
            }

            return changed;
        }


    }
}
