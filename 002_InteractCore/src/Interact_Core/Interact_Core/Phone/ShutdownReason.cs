namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Why the phone connection ended (the phone sends the number in its error event)
    /// </summary>
    public enum ShutdownReason
    {
        NoError = 0,
        Invalid = 1,
        InvalidCommand = 2,
        CommandNotImplemented = 3,
        CommandNotAuthorized = 4,
        MaxConnectionsExceeded = 5,
        ResourceError = 6,
        InternalPhoneError = 7,
        AuthenicationFailure = 8,
        BadData = 9,
        PhoneClassChanged = 10,
        RebootRequest = 11,
        NetworkFailure = 12,
        SocketClosed = 13,
        Aborted = 14,
        Shutdown_Reason_Unexpected = 15,
        Unknown = 255
    }
}
