/*
 * Defines the callback signature and two enumerations for reporting status changes. A handler
 * receives the sender plus a StatusEventArgs, while the enums name the kind of detail and the
 * state being reported. Both enums use implicit sequential numbering and add alias members that
 * reuse the value of another member, so several names can map to one number.
 */
namespace Fensatix.Interact.Validation
{
    using System;

    /// <summary>
    /// Follows the usual .NET sender-plus-data event shape, so it can serve as the type of a C#
    /// event that raisers invoke with themselves as sender.
    /// </summary>
    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

    /// <summary>
    /// Members take values from 0 upward in declaration order, so Version is 0 and
    /// AccountConfiguration is 19. Inserting a member before the end shifts every later value and
    /// changes any number that was stored or compared.
    /// </summary>
    public enum StatusDetailType { Version, ProductList, MsgString, HandsetInfo, Phone, Unknown, Contact, SourceAccount, NumberSequence, EmailAddress, Path,
        /// <summary>
        /// EMAIL_ADDRESS has no value of its own and equals EmailAddress (9), so the two names
        /// compare equal and a switch cannot list both as separate cases.
        /// </summary>
        UpdateAvailable, PhoneInUse, NoPhoneConnection, Logging, ForgetConfiguration, Exception, Error, ClosingReason, AccountConfiguration, EMAIL_ADDRESS = EmailAddress };

    /// <summary>
    /// Invalid comes first and so has the value 0, which makes it the default of any State field
    /// that was never set. The Unknown alias names the same value.
    /// </summary>
    public enum State
    {
        Invalid, Login, Validate, PhoneConnect, Updating, UpdateAvailable, UpdateAvailableForAdmin, UpdateDownloaded, UpdateFailed, Downloading,
        NormalOperation, OperationCancelled, LicenseCheck, DisabledLicense, Run, Exit, Shutdown, ExecutionFailed, PromptForReset,
        PasswordChangeRequired, DataWipe, PasswordChanged, RecordingPathDoesntExist, RecordingPathLowSpace, RecordingPathWritePermission, Startup,
        SyncInstall, SyncTooOld, SyncNotPurchased, SoftphoneTooOld, SoftphoneNotPurchased, SyncNeedsPro, SoftphoneInstall, ErrorRetrievingNumbers,
        NoNumbersForContact, OwnerMismatch, PromptForDeleteContact, ContactsImported,  NoContactsInFile, UnsupportedConfiguration, ContactsExported,
        NoContactsExported, ContactsFromOutlook, DeleteAllCallHistory, OutlookConduitNeedsDecision, ForgetForeignContactAccount, ForgetLocalContactAccount,
        ServerContactStorageFull, DialWait, DisableOutlook, IoErrorOnContactImport, UnshareContactAccount, HideContactAccount, CannotChangeContactImage,
        CustomerExperienceImprovement, OutlookRunningAsAdmin, InteractRunningAsAdmin, InvalidEmailFormat, OutlookInstallIssue, ChangeTheme,
		ChangeSleepMode, RestartFailure, NotReceivingBlfMessages,
        /// <summary>
        /// Adding a distinct state anywhere above the alias list renumbers the members after it,
        /// and the aliases that point at them follow along.
        /// </summary>
        PromptForDownload, Problem, ApplicationSyncPresenceRule, QuestionEnd, QuestionCancel, InvalidRedHighlight, Information, Error, Warning, Valid, ValidConfirmed, UserTriedToAddFromAProOutlookContactButGotNoInformationFromTheContact, UpdateRequired, ThirdPartyError, SyncToolIsDisabled, ServerShutdown, RegisterPhone, Refusal, Question_HalfIntegratedOutlook, QuestionWipeFolder, OutlookDatabaseProblem, Ok, NotaProUserTryingToAddContact, MessageOnly, INVALID_OS, ErrorReported, DISABLED_ON_SERVER, Create,
        /// <summary>
        /// Each name here is an alias that shares the number of its target, for example INFO equals
        /// Information and Logon equals Login. Because these values are duplicated, turning a value
        /// back into text may return either name, so code should compare values and not names.
        /// </summary>
        INFO = Information, ERROR = Error, VALID = Valid, Logon = Login, Validation = Validate, Exiting = QuestionWipeFolder, Closing = Shutdown, Failed = ExecutionFailed, LoginCanceled = OperationCancelled, DownloadUpdate = Downloading, StartNewVersion = UpdateDownloaded, Unknown = Invalid, DisabledUser = DisabledLicense, OutOfDateProduct = SoftphoneTooOld, SyncToolIsNotPurchased = SyncNotPurchased, SyncToolIsInstalling = SyncInstall, SoftphoneIsInstalling = SoftphoneInstall, RecordingNoWriteMessage = RecordingPathWritePermission, RecordingLowDiskSpaceMessage = RecordingPathLowSpace, RecordingDirectoryCheck = RecordingPathDoesntExist, Question_SupportContactImageCantBeChnaged = CannotChangeContactImage, Question_OutlookConduitNeedsDecison = OutlookConduitNeedsDecision, Question_GroupUnshareAccount = UnshareContactAccount, Question_GroupHideAccount = HideContactAccount, Question_ForgetLocalAccount = ForgetLocalContactAccount, Question_ForgetForeignAccount = ForgetForeignContactAccount, QuestionFullBlfError = NotReceivingBlfMessages, Prompt_DeleteContact = PromptForDeleteContact, Prompt_DeleteAllCallHistory = DeleteAllCallHistory, PasswordChange_RequestChangeTheme = ChangeTheme, PasswordChange_RequestChangeSleepMode = ChangeSleepMode, NotifyRestartFailure = RestartFailure, Notice_OutlookInstallIssue = OutlookInstallIssue, Notice_OutlookAdministratorMismatch = OutlookRunningAsAdmin, Notice_InvalidEmailFormat = InvalidEmailFormat, EMAIL_INVALID = InvalidEmailFormat, Notice_InteractAdministratorMismatch = InteractRunningAsAdmin, Notice_CustomerExperienceImprovement = CustomerExperienceImprovement, CustExperImprovementInfo = CustomerExperienceImprovement, Inform_NoContactsInFile = NoContactsInFile, Inform_NoContactsExported = NoContactsExported, Inform_CouldNotOpenImportFile = IoErrorOnContactImport, Inform_ContactsImported = ContactsImported, Inform_ContactsExported = ContactsExported, DialPrompt_WaitForAlternateDetection = DialWait, Prompt_PromptOutlookUserImportChoice = ContactsFromOutlook,
    };
}
