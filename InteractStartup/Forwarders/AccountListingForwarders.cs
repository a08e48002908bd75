using System;
using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the account listing controls.

    /// <summary>control.GetAccountAvailabilityMessage(), a protected member of the account listing controls</summary>
    internal static class AvailabilityTextProvider
    {
        private static readonly System.Reflection.MethodInfo method = typeof(ForeignAccountListingControl).GetMethod(
            "GetAccountAvailabilityMessage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);

        public static string GetText(ForeignAccountListingControl control)
        {
            return (string)method.Invoke(control, null);
        }
    }
}
