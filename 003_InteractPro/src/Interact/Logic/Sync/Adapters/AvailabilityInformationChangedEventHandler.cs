/*
 * Handler for availability changes, carrying a forceUpdate flag.
 */
namespace Fensatix.Interact.Logic.Sync.Adapters
{
    public delegate void AvailabilityInformationChangedEventHandler(bool forceUpdate);
}
