namespace Fensatix.Interact.UI {
    public partial class UIStrings {
        
        public static string Logon_noName {
            get {
                return ResourceManager.GetString("Logon_noName", resourceCulture);
            }
        }
        
        public static string Logon_noPassword {
            get {
                return ResourceManager.GetString("Logon_noPassword", resourceCulture);
            }
        }
        
        public static string Logon_OK {
            get {
                return ResourceManager.GetString("Logon_OK", resourceCulture);
            }
        }
        
        public static string Logon_Password {
            get {
                return ResourceManager.GetString("Logon_Password", resourceCulture);
            }
        }
        
        public static string Logon_Restart {
            get {
                return ResourceManager.GetString("Logon_Restart", resourceCulture);
            }
        }
        
        public static string Logon_ServerToolTip {
            get {
                return ResourceManager.GetString("Logon_ServerToolTip", resourceCulture);
            }
        }
        
        public static string Logon_validData {
            get {
                return ResourceManager.GetString("Logon_validData", resourceCulture);
            }
        }
        
        public static string Logon_Version {
            get {
                return ResourceManager.GetString("Logon_Version", resourceCulture);
            }
        }
        
        public static string Logon_Version_Softphone {
            get {
                return ResourceManager.GetString("Logon_Version_Softphone", resourceCulture);
            }
        }
        
        public static string Logon_Version_Softphone_No_Number {
            get {
                return ResourceManager.GetString("Logon_Version_Softphone_No_Number", resourceCulture);
            }
        }
        
        public static string Lync_ContactFormTitle {
            get {
                return ResourceManager.GetString("Lync_ContactFormTitle", resourceCulture);
            }
        }
        
        public static string Lync_SelectNumber {
            get {
                return ResourceManager.GetString("Lync_SelectNumber", resourceCulture);
            }
        }
        
        public static string Messages_CallMessageCenter {
            get {
                return ResourceManager.GetString("Messages_CallMessageCenter", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoAutoSelectPhoneNumberAvailable {
            get {
                return ResourceManager.GetString("NoAutoSelectPhoneNumberAvailable", resourceCulture);
            }
        }
        
        public static string Notify_InteractStillRunning {
            get {
                return ResourceManager.GetString("Notify_InteractStillRunning", resourceCulture);
            }
        }
        
        public static string Notify_InteractStillRunningTitle {
            get {
                return ResourceManager.GetString("Notify_InteractStillRunningTitle", resourceCulture);
            }
        }
        
        public static string Notify_UserAvailable {
            get {
                return ResourceManager.GetString("Notify_UserAvailable", resourceCulture);
            }
        }
        
        public static string Notify_UserAvailableTitle {
            get {
                return ResourceManager.GetString("Notify_UserAvailableTitle", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OutlookInstallIssue {
            get {
                return ResourceManager.GetString("OutlookInstallIssue", resourceCulture);
            }
        }
        
        public static string OutlookInstallIssue_Title {
            get {
                return ResourceManager.GetString("OutlookInstallIssue_Title", resourceCulture);
            }
        }
        
        public static string OutlookIsRunningAsAdmin {
            get {
                return ResourceManager.GetString("OutlookIsRunningAsAdmin", resourceCulture);
            }
        }
        
        public static string OutlookPrivilegeMismatch_Title {
            get {
                return ResourceManager.GetString("OutlookPrivilegeMismatch_Title", resourceCulture);
            }
        }
        
        public static string Parked_ForMeSection {
            get {
                return ResourceManager.GetString("Parked_ForMeSection", resourceCulture);
            }
        }
        
        public static string Parked_SystemExtensionSection {
            get {
                return ResourceManager.GetString("Parked_SystemExtensionSection", resourceCulture);
            }
        }
        
        public static string Parked_SystemSection {
            get {
                return ResourceManager.GetString("Parked_SystemSection", resourceCulture);
            }
        }
        
        public static string Parked_UserSection {
            get {
                return ResourceManager.GetString("Parked_UserSection", resourceCulture);
            }
        }
        
        public static string ParkList_HPG_Explanation {
            get {
                return ResourceManager.GetString("ParkList_HPG_Explanation", resourceCulture);
            }
        }
        
        public static string Passwd_FensatixPassword {
            get {
                return ResourceManager.GetString("Passwd_FensatixPassword", resourceCulture);
            }
        }
        
        public static string Passwd_Cancel {
            get {
                return ResourceManager.GetString("Passwd_Cancel", resourceCulture);
            }
        }
        
        public static string Passwd_ChangeFailed {
            get {
                return ResourceManager.GetString("Passwd_ChangeFailed", resourceCulture);
            }
        }
        
        public static string Passwd_ChangeRequired {
            get {
                return ResourceManager.GetString("Passwd_ChangeRequired", resourceCulture);
            }
        }
        
        public static string Passwd_ChangeSucceeded {
            get {
                return ResourceManager.GetString("Passwd_ChangeSucceeded", resourceCulture);
            }
        }
        
        public static string Passwd_Compromised {
            get {
                return ResourceManager.GetString("Passwd_Compromised", resourceCulture);
            }
        }
        
        public static string Passwd_Description {
            get {
                return ResourceManager.GetString("Passwd_Description", resourceCulture);
            }
        }
        
        public static string Passwd_DescriptionChangeRequired {
            get {
                return ResourceManager.GetString("Passwd_DescriptionChangeRequired", resourceCulture);
            }
        }
        
        public static string Passwd_DontMatch {
            get {
                return ResourceManager.GetString("Passwd_DontMatch", resourceCulture);
            }
        }
        
        public static string Passwd_FailedWithReason {
            get {
                return ResourceManager.GetString("Passwd_FailedWithReason", resourceCulture);
            }
        }
        
        public static string Passwd_IncorrectOldPass {
            get {
                return ResourceManager.GetString("Passwd_IncorrectOldPass", resourceCulture);
            }
        }
        
        public static string Passwd_IncorrectPass {
            get {
                return ResourceManager.GetString("Passwd_IncorrectPass", resourceCulture);
            }
        }
        
        public static string Passwd_MissingLC {
            get {
                return ResourceManager.GetString("Passwd_MissingLC", resourceCulture);
            }
        }
        
        public static string Passwd_MissingNumbers {
            get {
                return ResourceManager.GetString("Passwd_MissingNumbers", resourceCulture);
            }
        }
        
        public static string Passwd_MissingPunctuation {
            get {
                return ResourceManager.GetString("Passwd_MissingPunctuation", resourceCulture);
            }
        }
        
        public static string Passwd_MissingUC {
            get {
                return ResourceManager.GetString("Passwd_MissingUC", resourceCulture);
            }
        }
        
        public static string Passwd_MissingUnknownCharacterClass {
            get {
                return ResourceManager.GetString("Passwd_MissingUnknownCharacterClass", resourceCulture);
            }
        }
        
        public static string Passwd_MustSpecifyOld {
            get {
                return ResourceManager.GetString("Passwd_MustSpecifyOld", resourceCulture);
            }
        }
        
        public static string Passwd_NewAgain {
            get {
                return ResourceManager.GetString("Passwd_NewAgain", resourceCulture);
            }
        }
        
        public static string Passwd_NewPassword {
            get {
                return ResourceManager.GetString("Passwd_NewPassword", resourceCulture);
            }
        }
        
        public static string Passwd_OK {
            get {
                return ResourceManager.GetString("Passwd_OK", resourceCulture);
            }
        }
        
        public static string Passwd_OldPassword {
            get {
                return ResourceManager.GetString("Passwd_OldPassword", resourceCulture);
            }
        }
        
        public static string Passwd_OnlyAscii {
            get {
                return ResourceManager.GetString("Passwd_OnlyAscii", resourceCulture);
            }
        }
        
        public static string Passwd_SamePassword {
            get {
                return ResourceManager.GetString("Passwd_SamePassword", resourceCulture);
            }
        }
        
        public static string Passwd_TooLong {
            get {
                return ResourceManager.GetString("Passwd_TooLong", resourceCulture);
            }
        }
        
        public static string Passwd_TooShort {
            get {
                return ResourceManager.GetString("Passwd_TooShort", resourceCulture);
            }
        }
        
        public static string Passwd_Weak {
            get {
                return ResourceManager.GetString("Passwd_Weak", resourceCulture);
            }
        }
        
        public static string Phone_BusyNeedsReboot {
            get {
                return ResourceManager.GetString("Phone_BusyNeedsReboot", resourceCulture);
            }
        }
        
        public static string Phone_CmdNotAllowed {
            get {
                return ResourceManager.GetString("Phone_CmdNotAllowed", resourceCulture);
            }
        }
        
        public static string PhoneConnect_Level1Msg {
            get {
                return ResourceManager.GetString("PhoneConnect_Level1Msg", resourceCulture);
            }
        }
        
        public static string PhoneConnect_Level2Msg {
            get {
                return ResourceManager.GetString("PhoneConnect_Level2Msg", resourceCulture);
            }
        }
        
        public static string PhoneConnect_Level3Msg {
            get {
                return ResourceManager.GetString("PhoneConnect_Level3Msg", resourceCulture);
            }
        }
        
        public static string PhoneConnect_Reconnecting {
            get {
                return ResourceManager.GetString("PhoneConnect_Reconnecting", resourceCulture);
            }
        }
        
        public static string PhoneNumberLabel {
            get {
                return ResourceManager.GetString("PhoneNumberLabel", resourceCulture);
            }
        }
        
        public static string Pin_BadRequest {
            get {
                return ResourceManager.GetString("Pin_BadRequest", resourceCulture);
            }
        }
        
        public static string Pin_ChangeFailed {
            get {
                return ResourceManager.GetString("Pin_ChangeFailed", resourceCulture);
            }
        }
        
        public static string Pin_FailedWithReason {
            get {
                return ResourceManager.GetString("Pin_FailedWithReason", resourceCulture);
            }
        }
        
        public static string Pin_Invalid {
            get {
                return ResourceManager.GetString("Pin_Invalid", resourceCulture);
            }
        }
        
        public static string Pin_UnknownError {
            get {
                return ResourceManager.GetString("Pin_UnknownError", resourceCulture);
            }
        }
        
        public static string Presence_AtHome {
            get {
                return ResourceManager.GetString("Presence_AtHome", resourceCulture);
            }
        }
        
        public static string Presence_AtMeeting {
            get {
                return ResourceManager.GetString("Presence_AtMeeting", resourceCulture);
            }
        }
        
        public static string Presence_Away {
            get {
                return ResourceManager.GetString("Presence_Away", resourceCulture);
            }
        }
        
        public static string Presence_Busy {
            get {
                return ResourceManager.GetString("Presence_Busy", resourceCulture);
            }
        }
        
        public static string Presence_InOffice {
            get {
                return ResourceManager.GetString("Presence_InOffice", resourceCulture);
            }
        }
        
        public static string Presence_OnBusiness {
            get {
                return ResourceManager.GetString("Presence_OnBusiness", resourceCulture);
            }
        }
        
        public static string Presence_OnVacation {
            get {
                return ResourceManager.GetString("Presence_OnVacation", resourceCulture);
            }
        }
        
        public static string Presence_Unknown {
            get {
                return ResourceManager.GetString("Presence_Unknown", resourceCulture);
            }
        }
        
        public static string PressExit {
            get {
                return ResourceManager.GetString("PressExit", resourceCulture);
            }
        }
        
        public static string Queue_AgentsLoggedIn {
            get {
                return ResourceManager.GetString("Queue_AgentsLoggedIn", resourceCulture);
            }
        }
        
        public static string Queue_CallsInQueue {
            get {
                return ResourceManager.GetString("Queue_CallsInQueue", resourceCulture);
            }
        }
        
        public static string Queue_LogestWaitTime {
            get {
                return ResourceManager.GetString("Queue_LogestWaitTime", resourceCulture);
            }
        }
        
        public static string ReconfigureRestartMessage {
            get {
                return ResourceManager.GetString("ReconfigureRestartMessage", resourceCulture);
            }
        }
        
        public static string ReconfigureRestartTitle {
            get {
                return ResourceManager.GetString("ReconfigureRestartTitle", resourceCulture);
            }
        }
        
        public static string Recording_AccessDenied {
            get {
                return ResourceManager.GetString("Recording_AccessDenied", resourceCulture);
            }
        }
        
        public static string Recording_ErrorWithClick {
            get {
                return ResourceManager.GetString("Recording_ErrorWithClick", resourceCulture);
            }
        }
        
        public static string Recording_ErrorWithoutClick {
            get {
                return ResourceManager.GetString("Recording_ErrorWithoutClick", resourceCulture);
            }
        }
        
        public static string Recording_FileSystemFull {
            get {
                return ResourceManager.GetString("Recording_FileSystemFull", resourceCulture);
            }
        }
        
        public static string Recording_FileWriteStalled {
            get {
                return ResourceManager.GetString("Recording_FileWriteStalled", resourceCulture);
            }
        }
        
        public static string Recording_LowDiskSpace {
            get {
                return ResourceManager.GetString("Recording_LowDiskSpace", resourceCulture);
            }
        }
        
        public static string Recording_NetworkPathIssue {
            get {
                return ResourceManager.GetString("Recording_NetworkPathIssue", resourceCulture);
            }
        }
        
        public static string Recording_NoAudioChannel {
            get {
                return ResourceManager.GetString("Recording_NoAudioChannel", resourceCulture);
            }
        }
        
        public static string Recording_NoDirectory {
            get {
                return ResourceManager.GetString("Recording_NoDirectory", resourceCulture);
            }
        }
        
        public static string Recording_NoPackets {
            get {
                return ResourceManager.GetString("Recording_NoPackets", resourceCulture);
            }
        }
        
        public static string Recording_ProxyAudioIssue {
            get {
                return ResourceManager.GetString("Recording_ProxyAudioIssue", resourceCulture);
            }
        }
        
        public static string Recording_RecordingFailure {
            get {
                return ResourceManager.GetString("Recording_RecordingFailure", resourceCulture);
            }
        }
        
        public static string RecordingError_Browse {
            get {
                return ResourceManager.GetString("RecordingError_Browse", resourceCulture);
            }
        }
        
        public static string RecordingError_BrowseTitle {
            get {
                return ResourceManager.GetString("RecordingError_BrowseTitle", resourceCulture);
            }
        }
        
        public static string RecordingError_Cancel {
            get {
                return ResourceManager.GetString("RecordingError_Cancel", resourceCulture);
            }
        }
        
        public static string RecordingError_Canceling {
            get {
                return ResourceManager.GetString("RecordingError_Canceling", resourceCulture);
            }
        }
        
        public static string RecordingError_Message1 {
            get {
                return ResourceManager.GetString("RecordingError_Message1", resourceCulture);
            }
        }
        
        public static string RecordingError_Message3 {
            get {
                return ResourceManager.GetString("RecordingError_Message3", resourceCulture);
            }
        }
        
        public static string RecordingError_Message3WithBrowse {
            get {
                return ResourceManager.GetString("RecordingError_Message3WithBrowse", resourceCulture);
            }
        }
        
        public static string RecordingError_Title {
            get {
                return ResourceManager.GetString("RecordingError_Title", resourceCulture);
            }
        }
        
        public static string RingtoneFamily1 {
            get {
                return ResourceManager.GetString("RingtoneFamily1", resourceCulture);
            }
        }
        
        public static string RingtoneFamily2 {
            get {
                return ResourceManager.GetString("RingtoneFamily2", resourceCulture);
            }
        }
        
        public static string RingtoneFamily3 {
            get {
                return ResourceManager.GetString("RingtoneFamily3", resourceCulture);
            }
        }
        
        public static string RingtoneFamily4 {
            get {
                return ResourceManager.GetString("RingtoneFamily4", resourceCulture);
            }
        }
        
        public static string RingtoneFamily5 {
            get {
                return ResourceManager.GetString("RingtoneFamily5", resourceCulture);
            }
        }
        
        public static string RingtoneFamily6 {
            get {
                return ResourceManager.GetString("RingtoneFamily6", resourceCulture);
            }
        }
        
        public static string RingtoneFamily7 {
            get {
                return ResourceManager.GetString("RingtoneFamily7", resourceCulture);
            }
        }
    }
}
