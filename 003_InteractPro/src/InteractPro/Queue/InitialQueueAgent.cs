using System;
using Fensatix.Interact.Data;
using System.ServiceModel;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// InitialQueueAgent contains the agent state information saved for the purpose of remembering
    /// the agents' states when re-starting InteractPro.
    /// 
    /// This class is used by this client only.
    /// </summary>
    public class InitialQueueAgent : Agent       
    {
        private readonly DateTime mLastStateChange;
                              
        private readonly short mActiveQueueIndex;       //Index of queue we are servicing (parent queue)
                              
        private readonly AgentState mState;

        /// <summary>
        /// Constructs an InitialQueueAgent.
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="displayName"></param>
        /// <param name="extension"></param>
        /// <param name="blfID"></param>
        /// <param name="state"></param>
        /// <param name="lastTimeChange"></param>
        /// <param name="servicingQueue">The QueueInfo.Id of the InitialQueueInfo containing this InitialQueueAgent.</param>
        public InitialQueueAgent(string agent, string displayName, string extension, string blfID, AgentState state, long lastTimeChange, short servicingQueue) 
                       : base(agent, displayName, extension, blfID)
        {
            mState = state;
            mLastStateChange = DateTime.Now.Subtract(new TimeSpan(0, 0, (int)lastTimeChange));
            mActiveQueueIndex = servicingQueue;
        }

        /// <summary>
        /// Creates an InitialQueueAgent from an ACD status record; the queue it services is not known yet.
        /// </summary>
        public static InitialQueueAgent createQueueAgent(string agentId, string extension, string name, string specialties, AgentState state, long stateTime, short numCalls)
        {
            return new InitialQueueAgent(agentId, name, extension, agentId, state, stateTime, -1);
        }

        public DateTime LastStateChange { get { return mLastStateChange; } }

        /// <summary>
        /// The QueueInfo.Id of the InitialQueueInfo containing this InitialQueueAgent.
        /// </summary>
        public short ActiveQueueIndex { get { return mActiveQueueIndex; } }

        public AgentState State { get { return mState; } }
    }

    public class InitialQueueInfo : QueueInfo
    {
        private InitialQueueAgent[] mAgents = null;

        public InitialQueueInfo() : base() { }

        public InitialQueueInfo(InitialQueueInfo qInfo) : this(qInfo, qInfo.Agents) { }

        public InitialQueueInfo(int id, QueueDistAlgo distAlgo, CallQueue callQueue, InitialQueueAgent[] agents = null) : base(id, distAlgo, callQueue) 
        {
            Agents = agents ?? new InitialQueueAgent[0];
        }

        public InitialQueueInfo(QueueInfo qInfo, InitialQueueAgent[] agents = null) : base(qInfo)
        {
            Agents = agents ?? new InitialQueueAgent[0];
        }

        public InitialQueueAgent[] Agents { get { return mAgents; } private set { mAgents = value; } }

        public static InitialQueueInfo createInitialQueueInfo(int id, QueueDistAlgo distAlgo, CallQueue callQueue, InitialQueueAgent[] agents)
        {
            return new InitialQueueInfo(id, distAlgo, callQueue, agents);
        }

        public void RemoveAllAgents()
        {
            InitialQueueAgent[] agents = Agents;
            for (int i = 0; i < agents.Length; i++)
            {
                InitialQueueAgent agent = agents[i];
            }
        }
    }
}
