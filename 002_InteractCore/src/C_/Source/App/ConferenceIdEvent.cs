/*
 * Base for events whose payload is a conference CallID carried in an IntercomSemantics tag. Other
 * tags are ignored, and the event is valid only when that ID's value is greater than zero.
 */
namespace App
{
    using System;
    using System.Collections;
    using Fensatix.Interact.Phone;

    internal class ConferenceIdEvent : PCPEvent
    {
        private CallID conferenceId;

        public ConferenceIdEvent(PhoneEvent phoneEvent, Hashtable properties, int requiredTags) : base(phoneEvent, properties, requiredTags)
        {
        }

        public CallID ConferenceID
        {
            get
            {
                return this.conferenceId;
            }
            set
            {
                this.conferenceId = value;
            }
        }

        protected override bool ValidData
        {
            get
            {
                // The value is lifted to uint?, so a zero ID fails the comparison and makes the
                // event invalid.
                uint? nullable = (uint?) this.ConferenceID.Value;
                uint num = 0;
                return ((nullable.GetValueOrDefault() > num) && nullable.HasValue);
            }
        }

        protected override void processTag(PCPTag tag)
        {
            if (tag.Type == Tag.IntercomSemantics)
            {
                this.ConferenceID = new CallID(tag.UInt);
            }
        }
    }
}
