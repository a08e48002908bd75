namespace Fensatix.Interact.UI {
    public partial class UIStrings {

        public static string Config_OnlyIfCallAnswered {
            get {
                return ResourceManager.GetString("Config_OnlyIfCallAnswered", resourceCulture);
            }
        }

        public static string Config_OnlyIfNotInContacts {
            get {
                return ResourceManager.GetString("Config_OnlyIfNotInContacts", resourceCulture);
            }
        }

        public static string Config_Opacity {
            get {
                return ResourceManager.GetString("Config_Opacity", resourceCulture);
            }
        }

        public static string Config_Option {
            get {
                return ResourceManager.GetString("Config_Option", resourceCulture);
            }
        }

        public static string Config_Option_Softphone {
            get {
                return ResourceManager.GetString("Config_Option_Softphone", resourceCulture);
            }
        }

        public static string Config_OutlookConnectDelay {
            get {
                return ResourceManager.GetString("Config_OutlookConnectDelay", resourceCulture);
            }
        }

        public static string Config_PressKey {
            get {
                return ResourceManager.GetString("Config_PressKey", resourceCulture);
            }
        }

        public static string Config_Px {
            get {
                return ResourceManager.GetString("Config_Px", resourceCulture);
            }
        }

        public static string Config_RecordAll {
            get {
                return ResourceManager.GetString("Config_RecordAll", resourceCulture);
            }
        }

        public static string Config_Recording {
            get {
                return ResourceManager.GetString("Config_Recording", resourceCulture);
            }
        }

        public static string Config_RecordingPath {
            get {
                return ResourceManager.GetString("Config_RecordingPath", resourceCulture);
            }
        }

        public static string Config_ReportFeedbackDescription {
            get {
                return ResourceManager.GetString("Config_ReportFeedbackDescription", resourceCulture);
            }
        }

        public static string Config_ReportFeedbackSection {
            get {
                return ResourceManager.GetString("Config_ReportFeedbackSection", resourceCulture);
            }
        }

        public static string Config_RingingAnimation {
            get {
                return ResourceManager.GetString("Config_RingingAnimation", resourceCulture);
            }
        }

        public static string Config_RingingFlash {
            get {
                return ResourceManager.GetString("Config_RingingFlash", resourceCulture);
            }
        }

        public static string Config_RingingNone {
            get {
                return ResourceManager.GetString("Config_RingingNone", resourceCulture);
            }
        }

        public static string Config_RingingPulse {
            get {
                return ResourceManager.GetString("Config_RingingPulse", resourceCulture);
            }
        }

        public static string Config_Seconds {
            get {
                return ResourceManager.GetString("Config_Seconds", resourceCulture);
            }
        }

        public static string Config_SectionHeadingSize {
            get {
                return ResourceManager.GetString("Config_SectionHeadingSize", resourceCulture);
            }
        }

        public static string Config_SectionSize {
            get {
                return ResourceManager.GetString("Config_SectionSize", resourceCulture);
            }
        }

        public static string Config_ServerSetting {
            get {
                return ResourceManager.GetString("Config_ServerSetting", resourceCulture);
            }
        }

        public static string Config_SettingsToEdit {
            get {
                return ResourceManager.GetString("Config_SettingsToEdit", resourceCulture);
            }
        }

        public static string Config_SingleLine {
            get {
                return ResourceManager.GetString("Config_SingleLine", resourceCulture);
            }
        }

        public static string Config_SleepMode_AllowSleep {
            get {
                return ResourceManager.GetString("Config_SleepMode_AllowSleep", resourceCulture);
            }
        }

        public static string Config_SleepMode_StayAwake {
            get {
                return ResourceManager.GetString("Config_SleepMode_StayAwake", resourceCulture);
            }
        }

        public static string Config_SleepMode_StayAwakeDisplayOn {
            get {
                return ResourceManager.GetString("Config_SleepMode_StayAwakeDisplayOn", resourceCulture);
            }
        }

        public static string Config_SleepMode_Title {
            get {
                return ResourceManager.GetString("Config_SleepMode_Title", resourceCulture);
            }
        }

        public static string Config_SplitContacts {
            get {
                return ResourceManager.GetString("Config_SplitContacts", resourceCulture);
            }
        }

        public static string Config_SupportTab {
            get {
                return ResourceManager.GetString("Config_SupportTab", resourceCulture);
            }
        }

        public static string Config_SyncAppointmentIgnoreFree {
            get {
                return ResourceManager.GetString("Config_SyncAppointmentIgnoreFree", resourceCulture);
            }
        }

        public static string Config_SyncAppointmentIgnoreMessage {
            get {
                return ResourceManager.GetString("Config_SyncAppointmentIgnoreMessage", resourceCulture);
            }
        }

        public static string Config_SyncAppointmentIgnoreTentative {
            get {
                return ResourceManager.GetString("Config_SyncAppointmentIgnoreTentative", resourceCulture);
            }
        }

        public static string Config_SyncAppointmentOptions {
            get {
                return ResourceManager.GetString("Config_SyncAppointmentOptions", resourceCulture);
            }
        }

        public static string Config_SyncFeatureName {
            get {
                return ResourceManager.GetString("Config_SyncFeatureName", resourceCulture);
            }
        }

        public static string Config_SyncFromOutlook {
            get {
                return ResourceManager.GetString("Config_SyncFromOutlook", resourceCulture);
            }
        }

        public static string Config_SyncLogDescription {
            get {
                return ResourceManager.GetString("Config_SyncLogDescription", resourceCulture);
            }
        }

        public static string Config_SyncLogSectionTitle {
            get {
                return ResourceManager.GetString("Config_SyncLogSectionTitle", resourceCulture);
            }
        }

        public static string Config_ThirdParty {
            get {
                return ResourceManager.GetString("Config_ThirdParty", resourceCulture);
            }
        }

        public static string Config_ThPtyAcdAppearances {
            get {
                return ResourceManager.GetString("Config_ThPtyAcdAppearances", resourceCulture);
            }
        }

        public static string Config_ThPtyAddCommand {
            get {
                return ResourceManager.GetString("Config_ThPtyAddCommand", resourceCulture);
            }
        }

        public static string Config_ThPtyAppearanceDirections {
            get {
                return ResourceManager.GetString("Config_ThPtyAppearanceDirections", resourceCulture);
            }
        }

        public static string Config_ThPtyAreaCode {
            get {
                return ResourceManager.GetString("Config_ThPtyAreaCode", resourceCulture);
            }
        }

        public static string Config_ThPtyAreaCodeFromServer {
            get {
                return ResourceManager.GetString("Config_ThPtyAreaCodeFromServer", resourceCulture);
            }
        }

        public static string Config_ThPtyCallAppearances {
            get {
                return ResourceManager.GetString("Config_ThPtyCallAppearances", resourceCulture);
            }
        }

        public static string Config_ThPtyCommand {
            get {
                return ResourceManager.GetString("Config_ThPtyCommand", resourceCulture);
            }
        }

        public static string Config_ThPtyCommandCopy {
            get {
                return ResourceManager.GetString("Config_ThPtyCommandCopy", resourceCulture);
            }
        }

        public static string Config_ThPtyCommandCopyN {
            get {
                return ResourceManager.GetString("Config_ThPtyCommandCopyN", resourceCulture);
            }
        }

        public static string Config_ThPtyCommandName {
            get {
                return ResourceManager.GetString("Config_ThPtyCommandName", resourceCulture);
            }
        }

        public static string Config_ThPtyCopy {
            get {
                return ResourceManager.GetString("Config_ThPtyCopy", resourceCulture);
            }
        }

        public static string Config_ThPtyDelete {
            get {
                return ResourceManager.GetString("Config_ThPtyDelete", resourceCulture);
            }
        }

        public static string Config_ThPtyDescriptionSection {
            get {
                return ResourceManager.GetString("Config_ThPtyDescriptionSection", resourceCulture);
            }
        }

        public static string Config_ThPtyDeselectAll {
            get {
                return ResourceManager.GetString("Config_ThPtyDeselectAll", resourceCulture);
            }
        }

        public static string Config_ThPtyEditAppearances {
            get {
                return ResourceManager.GetString("Config_ThPtyEditAppearances", resourceCulture);
            }
        }

        public static string Config_ThPtyExampleSection {
            get {
                return ResourceManager.GetString("Config_ThPtyExampleSection", resourceCulture);
            }
        }

        public static string Config_ThPtyExecutionFailed {
            get {
                return ResourceManager.GetString("Config_ThPtyExecutionFailed", resourceCulture);
            }
        }

        public static string Config_ThPtyExecutionFailedMsg {
            get {
                return ResourceManager.GetString("Config_ThPtyExecutionFailedMsg", resourceCulture);
            }
        }

        public static string Config_ThPtyExecutionFailedWithError {
            get {
                return ResourceManager.GetString("Config_ThPtyExecutionFailedWithError", resourceCulture);
            }
        }

        public static string Config_ThPtyExecutionTimeSection {
            get {
                return ResourceManager.GetString("Config_ThPtyExecutionTimeSection", resourceCulture);
            }
        }

        public static string Config_ThPtyHistory {
            get {
                return ResourceManager.GetString("Config_ThPtyHistory", resourceCulture);
            }
        }

        public static string Config_ThPtyHistorySection {
            get {
                return ResourceManager.GetString("Config_ThPtyHistorySection", resourceCulture);
            }
        }

        public static string Config_ThPtyInbound {
            get {
                return ResourceManager.GetString("Config_ThPtyInbound", resourceCulture);
            }
        }

        public static string Config_ThPtyInsert {
            get {
                return ResourceManager.GetString("Config_ThPtyInsert", resourceCulture);
            }
        }

        public static string Config_ThPtyInvalidURL {
            get {
                return ResourceManager.GetString("Config_ThPtyInvalidURL", resourceCulture);
            }
        }

        public static string Config_ThPtyLineAppearances {
            get {
                return ResourceManager.GetString("Config_ThPtyLineAppearances", resourceCulture);
            }
        }

        public static string Config_ThPtyMacroExpansionOptions {
            get {
                return ResourceManager.GetString("Config_ThPtyMacroExpansionOptions", resourceCulture);
            }
        }

        public static string Config_ThPtyMacros {
            get {
                return ResourceManager.GetString("Config_ThPtyMacros", resourceCulture);
            }
        }

        public static string Config_ThPtyMoveDown {
            get {
                return ResourceManager.GetString("Config_ThPtyMoveDown", resourceCulture);
            }
        }

        public static string Config_ThPtyMoveUp {
            get {
                return ResourceManager.GetString("Config_ThPtyMoveUp", resourceCulture);
            }
        }

        public static string Config_ThPtyNoInternal {
            get {
                return ResourceManager.GetString("Config_ThPtyNoInternal", resourceCulture);
            }
        }

        public static string Config_ThPtyNoMacros {
            get {
                return ResourceManager.GetString("Config_ThPtyNoMacros", resourceCulture);
            }
        }

        public static string Config_ThPtyNoRules {
            get {
                return ResourceManager.GetString("Config_ThPtyNoRules", resourceCulture);
            }
        }

        public static string Config_ThPtyOutbound {
            get {
                return ResourceManager.GetString("Config_ThPtyOutbound", resourceCulture);
            }
        }

        public static string Config_ThPtyProblemSolvingSection {
            get {
                return ResourceManager.GetString("Config_ThPtyProblemSolvingSection", resourceCulture);
            }
        }

        public static string Config_ThPtyQueueAppearances {
            get {
                return ResourceManager.GetString("Config_ThPtyQueueAppearances", resourceCulture);
            }
        }

        public static string Config_ThPtyRingGroups {
            get {
                return ResourceManager.GetString("Config_ThPtyRingGroups", resourceCulture);
            }
        }

        public static string Config_ThPtyRuleSection {
            get {
                return ResourceManager.GetString("Config_ThPtyRuleSection", resourceCulture);
            }
        }

        public static string Config_ThPtySampleDesc1 {
            get {
                return ResourceManager.GetString("Config_ThPtySampleDesc1", resourceCulture);
            }
        }

        public static string Config_ThPtySampleDesc2_Cmd {
            get {
                return ResourceManager.GetString("Config_ThPtySampleDesc2_Cmd", resourceCulture);
            }
        }

        public static string Config_ThPtySampleDesc2_Url {
            get {
                return ResourceManager.GetString("Config_ThPtySampleDesc2_Url", resourceCulture);
            }
        }

        public static string Config_ThPtySelectAll {
            get {
                return ResourceManager.GetString("Config_ThPtySelectAll", resourceCulture);
            }
        }

        public static string Config_ThPtySharedAppearances {
            get {
                return ResourceManager.GetString("Config_ThPtySharedAppearances", resourceCulture);
            }
        }

        public static string Config_ThPtyStripPrefix {
            get {
                return ResourceManager.GetString("Config_ThPtyStripPrefix", resourceCulture);
            }
        }

        public static string Config_ThPtyStripUSCode {
            get {
                return ResourceManager.GetString("Config_ThPtyStripUSCode", resourceCulture);
            }
        }

        public static string Config_ThPtySummary {
            get {
                return ResourceManager.GetString("Config_ThPtySummary", resourceCulture);
            }
        }

        public static string Config_ThPtySummaryInbound {
            get {
                return ResourceManager.GetString("Config_ThPtySummaryInbound", resourceCulture);
            }
        }

        public static string Config_ThPtySummaryOnlyAnswered {
            get {
                return ResourceManager.GetString("Config_ThPtySummaryOnlyAnswered", resourceCulture);
            }
        }

        public static string Config_ThPtySummaryOnlyExternal {
            get {
                return ResourceManager.GetString("Config_ThPtySummaryOnlyExternal", resourceCulture);
            }
        }

        public static string Config_ThPtySummaryOnlyNonContact {
            get {
                return ResourceManager.GetString("Config_ThPtySummaryOnlyNonContact", resourceCulture);
            }
        }

        public static string Config_ThPtySummaryOutbound {
            get {
                return ResourceManager.GetString("Config_ThPtySummaryOutbound", resourceCulture);
            }
        }

        public static string Config_ThPtyTestCommand {
            get {
                return ResourceManager.GetString("Config_ThPtyTestCommand", resourceCulture);
            }
        }

        public static string Config_ThPtyToBottom {
            get {
                return ResourceManager.GetString("Config_ThPtyToBottom", resourceCulture);
            }
        }

        public static string Config_ThPtyToTop {
            get {
                return ResourceManager.GetString("Config_ThPtyToTop", resourceCulture);
            }
        }

        public static string Config_Timed {
            get {
                return ResourceManager.GetString("Config_Timed", resourceCulture);
            }
        }

        public static string Config_Title {
            get {
                return ResourceManager.GetString("Config_Title", resourceCulture);
            }
        }

        public static string Config_TypeOfCommand {
            get {
                return ResourceManager.GetString("Config_TypeOfCommand", resourceCulture);
            }
        }

        public static string Config_TypeShortcut {
            get {
                return ResourceManager.GetString("Config_TypeShortcut", resourceCulture);
            }
        }

        public static string Config_UnsupportedConfiguration {
            get {
                return ResourceManager.GetString("Config_UnsupportedConfiguration", resourceCulture);
            }
        }

        public static string Config_UnsupportedConfigurationTitle {
            get {
                return ResourceManager.GetString("Config_UnsupportedConfigurationTitle", resourceCulture);
            }
        }

        public static string Config_Url {
            get {
                return ResourceManager.GetString("Config_Url", resourceCulture);
            }
        }

        public static string Config_Vertical {
            get {
                return ResourceManager.GetString("Config_Vertical", resourceCulture);
            }
        }

        public static string Config_Volume {
            get {
                return ResourceManager.GetString("Config_Volume", resourceCulture);
            }
        }

        public static string Contact_CantChangeImage {
            get {
                return ResourceManager.GetString("Contact_CantChangeImage", resourceCulture);
            }
        }

        public static string Contact_CantChangeImageTitle {
            get {
                return ResourceManager.GetString("Contact_CantChangeImageTitle", resourceCulture);
            }
        }

        public static string Contact_CsvFirstRowHeaders {
            get {
                return ResourceManager.GetString("Contact_CsvFirstRowHeaders", resourceCulture);
            }
        }

        public static string Contact_CsvSelectPrompt {
            get {
                return ResourceManager.GetString("Contact_CsvSelectPrompt", resourceCulture);
            }
        }

        public static string Contact_CsvSelectTitle {
            get {
                return ResourceManager.GetString("Contact_CsvSelectTitle", resourceCulture);
            }
        }

        public static string Contact_ImageDescription {
            get {
                return ResourceManager.GetString("Contact_ImageDescription", resourceCulture);
            }
        }

        public static string Contact_ImageTitle {
            get {
                return ResourceManager.GetString("Contact_ImageTitle", resourceCulture);
            }
        }
    }
}
