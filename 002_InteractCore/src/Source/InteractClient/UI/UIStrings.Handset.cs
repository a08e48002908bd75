namespace Fensatix.Interact.UI {
    public partial class UIStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Backup subscriber.
        /// </summary>
        public static string Handset_BackupSubscriber {
            get {
                return new global::System.Resources.ResourceManager(typeof(UIStrings)).GetString("Handset_BackupSubscriber");
            }
        }
    }
}
