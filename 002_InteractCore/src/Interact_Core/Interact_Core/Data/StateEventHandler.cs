/*
 * Declares the handler signature for state events that carry StateEventArgs.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void StateEventHandler(Object sender, StateEventArgs e);
}
