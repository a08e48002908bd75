using System;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Event arguments for <see cref="User" /> presence change events.
    /// </summary>
    public class PresenceEventArgs : EventArgs
    {
        private User user;

        /// <summary>
        /// Creates a presence event for a user.
        /// </summary>
        /// <param name="user">User that changed presence.</param>
        public PresenceEventArgs(User user)
        {
            this.User = user;
        }

        /// <summary>
        /// User that changed presence.
        /// </summary>
        public User User
        {
            get
            {
                return user;
            }
            private set
            {
                user = value;
            }
        }
    }
}
