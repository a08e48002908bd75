/*
 * Adapts the inbound-call event to outgoing calls. It reuses NewInCallEvent's fields but replaces
 * its tag parsing: the dialed number is read into CallerNumber and a contact UID is also taken.
 * Validity is then checked against the appearance ID, IDValid and that number.
 */
using System;
using System.Collections;
using Fensatix.Utility;
using App;
namespace Fensatix.Interact.Phone {
    public class NewOutCallEvent : NewInCallEvent {
        private string contactUid;

        private bool outboundCall;

        public NewOutCallEvent(PhoneEvent phoneEvent, Hashtable tags)
          : base(phoneEvent, tags)
        {
            RequiredTags = ConstantTable.GetInt(41060);
            // Like RequiredTags, OutboundCall is set here, after the base constructor has already
            // parsed the tags.
            OutboundCall = ConstantTable.GetInt(41064) != 0;
        }

        public NewOutCallEvent(Hashtable tags)
          : this((PhoneEvent)ConstantTable.GetInt(41068), tags)
        {
        }

        public string FullCID {
            get {
                // Name and number are joined with no separator; a null part contributes nothing,
                // because C# string concatenation treats null as empty.
                return this.CallerName + this.CallerNumber;
            }
        }

        public string ContactUid {
            get {
                return contactUid;
            }
            private set {
                contactUid = value;
            }
        }

        public bool OutboundCall {
            get {
                return outboundCall;
            }
            private set {
                outboundCall = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(41032) != 0;
        }

        protected override bool ValidData {
            get {
                // The number check applies only when SAID is longer than a ConstantTable length
                // and IDValid holds; otherwise a table value decides.
                if (this.SAID.Length > ConstantTable.GetInt(41036))
                {
                    if (this.IDValid)
                        return this.CallerNumber != null;
                }
                return ConstantTable.GetInt(41040) != 0;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag tagType = tag.Type;
            // The base processTag is never called, so DNIS, queue index and ring type are not read
            // for outgoing calls. Types up to a ConstantTable bound go through the named cases;
            // higher types go to the PFK index and contact UID checks.
            if ((int)tagType <= ConstantTable.GetInt(41044))
            {
                switch (tagType)
                {
                    case Tag.StationAppearance:
                        SAID = tag.String;
                        return;
                    case Tag.CallID:
                        UniqueID = new CallID(tag.UInt);
                        return;
                    case Tag.LegacyCallerIDNum:
                    case Tag.LegacyCallerIDName:
                        return;
                    case Tag.PhysicalPFK:
                        usesPFK = new bool?(tag.Boolean);
                        return;
                    case Tag.IntercomSemantics:
                        usesIntercom = new bool?(tag.Boolean);
                        return;
                    // The dialed number is stored as CallerNumber, which is the field ValidData
                    // and FullCID read.
                    case Tag.DialedPhoneNumber:
                        CallerNumber = tag.String;
                        return;
                }
                if ((int)tagType == ConstantTable.GetInt(41048))
                    CallerName = tag.String;
            }
            else if ((int)tagType == ConstantTable.GetInt(41052))
            {
                PfkIndex = (int)tag.UInt;
            }
            else if ((int)tagType == ConstantTable.GetInt(41056))
            {
                ContactUid = tag.String;
                // Logs the received UID at verbose level, after a prefix read from Strings.
                Trace.Instance.TraceVerbose(Strings.ReadString(123466) + this.ContactUid);
            }
        }
    }
}
