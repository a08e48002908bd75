
namespace Fensatix.Interact
{
    /// <summary>
    /// Names and versions the client's data and synchronization share.
    /// </summary>
    public static class Constants
    {
        /// <summary>The Interact Softphone version this client ships with; older installs are outdated</summary>
        public const string CURRENT_VERSION_INTERACT_SOFTPHONE = "5.1.24.0";

        /// <summary>The activity text shown in Lync for a status set by Interact</summary>
        public const string InteractName = "Interact";
    }
}
