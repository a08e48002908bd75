namespace Fensatix.Interact.Logic.Sync.Adapters
{
  /// <summary>
  /// The trace texts of the Lync synchronization log; each is followed by the value it reports, if any.
  /// </summary>
  public partial class
  LyncLogger
  {
    protected const string AvailabilityChangedMessage = "Lync availability changed: ";
    protected const string AvailabilityNotUpdatedBecauseAvailabilityAlreadyAtRequestedValueMessage = "Lync availability not updated, it already is ";
    protected const string AvailabilityNotUpdatedBecausePresenceSyncDisabledMessage = "Lync availability not updated: presence synchronization is off";
    protected const string AvailabilityUpdateRequestedMessage = "Lync availability update requested: ";
    protected const string CallStateEventNotPropagatedBecauseCallSyncDisabledMessage = "Call state not passed on: call synchronization is off";
    protected const string CustomAvailabilityUpdateRequestedMessage = "Lync custom availability update requested: ";
    protected const string DndChangeNotPropagatedBecauseDndSyncDisabledMessage = "Do Not Disturb change not passed on: Do Not Disturb synchronization is off";
    protected const string DndChangedMessage = "Do Not Disturb changed: ";
    protected const string DndDisableValueSetToMessage = "Availability to restore when Do Not Disturb ends set to ";
    protected const string DndNotUpdatedBecauseDndAlreadyAtRequestedValueMessage = "Do Not Disturb not updated, it already is ";
    protected const string DndNotUpdatedBecauseDndSyncDisabledMessage = "Do Not Disturb not updated: Do Not Disturb synchronization is off";
    protected const string DndNotUpdatedBecauseLockedSyncDisabledMessage = "Do Not Disturb not updated: synchronization while locked is off";
    protected const string DndNotUpdatedDueToLockedPcMessage = "Do Not Disturb not updated: the computer is locked";
    protected const string DndNotUpdatedForInACallMessage = "Do Not Disturb not updated: a call is active";
    protected const string DndNotUpdatedForInactivityMessage = "Do Not Disturb not updated: the computer is idle";
    protected const string DndUpdateRequestedMessage = "Do Not Disturb update requested: ";
    protected const string FensatixCallActiveMessage = "Interact call active";
    protected const string FensatixCallHungUpMessage = "Interact call hung up";
    protected const string HangupAvailabilitySetToMessage = "Availability to restore after the call set to ";
    protected const string IgnoredPresenceChangeWhileLockedMessage = "Presence change ignored while the computer is locked";
    protected const string LastUnlockedActiveAvailabilitySetToMessage = "Last availability while unlocked and active set to ";
    protected const string LyncCallActiveMessage = "Lync call active";
    protected const string LyncClientConnectedWithAvailabilityMessage = "Lync client connected, availability ";
    protected const string LyncClientConnectedWithFensatixDndMessage = "Lync client connected, Interact Do Not Disturb ";
    protected const string LyncClientConnectedWithFensatixPresenceMessage = "Lync client connected, Interact presence ";
    protected const string LyncClientDisconnectedMessage = "Lync client disconnected";
    protected const string LyncDebug1Message = "Unexpected inactive/away availability ";
    protected const string LyncDebug2Message = " after seconds: ";
    protected const string NoPresenceInfoToUpdateMessage = "No presence information to update";
    protected const string PcIdleAwayMessage = "Computer idle: away";
    protected const string PcIdleInactiveMessage = "Computer idle: inactive";
    protected const string PcLockedMessage = "Computer locked";
    protected const string PcNotIdleMessage = "Computer no longer idle";
    protected const string PcUnlockedMessage = "Computer unlocked";
    protected const string PresenceChangeNotPropagatedBecauseAppointmentSyncDisabledMessage = "Presence change not passed on: appointment synchronization is off";
    protected const string PresenceChangeNotPropagatedBecausePresenceSyncDisabledMessage = "Presence change not passed on: presence synchronization is off";
    protected const string PresenceChangedMessage = "Interact presence changed: ";
    protected const string PresenceNotUpdatedBecauseIdleSyncDisabledMessage = "Presence not updated: synchronization while idle is off";
    protected const string PresenceNotUpdatedBecauseLockedSyncDisabledMessage = "Presence not updated: synchronization while locked is off";
    protected const string PresenceNotUpdatedBecausePresenceAlreadyAtRequestedValueMessage = "Presence not updated, it already is ";
    protected const string PresenceNotUpdatedBecausePresenceSyncDisabledMessage = "Presence not updated: presence synchronization is off";
    protected const string PresenceNotUpdatedDueToLockedPcMessage = "Presence not updated: the computer is locked";
    protected const string PresenceNotUpdatedDueToOverridingPresenceMessage = "Presence ";
    protected const string PresenceNotUpdatedDueToOverridingPresenceMessage_2 = " not updated: an override presence is in force";
    protected const string PresenceNotUpdatedForLyncCallMessage = "Presence not updated: a Lync call is active";
    protected const string PresenceUpdateRequestedMessage = "Presence update requested: ";
    protected const string RecognizedCustomAvailabilityActivityMessage = "Recognized custom availability activity: ";
    protected const string SynchronizationDisabledMessage = "Synchronization is off";
    protected const string UnexpectedErrorMessage = "Unexpected error: ";
    protected const string UnrecognizedCustomAvailabilityActivityMessage = "Unrecognized custom availability activity: ";
    protected const string AfterEvent = "Presence not restored after event ";
    protected const string BecausePresenceSyncDisabled = ": presence synchronization is off";
  }
}
