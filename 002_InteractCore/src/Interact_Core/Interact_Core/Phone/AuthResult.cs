/*
 * Result codes with Success at zero; every other member names a failure or cancellation.
 */
namespace Fensatix.Interact.Phone
{
    public enum AuthResult
    {
        Success = 0,
        FailedNetwork,
        FailedAuthentication,
        FailedConnections,
        FailedPhoneError,
        FailedPCError,
        Cancelled,
        FailedTimeout
    };
}
