/*
 * Turns a time-sync event into a TimeSpan offset taken from a single tag and ignores all other
 * tags; validity comes from ConstantTable values.
 */
using System;
using System.Collections;
using Fensatix.Interact.Phone;
namespace App {
    internal class TimeSyncEvent : PCPEvent {
        private TimeSpan deltaTime;

        public TimeSyncEvent(Hashtable tags)
          : base((PhoneEvent)ConstantTable.GetInt(41144), tags, ConstantTable.GetInt(41148))
        {
        }

        public TimeSpan DeltaTime {
            get {
                return deltaTime;
            }
            private set {
                deltaTime = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(41124) != 0;
        }

        protected override bool ValidData {
            get {
                return ConstantTable.GetInt(41128) != 0;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            if ((int)tag.Type != ConstantTable.GetInt(41132))
                return;
            // TimeSpan(int, int, int) takes hours, minutes and seconds, so the tag value is a
            // count of seconds added to the hours and minutes from the table; for example, 90
            // normalises to one minute thirty seconds on top of them.
            DeltaTime = new TimeSpan(ConstantTable.GetInt(41136), ConstantTable.GetInt(41140), (int)tag.UInt);
        }
    }
}
