namespace OutlookAccess.UI
{
    /// <summary>
    /// Features of the contact forms that depend on the program's settings.
    /// </summary>
    internal static class Feature
    {
        /// <summary>Whether the user may make a number the contact's preferred (default) number</summary>
        public static bool PREFERRED_NUMBER => Fensatix.Interact.Settings.Default.AllowSetDefaultPhoneNumber;
    }
}
