/*
 * Holds one agent's status as received in tagged server data. parseTag fills the extension, the
 * agent state, the busy reason, the two queue masks and the busy-message override from individual
 * tags. update merges a newer node into a subscribed one and raises StateChanged when any compared
 * field differs, while copy takes the values over directly. AgentUpdateInfo pairs a queue agent
 * with a queue index, which is -1 when none is given, and BusyMsg.Invalid reuses the value of
 * BusyReasonEnum.Unknown.
 */
using System;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
	public class AgentStatusNode : StatusNode
	{
		ushort ServicingCallQueueMask;
		ushort LoggedOnCallQueueMask;
		string OwnerExtension;
		string Name;
		ushort OwnerBusyMessageOveride;

		public AgentStatusNode(BLFID id) : base(id)
		{
			// Comparing with true means only an explicit true setting makes the node delete on
			// disconnect.
			DeleteOnDisconnect = InteractMgr.Get.Settings.General.DeleteAgentsOnDisconnect == true;
		}

		public AgentStatusNode(StatusNode node) : base(node)
		{
			// This should not come in as a StatusNode type of subscription
			if (!String.IsNullOrEmpty(Name) || (AgentState != null))
				Trace.Instance.write(String.Format("AgentStatusNode(ctor:StatusNode) Unexpected subscription of type {0} {{{1}}} {2}", Name, AgentState != null ? (AgentStateEnum?)AgentState.RawState : null, AgentState != null ? (BusyReasonEnum?)AgentState.BusyReason : null, Convert.ToString((int)ServicingCallQueueMask, 16)));
		}

		public AgentStatusNode(AgentStatusNode node) : base(node)
		{
		}

		public ushort ServicingQueueMask
		{
			get { return ServicingCallQueueMask; }
			set { ServicingCallQueueMask = value; }
		}
		public ushort LoggedOnQueueMask
		{
			get { return LoggedOnCallQueueMask; }
			set { LoggedOnCallQueueMask = value; }
		}
		string pOwnerExtension
		{
			get { return OwnerExtension; }
			set { OwnerExtension = value; }
		}
		public string Extension
		{
			get { return Name; }
			set { Name = value; }
		}

		AgentState pAgentState = null;
        public AgentState AgentState
		{
			get { return pAgentState; }
			set { pAgentState = value; }
		}

		bool bStateChanged = false;
		public bool StateChanged
		{
			get { return bStateChanged; }
			private set { bStateChanged = value; }
		}

		public override void Initialize()
		{
			base.Initialize();
			Name = String.Empty;
			// A fresh AgentState lets the first update compare RawState and BusyReason without a
			// null check.
			AgentState = new AgentState();
		}

        public override bool update(StatusNode node)
        {
            bool retVal = false;
			// The flag is cleared on every call, so it reports only what this merge changed.
			StateChanged = false;
            // Only a subscribed node merging another agent node compares field by field, and that
            // path returns false. Every other case falls back to base.update and returns true.
            if (IsSubscribed && (node as AgentStatusNode) != null)
            {
                AgentStatusNode agentNode = (node as AgentStatusNode);

                // Any exception ends the merge silently, so fields after the failing step keep
                // their old values.
                try
                {
					if (AgentState.RawState != agentNode.AgentState.RawState)
					{
						AgentState.RawState = agentNode.AgentState.RawState;
						StateChanged = true;
                    }
					if (AgentState.BusyReason != agentNode.AgentState.BusyReason)
					{
						AgentState.BusyReason = agentNode.AgentState.BusyReason;
						StateChanged = true;
					}
					if (OwnerBusyMessageOveride != agentNode.OwnerBusyMessageOveride)
					{
						OwnerBusyMessageOveride = agentNode.OwnerBusyMessageOveride;
						StateChanged = true;
					}
					if (ServicingCallQueueMask != agentNode.ServicingCallQueueMask)
					{
						ServicingCallQueueMask = agentNode.ServicingCallQueueMask;
						StateChanged = true;
					}
					if (LoggedOnCallQueueMask != agentNode.LoggedOnCallQueueMask)
					{
						LoggedOnCallQueueMask = agentNode.LoggedOnCallQueueMask;
						StateChanged = true;
					}
					// A null incoming extension means none was sent, so the current owner
					// extension is kept.
					if (agentNode.OwnerExtension != null)
					{
						if ((pOwnerExtension != agentNode.OwnerExtension))
						{
							pOwnerExtension = agentNode.OwnerExtension;
							StateChanged = true;
						}
					}
				}
				catch (Exception) { }
            }
            else
            {
				base.update(node);
				retVal = true;
            }

            return retVal;
        }

		protected override void copy(StatusNode node)
		{
			if (node as AgentStatusNode != null)
			{
				AgentStatusNode agentNode = (node as AgentStatusNode);
				try
				{
					ServicingCallQueueMask = agentNode.ServicingCallQueueMask;
					LoggedOnCallQueueMask = agentNode.LoggedOnCallQueueMask;
					Extension = agentNode.Extension;
					// The AgentState reference is shared rather than copied, so a later in-place
					// change through either node is seen by both.
					AgentState = agentNode.AgentState;
				}
				catch (Exception) { }
			}
			base.copy(node);
		}

		/// <summary>
		/// This method always returns null, and its only effect is on this node's fields.
		/// </summary>
		protected override BLFTag parseTag(byte id, byte[] tagData)
		{
			BLFTag retVal = null;
			BLFStatusTagID tagId = (BLFStatusTagID)(id);

			switch (tagId)
			{
				// Name
				case BLFStatusTagID.BLF_NODE_TAG_AGENT_NAME:
					Extension = ExtractTagData_string(tagData);
					break;
				// Agent state
				case BLFStatusTagID.BLF_NODE_TAG_AGENT_STATE:
					uint rawState = (uint)ExtractTagData_uint32(tagData);
					// A new state carries BusyMsg.Invalid as its busy reason. If a busy-reason tag
					// arrived earlier, this state tag discards that reason, so the order of tags
					// matters.
					AgentState = new AgentState((AgentStateEnum)rawState, (BusyReasonEnum)BusyMsg.Invalid);
					break;
				// Busy reason
				case BLFStatusTagID.BLF_NODE_TAG_AGENT_BUSY_REASON:
					BusyReasonEnum busyReason = (BusyReasonEnum)ExtractTagData_uint32(tagData);
					if (AgentState != null)
						AgentState.BusyReason = busyReason;
					else
						AgentState = new AgentState(AgentStateEnum.Invalid, busyReason);
					break;
				// Queues that the agent can service
				case BLFStatusTagID.BLF_NODE_TAG_AGENT_SERVICING_QUEUE_MASK:
                    // Only the low 16 bits are kept. For example, 0x00010003 becomes 0x0003.
                    ServicingCallQueueMask = (ushort)ExtractTagData_uint32(tagData);
					break;
				// Queues that the agent is currently logged on
				case BLFStatusTagID.BLF_NODE_TAG_AGENT_LOGEDIN_QUEUE_MASK:
                    LoggedOnCallQueueMask = (ushort)ExtractTagData_uint32(tagData);
					break;
				case BLFStatusTagID.BLF_NODE_TAG_AGENT_BUSY_MESSAGE:
					// If both of these bytes are zero, the previous override is kept. tagData must
					// be at least five bytes long, or this indexing throws.
					if (tagData[3] != 0 || tagData[4] != 0)
					{
						OwnerBusyMessageOveride = ExtractTagData_uint16(tagData);
					}
					break;
			}

			return retVal;
		}
	}
	public struct AgentUpdateInfo
	{
		public QueueAgent Agent;
		public int QueueIndex;
		public AgentUpdateInfo(QueueAgent agent, int index = -1)
		{
			Agent = agent;
			QueueIndex = index;
		}
		public void SetQueueID(QueueAgent agent, int index)
		{
			Agent = agent;
			QueueIndex = index;
		}
	}

	/// <summary>Busy message of an agent node; Invalid until the server sends one.</summary>
	public enum BusyMsg
	{
		Invalid = (int)BusyReasonEnum.Unknown
	}
	
}
