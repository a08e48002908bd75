namespace Fensatix.Interact.UI {
    public partial class UIStrings {
        
        public static string CallEntry_CidDnisNameOrNumOnlyDisplay {
            get {
                return ResourceManager.GetString("CallEntry_CidDnisNameOrNumOnlyDisplay", resourceCulture);
            }
        }
        
        public static string CallEntry_Conference {
            get {
                return ResourceManager.GetString("CallEntry_Conference", resourceCulture);
            }
        }
        
        public static string CallEntry_DialAdditional {
            get {
                return ResourceManager.GetString("CallEntry_DialAdditional", resourceCulture);
            }
        }
        
        public static string CallEntry_Dialing {
            get {
                return ResourceManager.GetString("CallEntry_Dialing", resourceCulture);
            }
        }
        
        public static string CallEntry_DropOutXfer {
            get {
                return ResourceManager.GetString("CallEntry_DropOutXfer", resourceCulture);
            }
        }
        
        public static string CallEntry_EndConference {
            get {
                return ResourceManager.GetString("CallEntry_EndConference", resourceCulture);
            }
        }
        
        public static string CallEntry_Hold {
            get {
                return ResourceManager.GetString("CallEntry_Hold", resourceCulture);
            }
        }
        
        public static string CallEntry_Ignore {
            get {
                return ResourceManager.GetString("CallEntry_Ignore", resourceCulture);
            }
        }
        
        public static string CallEntry_InConference {
            get {
                return ResourceManager.GetString("CallEntry_InConference", resourceCulture);
            }
        }
        
        public static string CallEntry_More {
            get {
                return ResourceManager.GetString("CallEntry_More", resourceCulture);
            }
        }
        
        public static string CallEntry_MyVMXfer {
            get {
                return ResourceManager.GetString("CallEntry_MyVMXfer", resourceCulture);
            }
        }
        
        public static string CallEntry_MyVMXferring {
            get {
                return ResourceManager.GetString("CallEntry_MyVMXferring", resourceCulture);
            }
        }
        
        public static string CallEntry_OnBridgedHold {
            get {
                return ResourceManager.GetString("CallEntry_OnBridgedHold", resourceCulture);
            }
        }
        
        public static string CallEntry_OnHold {
            get {
                return ResourceManager.GetString("CallEntry_OnHold", resourceCulture);
            }
        }
        
        public static string CallEntry_OnPrivateHold {
            get {
                return ResourceManager.GetString("CallEntry_OnPrivateHold", resourceCulture);
            }
        }
        
        public static string CallEntry_Park {
            get {
                return ResourceManager.GetString("CallEntry_Park", resourceCulture);
            }
        }
        
        public static string CallEntry_Parked {
            get {
                return ResourceManager.GetString("CallEntry_Parked", resourceCulture);
            }
        }
        
        public static string CallEntry_ParkedFor {
            get {
                return ResourceManager.GetString("CallEntry_ParkedFor", resourceCulture);
            }
        }
        
        public static string CallEntry_ParkedOn {
            get {
                return ResourceManager.GetString("CallEntry_ParkedOn", resourceCulture);
            }
        }
        
        public static string CallEntry_ParkingTo {
            get {
                return ResourceManager.GetString("CallEntry_ParkingTo", resourceCulture);
            }
        }
        
        public static string CallEntry_ParkTo {
            get {
                return ResourceManager.GetString("CallEntry_ParkTo", resourceCulture);
            }
        }
        
        public static string CallEntry_Private {
            get {
                return ResourceManager.GetString("CallEntry_Private", resourceCulture);
            }
        }
        
        public static string CallEntry_Public {
            get {
                return ResourceManager.GetString("CallEntry_Public", resourceCulture);
            }
        }
        
        public static string CallEntry_Recording {
            get {
                return ResourceManager.GetString("CallEntry_Recording", resourceCulture);
            }
        }
        
        public static string CallEntry_RedirectToVm {
            get {
                return ResourceManager.GetString("CallEntry_RedirectToVm", resourceCulture);
            }
        }
        
        public static string CallEntry_Release {
            get {
                return ResourceManager.GetString("CallEntry_Release", resourceCulture);
            }
        }
        
        public static string CallEntry_ReleaseCall {
            get {
                return ResourceManager.GetString("CallEntry_ReleaseCall", resourceCulture);
            }
        }
        
        public static string CallEntry_Resume {
            get {
                return ResourceManager.GetString("CallEntry_Resume", resourceCulture);
            }
        }
        
        public static string CallEntry_Retrieve {
            get {
                return ResourceManager.GetString("CallEntry_Retrieve", resourceCulture);
            }
        }
        
        public static string CallEntry_RetrievePark {
            get {
                return ResourceManager.GetString("CallEntry_RetrievePark", resourceCulture);
            }
        }
        
        public static string CallEntry_Ringing {
            get {
                return ResourceManager.GetString("CallEntry_Ringing", resourceCulture);
            }
        }
        
        public static string CallEntry_StartRecording {
            get {
                return ResourceManager.GetString("CallEntry_StartRecording", resourceCulture);
            }
        }
        
        public static string CallEntry_StopRecording {
            get {
                return ResourceManager.GetString("CallEntry_StopRecording", resourceCulture);
            }
        }
        
        public static string CallEntry_Transfer {
            get {
                return ResourceManager.GetString("CallEntry_Transfer", resourceCulture);
            }
        }
        
        public static string CallEntry_TryAgain {
            get {
                return ResourceManager.GetString("CallEntry_TryAgain", resourceCulture);
            }
        }
        
        public static string CallEntry_VMXfer {
            get {
                return ResourceManager.GetString("CallEntry_VMXfer", resourceCulture);
            }
        }
        
        public static string CallEntry_VMXferring {
            get {
                return ResourceManager.GetString("CallEntry_VMXferring", resourceCulture);
            }
        }
        
        public static string CallHistDetails_AddContact {
            get {
                return ResourceManager.GetString("CallHistDetails_AddContact", resourceCulture);
            }
        }
        
        public static string CallHistDetails_AvgJitter {
            get {
                return ResourceManager.GetString("CallHistDetails_AvgJitter", resourceCulture);
            }
        }
        
        public static string CallHistDetails_AvgPacketLoss {
            get {
                return ResourceManager.GetString("CallHistDetails_AvgPacketLoss", resourceCulture);
            }
        }
        
        public static string CallHistDetails_DeleteEntry {
            get {
                return ResourceManager.GetString("CallHistDetails_DeleteEntry", resourceCulture);
            }
        }
        
        public static string CallHistDetails_DnisName {
            get {
                return ResourceManager.GetString("CallHistDetails_DnisName", resourceCulture);
            }
        }
        
        public static string CallHistDetails_DnisNumber {
            get {
                return ResourceManager.GetString("CallHistDetails_DnisNumber", resourceCulture);
            }
        }
        
        public static string CallHistDetails_FairNetworkQuality {
            get {
                return ResourceManager.GetString("CallHistDetails_FairNetworkQuality", resourceCulture);
            }
        }
        
        public static string CallHistDetails_GoodNetworkQuality {
            get {
                return ResourceManager.GetString("CallHistDetails_GoodNetworkQuality", resourceCulture);
            }
        }
        
        public static string CallHistDetails_Jitter {
            get {
                return ResourceManager.GetString("CallHistDetails_Jitter", resourceCulture);
            }
        }
        
        public static string CallHistDetails_NetworkQuality {
            get {
                return ResourceManager.GetString("CallHistDetails_NetworkQuality", resourceCulture);
            }
        }
        
        public static string CallHistDetails_PacketLoss {
            get {
                return ResourceManager.GetString("CallHistDetails_PacketLoss", resourceCulture);
            }
        }
        
        public static string CallHistDetails_PacketsRxed {
            get {
                return ResourceManager.GetString("CallHistDetails_PacketsRxed", resourceCulture);
            }
        }
        
        public static string CallHistDetails_PacketsTxed {
            get {
                return ResourceManager.GetString("CallHistDetails_PacketsTxed", resourceCulture);
            }
        }
        
        public static string CallHistDetails_PoorNetworkQuality {
            get {
                return ResourceManager.GetString("CallHistDetails_PoorNetworkQuality", resourceCulture);
            }
        }
        
        public static string CallHistDetails_Title {
            get {
                return ResourceManager.GetString("CallHistDetails_Title", resourceCulture);
            }
        }
        
        public static string CallHistory_AnsweredElsewhere {
            get {
                return ResourceManager.GetString("CallHistory_AnsweredElsewhere", resourceCulture);
            }
        }
        
        public static string CallHistory_Busy {
            get {
                return ResourceManager.GetString("CallHistory_Busy", resourceCulture);
            }
        }
        
        public static string CallHistory_CallEnded {
            get {
                return ResourceManager.GetString("CallHistory_CallEnded", resourceCulture);
            }
        }
        
        public static string CallHistory_CheckNumber {
            get {
                return ResourceManager.GetString("CallHistory_CheckNumber", resourceCulture);
            }
        }
        
        public static string CallHistory_Clear {
            get {
                return ResourceManager.GetString("CallHistory_Clear", resourceCulture);
            }
        }
        
        public static string CallHistory_DeleteAllPrompt {
            get {
                return ResourceManager.GetString("CallHistory_DeleteAllPrompt", resourceCulture);
            }
        }
        
        public static string CallHistory_DeleteAllTitle {
            get {
                return ResourceManager.GetString("CallHistory_DeleteAllTitle", resourceCulture);
            }
        }
        
        public static string CallHistory_Duration {
            get {
                return ResourceManager.GetString("CallHistory_Duration", resourceCulture);
            }
        }
        
        public static string CallHistory_MissedCall {
            get {
                return ResourceManager.GetString("CallHistory_MissedCall", resourceCulture);
            }
        }
        
        public static string CallHistory_NoAnswer {
            get {
                return ResourceManager.GetString("CallHistory_NoAnswer", resourceCulture);
            }
        }
        
        public static string CallHistory_Parked {
            get {
                return ResourceManager.GetString("CallHistory_Parked", resourceCulture);
            }
        }
        
        public static string CallHistory_ParkedAtOrbit {
            get {
                return ResourceManager.GetString("CallHistory_ParkedAtOrbit", resourceCulture);
            }
        }
        
        public static string CallHistory_Transferred {
            get {
                return ResourceManager.GetString("CallHistory_Transferred", resourceCulture);
            }
        }
        
        public static string CallHistoryDetails_LocalStatistics {
            get {
                return ResourceManager.GetString("CallHistoryDetails_LocalStatistics", resourceCulture);
            }
        }
        
        public static string CallHistoryDetails_NA {
            get {
                return ResourceManager.GetString("CallHistoryDetails_NA", resourceCulture);
            }
        }
        
        public static string CallHistoryDetails_PacketLossRate {
            get {
                return ResourceManager.GetString("CallHistoryDetails_PacketLossRate", resourceCulture);
            }
        }
        
        public static string CallHistoryDetails_RemoteStatistics {
            get {
                return ResourceManager.GetString("CallHistoryDetails_RemoteStatistics", resourceCulture);
            }
        }
        
        public static string CallHistoryDetails_StationStatistics {
            get {
                return ResourceManager.GetString("CallHistoryDetails_StationStatistics", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string ChangeSleepModePrompt {
            get {
                return ResourceManager.GetString("ChangeSleepModePrompt", resourceCulture);
            }
        }
        
        public static string ChangeSleepModePrompt_Title {
            get {
                return ResourceManager.GetString("ChangeSleepModePrompt_Title", resourceCulture);
            }
        }
        
        public static string ChangeThemePrompt {
            get {
                return ResourceManager.GetString("ChangeThemePrompt", resourceCulture);
            }
        }
        
        public static string ChangeThemePrompt_Title {
            get {
                return ResourceManager.GetString("ChangeThemePrompt_Title", resourceCulture);
            }
        }
        
        public static string Config_ActiveCalls {
            get {
                return ResourceManager.GetString("Config_ActiveCalls", resourceCulture);
            }
        }
        
        public static string Config_Apply {
            get {
                return ResourceManager.GetString("Config_Apply", resourceCulture);
            }
        }
        
        public static string Config_Browse {
            get {
                return ResourceManager.GetString("Config_Browse", resourceCulture);
            }
        }
        
        public static string Config_Cancel {
            get {
                return ResourceManager.GetString("Config_Cancel", resourceCulture);
            }
        }
        
        public static string Config_CellSize {
            get {
                return ResourceManager.GetString("Config_CellSize", resourceCulture);
            }
        }
        
        public static string Config_CellSpacing {
            get {
                return ResourceManager.GetString("Config_CellSpacing", resourceCulture);
            }
        }
        
        public static string Config_Cmd {
            get {
                return ResourceManager.GetString("Config_Cmd", resourceCulture);
            }
        }
        
        public static string Config_ConduitDecisionNeededFootnote {
            get {
                return ResourceManager.GetString("Config_ConduitDecisionNeededFootnote", resourceCulture);
            }
        }
        
        public static string Config_ConduitsDisplayAll {
            get {
                return ResourceManager.GetString("Config_ConduitsDisplayAll", resourceCulture);
            }
        }
        
        public static string Config_ConduitsDisplayNone {
            get {
                return ResourceManager.GetString("Config_ConduitsDisplayNone", resourceCulture);
            }
        }
        
        public static string Config_ConduitsDisplyLocal {
            get {
                return ResourceManager.GetString("Config_ConduitsDisplyLocal", resourceCulture);
            }
        }
        
        public static string Config_ConduitsImagesShared {
            get {
                return ResourceManager.GetString("Config_ConduitsImagesShared", resourceCulture);
            }
        }
        
        public static string Config_ConduitsLocallyAvailable {
            get {
                return ResourceManager.GetString("Config_ConduitsLocallyAvailable", resourceCulture);
            }
        }
        
        public static string Config_ConduitsNotDisplayed {
            get {
                return ResourceManager.GetString("Config_ConduitsNotDisplayed", resourceCulture);
            }
        }
        
        public static string Config_ConduitsNumberContacts {
            get {
                return ResourceManager.GetString("Config_ConduitsNumberContacts", resourceCulture);
            }
        }
        
        public static string Config_ConduitsSharedGlobally {
            get {
                return ResourceManager.GetString("Config_ConduitsSharedGlobally", resourceCulture);
            }
        }
        
        public static string Config_ConduitsSourceName {
            get {
                return ResourceManager.GetString("Config_ConduitsSourceName", resourceCulture);
            }
        }
        
        public static string Config_ConduitsTitle {
            get {
                return ResourceManager.GetString("Config_ConduitsTitle", resourceCulture);
            }
        }
        
        public static string Config_ContactAccountsStillLoading {
            get {
                return ResourceManager.GetString("Config_ContactAccountsStillLoading", resourceCulture);
            }
        }
        
        public static string Config_ContactChooseAccountSettingsButton {
            get {
                return ResourceManager.GetString("Config_ContactChooseAccountSettingsButton", resourceCulture);
            }
        }
        
        public static string Config_ContactDisplaySettings {
            get {
                return ResourceManager.GetString("Config_ContactDisplaySettings", resourceCulture);
            }
        }
        
        public static string Config_ContactEmail {
            get {
                return ResourceManager.GetString("Config_ContactEmail", resourceCulture);
            }
        }
        
        public static string Config_ContactInformationDescription {
            get {
                return ResourceManager.GetString("Config_ContactInformationDescription", resourceCulture);
            }
        }
        
        public static string Config_ContactInformationSection {
            get {
                return ResourceManager.GetString("Config_ContactInformationSection", resourceCulture);
            }
        }
        
        public static string Config_ContactName {
            get {
                return ResourceManager.GetString("Config_ContactName", resourceCulture);
            }
        }
        
        public static string Config_ContactRefresh {
            get {
                return ResourceManager.GetString("Config_ContactRefresh", resourceCulture);
            }
        }
        
        public static string Config_ContactReseller {
            get {
                return ResourceManager.GetString("Config_ContactReseller", resourceCulture);
            }
        }
        
        public static string Config_Contacts {
            get {
                return ResourceManager.GetString("Config_Contacts", resourceCulture);
            }
        }
        
        public static string Config_ContactsAccountsOnOtherDevicesTitle {
            get {
                return ResourceManager.GetString("Config_ContactsAccountsOnOtherDevicesTitle", resourceCulture);
            }
        }
        
        public static string Config_ContactsAccountsOnThisDeviceTitle {
            get {
                return ResourceManager.GetString("Config_ContactsAccountsOnThisDevice", resourceCulture);
            }
        }
        
        public static string Config_ContactsCustomAccount {
            get {
                return ResourceManager.GetString("Config_ContactsCustomAccount", resourceCulture);
            }
        }
        
        public static string Config_ContactsEditAccountSettingsButton {
            get {
                return ResourceManager.GetString("Config_ContactsEditAccountSettingsButton", resourceCulture);
            }
        }
        
        public static string Config_ContactsExportCsvButton {
            get {
                return ResourceManager.GetString("Config_ContactsExportCsvButton", resourceCulture);
            }
        }
    }
}
