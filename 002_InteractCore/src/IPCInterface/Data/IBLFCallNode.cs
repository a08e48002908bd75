using System;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Interface for a BLFCallNode object
    /// </summary>
    public interface IBLFCallNode : IBLFNode
    {
        /// <summary>
        /// Gets the state of a node
        /// </summary>
        BLFCallNode.CallState State { get; }

        /// <summary>
        /// Indicates if a call is external
        /// </summary>
        bool IsExternalCall { get; }

        /// <summary>
        /// Gets the source caller name
        /// </summary>
        string SrcCIDName { get; }

        /// <summary>
        /// Gets the source caller ID number
        /// </summary>
        string SrcCIDNum { get; }

        /// <summary>
        /// Gets the destination caller name
        /// </summary>
        string DstCIDName { get; }

        /// <summary>
        /// Gets the destination caller ID number
        /// </summary>
        string DstCIDNum { get; }

        /// <summary>
        /// Gets the start time
        /// </summary>
        DateTime StartTime { get; }

        uint CallKey { get; }
    }
}
