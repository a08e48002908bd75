/*
 * Declares PCP event types whose validity answers are fixed by ConstantTable entries, plus
 * PcpRawDataEvent, which also keeps the payload of one tag type as a byte array. Each class passes
 * ConstantTable-derived values to the PCPEvent constructor. Only PcpRawDataEvent overrides
 * processTag, and it ignores every tag except the one whose type matches its ConstantTable entry.
 */
using System;
using System.Collections;
using System.Linq;

namespace App
{
    /// <summary>
    /// isValidEvent ignores its argument and ValidData ignores the tags, so both depend only on
    /// ConstantTable.
    /// </summary>
    internal class PcpValidityEventFive : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventFive(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29003), tags, ConstantTable.GetInt(29007))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(28995) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(28999) != 0; }
        }
    }

    /// <summary>
    /// Same shape as PcpValidityEventFive, with its own ConstantTable entries.
    /// </summary>
    internal class PcpValidityEventSix : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventSix(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29019), tags, ConstantTable.GetInt(29023))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29011) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29015) != 0; }
        }
    }

    internal class PcpValidityEventSeven : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventSeven(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29035), tags, ConstantTable.GetInt(29039))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29027) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29031) != 0; }
        }
    }

    internal class PcpRawDataEvent : Fensatix.Interact.Phone.PCPEvent
    {
        /// <summary>
        /// Null until a matching tag is processed.
        /// </summary>
        private byte[] data;

        public PcpRawDataEvent(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29055), tags, ConstantTable.GetInt(29059))
        {
        }

        public byte[] Data
        {
            get { return this.data; }
            private set { this.data = value; }
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29043) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29047) != 0; }
        }

        /// <summary>
        /// Compares the tag type with a Tag value cast from ConstantTable. A later matching tag
        /// replaces the earlier Data, and ValidData does not depend on whether Data was ever set.
        /// </summary>
        protected override void processTag(Fensatix.Interact.Phone.PCPTag tag)
        {
            Fensatix.Interact.Phone.Tag tagType = tag.Type;
            if (tagType == (Fensatix.Interact.Phone.Tag)ConstantTable.GetInt(29051))
            {
                // ToArray turns the tag's data into the byte array held in Data.
                this.Data = tag.Data.ToArray();
            }
        }
    }

    /// <summary>
    /// Another fixed-validity event with its own ConstantTable entries, following the same pattern
    /// as the classes above.
    /// </summary>
    internal class PcpValidityEventEight : Fensatix.Interact.Phone.PCPEvent
    {
        public PcpValidityEventEight(Hashtable tags) : base((Fensatix.Interact.Phone.PhoneEvent)ConstantTable.GetInt(29071), tags, ConstantTable.GetInt(29075))
        {
        }

        protected override bool isValidEvent(Fensatix.Interact.Phone.PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(29063) != 0;
        }

        protected override bool ValidData
        {
            get { return ConstantTable.GetInt(29067) != 0; }
        }
    }
}
