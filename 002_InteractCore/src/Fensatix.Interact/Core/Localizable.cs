
namespace Fensatix.Interact.Properties
{
    /// <summary>
    /// Values of the upgrade service's answers.
    /// </summary>
    public static class Localizable
    {
        /// <summary>The result the upgrade service reports on success (compared upper case)</summary>
        public const string UpgradeManager_UpgradeSuccess = "SUCCESS";
    }
}
