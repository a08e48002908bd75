using System.Collections.Generic;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// What PC/P commands and events share: the call or command id, the station appearance,
    /// validity and the number of tags an event needs.
    /// </summary>
    public abstract class PCPBaseCmd
    {
        // call state flag bits (CallStateFlags tag)
        public const uint CALL_EARLYMEDIA_FLAG = 0x01;
        public const uint CALL_EXCLUSIVEHOLD_FLAG = 0x02;
        public const uint CALL_TONEHOLD_FLAG = 0x04;
        public const uint CALL_RECORDINGCALL_FLAG = 0x08;
        public const uint CALL_MUTEDATODEST_FLAG = 0x40;

        /// <summary>
        /// Call id sent when a command names no call
        /// </summary>
        public const uint BLANK_ID = 0;

        private CallID uniqueID;
        private string said = string.Empty;
        private bool valid;
        private RequiredTagCount requiredTags;

        /// <summary>
        /// Id of the call or command
        /// </summary>
        public CallID UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        /// <summary>
        /// Number form of UniqueID
        /// </summary>
        public uint? ID
        {
            get { return uniqueID == null ? null : uniqueID.Value; }
            set { uniqueID = value.HasValue ? new CallID(value.Value) : null; }
        }

        public bool IDValid
        {
            get { return uniqueID != null && uniqueID.Valid; }
        }

        /// <summary>
        /// Station appearance id
        /// </summary>
        public string SAID
        {
            get { return said; }
            set { said = value ?? string.Empty; }
        }

        public bool Valid
        {
            get { return valid; }
            protected set { valid = value; }
        }

        /// <summary>
        /// Tags an event must carry (a count, or the list of them)
        /// </summary>
        protected RequiredTagCount RequiredTags
        {
            get { return requiredTags; }
            set { requiredTags = value; }
        }
    }

    /// <summary>
    /// How many tags an event needs. Older event classes name the tags; the count of the list is used.
    /// </summary>
    public struct RequiredTagCount
    {
        private readonly int count;
        private readonly List<Tag> tags;

        private RequiredTagCount(int count, List<Tag> tags)
        {
            this.count = count;
            this.tags = tags;
        }

        public List<Tag> Tags
        {
            get { return tags ?? new List<Tag>(); }
        }

        public static implicit operator RequiredTagCount(int count)
        {
            return new RequiredTagCount(count, null);
        }

        public static implicit operator RequiredTagCount(List<Tag> tags)
        {
            return new RequiredTagCount(tags == null ? 0 : tags.Count, tags);
        }

        public static implicit operator int(RequiredTagCount required)
        {
            return required.count;
        }
    }
}
