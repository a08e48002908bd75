/*
 * Parses a message-waiting update into a station appearance ID and counts of new and total
 * messages, each set by its own tag as PCPEvent walks the tag table. Validity then depends on
 * whether a non-empty appearance ID was read.
 */
using System.Collections;
using App;
namespace Fensatix.Interact.Phone {
    public class MessageUpdateEvent : PCPEvent {
        private int newMsgs;

        private int totalMsgs;

        public MessageUpdateEvent(Hashtable tags)
          : base((PhoneEvent)ConstantTable.GetInt(40932), tags, ConstantTable.GetInt(40936))
        {
        }

        protected override bool ValidData {
            get {
                // The choice between the two table values turns only on whether SAID is exactly
                // empty; any other text, whitespace included, takes the first branch.
                if (this.SAID != string.Empty)
                {
                    return ConstantTable.GetInt(40912) != 0;
                }
                return ConstantTable.GetInt(40916) != 0;
            }
        }

        public int NewMsgs {
            get {
                return newMsgs;
            }
            private set {
                newMsgs = value;
            }
        }

        public int TotalMsgs {
            get {
                return totalMsgs;
            }
            private set {
                totalMsgs = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(40920) != 0;
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            // Tag type 0 is compared directly rather than through ConstantTable, and it carries
            // the appearance ID as a string.
            if ((int)tagType == 0)
                SAID = tag.String;
            else if ((int)tagType == ConstantTable.GetInt(40924))
                NewMsgs = (int)tag.UInt;
            else if ((int)tagType == ConstantTable.GetInt(40928))
                TotalMsgs = (int)tag.UInt;
        }
    }
}
