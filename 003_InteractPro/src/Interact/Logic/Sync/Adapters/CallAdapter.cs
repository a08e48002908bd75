/*
 * Contract for a tracked call that exposes direction, state, an object-typed Id, answer flags and
 * events.
 */
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
    /// <summary>
    /// Both handlers pass the call itself, so subscribers need no separate sender argument.
    /// </summary>
    public delegate void CallStateChangedEventHandler(CallAdapter call, CallState.State state);
    public delegate void CallEndedEventHandler(CallAdapter call);

    public interface CallAdapter
    {
        event CallStateChangedEventHandler CallStateChanged;
        event CallEndedEventHandler CallEnded;

        bool IsOutbound { get; }
        CallState.State State { get; }
        bool IsInbound { get; }
        object Id { get; }
        bool CallAnswered { get; }
        bool AnsweredCallActive { get; }
    }
}
