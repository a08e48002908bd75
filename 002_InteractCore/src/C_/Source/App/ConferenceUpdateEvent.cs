/*
 * Wraps a conference update over ConferenceIdEvent, supplying the event type and required-tag
 * count from ConstantTable and adding no tag parsing of its own.
 */
using System.Collections;
using Fensatix.Interact.Phone;
namespace App {
    internal class ConferenceUpdateEvent : ConferenceIdEvent {
        public ConferenceUpdateEvent(Hashtable tags)
          : base((PhoneEvent)ConstantTable.GetInt(40944), tags, ConstantTable.GetInt(40948))
        {
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return ConstantTable.GetInt(40940) != 0;
        }
    }
}
