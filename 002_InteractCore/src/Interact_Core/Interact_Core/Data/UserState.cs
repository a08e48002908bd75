
/*
 * User call states from Unknown (-1) and Idle (0) through Unregistered (6), plus many alias names.
 */
namespace Fensatix.Interact.Data
{
    public enum UserState
    {
        Unknown = -1,
        Idle = 0,
        Ringing,
        Active,
        Queued,
        Parked,
        Conference,
        Unregistered,
        IdleUser = Idle, RingingUser = Ringing, InUseUser = Active, QueuedUser = Queued, ParkedUser = Parked, Talking = Active,
        /// <summary>
        /// Paged is pinned to Unregistered + 1 (7), and CallTransfer (8) and CallForward (9) follow
        /// it; the other names here are aliases.
        /// </summary>
        Paged = Unregistered + 1, CallTransfer, CallForward,
        Offline = Unregistered, Online = Idle, Available = Idle, Conferencing = Conference, OnTheCall = Active, OnCall = Active, Busy = Active, Buddy = Ringing
    }
}
