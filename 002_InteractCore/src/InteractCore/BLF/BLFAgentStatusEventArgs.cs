/*
 * Event delegate signatures for BLF notifications; four of the handlers take BLFStatusEventArgs,
 * and only the user handler takes BLFUserEventArgs.
 */
namespace Fensatix.Interact.Data
{
    #region Namespaces
    #endregion

    public delegate void BLFQueueStatusEventHandler(object sender, BLFStatusEventArgs e);

    public delegate void BLFLineEventHandler(object sender, BLFStatusEventArgs e);

    public delegate void BLFStatusEventHandler(object sender, BLFStatusEventArgs e);

    public delegate void BLFUserEventHandler(object sender, BLFUserEventArgs e);

    public delegate void BLFAgentStatusEventHandler(object sender, BLFStatusEventArgs e);
}
