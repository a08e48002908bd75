using System;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// New state of a user, given to <see cref="StateEventHandler"/>.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        public StateEventArgs(UserState state)
        {
            State = state;
        }

        public UserState State { get; private set; }

        public UserState NewState
        {
            get { return State; }
        }
    }
}
