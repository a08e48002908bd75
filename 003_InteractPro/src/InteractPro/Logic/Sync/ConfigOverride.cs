using System;
using Microsoft.Win32;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Where a configuration item may come from.
    /// </summary>
    public enum ConfigurationType
    {
        /// <summary>Only the value an administrator set (the policy key); no user value, no default</summary>
        OverrideOnly
    }
}

namespace Fensatix.Interact.Logic.Config
{
    /// <summary>
    /// Configuration items an administrator sets for every user of the PC
    /// (HKLM\Software\Policies\Fensatix\Interact\&lt;section&gt;, value &lt;name&gt;).
    /// </summary>
    public static class Override
    {
        private const string PolicyRegistryPath = @"Software\Policies\Fensatix\Interact";

        public static OverrideItem GetItem(string section, string name, Data.ConfigurationType type)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PolicyRegistryPath + @"\" + section))
                {
                    object value = key?.GetValue(name);
                    return new OverrideItem(value == null ? null : Convert.ToString(value));
                }
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError(e);
                return new OverrideItem(null);
            }
        }
    }

    /// <summary>
    /// The value of an administrator's configuration item; null when it is not set.
    /// </summary>
    public class OverrideItem
    {
        public OverrideItem(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        /// <summary>True for "1" or "true"; false when not set</summary>
        public bool ToBool()
        {
            if (string.IsNullOrEmpty(Value))
            {
                return false;
            }
            bool result;
            if (bool.TryParse(Value, out result))
            {
                return result;
            }
            int number;
            return int.TryParse(Value, out number) && number != 0;
        }
    }
}

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// How Interact Sync is set up on this PC.
    /// </summary>
    public class SyncConfiguration
    {
        /// <summary>
        /// True when the administrator turned on single sign-on calling through Windows Live (Skype): the Skype for
        /// Business options then show only where the administrator enabled them.
        /// </summary>
        public static bool WindowsLiveCallingSsoEnabled()
        {
            return Config.Override.GetItem("Config", "EnableWindowsLiveCallingSso", Data.ConfigurationType.OverrideOnly).ToBool();
        }
    }
}
