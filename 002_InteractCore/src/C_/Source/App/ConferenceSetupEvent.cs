/*
 * Specialises ConferenceEvent for conference setup by supplying its own PhoneEvent value from
 * ConstantTable and its own validity check, and inherits all tag parsing.
 */
using System.Collections;
using Fensatix.Interact.Phone;
namespace App {
    internal class ConferenceSetupEvent : ConferenceEvent {
        public ConferenceSetupEvent(Hashtable tags)
          : base((PhoneEvent)ConstantTable.GetInt(40884), tags)
        {
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(40880) != 0;
        }
    }
}
