/*
 * Lists the outcomes of an agent login; Unknown is -1, so the type's default value is Success
 * rather than Unknown.
 */
namespace Fensatix.Interact.Data
{
    public enum AgentLoginStatus
    {
        Unknown = -1,
        Success = 0,
        QueueChanged = 1,
        AutoLoggout = 2,
        NotAllowed = 3,
        BadUser = 4,
        NoACDPFK = 5,
        InternalError = 6,
        BadLoginInfo = 7,
        PinChangeRequired = 8
    }
}
