namespace Fensatix.Interact.UI {
    public partial class UIStrings {
        
        public static string Contact_ToolTipOrganization {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36188), resourceCulture);
            }
        }
        
        public static string Contact_ToolTipSourceAccount {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36243), resourceCulture);
            }
        }
        
        public static string Contact_ToolTipSourceDevice {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36300), resourceCulture);
            }
        }
        
        public static string ContactDetails_Title {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36355), resourceCulture);
            }
        }
        
        public static string ContactEdit_Add {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36396), resourceCulture);
            }
        }
        
        public static string ContactEdit_AddImage {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36427), resourceCulture);
            }
        }
        
        public static string ContactEdit_BrowseTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36468), resourceCulture);
            }
        }
        
        public static string ContactEdit_ChangeImage {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36515), resourceCulture);
            }
        }
        
        public static string ContactEdit_ClearImage {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36562), resourceCulture);
            }
        }
        
        public static string ContactEdit_DefaultNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36607), resourceCulture);
            }
        }
        
        public static string ContactEdit_Edit {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36658), resourceCulture);
            }
        }
        
        public static string ContactEdit_First {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36691), resourceCulture);
            }
        }
        
        public static string ContactEdit_Home {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36726), resourceCulture);
            }
        }
        
        public static string ContactEdit_Last {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36759), resourceCulture);
            }
        }
        
        public static string ContactEdit_Main {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36792), resourceCulture);
            }
        }
        
        public static string ContactEdit_Middle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36825), resourceCulture);
            }
        }
        
        public static string ContactEdit_Mobile {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36862), resourceCulture);
            }
        }
        
        public static string ContactEdit_Name {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36899), resourceCulture);
            }
        }
        
        public static string ContactEdit_NewContact {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36932), resourceCulture);
            }
        }
        
        public static string ContactEdit_Nickname {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(36977), resourceCulture);
            }
        }
        
        public static string ContactEdit_NotifyMeOnPark {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37018), resourceCulture);
            }
        }
        
        public static string ContactEdit_Number {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37071), resourceCulture);
            }
        }
        
        public static string ContactEdit_NumberError {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37108), resourceCulture);
            }
        }
        
        public static string ContactEdit_NumberType {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37155), resourceCulture);
            }
        }
        
        public static string ContactEdit_Organization {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37200), resourceCulture);
            }
        }
        
        public static string ContactEdit_Other {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37249), resourceCulture);
            }
        }
        
        public static string ContactEdit_PIN {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37284), resourceCulture);
            }
        }
        
        public static string ContactEdit_Prefix {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37315), resourceCulture);
            }
        }
        
        public static string ContactEdit_Remove {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37352), resourceCulture);
            }
        }
        
        public static string ContactEdit_Suffix {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37389), resourceCulture);
            }
        }
        
        public static string ContactEdit_Suffixes {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37426), resourceCulture);
            }
        }
        
        public static string ContactEdit_Title {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37467), resourceCulture);
            }
        }
        
        public static string ContactEdit_Titles {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37502), resourceCulture);
            }
        }
        
        public static string ContactEdit_Work {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37539), resourceCulture);
            }
        }
        
        public static string ContactEdit_WorkMobile {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37572), resourceCulture);
            }
        }
        
        public static string ContactField_DefaultNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37617), resourceCulture);
            }
        }
        
        public static string ContactField_Favorite {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37670), resourceCulture);
            }
        }
        
        public static string ContactField_FirstName {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37713), resourceCulture);
            }
        }
        
        public static string ContactField_HomeNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37758), resourceCulture);
            }
        }
        
        public static string ContactField_LastName {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37805), resourceCulture);
            }
        }
        
        public static string ContactField_MainNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37848), resourceCulture);
            }
        }
        
        public static string ContactField_MiddleName {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37895), resourceCulture);
            }
        }
        
        public static string ContactField_MobileNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37942), resourceCulture);
            }
        }
        
        public static string ContactField_Nickname {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(37993), resourceCulture);
            }
        }
        
        public static string ContactField_Organization {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38036), resourceCulture);
            }
        }
        
        public static string ContactField_OtherNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38087), resourceCulture);
            }
        }
        
        public static string ContactField_PinNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38136), resourceCulture);
            }
        }
        
        public static string ContactField_Suffix {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38181), resourceCulture);
            }
        }
        
        public static string ContactField_Title {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38220), resourceCulture);
            }
        }
        
        public static string ContactField_Unused {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38257), resourceCulture);
            }
        }
        
        public static string ContactField_WorkMobileNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38296), resourceCulture);
            }
        }
        
        public static string ContactField_WorkNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38355), resourceCulture);
            }
        }
        
        public static string Contacts_AccountFensatixPersonal {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38402), resourceCulture);
            }
        }
        
        public static string Contacts_AddUser {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38465), resourceCulture);
            }
        }
        
        public static string Contacts_AllNode {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38498), resourceCulture);
            }
        }
        
        public static string Contacts_AvailabilityNotFoundInOutlook {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38531), resourceCulture);
            }
        }
        
        public static string Contacts_AvailabilityNotSynchingWithOutlook {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38608), resourceCulture);
            }
        }
        
        public static string Contacts_AvailabilityOutlookCommunicationError {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38695), resourceCulture);
            }
        }
        
        public static string Contacts_AvailabilityOutlookNotAvailable {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38788), resourceCulture);
            }
        }
        
        public static string Contacts_CouldNotOpenImportFile {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38869), resourceCulture);
            }
        }
        
        public static string Contacts_CouldNotOpenImportFileTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(38932), resourceCulture);
            }
        }
        
        public static string Contacts_DeletePrompt {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39005), resourceCulture);
            }
        }
        
        public static string Contacts_DeleteTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39048), resourceCulture);
            }
        }
        
        public static string Contacts_DisableOutlookPrompt {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39089), resourceCulture);
            }
        }
        
        public static string Contacts_DisableOutlookPromptTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39148), resourceCulture);
            }
        }
        
        public static string Contacts_FilterPersonal {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39217), resourceCulture);
            }
        }
        
        public static string Contacts_FilterSystem {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39264), resourceCulture);
            }
        }
        
        public static string Contacts_FilterUsers {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39307), resourceCulture);
            }
        }
        
        public static string Contacts_ForgetAccountTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39348), resourceCulture);
            }
        }
        
        public static string Contacts_ForgetForeignAccount {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39403), resourceCulture);
            }
        }
        
        public static string Contacts_ForgetLocalAccount {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39462), resourceCulture);
            }
        }
        
        public static string Contacts_GetContactsFromOutlook {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39517), resourceCulture);
            }
        }
        
        public static string Contacts_GetContactsFromOutlookTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39580), resourceCulture);
            }
        }
        
        public static string Contacts_HideAccount {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39653), resourceCulture);
            }
        }
        
        public static string Contacts_HideAccountTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39694), resourceCulture);
            }
        }
        
        public static string Contacts_InformExported {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39745), resourceCulture);
            }
        }
        
        public static string Contacts_InformExportedTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39792), resourceCulture);
            }
        }
        
        public static string Contacts_InformImported {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39849), resourceCulture);
            }
        }
        
        public static string Contacts_InformImportedTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39896), resourceCulture);
            }
        }
        
        public static string Contacts_NoContactsExported {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(39953), resourceCulture);
            }
        }
        
        public static string Contacts_NoContactsExportedTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40008), resourceCulture);
            }
        }
        
        public static string Contacts_NoContactsInFile {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40073), resourceCulture);
            }
        }
        
        public static string Contacts_NoContactsInFileTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40124), resourceCulture);
            }
        }
        
        public static string Contacts_OutlookActivity {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40185), resourceCulture);
            }
        }
        
        public static string Contacts_OutlookConduitNeedsDecision {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40234), resourceCulture);
            }
        }
        
        public static string Contacts_OutlookConduitNeedsDecisionTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40307), resourceCulture);
            }
        }
        
        public static string Contacts_PromptSetUserImage {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40390), resourceCulture);
            }
        }
        
        public static string Contacts_ServerActivity {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40445), resourceCulture);
            }
        }
        
        public static string Contacts_ServerAndOutlookActivity {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40492), resourceCulture);
            }
        }
        
        public static string Contacts_ServerContactStorageFull {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40559), resourceCulture);
            }
        }
        
        public static string Contacts_ServerContactStorageFullTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40626), resourceCulture);
            }
        }
        
        public static string Contacts_SetUserImageTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40703), resourceCulture);
            }
        }
        
        public static string Contacts_SystemExtensions {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40756), resourceCulture);
            }
        }
        
        public static string Contacts_UnshareAccount {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40807), resourceCulture);
            }
        }
        
        public static string Contacts_UnshareAccountTitle {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40854), resourceCulture);
            }
        }
        
        public static string Context_About {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40911), resourceCulture);
            }
        }
        
        public static string Context_Advertising {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40938), resourceCulture);
            }
        }
        
        public static string Context_Alerts {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(40977), resourceCulture);
            }
        }
        
        public static string Context_Answer {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41006), resourceCulture);
            }
        }
        
        public static string Context_AnswerQueue {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41035), resourceCulture);
            }
        }
        
        public static string Context_AttededXfer {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41074), resourceCulture);
            }
        }
        
        public static string Context_BlindXfer {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41113), resourceCulture);
            }
        }
        
        public static string Context_Callback {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41148), resourceCulture);
            }
        }
        
        public static string Context_Callback_NoNumber {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41181), resourceCulture);
            }
        }
        
        public static string Context_ChangePassword {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41232), resourceCulture);
            }
        }
        
        public static string Context_ChangePin {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41277), resourceCulture);
            }
        }
        
        public static string Context_Conference {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41312), resourceCulture);
            }
        }
        
        public static string Context_CreateContact {
            get {
                return ResourceManager.GetString(global::App.Strings.ReadString(41349), resourceCulture);
            }
        }
    }
}
