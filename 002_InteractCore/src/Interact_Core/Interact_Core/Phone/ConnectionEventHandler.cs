/*
 * Declares the handler signature for connection events that carry ConnectEventArgs.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public delegate void ConnectionEventHandler(Object sender, ConnectEventArgs e);
}
