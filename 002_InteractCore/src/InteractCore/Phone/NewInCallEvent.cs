/*
 * Builds an inbound-call event from PCP tags or, through BuildTags, from a no-ring PFK status node
 * and an appearance. processTag first sorts tags into named cases: appearance, call ID, PFK flag
 * and intercom flag. It then maps two contiguous ranges, offset from ConstantTable bases: one for
 * caller and DNIS strings, one for PFK index, queue index and ring type. The nullable PFK and
 * intercom flags record whether those tags arrived at all, and they drive MissingTags, HasPFK and
 * HasIntercom; NewOutCallEvent reuses the same fields.
 */
using System;
using System.Collections;
using Fensatix.Interact.Data;
using App;
namespace Fensatix.Interact.Phone {
    public class NewInCallEvent : CallerIDEvent {
        private int ringType;

        /// <summary>
        /// Field initializers run before the PCPEvent base constructor parses tags, so these
        /// defaults are already in place when processTag overwrites them.
        /// </summary>
        private int pfkIndex = ConstantTable.GetInt(41016);

        private int queueIndex = ConstantTable.GetInt(41020);

        /// <summary>
        /// Null means the tag was not received; the field is protected so NewOutCallEvent's own
        /// processTag can set it too.
        /// </summary>
        protected bool? usesPFK;

        protected bool? usesIntercom;

        public NewInCallEvent(PhoneEvent phoneEvent, Hashtable tags)
          : base(phoneEvent, tags)
        {
            // This assignment runs only after the base constructor has parsed the tags.
            RequiredTags = ConstantTable.GetInt(41024);
        }

        public NewInCallEvent(Hashtable tags)
          : this((PhoneEvent)ConstantTable.GetInt(41028), tags)
        {
        }

        public NewInCallEvent(NoRingPfkStatusNode node, Appearance appearance)
          : this(BuildTags(node, appearance))
        {
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(40952) != 0;
        }

        public override bool MissingTags {
            get {
                // With the intercom flag present, the result is whether the PFK flag's presence,
                // taken as 1 or 0, equals a ConstantTable value; without the intercom flag, a
                // separate table value is returned.
                if (this.usesIntercom.HasValue)
                    return (this.usesPFK.HasValue ? 1 : 0) == ConstantTable.GetInt(40956);
                else
                    return ConstantTable.GetInt(40960) != 0;
            }
        }

        public virtual bool HasIntercom {
            get {
                // Falls back to a ConstantTable default when no intercom tag was read; HasPFK
                // below works the same way for the PFK flag.
                if (this.usesIntercom.HasValue)
                    return this.usesIntercom.Value;
                else
                    return ConstantTable.GetInt(40964) != 0;
            }
        }

        public virtual bool HasPFK {
            get {
                if (this.usesPFK.HasValue)
                    return this.usesPFK.Value;
                else
                    return ConstantTable.GetInt(40968) != 0;
            }
        }

        public int PfkIndex {
            get {
                return pfkIndex;
            }
            protected set {
                pfkIndex = value;
            }
        }

        public int QueueIndex {
            get {
                return queueIndex;
            }
            protected set {
                queueIndex = value;
            }
        }

        public int RingType {
            get {
                return ringType;
            }
            protected set {
                ringType = value;
            }
        }

        private static Hashtable BuildTags(NoRingPfkStatusNode node, Appearance appearance)
        {
            CallID callID = new CallID();
            Hashtable hashtable = new Hashtable();
            uint? callValue = callID.Value;
            // If the default-constructed CallID has no Value, a ConstantTable fallback number is
            // stored as the call number instead.
            int callNumber = callValue.HasValue ? (int)callValue.GetValueOrDefault() : ConstantTable.GetInt(40980);
            PCPTag pcpTag1 = new PCPTag((Tag)ConstantTable.GetInt(40976), (uint)callNumber);
            hashtable.Add((Tag)ConstantTable.GetInt(40972), pcpTag1);
            // The four tags carry the call number, the appearance ID and the node's caller number
            // and name, each keyed by a Tag from ConstantTable, so the table goes through the same
            // processTag path as a received event.
            PCPTag pcpTag2 = new PCPTag((Tag)ConstantTable.GetInt(40988), appearance.ID);
            hashtable.Add((Tag)ConstantTable.GetInt(40984), pcpTag2);
            PCPTag pcpTag3 = new PCPTag((Tag)ConstantTable.GetInt(40996), node.CidNum);
            hashtable.Add((Tag)ConstantTable.GetInt(40992), pcpTag3);
            PCPTag pcpTag4 = new PCPTag((Tag)ConstantTable.GetInt(41004), node.CidName);
            hashtable.Add((Tag)ConstantTable.GetInt(41000), pcpTag4);
            return hashtable;
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            switch (tagType)
            {
                case Tag.StationAppearance:
                    SAID = tag.String;
                    return;
                case Tag.CallID:
                    UniqueID = new CallID(tag.UInt);
                    return;
                case Tag.PhysicalPFK:
                    usesPFK = new bool?(tag.Boolean);
                    return;
                case Tag.IntercomSemantics:
                    usesIntercom = new bool?(tag.Boolean);
                    return;
                // Legacy caller ID tags return here, so they never reach the offset ranges below.
                case Tag.LegacyCallerIDNum:
                case Tag.LegacyCallerIDName:
                    return;
            }
            // Tag types from the base to base+3 map to caller number, caller name, DNIS number and
            // DNIS name; for example, base+2 sets DNISNumber. Any other type falls through to the
            // next range.
            switch ((int)tagType - ConstantTable.GetInt(41008))
            {
                case 0:
                    CallerNumber = tag.String;
                    return;
                case 1:
                    CallerName = tag.String;
                    return;
                case 2:
                    DNISNumber = tag.String;
                    return;
                case 3:
                    DNISName = tag.String;
                    return;
            }
            // The second range works the same way for PFK index, queue index and ring type; a tag
            // matched by neither range is ignored.
            switch ((int)tagType - ConstantTable.GetInt(41012))
            {
                case 0:
                    PfkIndex = (int)tag.UInt;
                    return;
                case 1:
                    QueueIndex = (int)tag.UInt;
                    return;
                case 2:
                    RingType = (int)tag.UInt;
                    return;
            }
        }
    }
}
