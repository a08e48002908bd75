/*
 * Serializes a dial request as a tagged phone command. The number is always the first tag.
 * Caller-ID state, the dial-plan flag and a contact identifier then decide which further tags
 * follow, in that order.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.Phone;
using Fensatix.Utility;

namespace App
{
    internal class DialCommand2 : PCPCommand
    {
        private bool useServerDialPlan;
        private string contactUid;
        private string number;

        public DialCommand2() : this((uint)ConstantTable.GetInt(40228)) {}

        public DialCommand2(uint id) : base((Command)ConstantTable.GetInt(40232)) {
            ID = id;
        }

        public bool UseServerDialPlan {
            get {return useServerDialPlan;}
            set {useServerDialPlan = value;}
        }

        public string ContactUid {
            get {return contactUid;}
            set {contactUid = value;}
        }

        protected override bool isValidCommand(Command cmd) {
            return (int)cmd == ConstantTable.GetInt(40196);
        }

        /// <summary>
        /// Outside callers can only write this property; ToBytes is what reads it.
        /// </summary>
        public string Number {
            private get {return number;}
            set {number = value;}
        }

        public override byte[] ToBytes() {
            // With no number nothing is tagged, and the result is a zero-filled array whose length
            // comes from the constant table.
            if (string.IsNullOrEmpty(Number)) {
                return new byte[ConstantTable.GetInt(40200)];
            }
            var tags = new List<PCPTag>{ new PCPTag((Tag)ConstantTable.GetInt(40204)){String = Number} };
            if (UniqueID.HasCallerID) {
                // When ID is null, a fallback value from the table is sent instead.
                tags.Add(new PCPTag((Tag)ConstantTable.GetInt(40208)){UInt = ID.HasValue ? ID.Value : (uint)ConstantTable.GetInt(40212)});
            }
            if (UseServerDialPlan) {
                // The flag is sent as true when the table constant is non-zero.
                tags.Add(new PCPTag((Tag)ConstantTable.GetInt(40216)){Boolean = ConstantTable.GetInt(40220) != 0});
            }
            if (!string.IsNullOrEmpty(ContactUid)) {
                tags.Add(new PCPTag((Tag)ConstantTable.GetInt(40224)){String = ContactUid});
                Trace.Instance.TraceVerbose(Strings.ReadString(123429) + ContactUid);
            }
            return ToBytes(tags.ToArray());
        }
    }
}
