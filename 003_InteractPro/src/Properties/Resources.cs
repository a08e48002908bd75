using System.Drawing;
using System.Globalization;
using System.Resources;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Properties
{
    /// <summary>
    /// The main program's texts and pictures (texts in Resources.resx; pictures are blank placeholders, the keypad's and its call button's labelled with their key).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Resources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        protected Resources()
        {
        }

        public static string AccountSettingsFormText => GetString("AccountSettingsFormText");
        public static string ActiveCalls => GetString("ActiveCalls");
        public static string ActiveCallsCountFormat => GetString("ActiveCallsCountFormat");
        public static Icon ActiveCallsIcon => PlaceholderArt.GetIcon("ActiveCallsIcon", 16);
        public static string ActiveCallsServerCountFormat => GetString("ActiveCallsServerCountFormat");
        public static string ActiveCallsServerFormat => GetString("ActiveCallsServerFormat");
        public static string CallComparison_History => GetString("CallComparison_History");
        public static Icon CallLogIcon => PlaceholderArt.GetIcon("CallLogIcon", 16);
        public static string CallLogTitle => GetString("CallLogTitle");
        public static string CallPanel_SearchText => GetString("CallPanel_SearchText");
        public static string CheckingForNewContacts => GetString("CheckingForNewContacts");
        public static string CheckingForOutlookContacts => GetString("CheckingForOutlookContacts");
        public static string Conferencing => GetString("Conferencing");
        public static string ConfirmationCaption => GetString("ConfirmationCaption");
        public static Bitmap ContactContactGhosting16Icon => PlaceholderArt.GetImage("ContactContactGhosting16Icon", 16);
        public static Bitmap ContactContactGhosting32Icon => PlaceholderArt.GetImage("ContactContactGhosting32Icon", 32);
        public static Bitmap ContactFrownyGhosting16Icon => PlaceholderArt.GetImage("ContactFrownyGhosting16Icon", 16);
        public static Bitmap ContactFrownyGhosting32Icon => PlaceholderArt.GetImage("ContactFrownyGhosting32Icon", 32);
        public static Bitmap ContactJerkGhosting16Icon => PlaceholderArt.GetImage("ContactJerkGhosting16Icon", 16);
        public static Bitmap ContactJerkGhosting32Icon => PlaceholderArt.GetImage("ContactJerkGhosting32Icon", 32);
        public static Bitmap ContactSmileyGhosting16Icon => PlaceholderArt.GetImage("ContactSmileyGhosting16Icon", 16);
        public static Bitmap ContactSmileyGhosting32Icon => PlaceholderArt.GetImage("ContactSmileyGhosting32Icon", 32);
        public static Bitmap Contact_media => PlaceholderArt.GetImage("Contact_media", 64);
        public static string CustomActivityCollapsed => GetString("CustomActivityCollapsed");
        public static string CustomActivityVisible => GetString("CustomActivityVisible");
        public static Bitmap DefaultContactLarge => PlaceholderArt.GetImage("DefaultContactLarge", 32);
        public static Bitmap DefaultContactSmall => PlaceholderArt.GetImage("DefaultContactSmall", 16);
        public static Bitmap DefaultContactImage => PlaceholderArt.GetImage("DefaultContactImage", 48);
        public static string DeleteContactsFailed => GetString("DeleteContactsFailed");
        public static string DeleteContactsUnexpectRpcResult => GetString("DeleteContactsUnexpectRpcResult");
        public static string DIRECT_PHONE_LABEL => GetString("DIRECT_PHONE_LABEL");
        public static readonly PictureResource Dial_button = new PictureResource("Dial_button", 32, "Dial");
        public static readonly IconResource DialpadDisplayIcon = new IconResource("DialpadDisplayIcon", 16);
        public static readonly PictureResource Disabled_Dial_button = new PictureResource("Disabled_Dial_button", 32, "Dial");
        public static readonly PictureResource Disabled_Keypad_Hangup = new PictureResource("Disabled_Keypad_Hangup", 32, "End");
        public static readonly PictureResource Discard_PhoneCall = new PictureResource("Discard_PhoneCall", 32, "Call");
        public static string DisplayImagesBoxText => GetString("DisplayImagesBoxText");
        public static string DoNotDisturb => GetString("DoNotDisturb");
        public static Bitmap EditButton => PlaceholderArt.GetImage("EditButton", 16);
        public static string EmergencyCaption => GetString("EmergencyCaption");
        public static Bitmap ExclamationMark => PlaceholderArt.GetImage("ExclamationMark", 16);
        public static string ExcludeFromExportBoxText => GetString("ExcludeFromExportBoxText");
        public static string ExpandableSettingsSectionId_ClickToDial => GetString("ExpandableSettingsSectionId_ClickToDial");
        public static Bitmap FavoriteNotSelected => PlaceholderArt.GetImage("FavoriteNotSelected", 16);
        public static Bitmap FavoriteSelected => PlaceholderArt.GetImage("FavoriteSelected", 16);
        public static string ForceVoicemailVisibleJob => GetString("ForceVoicemailVisibleJob");
        public static string ForgetAccountLinkText => GetString("ForgetAccountLinkText");
        public static string General_Contacts => GetString("General_Contacts");
        public static readonly PictureResource Highlighted_Keypad_0 = new PictureResource("Highlighted_Keypad_0", 32, "0\n+");
        public static readonly PictureResource Highlighted_Keypad_1 = new PictureResource("Highlighted_Keypad_1", 32, "1");
        public static readonly PictureResource Highlighted_Keypad_2 = new PictureResource("Highlighted_Keypad_2", 32, "2\nABC");
        public static readonly PictureResource Highlighted_Keypad_3 = new PictureResource("Highlighted_Keypad_3", 32, "3\nDEF");
        public static readonly PictureResource Highlighted_Keypad_4 = new PictureResource("Highlighted_Keypad_4", 32, "4\nGHI");
        public static readonly PictureResource Highlighted_Keypad_5 = new PictureResource("Highlighted_Keypad_5", 32, "5\nJKL");
        public static readonly PictureResource Highlighted_Keypad_6 = new PictureResource("Highlighted_Keypad_6", 32, "6\nMNO");
        public static readonly PictureResource Highlighted_Keypad_7 = new PictureResource("Highlighted_Keypad_7", 32, "7\nPQRS");
        public static readonly PictureResource Highlighted_Keypad_8 = new PictureResource("Highlighted_Keypad_8", 32, "8\nTUV");
        public static readonly PictureResource Highlighted_Keypad_9 = new PictureResource("Highlighted_Keypad_9", 32, "9\nWXYZ");
        public static readonly PictureResource Highlighted_Keypad_Call = new PictureResource("Highlighted_Keypad_Call", 32, "Call");
        public static readonly PictureResource Highlighted_Keypad_Hangup = new PictureResource("Highlighted_Keypad_Hangup", 32, "End");
        public static readonly PictureResource Highlighted_Keypad_PoundSign = new PictureResource("Highlighted_Keypad_PoundSign", 32, "#");
        public static readonly PictureResource Highlighted_Keypad_Star = new PictureResource("Highlighted_Keypad_Star", 32, "*");
        public static string IfLonger => GetString("IfLonger");
        public static string IfNoLonger => GetString("IfNoLonger");
        public static string InClass => GetString("InClass");
        public static string IncludeInCrossCheckBoxText => GetString("IncludeInCrossCheckBoxText");
        public static string InvalidSenderType => GetString("InvalidSenderType");
        public static readonly PictureResource Keypad_0 = new PictureResource("Keypad_0", 32, "0\n+");
        public static readonly PictureResource Keypad_1 = new PictureResource("Keypad_1", 32, "1");
        public static readonly PictureResource Keypad_2 = new PictureResource("Keypad_2", 32, "2\nABC");
        public static readonly PictureResource Keypad_3 = new PictureResource("Keypad_3", 32, "3\nDEF");
        public static readonly PictureResource Keypad_4 = new PictureResource("Keypad_4", 32, "4\nGHI");
        public static readonly PictureResource Keypad_5 = new PictureResource("Keypad_5", 32, "5\nJKL");
        public static readonly PictureResource Keypad_6 = new PictureResource("Keypad_6", 32, "6\nMNO");
        public static readonly PictureResource Keypad_7 = new PictureResource("Keypad_7", 32, "7\nPQRS");
        public static readonly PictureResource Keypad_8 = new PictureResource("Keypad_8", 32, "8\nTUV");
        public static readonly PictureResource Keypad_9 = new PictureResource("Keypad_9", 32, "9\nWXYZ");
        public static readonly PictureResource Keypad_Call = new PictureResource("Keypad_Call", 32, "Call");
        public static readonly PictureResource Keypad_Hangup = new PictureResource("Keypad_Hangup", 32, "End");
        public static readonly PictureResource Keypad_PoundSign = new PictureResource("Keypad_PoundSign", 32, "#");
        public static readonly PictureResource Keypad_Star = new PictureResource("Keypad_Star", 32, "*");
        public static string LDAPDirSection_Name => GetString("LDAPDirSection_Name");
        public static string LokiActive => GetString("LokiActive");
        public static string Lync_Cell => GetString("Lync_Cell");
        public static string Lync_Custom => GetString("Lync_Custom");
        public static string Lync_Home => GetString("Lync_Home");
        public static string Lync_Work => GetString("Lync_Work");
        public static string Message => GetString("Message");
        public static string Messages => GetString("Messages");
        public static string MessagesBarText => GetString("MessagesBarText");
        public static string NewVoicemailCaption => GetString("NewVoicemailCaption");
        public static string NoAvailabilityUpdates => GetString("NoAvailabilityUpdates");
        public static Icon NormalIcon => PlaceholderArt.GetIcon("NormalIcon", 16);
        public static string Notes_Flyout_Title => GetString("Notes_Flyout_Title");
        public static string NotificationEmail => GetString("NotificationEmail");
        public static string NUMBER_TESTING_TPTY => GetString("NUMBER_TESTING_TPTY");
        public static string Offline => GetString("Offline");
        public static string Outlook => GetString("Outlook");
        public static Icon OutsideLines => PlaceholderArt.GetIcon("OutsideLines", 16);
        public static readonly PictureResource Pressed_Dial_button = new PictureResource("Pressed_Dial_button", 32, "Dial");
        public static string ProInteractSettings_IpBxGmailAccountListControl_RefreshButtonClicked_CouldNotGetSelectedAccount => GetString("ProInteractSettings_IpBxGmailAccountListControl_RefreshButtonClicked_CouldNotGetSelectedAccount");
        public static string Quit => GetString("Quit");
        public static string RecentUpdates => GetString("RecentUpdates");
        public static string SelectPresenceChange => GetString("SelectPresenceChange");
        public static string SetupNotificationEmail => GetString("SetupNotificationEmail");
        public static string SharesLabelText => GetString("SharesLabelText");
        public static string SoftPhone => GetString("SoftPhone");
        public static string SoftPhoneRinging => GetString("SoftPhoneRinging");
        public static string SourceUsageText => GetString("SourceUsageText");
        public static Bitmap SpeedDialGhostLarge => PlaceholderArt.GetImage("SpeedDialGhostLarge", 32);
        public static Bitmap SpeedDialGhostSmall => PlaceholderArt.GetImage("SpeedDialGhostSmall", 16);
        public static Bitmap SpeedDialLargeGhost => PlaceholderArt.GetImage("SpeedDialLargeGhost", 32);
        public static Bitmap SpeedDialSmallGhost => PlaceholderArt.GetImage("SpeedDialSmallGhost", 16);
        public static string SubmitToGlobalCheckBoxText => GetString("SubmitToGlobalCheckBoxText");
        public static string SyncCallsSync => GetString("SyncCallsSync");
        public static string SyncOptionsDescription => GetString("SyncOptionsDescription");
        public static string SyncOptions_CloseOnCompletion => GetString("SyncOptions_CloseOnCompletion");
        public static string SyncOptions_DefaultClickToDial => GetString("SyncOptions_DefaultClickToDial");
        public static string SyncOptions_MakeLyncCall => GetString("SyncOptions_MakeLyncCall");
        public static string TPTY_PLEASE_ENTER_VALIDDATA => GetString("TPTY_PLEASE_ENTER_VALIDDATA");
        public static string TPTY_SAVE_COMMAND => GetString("TPTY_SAVE_COMMAND");
        public static string TPTY_SETTINGS_APPLICATION_LABEL => GetString("TPTY_SETTINGS_APPLICATION_LABEL");
        public static string TPTY_SETTINGS_CAPTION => GetString("TPTY_SETTINGS_CAPTION");
        public static string TPTY_SETTINGS_COMMAND => GetString("TPTY_SETTINGS_COMMAND");
        public static string TPTY_SETTINGS_COMMAND_LABEL => GetString("TPTY_SETTINGS_COMMAND_LABEL");
        public static Bitmap ThirdPartyProgs_Copy => PlaceholderArt.GetImage("ThirdPartyProgs_Copy", 16);
        public static Bitmap ThirdPartyProgs_MoveDown => PlaceholderArt.GetImage("ThirdPartyProgs_MoveDown", 16);
        public static Bitmap ThirdPartyProgs_MoveFirst => PlaceholderArt.GetImage("ThirdPartyProgs_MoveFirst", 16);
        public static Bitmap ThirdPartyProgs_MoveLast => PlaceholderArt.GetImage("ThirdPartyProgs_MoveLast", 16);
        public static Bitmap ThirdPartyProgs_MoveUp => PlaceholderArt.GetImage("ThirdPartyProgs_MoveUp", 16);
        public static string ThirdpartyDescriptionTitle => GetString("ThirdpartyDescriptionTitle");
        public static string ThirdpartyProblemSolvingTitle => GetString("ThirdpartyProblemSolvingTitle");
        public static string TotalMessages => GetString("TotalMessages");
        public static string TraceAudioPlayVoicemailStarting => GetString("TraceAudioPlayVoicemailStarting");
        public static Bitmap Trash22Trad => PlaceholderArt.GetImage("Trash22Trad", 22);
        public static string UiSyncAppointmentsSectionTitle => GetString("UiSyncAppointmentsSectionTitle");
        public static string UiSyncCallsSectionTitle => GetString("UiSyncCallsSectionTitle");
        public static string UiSyncDndSectionTitle => GetString("UiSyncDndSectionTitle");
        public static string UiSyncOptionsCheckAll => GetString("UiSyncOptionsCheckAll");
        public static string UiSyncOptionsUncheckAll => GetString("UiSyncOptionsUncheckAll");
        public static string UiSyncOverridesSectionTitle => GetString("UiSyncOverridesSectionTitle");
        public static string UiSyncPresenceSectionTitle => GetString("UiSyncPresenceSectionTitle");
        public static string UnavailableBang => GetString("UnavailableBang");
        public static string UnreadMessages => GetString("UnreadMessages");
        public static string UpdateContactFailedOn => GetString("UpdateContactFailedOn");
        public static string UpdateContactsFailed => GetString("UpdateContactsFailed");
        public static string UpdateContactsUnexpectRpcResult => GetString("UpdateContactsUnexpectRpcResult");
        public static Bitmap UserStateOnThePhone => PlaceholderArt.GetImage("UserStateOnThePhone", 16);
        public static Bitmap UserStatePaged => PlaceholderArt.GetImage("UserStatePaged", 16);
        public static Bitmap _CHECKED => PlaceholderArt.GetImage("_CHECKED", 16);
        public static Bitmap _UNCHECKED => PlaceholderArt.GetImage("_UNCHECKED", 16);
        public static Bitmap clear_btn => PlaceholderArt.GetImage("clear_btn", 16);
        public static Bitmap clear_btn_hover => PlaceholderArt.GetImage("clear_btn_hover", 16);
        public static Bitmap hiddenSmall => PlaceholderArt.GetImage("hiddenSmall", 16);
        public static Icon message_bar_0 => PlaceholderArt.GetIcon("message_bar_0", 16);
        public static Icon message_bar_1 => PlaceholderArt.GetIcon("message_bar_1", 16);
        public static Icon message_bar_2 => PlaceholderArt.GetIcon("message_bar_2", 16);
        public static Icon message_bar_3 => PlaceholderArt.GetIcon("message_bar_3", 16);
        public static Icon message_bar_4 => PlaceholderArt.GetIcon("message_bar_4", 16);
        public static Icon message_bar_5 => PlaceholderArt.GetIcon("message_bar_5", 16);
        public static Icon message_bar_6 => PlaceholderArt.GetIcon("message_bar_6", 16);
        public static Icon message_bar_7 => PlaceholderArt.GetIcon("message_bar_7", 16);
        public static Icon message_bar_overflow => PlaceholderArt.GetIcon("message_bar_overflow", 16);
        public static Icon normal_0 => PlaceholderArt.GetIcon("normal_0", 16);
        public static Icon normal_blue_1 => PlaceholderArt.GetIcon("normal_blue_1", 16);
        public static Icon normal_blue_2 => PlaceholderArt.GetIcon("normal_blue_2", 16);
        public static Icon normal_blue_3 => PlaceholderArt.GetIcon("normal_blue_3", 16);
        public static Icon normal_blue_4 => PlaceholderArt.GetIcon("normal_blue_4", 16);
        public static Icon normal_blue_5 => PlaceholderArt.GetIcon("normal_blue_5", 16);
        public static Icon normal_blue_6 => PlaceholderArt.GetIcon("normal_blue_6", 16);
        public static Icon normal_blue_7 => PlaceholderArt.GetIcon("normal_blue_7", 16);
        public static Icon normal_overflow => PlaceholderArt.GetIcon("normal_overflow", 16);
        public static Icon red_light => PlaceholderArt.GetIcon("red_light", 16);
        public static Bitmap search => PlaceholderArt.GetImage("search", 16);
        public static string tSetInstallSyncDoNotUnregisterOutlookWarn => GetString("tSetInstallSyncDoNotUnregisterOutlookWarn");
        public static string tSetInstallSyncDoNotUnregisterWarn => GetString("tSetInstallSyncDoNotUnregisterWarn");
        public static string tSetInstallSyncTitle => GetString("tSetInstallSyncTitle");
        public static string tTaskButtonOnApply => GetString("tTaskButtonOnApply");
        public static Bitmap unknown_222x256 => PlaceholderArt.GetImage("unknown_222x256", 222, 256);
        public static string vBtnInstallCancel => GetString("vBtnInstallCancel");
        public static string vBtnInstallInstall => GetString("vBtnInstallInstall");
        public static string vBtnInstallSyncDisplays => GetString("vBtnInstallSyncDisplays");
        public static string vBtnInstallSyncHide => GetString("vBtnInstallSyncHide");
        public static string vBtnInstallSyncProductivity => GetString("vBtnInstallSyncProductivity");
        public static string vBtnInstallSyncUnregister => GetString("vBtnInstallSyncUnregister");

        public static class Cursors
        {
            /// <summary>The .cur file of the cursor shown while a call is dragged</summary>
            public static byte[] GetDragImage()
            {
                return PlaceholderArt.GetCursorFile(32);
            }

            /// <summary>The .cur file of the cursor shown while a call panel is dragged</summary>
            public static byte[] GetDragPanel()
            {
                return PlaceholderArt.GetCursorFile(32);
            }
        }

        public static class Icons
        {
            public static Icon CurrentCalls => PlaceholderArt.GetIcon("Icons.CurrentCalls", 16);
        }

        public static class Labels
        {
            public static class CurrentCallsBar
            {
                public static string BarName => GetString("Labels.CurrentCallsBar.BarName");
                public static string BarNameAppend => GetString("Labels.CurrentCallsBar.BarNameAppend");
            }
        }

        public static class Resource
        {
            public static string ThPtyExampleAggregator_LoadingPlugins => GetString("Resource.ThPtyExampleAggregator_LoadingPlugins");
        }

        public static class StringsAnalytics
        {
            public static string OutsideLines_Text => GetString("StringsAnalytics.OutsideLines_Text");
        }

        public static class UserDisplay
        {
            public static string col_caller => GetString("UserDisplay.col_caller");
            public static string col_destination => GetString("UserDisplay.col_destination");
            public static string col_duration => GetString("UserDisplay.col_duration");
            public static string col_time => GetString("UserDisplay.col_time");
        }

        public static class Strings
        {
            public static string Answer => GetString("Strings.Answer");
            public static string Barge => GetString("Strings.Barge");
            public static string BargeItem => GetString("Strings.BargeItem");
            public static string BlindTransfer => GetString("Strings.BlindTransfer");
            public static string BlindTransferItem => GetString("Strings.BlindTransferItem");
            public static string ChangeCallerID => GetString("Strings.ChangeCallerID");
            public static string ChangeCallerIDItem => GetString("Strings.ChangeCallerIDItem");
            public static string Coach => GetString("Strings.Coach");
            public static string CoachItem => GetString("Strings.CoachItem");
            public static string Conference => GetString("Strings.Conference");
            public static string Conferencing_ParkedBy => GetString("Strings.Conferencing_ParkedBy");
            public static string Conferencing_ParkedOn => GetString("Strings.Conferencing_ParkedOn");
            public static string Conferencing_RetrieveParkedCall => GetString("Strings.Conferencing_RetrieveParkedCall");
            public static string DndCmdText => GetString("Strings.DndCmdText");
            public static string DoNotDisturbItem => GetString("Strings.DoNotDisturbItem");
            public static string Drop => GetString("Strings.Drop");
            public static string Focus => GetString("Strings.Focus");
            public static string Hold => GetString("Strings.Hold");
            public static string More => GetString("Strings.More");
            public static string Park => GetString("Strings.Park");
            public static string PickUp => GetString("Strings.PickUp");
            public static string PrivacyItem => GetString("Strings.PrivacyItem");
            public static string PrivateHoldItem => GetString("Strings.PrivateHoldItem");
            public static string PublicHoldItem => GetString("Strings.PublicHoldItem");
            public static string Record => GetString("Strings.Record");
            public static string Redial => GetString("Strings.Redial");
            public static string Resume => GetString("Strings.Resume");
            public static string Switch => GetString("Strings.Switch");
            public static string Transfer => GetString("Strings.Transfer");
            public static string WarmTransfer => GetString("Strings.WarmTransfer");
            public static string m_Dispname => GetString("Strings.m_Dispname");
            public static string m_Firstname => GetString("Strings.m_Firstname");
            public static string m_Lastname => GetString("Strings.m_Lastname");
            public static string m_State => GetString("Strings.m_State");
            public static string m_liu_state_busy => GetString("Strings.m_liu_state_busy");
            public static string m_liu_state_logged_off => GetString("Strings.m_liu_state_logged_off");
            public static string m_liu_state_ready => GetString("Strings.m_liu_state_ready");
            public static string m_liu_state_unknown => GetString("Strings.m_liu_state_unknown");
            public static string m_liu_state_wrapup => GetString("Strings.m_liu_state_wrapup");
            public static string m_logon_time => GetString("Strings.m_logon_time");
        }
    }
}
