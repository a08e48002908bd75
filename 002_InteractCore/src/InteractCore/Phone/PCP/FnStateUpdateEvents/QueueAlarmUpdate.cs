/*
 * Declares PCP event types whose validity answers come only from ConstantTable entries, plus
 * PcpSecondsEvent, which also reads an integer count of seconds from one tag type. Every
 * constructor passes ConstantTable-derived values to PCPEvent, and only PcpSecondsEvent overrides
 * processTag.
 */
using System;
using System.Collections;

namespace App
{
    /// <summary>
    /// Like the other PcpValidityEvent classes, it ignores both the phone event argument and the
    /// tag contents.
    /// </summary>
    internal class PcpValidityEventNine : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventNine(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29091), tags, ConstantTable.GetInt(29095))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29083) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29087) != 0; }
        }
    }

    internal class PcpValidityEventTen : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventTen(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29107), tags, ConstantTable.GetInt(29111))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29099) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29103) != 0; }
        }
    }

    /// <summary>
    /// Seconds stays 0 until a matching tag is processed, and it has a public setter, so code
    /// holding the event can also change it.
    /// </summary>
    internal class PcpSecondsEvent : Fensatix.Interact.Phone.PCPEvent
    {
        private int seconds;

        public PcpSecondsEvent(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29127), tags, ConstantTable.GetInt(29131))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29115) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29119) != 0; }
        }

        public int Seconds
        {
            get { return this.seconds; }
            set { this.seconds = value; }
        }

        /// <summary>
        /// Only the tag whose type equals the Tag cast from ConstantTable is read; later matching
        /// tags replace the value.
        /// </summary>
        protected override void processTag(Fensatix.Interact.Phone.PCPTag tag)
        {
            Fensatix.Interact.Phone.Tag tagType = tag.Type;
            if (tagType == (Fensatix.Interact.Phone.Tag)ConstantTable.GetInt(29123))
            {
                // A value above int.MaxValue does not fit in int; in an unchecked context it comes
                // out as a different number, possibly negative.
                this.Seconds = (int)tag.UInt;
            }
        }
    }

    /// <summary>
    /// Follows the same fixed-validity pattern with its own ConstantTable entries.
    /// </summary>
    internal class PcpValidityEventEleven : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventEleven(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29143), tags, ConstantTable.GetInt(29147))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29135) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29139) != 0; }
        }
    }
}
