/*
 * Handler that receives the new Presence value directly, with no sender.
 */
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
    public delegate void PresenceChangedEventHandler(Presence presence);
}
