namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// What a ConnectEventArgs reports about the phone connection
    /// </summary>
    public enum NotifyLevel
    {
        Disconnected = 0,
        Connected = 1,
        Success = Connected,
        Reconnecting = 2,
        USER_NOT_AUTHORIZED = 3
    }
}
