/*
 * Adapts a phone connection and a sync configuration to the FensatixSystemFacade interface: most
 * properties read the configuration, and the sync-enabled flags also depend on whether the phone
 * is connected. Start subscribes to the phone's presence, DND and new-call events and to
 * configuration changes, and Stop unsubscribes them. SetPresenceTo and SetDoNotDisturbTo record
 * the requested value as pending. The Presence and DoNotDisturbEnabled getters report that pending
 * value until the phone's update event arrives and clears it. The update handlers compare the
 * incoming value with the pending one to label the change as Local or Fensatix before raising the
 * facade events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Core;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using IPCInterface;
using Singletons;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
	public class FensatixSystemFacadeImpl : FensatixSystemFacade
	{
		private readonly Phone.Phone phone;
		private readonly SyncConfigurationElement config;

		private bool initialized;
		/// <summary>
		/// Snapshots of the two sync-from flags, taken at Start and refreshed on every
		/// configuration change, so that ConfigOnPropertyChanged can detect a flag turning on.
		/// </summary>
		private bool currentInitializeFromPresence;
		private bool currentInitializeFromDND;
		private bool currentDoNotDisturbEnabled;
		private Presence currentPresence;
		/// <summary>
		/// Values asked of the phone but not yet reported back by its update events; null when
		/// nothing is pending.
		/// </summary>
		private Presence? pendingSetPresence;
		private bool? pendingSetDND;

		public FensatixSystemFacadeImpl(Phone.Phone phone, SyncConfigurationElement config)
		{
			this.phone = phone;
			this.config = config;
		}

		public Presence Presence
		{
			// After SetPresenceTo(Busy) succeeds, this returns Busy at once, even before
			// PresenceUpdated fires; after that event it reads the phone again.
			get { return pendingSetPresence ?? (Presence)phone.CurrentPresence; }
		}

		public bool DoNotDisturbEnabled
		{
			get { return pendingSetDND ?? phone.DoNotDisturbEnabled; }
		}

		public bool CallStateSyncEnabled
		{
			// With the config flag on, sync is enabled only while the phone is connected; with it
			// off, the value comes from Settings.Default rather than being false.
			get { return config.SyncCallStateToFensatix ? CurrentlyHasDevice : Settings.Default.SyncCallStatesDefaultEnabled; }
		}

		public bool PresenceSyncEnabled
		{
			get { return config.SyncPresenceFromFensatix ? CurrentlyHasDevice : Settings.Default.SyncPresenceDefaultEnabled; }
		}

		public bool AppointmentSyncEnabled
		{
			get { return config.SyncAppointmentsToFensatix ? CurrentlyHasDevice : Settings.Default.SyncAppointmentsDefaultEnabled; }
		}

		public bool InitializeFromFensatixPresence
		{
			get { return config.InitializeFromFensatixPresence; }
		}

		public bool ModifyPresenceWhenLyncIsInACall
		{
			get { return config.ModifyPresenceWhenLyncIsInACall; }
		}

		public Presence InACallPresence
		{
			get { return config.InCallPresence.System; }
		}

		public Presence InactiveAwayPresence
		{
			get { return config.InactiveAwayPresence.System; }
		}

		public bool ModifyPresenceWhenInactiveAway
		{
			get { return config.ModifyPresenceWhenInactiveAway; }
		}

		public Presence LockedPresence
		{
			get { return config.LockedPresence.System; }
		}

		public bool ModifyPresenceWhenLocked
		{
			get { return config.ModifyPresenceWhenLocked; }
		}

		public bool DoNotDisturbSyncEnabled
		{
			get { return config.SyncDNDFromFensatix ? CurrentlyHasDevice : Settings.Default.SyncDNDDefaultEnabled; }
		}

		public bool InitializeFromFensatixDND
		{
			get { return config.InitializeFromFensatixDND; }
		}

		public bool ModifyDndWhenLocked
		{
			get { return config.ModifyDNDWhenLocked; }
		}

		public bool OverrideAtHome
		{
			get { return config.OverrideAtHome; }
		}

		public bool OverrideOnBusinessTrip
		{
			get { return config.OverrideOnBusinessTrip; }
		}

		public bool OverrideOnVacation
		{
			get { return config.OverrideOnVacation; }
		}

		public OutlookPresenceSetting DefaultAppointmentPresence
		{
			get { return config.DefaultOutlookPresence; }
		}

		public bool ShouldIgnoreFree
		{
			get { return config.ShouldIgnoreFree; }
		}

		public bool ShouldIgnoreTentative
		{
			get { return config.ShouldIgnoreTentative; }
		}

		public bool AllowOverrideInAMeeting
		{
			get { return config.OverrideInAMeeting; }
		}

		public bool AllowOverrideBusy
		{
			get { return config.OverrideBusy; }
		}

		public bool AllowOverrideOutOfOffice
		{
			get { return config.OverrideOutOfOffice; }
		}

		public bool IsConnected
		{
			// A missing connection object counts as not connected.
			get { return phone.Connection != null && phone.Connection.IsConnected; }
		}

		/// <summary>
		/// True while the phone (the user's device) is connected: synchronizing with it can take effect.
		/// </summary>
		private bool CurrentlyHasDevice
		{
			get { return IsConnected; }
		}

		public bool ConnectedToLync
		{
			get
			{
				var client = LyncClientProvider.GetLyncClient();
				return client != null && client.State == Microsoft.Lync.Model.ClientState.SignedIn;
			}
		}

		/// <summary>
		/// Sets the locked presence (and DND) when the workstation is already locked as the synchronization starts.
		/// </summary>
		public void LockIfLocked()
		{
			// A running LogonUI process is taken to mean the workstation is locked; with no such
			// process, nothing is changed.
			if (System.Diagnostics.Process.GetProcessesByName("LogonUI").Length == 0)
			{
				return;
			}

			if (ModifyPresenceWhenLocked)
			{
				SetPresenceTo(LockedPresence, "PC was locked");
			}
			if (ModifyDndWhenLocked)
			{
				SetDoNotDisturbTo(true, "PC was locked");
			}
		}

		public event PresenceChangedEventHandler PresenceChanged;

		public event DoNotDisturbChangedEventHandler DoNotDisturbChanged;

		public event NewCallEventHandler NewCall;

		public void Start()
		{
			// Repeated calls return here, so the handlers are never attached twice.
			if (initialized)
			{
				return;
			}
			initialized = true;

			// Starting snapshots that UpdateInitializeFromPresence and UpdateInitializeFromDND
			// compare against.
			currentInitializeFromPresence = config.SyncPresenceFromFensatix;
			currentInitializeFromDND = config.SyncDNDFromFensatix;

			phone.PresenceUpdated += PresenceUpdateHandler;
			phone.DNDUpdated += DNDUpdateHandler;
			phone.NewCall += OnNewCall;
			config.PropertyChanged += ConfigOnPropertyChanged;
		}

		public void Stop()
		{
			// Calling Stop before Start, or calling it twice, does nothing.
			if (!initialized)
			{
				return;
			}
			initialized = false;

			phone.PresenceUpdated -= PresenceUpdateHandler;
			phone.DNDUpdated -= DNDUpdateHandler;
			phone.NewCall -= OnNewCall;
			config.PropertyChanged -= ConfigOnPropertyChanged;
		}

		private void OnNewCall(object sender, Call e)
		{
			// Each phone call is wrapped in a new PhoneCallAdapter before listeners see it.
			if (NewCall != null)
			{
				NewCall(new PhoneCallAdapter(e));
			}
		}

		private void DNDUpdateHandler(object sender, bool enabled)
		{
			// A null pending value never equals the reported value, so any change not requested
			// through SetDoNotDisturbTo is labelled Fensatix.
			string source = pendingSetDND == enabled ? "Local" : "Fensatix";
			Log.TraceIf(LogLevel.Information, "DnD was set from {0} to {1}. [Source: {2}]", currentDoNotDisturbEnabled, enabled, source);

			if (DoNotDisturbChanged != null)
			{
				DoNotDisturbChanged(enabled);
			}
			// The stored value is updated only after logging, so the log shows the previous state;
			// clearing the pending value makes DoNotDisturbEnabled read the phone again.
			currentDoNotDisturbEnabled = enabled;
			pendingSetDND = null;
		}

		private void PresenceUpdateHandler(object sender, int statusInt)
		{
			Presence status = (Presence)statusInt;
			// Lifted comparison: with nothing pending the result is false and the source is
			// Fensatix.
			string source = pendingSetPresence == status ? "Local" : "Fensatix";
			Log.TraceIf(LogLevel.Information, "Presence was set from {0} to {1}. [Source: {2}]", currentPresence, status, source);

			if (PresenceChanged != null)
			{
				PresenceChanged(status);
			}
			currentPresence = status;
			pendingSetPresence = null;
		}

		private void ConfigOnPropertyChanged(object sender, EventArgs eventArgs)
		{
			// Each Update call must run before its snapshot is refreshed; in the other order the
			// Update method would always see equal values and return at once.
			UpdateInitializeFromPresence();
			currentInitializeFromPresence = config.SyncPresenceFromFensatix;
			UpdateInitializeFromDND();
			currentInitializeFromDND = config.SyncDNDFromFensatix;
		}

		private void UpdateInitializeFromPresence()
		{
			if (currentInitializeFromPresence == config.SyncPresenceFromFensatix)
			{
				return;
			}

			// Only a change from off to on, with initialize-from enabled, replays the phone's
			// current presence through the handler and raises PresenceChanged. A change from on to
			// off only updates the snapshot.
			if (currentInitializeFromPresence == false)
			{
				if (config.InitializeFromFensatixPresence)
				{
					PresenceUpdateHandler(this, phone.CurrentPresence);
				}
			}
		}

		private void UpdateInitializeFromDND()
		{
			if (currentInitializeFromDND == config.SyncDNDFromFensatix)
			{
				return;
			}

			if (currentInitializeFromDND == false)
			{
				if (config.InitializeFromFensatixDND)
				{
					// Replays the phone's DND state as if the phone had just reported it.
					DNDUpdateHandler(this, phone.DoNotDisturbEnabled);
				}
			}
		}

		public bool SetPresenceTo(Presence presence, string reason)
		{
			Log.TraceIf(LogLevel.Information, "Setting presence from {0} to {1}. [Reason: {2}]", Presence, presence, reason);

			// The pending value is recorded only when the phone accepts the request, and the
			// return value passes that result on.
			if (phone.SetPresenceState((int)presence))
			{
				pendingSetPresence = presence;
				return true;
			}
			else
			{
				return false;
			}
		}

		public void SetDoNotDisturbTo(bool value, string reason)
		{
			Log.TraceIf(LogLevel.Information, "Setting DND from {0} to {1}. [Reason: {2}]", DoNotDisturbEnabled, value, reason);

			// The requested value becomes pending whatever SetDoNotDisturbState does, so
			// DoNotDisturbEnabled reports it until the next DNDUpdated.
			phone.SetDoNotDisturbState(value);
			pendingSetDND = value;
		}

		public IEnumerable<CallAdapter> GetCalls()
		{
			// The sequence is lazy: each enumeration wraps the phone's current calls in new
			// adapters.
			return phone.Calls.Values.Select(c => new PhoneCallAdapter(c));
		}

		public UserSelectableLyncAvailability GetUserSelectedAvailabilityFor(CallActivityState state)
		{
			// Active and OnHold both map to the configured busy state, and NoCalls yields the
			// enum's default value. Any other value reaches the throw below.
			switch (state)
			{
				case CallActivityState.Active:
					return config.BusyState;
				case CallActivityState.OnHold:
					return config.BusyState;
				case CallActivityState.NoCalls:
					return default(UserSelectableLyncAvailability);
			}

			throw new InvalidOperationException("Invalid CallActivityState value: " + state);
		}
	}
}
