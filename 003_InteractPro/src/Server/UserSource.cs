using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// A source of the phone system users known to the client (the contacts manager
    /// enumerates the users of its user contacts).
    /// </summary>
    public interface UserSource : IEnumerable<User>
    {
        /// <summary>
        /// The users currently known.
        /// </summary>
        List<User> Users();

        /// <summary>
        /// Raised when the set of users changes.
        /// </summary>
        event EventHandler UsersChanged;
    }
}
