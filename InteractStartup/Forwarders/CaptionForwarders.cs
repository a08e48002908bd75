using Fensatix.Interact.UI;

namespace Singletons
{
    // Captions the Pro menus and option tabs read through static forwarders: each returns the UIStrings text it stands for.

    /// <summary>UIStrings.Context_Callback, the caption of the call item</summary>
    internal static class StaticHolder1302
    {
        public static string GetText()
        {
            return UIStrings.Context_Callback;
        }
    }

    /// <summary>UIStrings.Context_Answer, the caption of the answer item</summary>
    internal static class SingletonHolder0783
    {
        public static string GetText()
        {
            return UIStrings.Context_Answer;
        }
    }

    /// <summary>UIStrings.CallEntry_Transfer, the caption of the transfer item</summary>
    internal static class Kiosk
    {
        public static string GetText()
        {
            return UIStrings.CallEntry_Transfer;
        }
    }

    /// <summary>UIStrings.Context_End, the caption of the drop item</summary>
    internal static class SingletonHolder1102
    {
        public static string GetText()
        {
            return UIStrings.Context_End;
        }
    }

    /// <summary>UIStrings.CallEntry_Hold, the caption of the hold item</summary>
    internal static class InstanceHolder088
    {
        public static string GetText()
        {
            return UIStrings.CallEntry_Hold;
        }
    }

    /// <summary>UIStrings.Context_CreateContact, the caption of the create contact item</summary>
    internal static class DialText
    {
        public static string GetText()
        {
            return UIStrings.Context_CreateContact;
        }
    }

    /// <summary>UIStrings.Context_DeleteHistoryEntry, the caption of the delete entry item</summary>
    internal static class InstanceHolder0014
    {
        public static string GetText()
        {
            return UIStrings.Context_DeleteHistoryEntry;
        }
    }

    /// <summary>UIStrings.Context_DeleteHistoryAll, the caption of the delete all item</summary>
    internal static class Raft
    {
        public static string GetText()
        {
            return UIStrings.Context_DeleteHistoryAll;
        }
    }

    /// <summary>UIStrings.Context_Details, the caption of the details item</summary>
    internal static class InstanceHolder0227
    {
        public static string GetText()
        {
            return UIStrings.Context_Details;
        }
    }

    /// <summary>UIStrings.Framework_VolumeAndAudioDevices, the caption of the audio mode menu</summary>
    internal static class SingletonHolder1205
    {
        public static string GetText()
        {
            return UIStrings.Framework_VolumeAndAudioDevices;
        }
    }

    /// <summary>UIStrings.Context_Mute, the caption of the mute item</summary>
    internal static class InstanceHolder0187
    {
        public static string GetText()
        {
            return UIStrings.Context_Mute;
        }
    }

    /// <summary>UIStrings.Volume_Speaker, the caption of the speaker item</summary>
    internal static class Sentinel071
    {
        public static string GetText()
        {
            return UIStrings.Volume_Speaker;
        }
    }

    /// <summary>UIStrings.Config_Notifications, the caption of the notifications tab</summary>
    internal static class SingletonHolder1195
    {
        public static string Get()
        {
            return UIStrings.Config_Notifications;
        }
    }

    /// <summary>UIStrings.Config_Contacts, the caption of the contacts tab</summary>
    internal static class HibiscusMarker
    {
        public static string Get()
        {
            return UIStrings.Config_Contacts;
        }
    }

    /// <summary>UIStrings.Config_DisplayTab, the caption of the display tab</summary>
    internal static class InstanceHolder1234
    {
        public static string Get()
        {
            return UIStrings.Config_DisplayTab;
        }
    }

    /// <summary>UIStrings.Config_ThirdParty, the caption of the third-party tab</summary>
    internal static class StaticHolder0652
    {
        public static string Get()
        {
            return UIStrings.Config_ThirdParty;
        }
    }

    /// <summary>UIStrings.Config_SyncFeatureName, the caption of the sync tab</summary>
    internal static class Island
    {
        public static string Get()
        {
            return UIStrings.Config_SyncFeatureName;
        }
    }

    /// <summary>UIStrings.Config_KeyboardAndMouse, the caption of the keyboard and mouse tab</summary>
    internal static class Sentinel0642
    {
        public static string Get()
        {
            return UIStrings.Config_KeyboardAndMouse;
        }
    }

    /// <summary>UIStrings.Config_Recording, the caption of the recording tab</summary>
    internal static class SelfHolder041
    {
        public static string Get()
        {
            return UIStrings.Config_Recording;
        }
    }

    /// <summary>UIStrings.Config_SupportTab, the caption of the support tab</summary>
    internal static class SupportTabDescriptor
    {
        public static string Get()
        {
            return UIStrings.Config_SupportTab;
        }
    }

    // Captions of the Pro contact settings

    /// <summary>UIStrings.Config_ContactsFromDevice, the caption of the source label</summary>
    internal static class SingletonHolder0924
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsFromDevice;
        }
    }

    /// <summary>UIStrings.Config_ContactsImportExportTitle, the caption of the import and export title</summary>
    internal static class Sentinel0432
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsImportExportTitle;
        }
    }

    /// <summary>UIStrings.Config_ContactsAccountsOnOtherDevicesTitle, the caption of the accounts title</summary>
    internal static class SourceTitleText
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsAccountsOnOtherDevicesTitle;
        }
    }

    /// <summary>UIStrings.Config_ContactsCustomAccount, the caption of the add account button</summary>
    internal static class InstanceHolder0752
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsCustomAccount;
        }
    }

    /// <summary>UIStrings.Config_ContactsImportButton, the caption of the import button</summary>
    internal static class InstanceHolder134
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsImportButton;
        }
    }

    /// <summary>UIStrings.Config_ContactsExportCsvButton, the caption of the export button</summary>
    internal static class SingletonHolder1016
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsExportCsvButton;
        }
    }

    /// <summary>UIStrings.ContactEdit_Remove, the caption of the remove button</summary>
    internal static class SelfHolder043
    {
        public static string Invoke()
        {
            return UIStrings.ContactEdit_Remove;
        }
    }

    /// <summary>UIStrings.Config_ContactRefresh, the caption of the refresh label</summary>
    internal static class RefreshCaptionText
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactRefresh;
        }
    }

    /// <summary>UIStrings.Config_ContactsEditAccountSettingsButton, the caption of the edit button</summary>
    internal static class InstanceHolder0825
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsEditAccountSettingsButton;
        }
    }

    /// <summary>UIStrings.Context_Delete, the caption of the delete button</summary>
    internal static class DeleteCaptionText
    {
        public static string Invoke()
        {
            return UIStrings.Context_Delete;
        }
    }

    /// <summary>UIStrings.Config_ContactsNoUndecidedFound, the caption of the empty list label</summary>
    internal static class StaticHolder0392
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsNoUndecidedFound;
        }
    }

    /// <summary>UIStrings.Config_ContactDisplaySettings, the caption of the display settings label</summary>
    internal static class SingletonHolder0874
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactDisplaySettings;
        }
    }

    /// <summary>UIStrings.Contacts_ServerActivity, the message shown while server contacts load</summary>
    internal static class InstanceHolder1378
    {
        public static string c6f729e9985d9d9ea1be576161f28a9db()
        {
            return UIStrings.Contacts_ServerActivity;
        }
    }

    // Captions of the Sync install panel and of the contact settings header

    /// <summary>UIStrings.Sync_InstallSyncTitle, the caption of the title of the Sync install panel</summary>
    internal static class LarkMarker
    {
        public static string Invoke()
        {
            return UIStrings.Sync_InstallSyncTitle;
        }
    }

    /// <summary>UIStrings.Config_SyncFeatureName, the heading of the Sync install panel (above its Sync, status and setup rows)</summary>
    internal static class Sentinel143
    {
        public static string Invoke()
        {
            return UIStrings.Config_SyncFeatureName;
        }
    }

    /// <summary>UIStrings.About_NotInstalled, the caption of the needs-install title</summary>
    internal static class Sentinel0272
    {
        public static string Invoke()
        {
            return UIStrings.About_NotInstalled;
        }
    }

    /// <summary>UIStrings.Sync_InstallSync1, the caption of the additional information label</summary>
    internal static class SingletonHolder1362
    {
        public static string Invoke()
        {
            return UIStrings.Sync_InstallSync1;
        }
    }

    /// <summary>UIStrings.Sync_InstallSync2, the caption of the details label</summary>
    internal static class InstanceHolder1185
    {
        public static string Invoke()
        {
            return UIStrings.Sync_InstallSync2;
        }
    }

    /// <summary>UIStrings.Sync_InstallNow, the caption of the Sync install panel's button (named copyToClipboardbutton)</summary>
    internal static class SingletonHolder114
    {
        public static string Invoke()
        {
            return UIStrings.Sync_InstallNow;
        }
    }

    /// <summary>UIStrings.Config_ContactsAccountsOnThisDeviceTitle, the caption of the first contact settings label</summary>
    internal static class SingletonHolder021
    {
        public static string Invoke()
        {
            return UIStrings.Config_ContactsAccountsOnThisDeviceTitle;
        }
    }
}
