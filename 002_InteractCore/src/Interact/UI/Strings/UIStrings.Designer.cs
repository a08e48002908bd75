namespace Fensatix.Interact.UI {
    public partial class UIStrings {

        public static string Context_Delete {
            get {
                return ResourceManager.GetString("Context_Delete", resourceCulture);
            }
        }

        public static string Context_DeleteHistoryAll {
            get {
                return ResourceManager.GetString("Context_DeleteHistoryAll", resourceCulture);
            }
        }

        public static string Context_DeleteHistoryEntry {
            get {
                return ResourceManager.GetString("Context_DeleteHistoryEntry", resourceCulture);
            }
        }

        public static string Context_DeleteVoicemail {
            get {
                return ResourceManager.GetString("Context_DeleteVoicemail", resourceCulture);
            }
        }

        public static string Context_Details {
            get {
                return ResourceManager.GetString("Context_Details", resourceCulture);
            }
        }

        public static string Context_Dial {
            get {
                return ResourceManager.GetString("Context_Dial", resourceCulture);
            }
        }

        public static string Context_Dismiss {
            get {
                return ResourceManager.GetString("Context_Dismiss", resourceCulture);
            }
        }

        public static string Context_Edit {
            get {
                return ResourceManager.GetString("Context_Edit", resourceCulture);
            }
        }

        public static string Context_End {
            get {
                return ResourceManager.GetString("Context_End", resourceCulture);
            }
        }

        public static string Context_Exit {
            get {
                return ResourceManager.GetString("Context_Exit", resourceCulture);
            }
        }

        public static string Context_Favorite {
            get {
                return ResourceManager.GetString("Context_Favorite", resourceCulture);
            }
        }

        public static string Context_Hide {
            get {
                return ResourceManager.GetString("Context_Hide", resourceCulture);
            }
        }

        public static string Context_Intercom {
            get {
                return ResourceManager.GetString("Context_Intercom", resourceCulture);
            }
        }

        public static string Context_Logout {
            get {
                return ResourceManager.GetString("Context_Logout", resourceCulture);
            }
        }

        public static string Context_MarkNew {
            get {
                return ResourceManager.GetString("Context_MarkNew", resourceCulture);
            }
        }

        public static string Context_MarkRead {
            get {
                return ResourceManager.GetString("Context_MarkRead", resourceCulture);
            }
        }

        public static string Context_Mute {
            get {
                return ResourceManager.GetString("Context_Mute", resourceCulture);
            }
        }

        public static string Context_NotifyAvailable {
            get {
                return ResourceManager.GetString("Context_NotifyAvailable", resourceCulture);
            }
        }

        public static string Context_NotifyMeOnPark {
            get {
                return ResourceManager.GetString("Context_NotifyMeOnPark", resourceCulture);
            }
        }

        public static string Context_Open {
            get {
                return ResourceManager.GetString("Context_Open", resourceCulture);
            }
        }

        public static string Context_Options {
            get {
                return ResourceManager.GetString("Context_Options", resourceCulture);
            }
        }

        public static string Context_Park {
            get {
                return ResourceManager.GetString("Context_Park", resourceCulture);
            }
        }

        public static string Context_ParkTo {
            get {
                return ResourceManager.GetString("Context_ParkTo", resourceCulture);
            }
        }

        public static string Context_RefreshContacts {
            get {
                return ResourceManager.GetString("Context_RefreshContacts", resourceCulture);
            }
        }

        public static string Context_Reset {
            get {
                return ResourceManager.GetString("Context_Reset", resourceCulture);
            }
        }

        public static string Context_Settings {
            get {
                return ResourceManager.GetString("Context_Settings", resourceCulture);
            }
        }

        public static string Context_Setup {
            get {
                return ResourceManager.GetString("Context_Setup", resourceCulture);
            }
        }

        public static string Context_Show {
            get {
                return ResourceManager.GetString("Context_Show", resourceCulture);
            }
        }

        public static string Context_Silence {
            get {
                return ResourceManager.GetString("Context_Silence", resourceCulture);
            }
        }

        public static string Context_Supervise {
            get {
                return ResourceManager.GetString("Context_Supervise", resourceCulture);
            }
        }

        public static string Context_SuperviseBarge {
            get {
                return ResourceManager.GetString("Context_SuperviseBarge", resourceCulture);
            }
        }

        public static string Context_SuperviseMonitor {
            get {
                return ResourceManager.GetString("Context_SuperviseMonitor", resourceCulture);
            }
        }

        public static string Context_SuperviseWhisper {
            get {
                return ResourceManager.GetString("Context_SuperviseWhisper", resourceCulture);
            }
        }

        public static string Context_Update {
            get {
                return ResourceManager.GetString("Context_Update", resourceCulture);
            }
        }

        public static string Context_UpdateImage {
            get {
                return ResourceManager.GetString("Context_UpdateImage", resourceCulture);
            }
        }

        public static string Context_VMXfer {
            get {
                return ResourceManager.GetString("Context_VMXfer", resourceCulture);
            }
        }

        public static string ContextMenu_Copy {
            get {
                return ResourceManager.GetString("ContextMenu_Copy", resourceCulture);
            }
        }

        public static string ContextMenu_Cut {
            get {
                return ResourceManager.GetString("ContextMenu_Cut", resourceCulture);
            }
        }

        public static string ContextMenu_Delete {
            get {
                return ResourceManager.GetString("ContextMenu_Delete", resourceCulture);
            }
        }

        public static string ContextMenu_Paste {
            get {
                return ResourceManager.GetString("ContextMenu_Paste", resourceCulture);
            }
        }

        public static string ContextMenu_PasteWithInsert {
            get {
                return ResourceManager.GetString("ContextMenu_PasteWithInsert", resourceCulture);
            }
        }

        public static string ContextMenu_SelectAll {
            get {
                return ResourceManager.GetString("ContextMenu_SelectAll", resourceCulture);
            }
        }

        public static string ContextMenu_Undo {
            get {
                return ResourceManager.GetString("ContextMenu_Undo", resourceCulture);
            }
        }
        
        public static string Control_DND {
            get {
                return ResourceManager.GetString("Control_DND", resourceCulture);
            }
        }
        
        public static string Control_Mute {
            get {
                return ResourceManager.GetString("Control_Mute", resourceCulture);
            }
        }

        public static string CustomerExperienceImprovement_Short {
            get {
                return ResourceManager.GetString("CustomerExperienceImprovement_Short", resourceCulture);
            }
        }

        public static string CustomerExperienceImprovement_Title {
            get {
                return ResourceManager.GetString("CustomerExperienceImprovement_Title", resourceCulture);
            }
        }

        public static string DialPrompt_CantHoldMessage {
            get {
                return ResourceManager.GetString("DialPrompt_CantHoldMessage", resourceCulture);
            }
        }

        public static string DialPrompt_DialInCall {
            get {
                return ResourceManager.GetString("DialPrompt_DialInCall", resourceCulture);
            }
        }

        public static string DialPrompt_HoldAndDial {
            get {
                return ResourceManager.GetString("DialPrompt_HoldAndDial", resourceCulture);
            }
        }

        public static string DialPrompt_Message {
            get {
                return ResourceManager.GetString("DialPrompt_Message", resourceCulture);
            }
        }

        public static string DialPrompt_Title {
            get {
                return ResourceManager.GetString("DialPrompt_Title", resourceCulture);
            }
        }

        public static string DialPrompt_Wait {
            get {
                return ResourceManager.GetString("DialPrompt_Wait", resourceCulture);
            }
        }

        public static string DialPrompt_WaitTitle {
            get {
                return ResourceManager.GetString("DialPrompt_WaitTitle", resourceCulture);
            }
        }

        public static string DisabledToolTipMessage {
            get {
                return ResourceManager.GetString("DisabledToolTipMessage", resourceCulture);
            }
        }

        public static string DisplayLocation_Center {
            get {
                return ResourceManager.GetString("DisplayLocation_Center", resourceCulture);
            }
        }

        public static string DisplayLocation_LowerLeft {
            get {
                return ResourceManager.GetString("DisplayLocation_LowerLeft", resourceCulture);
            }
        }

        public static string DisplayLocation_LowerRight {
            get {
                return ResourceManager.GetString("DisplayLocation_LowerRight", resourceCulture);
            }
        }

        public static string DisplayLocation_UpperLeft {
            get {
                return ResourceManager.GetString("DisplayLocation_UpperLeft", resourceCulture);
            }
        }

        public static string DisplayLocation_UpperRight {
            get {
                return ResourceManager.GetString("DisplayLocation_UpperRight", resourceCulture);
            }
        }

        public static string DropTargets_AttendedTip {
            get {
                return ResourceManager.GetString("DropTargets_AttendedTip", resourceCulture);
            }
        }

        public static string DropTargets_AttendedXfer {
            get {
                return ResourceManager.GetString("DropTargets_AttendedXfer", resourceCulture);
            }
        }

        public static string DropTargets_BlindTip {
            get {
                return ResourceManager.GetString("DropTargets_BlindTip", resourceCulture);
            }
        }

        public static string DropTargets_BlindXfer {
            get {
                return ResourceManager.GetString("DropTargets_BlindXfer", resourceCulture);
            }
        }

        public static string DropTargets_Park {
            get {
                return ResourceManager.GetString("DropTargets_Park", resourceCulture);
            }
        }

        public static string DropTargets_ParkTip {
            get {
                return ResourceManager.GetString("DropTargets_ParkTip", resourceCulture);
            }
        }

        public static string DropTargets_ParkTo {
            get {
                return ResourceManager.GetString("DropTargets_ParkTo", resourceCulture);
            }
        }

        public static string DropTargets_ParkToSelf {
            get {
                return ResourceManager.GetString("DropTargets_ParkToSelf", resourceCulture);
            }
        }

        public static string DropTargets_VmTip {
            get {
                return ResourceManager.GetString("DropTargets_VmTip", resourceCulture);
            }
        }

        public static string DropTargets_VmXfer {
            get {
                return ResourceManager.GetString("DropTargets_VmXfer", resourceCulture);
            }
        }

        public static string Error_BadLoggedOnUser {
            get {
                return ResourceManager.GetString("Error_BadLoggedOnUser", resourceCulture);
            }
        }

        public static string Error_BadPhoneConfig {
            get {
                return ResourceManager.GetString("Error_BadPhoneConfig", resourceCulture);
            }
        }

        public static string Error_HandsetSelectionCancelled {
            get {
                return ResourceManager.GetString("Error_HandsetSelectionCancelled", resourceCulture);
            }
        }

        public static string Error_IncompatibleVersion {
            get {
                return ResourceManager.GetString("Error_IncompatibleVersion", resourceCulture);
            }
        }

        public static string Error_InstallerNotFound {
            get {
                return ResourceManager.GetString("Error_InstallerNotFound", resourceCulture);
            }
        }

        public static string Error_InternalError {
            get {
                return ResourceManager.GetString("Error_InternalError", resourceCulture);
            }
        }

        public static string Error_InternalException {
            get {
                return ResourceManager.GetString("Error_InternalException", resourceCulture);
            }
        }

        public static string Error_LicenseRetrievalFailure {
            get {
                return ResourceManager.GetString("Error_LicenseRetrievalFailure", resourceCulture);
            }
        }

        public static string Error_LoginFailure {
            get {
                return ResourceManager.GetString("Error_LoginFailure", resourceCulture);
            }
        }

        public static string Error_NetworkFailure {
            get {
                return ResourceManager.GetString("Error_NetworkFailure", resourceCulture);
            }
        }

        public static string Error_NonRegisteredPhone {
            get {
                return ResourceManager.GetString("Error_NonRegisteredPhone", resourceCulture);
            }
        }

        public static string Error_NoPhone {
            get {
                return ResourceManager.GetString("Error_NoPhone", resourceCulture);
            }
        }

        public static string Error_NoPhoneConnection {
            get {
                return ResourceManager.GetString("Error_NoPhoneConnection", resourceCulture);
            }
        }

        public static string Error_NoServerConnection {
            get {
                return ResourceManager.GetString("Error_NoServerConnection", resourceCulture);
            }
        }

        public static string Error_NoSoftphoneLicensesAvailable {
            get {
                return ResourceManager.GetString("Error_NoSoftphoneLicensesAvailable", resourceCulture);
            }
        }

        public static string Error_OldServerVersion {
            get {
                return ResourceManager.GetString("Error_OldServerVersion", resourceCulture);
            }
        }

        public static string Error_OwnerMismatch {
            get {
                return ResourceManager.GetString("Error_OwnerMismatch", resourceCulture);
            }
        }

        public static string Error_PasswordChangeRequired {
            get {
                return ResourceManager.GetString("Error_PasswordChangeRequired", resourceCulture);
            }
        }

        public static string Error_PasswordWipe {
            get {
                return ResourceManager.GetString("Error_PasswordWipe", resourceCulture);
            }
        }

        public static string Error_PhoneConnectionLost {
            get {
                return ResourceManager.GetString("Error_PhoneConnectionLost", resourceCulture);
            }
        }

        public static string Error_PhoneInUse {
            get {
                return ResourceManager.GetString("Error_PhoneInUse", resourceCulture);
            }
        }

        public static string Error_PortalCheckFailed {
            get {
                return ResourceManager.GetString("Error_PortalCheckFailed", resourceCulture);
            }
        }

        public static string Error_ReloginRequired {
            get {
                return ResourceManager.GetString("Error_ReloginRequired", resourceCulture);
            }
        }

        public static string Error_RestartFailure {
            get {
                return ResourceManager.GetString("Error_RestartFailure", resourceCulture);
            }
        }

        public static string Error_RestartFailure_Title {
            get {
                return ResourceManager.GetString("Error_RestartFailure_Title", resourceCulture);
            }
        }

        public static string Error_SocketClosed {
            get {
                return ResourceManager.GetString("Error_SocketClosed", resourceCulture);
            }
        }

        public static string Error_SoftphoneExecutableNotFound {
            get {
                return ResourceManager.GetString("Error_SoftphoneExecutableNotFound", resourceCulture);
            }
        }

        public static string Error_SoftphoneInstallFailed {
            get {
                return ResourceManager.GetString("Error_SoftphoneInstallFailed", resourceCulture);
            }
        }

        public static string Error_SoftphoneNoLicenseMatch {
            get {
                return ResourceManager.GetString("Error_SoftphoneNoLicenseMatch", resourceCulture);
            }
        }

        public static string Error_SoftphonePrepareFailure {
            get {
                return ResourceManager.GetString("Error_SoftphonePrepareFailure", resourceCulture);
            }
        }

        public static string Error_SoftphonePrepareFailureNoOpenPcpPorts {
            get {
                return ResourceManager.GetString("Error_SoftphonePrepareFailureNoOpenPcpPorts", resourceCulture);
            }
        }

        public static string Error_SoftphonePrepareSipBatchsFail {
            get {
                return ResourceManager.GetString("Error_SoftphonePrepareSipBatchsFail", resourceCulture);
            }
        }

        public static string Error_SoftphonePrereqNeedsUpgrade {
            get {
                return ResourceManager.GetString("Error_SoftphonePrereqNeedsUpgrade", resourceCulture);
            }
        }

        public static string Error_SoftphonePrereqNotFound {
            get {
                return ResourceManager.GetString("Error_SoftphonePrereqNotFound", resourceCulture);
            }
        }

        public static string Error_SoftphoneValidateLicenseFail {
            get {
                return ResourceManager.GetString("Error_SoftphoneValidateLicenseFail", resourceCulture);
            }
        }

        public static string Error_SyncInstallFailed {
            get {
                return ResourceManager.GetString("Error_SyncInstallFailed", resourceCulture);
            }
        }

        public static string Error_UnknownAssemblyLocation {
            get {
                return ResourceManager.GetString("Error_UnknownAssemblyLocation", resourceCulture);
            }
        }

        public static string Filters_NoEnteries {
            get {
                return ResourceManager.GetString("Filters_NoEnteries", resourceCulture);
            }
        }

        public static string Filters_NoFavorites {
            get {
                return ResourceManager.GetString("Filters_NoFavorites", resourceCulture);
            }
        }
    }
}
