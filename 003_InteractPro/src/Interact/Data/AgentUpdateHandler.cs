/*
 * Signature for handlers that receive a sender and an AgentUpdateInfo.
 */
namespace Fensatix.Interact.Data
{
  public delegate void AgentUpdateHandler(object sender, AgentUpdateInfo agentUpdateInfo);
}
