using System;
using Microsoft.Win32;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Diagnostic settings of the server requests, read from HKCU\Software\Fensatix\Interact.
    /// </summary>
    internal sealed class Config
    {
        private const string RegistryPath = @"Software\Fensatix\Interact";

        public static readonly Config Instance = new Config();

        private Config()
        {
        }

        /// <summary>Bits of the server traffic to trace; 0 traces none, any bit logs request contents</summary>
        public int ServiceTraceMask
        {
            get
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
                    {
                        object value = key?.GetValue(nameof(ServiceTraceMask));
                        int mask;
                        return value != null && int.TryParse(value.ToString(), out mask) ? mask : 0;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }
    }
}
