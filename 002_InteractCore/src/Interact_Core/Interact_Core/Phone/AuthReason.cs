/*
 * Authentication outcome codes; Invalid is zero and later members count up from one.
 */
using Fensatix.Interact.Logic;

namespace Fensatix.Interact.Phone
{
    public enum AuthReason
    {
        Invalid = 0,
        Success,
        NetworkFailure,
        AuthenticateFailure,
        Timeout,
        NotOwner,
        AuthFailed_Other
    }
}
