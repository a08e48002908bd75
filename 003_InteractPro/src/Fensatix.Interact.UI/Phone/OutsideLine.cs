using System;

namespace Fensatix.Interact.UI
{

    /// <summary>
    /// An outside phone line that may be monitored by a lines manager.
    /// </summary>
    public class OutsideLine : Data.OutsideLineData
    {
        LineStateChangeHandler LineStateChanged;        
        Phone.Call call = null;
        string parkExt;
        bool ringEnabled = false;
        private LineState lineState = LineState.Unknown;
        private readonly object locker = new object();

        /// <summary>
        /// Constructs a new, empty outside line.
        /// </summary>
        public OutsideLine() : this(null, null, string.Empty) { }

        /// <summary>
        /// Constructs an OutsideLine from outside line data.
        /// </summary>
        /// <param name="lineData"></param>
        public OutsideLine(Data.OutsideLineData lineData) : this(lineData.ID.ToString(), lineData.Description, lineData.RingAppearance) { }


        /// <summary>
        /// Constructs an OutsideLine object.
        /// </summary>
        /// <param name="id">The id of the outside line.</param>
        /// <param name="description">The display description of the outside line.</param>
        /// <param name="appearance">The appearance identifier of the outside line.</param>
        public OutsideLine(string id, string description, string appearance)
            : base(id, description, appearance)
        {
            lineState = LineState.NotAvailable;
        }

        /// <summary>
        /// An event than can be used to be notified when the line state is changed.
        /// </summary>
        internal event LineStateChangeHandler StateChanged
        {
            add
            {
                LineStateChangeHandler d;
                LineStateChangeHandler lsc = LineStateChanged;
                do
                {
                    d = lsc;
                    LineStateChangeHandler comb = (LineStateChangeHandler)(Delegate.Combine(d, value));
                    lsc = System.Threading.Interlocked.CompareExchange(ref LineStateChanged, comb, d);
                } while ((object)lsc != (object)d);
            }

            remove
            {
                LineStateChangeHandler d;
                LineStateChangeHandler lsc = LineStateChanged;
                do
                {
                    d = lsc;
                    LineStateChangeHandler comb = (LineStateChangeHandler)(Delegate.Remove(d, value));
                    lsc = System.Threading.Interlocked.CompareExchange(ref LineStateChanged, comb, d);
                } while ((object)lsc != (object)d);
            }
        }

        /// <summary>
        /// The current call using this outside line, if any.
        /// </summary>
        internal Phone.Call Call
        {
            get { return call; }
            private set { call = value; }
        }

        /// <summary>
        /// The park extension for the line.
        /// </summary>
        private string ParkExt
        {
            get { return parkExt; }
            set { parkExt = value; }
        }

        /// <summary>
        /// True if this outside line has ring enabled.
        /// </summary>
        public bool RingEnabled
        {
            get { return ringEnabled; }
            private set { ringEnabled = value; }
        }

        /// <summary>
        /// True if the line has a BLF node the server can report on.
        /// </summary>
        private bool LineStateIsUp
        {
            get { return ID != null && ID.ID != 0; }
        }

        /// <summary>
        /// Gets or sets the line state of this outside line.
        /// </summary>
        internal LineState State
        {
            get { return lineState; }
            private set
            {
                if (value == LineState.Unknown)
                    return;
                if (value != lineState)
                {
                    lock (locker)
                    {
                        lineState = value;
                        ReportLineStateChange();
                    }
                }
            }
        }

        /// <summary>
        /// The line state a line button shows.
        /// </summary>
        internal LineState ControlState
        {
            get { return State; }
        }

        /// <summary>
        /// Dials a number dropped on the line: on this line, or to the transfer being set up.
        /// </summary>
        internal void Drop(string number, bool dialNumAsIs, bool transferState)
        {
            Phone.Phone phone = UI.Main.Instance == null ? null : UI.Main.Instance.Phone;
            if (phone == null || string.IsNullOrEmpty(number))
                return;
            Phone.LineAppearance appearance = null;
            if (!transferState)
            {
                foreach (Phone.LineAppearance lineAppearance in phone.OutsideLineAppearances.Values)
                {
                    if (lineAppearance.LineNumber == Line)
                        appearance = lineAppearance;
                }
            }
            phone.Dial(number, dialNumAsIs, appearance);
        }

        /// <summary>
        /// Update the blf state of the outside line.
        /// </summary>
        /// <param name="node">A blf status node for the outside line.</param>
        public void UpdateBLFState(Data.StatusNode node)
        {
            LineState newState = LineState.NotAvailable;
            switch (node.State)
            {
                case Data.BLFState.IN_USE:
                case Data.BLFState.ON_LINE:
                    if (State != LineState.Disabled)
                    {
                        newState = LineState.Disabled;
                    }
                    else
                    {
                        newState = State;
                    }
                    break;
                case Data.BLFState.UNAVAILABLE:
                    newState = LineState.NotAvailable;
                    break;
                case Data.BLFState.RESERVED:
                    newState = LineState.Parked;
                    break;
                case Data.BLFState.ON_HOLD:
                    newState = LineState.OnHold;
                    break;
                case Data.BLFState.AVAILABLE:
                    if (LineStateIsUp)
                    {
                        newState = LineState.Available;
                    }
                    else
                    {
                        newState = LineState.NotAvailable;
                    }
                    break;
                case Data.BLFState.INVALID:
                default:
                    break;
            }
            State = newState;
        }

        /// <summary>
        /// Update the state of the line based upon a call.
        /// </summary>
        /// <param name="c"></param>
        private void UpdateStateFromCall(Phone.Call c)
        {
            LineState newState = LineState.NotAvailable;
            switch (c.State.StateNow)
            {
                case Phone.CallState.State.CONFERENCE_HAS_FOUR:
                case Phone.CallState.State.CONNECTED:
                case Phone.CallState.State.CONNECTED_MISDIALED:
                case Phone.CallState.State.MISDIALED:
                case Phone.CallState.State.RINGING:
                case Phone.CallState.State.CALLING:
                case Phone.CallState.State.PARTY_NOT_ON_HOLD:
                    newState = LineState.InUse;
                    break;
                case Phone.CallState.State.ON_HOLD_WITH_CONFERENCE_AVAILABLE:
                case Phone.CallState.State.ON_HOLD_WITH_CONFERENCE_FULL:
                    newState = LineState.OnHold;
                    break;
                case Phone.CallState.State.ON_HOLD:
                    newState = LineState.OnHold;
                    break;
                case Phone.CallState.State.UNKNOWN:
                case Phone.CallState.State.UNAUTHORIZED:
                case Phone.CallState.State.NOT_ON_HOLD:
                case Phone.CallState.State.PARTY_ON_HOLD:
                case Phone.CallState.State.WARMLINE_LOCKED:
                case Phone.CallState.State.WARMLINE_RINGING:
                default:
                    break;
            }
            State = newState;
        }

        private void ReportLineStateChange()
        {
            if (LineStateChanged != null)
            {
                LineStateChanged(this, new LineStateChangedEventArgs(this));
            }
        }       
    }
}
