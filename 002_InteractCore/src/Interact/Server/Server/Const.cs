namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Texts and extension ranges the user manager uses for handsets.
    /// </summary>
    internal static class Const
    {
        /// <summary>Logged when two handsets report the same BLF id ({0})</summary>
        public const string SKS_Duplicate_BLF_Found = "Duplicate BLF handset found: {0}";

        /// <summary>Extensions from here up belong to hot-desk handsets that no user is placed on</summary>
        public const int SKS_HOTDESK_NOT_PLACED = 0xF000;

        /// <summary>The first extension of the system contacts; a hot-desk handset below it has no extension left</summary>
        public const int SKS_MIN_SYSTEM_CONTACT = 0xFF00;
    }
}
