namespace IPCInterface
{
    /// <summary>
    /// The Fensatix presence an Outlook appointment asks for while it runs. Stored on the appointment by the Presence
    /// Synchronization add-in and, for the default, in the Interact Sync registry settings shared with the client.
    /// </summary>
    public enum OutlookPresenceSetting
    {
        /// <summary>Use the default presence chosen in the settings.</summary>
        DefaultSetting,

        /// <summary>Leave the Fensatix presence alone.</summary>
        Unmodified,

        /// <summary>Follow the appointment's "Show As" status.</summary>
        SameStatus,

        InOffice,

        AtAMeeting,

        OnVacation,

        OnBusinessTrip,

        AtHome,

        Away,

        Busy,

        DoNothing,

        BeRightBack,

        InAConference,

        OutOfOfice,

        DoNotDisturb,

        LunchBreak,

        Vacationing
    }
}
