using System;
using System.Windows.Forms;

using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A CallEntry class representing a CallEntryControl that has a counter control
    /// </summary>
    public class FrameworkCallEntry : CallEntry
    {
        #region Constants

        private const Int32 FRAMEWORK_CALL_ENTRY_WIDTH = 182;
        private const Int32 FRAMEWORK_CALL_ENTRY_HEIGHT = 72;
        private const Int32 TIMER_INTERVAL_MS = 1000;

        #endregion

        /// <summary>
        /// The control to use for the UI of the call entry
        /// </summary>
        private FrameworkCallEntryControl _callEntryControl;
        private bool _timerEnabled = false;
        private bool _active = false;             // Is the call active?
        private string _duration;                 // Duration of the *active* call
        private readonly TimeSpan _DEFAULT_DURATION = new TimeSpan(0, 0, 0);
        /// <summary>
        /// The constructor starts the timer, so until a call update supplies a start time, ticks
        /// count from construction.
        /// </summary>
        private DateTime _startTime = DateTime.UtcNow;             // Marks the start of the call timer

        /// <summary>
        /// Constructor - calls the base class constructor with our preferred size and listens for call updates
        /// </summary>
        public FrameworkCallEntry(Fensatix.Interact.Phone.Call call)
          : base(call, FRAMEWORK_CALL_ENTRY_WIDTH, FRAMEWORK_CALL_ENTRY_HEIGHT)
        {
            // Set up the listening for application timer updates
            EnableTimer();
            // Both call events share one handler. DisposeItemInternal removes both, and the
            // singleton tick subscription, so this item can be collected.
            Call.CallUpdate += new Fensatix.Interact.Phone.CallUpdateHandler(call_CallUpdate);
            Call.CallStateUpdate += new Fensatix.Interact.Phone.CallUpdateHandler(call_CallUpdate);
        }

        /// <summary>
        /// An event that is triggered when the mouse hovers over the control
        /// </summary>
        public new event EventHandler MouseEnter
        {
            // Handlers added while _callEntryControl is null are not kept, so subscribe only after
            // CreateNewCallEntryControl has run.
            add { if (_callEntryControl != null) _callEntryControl.MouseEnter += value; }
            remove { if (_callEntryControl != null) _callEntryControl.MouseEnter -= value; }
        }

        /// <summary>
        /// An event that is triggered when the control is clicked
        /// </summary>
        public new event MouseEventHandler MouseClick
        {
            add { if (_callEntryControl != null) _callEntryControl.MouseClick += value; }
            remove { if (_callEntryControl != null) _callEntryControl.MouseClick -= value; }
        }

        /// <summary>
        /// The result of the difference of the current time and the start of the call
        /// </summary>
        /// <returns>The current length of the call</returns>
        private TimeSpan Elapsed
        {
            get
            {
                // This is negative if _startTime is in the future; only the Held path clamps it.
                // With a start of 10:00:00 and now 10:01:30, the span is 90 seconds.
                return DateTime.UtcNow.Subtract(_startTime);
            }
        }

        #region Call setup and control

        /// <summary>
        /// Handle updates from the Call object - set the start time if the call has started
        /// </summary>
        /// <param name="theCall"></param>
        private void call_CallUpdate(object sender, Call theCall)
        {
            // Base handling runs first, so the UI update sees any state the base class changes.
            base.InternalHandleUpdate(sender, theCall);
            UpdateUIFromCallInfo(theCall);
        }

        /// <summary>
        /// Update the UI from the call info passed in
        /// </summary>
        /// <param name="call"></param>
        private void UpdateUIFromCallInfo(Call call)
        {
            CallState.State state = CallState.GetState(call.CallState);
            switch (state)
            {
                case CallState.State.Accepting:
                case CallState.State.Initializing:   // Indicates this call has already started
                    SetStartTime(call.StartTime);
                    return;
                case CallState.State.Connected:   // Indicates this call has already started
                    if (call.HasEnded)
                        return;
                    // Incoming calls are timed from StartTime and outgoing ones from EndTime. An
                    // ended call leaves the display as it is.
                    SetStartTime(call.IsIncoming ? call.StartTime : call.EndTime);
                    return;
                case CallState.State.Held:
                    // A future EndTime is clamped to now. An EndTime 5 s ahead gives a start of
                    // now and a shown duration of zero.
                    SetStartTime(OldestValid(call.EndTime));
                    return;
                case CallState.State.Bye:
                case CallState.State.Cancelled:
                case CallState.State.Declined:
                    // Counting stops and Active goes false, while Duration keeps its last value.
                    DisableTimer();
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Make sure a date is within reasonable limits - if it's in the future, use current time
        /// </summary>
        /// <param name="dateTime">The value to check</param>
        /// <returns>Either the passed in time or the current time</returns>
        private static DateTime OldestValid(DateTime dateTime)
        {
            if (dateTime > DateTime.UtcNow)
                return DateTime.UtcNow;
            return dateTime;
        }

        /// <summary>
        /// Create the control for the UI of the call entry
        /// </summary>
        protected override CallEntryControl CreateNewCallEntryControl()
        {
            // Active and Duration only forward to an existing control, so cached values are
            // replayed onto each new control.
            _callEntryControl = new FrameworkCallEntryControl(this);
            Active = _active;
            Duration = _duration;
            return _callEntryControl;
        }

        /// <summary>
        /// Hook into the appplication timer if we haven't already
        /// </summary>
        private void EnableTimer()
        {
            // Without this guard a second subscription would run HandleTimerTick twice per tick.
            if (_timerEnabled)
                return;
            _timerEnabled = true;
            GlobalOneSecondCounter.Instance.Tick += new System.EventHandler(IOneSecondCounter_OneSecondCounterTick);
        }

        /// <summary>
        /// Unhook from the application timer
        /// </summary>
        private void DisableTimer()
        {
            _timerEnabled = false;
            // A new delegate with the same target and method removes the existing one. Removing
            // when not subscribed does nothing.
            GlobalOneSecondCounter.Instance.Tick -= new System.EventHandler(IOneSecondCounter_OneSecondCounterTick);
            Active = false;
        }

        /// <summary>
        /// Handles application timer events
        /// </summary>
        private void IOneSecondCounter_OneSecondCounterTick(object sender, System.EventArgs e)
        {
            HandleTimerTick();
        }

        /// <summary>
        /// The timer has elapsed, handle a tick - if the call is running update UI
        /// </summary>
        private void HandleTimerTick()
        {
            // While Ringing, ticks leave the shown duration unchanged.
            if (!Ringing) UpdateDurationUI(Elapsed);
        }

        /// <summary>
        /// Set the new start time, enable the timer and set initial value for the time
        /// </summary>
        /// <param name="dt">The UTC start time to use</param>
        private void SetStartTime(DateTime dt)
        {
            // Enabling first makes later ticks count from the new start time.
            EnableTimer();
            _startTime = dt;
            // The display updates at once instead of waiting up to a second for the next tick.
            UpdateDurationUI(Elapsed);
        }

        /// <summary>
        /// Set whether or not the call is active
        /// </summary>
        private Boolean Active
        {
            get { return _active; }
            set
            {
                _active = value;
                if (_callEntryControl != null)
                    _callEntryControl.Active = value;
            }
        }

        /// <summary>
        /// Set the duration label to show the proper amount of time
        /// </summary>
        private string Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                if (_callEntryControl != null)
                    _callEntryControl.Duration = value;
            }
        }

        private void UpdateDurationUI(TimeSpan time)
        {
            try
            {
                // Every duration update marks the call active, including the first tick.
                Active = true;
                Duration = DataSizes.ConversionSeconds(time);
            }
            // Yes, we got here from a timer. No, it doesn't matter if we crap out since it's all just UI
            catch (Exception) { }
        }

        #endregion

        /// <summary>
        /// Clean up all externally held references so this item can be garbage collected
        /// </summary>
        protected override void DisposeItemInternal()
        {
            // Remove pending events, references, etc...
            GlobalOneSecondCounter.Instance.Tick -= new System.EventHandler(IOneSecondCounter_OneSecondCounterTick);
            Call.CallUpdate -= new Fensatix.Interact.Phone.CallUpdateHandler(call_CallUpdate);
            Call.CallStateUpdate -= new Fensatix.Interact.Phone.CallUpdateHandler(call_CallUpdate);
        }
    }
}
