namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Reads a value the user set, kept by number in the configuration's shared preferences
    /// (3 is the address voicemail notifications go to).
    /// </summary>
    public static class ValueReader
    {
        internal static string UserConfigKey(int index)
        {
            return "UserConfigValue." + index;
        }

        public static string GetUserConfigValue(Configuration config, int index)
        {
            return global::Fensatix.Interact.Phone.SharedPrefs.Instance.GetString(UserConfigKey(index));
        }
    }

    /// <summary>
    /// Keeps a value the user set, by number, in the configuration's shared preferences.
    /// </summary>
    public static class ValueWriter
    {
        public static void SetUserConfigValue(Configuration config, int index, string value)
        {
            global::Fensatix.Interact.Phone.SharedPrefs.Instance.SetSetting(ValueReader.UserConfigKey(index), value ?? string.Empty);
        }
    }
}
