/*
 * Returns the current UTC time with any ticks finer than a millisecond dropped, and formats
 * durations so that hours are shown only when the hour part is non-zero.
 */
using System.Security.Principal;

namespace Fensatix.Interact.Utility
{
    public static class SystemUtils
    {
        private const string SystemPath = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
        private const string RegKeyName = "EnableLUA";

        //Check if the current user is an Administrator
        public static bool IsAdmin()
        {
            var identity = WindowsIdentity.GetCurrent();
            if (identity == null)
                return false;
            var principal = new WindowsPrincipal(identity);

            return principal.IsInRole(WindowsBuiltInRole.Administrator) || principal.IsInRole(0x200); //Admin or Domain Admin
        }
    }
}
