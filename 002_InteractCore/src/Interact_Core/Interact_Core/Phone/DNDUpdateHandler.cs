/*
 * Declares the handler signature for do-not-disturb changes, passing the new on or off flag.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public delegate void DNDUpdateHandler(Object sender, bool dndOn);
}
