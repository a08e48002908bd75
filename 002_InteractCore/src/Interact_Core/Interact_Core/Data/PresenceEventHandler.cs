/*
 * Declares the handler signature for presence events that carry PresenceEventArgs.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void PresenceEventHandler(Object sender, PresenceEventArgs e);
}
