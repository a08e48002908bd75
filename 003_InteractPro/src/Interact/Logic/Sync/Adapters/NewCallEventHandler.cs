/*
 * Handler that receives a newly seen call as a CallAdapter.
 */
namespace Fensatix.Interact.Logic.Sync.Adapters
{
  public delegate void NewCallEventHandler(CallAdapter call);
}
