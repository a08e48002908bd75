/*
 * Writes trace lines through one shared logger. Each method joins a fixed message text with its
 * argument, if it has one, and writes a single line through Trace.Instance.FormattedLine. Callers
 * reach the logger through Instance, which creates and keeps one object on first use unless a
 * derived class has already stored its own in TheInstance. Most methods are virtual and write at
 * Verbose level, so a subclass can override single events, while the two error methods write at
 * Always.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.DataSets;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Utility;
using TraceLevel = Fensatix.Utility.Trace.TraceLevels;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
  public partial class
  LyncLogger
  {
    /// <summary>
    /// Holds the shared logger. It is protected, so a derived class can store its own instance here
    /// before the first Instance access, and Instance then returns that object instead of creating
    /// a base LyncLogger.
    /// </summary>
    protected
    static
    LyncLogger
    TheInstance;

    /// <summary>
    /// The constructor does nothing and is public, so separate loggers can be created alongside the
    /// shared one.
    /// </summary>
    public
    LyncLogger()
    {
    }

    public
    static
    LyncLogger
    Instance
    {
      get
      {
        // The field is read once into a local, so the null test and the returned value use the
        // same reference.
        LyncLogger instance = TheInstance;

        // When nothing is stored yet, a plain LyncLogger is created and kept, and later calls
        // return that same stored object.
        if (instance == null)
        {
          instance = new LyncLogger();
          TheInstance = instance;
        }

        return instance;
      }
    }

    public
    virtual
    void
    AvailabilityChanged(
      LyncAvailabilityInfo info)
    {
      // Concatenation calls ToString on info, so the trace text is whatever that type renders. A
      // null info adds nothing after the message text.
      Trace.Instance.FormattedLine(AvailabilityChangedMessage + info, TraceLevel.Verbose);
    }

    public
    virtual
    void
    PresenceUpdateRequested(
      Presence presence)
    {
      Trace.Instance.FormattedLine(PresenceUpdateRequestedMessage + presence, TraceLevel.Verbose);
    }

    public
    virtual
    void
    NoPresenceInfoToUpdate()
    {
      // Methods with no argument, like this one, write only their fixed message text.
      Trace.Instance.FormattedLine(NoPresenceInfoToUpdateMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    UnrecognizedCustomAvailabilityActivity(
      string activity)
    {
      // This activity message is written at General level, while its recognized counterpart below
      // uses Verbose, so the two can appear under different trace settings.
      Trace.Instance.FormattedLine(UnrecognizedCustomAvailabilityActivityMessage + activity, TraceLevel.General);
    }

    public
    virtual
    void 
    RecognizedCustomAvailabilityActivity(
      string activity)
    {
      Trace.Instance.FormattedLine(RecognizedCustomAvailabilityActivityMessage + activity, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceChanged(
      Presence presence)
    {
      Trace.Instance.FormattedLine(PresenceChangedMessage + presence, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    AvailabilityUpdateRequested(
      LyncAvailabilityInfo info)
    {
      Trace.Instance.FormattedLine(AvailabilityUpdateRequestedMessage + info, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    CustomAvailabilityUpdateRequested(
      int id)
    {
      // The int is rendered as a number after the message text; for example, id 7 appends "7".
      Trace.Instance.FormattedLine(CustomAvailabilityUpdateRequestedMessage + id, TraceLevel.Verbose);
    }

    public
    virtual
    void
    LyncClientConnectedWithAvailability(
      LyncAvailabilityInfo info)
    {
      Trace.Instance.FormattedLine(LyncClientConnectedWithAvailabilityMessage + info, TraceLevel.Verbose);
    }

    public
    virtual
    void
    LyncClientConnectedWithFensatixPresence(
      Presence presence)
    {
      Trace.Instance.FormattedLine(LyncClientConnectedWithFensatixPresenceMessage + presence, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    LyncCallActive()
    {
      Trace.Instance.FormattedLine(LyncCallActiveMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedForLyncCall()
    {
      Trace.Instance.FormattedLine(PresenceNotUpdatedForLyncCallMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedBecausePresenceSyncDisabled()
    {
      Trace.Instance.FormattedLine(PresenceNotUpdatedBecausePresenceSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceChangeNotPropagatedBecausePresenceSyncDisabled()
    {
      Trace.Instance.FormattedLine(PresenceChangeNotPropagatedBecausePresenceSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceChangeNotPropagatedBecauseAppointmentSyncDisabled()
    {
      Trace.Instance.FormattedLine(PresenceChangeNotPropagatedBecauseAppointmentSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    AvailabilityNotUpdatedBecausePresenceSyncDisabled()
    {
      Trace.Instance.FormattedLine(AvailabilityNotUpdatedBecausePresenceSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    FensatixCallActive()
    {
      Trace.Instance.FormattedLine(FensatixCallActiveMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    HangupAvailabilitySetTo(
      LyncAvailabilityInfo info)
    {
      Trace.Instance.FormattedLine(HangupAvailabilitySetToMessage + info, TraceLevel.Verbose);
    }

    public
    virtual
    void
    FensatixCallHungUp()
    {
      Trace.Instance.FormattedLine(FensatixCallHungUpMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    CallStateEventNotPropagatedBecauseCallSyncDisabled()
    {
      Trace.Instance.FormattedLine(CallStateEventNotPropagatedBecauseCallSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PcIdleInactive()
    {
      Trace.Instance.FormattedLine(PcIdleInactiveMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PcIdleAway()
    {
      Trace.Instance.FormattedLine(PcIdleAwayMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PcNotIdle()
    {
      Trace.Instance.FormattedLine(PcNotIdleMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedBecauseIdleSyncDisabled()
    {
      Trace.Instance.FormattedLine(PresenceNotUpdatedBecauseIdleSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PcLocked()
    {
      Trace.Instance.FormattedLine(PcLockedMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PcUnlocked()
    {
      Trace.Instance.FormattedLine(PcUnlockedMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedBecauseLockedSyncDisabled()
    {
      Trace.Instance.FormattedLine(PresenceNotUpdatedBecauseLockedSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndUpdateRequested(
      bool dndEnabled)
    {
      // The bool renders as "True" or "False" after the message text, and the same holds for the
      // other dndEnabled methods.
      Trace.Instance.FormattedLine(DndUpdateRequestedMessage + dndEnabled, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndNotUpdatedBecauseDndSyncDisabled()
    {
      Trace.Instance.FormattedLine(DndNotUpdatedBecauseDndSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedBecausePresenceAlreadyAtRequestedValue(
      Presence presence)
    {
      Trace.Instance.FormattedLine(PresenceNotUpdatedBecausePresenceAlreadyAtRequestedValueMessage + presence, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndNotUpdatedBecauseDndAlreadyAtRequestedValue(
      bool dndEnabled)
    {
      Trace.Instance.FormattedLine(DndNotUpdatedBecauseDndAlreadyAtRequestedValueMessage + dndEnabled, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    AvailabilityNotUpdatedBecauseAvailabilityAlreadyAtRequestedValue(
      LyncAvailabilityInfo info)
    {
      Trace.Instance.FormattedLine(AvailabilityNotUpdatedBecauseAvailabilityAlreadyAtRequestedValueMessage + info, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndChanged(
      bool dndEnabled)
    {
      Trace.Instance.FormattedLine(DndChangedMessage + dndEnabled, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndChangeNotPropagatedBecauseDndSyncDisabled()
    {
      Trace.Instance.FormattedLine(DndChangeNotPropagatedBecauseDndSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    LyncClientConnectedWithFensatixDnd(
      bool dndEnabled)
    {
      Trace.Instance.FormattedLine(LyncClientConnectedWithFensatixDndMessage + dndEnabled, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndNotUpdatedForInACall()
    {
      Trace.Instance.FormattedLine(DndNotUpdatedForInACallMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndNotUpdatedForInactivity()
    {
      Trace.Instance.FormattedLine(DndNotUpdatedForInactivityMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndNotUpdatedBecauseLockedSyncDisabled()
    {
      Trace.Instance.FormattedLine(DndNotUpdatedBecauseLockedSyncDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedDueToOverridingPresence(
      Presence presence)
    {
      // The presence sits between two message parts, so the line reads first text, then presence,
      // then the trailing text.
      Trace.Instance.FormattedLine(PresenceNotUpdatedDueToOverridingPresenceMessage + presence + PresenceNotUpdatedDueToOverridingPresenceMessage_2, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    PresenceNotUpdatedDueToLockedPc()
    {
      Trace.Instance.FormattedLine(PresenceNotUpdatedDueToLockedPcMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndNotUpdatedDueToLockedPc()
    {
      Trace.Instance.FormattedLine(DndNotUpdatedDueToLockedPcMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void
    SynchronizationDisabled()
    {
      Trace.Instance.FormattedLine(SynchronizationDisabledMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void
    LyncClientDisconnected()
    {
      Trace.Instance.FormattedLine(LyncClientDisconnectedMessage, TraceLevel.Verbose);
    }

    public
    virtual
    void 
    DndDisableValueSetTo(
      LyncAvailabilityInfo info)
    {
      Trace.Instance.FormattedLine(DndDisableValueSetToMessage + info, TraceLevel.Verbose);
    }

    /// <summary>
    /// From here on the methods are not virtual, so a derived logger stored in TheInstance cannot
    /// change them. This one and UnexpectedSituation write at Always rather than Verbose.
    /// </summary>
    public
    void
    UnexpectedError(
      string errorInfo)
    {
      Trace.Instance.FormattedLine(UnexpectedErrorMessage + errorInfo, TraceLevel.Always);
    }

    public 
    void
    UnexpectedSituation(
      string message)
    {
      Trace.Instance.FormattedLine(UnexpectedErrorMessage + message, TraceLevel.Always);
    }

    public
    void
    LastUnlockedActiveAvailabilitySetTo(
      LyncAvailabilityInfo info)
    {
      Trace.Instance.FormattedLine(LastUnlockedActiveAvailabilitySetToMessage + info, TraceLevel.Verbose);
    }

    public
    void
    IgnoredPresenceChangeWhileLocked()
    {
      Trace.Instance.FormattedLine(IgnoredPresenceChangeWhileLockedMessage, TraceLevel.Verbose);
    }

    public
    void
    DetectedUnexpectedInactiveAway(
      LyncAvailabilityInfo info,
      int time)
    {
      // The line is built from four parts: first text, availability, second text, then time as an
      // integer. For example, time 30 ends the line with "30".
      Trace.Instance.FormattedLine(
        LyncDebug1Message + 
        info + 
        LyncDebug2Message +
        time, 
        TraceLevel.Verbose);
    }

    public
    void
    RestorePresenceEvent(
      string eventType)
    {
      // The eventType sits between two fixed texts. A null eventType leaves those two texts
      // directly next to each other.
      Trace.Instance.FormattedLine(
        AfterEvent +
        eventType +
        BecausePresenceSyncDisabled, 
        TraceLevel.Verbose);
    }
  }
}
