using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// A call the phone system reports in a BLF call information packet.
    /// </summary>
    public class BLFCallNode : BLFNode, IBLFCallNode
    {
        /// <summary>
        /// State of a reported call.
        /// </summary>
        public enum CallState
        {
            IDLE,
            DIALING,
            RINGING,
            CONNECTED,
            HOLDING,
            TRANSFERRING,
            DISCONNECTED,
            FAILED
        }

        public BLFCallNode(BLFID id, CallState state, string srcName, string srcNum, string dstName, string dstNum,
            bool isExternalCall, DateTime startTime)
            : base(id)
        {
            State = state;
            SrcCIDName = srcName ?? string.Empty;
            SrcCIDNum = srcNum ?? string.Empty;
            DstCIDName = dstName ?? string.Empty;
            DstCIDNum = dstNum ?? string.Empty;
            IsExternalCall = isExternalCall;
            StartTime = startTime;
            DataInitialized = true;
        }

        public CallState State { get; private set; }

        public bool IsExternalCall { get; private set; }

        public string SrcCIDName { get; private set; }

        public string SrcCIDNum { get; private set; }

        public string DstCIDName { get; private set; }

        public string DstCIDNum { get; private set; }

        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Number of the call, the key calls lists file it under.
        /// </summary>
        public uint CallKey => ID == null ? 0 : ID.ID;

        public override string ToString()
        {
            return String.Format("Call {0}: {1} {2} -> {3} {4} ({5})", ID, SrcCIDName, SrcCIDNum, DstCIDName, DstCIDNum, State);
        }
    }

    /// <summary>
    /// The calls of a BLF call information update, given to <see cref="CallEventHandler"/>.
    /// </summary>
    public class CallEventArgs : EventArgs
    {
        public CallEventArgs(IEnumerable<IBLFCallNode> calls)
        {
            Calls = new List<IBLFCallNode>(calls ?? new IBLFCallNode[0]);
        }

        public List<IBLFCallNode> Calls { get; private set; }
    }
}
