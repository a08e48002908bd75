/*
 * Declares the handler signature for mute changes, passing the new on or off flag.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public delegate void MuteUpdateHandler(Object sender, bool muteOn);
}
