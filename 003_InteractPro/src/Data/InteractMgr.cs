using System;
using Microsoft.Win32;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// The program's settings as the BLF status nodes read them.
    /// Each general setting comes from HKCU\Software\Fensatix\Interact\General; an unset one is null.
    /// </summary>
    public sealed class InteractMgr
    {
        private InteractMgr()
        {
        }

        public static InteractMgr Get { get; } = new InteractMgr();

        public SettingsGroups Settings { get; } = new SettingsGroups();

        public sealed class SettingsGroups
        {
            internal SettingsGroups()
            {
            }

            public GeneralSettings General { get; } = new GeneralSettings();
        }

        public sealed class GeneralSettings
        {
            private const string RegistryPath = @"Software\Fensatix\Interact\General";

            internal GeneralSettings()
            {
            }

            /// <summary>Whether agent subscriptions are dropped when the server connection is lost</summary>
            public bool? DeleteAgentsOnDisconnect => GetBool(nameof(DeleteAgentsOnDisconnect));

            private static bool? GetBool(string name)
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
                    {
                        object value = key?.GetValue(name);
                        if (value == null)
                            return null;
                        int number;
                        if (int.TryParse(value.ToString(), out number))
                            return number != 0;
                        bool flag;
                        return bool.TryParse(value.ToString(), out flag) ? flag : (bool?)null;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
