using System;
using OutlookPresenceSetting = IPCInterface.OutlookPresenceSetting;
using ContactEndpointType = Microsoft.Lync.Model.ContactEndpointType;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// Settings of the presence, calendar and click-to-dial synchronization with Outlook and Lync.
	/// </summary>
	public sealed class SyncConfigurationElement : ConfigurationElement<SyncConfigurationElement, SyncConfigurationElement.SyncConfiguration>
	{
		public class SyncConfiguration : ConfigurationElement<SyncConfigurationElement, SyncConfigurationElement.SyncConfiguration>.ICopyableData
		{
			public bool SyncPresence;
			public bool SyncPresenceFromFensatix;
			public bool SyncDNDFromFensatix;
			public bool SyncEvents;
			public bool SyncCalendarEvents;
			public bool SyncAutoAttendantEvents;
			public bool IndicateOffice;
			public bool IndicateBusy;
			public bool OfficeBusy;
			public bool StatusBusy;
			public bool CallStatusBusy;
			public bool MakeCall;
			public bool ShouldSynchronize;
			public bool InitializeFromFensatixPresence;
			public bool InitializeFromFensatixDND;
			public bool ShouldIgnoreFree;
			public bool ShouldIgnoreTentative;
			public bool Enabled;
			public bool OverrideAtHome;
			public bool OverrideOnBusinessTrip;
			public bool OverrideOnVacation;
			public bool OverrideInAMeeting;
			public bool OverrideBusy;
			public bool OverrideOutOfOffice;
			public Presence InCallPresence;
			public Presence InactiveAwayPresence;
			public Presence LockedPresence;
			public Presence BusyAwayStatus;
			public Presence OfficeNightStatus;
			public bool ModifyPresenceWhenLocked;
			public bool ModifyPresenceWhenInactiveAway;
			public bool ModifyPresenceWhenLyncIsInACall;
			public bool ModifyDNDWhenLocked;
			public bool SyncAppointmentsToFensatix;
			public bool SyncCallStateToFensatix;
			public bool ShowGoogleOption;
			public bool ShowMacOption;
			public bool ShowOutlookOption;
			public bool ShowMeetings;
			public bool MeetingSelected;
			public UserSelectableLyncAvailability CurrentAvailability;
			public ContactEndpointType CallEndpoint;

			public SyncConfiguration() {
				this.SyncPresence = true;
				this.SyncPresenceFromFensatix = true;
				this.SyncDNDFromFensatix = true;
				this.SyncEvents = true;
				this.SyncCalendarEvents = true;
				this.SyncAutoAttendantEvents = false;
				this.IndicateOffice = false;
				this.IndicateBusy = true;
				this.OfficeBusy = false;
				this.StatusBusy = false;
				this.CallStatusBusy = false;
				this.MakeCall = false;
				this.ShouldSynchronize = true;
				this.InitializeFromFensatixPresence = true;
				this.InitializeFromFensatixDND = false;
				this.ShouldIgnoreFree = true;
				this.ShouldIgnoreTentative = false;
				this.Enabled = true;
				this.OverrideAtHome = true;
				this.OverrideOnBusinessTrip = true;
				this.OverrideOnVacation = true;
				this.OverrideInAMeeting = false;
				this.OverrideBusy = false;
				this.OverrideOutOfOffice = false;
				this.InCallPresence = Presence.InACall;
				this.InactiveAwayPresence = Presence.Away;
				this.LockedPresence = Presence.Away;
				this.BusyAwayStatus = Presence.DoNotDisturb;
				this.OfficeNightStatus = Presence.DoNotDisturb;
				this.ModifyPresenceWhenLocked = false;
				this.ModifyPresenceWhenInactiveAway = false;
				this.ModifyPresenceWhenLyncIsInACall = false;
				this.ModifyDNDWhenLocked = false;
				this.SyncAppointmentsToFensatix = true;
				this.SyncCallStateToFensatix = true;
				this.ShowGoogleOption = false;
				this.ShowMacOption = false;
				this.ShowOutlookOption = true;
				this.ShowMeetings = false;
				this.MeetingSelected = true;
				this.CurrentAvailability = UserSelectableLyncAvailability.BasedOnFensatixPresence;
				this.CallEndpoint = ContactEndpointType.Work;
			}

			public SyncConfigurationElement.SyncConfiguration Copy() {
				return new SyncConfiguration {
					SyncPresence = this.SyncPresence,
					SyncPresenceFromFensatix = this.SyncPresenceFromFensatix,
					SyncDNDFromFensatix = this.SyncDNDFromFensatix,
					SyncEvents = this.SyncEvents,
					SyncCalendarEvents = this.SyncCalendarEvents,
					SyncAutoAttendantEvents = this.SyncAutoAttendantEvents,
					IndicateOffice = this.IndicateOffice,
					IndicateBusy = this.IndicateBusy,
					OfficeBusy = this.OfficeBusy,
					StatusBusy = this.StatusBusy,
					CallStatusBusy = this.CallStatusBusy,
					MakeCall = this.MakeCall,
					ShouldSynchronize = this.ShouldSynchronize,
					InitializeFromFensatixPresence = this.InitializeFromFensatixPresence,
					InitializeFromFensatixDND = this.InitializeFromFensatixDND,
					ShouldIgnoreFree = this.ShouldIgnoreFree,
					ShouldIgnoreTentative = this.ShouldIgnoreTentative,
					Enabled = this.Enabled,
					OverrideAtHome = this.OverrideAtHome,
					OverrideOnBusinessTrip = this.OverrideOnBusinessTrip,
					OverrideOnVacation = this.OverrideOnVacation,
					OverrideInAMeeting = this.OverrideInAMeeting,
					OverrideBusy = this.OverrideBusy,
					OverrideOutOfOffice = this.OverrideOutOfOffice,
					InCallPresence = this.InCallPresence,
					InactiveAwayPresence = this.InactiveAwayPresence,
					LockedPresence = this.LockedPresence,
					BusyAwayStatus = this.BusyAwayStatus,
					OfficeNightStatus = this.OfficeNightStatus,
					ModifyPresenceWhenLocked = this.ModifyPresenceWhenLocked,
					ModifyPresenceWhenInactiveAway = this.ModifyPresenceWhenInactiveAway,
					ModifyPresenceWhenLyncIsInACall = this.ModifyPresenceWhenLyncIsInACall,
					ModifyDNDWhenLocked = this.ModifyDNDWhenLocked,
					SyncAppointmentsToFensatix = this.SyncAppointmentsToFensatix,
					SyncCallStateToFensatix = this.SyncCallStateToFensatix,
					ShowGoogleOption = this.ShowGoogleOption,
					ShowMacOption = this.ShowMacOption,
					ShowOutlookOption = this.ShowOutlookOption,
					ShowMeetings = this.ShowMeetings,
					MeetingSelected = this.MeetingSelected,
					CurrentAvailability = this.CurrentAvailability,
					CallEndpoint = this.CallEndpoint,
				};
			}
		}

		private EventHandler propertyChanged;

		/// <summary>
		/// Raised when the saved settings changed.
		/// </summary>
		public event EventHandler ConfigurationChanged;

		/// <summary>
		/// Raised when any setting changed, saved or not.
		/// </summary>
		public event EventHandler PropertyChanged {
			add { propertyChanged += value; }
			remove { propertyChanged -= value; }
		}

		public SyncConfigurationElement() {
			SetInitialData(ElementData);
			this.ChangesSaved += (sender, e) => ConfigurationChanged?.Invoke(this, EventArgs.Empty);
			this.ChangesApplied += (sender, e) => propertyChanged?.Invoke(this, EventArgs.Empty);
		}

		public bool SyncPresence {
			get => ElementData.SyncPresence;
			set => Set(ElementData.SyncPresence != value, () => ElementData.SyncPresence = value);
		}

		public bool SyncPresenceFromFensatix {
			get => ElementData.SyncPresenceFromFensatix;
			set => Set(ElementData.SyncPresenceFromFensatix != value, () => ElementData.SyncPresenceFromFensatix = value);
		}

		public bool SyncDNDFromFensatix {
			get => ElementData.SyncDNDFromFensatix;
			set => Set(ElementData.SyncDNDFromFensatix != value, () => ElementData.SyncDNDFromFensatix = value);
		}

		public bool SyncEvents {
			get => ElementData.SyncEvents;
			set => Set(ElementData.SyncEvents != value, () => ElementData.SyncEvents = value);
		}

		public bool SyncCalendarEvents {
			get => ElementData.SyncCalendarEvents;
			set => Set(ElementData.SyncCalendarEvents != value, () => ElementData.SyncCalendarEvents = value);
		}

		public bool SyncAutoAttendantEvents {
			get => ElementData.SyncAutoAttendantEvents;
			set => Set(ElementData.SyncAutoAttendantEvents != value, () => ElementData.SyncAutoAttendantEvents = value);
		}

		public bool IndicateOffice {
			get => ElementData.IndicateOffice;
			set => Set(ElementData.IndicateOffice != value, () => ElementData.IndicateOffice = value);
		}

		public bool IndicateBusy {
			get => ElementData.IndicateBusy;
			set => Set(ElementData.IndicateBusy != value, () => ElementData.IndicateBusy = value);
		}

		public bool OfficeBusy {
			get => ElementData.OfficeBusy;
			set => Set(ElementData.OfficeBusy != value, () => ElementData.OfficeBusy = value);
		}

		public bool StatusBusy {
			get => ElementData.StatusBusy;
			set => Set(ElementData.StatusBusy != value, () => ElementData.StatusBusy = value);
		}

		public bool CallStatusBusy {
			get => ElementData.CallStatusBusy;
			set => Set(ElementData.CallStatusBusy != value, () => ElementData.CallStatusBusy = value);
		}

		public bool MakeCall {
			get => ElementData.MakeCall;
			set => Set(ElementData.MakeCall != value, () => ElementData.MakeCall = value);
		}

		public bool ShouldSynchronize {
			get => ElementData.ShouldSynchronize;
			set => Set(ElementData.ShouldSynchronize != value, () => ElementData.ShouldSynchronize = value);
		}

		public bool InitializeFromFensatixPresence {
			get => ElementData.InitializeFromFensatixPresence;
			set => Set(ElementData.InitializeFromFensatixPresence != value, () => ElementData.InitializeFromFensatixPresence = value);
		}

		public bool InitializeFromFensatixDND {
			get => ElementData.InitializeFromFensatixDND;
			set => Set(ElementData.InitializeFromFensatixDND != value, () => ElementData.InitializeFromFensatixDND = value);
		}

		public bool ShouldIgnoreFree {
			get => ElementData.ShouldIgnoreFree;
			set => Set(ElementData.ShouldIgnoreFree != value, () => ElementData.ShouldIgnoreFree = value);
		}

		public bool ShouldIgnoreTentative {
			get => ElementData.ShouldIgnoreTentative;
			set => Set(ElementData.ShouldIgnoreTentative != value, () => ElementData.ShouldIgnoreTentative = value);
		}

		public bool Enabled {
			get => ElementData.Enabled;
			set => Set(ElementData.Enabled != value, () => ElementData.Enabled = value);
		}
		public bool OverrideAtHome {
			get => ElementData.OverrideAtHome;
			set => Set(ElementData.OverrideAtHome != value, () => ElementData.OverrideAtHome = value);
		}
		public bool OverrideOnBusinessTrip {
			get => ElementData.OverrideOnBusinessTrip;
			set => Set(ElementData.OverrideOnBusinessTrip != value, () => ElementData.OverrideOnBusinessTrip = value);
		}
		public bool OverrideOnVacation {
			get => ElementData.OverrideOnVacation;
			set => Set(ElementData.OverrideOnVacation != value, () => ElementData.OverrideOnVacation = value);
		}
		public bool OverrideInAMeeting {
			get => ElementData.OverrideInAMeeting;
			set => Set(ElementData.OverrideInAMeeting != value, () => ElementData.OverrideInAMeeting = value);
		}
		public bool OverrideBusy {
			get => ElementData.OverrideBusy;
			set => Set(ElementData.OverrideBusy != value, () => ElementData.OverrideBusy = value);
		}
		public bool OverrideOutOfOffice {
			get => ElementData.OverrideOutOfOffice;
			set => Set(ElementData.OverrideOutOfOffice != value, () => ElementData.OverrideOutOfOffice = value);
		}

		/// <summary>
		/// A presence the settings choose for a situation; System is the phone-system presence set then.
		/// </summary>
		public struct PresenceChoice {
			public PresenceChoice(Presence system) { System = system; }
			public Presence System { get; }
		}

		public PresenceChoice InCallPresence => new PresenceChoice(ElementData.InCallPresence);
		public PresenceChoice InactiveAwayPresence => new PresenceChoice(ElementData.InactiveAwayPresence);
		public PresenceChoice LockedPresence => new PresenceChoice(ElementData.LockedPresence);

		public Presence OfflineAwayStatus {
			get => ElementData.InactiveAwayPresence;
			set => Set(ElementData.InactiveAwayPresence != value, () => ElementData.InactiveAwayPresence = value);
		}

		public Presence BusyAwayStatus {
			get => ElementData.BusyAwayStatus;
			set => Set(ElementData.BusyAwayStatus != value, () => ElementData.BusyAwayStatus = value);
		}

		public Presence OfficeNightStatus {
			get => ElementData.OfficeNightStatus;
			set => Set(ElementData.OfficeNightStatus != value, () => ElementData.OfficeNightStatus = value);
		}

		/// <summary>
		/// The Lync availability shown while a call is active or held.
		/// </summary>
		public UserSelectableLyncAvailability BusyState => CurrentAvailability;

		// kept in the registry values the Outlook add-in reads
		private readonly global::IPCInterface.SynchronizedRegistryEntry<bool> appointmentSyncEntry = global::Softphone.RegistryEntryBase<bool>.Create("SyncAppointmentsToFensatix", true);
		private readonly global::IPCInterface.SynchronizedRegistryEntry<OutlookPresenceSetting> defaultOutlookPresenceEntry = new global::Softphone.EnumRegistryEntry<OutlookPresenceSetting>("DefaultOutlookPresence", OutlookPresenceSetting.InOffice);

		public OutlookPresenceSetting DefaultOutlookPresence {
			get => defaultOutlookPresenceEntry.GetValue();
			set => Set(DefaultOutlookPresence != value, () => defaultOutlookPresenceEntry.SetValue(value));
		}

		public bool ModifyPresenceWhenLocked {
			get => ElementData.ModifyPresenceWhenLocked;
			set => Set(ElementData.ModifyPresenceWhenLocked != value, () => ElementData.ModifyPresenceWhenLocked = value);
		}
		public bool ModifyPresenceWhenInactiveAway {
			get => ElementData.ModifyPresenceWhenInactiveAway;
			set => Set(ElementData.ModifyPresenceWhenInactiveAway != value, () => ElementData.ModifyPresenceWhenInactiveAway = value);
		}
		public bool ModifyPresenceWhenLyncIsInACall {
			get => ElementData.ModifyPresenceWhenLyncIsInACall;
			set => Set(ElementData.ModifyPresenceWhenLyncIsInACall != value, () => ElementData.ModifyPresenceWhenLyncIsInACall = value);
		}
		public bool ModifyDNDWhenLocked {
			get => ElementData.ModifyDNDWhenLocked;
			set => Set(ElementData.ModifyDNDWhenLocked != value, () => ElementData.ModifyDNDWhenLocked = value);
		}
		public bool SyncAppointmentsToFensatix {
			get => appointmentSyncEntry.GetValue();
			set => Set(SyncAppointmentsToFensatix != value, () => { ElementData.SyncAppointmentsToFensatix = value; appointmentSyncEntry.SetValue(value); });
		}
		public bool SyncCallStateToFensatix {
			get => ElementData.SyncCallStateToFensatix;
			set => Set(ElementData.SyncCallStateToFensatix != value, () => ElementData.SyncCallStateToFensatix = value);
		}
		public bool ShowGoogleOption {
			get => ElementData.ShowGoogleOption;
			set => Set(ElementData.ShowGoogleOption != value, () => ElementData.ShowGoogleOption = value);
		}
		public bool ShowMacOption {
			get => ElementData.ShowMacOption;
			set => Set(ElementData.ShowMacOption != value, () => ElementData.ShowMacOption = value);
		}
		public bool ShowOutlookOption {
			get => ElementData.ShowOutlookOption;
			set => Set(ElementData.ShowOutlookOption != value, () => ElementData.ShowOutlookOption = value);
		}
		public bool ShowMeetings {
			get => ElementData.ShowMeetings;
			set => Set(ElementData.ShowMeetings != value, () => ElementData.ShowMeetings = value);
		}
		public bool MeetingSelected {
			get => ElementData.MeetingSelected;
			set => Set(ElementData.MeetingSelected != value, () => ElementData.MeetingSelected = value);
		}

		/// <summary>
		/// Saves the settings, the registry values the Outlook add-in reads among them.
		/// </summary>
		public void WriteRegistryValues() {
			SaveChanges();
		}

		public bool isEnabled() {
			return Enabled;
		}

		public void SetEnabled(bool enabled) {
			Enabled = enabled;
		}

		/// <summary>
		/// True to show meetings (rather than busy) as the presence while an appointment runs.
		/// </summary>
		public bool showMeetings() {
			return ShowMeetings;
		}

		public void SetShowMeetings(bool show) {
			ShowMeetings = show;
		}

		public bool isMeetingSelected() {
			return MeetingSelected;
		}

		/// <summary>
		/// Selects "busy" (true) or "in a meeting" (false) as the synchronized appointment presence.
		/// </summary>
		public void SetBusySelected(bool busy) {
			MeetingSelected = !busy;
		}

		/// <summary>
		/// Lync availability published while synchronizing.
		/// </summary>
		public UserSelectableLyncAvailability CurrentAvailability {
			get => ElementData.CurrentAvailability;
			set => Set(ElementData.CurrentAvailability != value, () => ElementData.CurrentAvailability = value);
		}

		public ContactEndpointType CallEndpoint {
			get => ElementData.CallEndpoint;
			set => Set(ElementData.CallEndpoint != value, () => ElementData.CallEndpoint = value);
		}

		/// <summary>
		/// Subscribes to setting changes and calls the handler once right away with the current settings.
		/// </summary>
		public void SubscribeToAndDeliverPropertyChangedEvents(EventHandler handler) {
			PropertyChanged += handler;
			handler?.Invoke(this, EventArgs.Empty);
		}

		public void UnsubscribeToPropertyChangedEvents(EventHandler handler) {
			PropertyChanged -= handler;
		}

		protected override SyncConfigurationElement NewElement() {
			return new SyncConfigurationElement();
		}

		private void Set(bool changed, Action assign) {
			if (!changed) {
				return;
			}
			assign();
			MarkDirty();
			propertyChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
