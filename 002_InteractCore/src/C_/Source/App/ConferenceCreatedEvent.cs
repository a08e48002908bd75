/*
 * Treats a conference member-list reply as a conference-ID event, reusing ConferenceIdEvent's tag
 * handling and positive-ID check with a required-tags value of 4.
 */
namespace App
{
    using System.Collections;
    using Fensatix.Interact.Phone;

    internal class ConferenceCreatedEvent : ConferenceIdEvent
    {
        public ConferenceCreatedEvent(Hashtable properties) : base(PhoneEvent.ReturnConfMemberList, properties, 4)
        {
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return phoneEvent == PhoneEvent.ReturnConfMemberList;
        }
    }
}
