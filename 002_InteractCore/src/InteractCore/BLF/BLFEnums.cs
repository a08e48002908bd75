/*
 * Numeric codes for BLF node types, node states and status tags, where several names share one
 * value.
 */
namespace Fensatix.Interact.Data
{
    public enum BLFNodeType
    {
        Invalid = 0,
        CallMon = 1,
        CallQ = 2,
        Handset = 3,
        OutsideLine = 4,
        ParkOrbit = 5,
        ACD = 6,
        NoRingPfk = 7,
    }

    public enum BLFState
    {
        /// <summary>
        /// Invalid sits outside the 0 to 5 range. Ended and Idle are both 0, so a state of 0 cannot
        /// tell them apart.
        /// </summary>
        Invalid = 255,
        Ended = 0,
        Idle = 0,
        Ringing = 1,
        Active = 2,
        Parked = 3,
        Error = 4,
        Queued = 5,
        /// <summary>
        /// These unassigned names count up from Queued, so Unknown is 6, On is 7 and so on.
        /// </summary>
        Unknown, On, Off, Offline, InUse, DND, CallActiveNoIcon, AVAILABLE, UNAVAILABLE, ON_LINE, ON_HOLD, IN_USE, RESERVED,
        /// <summary>
        /// INVALID is an alias with the same value, 255, as Invalid.
        /// </summary>
        INVALID = Invalid,
    }

    public enum BLFStatusTagID
    {
        Invalid = 0,
        CidNum = 1,
        CidName = 2,
        SipExt = 3,
        RemoteId = 4,
        Queue = 5,
        CallMon = 6,
        ParkedBy = 7,
        ParkedTime = 8,
        DnisNum = 9,
        DnisName = 10,
        AcdQMask = 11,
        AcdExt = 12,
        AcdStatus = 13,
        E911Desc = 14,
        E911Port = 15,
        E911Time = 16,
        AcdCMask = 17,
        OwnerExt = 18,
        ACDBusyReason = 19,
        SharedApprLineOwner = 20,
        SharedApprPrivateHold = 21,
        SharedApprBridgeID = 22,
        SharedApprApprOutbound = 23,
        OwnerExtStr = 24,
        /// <summary>
        /// Value 25 is not used, so OwnerExtStr (24) jumps to ParkedForExt (26).
        /// </summary>
        ParkedForExt = 26,
        MultiSiteId = 27,
        /// <summary>
        /// The names without values continue from MultiSiteId = 27, starting with SUPPORTED_UTIL at
        /// 28.
        /// </summary>
        SUPPORTED_UTIL, AUTH_NAME, QueueCallsInQueue, QueueCallWaiting, QueueAlarmState, QueueAgentsLoggedIn, BLF_NODE_TAG_AGENT_BUSY_MESSAGE,
        userStatus, tagExtStr, statusTimer, state, pltStatus, fullName, fqdn, extension, agentState, agentQueues,
        /// <summary>
        /// These aliases reuse earlier values, so Enum.ToString on a shared value may return either
        /// name.
        /// </summary>
        none = Invalid, cidNum = CidNum, cidName = CidName, StationCidNum = CidNum, StationCidName = CidName,
        BLF_NODE_TAG_AGENT_NAME = AcdExt, BLF_NODE_TAG_AGENT_STATE = AcdStatus, BLF_NODE_TAG_AGENT_LOGEDIN_QUEUE_MASK = AcdQMask,
        BLF_NODE_TAG_AGENT_SERVICING_QUEUE_MASK = AcdCMask, BLF_NODE_TAG_AGENT_BUSY_REASON = ACDBusyReason,
    }
}
