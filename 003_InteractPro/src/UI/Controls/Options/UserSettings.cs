
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The contact list choices of the user, kept in the program's settings.
    /// </summary>
    public class UserSettings
    {
        private UserSettings()
        {
        }

        public static readonly UserSettings Instance = new UserSettings();

        /// <summary>Keeps which contacts the contact list shows</summary>
        public void SaveDisplayVisibility(string visibility)
        {
            Settings.Default.DisplayVisibility = visibility ?? string.Empty;
        }

        /// <summary>The saved choice; empty when none was saved</summary>
        public string LoadDisplayVisibility()
        {
            return Settings.Default.DisplayVisibility;
        }
    }
}
