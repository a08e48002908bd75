/*
 * Declares the handler signature for message updates that carry a MessageUpdateEvent.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public delegate void MessageUpdateHandler(Object sender, MessageUpdateEvent ev);
}
