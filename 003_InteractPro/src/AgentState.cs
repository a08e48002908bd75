namespace Fensatix.Interact.Data
{
    public class AgentState
    {
        private AgentStateEnum m_parsedState;
        private BusyReasonEnum m_parsedBusyReason;

        public AgentState()
            : this(AgentStateEnum.ssNONE, BusyReasonEnum.brUnknown)
        {

        }

        object m_loggedInMutex = new object();

        public static readonly AgentState UnknownAgentState = new AgentState(AgentStateEnum.ssNONE, BusyReasonEnum.brUnknown);

        public AgentState(AgentStateEnum state, BusyReasonEnum reason = BusyReasonEnum.brNoReason)
        {
            m_parsedState = state;
            m_parsedBusyReason = reason;
        }

        internal bool IsReady
        {
            get
            {
                lock (m_loggedInMutex)
                {
                    return ((State != AgentStateEnum.ssLOGOUT)
                                && (State != AgentStateEnum.ssNONE));
                }
            }
        }

        public AgentStateEnum State
        {
            get
            {
                return m_parsedState;
            }
            set
            {
                m_parsedState = value;
            }
        }

        public AgentStateEnum RawState
        {
            get { return State; }
            set { State = value; }
        }

        public BusyReasonEnum Reason
        {
            get { return BusyReason; }
        }

        public BusyReasonEnum BusyReason
        {
            get { return m_parsedBusyReason; }
            set { m_parsedBusyReason = value; }
        }

        public bool StateChanged(AgentState newState)
        {
            bool stateChanged = false;
            lock (m_loggedInMutex)
            {
                if (((State != newState.State) && (newState.State != AgentStateEnum.ssPERM))
                    || ((BusyReason != newState.BusyReason) && (newState.State == AgentStateEnum.ssBUSY)))
                {
                    stateChanged = true;
                }
            }

            return stateChanged;
        }

        public void Logout()
        {
            lock (m_loggedInMutex)
            {
                State = AgentStateEnum.ssLOGOUT;
            }
            BusyReason = BusyReasonEnum.brNoReason;
        }

        public void Login()
        {
            lock (m_loggedInMutex)
            {
                State = AgentStateEnum.ssAVAIL;
            }
            BusyReason = BusyReasonEnum.brNoReason;
        }

        internal void SetNotReady()
        {
            lock (m_loggedInMutex)
            {
                State = AgentStateEnum.ssPERM;
            }
            BusyReason = BusyReasonEnum.brNoReason;
        }

        internal void CopyFrom(AgentState newState)
        {
            lock (m_loggedInMutex)
            {
                State = newState.State;
            }
            BusyReason = newState.BusyReason;
        }
    }
}
