namespace Fensatix.Interact.UI {
    public partial class UIStrings {

        public static string Filters_NoFilterSelected {
            get {
                return ResourceManager.GetString("Filters_NoFilterSelected", resourceCulture);
            }
        }
        
        public static string Filters_NoMatches {
            get {
                return ResourceManager.GetString("Filters_NoMatches", resourceCulture);
            }
        }

        public static string Filters_NoMessages {
            get {
                return ResourceManager.GetString("Filters_NoMessages", resourceCulture);
            }
        }

        public static string Footnote {
            get {
                return ResourceManager.GetString("Footnote", resourceCulture);
            }
        }

        public static string Framework_About {
            get {
                return ResourceManager.GetString("Framework_About", resourceCulture);
            }
        }

        public static string Framework_ActiveCalls {
            get {
                return ResourceManager.GetString("Framework_ActiveCalls", resourceCulture);
            }
        }
        
        public static string Framework_Advertising {
            get {
                return ResourceManager.GetString("Framework_Advertising", resourceCulture);
            }
        }

        public static string Framework_Agents {
            get {
                return ResourceManager.GetString("Framework_Agents", resourceCulture);
            }
        }

        public static string Framework_All {
            get {
                return ResourceManager.GetString("Framework_All", resourceCulture);
            }
        }
        
        public static string Framework_CallHistory {
            get {
                return ResourceManager.GetString("Framework_CallHistory", resourceCulture);
            }
        }

        public static string Framework_ChangePassword {
            get {
                return ResourceManager.GetString("Framework_ChangePassword", resourceCulture);
            }
        }
        
        public static string Framework_ChangePin {
            get {
                return ResourceManager.GetString("Framework_ChangePin", resourceCulture);
            }
        }
        
        public static string Framework_Clear {
            get {
                return ResourceManager.GetString("Framework_Clear", resourceCulture);
            }
        }

        public static string Framework_ColorTheme {
            get {
                return ResourceManager.GetString("Framework_ColorTheme", resourceCulture);
            }
        }

        public static string Framework_CompanyName {
            get {
                return ResourceManager.GetString("Framework_CompanyName", resourceCulture);
            }
        }

        public static string Framework_Conference {
            get {
                return ResourceManager.GetString("Framework_Conference", resourceCulture);
            }
        }
        
        public static string Framework_Contacts {
            get {
                return ResourceManager.GetString("Framework_Contacts", resourceCulture);
            }
        }

        public static string Framework_ContainsString {
            get {
                return ResourceManager.GetString("Framework_ContainsString", resourceCulture);
            }
        }
        
        public static string Framework_CurrentCalls {
            get {
                return ResourceManager.GetString("Framework_CurrentCalls", resourceCulture);
            }
        }

        public static string Framework_DarkTheme {
            get {
                return ResourceManager.GetString("Framework_DarkTheme", resourceCulture);
            }
        }

        public static string Framework_DateTime {
            get {
                return ResourceManager.GetString("Framework_DateTime", resourceCulture);
            }
        }

        public static string Framework_Dialpad {
            get {
                return ResourceManager.GetString("Framework_Dialpad", resourceCulture);
            }
        }

        public static string Framework_DisplayOrder {
            get {
                return ResourceManager.GetString("Framework_DisplayOrder", resourceCulture);
            }
        }

        public static string Framework_DisplayVisibility {
            get {
                return ResourceManager.GetString("Framework_DisplayVisibility", resourceCulture);
            }
        }
        
        public static string Framework_Exit {
            get {
                return ResourceManager.GetString("Framework_Exit", resourceCulture);
            }
        }
        
        public static string Framework_FirstName {
            get {
                return ResourceManager.GetString("Framework_FirstName", resourceCulture);
            }
        }

        public static string Framework_FullName {
            get {
                return ResourceManager.GetString("Framework_FullName", resourceCulture);
            }
        }
        
        public static string Framework_Hide {
            get {
                return ResourceManager.GetString("Framework_Hide", resourceCulture);
            }
        }
        
        public static string Framework_HighVisibility {
            get {
                return ResourceManager.GetString("Framework_HighVisibility", resourceCulture);
            }
        }
        
        public static string Framework_InstallSoftphone {
            get {
                return ResourceManager.GetString("Framework_InstallSoftphone", resourceCulture);
            }
        }

        public static string Framework_InstallSync {
            get {
                return ResourceManager.GetString("Framework_InstallSync", resourceCulture);
            }
        }

        public static string Framework_LastName {
            get {
                return ResourceManager.GetString("Framework_LastName", resourceCulture);
            }
        }

        public static string Framework_LightTheme {
            get {
                return ResourceManager.GetString("Framework_LightTheme", resourceCulture);
            }
        }
        
        public static string Framework_Lines {
            get {
                return ResourceManager.GetString("Framework_Lines", resourceCulture);
            }
        }
        
        public static string Framework_Logout {
            get {
                return ResourceManager.GetString("Framework_Logout", resourceCulture);
            }
        }
        
        public static string Framework_LowVisibility {
            get {
                return ResourceManager.GetString("Framework_LowVisibility", resourceCulture);
            }
        }
        
        public static string Framework_Messages {
            get {
                return ResourceManager.GetString("Framework_Messages", resourceCulture);
            }
        }

        public static string Framework_Name {
            get {
                return ResourceManager.GetString("Framework_Name", resourceCulture);
            }
        }

        public static string Framework_Number {
            get {
                return ResourceManager.GetString("Framework_Number", resourceCulture);
            }
        }

        public static string Framework_Options {
            get {
                return ResourceManager.GetString("Framework_Options", resourceCulture);
            }
        }

        public static string Framework_OutsideLines {
            get {
                return ResourceManager.GetString("Framework_OutsideLines", resourceCulture);
            }
        }
        
        public static string Framework_ParkedCalls {
            get {
                return ResourceManager.GetString("Framework_ParkedCalls", resourceCulture);
            }
        }
        
        public static string Framework_Reset {
            get {
                return ResourceManager.GetString("Framework_Reset", resourceCulture);
            }
        }
        
        public static string Framework_Search {
            get {
                return ResourceManager.GetString("Framework_Search", resourceCulture);
            }
        }
        
        public static string Framework_SearchBy {
            get {
                return ResourceManager.GetString("Framework_SearchBy", resourceCulture);
            }
        }

        public static string Framework_SearchPreference {
            get {
                return ResourceManager.GetString("Framework_SearchPreference", resourceCulture);
            }
        }
        
        public static string Framework_Settings {
            get {
                return ResourceManager.GetString("Framework_Settings", resourceCulture);
            }
        }
        
        public static string Framework_Show {
            get {
                return ResourceManager.GetString("Framework_Show", resourceCulture);
            }
        }

        public static string Framework_StartsWithString {
            get {
                return ResourceManager.GetString("Framework_StartsWithString", resourceCulture);
            }
        }
        
        public static string Framework_Status {
            get {
                return ResourceManager.GetString("Framework_Status", resourceCulture);
            }
        }

        public static string Framework_Time {
            get {
                return ResourceManager.GetString("Framework_Time", resourceCulture);
            }
        }
        
        public static string Framework_Update {
            get {
                return ResourceManager.GetString("Framework_Update", resourceCulture);
            }
        }
        
        public static string Framework_UpdateSoftphone {
            get {
                return ResourceManager.GetString("Framework_UpdateSoftphone", resourceCulture);
            }
        }
        
        public static string Framework_UpdateSync {
            get {
                return ResourceManager.GetString("Framework_UpdateSync", resourceCulture);
            }
        }
        
        public static string Framework_View {
            get {
                return ResourceManager.GetString("Framework_View", resourceCulture);
            }
        }
        
        public static string Framework_Views {
            get {
                return ResourceManager.GetString("Framework_Views", resourceCulture);
            }
        }
        
        public static string Framework_VolumeAndAudioDevices {
            get {
                return ResourceManager.GetString("Framework_VolumeAndAudioDevices", resourceCulture);
            }
        }

        public static string FrameworkCallEntry_ParkedOn {
            get {
                return ResourceManager.GetString("FrameworkCallEntry_ParkedOn", resourceCulture);
            }
        }
        
        public static string FrameworkCallEntry_Parking {
            get {
                return ResourceManager.GetString("FrameworkCallEntry_Parking", resourceCulture);
            }
        }
        
        public static string FullBlfError_Network {
            get {
                return ResourceManager.GetString("FullBlfError_Network", resourceCulture);
            }
        }
        
        public static string FullBlfError_Title {
            get {
                return ResourceManager.GetString("FullBlfError_Title", resourceCulture);
            }
        }

        public static string Handset_OK {
            get {
                return ResourceManager.GetString("Handset_OK", resourceCulture);
            }
        }

        public static string Handset_Selection {
            get {
                return ResourceManager.GetString("Handset_Selection", resourceCulture);
            }
        }

        public static string History_ToolTipWithDuration {
            get {
                return ResourceManager.GetString("History_ToolTipWithDuration", resourceCulture);
            }
        }
        
        public static string History_ToolTipWithoutDuration {
            get {
                return ResourceManager.GetString("History_ToolTipWithoutDuration", resourceCulture);
            }
        }

        public static string Initialization_LoadingContacts {
            get {
                return ResourceManager.GetString("Initialization_LoadingContacts", resourceCulture);
            }
        }

        public static string Initialization_LoadingMessages {
            get {
                return ResourceManager.GetString("Initialization_LoadingMessages", resourceCulture);
            }
        }
        
        public static string Instr_PrimaryNumberSelect {
            get {
                return ResourceManager.GetString("Instr_PrimaryNumberSelect", resourceCulture);
            }
        }
        
        public static string InteractIsRunningAsAdmin {
            get {
                return ResourceManager.GetString("InteractIsRunningAsAdmin", resourceCulture);
            }
        }

        public static string InvalidEmailFormat {
            get {
                return ResourceManager.GetString("InvalidEmailFormat", resourceCulture);
            }
        }
        
        public static string InvalidEmailFormat_Title {
            get {
                return ResourceManager.GetString("InvalidEmailFormat_Title", resourceCulture);
            }
        }
        
        public static string Key_Alt {
            get {
                return ResourceManager.GetString("Key_Alt", resourceCulture);
            }
        }
        
        public static string Key_Ctrl {
            get {
                return ResourceManager.GetString("Key_Ctrl", resourceCulture);
            }
        }
        
        public static string Key_Shift {
            get {
                return ResourceManager.GetString("Key_Shift", resourceCulture);
            }
        }
        
        public static string Key_Win {
            get {
                return ResourceManager.GetString("Key_Win", resourceCulture);
            }
        }
        
        public static string Label_Cancel {
            get {
                return ResourceManager.GetString("Label_Cancel", resourceCulture);
            }
        }

        public static string Label_Done {
            get {
                return ResourceManager.GetString("Label_Done", resourceCulture);
            }
        }

        public static string Label_Pgm_Initializing {
            get {
                return ResourceManager.GetString("Label_Pgm_Initializing", resourceCulture);
            }
        }

        public static string Label_Pgm_Restart {
            get {
                return ResourceManager.GetString("Label_Pgm_Restart", resourceCulture);
            }
        }

        public static string Label_Type_Assistant {
            get {
                return ResourceManager.GetString("Label_Type_Assistant", resourceCulture);
            }
        }

        public static string Label_Type_Callback {
            get {
                return ResourceManager.GetString("Label_Type_Callback", resourceCulture);
            }
        }

        public static string Label_Type_Car {
            get {
                return ResourceManager.GetString("Label_Type_Car", resourceCulture);
            }
        }

        public static string Label_Type_Company {
            get {
                return ResourceManager.GetString("Label_Type_Company", resourceCulture);
            }
        }

        public static string Label_Type_DialUnmodified {
            get {
                return ResourceManager.GetString("Label_Type_DialUnmodified", resourceCulture);
            }
        }

        public static string Label_Type_Home {
            get {
                return ResourceManager.GetString("Label_Type_Home", resourceCulture);
            }
        }

        public static string Label_Type_Home2 {
            get {
                return ResourceManager.GetString("Label_Type_Home2", resourceCulture);
            }
        }

        public static string Label_Type_Main {
            get {
                return ResourceManager.GetString("Label_Type_Main", resourceCulture);
            }
        }

        public static string Label_Type_Mobile {
            get {
                return ResourceManager.GetString("Label_Type_Mobile", resourceCulture);
            }
        }
        
        public static string Label_Type_Other {
            get {
                return ResourceManager.GetString("Label_Type_Other", resourceCulture);
            }
        }

        public static string Label_Type_Work {
            get {
                return ResourceManager.GetString("Label_Type_Work", resourceCulture);
            }
        }

        public static string Label_Type_WorkMobile {
            get {
                return ResourceManager.GetString("Label_Type_WorkMobile", resourceCulture);
            }
        }
        
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        public static string Lite_About {
            get {
                return ResourceManager.GetString("Lite_About", resourceCulture);
            }
        }

        public static string Lite_Advertising {
            get {
                return ResourceManager.GetString("Lite_Advertising", resourceCulture);
            }
        }
        
        public static string Lite_Help {
            get {
                return ResourceManager.GetString("Lite_Help", resourceCulture);
            }
        }

        public static string Logon_AutoLogon {
            get {
                return ResourceManager.GetString("Logon_AutoLogon", resourceCulture);
            }
        }

        public static string Logon_Cancel {
            get {
                return ResourceManager.GetString("Logon_Cancel", resourceCulture);
            }
        }

        public static string Logon_Continue {
            get {
                return ResourceManager.GetString("Logon_Continue", resourceCulture);
            }
        }

        public static string Logon_Details {
            get {
                return ResourceManager.GetString("Logon_Details", resourceCulture);
            }
        }
        
        public static string Logon_DontAskAgain {
            get {
                return ResourceManager.GetString("Logon_DontAskAgain", resourceCulture);
            }
        }

        public static string Logon_EnterPin {
            get {
                return ResourceManager.GetString("Logon_EnterPin", resourceCulture);
            }
        }
        
        public static string Logon_Exit {
            get {
                return ResourceManager.GetString("Logon_Exit", resourceCulture);
            }
        }
        
        public static string Logon_FindServer {
            get {
                return ResourceManager.GetString("Logon_FindServer", resourceCulture);
            }
        }

        public static string Logon_InvalidNamePassword {
            get {
                return ResourceManager.GetString("Logon_InvalidNamePassword", resourceCulture);
            }
        }
        
        public static string Logon_InvalidPin {
            get {
                return ResourceManager.GetString("Logon_InvalidPin", resourceCulture);
            }
        }

        public static string Logon_IP {
            get {
                return ResourceManager.GetString("Logon_IP", resourceCulture);
            }
        }
        
        public static string Logon_IPNotFound {
            get {
                return ResourceManager.GetString("Logon_IPNotFound", resourceCulture);
            }
        }
        
        public static string Logon_Logout {
            get {
                return ResourceManager.GetString("Logon_Logout", resourceCulture);
            }
        }

        public static string Logon_MalformedIP {
            get {
                return ResourceManager.GetString("Logon_MalformedIP", resourceCulture);
            }
        }
        
        public static string Logon_Name {
            get {
                return ResourceManager.GetString("Logon_Name", resourceCulture);
            }
        }
        
        public static string Logon_noIP {
            get {
                return ResourceManager.GetString("Logon_noIP", resourceCulture);
            }
        }
    }
}
