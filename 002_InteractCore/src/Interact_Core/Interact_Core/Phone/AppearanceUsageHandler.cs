/*
 * Declares the handler signature for appearance usage, passing the appearance as a string.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public delegate void AppearanceUsageHandler(Object sender, string appearance);
}
