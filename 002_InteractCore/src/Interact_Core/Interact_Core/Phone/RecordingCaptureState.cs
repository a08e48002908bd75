namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// State of a call recording and why it stopped
    /// </summary>
    public enum RecordingCaptureState
    {
        Unknown = 0,
        NotAttempted,
        Recording,
        Stopped,
        Canceled,
        Complete,
        Finished,
        ErrorGraceful,
        ErrorFatal,
        AccessDenied,
        NoDirectory,
        NetworkPathProblem,
        FileSystemFull,
        FileSystemLowSpace,
        NoFileDataWritten,
        ExpectedAudioNotReceived,
        PossibleAudioPathIssue,
        NoAvailableAudioChannel,
        InSimultRecConference,
        RecordingUnavailable,
        overAllowance
    }
}
