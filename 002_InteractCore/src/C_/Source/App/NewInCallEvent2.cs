/*
 * Builds an in-call notification from tags, filling in caller, dialed number, station appearance,
 * call ID, call state, hold state, flags and start time. The CallState and HoldState tags each
 * forward the hold state into State through c55816a4a2791c8626a2c85a4dd312da4, so the final state
 * carries the hold value whatever the tag order. ValidData adds a non-null State to the base
 * checks.
 */
namespace App
{
    using System;
    using System.Collections;
    using Fensatix.Interact.Phone;

    internal class NewInCallEvent2 : NewInCallEvent
    {
        private CallState state;
        private DateTime time;
        private uint flags;
        private bool outboundCall;
        private HoldState holdState;

        public NewInCallEvent2(Hashtable properties) : base(PhoneEvent.InCallNotification, properties)
        {
            // Replaces the required-tags value set by the base constructor with 0xa7.
            this.RequiredTags = 0xa7;
        }

        public CallState State
        {
            get
            {
                return this.state;
            }
            private set
            {
                this.state = value;
            }
        }

        public DateTime Time
        {
            get
            {
                return this.time;
            }
            private set
            {
                this.time = value;
            }
        }

        public uint Flags
        {
            get
            {
                return this.flags;
            }
            private set
            {
                this.flags = value;
            }
        }

        public bool OutboundCall
        {
            get
            {
                return this.outboundCall;
            }
            private set
            {
                this.outboundCall = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return phoneEvent == PhoneEvent.InCallNotification;
        }

        protected override bool ValidData
        {
            get
            {
                // The base checks run first, so State is consulted only once they pass.
                if (!base.ValidData)
                {
                    return false;
                }
                return this.State != null;
            }
        }

        protected override void processTag(PCPTag tag)
        {
            Tag type = tag.Type;
            switch (type)
            {
                case Tag.StationAppearance:
                    base.SAID = tag.String;
                    return;

                case Tag.CallID:
                    base.UniqueID = new CallID(tag.UInt);
                    return;

                // A dialed number marks the call outbound and shares the CallerNumber field with
                // the CallerNumber tag, so whichever of the two tags comes later wins.
                case Tag.DialedPhoneNumber:
                    this.OutboundCall = true;
                    base.CallerNumber = tag.String;
                    return;

                case Tag.PhysicalPFK:
                    base.usesPFK = new bool?(tag.Boolean);
                    return;

                case Tag.IntercomSemantics:
                    base.usesIntercom = new bool?(tag.Boolean);
                    return;

                case Tag.CallerNumber:
                    base.CallerNumber = tag.String;
                    return;

                case Tag.CallerName:
                    base.CallerName = tag.String;
                    return;

                case Tag.DNISNumber:
                    base.DNISNumber = tag.String;
                    return;

                case Tag.DNISName:
                    base.DNISName = tag.String;
                    return;

                case Tag.CallState:
                    this.State = tag.State;
                    // Until a HoldState tag arrives, holdState holds the enum's default value.
                    this.State.c55816a4a2791c8626a2c85a4dd312da4(this.holdState);
                    return;

                case Tag.HoldState:
                    // The raw number is cast to HoldState without a range check.
                    this.holdState = (HoldState) ((int) tag.UInt);
                    if (this.State != null)
                    {
                        this.State.c55816a4a2791c8626a2c85a4dd312da4(this.holdState);
                    }
                    return;

                case Tag.CallFlags:
                    // Flags is stored raw; this class does not decode its bits.
                    this.Flags = tag.UInt;
                    return;

                case Tag.CallSecondsSince:
                {
                    // Time is computed in UTC relative to when the tag is processed: 90 seconds
                    // gives a time one and a half minutes before now.
                    TimeSpan ts = new TimeSpan(0, 0, (int) tag.UInt);
                    this.Time = DateTime.UtcNow.Subtract(ts);
                    return;
                }
            }
        }
    }
}
