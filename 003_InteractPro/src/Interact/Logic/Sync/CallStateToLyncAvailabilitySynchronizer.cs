/*
 * Pairs a three-value call activity state with a synchronizer contract that raises changes to that
 * state and maps each state to a user-selected availability.
 */
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Logic.Sync
{
    public enum CallActivityState
    {
        Active,
        OnHold,
        NoCalls
    }

    public delegate void CallActivityStateChangedEventHandler(object sender, CallActivityStateChangedEventArgs a);

    public interface CallStateToLyncAvailabilitySynchronizer
    {
        event CallActivityStateChangedEventHandler CallActivityStateChanged;

        UserSelectableLyncAvailability GetUserSelectedAvailabilityFor(CallActivityState state);

        void Start();
        void Stop();
    }
}
