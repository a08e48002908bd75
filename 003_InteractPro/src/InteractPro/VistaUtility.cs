using System;
using System.Security.Principal;
using Microsoft.Win32;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Utility
{
    /// <summary>
    /// User Account Control (Windows Vista and later): whether it is on, and whether this process runs elevated.
    /// </summary>
    public static class VistaUtility
    {
        private const string policiesKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";
        private const string enableLuaValue = "EnableLUA";

        /// <summary>True when UAC is on (the EnableLUA policy is set and not 0).</summary>
        public static bool UacEnabled
        {
            get
            {
                try
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(policiesKey))
                    {
                        object value = key?.GetValue(enableLuaValue);
                        return value != null && Convert.ToInt32(value) != 0;
                    }
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceError(e);
                    return false;
                }
            }
        }

        /// <summary>True when this process runs with administrator rights.</summary>
        public static bool ProcessIsElevated
        {
            get
            {
                try
                {
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                    {
                        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                    }
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceError(e);
                    return false;
                }
            }
        }
    }
}
