/*
 * Declares the handler signature for handset events that carry HandsetEventArgs.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void HandsetEventHandler(Object sender, HandsetEventArgs e);
}
