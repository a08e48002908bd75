/*
 * Handler for queue updates that receives a sender and a QueueManagementInfo.
 */
namespace Fensatix.Interact.Server
{
  public delegate void QueueUpdateHandler(object sender, QueueManagementInfo qInfo);
}
