/*
 * Declares the handler signature for user events that carry UserEventArgs.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void UserEventHandler(Object sender, UserEventArgs e);
}
