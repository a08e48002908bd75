using System;
using Microsoft.Win32;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Look-and-feel options of the logon form.  Each value can be set in the registry
    /// (HKCU\Software\Fensatix\Interact\Options); otherwise its default applies.
    /// </summary>
    public static class InteractOptions
    {
        private const string OptionsRegistryPath = @"Software\Fensatix\Interact\Options";

        public static int ServerAuthenticationErrorBlinks => GetInt(nameof(ServerAuthenticationErrorBlinks), 1);
        public static int ShowTokenUI => GetInt(nameof(ShowTokenUI), 1);
        public static int BrandingVerticalPositionTweak => GetInt(nameof(BrandingVerticalPositionTweak), 0);
        public static int BrandingIsAutoCentered => GetInt(nameof(BrandingIsAutoCentered), 1);
        public static int TooltipDisplayTime => GetInt(nameof(TooltipDisplayTime), 20);
        public static int UILogonVersionStyle => GetInt(nameof(UILogonVersionStyle), 0);
        public static float UILogonVersionSizeModifier => GetFloat(nameof(UILogonVersionSizeModifier), 8.25f);
        public static int UILogonVersionOffset => GetInt(nameof(UILogonVersionOffset), 8);
        public static int UILogonPasswordStyle => GetInt(nameof(UILogonPasswordStyle), 0);
        public static float UILogonPasswordSizeModifier => GetFloat(nameof(UILogonPasswordSizeModifier), 9f);
        public static int UILogonFieldStyle => GetInt(nameof(UILogonFieldStyle), 0);
        public static float UILogonFieldSizeModifier => GetFloat(nameof(UILogonFieldSizeModifier), 9.75f);

        /// <summary>
        /// Color scheme number of the logon form's tooltips.
        /// </summary>
        public static int GetTooltipColor()
        {
            return GetInt("TooltipColor", 0);
        }

        internal static object GetValue(string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OptionsRegistryPath))
                {
                    return key?.GetValue(name);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int GetInt(string name, int defaultValue)
        {
            object value = GetValue(name);
            int result;
            return value != null && int.TryParse(value.ToString(), out result) ? result : defaultValue;
        }

        private static float GetFloat(string name, float defaultValue)
        {
            object value = GetValue(name);
            float result;
            return value != null && float.TryParse(value.ToString(), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
    }

    /// <summary>
    /// Information about the licensing portal the installation uses.
    /// </summary>
    public static class PortalInfo
    {
        /// <summary>
        /// Tag of a test (sandbox) portal, shown next to the version; empty for the production portal.
        /// Set by the registry value "SandBoxTag" of the options key.
        /// </summary>
        public static string SandBoxTag()
        {
            return InteractOptions.GetValue("SandBoxTag") as string ?? string.Empty;
        }
    }
}
