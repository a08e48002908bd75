using Fensatix.Interact.Data;

namespace Fensatix.Interact.Validation
{
    /// <summary>
    /// Builds the status a message form shows (its title, text and icon come from the state and error code).
    /// </summary>
    public static class ILocalization
    {
        public static StatusState GetString(State state, ErrorCode code)
        {
            return new StatusState(state, code);
        }
    }
}
