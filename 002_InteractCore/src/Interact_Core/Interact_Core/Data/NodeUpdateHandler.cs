/*
 * Declares the handler signature for node updates, passing the node as a string.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void NodeUpdateHandler(Object sender, String node);
}
