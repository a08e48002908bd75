/*
 * Reads a phone error event whose only parsed tag is the error code and ignores all other tags;
 * HasErrorCode and validity come from ConstantTable values rather than from what was read.
 */
using System.Collections;
using Fensatix.Interact.Phone;
namespace App {
    internal class PhoneErrorEvent : PCPEvent {
        private PhoneErrorCode errorCode;

        public PhoneErrorEvent(Hashtable tags)
          : base((PhoneEvent)ConstantTable.GetInt(40904), tags, ConstantTable.GetInt(40908))
        {
        }

        public PhoneErrorCode ErrorCode {
            get {
                return errorCode;
            }
            private set {
                errorCode = value;
            }
        }

        internal bool HasErrorCode {
            get {
                return ConstantTable.GetInt(40888) != 0;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(40892) != 0;
        }

        protected override bool ValidData {
            get {
                return ConstantTable.GetInt(40896) != 0;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            // Tags of any other type return at once without touching ErrorCode.
            if ((int)tagType != ConstantTable.GetInt(40900))
                return;
            // The unsigned tag value is cast to int, so values above int.MaxValue turn negative
            // under C#'s default unchecked conversion before PhoneErrorCode receives them.
            ErrorCode = new PhoneErrorCode((int)tag.UInt);
        }
    }
}
