/*
 * Exposes a phone's public surface: events whose subscriber lists live in private delegate fields,
 * properties over its configuration, parameters, conference manager and flags, and filtered views
 * of its call table. Every event with its own backing field updates that field with a
 * compare-and-swap retry loop, so subscribers can be added or removed from several threads without
 * a lock and without losing a concurrent change. The call views copy Calls.Values into a fresh
 * list and filter it on every read, so counts such as ActiveCallCount reflect the table at that
 * moment. Setting CurrentCall stores the call and then runs CurrentCallChanged, while the private
 * currentCall property only stores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Fensatix.Interact.Server;
namespace Fensatix.Interact.Phone
{
	public partial class Phone
	{


		/// <summary>
		/// Subscribers are kept in the AppearancesChanged2 field; the add and remove accessors
		/// below show the lock-free pattern repeated by every event in this class except
		/// ConnectionNotifyHandler.
		/// </summary>
		public event EventHandler AppearancesChanged
		{
			add
			{
				// Read the field once, build the combined delegate from that snapshot, and publish
				// it only if the field still holds the snapshot. CompareExchange returns what the
				// field held; if another thread changed it meanwhile, that value differs from
				// previous and the loop retries with it. Example: threads A and B both read null;
				// A publishes its handler first, so B's exchange returns A's handler, B retries
				// and publishes A plus B instead of overwriting A.
				EventHandler handler = this.AppearancesChanged2;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<EventHandler>(ref this.AppearancesChanged2, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				// Removal uses the same retry; Delegate.Remove returns the list unchanged when
				// value is not subscribed, so removing an unknown handler is harmless, and it
				// yields null once the last handler leaves, returning the field to its empty
				// state.
				EventHandler handler = this.AppearancesChanged2;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler removed = (EventHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<EventHandler>(ref this.AppearancesChanged2, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in connectionHandler, with the same compare-and-swap add and
		/// remove.
		/// </summary>
		public event ConnectionEventHandler MismatchNotifyHandler
		{
			add
			{
				ConnectionEventHandler handler = this.connectionHandler;
				ConnectionEventHandler previous;
				do
				{
					previous = handler;
					ConnectionEventHandler combined = (ConnectionEventHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<ConnectionEventHandler>(ref this.connectionHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				ConnectionEventHandler handler = this.connectionHandler;
				ConnectionEventHandler previous;
				do
				{
					previous = handler;
					ConnectionEventHandler removed = (ConnectionEventHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<ConnectionEventHandler>(ref this.connectionHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// No field of its own: subscriptions go straight to the ConnectionNotifyHandler event of
		/// whatever object Connection returns at the time of the call, so a handler must be removed
		/// from the same Connection it was added to.
		/// </summary>
		public event ConnectionEventHandler ConnectionNotifyHandler
		{
			add
			{
				this.Connection.ConnectionNotifyHandler += value;
			}
			remove
			{
				this.Connection.ConnectionNotifyHandler -= value;
			}
		}

		/// <summary>
		/// Subscribers are kept in parkReminderHandler, with the same lock-free add and remove.
		/// </summary>
		public event ReminderEvent.ParkReminderEventHandler ParkReminderUpdate
		{
			add
			{
				ReminderEvent.ParkReminderEventHandler handler = this.parkReminderHandler;
				ReminderEvent.ParkReminderEventHandler previous;
				do
				{
					previous = handler;
					ReminderEvent.ParkReminderEventHandler combined = (ReminderEvent.ParkReminderEventHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<ReminderEvent.ParkReminderEventHandler>(ref this.parkReminderHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				ReminderEvent.ParkReminderEventHandler handler = this.parkReminderHandler;
				ReminderEvent.ParkReminderEventHandler previous;
				do
				{
					previous = handler;
					ReminderEvent.ParkReminderEventHandler removed = (ReminderEvent.ParkReminderEventHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<ReminderEvent.ParkReminderEventHandler>(ref this.parkReminderHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in messageUpdateHandler, with the same lock-free add and remove.
		/// </summary>
		public event MessageUpdateHandler MessageUpdate
		{
			add
			{
				MessageUpdateHandler handler = this.messageUpdateHandler;
				MessageUpdateHandler previous;
				do
				{
					previous = handler;
					MessageUpdateHandler combined = (MessageUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<MessageUpdateHandler>(ref this.messageUpdateHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				MessageUpdateHandler handler = this.messageUpdateHandler;
				MessageUpdateHandler previous;
				do
				{
					previous = handler;
					MessageUpdateHandler removed = (MessageUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<MessageUpdateHandler>(ref this.messageUpdateHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in voicemailCountHandler, with the same lock-free add and remove.
		/// </summary>
		public event Phone.VoicemailCountUpdateHandler VoicemailCountUpdate
		{
			add
			{
				Phone.VoicemailCountUpdateHandler handler = this.voicemailCountHandler;
				Phone.VoicemailCountUpdateHandler previous;
				do
				{
					previous = handler;
					Phone.VoicemailCountUpdateHandler combined = (Phone.VoicemailCountUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<Phone.VoicemailCountUpdateHandler>(ref this.voicemailCountHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				Phone.VoicemailCountUpdateHandler handler = this.voicemailCountHandler;
				Phone.VoicemailCountUpdateHandler previous;
				do
				{
					previous = handler;
					Phone.VoicemailCountUpdateHandler removed = (Phone.VoicemailCountUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<Phone.VoicemailCountUpdateHandler>(ref this.voicemailCountHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Each of these four views copies Calls.Values into a new list and keeps the calls that
		/// pass one cached filter, so callers get a snapshot they can change or iterate without
		/// touching the call table, at the cost of a new list on every read.
		/// </summary>
		private List<Call> ActiveCalls
		{
			get
			{
				return this.Calls.Values.ToList<Call>().FindAll(CachedDelegates.CallFilters.IsActiveState);
			}
		}

		/// <summary>
		/// Membership is decided by CallFilters.CanEndCall; EndableCallCount counts this list.
		/// </summary>
		private List<Call> EndableCalls
		{
			get
			{
				return this.Calls.Values.ToList<Call>().FindAll(CachedDelegates.CallFilters.CanEndCall);
			}
		}

		/// <summary>
		/// Membership is decided by CallFilters.IsInEffectiveState.
		/// </summary>
		private List<Call> HeldCalls
		{
			get
			{
				return this.Calls.Values.ToList<Call>().FindAll(CachedDelegates.CallFilters.IsInEffectiveState);
			}
		}

		/// <summary>
		/// Membership is decided by CallFilters.HasDelayedRecordStart.
		/// </summary>
		private List<Call> InactiveCalls
		{
			get
			{
				return this.Calls.Values.ToList<Call>().FindAll(CachedDelegates.CallFilters.HasDelayedRecordStart);
			}
		}

		/// <summary>
		/// The setter is private, so only Phone itself replaces the configuration; SoftwareVersion
		/// reads through it and throws a NullReferenceException if it was never set.
		/// </summary>
		public PfkAndAppearanceConfiguration Configuration
		{
			get
			{
				return this.configuration;
			}
			private set
			{
				this.configuration = value;
			}
		}

		/// <summary>
		/// The protected setter lets subclasses supply parameters; MaxAudioChannels reads through
		/// it.
		/// </summary>
		public PhoneParameters Parameters
		{
			get
			{
				return this.parameters;
			}
			protected set
			{
				this.parameters = value;
			}
		}

		/// <summary>
		/// Reads straight from Parameters, so it throws if Parameters has not been set.
		/// </summary>
		public int MaxAudioChannels
		{
			get
			{
				return this.Parameters.MaxAudioChannels;
			}
		}

		/// <summary>
		/// Backing for ActiveConference, which dereferences it without a null check.
		/// </summary>
		protected ConferenceMgr ConferenceMgr
		{
			get
			{
				return this.conferenceMgr;
			}
			set
			{
				this.conferenceMgr = value;
			}
		}

		/// <summary>
		/// Resolved on first read from FensatixServerImpl.Instance and kept in fensatixServer for
		/// later reads; ExternalPrefix uses it.
		/// </summary>
		private FensatixServer FensatixServerInstance
		{
			get
			{
				return this.fensatixServer ?? (this.fensatixServer = FensatixServerImpl.Instance);
			}
		}

		private ManualResetEvent WaitingForEventHandlers
		{
			get
			{
				return this.waitingForEventHandlers;
			}
			set
			{
				this.waitingForEventHandlers = value;
			}
		}

		public bool DNDState
		{
			get
			{
				return this.dndState;
			}
			set
			{
				this.dndState = value;
			}
		}

		public int UserPresence
		{
			get
			{
				return this.userPresence;
			}
			set
			{
				this.userPresence = value;
			}
		}

		/// <summary>
		/// IsXferActive is derived from this value, so changing it also changes whether a transfer
		/// counts as active.
		/// </summary>
		public CallCmdIndex CommandIndex
		{
			get
			{
				return this.commandIndex;
			}
			set
			{
				this.commandIndex = value;
			}
		}

		/// <summary>
		/// Private store for the current call; assigning it directly skips the CurrentCallChanged
		/// notification that the public CurrentCall setter sends.
		/// </summary>
		private Call currentCall
		{
			get
			{
				return this.currentCallValue;
			}
			set
			{
				this.currentCallValue = value;
			}
		}

		public Call CurrentCall
		{
			get
			{
				return this.currentCall;
			}
			set
			{
				// The call is stored before CurrentCallChanged runs, so code reacting to the
				// change already sees the new value through CurrentCall.
				this.currentCall = value;
				this.CurrentCallChanged();
			}
		}

		/// <summary>
		/// Each read rebuilds and filters the whole ActiveCalls snapshot just to count it.
		/// </summary>
		public int ActiveCallCount
		{
			get
			{
				return this.ActiveCalls.Count;
			}
		}

		public int EndableCallCount
		{
			get
			{
				return this.EndableCalls.Count;
			}
		}

		/// <summary>
		/// True only when the current call's effective state equals the constant at key 41596. With
		/// no current call, or a call whose State is null, the constant at key 41592 is compared
		/// instead, so the result then depends only on whether those two table entries are equal.
		/// </summary>
		private bool CurrentCallStateMatches
		{
			get
			{
				CallState.State? state;
				if (this.CurrentCall != null)
				{
					CallState state2 = this.CurrentCall.State;
					// A null State yields an empty nullable rather than throwing.
					state = (state2 != null) ? new CallState.State?(state2.EffectiveState) : null;
				}
				else
				{
					state = null;
				}
				// The enum state is cast to int so it can be compared with the integer constants
				// from the table.
				return (state.HasValue ? (int)state.Value : App.ConstantTable.GetInt(41592)) == App.ConstantTable.GetInt(41596);
			}
		}

		/// <summary>
		/// Internal view of the conference manager's current conference call.
		/// </summary>
		internal ConferenceCall ActiveConference
		{
			get
			{
				return this.ConferenceMgr.ConferenceCall;
			}
		}

		public string VoicemailPrefix
		{
			get
			{
				return this.voicemailPrefix;
			}
			set
			{
				this.voicemailPrefix = value;
			}
		}

		public string ExternalPrefix
		{
			get
			{
				// Computed from the server on first read and cached; if GetExternalPrefix returns
				// null, the ?? assignment stores null and the lookup runs again on the next read.
				return this.externalPrefix ?? (this.externalPrefix = this.GetExternalPrefix(this.FensatixServerInstance));
			}
		}

		public string CallPickupPrefix
		{
			get
			{
				return this.callPickupPrefix;
			}
			set
			{
				this.callPickupPrefix = value;
			}
		}

		/// <summary>
		/// Passes CurrentCall, which may be null, to IsInConference2.
		/// </summary>
		public bool IsInConference
		{
			get
			{
				return this.IsInConference2(this.CurrentCall);
			}
		}

		/// <summary>
		/// True for any of the four transfer command indexes, on-hook or off-hook, initiate or
		/// intrude; any other CommandIndex value gives false.
		/// </summary>
		public bool IsXferActive
		{
			get
			{
				return this.CommandIndex == CallCmdIndex.initiateXfer_onhook || this.CommandIndex == CallCmdIndex.initiateXfer_offhook || this.CommandIndex == CallCmdIndex.intrudeXfer_onhook || this.CommandIndex == CallCmdIndex.intrudeXfer_offhook;
			}
		}

		private bool DialLiteral
		{
			get
			{
				return this.dialLiteral;
			}
			set
			{
				this.dialLiteral = value;
			}
		}

		public ContactInfoSource ContactInfoSource
		{
			get
			{
				return this.contactInfoSource;
			}
			set
			{
				this.contactInfoSource = value;
			}
		}

		/// <summary>
		/// The base implementation returns false; subclasses override it to report support.
		/// </summary>
		public virtual bool CanSendUnansweredToVm
		{
			get
			{
				return false;
			}
		}
		public virtual bool CanDeleteHistoryEntry
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Calling from history is refused while the current appearance is Bluetooth.
		/// </summary>
		public bool CanCallHistoryEntry
		{
			get
			{
				return !this.IsCurrentAppearanceBluetooth();
			}
		}

		/// <summary>
		/// By default one more participant per available audio channel; virtual so subclasses can
		/// apply another limit.
		/// </summary>
		public virtual int MaxAdditionalConferenceParticipants
		{
			get
			{
				return this.AvailableAudioChannels;
			}
		}

		/// <summary>
		/// Write-only; forwards the flag to Connection, which must exist when it is set.
		/// </summary>
		public bool SimulateDisconnect
		{
			set
			{
				this.Connection.SimulateDisconnect = value;
			}
		}

		/// <summary>
		/// Virtual; the base implementation reads the version from Configuration.
		/// </summary>
		public virtual Version SoftwareVersion
		{
			get
			{
				return this.Configuration.SoftwareVersion;
			}
		}

		/// <summary>
		/// Subscribers are kept in shutdownHandler, with the same compare-and-swap loop under
		/// different local names.
		/// </summary>
		public event ShutdownEventHandler ShutdownHandler
		{
			add
			{
				ShutdownEventHandler shutdownEventHandler = this.shutdownHandler;
				ShutdownEventHandler shutdownEventHandler2;
				do
				{
					shutdownEventHandler2 = shutdownEventHandler;
					ShutdownEventHandler value2 = (ShutdownEventHandler)Delegate.Combine(shutdownEventHandler2, value);
					shutdownEventHandler = Interlocked.CompareExchange<ShutdownEventHandler>(ref this.shutdownHandler, value2, shutdownEventHandler2);
				}
				while (shutdownEventHandler != shutdownEventHandler2);
			}
			remove
			{
				ShutdownEventHandler shutdownEventHandler = this.shutdownHandler;
				ShutdownEventHandler shutdownEventHandler2;
				do
				{
					shutdownEventHandler2 = shutdownEventHandler;
					ShutdownEventHandler value2 = (ShutdownEventHandler)Delegate.Remove(shutdownEventHandler2, value);
					shutdownEventHandler = Interlocked.CompareExchange<ShutdownEventHandler>(ref this.shutdownHandler, value2, shutdownEventHandler2);
				}
				while (shutdownEventHandler != shutdownEventHandler2);
			}
		}

		/// <summary>
		/// Subscribers are kept in timeDeltaHandler, with the same lock-free add and remove.
		/// </summary>
		public event TimeUpdateHandler TimeDeltaUpdate
		{
			add
			{
				TimeUpdateHandler handler = this.timeDeltaHandler;
				TimeUpdateHandler previous;
				do
				{
					previous = handler;
					TimeUpdateHandler combined = (TimeUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<TimeUpdateHandler>(ref this.timeDeltaHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				TimeUpdateHandler handler = this.timeDeltaHandler;
				TimeUpdateHandler previous;
				do
				{
					previous = handler;
					TimeUpdateHandler removed = (TimeUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<TimeUpdateHandler>(ref this.timeDeltaHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in the NewCall2 field, with the same lock-free add and remove.
		/// </summary>
		public event NewCallHandler NewCall
		{
			add
			{
				NewCallHandler handler = this.NewCall2;
				NewCallHandler previous;
				do
				{
					previous = handler;
					NewCallHandler combined = (NewCallHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<NewCallHandler>(ref this.NewCall2, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				NewCallHandler handler = this.NewCall2;
				NewCallHandler previous;
				do
				{
					previous = handler;
					NewCallHandler removed = (NewCallHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<NewCallHandler>(ref this.NewCall2, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in callStartedDialing and receive the Call that started dialing.
		/// </summary>
		public event EventHandler<Call> StartDialing
		{
			add
			{
				EventHandler<Call> handler = this.callStartedDialing;
				EventHandler<Call> previous;
				do
				{
					previous = handler;
					EventHandler<Call> combined = (EventHandler<Call>)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<Call>>(ref this.callStartedDialing, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				EventHandler<Call> handler = this.callStartedDialing;
				EventHandler<Call> previous;
				do
				{
					previous = handler;
					EventHandler<Call> removed = (EventHandler<Call>)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<Call>>(ref this.callStartedDialing, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in callStoppedDialing, a field separate from StartDialing's, so
		/// each event needs its own subscription.
		/// </summary>
		public event EventHandler<Call> StopDialing
		{
			add
			{
				EventHandler<Call> handler = this.callStoppedDialing;
				EventHandler<Call> previous;
				do
				{
					previous = handler;
					EventHandler<Call> combined = (EventHandler<Call>)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<Call>>(ref this.callStoppedDialing, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				EventHandler<Call> handler = this.callStoppedDialing;
				EventHandler<Call> previous;
				do
				{
					previous = handler;
					EventHandler<Call> removed = (EventHandler<Call>)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<Call>>(ref this.callStoppedDialing, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in callChangeHandler, with the same lock-free add and remove.
		/// </summary>
		public event CallUpdateHandler CallChange
		{
			add
			{
				CallUpdateHandler handler = this.callChangeHandler;
				CallUpdateHandler previous;
				do
				{
					previous = handler;
					CallUpdateHandler combined = (CallUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<CallUpdateHandler>(ref this.callChangeHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				CallUpdateHandler handler = this.callChangeHandler;
				CallUpdateHandler previous;
				do
				{
					previous = handler;
					CallUpdateHandler removed = (CallUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<CallUpdateHandler>(ref this.callChangeHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in dndUpdateHandler, with the same lock-free add and remove.
		/// </summary>
		public event DNDUpdateHandler DNDUpdate
		{
			add
			{
				DNDUpdateHandler handler = this.dndUpdateHandler;
				DNDUpdateHandler previous;
				do
				{
					previous = handler;
					DNDUpdateHandler combined = (DNDUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<DNDUpdateHandler>(ref this.dndUpdateHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				DNDUpdateHandler handler = this.dndUpdateHandler;
				DNDUpdateHandler previous;
				do
				{
					previous = handler;
					DNDUpdateHandler removed = (DNDUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<DNDUpdateHandler>(ref this.dndUpdateHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// The event is named MuteEnableUpdate but its subscribers are kept in the field
		/// MuteUpdate.
		/// </summary>
		public event MuteUpdateHandler MuteEnableUpdate
		{
			add
			{
				MuteUpdateHandler handler = this.MuteUpdate;
				MuteUpdateHandler previous;
				do
				{
					previous = handler;
					MuteUpdateHandler combined = (MuteUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<MuteUpdateHandler>(ref this.MuteUpdate, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				MuteUpdateHandler handler = this.MuteUpdate;
				MuteUpdateHandler previous;
				do
				{
					previous = handler;
					MuteUpdateHandler removed = (MuteUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<MuteUpdateHandler>(ref this.MuteUpdate, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in presenceUpdateHandler, with the same lock-free add and remove.
		/// </summary>
		public event PresenceUpdateHandler PresenceUpdate
		{
			add
			{
				PresenceUpdateHandler handler = this.presenceUpdateHandler;
				PresenceUpdateHandler previous;
				do
				{
					previous = handler;
					PresenceUpdateHandler combined = (PresenceUpdateHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<PresenceUpdateHandler>(ref this.presenceUpdateHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				PresenceUpdateHandler handler = this.presenceUpdateHandler;
				PresenceUpdateHandler previous;
				do
				{
					previous = handler;
					PresenceUpdateHandler removed = (PresenceUpdateHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<PresenceUpdateHandler>(ref this.presenceUpdateHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in busyStateHandler and receive a bool argument.
		/// </summary>
		public event EventHandler<bool> BusyStateUpdate
		{
			add
			{
				EventHandler<bool> handler = this.busyStateHandler;
				EventHandler<bool> previous;
				do
				{
					previous = handler;
					EventHandler<bool> combined = (EventHandler<bool>)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<bool>>(ref this.busyStateHandler, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				EventHandler<bool> handler = this.busyStateHandler;
				EventHandler<bool> previous;
				do
				{
					previous = handler;
					EventHandler<bool> removed = (EventHandler<bool>)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<bool>>(ref this.busyStateHandler, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in CallHistoryAdded, a field separate from CallHistoryUpdate's even
		/// though both use CallHistoryHandler, so subscribing to one does not deliver the other.
		/// </summary>
		public event CallHistoryHandler CallHistoryAdd
		{
			add
			{
				CallHistoryHandler handler = this.CallHistoryAdded;
				CallHistoryHandler previous;
				do
				{
					previous = handler;
					CallHistoryHandler combined = (CallHistoryHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<CallHistoryHandler>(ref this.CallHistoryAdded, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				CallHistoryHandler handler = this.CallHistoryAdded;
				CallHistoryHandler previous;
				do
				{
					previous = handler;
					CallHistoryHandler removed = (CallHistoryHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<CallHistoryHandler>(ref this.CallHistoryAdded, removed, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Subscribers are kept in CallHistoryModified, with the same lock-free add and remove.
		/// </summary>
		public event CallHistoryHandler CallHistoryUpdate
		{
			add
			{
				CallHistoryHandler handler = this.CallHistoryModified;
				CallHistoryHandler previous;
				do
				{
					previous = handler;
					CallHistoryHandler combined = (CallHistoryHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<CallHistoryHandler>(ref this.CallHistoryModified, combined, previous);
				}
				while (handler != previous);
			}
			remove
			{
				CallHistoryHandler handler = this.CallHistoryModified;
				CallHistoryHandler previous;
				do
				{
					previous = handler;
					CallHistoryHandler removed = (CallHistoryHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<CallHistoryHandler>(ref this.CallHistoryModified, removed, previous);
				}
				while (handler != previous);
			}
		}
	}
}
