namespace Fensatix.Interact.Validation
{
    using System;

    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

    public enum StatusDetailType { Version, ProductList, MsgString, HandsetInfo, Phone, Unknown, Contact, SourceAccount, NumberSequence, EmailAddress, Path };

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
    };
}
