/*
 * Declares the handler signature for do-not-disturb events that carry DNDEventArgs.
 */
using System;

namespace Fensatix.Interact.Data
{
    public delegate void DndEventHandler(Object sender, DNDEventArgs e);
}
