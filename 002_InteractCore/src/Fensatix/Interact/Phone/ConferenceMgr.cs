/*
 * Tracks one current conference for a phone and keeps it in step with two sources: conference
 * events from the phone protocol, and changes to individual calls. HandlePcpEvent sends each
 * event, by type, to a handler that creates, replaces, updates or hangs up the shared
 * ConferenceCall property. The call-driven path runs through CreateConference,
 * UpdateConferenceCalls and UpdateConferenceState, and call events subscribed in CreateConference
 * feed back into UpdateConferenceState. Every path writes the same property, so the latest event
 * or call change decides which conference is current. Setting it to null stops tracking until a
 * conference is created again.
 */
using System.Collections.Generic;
using System.Linq;
using App;

namespace Fensatix.Interact.Phone
{
    public class ConferenceMgr
    {
        public ConferenceMgr(Phone phone)
        {
            Phone = phone;
        }

        /// <summary>
        /// The tracked conference, or null when there is none. A join, an invite or
        /// CreateConference replaces it with a new instance without hanging up the old one.
        /// </summary>
        internal ConferenceCall ConferenceCall   { get; set; }
        private Phone           Phone             { get; set; }
        /// <summary>
        /// Read through Phone on each access. It is passed into each new ConferenceCall and
        /// compared with NewPCPConferenceVersion in UpdateConferenceCalls.
        /// </summary>
        private System.Version  SoftwareVersion   { get { return Phone.SoftwareVersion; } }

        /// <summary>
        /// The order of the tests matters. ConferenceSetupEvent is a ConferenceEvent, since it is
        /// passed to HandleConferenceStateEvent, so the general ConferenceEvent test must stay
        /// after it or setup events would skip the creation step in HandleConferenceInvitedEvent.
        /// Events that match no branch are ignored.
        /// </summary>
        internal void HandlePcpEvent(ConferenceIdEvent pcpEvent)
        {
            if (pcpEvent is ConferenceUpdateEvent)
            {
                HandleConferenceJoinEvent(pcpEvent as ConferenceUpdateEvent);
            }
            else if (pcpEvent is ConferenceCreatedEvent)
            {
                HandleConferenceLeaveEvent(pcpEvent as ConferenceCreatedEvent);
            }
            else if (pcpEvent is ConferenceSetupEvent)
            {
                HandleConferenceInvitedEvent(pcpEvent as ConferenceSetupEvent);
            }
            else if (pcpEvent is ConferenceEvent)
            {
                HandleConferenceStateEvent(pcpEvent as ConferenceEvent);
                // ConferenceCall cannot be null here because HandleConferenceStateEvent has just
                // made sure one exists. A conference whose active call count is at or below the
                // threshold, and that is not in progress, is dropped without StartHangup.
                if (ConferenceCall.ActiveCalls.Count <= ConstantTable.GetValue(37233))
                {
                    if (!ConferenceCall.InProgress)
                    {
                        ConferenceCall = null;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any current conference with a new one keyed by the event's ConferenceID.
        /// </summary>
        private void HandleConferenceJoinEvent(ConferenceUpdateEvent join)
        {
            ConferenceCall = new ConferenceCall(Phone, SoftwareVersion, join.ConferenceID);
        }

        /// <summary>
        /// Hangs up and clears the conference only when the event's ID equals the current key. An
        /// event for another conference, or one arriving while nothing is tracked, changes nothing.
        /// </summary>
        private void HandleConferenceLeaveEvent(ConferenceCreatedEvent pcpEvent)
        {
            if (ConferenceCall != null)
            {
                if (pcpEvent.ConferenceID.Equals(ConferenceCall.ConferenceKey))
                {
                    ConferenceCall.StartHangup();
                    ConferenceCall = null;
                }
            }
        }

        /// <summary>
        /// Creates the conference first, then applies the setup event's state to it straight away.
        /// </summary>
        private void HandleConferenceInvitedEvent(ConferenceSetupEvent invite)
        {
            ConferenceCall = new ConferenceCall(Phone, SoftwareVersion, invite.ConferenceID);
            HandleConferenceStateEvent(invite);
        }

        /// <summary>
        /// If nothing is tracked, the event's conference becomes the tracked one. Otherwise, state
        /// for a different conference ID is ignored.
        /// </summary>
        private void HandleConferenceStateEvent(ConferenceEvent state)
        {
            if (ConferenceCall == null)
            {
                ConferenceCall = new ConferenceCall(Phone, SoftwareVersion, state.ConferenceID);
            }

            if (state.ConferenceID.Equals(ConferenceCall.ConferenceKey))
            {
                // InProgress is recomputed on each matching event and is true only when the
                // event's state equals the constant. HandlePcpEvent reads it to decide whether to
                // drop the conference.
                ConferenceCall.InProgress = (int)state.State == ConstantTable.GetValue(37237);
                ConferenceCall.UpdateActiveCallStates(state.State, state.CallStates);
            }
        }

        /// <summary>
        /// Starts a conference that has no key yet from an existing call. It subscribes to the
        /// call's events so that later state changes and the call's end flow into
        /// UpdateConferenceState.
        /// </summary>
        internal ConferenceCall CreateConference(Call call)
        {
            ConferenceCall = new ConferenceCall(Phone, SoftwareVersion, null);
            ConferenceCall.FormCallConference(call);
            call.StateChange    += OnStateChange;
            call.CallEndUpdate  += OnCallEndUpdate;
            return ConferenceCall;
        }

        internal bool CreateConference()
        {
            ConferenceCall = new ConferenceCall(Phone, SoftwareVersion, null);
            return ConferenceCall != null;
        }

        private void OnStateChange(object sender, Call calllInvolved)
        {
            UpdateConferenceState(calllInvolved);
        }

        /// <summary>
        /// Keeps a conference in step with the phone's call list, first passing the given call's
        /// state on when it is in a conference.
        /// </summary>
        internal void UpdateConferenceCalls(Call call, System.Collections.Generic.List<Call> calls)
        {
            if (call.InConference || call.State.InConferenceState)
            {
                UpdateConferenceState(call);
            }

            // At NewPCPConferenceVersion or above, only the state update above runs and the
            // list-size logic below is skipped.
            if (SoftwareVersion >= ConferenceCall.NewPCPConferenceVersion)
            {
                return;
            }

            // Above the threshold count, a conference is created if needed and given the whole
            // list. At or below it, any current conference is hung up and cleared.
            if (calls.Count > ConstantTable.GetValue(37241))
            {
                if (ConferenceCall == null)
                {
                    CreateConference();
                }

                ConferenceCall?.UpdateCallConference(calls);
            }
            else
            {
                if (ConferenceCall != null)
                {
                    ConferenceCall.StartHangup();
                    ConferenceCall = null;
                }
            }
        }

        /// <summary>
        /// Only local conferences react here. Two effective states tear the conference down through
        /// OnCallEndUpdate and a third refreshes it; other states and non-local conferences are
        /// ignored.
        /// </summary>
        internal void UpdateConferenceState(Call call)
        {
            if (ConferenceCall != null)
            {
                if (ConferenceCall.IsLocalConference)
                {
                    CallState.State effectiveState = call.State.EffectiveState;
                    if ((int)effectiveState == ConstantTable.GetValue(37245) ||
                       (int)effectiveState == ConstantTable.GetValue(37253))
                    {
                        OnCallEndUpdate(call);
                    }
                    else if ((int)effectiveState == ConstantTable.GetValue(37249))
                    {
                        if (ConferenceCall != null)
                        {
                            ConferenceCall.UpdateCallConference();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the call's end event by going through UpdateConferenceState rather than hanging
        /// up directly, so only the states checked there end the conference.
        /// </summary>
        private void OnCallEndUpdate(object sender, Call calllInvolved)
        {
            UpdateConferenceState(calllInvolved);
        }

        /// <summary>
        /// Detaches from the call's CallEndUpdate event before hanging up. ConferenceCall is
        /// cleared even when call is null.
        /// </summary>
        private void OnCallEndUpdate(Call call)
        {
            if (call != null)
            {
                if (ConferenceCall != null)
                {
                    call.CallEndUpdate -= OnCallEndUpdate;
                    ConferenceCall.StartHangup();
                }
            }
            ConferenceCall = null;
        }

        /// <summary>
        /// Picks the first call whose ID appears in the event's CallStates. If the event is not a
        /// ConferenceEvent, it picks the first call in the list. It returns null for an empty list
        /// or when nothing matches.
        /// </summary>
        public Call GetRemainingCall(List<Call> calls, PCPEvent pcpEvent)
        {
            var conferenceEvent = pcpEvent as ConferenceEvent;
            if (conferenceEvent  == null)
                return calls.FirstOrDefault();
            return calls.FirstOrDefault(call => conferenceEvent.CallStates.ContainsKey(call.ID));
        }

    }
}
