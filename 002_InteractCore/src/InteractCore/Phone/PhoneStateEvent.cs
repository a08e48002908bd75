/*
 * Parses a phone state event that carries a presence index and a do-not-disturb flag, each kept as
 * a nullable so ValidData can tell which tags arrived.
 */
using System;
using System.Collections;
using App;
namespace Fensatix.Interact.Phone {
    public class PhoneStateEvent : PCPEvent {
        private bool? dnd;

        private int? presenceIdx;

        public PhoneStateEvent(Hashtable tags)
          : base((PhoneEvent)ConstantTable.GetInt(41116), tags, ConstantTable.GetInt(41120))
        {
        }

        public bool? DND {
            get {
                return dnd;
            }
            set {
                dnd = value;
            }
        }

        public int? PresenceIdx {
            get {
                return presenceIdx;
            }
            set {
                presenceIdx = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(41100) != 0;
        }

        protected override bool ValidData {
            get {
                // When a DND tag was read, the event is valid only if a presence index was also
                // read; with no DND tag, a ConstantTable value decides.
                if (this.DND.HasValue)
                    return this.PresenceIdx.HasValue;
                else
                    return ConstantTable.GetInt(41104) != 0;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            if ((int)tagType == ConstantTable.GetInt(41108))
                PresenceIdx = new int?((int)tag.UInt);
            else if ((int)tagType == ConstantTable.GetInt(41112))
                DND = new bool?(tag.Boolean);
        }
    }
}
