namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Operations of the tray icon menu. The menu names its items by the first names; the main
    /// window carries them out under the names that follow (same value).
    /// </summary>
    public enum CATSOperation
    {
        Setup = 1,
        RestoreApplication = Setup,
        Show = 2,
        ShowLite = Show,
        Hide = 3,
        HideLite = Hide,
        Options = 4,
        OptionsForm = Options,
        Alerts = 5,
        ShowAlerts = Alerts,
        ChangePassword = 6,
        ChangePin = 7,
        Reset = 8,
        Preferences = Reset,
        Logout = 9,
        AdServerConfiguration = 10,
        UpgradeOptions = AdServerConfiguration,
        UpdateVersion = 11,
        CheckForUpdates = UpdateVersion,
        About = 12,
        HelpAbout = About,
        View = 13,
        RestoreDevice = View,
        Exit = 14,
        ExitApp = Exit,
        Open = 15,
        UnhideApp = Open,
        InstallSync = 16,
        InstallSoftphone = 17
    }
}
