using System.Configuration;

namespace Fensatix.Interact
{
    /// <summary>
    /// The user's settings of the program, kept by the .NET application settings (user scope) and saved on change.
    /// </summary>
    public static class Settings
    {
        private static readonly Store store = (Store)SettingsBase.Synchronized(new Store());

        /// <summary>The settings; Default, Instance, Application and Properties all name the same store</summary>
        public static Store Default => store;
        public static Store Instance => store;
        public static Store Application => store;
        public static Store Properties => store;

        /// <summary>Whether user states come from the BLF synchronization</summary>
        public static bool UseBLFSync
        {
            get { return store.UseBLFSync; }
            set { store.UseBLFSync = value; }
        }

        public sealed class Store : ApplicationSettingsBase
        {
            public Store()
            {
                PropertyChanged += (sender, e) => Save();
            }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool UseBLFSync { get { return (bool)this["UseBLFSync"]; } set { this["UseBLFSync"] = value; } }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool AllowSetDefaultPhoneNumber { get { return (bool)this["AllowSetDefaultPhoneNumber"]; } set { this["AllowSetDefaultPhoneNumber"] = value; } }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool SyncAppointmentsDefaultEnabled { get { return (bool)this["SyncAppointmentsDefaultEnabled"]; } set { this["SyncAppointmentsDefaultEnabled"] = value; } }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool SyncCallStatesDefaultEnabled { get { return (bool)this["SyncCallStatesDefaultEnabled"]; } set { this["SyncCallStatesDefaultEnabled"] = value; } }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool SyncDNDDefaultEnabled { get { return (bool)this["SyncDNDDefaultEnabled"]; } set { this["SyncDNDDefaultEnabled"] = value; } }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool SyncPresenceDefaultEnabled { get { return (bool)this["SyncPresenceDefaultEnabled"]; } set { this["SyncPresenceDefaultEnabled"] = value; } }

            [UserScopedSetting, DefaultSettingValue("False")]
            public bool OutlookContacts { get { return (bool)this["OutlookContacts"]; } set { this["OutlookContacts"] = value; } }

            [UserScopedSetting, DefaultSettingValue("False")]
            public bool PrivacyModeEnabled { get { return (bool)this["PrivacyModeEnabled"]; } set { this["PrivacyModeEnabled"] = value; } }

            [UserScopedSetting, DefaultSettingValue("0")]
            public int RingtoneFamilyIndex { get { return (int)this["RingtoneFamilyIndex"]; } set { this["RingtoneFamilyIndex"] = value; } }

            [UserScopedSetting, DefaultSettingValue("False")]
            public bool preferredNumberDefaultChecked { get { return (bool)this["preferredNumberDefaultChecked"]; } set { this["preferredNumberDefaultChecked"] = value; } }

            /// <summary>Whether the dial prompt offers "hold and dial" while a call is up</summary>
            [UserScopedSetting, DefaultSettingValue("True")]
            public bool UseHoldAndDial { get { return (bool)this["UseHoldAndDial"]; } set { this["UseHoldAndDial"] = value; } }

            [UserScopedSetting, DefaultSettingValue("True")]
            public bool HoldAndDial { get { return (bool)this["HoldAndDial"]; } set { this["HoldAndDial"] = value; } }

            /// <summary>Whether the dial prompt offers dialing in a new call setup</summary>
            [UserScopedSetting, DefaultSettingValue("True")]
            public bool UseCallSetup { get { return (bool)this["UseCallSetup"]; } set { this["UseCallSetup"] = value; } }

            [UserScopedSetting, DefaultSettingValue("False")]
            public bool NewCallSetup { get { return (bool)this["NewCallSetup"]; } set { this["NewCallSetup"] = value; } }

            /// <summary>Which contacts the contact list shows (a DisplayVisibility name)</summary>
            [UserScopedSetting, DefaultSettingValue("")]
            public string DisplayVisibility { get { return (string)this["DisplayVisibility"]; } set { this["DisplayVisibility"] = value; } }
        }
    }
}
