using System;
using System.Collections.Generic;
using System.Linq;
using App;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// A conference as one call: its legs (the calls mixed together) and the held calls waiting
    /// to join. From NewPCPConferenceVersion on the phone system runs the conference and reports
    /// its legs in conference events; before it the phone mixes the calls itself (a local conference).
    /// </summary>
    public class ConferenceCall : CallImpl
    {
        /// <summary>
        /// First phone software version whose conferences the phone system runs
        /// </summary>
        public static readonly Version NewPCPConferenceVersion = new Version(5, 0, 0, 0);

        private readonly Version softwareVersion;
        private readonly object legsLock = new object();
        private List<Call> activeCalls = new List<Call>();
        private List<Call> heldCalls = new List<Call>();

        public ConferenceCall(Phone phone, Version softwareVersion, CallID conferenceKey)
            : base(conferenceKey ?? new CallID(), phone)
        {
            this.softwareVersion = softwareVersion ?? new Version();
            ConferenceKey = ID;
            State = new CallState(CallState.State.CONFERENCED);
        }

        /// <summary>
        /// Id of the conference on the phone system
        /// </summary>
        public CallID ConferenceKey { get; private set; }

        /// <summary>
        /// The conference is running (the phone system reported it active)
        /// </summary>
        public bool InProgress { get; set; }

        /// <summary>
        /// The phone mixes the calls itself
        /// </summary>
        public bool IsLocalConference
        {
            get { return softwareVersion < NewPCPConferenceVersion; }
        }

        /// <summary>
        /// The call the conference was formed from
        /// </summary>
        public Call MasterCall { get; private set; }

        public CallID MasterCallID
        {
            get { return MasterCall == null ? ConferenceKey : MasterCall.ID; }
        }

        /// <summary>
        /// Legs in the conference
        /// </summary>
        public List<Call> ActiveCalls
        {
            get { lock (legsLock) { return activeCalls.ToList(); } }
        }

        /// <summary>
        /// Calls held, waiting to be joined
        /// </summary>
        public List<Call> HeldCalls
        {
            get { lock (legsLock) { return heldCalls.ToList(); } }
        }

        /// <summary>
        /// Form the conference from call and the calls held beside it (only held, when given)
        /// </summary>
        public void FormCallConference(Call call, Call held = null)
        {
            MasterCall = call;
            lock (legsLock)
            {
                activeCalls = new List<Call>();
                if (call != null)
                    activeCalls.Add(call);
                heldCalls = Phone == null ? new List<Call>()
                    : Phone.Calls.Values.Where(c => c != call && !c.Ended && c.OnHold && (held == null || c == held)).ToList();
            }
        }

        /// <summary>
        /// Whether call is a leg of the conference; with ConferenceOp.JOIN (configuration 2) the call
        /// is added to the mixer when there is room for it
        /// </summary>
        public bool AddCall(Call call, int configuration)
        {
            if (call == null)
                return false;
            lock (legsLock)
            {
                if (activeCalls.Contains(call))
                    return true;
            }
            if (configuration != (int)ConferenceOp.JOIN || !IsMixerAvailableForCall(call))
                return false;
            lock (legsLock)
            {
                if (!activeCalls.Contains(call))
                    activeCalls.Add(call);
                heldCalls.Remove(call);
            }
            return true;
        }

        /// <summary>
        /// The mixer can take call: it is a leg already, or an audio channel is free for it
        /// </summary>
        public bool IsMixerAvailableForCall(Call call)
        {
            lock (legsLock)
            {
                if (call != null && activeCalls.Contains(call))
                    return true;
            }
            return Phone != null && Phone.AvailableAudioChannels > 0;
        }

        /// <summary>
        /// The command that takes the conference's mixer down
        /// </summary>
        public PCPCommand CreateRemoveMixerCmd()
        {
            return new ConferenceStartCommand(ConferenceKey);
        }

        /// <summary>
        /// Legs and held calls as the phone system reported them
        /// </summary>
        internal void UpdateActiveCallStates(ResultCode conferenceState, Dictionary<CallID, ConferenceCallStates> callStates)
        {
            if (Phone == null || callStates == null)
                return;
            List<Call> calls = Phone.Calls.Values.ToList();
            lock (legsLock)
            {
                activeCalls = calls.Where(c => callStates.ContainsKey(c.ID) && callStates[c.ID].IsConferenceState).ToList();
                heldCalls = calls.Where(c => callStates.ContainsKey(c.ID) && !callStates[c.ID].IsConferenceState).ToList();
                if (MasterCall == null)
                    MasterCall = activeCalls.FirstOrDefault();
            }
            State = new CallState(activeCalls.Count > 0 ? CallState.State.CONFERENCED : CallState.State.STATE_ENDED);
        }

        /// <summary>
        /// Legs of a local conference: the calls given that are in conference
        /// </summary>
        public void UpdateCallConference(List<Call> calls)
        {
            if (calls == null)
                return;
            lock (legsLock)
            {
                activeCalls = calls.Where(c => !c.Ended && (c.InConference || (c.State != null && c.State.InConferenceState))).ToList();
                heldCalls = calls.Where(c => !c.Ended && c.OnHold && !activeCalls.Contains(c)).ToList();
                if (MasterCall == null || !activeCalls.Contains(MasterCall))
                    MasterCall = activeCalls.FirstOrDefault();
            }
        }

        /// <summary>
        /// Legs of a local conference from the phone's calls
        /// </summary>
        public void UpdateCallConference()
        {
            if (Phone != null)
                UpdateCallConference(Phone.Calls.Values.ToList());
        }

        /// <summary>
        /// End the conference: release every leg
        /// </summary>
        public void StartHangup()
        {
            InProgress = false;
            State = new CallState(CallState.State.STATE_ENDED);
            List<Call> legs = ActiveCalls;
            lock (legsLock)
            {
                activeCalls = new List<Call>();
                heldCalls = new List<Call>();
            }
            if (Phone == null)
                return;
            foreach (Call leg in legs.Where(c => !c.Ended))
            {
                Phone.Release(leg);
            }
        }
    }
}
