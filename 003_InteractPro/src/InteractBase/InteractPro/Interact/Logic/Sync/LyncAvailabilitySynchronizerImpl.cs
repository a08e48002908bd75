using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Utility;
using Microsoft.Lync.Model;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// This component can be used to keep the user's Fensatix Phone availability in sync
    /// with thier Lync presence.
    /// </summary>
    public class LyncAvailabilitySynchronizerImpl : LyncAvailabilitySynchronizer
    {
        #region UpdateLyncServerWithFensatixAvailability constants

        /// <summary>
        /// This is in seconds and is compared with GetLastInputTime(). Busy with 120 or more idle
        /// seconds counts as inactive.
        /// </summary>
        private const int FensatixAwayTimeout = 120;

        #endregion

        #region Simple properties

        private readonly LyncClientAdapter clientAdapter;

        // these are used so if UpdateLyncServerWithFensatixAvailability() is called when
        // a previous call is still waiting for the update to complete, instead of a
        // race condition when the update completes and a second update happens however 
        // long after the first etc., the authorative source for the requested availability
        // info will be set here which will update the server when the first availability
        // update eventually completes.
        private bool updatingAvailabilityInfo = false;
        private IDeferredUpdate pendingAvailabilityChange = null;

        private bool started = false;

        public bool IsInactive { get; private set; } = false;

        public LyncAvailabilityInfo AvailabilityInfo { get; private set; }

        public string CustomActivity { get; private set; }

        public int CustomActivityId
        {
            get
            {
                // The activity is matched by name. With no match, the DoNotDisturb value is
                // returned as the id.
                var customActivity = clientAdapter.CustomActivities.FirstOrDefault(c => c.Name == CustomActivity);
                return customActivity != null ? customActivity.Id :
                    (int)ContactAvailability.DoNotDisturb;
            }
        }

        #endregion

        public LyncAvailabilitySynchronizerImpl(LyncClientAdapter lyncClient)
        {
            this.clientAdapter = lyncClient;
            AvailabilityInfo = clientAdapter.Availability;
        }

        #region LyncAvailabilitySynchronizer event accessors

        public event EventHandler ClientSignedIn;
        public event EventHandler<AvailabilityChangedEventArgs> AvailabilityInfoChanged;
        public event EventHandler InACall;
        public event EventHandler BecomeInactiveAway;
        public event EventHandler BecomeActive;

        #endregion

        #region LyncAvailabilitySynchronizer public methods

        public LyncClientAdapter GetLyncClient()
        {
            return this.clientAdapter;
        }

        public void Start()
        {
            if (started)
            {
                return;
            }
            started = true;

            // don't set the fensatix availability here, because it is inconsistent whether or not there is a lync info or a lync client present (since Lync has no Start()/Stop() methods)
            clientAdapter.AvailabilityChanged += clientAdapter_LyncAvailabilityChanged;

            // The handlers are attached before the adapter starts, so events raised while it
            // starts are not lost.
            clientAdapter.ClientSignedIn += clientAdapter_ClientSignedIn;
            clientAdapter.Start();
        }

        public void Stop()
        {
            if (!started)
            {
                return;
            }
            started = false;

            // The adapter is stopped before the handlers are detached. Start and Stop are no-ops
            // when repeated.
            clientAdapter.Stop();

            clientAdapter.AvailabilityChanged -= clientAdapter_LyncAvailabilityChanged;
            clientAdapter.ClientSignedIn -= clientAdapter_ClientSignedIn;
        }

        #endregion

        #region Private fields, properties, methods, and events

        #region Lync Signed-In Event

        private void clientAdapter_ClientSignedIn(object sender, EventArgs e)
        {
            // Both values are refreshed before handlers run, so the handlers see the signed-in
            // state.
            AvailabilityInfo = clientAdapter.Availability;
            CustomActivity = clientAdapter.CustomActivity;

            EventHandler clientSignedIn = ClientSignedIn;
            if (clientSignedIn != null)
            {
                clientSignedIn(this, e);
            }
        }

        #endregion

        #region Lync Availability Changed Event

        private void clientAdapter_LyncAvailabilityChanged(bool isSignedIn)
        {
            // for whatever reason, sometimes we receive multiple Lync AvailabilityChanged events.
            if (updatingAvailabilityInfo)
            {
                return;
            }

            // get info from lync
            LyncAvailabilityInfo lyncInfoNow = clientAdapter.Availability;
            string lyncActivityNow = clientAdapter.CustomActivity;

            // ensure info from Lync is valid (Lync reports None if it is not logged in)
            if (lyncInfoNow.Availability == ContactAvailability.None)
            {
                // None means Lync is not signed in, so the local state is left as it was.
                return;
            }

            // Ignore a Signed Out AvailabilityChanged event that changes neither the availability nor the activity
            if (!isSignedIn && !IsInactive)
            {
                // A null activity from Lync never counts as unchanged.
                if (lyncInfoNow.Equals(AvailabilityInfo))
                {
                    if (IsSameAsCurrentActivity(lyncActivityNow))
                    {
                        return;
                    }
                }
            }

            // update states
            LyncAvailabilityInfo lyncInfoLastKnown = AvailabilityInfo;
            // The previous value is kept in lyncInfoLastKnown because the away-to-Busy branch
            // below needs it.
            AvailabilityInfo = lyncInfoNow;
            CustomActivity = lyncActivityNow;

            // checks to see if the workstation has become inactive while Lync is busy
            if (LyncAvailabilityHasChangedToInactive(lyncInfoNow))
            {
                // The branches below are exclusive and checked in order. An idle Busy state wins
                // over an in-call state.
                LyncInactiveTimer.Instance.StartInactivity(lyncInfoNow, GetLastInputTime());
                Trace.Instance.trace("Lync availability has changed to active");

                IsInactive = true;

                ChangeToInactivityState();
            }
            // checks to see if Lync information has indicated a call
            else if (lyncInfoNow.IsInCall)
            {
                ChangeToInACallState();
            }
            // checks to see if Lync has become inactive or away
            else if (lyncInfoNow.IsInactiveOrAway())
            {
                // The timer is marked only on the first move into inactivity, not on repeated away
                // events.
                if (!IsInactive)
                {
                    LyncInactiveTimer.Instance.MarkInactive();
                }
                Trace.Instance.trace("Lync has become InactiveAway");
                IsInactive = true;
            }
            // checks to see if Lync has gone from inactive or away to busy
            else if (lyncInfoLastKnown.IsInactiveOrAway() && LyncAvailabilityIsInactiveOrAway(lyncInfoLastKnown, lyncInfoNow))
            {
                // This is reached only when the state goes from inactive or away straight to Busy.
                ChangeToInactivityState();
            }
            // send the Lync availability changed event unless an inactive user is still away
            else if (!IsInactive || (lyncInfoNow.Availability != ContactAvailability.Away))
            {
                // An inactive user who is still Away raises nothing. Leaving inactivity raises
                // BecomeActive and stops the timer instead of AvailabilityInfoChanged.
                if (IsInactive)
                {
                    Trace.Instance.trace("The Lync availability has changed event because de user has changed to ");
                    IsInactive = false;
                    InformThatLyncAvailabilityInfoHasChanged(lyncInfoNow);
                }
                else
                {
                    InformLyncAvailabilityInfoHasChanged(lyncInfoNow);
                }
            }
        }

        private bool IsSameAsCurrentActivity(string activity)
        {
            return activity?.Equals(CustomActivity) ?? false;
        }

        private static bool LyncAvailabilityIsInactiveOrAway(LyncAvailabilityInfo informationBefore, LyncAvailabilityInfo informationAfter)
        {
            bool wasInactiveOrAway = informationBefore.IsInactiveOrAway();
            Trace.Instance.trace(String.Format("LyncAvailabilityIsInactiveOrAway = {0}; Activity = {1}", wasInactiveOrAway, informationAfter.Availability));
            if (wasInactiveOrAway)
            {
                return informationAfter.Availability == ContactAvailability.Busy;
            }
            return false;
        }

        private bool LyncAvailabilityHasChangedToInactive(LyncAvailabilityInfo information)
        {
            int secondsSinceWorkstationActivity = GetLastInputTime();
            Trace.Instance.trace(String.Format("Is Lync Inactive/Away = {0}; New Activity = {1}, secondsSinceWorkstationActivity = {2}", this.IsInactive, information.Availability, secondsSinceWorkstationActivity));

            if (!IsInactive)
            {
                if (information.Availability == ContactAvailability.Busy)
                {
                    // Only Busy can become inactive here, and only while not already inactive.
                    return secondsSinceWorkstationActivity >= FensatixAwayTimeout;
                }
            }

            return false;
        }

        #endregion

        #region Lync Availability Change Event Sub Routines

        private void ChangeToInACallState()
        {
            EventHandler handler = InACall;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void ChangeToInactivityState()
        {
            LyncInactiveTimer.Instance.CreateInstance();

            EventHandler handler = BecomeInactiveAway;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void InformLyncAvailabilityInfoHasChanged(LyncAvailabilityInfo information)
        {
            EventHandler<AvailabilityChangedEventArgs> availabilityInfoChanged = AvailabilityInfoChanged;

            if (availabilityInfoChanged != null)
            {
                availabilityInfoChanged(
                    this,
                    new AvailabilityChangedEventArgs(information, this.CustomActivity, this.CustomActivityId)
                );
            }
        }

        private void InformThatLyncAvailabilityInfoHasChanged(LyncAvailabilityInfo information)
        {
            LyncInactiveTimer.Instance.StopInstance();

            EventHandler handler = BecomeActive;
            if (handler != null)
            {
                handler(this, new AvailabilityChangedEventArgs(information, this.CustomActivity, this.CustomActivityId));
            }
        }

        #endregion

        #endregion

        #region Update Lync Server With Availability Info or Custom Activity

        public bool UpdateLyncServerWithAvailabilityInfo(LyncAvailabilityInfo info)
        {
            // Lync will not update unless it is signed in.
            if (!clientAdapter.IsConnected)
            {
                // ignore if we are requested the same state as the last known Lync info state
                if (info != null && info.ToString() == AvailabilityInfo.ToString())
                {
                    // While disconnected, a request for the last known state counts as success and
                    // clears timers. Any other request reaches the internal method and returns
                    // false.
                    LyncInactiveTimer.Instance.RemoveAnyTimer();
                    return true;
                }
            }

            return UpdateLyncServerWithAvailabilityInfoInternal(info);
        }

        /// <summary>
        /// This skips the disconnected shortcut in UpdateLyncServerWithAvailabilityInfo and
        /// discards the result.
        /// </summary>
        public void ForceUpdateLyncServerWithAvailabilityInfo(LyncAvailabilityInfo info)
        {
            bool success = UpdateLyncServerWithAvailabilityInfoInternal(info);
        }

        private bool UpdateLyncServerWithAvailabilityInfoInternal(LyncAvailabilityInfo info)
        {
            // Nothing is queued when info is null or Lync is disconnected.
            if (info == null || !clientAdapter.IsConnected)
            {
                return false;
            }

            if (updatingAvailabilityInfo)
            {
                // Only the newest request made during an update is kept, and it overwrites any
                // earlier one. AvailabilityInfo already holds the in-flight target, so asking for
                // that same state leaves nothing queued.
                pendingAvailabilityChange = AvailabilityInfo.Equals(info) ? null : new AvailabilityInfoUpdate(info);
                return true;
            }

            // A request for the current state sends nothing to Lync and only drops its timer.
            if (AvailabilityInfo.Equals(info))
            {
                LyncInactiveTimer.Instance.RemoveTimer(info);
                return true;
            }

            // Lync will take some time to update the user's state, so a state change is needed to keep the
            // UI synchronized with Lync's actual state.
            AvailabilityInfo = info;
            // This runs only for a real change, after the local state has already been set ahead
            // of Lync.
            LyncInactiveTimer.Instance.CreateTimer(info);

            // send the update to Lync, and once it has finished, update our local info
            // raised before Lync is asked: Lync may answer (and run the callback) before the call returns
            updatingAvailabilityInfo = true;
            // The flag was raised above, so if Lync answers inside this call, the callback has
            // already cleared it and the trailing "&& updatingAvailabilityInfo" keeps it false. If
            // SetAvailabilityTo returns false, the flag also drops to false, so later requests are
            // sent rather than queued with nothing left to replay them.
            updatingAvailabilityInfo = clientAdapter.SetAvailabilityTo(info, () =>
            {
                CustomActivity = clientAdapter.CustomActivity;
                updatingAvailabilityInfo = false;
                // The pending request is read and cleared before Apply runs, because Apply may
                // start a new update and queue another request that must survive.
                IDeferredUpdate c = pendingAvailabilityChange;
                if (c == null)
                {
                    return;
                }
                pendingAvailabilityChange = null;
                c.Apply(this);
            }) && updatingAvailabilityInfo;
            return true;
        }

        public bool UpdateLyncServerWithCustomActivity(int customActivityId)
        {
            // Lync will not update unless it is signed in.
            if (!clientAdapter.IsConnected)
            {
                LyncInactiveTimer.Instance.RemoveAnyTimer();
                return true;
            }

            // Custom activities are matched here by id, whereas CustomActivityId matches by name.
            CustomLyncActivity customActivity = clientAdapter.CustomActivities.FirstOrDefault(c => c.Id == customActivityId);
            LyncAvailabilityInfo lyncInfo = customActivity == null ? null : new LyncAvailabilityInfo(customActivity.Availability, customActivity.Name);

            if (updatingAvailabilityInfo)
            {
                // An id with no matching custom activity gives a null lyncInfo, which
                // IsSameAsCurrent never treats as a match, so it is still queued.
                pendingAvailabilityChange = IsSameAsCurrent(lyncInfo) ? null : new CustomActivityUpdate(customActivityId);
                return true;
            }

            // For an unknown id the local state is left alone, but the request is still sent to
            // Lync.
            if (lyncInfo != null)
            {
                if (IsSameAsCurrent(lyncInfo))
                {
                    return true;
                }

                // The activity name is kept only in CustomActivity, and the stored availability
                // carries an empty activity.
                AvailabilityInfo = new LyncAvailabilityInfo(lyncInfo.Availability, String.Empty);
                CustomActivity = lyncInfo.Activity;
            }

            LyncInactiveTimer.Instance.CreateTimer(customActivityId);

            // raised before Lync is asked: Lync may answer (and run the callback) before the call returns
            updatingAvailabilityInfo = true;
            updatingAvailabilityInfo = clientAdapter.SetCustomActivityTo(customActivityId, () =>
            {
                CustomActivity = clientAdapter.CustomActivity;
                updatingAvailabilityInfo = false;
                IDeferredUpdate c = pendingAvailabilityChange;
                if (c == null)
                {
                    return;
                }
                pendingAvailabilityChange = null;
                c.Apply(this);
            }) && updatingAvailabilityInfo;
            return true;
        }

        /// <summary>
        /// Both the activity and the availability must match. A null info never matches.
        /// </summary>
        private bool IsSameAsCurrent(LyncAvailabilityInfo info)
        {
            if (info == null)
            {
                return false;
            }

            if (CustomActivity == info.Activity)
            {
                return AvailabilityInfo.Availability == info.Availability;
            }
            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This returns seconds since the last input. It returns 0 when user32 is unavailable.
        /// </summary>
        protected virtual int GetLastInputTime()
        {
            LastInputInfo info = new LastInputInfo(0);
            // GetLastInputInfo reads Size before filling the struct, so it must be set before the
            // call.
            info.Size = (uint)Marshal.SizeOf(info);
            try
            {
                GetLastInputInfo(ref info);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                // off Windows (Mono) there is no user32 to ask: the user is taken as active
                return 0;
            }

            // The unsigned subtraction wraps, so the gap stays right across a tick-count rollover.
            // For example, last input at 4,294,967,000 and now 1,000 gives 1,296 ms.
            uint elapsedTime = (uint)Environment.TickCount - info.Time;
            Trace.Instance.trace(string.Format("GetLastInputTime: elapsedTime in Milliseconds : {0} ", elapsedTime));

            // Divide by 1,000 to convert from milliseconds to seconds.
            int secondsSinceWorkstationActivity = (int)(elapsedTime / 1000);
            // The division truncates, so 125,400 ms becomes 125 s, which meets
            // FensatixAwayTimeout.
            Trace.Instance.trace(string.Format("GetLastInputTime: elapsedTime in Seconds : {0} ", secondsSinceWorkstationActivity));

            return secondsSinceWorkstationActivity;
        }

        #region GetLastInputTime Win32 data structures and methods

        [DllImport("User32.dll")]
        private static extern bool GetLastInputInfo(ref LastInputInfo plii);

        private struct LastInputInfo
        {
            public uint Size;
            public uint Time;

            public LastInputInfo(uint tickCount) : this()
            {
                Time = tickCount;
            }
        }

        #endregion

        #endregion

        #region Private classes

        /// <summary>
        /// Apply goes back through the public methods, so the connection and same-state checks run
        /// again when a queued request is replayed.
        /// </summary>
        private interface IDeferredUpdate
        {
            void Apply(LyncAvailabilitySynchronizer synchronizer);
        }

        private class AvailabilityInfoUpdate : IDeferredUpdate
        {
            private readonly LyncAvailabilityInfo info;

            public AvailabilityInfoUpdate(LyncAvailabilityInfo info)
            {
                this.info = info;
            }

            public void Apply(LyncAvailabilitySynchronizer synchronizer)
            {
                synchronizer.UpdateLyncServerWithAvailabilityInfo(info);
            }
        }

        private class CustomActivityUpdate : IDeferredUpdate
        {
            private readonly int activityId;

            public CustomActivityUpdate(int activityId)
            {
                this.activityId = activityId;
            }

            public void Apply(LyncAvailabilitySynchronizer synchronizer)
            {
                synchronizer.UpdateLyncServerWithCustomActivity(activityId);
            }
        }

        #endregion
    }
}
