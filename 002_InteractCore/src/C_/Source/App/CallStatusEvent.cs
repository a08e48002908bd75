/*
 * Decodes a call-state notification into a CallState, station appearance, record port and hold
 * status. processTag stores each tag. The hold flags are reduced to a HoldState that is pushed
 * into State through c55816a4a2791c8626a2c85a4dd312da4. Both the CallState tag and the hold-flag
 * tag perform that push, so the state ends up with the current hold type whichever tag arrives
 * first. TryCheckState then compares the parsed state with an expected one.
 */
namespace App
{
    using System;
    using System.Collections;
    using Fensatix.Interact.Phone;

    internal class CallStatusEvent : CallEvent
    {
        private CallState state;
        private int recordPort;
        private uint holdFlags;
        private HoldState holdType;
        private const int RequiredTagMask = 0x30;
        private const int LocalHoldMask = 0x10;
        private const int RemoteHoldMask = 0x20;

        public CallStatusEvent(Hashtable properties) : base(PhoneEvent.CallStateNotification, properties)
        {
            // 0x30 equals RequiredTagMask. HoldType starts as NotOnHold, so a state that arrives
            // without hold flags receives that value.
            this.RequiredTags = 0x30;
            this.HoldType = HoldState.NotOnHold;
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

        public int RecordPort
        {
            get
            {
                return this.recordPort;
            }
            private set
            {
                this.recordPort = value;
            }
        }

        public uint HoldFlags
        {
            get
            {
                return this.holdFlags;
            }
            private set
            {
                this.holdFlags = value;
                // Setting the flags recomputes HoldType and forwards it to State.
                this.UpdateHoldType(this.holdFlags);
            }
        }

        private HoldState HoldType
        {
            get
            {
                return this.holdType;
            }
            set
            {
                this.holdType = value;
            }
        }

        protected override bool isValidEvent(PhoneEvent phoneEvent)
        {
            return phoneEvent == PhoneEvent.CallStateNotification;
        }

        protected override bool ValidData
        {
            get
            {
                return base.ValidData && (this.State != null);
            }
        }

        protected override void processTag(PCPTag tag)
        {
            switch (tag.Type)
            {
                case Tag.CallID:
                    base.UniqueID = new CallID(tag.UInt);
                    return;

                case Tag.CallState:
                    this.State = tag.State;
                    this.State.c55816a4a2791c8626a2c85a4dd312da4(this.HoldType);
                    return;

                case Tag.HoldUnknownParty:
                    this.HoldFlags = tag.UInt;
                    return;

                case Tag.StationAppearance:
                    base.SAID = tag.String;
                    return;

                case Tag.RecordPort:
                    this.RecordPort = (int) tag.UInt;
                    return;
            }
        }

        internal bool TryCheckState(CallState.State expectedState, out CmdResult result)
        {
            bool flag = false;
            // An invalid event yields InternalError. A valid one yields Success when
            // EffectiveState matches and Unknown otherwise, and the method returns true only for
            // Success.
            if (this.Valid)
            {
                if (this.State.EffectiveState == expectedState)
                {
                    result = CmdResult.Success;
                    flag = true;
                }
                else
                {
                    result = CmdResult.Unknown;
                }
                return flag;
            }
            result = CmdResult.InternalError;
            return flag;
        }

        private void UpdateHoldType(uint flags)
        {
            // Local hold takes precedence: flags 0x30 give LocalHold, 0x20 gives RemoteHold, and 0
            // or any value without these bits gives NotOnHold.
            if ((flags & 0x10) != 0)
            {
                this.HoldType = HoldState.LocalHold;
            }
            else if ((flags & 0x20) != 0)
            {
                this.HoldType = HoldState.RemoteHold;
            }
            else
            {
                this.HoldType = HoldState.NotOnHold;
            }
            // State is still null if the hold tag comes before the state tag; the CallState case
            // then applies the hold type.
            if (this.State != null)
            {
                this.State.c55816a4a2791c8626a2c85a4dd312da4(this.HoldType);
            }
        }
    }
}
