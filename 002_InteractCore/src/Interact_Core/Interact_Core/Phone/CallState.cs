namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// State of one call as the phone reports it (the CallState tag), plus the hold type
    /// and early media flag the client keeps beside it.
    /// </summary>
    public class CallState
    {
        /// <summary>
        /// Call states. The numbers 0..11 are the values of the PC/P CallState tag;
        /// the other names are older spellings of those states or client-only states.
        /// </summary>
        public enum State
        {
            STATE_UNKNOWN = 0,
            STATE_INIT = 1,
            STATE_DIALING = 2,
            STATE_ALERTING = 3,
            STATE_ACTIVE = 4,
            STATE_CONNECTED = 5,
            STATE_HELD = 6,
            STATE_ONHOLD_LINECONSULT = 7,
            STATE_DISCONNECTING = 8,
            STATE_ENDED = 9,
            STATE_PARKED = 10,
            CONFERENCED = 11,

            UNKNOWN = STATE_UNKNOWN,
            Idle = STATE_UNKNOWN,
            INI = STATE_INIT,
            Initializing = STATE_INIT,
            NEW = STATE_INIT,
            DIALING = STATE_DIALING,
            Dialing = STATE_DIALING,
            CALLING = STATE_DIALING,
            RINGING = STATE_ALERTING,
            Ringing = STATE_ALERTING,
            RECEIVED = STATE_ALERTING,
            INCALL = STATE_ACTIVE,
            CONNECTED = STATE_CONNECTED,
            Connected = STATE_CONNECTED,
            OFFERED = STATE_CONNECTED,
            HELD = STATE_HELD,
            Held = STATE_HELD,
            Hold = STATE_HELD,
            HELD_LOCAL = STATE_HELD,
            ON_HOLD = STATE_HELD,
            Consult = STATE_ONHOLD_LINECONSULT,
            RELEASE = STATE_DISCONNECTING,
            DONE = STATE_ENDED,
            Bye = STATE_ENDED,
            Active = STATE_CONNECTED,
            Holding = STATE_HELD,

            // client-side and older states (no PC/P value of their own)
            Monitor = 32,
            HELD_LOCAL_MOH,
            Initiated,
            Retrieving,
            Accepting,
            Cancelled,
            Declined,
            MAY_HOLD,
            MAY_RESUME,
            MAY_RELEASE,
            FAR_HOLD,
            LOCAL_FAR_HOLD,
            PRIV_HOLD,
            LOADED,
            LOADED_HELD,
            ANSWER,
            HELD_FARENDDROP,
            LOCAL_HELD_FARENDDROP,
            PRESET,
            RING,
            RING_SRC,
            WARMLINE_RINGING,
            WARMLINE_LOCKED,
            UNAUTHORIZED,
            TransferringOut,
            TransferComplete,
            PendingSilence,
            PendingReject,
            PARTY_NOT_ON_HOLD,
            PARTY_ON_HOLD,
            NOT_ON_HOLD,
            ON_HOLD_WITH_CONFERENCE_FULL,
            ON_HOLD_WITH_CONFERENCE_AVAILABLE,
            CONFERENCE_HAS_FOUR,
            CONNECTED_MISDIALED,
            MISDIALED,
            OUT
        }

        /// <summary>
        /// Direction of a call
        /// </summary>
        public enum Direction
        {
            IN,
            OUT
        }

        private State value;
        private HoldState holdType = HoldState.NotOnHold;
        private bool earlyMedia;

        public CallState(State state)
        {
            value = state;
        }

        public CallState(uint state) : this((State)state)
        {
        }

        public CallState(CallState other)
        {
            if (other != null)
            {
                value = other.value;
                holdType = other.holdType;
                earlyMedia = other.earlyMedia;
            }
        }

        /// <summary>
        /// The state as reported
        /// </summary>
        public State Value
        {
            get { return value; }
        }

        /// <summary>
        /// Same as Value
        /// </summary>
        public State StateNow
        {
            get { return value; }
        }

        /// <summary>
        /// The state the client acts on: a connected call held locally or remotely counts as held.
        /// </summary>
        public State EffectiveState
        {
            get
            {
                if ((value == State.STATE_CONNECTED || value == State.STATE_ACTIVE)
                    && (holdType == HoldState.LocalHold || holdType == HoldState.RemoteHold))
                {
                    return State.STATE_HELD;
                }
                return value;
            }
        }

        public HoldState HoldType
        {
            get { return holdType; }
            set { holdType = value; }
        }

        public bool EarlyMedia
        {
            get { return earlyMedia; }
            set { earlyMedia = value; }
        }

        /// <summary>
        /// Apply the hold type read from the call state flags
        /// </summary>
        public void c55816a4a2791c8626a2c85a4dd312da4(HoldState hold)
        {
            holdType = hold;
        }

        public bool IsOnHold
        {
            get
            {
                State s = EffectiveState;
                return s == State.STATE_HELD || s == State.STATE_ONHOLD_LINECONSULT || s == State.STATE_PARKED;
            }
        }

        public bool IsActive
        {
            get
            {
                State s = EffectiveState;
                return s == State.STATE_ACTIVE || s == State.STATE_CONNECTED || s == State.CONFERENCED;
            }
        }

        public bool Ended
        {
            get { return value == State.STATE_ENDED || value == State.STATE_DISCONNECTING; }
        }

        public bool InConferenceState
        {
            get { return value == State.CONFERENCED; }
        }

        public bool IsUnanswered
        {
            get { return value == State.STATE_INIT || value == State.STATE_ALERTING; }
        }

        public static State GetState(CallState state)
        {
            return state == null ? State.STATE_UNKNOWN : state.EffectiveState;
        }

        public static State GetState(int state)
        {
            return (State)state;
        }

        /// <summary>
        /// True when exactly one call is present
        /// </summary>
        public static bool SingleCall(int callCount)
        {
            return callCount == 1;
        }

        public override bool Equals(object obj)
        {
            CallState other = obj as CallState;
            return other != null && other.value == value && other.holdType == holdType;
        }

        public override int GetHashCode()
        {
            return ((int)value << 8) ^ (int)holdType;
        }

        public override string ToString()
        {
            return EffectiveState.ToString();
        }
    }
}
