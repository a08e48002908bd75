namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Names of the CATS tools as they are stored in the tool preferences of the configuration file.
    /// </summary>
    public static class cCats
    {
        /// <summary>
        /// The extended (main window) tool; it is shown tabbed or floating, never hidden.
        /// </summary>
        public const string c_sExtendedName = "Extended";
    }
}
