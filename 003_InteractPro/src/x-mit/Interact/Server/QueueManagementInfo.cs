using System;
using System.Collections.Generic;
using System.Linq;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// This class represents a single queue associated with the current account a user is logged into.
	/// </summary>
	public class QueueManagementInfo : QueueInfo
	{
		/// <summary>
		/// Default priority level of the queue.
		/// </summary>
		private const int Priority = 0;

		private bool isSoftphone;

		/// <summary>
		/// Create the queue from the initial queue information.
		/// </summary>
		/// <param name="qInfo">The initial queue information</param>
		/// <param name="isSoftphone">If the monitoring agent uses a softphone</param>
		public QueueManagementInfo(InitialQueueInfo qInfo, bool isSoftphone)
			: base(qInfo)
		{
			this.isSoftphone = isSoftphone;
			Agents = new List<QueueAgent>();
			Values = new StatusValues();
			Values[StatusEnum.Priority].Value = Priority;
		}

		/// <summary>
		/// Information about the agents associated with this queue.
		/// </summary>
		public List<QueueAgent> Agents
		{
			get; protected set;
		}

        /// <summary>
        /// Index of the queue whose agents the ACD entry lists.
        /// </summary>
        public int ACD_AgentsListed
        {
            get { return Id; }
        }

        /// <summary>
        /// The agents waiting on the queue's ACD calls, as listed in the ACD entry.
        /// </summary>
        public List<QueueAgent> ACD_AgentsWaiting
        {
            get { return Agents; }
        }

        /// <summary>
        /// If this monitoring agent is also a supervisor of this queue
        /// </summary>
        public bool IsSupervisor
		{
			get; set;
		}

		/// <summary>
		/// Indicates this monitoring agent is also a member of the queue (not just a supervisor)
		/// </summary>
		public bool IsAgent
		{
			get; set;
		}

		/// <summary>
		/// Indicates this queue has a defined queue PFK (Programmable Function Key)
		/// </summary>
		public bool HasPFK
		{
			get; set;
		}

		/// <summary>
		/// If this monitoring agent is a supervisor on a softphone
		/// </summary>
		public bool AllowRingAllControls
		{
			get
			{
				return IsSupervisor && isSoftphone;
			}
		}

        /// <summary>
        /// If the monitoring agent is also a queue member (supervisors can be unlogged).
        /// </summary>
		public bool LoggedIn
		{
			get; set;
		}

		/// <summary>
		/// Data values describing the status of the queue.
		/// </summary>
		public StatusValues Values
		{
			get; set;
		}

        /// <summary>
        /// If the Queue has an active alarm.
        /// </summary>
        public bool ActiveAlarm
        {
            get
            {
                if (QueueAlarmUpdate == null)
                    return false;

                var alarms = QueueAlarmUpdate.Alarms;
                return alarms.Count() > 0;
            }
        }

        /// <summary>
        /// If calls wait in the queue.
        /// </summary>
        public bool HasPendingCall
        {
            get { return Values[StatusEnum.ACDCalls].Value > 0; }
        }

        /// <summary>
        /// If an agent of the queue is servicing one of its calls.
        /// </summary>
        public bool HasConnectedCall
        {
            get
            {
                return Agents.Exists(agent =>
                {
                    var tracker = agent.GetAgentStateTracker(Id);
                    return tracker != null && tracker.IsServicing;
                });
            }
        }

        /// <summary>
        /// If a waiting call can be taken from the queue.
        /// </summary>
        public bool IsInLoad
        {
            get { return HasPendingCall && CanAnswerQueue(); }
        }

        /// <summary>
        /// If the monitoring agent is logged into the queue and no call waits.
        /// </summary>
        public bool IsLoadedIdle
        {
            get { return LoggedIn && !HasPendingCall; }
        }

		/// <summary>
		/// The number of agents currently logged into the queue.
		/// </summary>
		public int NumAgentsLoggedIn
		{
			get; set;
		}

		/// <summary>
		/// The number of agents currently logged into the queue, as text.
		/// </summary>
		public string AgentsLoggedIn
		{
			get
			{
				return Enabled ? null : NumAgentsLoggedIn.ToString();
			}
		}

        /// <summary>
        /// If the logged in user (this monitoring agent) has other agent admin permissions for this queue.
        /// </summary>
		public bool OtherAgentAccessAllowed
		{
			private get; set;
		}

        /// <summary>
        /// Queues this monitoring agent supervises.
        /// </summary>
		public bool IsSupervisorQueue
		{
			get { return IsSupervisor; }
		}

        /// <summary>
        /// Queues this monitoring agent is a member of.
        /// </summary>
		public bool IsAgentQueue
		{
			get { return IsAgent; }
		}

        /// <summary>
        /// Queues shown to this monitoring agent: those it has some control over.
        /// </summary>
		public bool IsVisible
		{
			get { return AccessAllowed; }
		}

        /// <summary>
        /// Name of the queue as shown.
        /// </summary>
		public string DisplayName
		{
			get { return CallQueue == null ? Id.ToString() : CallQueue.Name; }
		}

        /// <summary>
        /// If the monitoring agent has at least some control over this queue.
        /// </summary>
		public bool AccessAllowed
		{
			get
			{
				return IsSupervisor || IsAgent || OtherAgentAccessAllowed;
			}
		}

        /// <summary>
        /// The access permissions this monitoring agent has to other agents in the queue
        /// </summary>
		public AgentAccess AgentAccessAllowed
		{
			get
			{
				var result = AgentAccess.None;
				if (IsSupervisor)
					result = AgentAccess.Supervisor;
				else if (IsAgent)
					result = AgentAccess.Full;
				else if (OtherAgentAccessAllowed)
					result = AgentAccess.Other;

				return result;
			}
		}

        /// <summary>
        /// UTC date time if the queue was ended (optionally with time limit)
        /// </summary>
		public int EndedUtc { get; internal set; }

        /// <summary>
        /// If the queue is wrapping up, this is the seconds remaining
        /// </summary>
        public int WrapUpTimeSec { get; internal set; }

        /// <summary>
        /// The latest alarm update of the queue.
        /// </summary>
        public QueueAlarmUpdate QueueAlarmUpdate { get; private set; }

        /// <summary>
        /// Clear the active state of the queue's alarm update.
        /// </summary>
        internal void RefreshAlarmStatus()
        {
            if (QueueAlarmUpdate != null)
                QueueAlarmUpdate.IsActive = false;
        }

        /// <summary>
        /// Discard the queue's alarm update.
        /// </summary>
        internal void ResetAlarmUpdate()
        {
            QueueAlarmUpdate = null;
        }

        /// <summary>
        /// Add an agent to the local list if it is not there yet.
        /// </summary>
        /// <param name="agent">The agent to add</param>
        internal void AddAgent(QueueAgent agent)
        {
            if (!Agents.Contains(agent))
                Agents.Add(agent);
        }

        /// <summary>
        /// Initialize from new queue status.
        /// </summary>
        /// <param name="qStatus">The status to process</param>
        /// <returns>If the queue's statistics need updating</returns>
        internal bool ApplyStatusNode(QueueStatusNode qStatus)
        {
            Values[StatusEnum.ACDCalls].Value = qStatus.NumInQueue;
            Values[StatusEnum.LongestWaitSec].Text = qStatus.LongestWait;
            NumAgentsLoggedIn = qStatus.NumLoggedInAgents;

            return true;
        }

        /// <summary>
        /// Initialize from new queue PFK info.
        /// </summary>
        /// <param name="pfkInfo">The PFK info to process</param>
        /// <returns>If the queue's statistics need updating</returns>
        internal bool ApplyPfkInfo(QueuePfkInfo pfkInfo)
        {
            if (pfkInfo.Ended != null)
            {
                EndedUtc = Convert.ToInt32(pfkInfo.Ended.Value);
            }

            if (pfkInfo.WrapUp != null)
            {
                WrapUpTimeSec = Convert.ToInt32(pfkInfo.WrapUp.Value);
            }

            if (pfkInfo.AlarmUpdate != null)
            {
                QueueAlarmUpdate = pfkInfo.AlarmUpdate;
            }

            return true;
        }

        /// <summary>
        /// Update the number of agents logged into this queue.
        /// </summary>
        internal void RecountAgentsLoggedIn()
        {
            NumAgentsLoggedIn = Agents.Count(agent => agent.IsLoggedIn(Id));
        }

        /// <summary>
        /// Check to see if this queue can be answered.
        /// </summary>
        /// <returns>True if the queue can be answered.</returns>
        public bool CanAnswerQueue()
        {
            int count;

            return !(
                int.TryParse(Values[StatusEnum.ACDCalls].Text, out count) && count >= MaximumWaiting);
        }
	}
}
