using System.Drawing;
using System.Globalization;
using System.Resources;
using Fensatix.Interact.UI;

namespace Fensatix.Interact
{
    /// <summary>
    /// The program's texts (in Strings.resx); ReadString reads the literal table, as App.Strings does, for files in these namespaces.
    /// </summary>
    public sealed partial class Strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.Strings", typeof(Strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        private Strings()
        {
        }

        public static readonly Strings Instance = new Strings();

        /// <summary>A text by its resource key</summary>
        public string Get(string key)
        {
            return GetString(key);
        }

        /// <summary>Same as App.Strings.ReadString: this class hides App.Strings inside Fensatix.Interact</summary>
        public static string ReadString(int offset)
        {
            return App.Strings.ReadString(offset);
        }

        public static string SyncClickToDial() => GetString("SyncClickToDial");
        public static string SyncInstalled() => GetString("SyncInstalled");
        public static string SyncNotInstalled() => GetString("SyncNotInstalled");
        public static string SyncPresenceLog() => GetString("SyncPresenceLog");
        public static string SyncSynchronizationOptions() => GetString("SyncSynchronizationOptions");

        public static string STRING_LOCKS_UNLOCK => GetString("STRING_LOCKS_UNLOCK");
        public static string SYNC_OPTION_BUSY => GetString("SYNC_OPTION_BUSY");
        public static string SYNC_OPTION_CALL_STATUS_HEADER => GetString("SYNC_OPTION_CALL_STATUS_HEADER");
        public static string SYNC_OPTION_OFFICE_HEADER => GetString("SYNC_OPTION_OFFICE_HEADER");
        public static string SYNC_OPTION_OFFLINE_DESCRIPTION => GetString("SYNC_OPTION_OFFLINE_DESCRIPTION");
        public static string SYNC_OPTION_STATUS_HEADER => GetString("SYNC_OPTION_STATUS_HEADER");
        public static string SYNC_PRESENCE_AVAILABLE => GetString("SYNC_PRESENCE_AVAILABLE");
        public static string SYNC_PRESENCE_DESCRIPTION => GetString("SYNC_PRESENCE_DESCRIPTION");
        public static string SYNC_PRESENCE_DO_NOT_DISTURB => GetString("SYNC_PRESENCE_DO_NOT_DISTURB");
        public static string SYNC_PRESENCE_IN_A_CALL => GetString("SYNC_PRESENCE_IN_A_CALL");
        public static string SYNC_PRESENCE_OUT_OF_OFFICE => GetString("SYNC_PRESENCE_OUT_OF_OFFICE");
        public static string SYNC_PRESENCE_SYNC => GetString("SYNC_PRESENCE_SYNC");
        public static string StateColorGray => GetString("StateColorGray");
        public static string StateColorRed => GetString("StateColorRed");
        public static string StateColorGreen => GetString("StateColorGreen");
        public static string StateColorYellow => GetString("StateColorYellow");
        public static string CLAIM_FAIL_FORMAT => GetString("CLAIM_FAIL_FORMAT");
        public static string ADLBThirdPartyProgramsCommand => GetString("ADLBThirdPartyProgramsCommand");
        public static string ADLBThirdPartyProgramsCopy => GetString("ADLBThirdPartyProgramsCopy");
        public static string ADLBThirdPartyProgramsDelete => GetString("ADLBThirdPartyProgramsDelete");
        public static string ADLBThirdPartyProgramsExceptInternalCalls => GetString("ADLBThirdPartyProgramsExceptInternalCalls");
        public static string ADLBThirdPartyProgramsExecutionTime => GetString("ADLBThirdPartyProgramsExecutionTime");
        public static string ADLBThirdPartyProgramsInboundCalls => GetString("ADLBThirdPartyProgramsInboundCalls");
        public static string ADLBThirdPartyProgramsMoveDown => GetString("ADLBThirdPartyProgramsMoveDown");
        public static string ADLBThirdPartyProgramsMoveToBottom => GetString("ADLBThirdPartyProgramsMoveToBottom");
        public static string ADLBThirdPartyProgramsMoveToTop => GetString("ADLBThirdPartyProgramsMoveToTop");
        public static string ADLBThirdPartyProgramsMoveUp => GetString("ADLBThirdPartyProgramsMoveUp");
        public static string ADLBThirdPartyProgramsName => GetString("ADLBThirdPartyProgramsName");
        public static string ADLBThirdPartyProgramsOnlyWhenAnswered => GetString("ADLBThirdPartyProgramsOnlyWhenAnswered");
        public static string ADLBThirdPartyProgramsOnlyWhenNumberNotInContacts => GetString("ADLBThirdPartyProgramsOnlyWhenNumberNotInContacts");
        public static string ADLBThirdPartyProgramsOutboundCalls => GetString("ADLBThirdPartyProgramsOutboundCalls");
        public static string ActiveMessageInActiveWindowOnly => GetString("ActiveMessageInActiveWindowOnly");
        public static string ActiveOnlyShortcutKey => GetString("ActiveOnlyShortcutKey");
        public static string AfterHoursToggle => GetString("AfterHoursToggle");
        public static string Alt => GetString("Alt");
        public static string Busy => GetString("Busy");
        public static string CallDateAndDurationFormat => GetString("CallDateAndDurationFormat");
        public static string CallHistoryDropTargetMismatch => GetString("CallHistoryDropTargetMismatch");
        public static string Cancel => GetString("Cancel");
        public static string CellPhoneHeadset => GetString("CellPhoneHeadset");
        public static string ClickTooltip => GetString("ClickTooltip");
        public static string ConfigOutlookDisabled => GetString("ConfigOutlookDisabled");
        public static string ConfigOutlookValueNotRequested => GetString("ConfigOutlookValueNotRequested");
        public static string ContactDetailsTitle => GetString("ContactDetailsTitle");
        public static string Control => GetString("Control");
        public static string Default => GetString("Default");
        public static string DefaultPhoneRing => GetString("DefaultPhoneRing");
        public static string DisableNotifications => GetString("DisableNotifications");
        public static string DoNotDisturb => GetString("DoNotDisturb");
        public static string DownloadPrompt => GetString("DownloadPrompt");
        public static string Edit => GetString("Edit");
        public static string EnableReminders => GetString("EnableReminders");
        public static string EntireShortcutKey => GetString("EntireShortcutKey");
        public static string ErrorMsgContactException => GetString("ErrorMsgContactException");
        public static string ExceptionCaught => GetString("ExceptionCaught");
        public static string Favorite => GetString("Favorite");
        public static string FlashingMessageInAllConversationWindows => GetString("FlashingMessageInAllConversationWindows");
        public static string HeldShortcutKey => GetString("HeldShortcutKey");
        public static string Horns => GetString("Horns");
        public static string IncomingAnimation => GetString("IncomingAnimation");
        public static string InnerException => GetString("InnerException");
        public static string Install => GetString("Install");
        public static string InteractPop => GetString("InteractPop");
        public static string LbracketUnSetRbracket => GetString("LbracketUnSetRbracket");
        public static string Meeting => GetString("Meeting");
        public static string NewWave => GetString("NewWave");
        public static string NonkeyedMessageOperationInactive => GetString("NonkeyedMessageOperationInactive");
        public static string NotificationTimeout => GetString("NotificationTimeout");
        public static string NotifyMeWhenParked => GetString("NotifyMeWhenParked");
        public static string Number => GetString("Number");
        public static string OfficePhoneHeadset => GetString("OfficePhoneHeadset");
        public static string OnKeyHeldDownClearInAllConversationWindows => GetString("OnKeyHeldDownClearInAllConversationWindows");
        public static string OrThere => GetString("OrThere");
        public static string Pinplop => GetString("Pinplop");
        public static string ProductNameSyncNoTrans => GetString("ProductNameSyncNoTrans");
        public static string ReceivingCall => GetString("ReceivingCall");
        public static string Shift => GetString("Shift");
        public static string ShowHideWindowKeyboardShortcut => GetString("ShowHideWindowKeyboardShortcut");
        public static string StackTrace => GetString("StackTrace");
        public static string Starfish => GetString("Starfish");
        public static string Stinger => GetString("Stinger");
        public static string SyncBusy => GetString("SyncBusy");
        public static string SyncDnd => GetString("SyncDnd");
        public static string SyncDndFinePrint => GetString("SyncDndFinePrint");
        public static string SyncDndHeader => GetString("SyncDndHeader");
        public static string SyncMeetings => GetString("SyncMeetings");
        public static string Type => GetString("Type");
        public static string WarningCallInProgress => GetString("WarningCallInProgress");
        public static string WarningOutlookAccountUnusable => GetString("WarningOutlookAccountUnusable");
        public static string When => GetString("When");
        public static string Whistle => GetString("Whistle");
        public static string Windows => GetString("Windows");
        public static string c => GetString("c");
        public static readonly ContactPropertyTexts ContactProperties = new ContactPropertyTexts();

        /// <summary>Texts and pictures of the contact properties form</summary>
        public sealed class ContactPropertyTexts
        {
            public string AddNumber => GetString("ContactProperties.AddNumber");
            public string AddPhoto => GetString("ContactProperties.AddPhoto");
            public string Address => GetString("ContactProperties.Address");
            public string Cancel => GetString("ContactProperties.Cancel");
            public string ChangePhoto => GetString("ContactProperties.ChangePhoto");
            public string ContactProperties => GetString("ContactProperties.ContactProperties");
            public string Countries => GetString("ContactProperties.Countries");
            public string Country => GetString("ContactProperties.Country");
            public string CountryWatermark => GetString("ContactProperties.CountryWatermark");
            public string Email => GetString("ContactProperties.Email");
            public string EmployerName => GetString("ContactProperties.EmployerName");
            public string FirstName => GetString("ContactProperties.FirstName");
            public string LastName => GetString("ContactProperties.LastName");
            public Bitmap NoPhoto => PlaceholderArt.GetImage("ContactProperties.NoPhoto", 64);
            public string Note => GetString("ContactProperties.Note");
            public string Phone => GetString("ContactProperties.Phone");
            public string Prefix => GetString("ContactProperties.Prefix");
            public string Prefixes => GetString("ContactProperties.Prefixes");
            public string RemovePhoto => GetString("ContactProperties.RemovePhoto");
            public string SMS => GetString("ContactProperties.SMS");
            public string Save => GetString("ContactProperties.Save");
            public Bitmap Speak => PlaceholderArt.GetImage("ContactProperties.Speak", 16);
            public string Title => GetString("ContactProperties.Title");
        }

        public static class ContactStrings
        {
            public static string NoPublicPicture => GetString("ContactStrings.NoPublicPicture");
        }

        public static class OptionalResult
        {
            public static string Optional => GetString("OptionalResult.Optional");
        }
    }
}
