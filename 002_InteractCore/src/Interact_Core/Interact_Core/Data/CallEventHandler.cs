/*
 * Declares the handler signature for call events that carry CallEventArgs.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void CallEventHandler(Object sender, CallEventArgs e);
}
