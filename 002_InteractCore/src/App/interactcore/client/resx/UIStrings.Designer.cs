namespace Fensatix.Interact.UI {
    public partial class UIStrings {
        
        public static string RingtoneFamily8 {
            get {
                return ResourceManager.GetString("RingtoneFamily8", resourceCulture);
            }
        }
        
        public static string RpcFailureException {
            get {
                return ResourceManager.GetString("RpcFailureException", resourceCulture);
            }
        }
        
        public static string RpcFailureException_Title {
            get {
                return ResourceManager.GetString("RpcFailureException_Title", resourceCulture);
            }
        }
        
        public static string ServerConnect_Level1Msg {
            get {
                return ResourceManager.GetString("ServerConnect_Level1Msg", resourceCulture);
            }
        }
        
        public static string ServerConnect_Level2Msg {
            get {
                return ResourceManager.GetString("ServerConnect_Level2Msg", resourceCulture);
            }
        }
        
        public static string ServerConnect_Level3Msg {
            get {
                return ResourceManager.GetString("ServerConnect_Level3Msg", resourceCulture);
            }
        }
        
        public static string ServerConnect_Reconnecting {
            get {
                return ResourceManager.GetString("ServerConnect_Reconnecting", resourceCulture);
            }
        }
        
        public static string Softphone_SoftphoneIsInstalling {
            get {
                return ResourceManager.GetString("Softphone_SoftphoneIsInstalling", resourceCulture);
            }
        }
        
        public static string Softphone_SoftphoneIsInstallingTitle {
            get {
                return ResourceManager.GetString("Softphone_SoftphoneIsInstallingTitle", resourceCulture);
            }
        }
        
        public static string Startup_Establishing_Connection_Title {
            get {
                return ResourceManager.GetString("Startup_Establishing_Connection_Title", resourceCulture);
            }
        }
        
        public static string State_AppUpdateAvail {
            get {
                return ResourceManager.GetString("State_AppUpdateAvail", resourceCulture);
            }
        }
        
        public static string State_AppUpdateRequired {
            get {
                return ResourceManager.GetString("State_AppUpdateRequired", resourceCulture);
            }
        }
        
        public static string State_Compatibility {
            get {
                return ResourceManager.GetString("State_Compatibility", resourceCulture);
            }
        }
        
        public static string State_CompleteLicenseCheck {
            get {
                return ResourceManager.GetString("State_CompleteLicenseCheck", resourceCulture);
            }
        }
        
        public static string State_CompleteLogon {
            get {
                return ResourceManager.GetString("State_CompleteLogon", resourceCulture);
            }
        }
        
        public static string State_CompleteRun {
            get {
                return ResourceManager.GetString("State_CompleteRun", resourceCulture);
            }
        }
        
        public static string State_CompleteUpdatingApp {
            get {
                return ResourceManager.GetString("State_CompleteUpdatingApp", resourceCulture);
            }
        }
        
        public static string State_CompleteValidation {
            get {
                return ResourceManager.GetString("State_CompleteValidation", resourceCulture);
            }
        }
        
        public static string State_Downloading {
            get {
                return ResourceManager.GetString("State_Downloading", resourceCulture);
            }
        }
        
        public static string State_EnterpriseUpgradeTitle {
            get {
                return ResourceManager.GetString("State_EnterpriseUpgradeTitle", resourceCulture);
            }
        }
        
        public static string State_EnterpriseUpgradeUrl {
            get {
                return ResourceManager.GetString("State_EnterpriseUpgradeUrl", resourceCulture);
            }
        }
        
        public static string State_LicenseCheck {
            get {
                return ResourceManager.GetString("State_LicenseCheck", resourceCulture);
            }
        }
        
        public static string State_Logon {
            get {
                return ResourceManager.GetString("State_Logon", resourceCulture);
            }
        }
        
        public static string State_MultipleDisabledRunPCA {
            get {
                return ResourceManager.GetString("State_MultipleDisabledRunPCA", resourceCulture);
            }
        }
        
        public static string State_MultipleLicenseDisabled {
            get {
                return ResourceManager.GetString("State_MultipleLicenseDisabled", resourceCulture);
            }
        }
        
        public static string State_NormalOperation {
            get {
                return ResourceManager.GetString("State_NormalOperation", resourceCulture);
            }
        }
        
        public static string State_OneDisableRunPCA {
            get {
                return ResourceManager.GetString("State_OneDisableRunPCA", resourceCulture);
            }
        }
        
        public static string State_OneLicenseDisabled {
            get {
                return ResourceManager.GetString("State_OneLicenseDisabled", resourceCulture);
            }
        }
        
        public static string State_OperationCancelled {
            get {
                return ResourceManager.GetString("State_OperationCancelled", resourceCulture);
            }
        }
        
        public static string State_PhoneConnect {
            get {
                return ResourceManager.GetString("State_PhoneConnect", resourceCulture);
            }
        }
        
        public static string State_PromptForReset {
            get {
                return ResourceManager.GetString("State_PromptForReset", resourceCulture);
            }
        }
        
        public static string State_RecordingLowDiskSpace {
            get {
                return ResourceManager.GetString("State_RecordingLowDiskSpace", resourceCulture);
            }
        }
        
        public static string State_RecordingPathDoesntExistMsg {
            get {
                return ResourceManager.GetString("State_RecordingPathDoesntExistMsg", resourceCulture);
            }
        }
        
        public static string State_RecordingPathWritePermission {
            get {
                return ResourceManager.GetString("State_RecordingPathWritePermission", resourceCulture);
            }
        }
        
        public static string State_Shutdown {
            get {
                return ResourceManager.GetString("State_Shutdown", resourceCulture);
            }
        }
        
        public static string State_SoftphoneConnect {
            get {
                return ResourceManager.GetString("State_SoftphoneConnect", resourceCulture);
            }
        }
        
        public static string State_SoftphoneStarting {
            get {
                return ResourceManager.GetString("State_SoftphoneStarting", resourceCulture);
            }
        }
        
        public static string State_StartNewVersion {
            get {
                return ResourceManager.GetString("State_StartNewVersion", resourceCulture);
            }
        }
        
        public static string State_Unknown {
            get {
                return ResourceManager.GetString("State_Unknown", resourceCulture);
            }
        }
        
        public static string State_UpdateAvailable {
            get {
                return ResourceManager.GetString("State_UpdateAvailable", resourceCulture);
            }
        }
        
        public static string State_UpdateAvailableForAdmin {
            get {
                return ResourceManager.GetString("State_UpdateAvailableForAdmin", resourceCulture);
            }
        }
        
        public static string State_UpdateFailed {
            get {
                return ResourceManager.GetString("State_UpdateFailed", resourceCulture);
            }
        }
        
        public static string State_UpdatingApp {
            get {
                return ResourceManager.GetString("State_UpdatingApp", resourceCulture);
            }
        }
        
        public static string State_Validation {
            get {
                return ResourceManager.GetString("State_Validation", resourceCulture);
            }
        }
        
        public static string Status_Reset {
            get {
                return ResourceManager.GetString("Status_Reset", resourceCulture);
            }
        }
        
        public static string Status_ResetAgent {
            get {
                return ResourceManager.GetString("Status_ResetAgent", resourceCulture);
            }
        }
        
        public static string Status_ResetAgents {
            get {
                return ResourceManager.GetString("Status_ResetAgents", resourceCulture);
            }
        }
        
        public static string Status_ResetAll {
            get {
                return ResourceManager.GetString("Status_ResetAll", resourceCulture);
            }
        }
        
        public static string Status_ResetAllAgents {
            get {
                return ResourceManager.GetString("Status_ResetAllAgents", resourceCulture);
            }
        }
        
        public static string Status_ResetQueueAndAgents {
            get {
                return ResourceManager.GetString("Status_ResetQueueAndAgents", resourceCulture);
            }
        }
        
        public static string Status_ResetQueueOnly {
            get {
                return ResourceManager.GetString("Status_ResetQueueOnly", resourceCulture);
            }
        }
        
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        public static string Sync_CouldNotGetNumbersFromContact {
            get {
                return ResourceManager.GetString("Sync_CouldNotGetNumbersFromContact", resourceCulture);
            }
        }
        
        public static string Sync_CouldNotGetNumbersFromContactTitle {
            get {
                return ResourceManager.GetString("Sync_CouldNotGetNumbersFromContactTitle", resourceCulture);
            }
        }
        
        public static string Sync_DontAskAgain {
            get {
                return ResourceManager.GetString("Sync_DontAskAgain", resourceCulture);
            }
        }
        
        public static string Sync_DontInstallNow {
            get {
                return ResourceManager.GetString("Sync_DontInstallNow", resourceCulture);
            }
        }
        
        public static string Sync_DontUpgradeSync {
            get {
                return ResourceManager.GetString("Sync_DontUpgradeSync", resourceCulture);
            }
        }
        
        public static string Sync_InstallNow {
            get {
                return ResourceManager.GetString("Sync_InstallNow", resourceCulture);
            }
        }
        
        public static string Sync_InstallSync1 {
            get {
                return ResourceManager.GetString("Sync_InstallSync1", resourceCulture);
            }
        }
        
        public static string Sync_InstallSync2 {
            get {
                return ResourceManager.GetString("Sync_InstallSync2", resourceCulture);
            }
        }
        
        public static string Sync_InstallSync3 {
            get {
                return ResourceManager.GetString("Sync_InstallSync3", resourceCulture);
            }
        }
        
        public static string Sync_InstallSync4 {
            get {
                return ResourceManager.GetString("Sync_InstallSync4", resourceCulture);
            }
        }
        
        public static string Sync_InstallSync5 {
            get {
                return ResourceManager.GetString("Sync_InstallSync5", resourceCulture);
            }
        }
        
        public static string Sync_InstallSyncTitle {
            get {
                return ResourceManager.GetString("Sync_InstallSyncTitle", resourceCulture);
            }
        }
        
        public static string Sync_LyncDetected1 {
            get {
                return ResourceManager.GetString("Sync_LyncDetected1", resourceCulture);
            }
        }
        
        public static string Sync_LyncDetected2 {
            get {
                return ResourceManager.GetString("Sync_LyncDetected2", resourceCulture);
            }
        }
        
        public static string Sync_NeedPro {
            get {
                return ResourceManager.GetString("Sync_NeedPro", resourceCulture);
            }
        }
        
        public static string Sync_NeedProTitle {
            get {
                return ResourceManager.GetString("Sync_NeedProTitle", resourceCulture);
            }
        }
        
        public static string Sync_NoNumbersForContact {
            get {
                return ResourceManager.GetString("Sync_NoNumbersForContact", resourceCulture);
            }
        }
        
        public static string Sync_NoNumbersForContactTitle {
            get {
                return ResourceManager.GetString("Sync_NoNumbersForContactTitle", resourceCulture);
            }
        }
        
        public static string Sync_OutlookRestartCancel {
            get {
                return ResourceManager.GetString("Sync_OutlookRestartCancel", resourceCulture);
            }
        }
        
        public static string Sync_OutlookRestartCountdown {
            get {
                return ResourceManager.GetString("Sync_OutlookRestartCountdown", resourceCulture);
            }
        }
        
        public static string Sync_OutlookRestartMessage {
            get {
                return ResourceManager.GetString("Sync_OutlookRestartMessage", resourceCulture);
            }
        }
        
        public static string Sync_OutlookRestartNow {
            get {
                return ResourceManager.GetString("Sync_OutlookRestartNow", resourceCulture);
            }
        }
        
        public static string Sync_OutlookRestartPromptTitle {
            get {
                return ResourceManager.GetString("Sync_OutlookRestartPromptTitle", resourceCulture);
            }
        }
        
        public static string Sync_PresenceShowAs {
            get {
                return ResourceManager.GetString("Sync_PresenceShowAs", resourceCulture);
            }
        }
        
        public static string Sync_PresenceUnmodified {
            get {
                return ResourceManager.GetString("Sync_PresenceUnmodified", resourceCulture);
            }
        }
        
        public static string Sync_SyncDisabledTitle {
            get {
                return ResourceManager.GetString("Sync_SyncDisabledTitle", resourceCulture);
            }
        }
        
        public static string Sync_SyncIsDisabledTooOld {
            get {
                return ResourceManager.GetString("Sync_SyncIsDisabledTooOld", resourceCulture);
            }
        }
        
        public static string Sync_SyncIsInstalling {
            get {
                return ResourceManager.GetString("Sync_SyncIsInstalling", resourceCulture);
            }
        }
        
        public static string Sync_SyncIsInstallingTitle {
            get {
                return ResourceManager.GetString("Sync_SyncIsInstallingTitle", resourceCulture);
            }
        }
        
        public static string Sync_SyncNotPurchased {
            get {
                return ResourceManager.GetString("Sync_SyncNotPurchased", resourceCulture);
            }
        }
        
        public static string Sync_UpgradeNow {
            get {
                return ResourceManager.GetString("Sync_UpgradeNow", resourceCulture);
            }
        }
        
        public static string Sync_UpgradeSync {
            get {
                return ResourceManager.GetString("Sync_UpgradeSync", resourceCulture);
            }
        }
        
        public static string Sync_UpgradeSyncMessage {
            get {
                return ResourceManager.GetString("Sync_UpgradeSyncMessage", resourceCulture);
            }
        }
        
        public static string Sync_UpgradeSyncSettingsMessage {
            get {
                return ResourceManager.GetString("Sync_UpgradeSyncSettingsMessage", resourceCulture);
            }
        }
        
        public static string Sync_UpgradeSyncTitle {
            get {
                return ResourceManager.GetString("Sync_UpgradeSyncTitle", resourceCulture);
            }
        }
        
        public static string SystemTray_StartingUp {
            get {
                return ResourceManager.GetString("SystemTray_StartingUp", resourceCulture);
            }
        }
        
        public static string Title_ActiveCalls {
            get {
                return ResourceManager.GetString("Title_ActiveCalls", resourceCulture);
            }
        }
        
        public static string Title_ActiveCallsSiteName {
            get {
                return ResourceManager.GetString("Title_ActiveCallsSiteName", resourceCulture);
            }
        }
        
        public static string Title_ActiveCallsSiteNameWithCount {
            get {
                return ResourceManager.GetString("Title_ActiveCallsSiteNameWithCount", resourceCulture);
            }
        }
        
        public static string Title_ActiveCallsWithCount {
            get {
                return ResourceManager.GetString("Title_ActiveCallsWithCount", resourceCulture);
            }
        }
        
        public static string Title_AgentLogon {
            get {
                return ResourceManager.GetString("Title_AgentLogon", resourceCulture);
            }
        }
        
        public static string Title_Agents {
            get {
                return ResourceManager.GetString("Title_Agents", resourceCulture);
            }
        }
        
        public static string Title_CallHistory {
            get {
                return ResourceManager.GetString("Title_CallHistory", resourceCulture);
            }
        }
        
        public static string Title_ChangePassword {
            get {
                return ResourceManager.GetString("Title_ChangePassword", resourceCulture);
            }
        }
        
        public static string Title_ChangePin {
            get {
                return ResourceManager.GetString("Title_ChangePin", resourceCulture);
            }
        }
        
        public static string Title_ContactDetails {
            get {
                return ResourceManager.GetString("Title_ContactDetails", resourceCulture);
            }
        }
        
        public static string Title_Contacts {
            get {
                return ResourceManager.GetString("Title_Contacts", resourceCulture);
            }
        }
        
        public static string Title_CurrentCalls {
            get {
                return ResourceManager.GetString("Title_CurrentCalls", resourceCulture);
            }
        }
        
        public static string Title_CurrentCallsWithCount {
            get {
                return ResourceManager.GetString("Title_CurrentCallsWithCount", resourceCulture);
            }
        }
        
        public static string Title_Dialpad {
            get {
                return ResourceManager.GetString("Title_Dialpad", resourceCulture);
            }
        }
        
        public static string Title_ExitingApplication {
            get {
                return ResourceManager.GetString("Title_ExitingApplication", resourceCulture);
            }
        }
        
        public static string Title_HandsetSelection {
            get {
                return ResourceManager.GetString("Title_HandsetSelection", resourceCulture);
            }
        }
        
        public static string Title_Interact {
            get {
                return ResourceManager.GetString("Title_Interact", resourceCulture);
            }
        }
        
        public static string Title_InteractTools {
            get {
                return ResourceManager.GetString("Title_InteractTools", resourceCulture);
            }
        }
        
        public static string Title_Logon {
            get {
                return ResourceManager.GetString("Title_Logon", resourceCulture);
            }
        }
        
        public static string Title_Messages_Full {
            get {
                return ResourceManager.GetString("Title_Messages_Full", resourceCulture);
            }
        }
        
        public static string Title_Messages_Plural {
            get {
                return ResourceManager.GetString("Title_Messages_Plural", resourceCulture);
            }
        }
    }
}
