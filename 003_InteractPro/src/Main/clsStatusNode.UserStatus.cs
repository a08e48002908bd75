using System;
using System.Text;

namespace Fensatix.Interact.Data
{
    public partial class UserStatusNode
    {
        /// <summary>
        /// True when the node carried its whole status (every tag complete).
        /// </summary>
        public bool HasAllData { get; private set; }

        /// <summary>
        /// The node ID as text.
        /// </summary>
        public string BLFID
        {
            get { return Id; }
        }

        /// <summary>
        /// Presence of the user (offline, in use or do-not-disturb) from the state byte.
        /// </summary>
        public BLFState FeatureStatus1 { get; private set; }

        public bool FeatureStatus2 { get; private set; }

        public bool FeatureStatus3 { get; private set; }

        /// <summary>
        /// The user has a call waiting.
        /// </summary>
        public bool CallWaiting { get; private set; }

        /// <summary>
        /// The user's call is on hold at the far end.
        /// </summary>
        public bool RemoteHold { get; private set; }

        /// <summary>
        /// The agent state byte of the user's ACD agent.
        /// </summary>
        public byte AgentStateByte { get; private set; }

        /// <summary>
        /// The status byte of the user's platform (handset).
        /// </summary>
        public byte PltStatusByte { get; private set; }

        /// <summary>
        /// Parses the node's tags again; true when every tag was complete.
        /// </summary>
        private bool Parse(byte[] data)
        {
            return Valid && data != null && data.Length > TAGS_OFFSET && parseTags(data);
        }

        /// <summary>
        /// The value of a one byte tag (the last byte of a longer one).
        /// </summary>
        private static byte toInt(byte[] tagData)
        {
            return tagData == null || tagData.Length == 0 ? (byte)0 : tagData[tagData.Length - 1];
        }

        /// <summary>
        /// Text of a tag, up to its NUL terminator.
        /// </summary>
        private static string binaryToString(byte[] data, int offset, int length)
        {
            string text = Encoding.UTF8.GetString(data, offset, length);
            int end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }
    }

    /// <summary>
    /// Makes the tag that holds the value of a user status tag.
    /// </summary>
    public static class BLFTagMap
    {
        public static BLFTag getTagFactory(BLFStatusTagID id)
        {
            return new BLFTag(id);
        }
    }
}

namespace Fensatix.Interact.Log
{
    /// <summary>
    /// Formatting of the times the status values show.
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// A duration as h:mm:ss, or m:ss under an hour.
        /// </summary>
        public static string formatTimeSpan(TimeSpan span)
        {
            if (span < TimeSpan.Zero)
                span = TimeSpan.Zero;
            if (span.TotalHours >= 1)
                return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            return string.Format("{0}:{1:00}", span.Minutes, span.Seconds);
        }
    }
}
