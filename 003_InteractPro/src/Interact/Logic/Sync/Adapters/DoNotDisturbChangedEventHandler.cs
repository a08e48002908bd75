/*
 * Handler that receives the new do-not-disturb value as a bool.
 */
namespace Fensatix.Interact.Logic.Sync.Adapters
{
    public delegate void DoNotDisturbChangedEventHandler(bool doNotDisturb);
}
