/*
 * Defines an event-argument type that adds no data to EventArgs.
 */
using System;


namespace Fensatix.Interact.Validation
{
    public class AppEventArgs : EventArgs
    {
        /// <summary>
        /// Takes no arguments and sets no state.
        /// </summary>
        public AppEventArgs()
        {
        }
    }
}
