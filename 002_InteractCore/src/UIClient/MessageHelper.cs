/*
 * Turns the program's status values (progress results, the current phase, a validation StatusState
 * and its error code) into the text, title and icon a window shows. GetStatusMessage is the main
 * entry point: a status whose Error is not NoError goes to GetErrorMessage, otherwise its State
 * picks the text, title and icon, and a softphone failure note may then be appended.
 * GetProgressStatus and GetPhaseStatus take their text from GetHeadlineNormal, except that a
 * failed progress result is passed through GetErrorMessage instead. FormatUpdateMessage and
 * FormatPhoneMessage fill the {0} and {1} slots of a format string from the status Details, with a
 * default text where the data is absent. Every call hands out the same three static bitmaps.
 */
namespace Fensatix.Interact.UI
{
    using App;
    using Fensatix.Interact.Data;
    using Fensatix.Interact.Phone;
    using Fensatix.Interact.UI.Framework;
    using Fensatix.Interact.Utility;
    using Fensatix.Interact.Validation;
    using Fensatix.Utility;
    using System;
    using System.Drawing;

    /// <summary>
    /// Apart from the Icon property, members are static and keep nothing between calls: every
    /// result comes from the arguments, the UIStrings and UIResource tables and the
    /// Strings.ReadString lookups.
    /// </summary>
    public class MessageHelper
    {
        /// <summary>
        /// Loaded once when the type is first used. The same Bitmap instances go out through every
        /// out parameter, so disposing one that was received would break every later message that
        /// uses it.
        /// </summary>
        private static readonly Bitmap s_info = UIResource.ic_info_interact;
        private static readonly Bitmap s_warning = UIResource.ic_warning_interact;
        private static readonly Bitmap s_question = UIResource.ic_question_interact;
        private Icon m_Icon;

        public Icon Icon
        {
            get { return m_Icon; }
            set { m_Icon = value; }
        }

        private static Image GetIcon(Fensatix.Interact.Validation.StatusState status)
        {
            Image icon;
            switch (status.State)
            {
                case State.MessageOnly:
                case State.NormalOperation:
                case State.QuestionEnd:
                case State.QuestionCancel:
                    icon = s_info;
                    break;

                default:
                    icon = s_warning;
                    break;
            }
            return icon;
        }

        /// <summary>
        /// On success the line is the phase headline and the image stays s_info. On failure only
        /// Results.ErrorCode is copied into a new StatusState, so the phase is ignored and the text
        /// depends only on the error code. Details is not copied from the progress, so error texts
        /// that read Details get whatever the new StatusState holds.
        /// </summary>
        internal static void GetProgressStatus(ProgressIndicator progress, CurrentPhase currentPhase, out string line, out Image image)
        {
            // Both branches overwrite these. The defaults only satisfy the compiler's rule that
            // out parameters are assigned on every path.
            line = string.Empty;
            image = s_info;

            if (progress.Results.Success)
            {
                line = GetHeadlineNormal(currentPhase);
            }
            else
            {
                // The State of this new status is never set here, but GetErrorMessage switches
                // only on Error and reads Details, so State does not matter on this path.
                var status = new StatusState();
                status.Error = progress.Results.ErrorCode;
                MessageHelper.GetErrorMessage(status, out line, out image);
            }
        }

        /// <summary>
        /// Produces the same pair as a successful GetProgressStatus, without looking at any result,
        /// so it can never give an error text or a warning icon.
        /// </summary>
        internal static void GetPhaseStatus(CurrentPhase currentPhase, out string line, out Image image)
        {
            line = GetHeadlineNormal(currentPhase);
            image = s_info;
        }

        /// <summary>
        /// Maps each phase to its headline string. Two names differ between the enum and the
        /// strings: LicenseActivation gives State_LicenseCheck and UpdatingApplication gives
        /// State_UpdatingApp. Any phase not listed, including values added to CurrentPhase later,
        /// falls to State_Unknown rather than an empty string.
        /// </summary>
        private static string GetHeadlineNormal(CurrentPhase currentPhase)
        {
            var strLine = string.Empty;
            switch (currentPhase)
            {
                case CurrentPhase.Logon:
                    strLine = UIStrings.State_Logon;
                    break;

                case CurrentPhase.Validation:
                    strLine = UIStrings.State_Validation;
                    break;

                case CurrentPhase.NormalOperation:
                    strLine = UIStrings.State_NormalOperation;
                    break;

                case CurrentPhase.LicenseActivation:
                    strLine = UIStrings.State_LicenseCheck;
                    break;

                case CurrentPhase.Compatibility:
                    strLine = UIStrings.State_Compatibility;
                    break;

                case CurrentPhase.UpdatingApplication:
                    strLine = UIStrings.State_UpdatingApp;
                    break;

                case CurrentPhase.PhoneConnect:
                    strLine = UIStrings.State_PhoneConnect;
                    break;

                case CurrentPhase.SoftphoneStarting:
                    strLine = UIStrings.State_SoftphoneStarting;
                    break;

                case CurrentPhase.SoftphoneConnect:
                    strLine = UIStrings.State_SoftphoneConnect;
                    break;

                case CurrentPhase.Downloading:
                    strLine = UIStrings.State_Downloading;
                    break;

                default:
                    strLine = UIStrings.State_Unknown;
                    break;
            }
            return strLine;
        }

        /// <summary>
        /// The error code takes priority over the state. For example, State.UpdateAvailable with
        /// Error LoginFailure gives Error_LoginFailure, the warning icon and Title_Logon, and the
        /// update text is never built. Only when Error is NoError does the State switch decide the
        /// three outputs. The softphone note at the end is applied after either branch.
        /// </summary>
        internal static void GetStatusMessage(StatusState status, out string stateText, out string titleText, out Image icon)
        {
            if (status.Error != ErrorCode.NoError)
            {
                MessageHelper.GetErrorMessage(status, out stateText, out icon);
                // Every error, whatever its state, gets the logon title. The icon comes from
                // GetErrorMessage, which picks s_warning or s_info.
                titleText = UIStrings.Title_Logon;
            }
            else
            {
                // Defaults for the State switch. Every case sets the text and title, but only some
                // replace the icon, so cases without an icon line keep s_info.
                stateText = string.Empty;
                titleText = string.Empty;
                icon = s_info;
                switch (status.State)
                {
                    case State.Logon:
                        stateText = UIStrings.State_Logon;
                        titleText = UIStrings.Title_Logon;
                        break;

                    case State.Validation:
                        stateText = UIStrings.State_Validation;
                        titleText = UIStrings.Title_Logon;
                        break;

                    case State.NormalOperation:
                        stateText = UIStrings.State_NormalOperation;
                        titleText = null; // clear the title
                        break;

                    case State.LicenseCheck:
                        stateText = UIStrings.State_LicenseCheck;
                        titleText = UIStrings.Title_Logon;
                        break;

                    case State.Refusal:
                        switch (status.Error)
                        {
                            case ErrorCode.MultipleDisabledRunPCA:
                                stateText = UIStrings.State_OneDisableRunPCA;
                                break;

                            default:
                                stateText = UIStrings.State_MultipleDisabledRunPCA;
                                break;
                        }
                        titleText = UIStrings.Title_Logon;
                        break;

                    case State.UpdateAvailable:
                        // The three update states share the same formatting: {0} gets the new
                        // version from Details and {1} the running version, with default text when
                        // Details is not Logging data.
                        stateText = MessageHelper.FormatUpdateMessage(UIStrings.State_UpdateAvailable, status);
                        titleText = UIStrings.Title_UpdateAvailable;
                        break;

                    case State.UpdateAvailableForAdmin:
                        stateText = MessageHelper.FormatUpdateMessage(UIStrings.State_UpdateAvailableForAdmin, status);
                        titleText = UIStrings.Title_UpdateAvailable;
                        break;

                    case State.StartNewVersion:
                        stateText = MessageHelper.FormatUpdateMessage(UIStrings.State_StartNewVersion, status);
                        titleText = UIStrings.Title_UpdateAvailable;
                        break;

                    case State.Downloading:
                        stateText = UIStrings.State_UpdatingApp;
                        titleText = UIStrings.Title_UpdateAvailable;
                        break;

                    case State.UpdateFailed:
                        stateText = UIStrings.State_UpdateFailed;
                        titleText = UIStrings.Title_Logon;
                        break;

                    case State.QuestionCancel:
                        stateText = UIStrings.State_OperationCancelled;
                        titleText = UIStrings.Title_Logon;
                        break;

                    case State.QuestionEnd:
                        stateText = UIStrings.State_PhoneConnect;
                        titleText = UIStrings.Title_Logon;
                        break;
                    case State.PromptForDownload:
                        stateText = UIStrings.State_Downloading;
                        titleText = UIStrings.Title_Logon;
                        break;

                    // A closing status shows its own reason when Details is of type ClosingReason,
                    // with Details.Data used as the text. In every other case, including a null
                    // Details, it shows the generic State_Shutdown text.
                    case State.Closing:
                        stateText = (status.Details != null && status.Details.Type == StatusDetailType.ClosingReason)?
                            (status.Details.Data as string).ToString() : UIStrings.State_Shutdown;
                        titleText = UIStrings.Title_Logon;
                        break;
                    // The configuration messages from here down use Config_Title instead of the
                    // logon title.
                    case State.ThirdPartyError:
                        stateText = UIStrings.Config_ThPtyExecutionFailedMsg;
                        titleText = UIStrings.Config_Title;
                        break;
                    case State.QuestionWipeFolder:
                        stateText = UIStrings.State_PromptForReset;
                        titleText = UIStrings.Config_Title;
                        break;
                    case State.RecordingDirectoryCheck:
                        stateText = UIStrings.State_RecordingPathDoesntExistMsg;
                        titleText = UIStrings.Config_Title;
                        break;
                    case State.RecordingLowDiskSpaceMessage:
                        stateText = UIStrings.State_RecordingLowDiskSpace;
                        titleText = UIStrings.Config_Title;
                        break;
                    case State.RecordingNoWriteMessage:
                        stateText = UIStrings.State_RecordingPathWritePermission;
                        titleText = UIStrings.Config_Title;
                        break;
                    // Unlike the states above, the sync states set their own icon. The two
                    // "disabled" cases and the need-pro cases show a warning, and the installing
                    // case keeps the info icon.
                    case State.SyncToolIsDisabled:
                        stateText = UIStrings.Sync_SyncIsDisabledTooOld;
                        titleText = UIStrings.Sync_SyncDisabledTitle;
                        icon = s_warning;
                        break;

                    case State.SyncToolIsNotPurchased:
                        stateText = UIStrings.Sync_SyncNotPurchased;
                        titleText = UIStrings.Sync_SyncDisabledTitle;
                        icon = s_warning;
                        break;

                    case State.SyncToolIsInstalling:
                        stateText = UIStrings.Sync_SyncIsInstalling;
                        titleText = UIStrings.Sync_SyncIsInstallingTitle;
                        break;

                    case State.SoftphoneIsInstalling:
                        stateText = UIStrings.Softphone_SoftphoneIsInstalling;
                        titleText = UIStrings.Softphone_SoftphoneIsInstallingTitle;
                        break;

                    case State.NotaProUserTryingToAddContact:
                        stateText = UIStrings.Sync_NeedPro;
                        titleText = UIStrings.Sync_NeedProTitle;
                        icon = s_warning;
                        break;

                    case State.UserTriedToAddFromAProOutlookContactButGotNoInformationFromTheContact:
                        stateText = UIStrings.Sync_CouldNotGetNumbersFromContact;
                        titleText = UIStrings.Sync_CouldNotGetNumbersFromContactTitle;
                        icon = s_warning;
                        break;

                    case State.NoNumbersForContact:
                        stateText = UIStrings.Sync_NoNumbersForContact;
                        titleText = UIStrings.Sync_NoNumbersForContactTitle;
                        break;

                    case State.UnsupportedConfiguration:
                        stateText = UIStrings.Config_UnsupportedConfiguration;
                        titleText = UIStrings.Config_UnsupportedConfigurationTitle;
                        break;

                    case State.Prompt_DeleteContact:
                        // This and the other cases that pass status.Details.Data to string.Format
                        // read Details without a null check. The caller must set Details for these
                        // states, or a NullReferenceException is thrown. Data fills the {0} slot
                        // of the format string.
                        stateText = string.Format(UIStrings.Contacts_DeletePrompt, status.Details.Data);
                        titleText = UIStrings.Contacts_DeleteTitle;
                        break;

                    case State.Inform_ContactsImported:
                        stateText = string.Format(UIStrings.Contacts_InformImported, status.Details.Data);
                        titleText = UIStrings.Contacts_InformImportedTitle;
                        break;

                    case State.Inform_NoContactsInFile:
                        stateText = UIStrings.Contacts_NoContactsInFile;
                        titleText = UIStrings.Contacts_NoContactsInFileTitle;
                        icon = s_warning;
                        break;

                    case State.Inform_ContactsExported:
                        stateText = string.Format(UIStrings.Contacts_InformExported, status.Details.Data);
                        titleText = UIStrings.Contacts_InformExportedTitle;
                        break;

                    case State.Inform_NoContactsExported:
                        stateText = UIStrings.Contacts_NoContactsExported;
                        titleText = UIStrings.Contacts_NoContactsExportedTitle;
                        icon = s_warning;
                        break;

                    // The prompt and question states below use s_question, so the caller can show
                    // them as yes/no choices while other states stay info or warning.
                    case State.Prompt_PromptOutlookUserImportChoice:
                        stateText = UIStrings.Contacts_GetContactsFromOutlook;
                        titleText = UIStrings.Contacts_GetContactsFromOutlookTitle;
                        icon = s_question;
                        break;

                    case State.Prompt_DeleteAllCallHistory:
                        stateText = UIStrings.CallHistory_DeleteAllPrompt;
                        titleText = UIStrings.CallHistory_DeleteAllTitle;
                        icon = s_question;
                        break;

                    case State.Question_OutlookConduitNeedsDecison:
                        stateText = UIStrings.Contacts_OutlookConduitNeedsDecision;
                        titleText = UIStrings.Contacts_OutlookConduitNeedsDecisionTitle;
                        icon = s_question;
                        break;

                    case State.Question_HalfIntegratedOutlook:
                        stateText = UIStrings.Contacts_DisableOutlookPrompt;
                        titleText = UIStrings.Contacts_DisableOutlookPromptTitle;
                        icon = s_question;
                        break;

                    case State.Question_ForgetForeignAccount:
                        stateText = UIStrings.Contacts_ForgetForeignAccount;
                        // For both forget-account questions the Details data goes into the title,
                        // not the text. The same happens for the unshare and hide questions below.
                        titleText = string.Format(UIStrings.Contacts_ForgetAccountTitle, status.Details.Data);
                        icon = s_question;
                        break;

                    case State.Question_ForgetLocalAccount:
                        stateText = UIStrings.Contacts_ForgetLocalAccount;
                        titleText = string.Format(UIStrings.Contacts_ForgetAccountTitle, status.Details.Data);
                        icon = s_question;
                        break;

                    case State.ServerContactStorageFull:
                        stateText = UIStrings.Contacts_ServerContactStorageFull;
                        titleText = UIStrings.Contacts_ServerContactStorageFullTitle;
                        icon = s_warning;
                        break;

                    case State.DialPrompt_WaitForAlternateDetection:
                        // Details.Data fills the {0} slot of the wait prompt. As with the other
                        // formatted cases, Details must not be null.
                        stateText = string.Format(UIStrings.DialPrompt_Wait, status.Details.Data);
                        titleText = UIStrings.DialPrompt_WaitTitle;
                        break;

                    case State.Inform_CouldNotOpenImportFile:
                        stateText = UIStrings.Contacts_CouldNotOpenImportFile;
                        titleText = UIStrings.Contacts_CouldNotOpenImportFileTitle;
                        break;

                    case State.Question_GroupUnshareAccount:
                        stateText = UIStrings.Contacts_UnshareAccount;
                        titleText = string.Format(UIStrings.Contacts_UnshareAccountTitle, status.Details.Data);
                        icon = s_question;
                        break;

                    case State.Question_GroupHideAccount:
                        stateText = UIStrings.Contacts_HideAccount;
                        titleText = string.Format(UIStrings.Contacts_HideAccountTitle, status.Details.Data);
                        icon = s_question;
                        break;

                    case State.Question_SupportContactImageCantBeChnaged:
                        stateText = UIStrings.Contact_CantChangeImage;
                        titleText = UIStrings.Contact_CantChangeImageTitle;
                        icon = s_warning;
                        break;

                    case State.Notice_CustomerExperienceImprovement:
                        stateText = UIStrings.CustomerExperienceImprovement_Short;
                        titleText = UIStrings.CustomerExperienceImprovement_Title;
                        break;

                    // The two privilege mismatch notices share one title and differ only in which
                    // program's text is shown.
                    case State.Notice_OutlookAdministratorMismatch:
                        stateText = UIStrings.OutlookIsRunningAsAdmin;
                        titleText = UIStrings.OutlookPrivilegeMismatch_Title;
                        icon = s_warning;
                        break;

                    case State.Notice_InteractAdministratorMismatch:
                        stateText = UIStrings.InteractIsRunningAsAdmin;
                        titleText = UIStrings.OutlookPrivilegeMismatch_Title;
                        icon = s_warning;
                        break;
                    case State.Notice_InvalidEmailFormat:
                        stateText = string.Format(UIStrings.InvalidEmailFormat, status.Details.Data);
                        titleText = UIStrings.InvalidEmailFormat_Title;
                        break;
                    case State.Notice_OutlookInstallIssue:
                        stateText = UIStrings.OutlookInstallIssue;
                        titleText = UIStrings.OutlookInstallIssue_Title;
                        break;

                    case State.PasswordChange_RequestChangeTheme:
                        stateText = UIStrings.ChangeThemePrompt;
                        titleText = UIStrings.ChangeThemePrompt_Title;
                        break;
                    case State.PasswordChange_RequestChangeSleepMode:
                        stateText = UIStrings.ChangeSleepModePrompt;
                        titleText = UIStrings.ChangeSleepModePrompt_Title;
                        break;
                    case State.NotifyRestartFailure:
                        // The restart failure text embeds Details.Data, so a caller sending this
                        // state must attach Details.
                        stateText = string.Format(UIStrings.Error_RestartFailure, status.Details.Data);
                        titleText = UIStrings.Error_RestartFailure_Title;
                        break;
                    case State.QuestionFullBlfError:
                        stateText = UIStrings.FullBlfError_Network;
                        titleText = UIStrings.FullBlfError_Title;
                        icon = s_warning;
                        break;

                    // An unmapped state still gives a usable message (the unknown text with the
                    // logon title) and writes a verbose trace line. The trace text is built from a
                    // format string fetched by Strings.ReadString.
                    default:
                        stateText = UIStrings.State_Unknown;
                        Trace.Instance.TraceVerbose(string.Format(Strings.ReadString(74687), status.State.GetTypeCode()));
                        titleText = UIStrings.Title_Logon;
                        break;
                }
            }

            // Put a connecting message
            if (status.SoftphoneMessage != null)
            {
                // Only three softphone statuses produce a note. Any other status leaves this null,
                // and nothing is appended. The note is added to the error text as well as the
                // state text, since this runs after both branches.
                string connectingMessage = null;
                switch (status.SoftphoneMessage.status)
                {
                    case WispStatus.ServerFailed:
                        connectingMessage = string.Format(UIStrings.WispError_PcpServerCreateFailed, status.SoftphoneMessage.data1);
                        break;

                    case WispStatus.SyncServerFailed:
                        // The sync server failure uses two data values, data1 for {0} and data2
                        // for {1}. The other two failures use only data1.
                        connectingMessage = string.Format(UIStrings.WispError_PcpSyncServerCreateFailed, status.SoftphoneMessage.data1, status.SoftphoneMessage.data2);
                        break;

                    case WispStatus.BlfSyncServerFailed:
                        connectingMessage = string.Format(UIStrings.WispError_BlfSyncServerCreateFailed, status.SoftphoneMessage.data1);
                        break;
                }

                // Also skips a note whose formatted text came out empty, so a separator is never
                // appended without text after it.
                if (!string.IsNullOrEmpty(connectingMessage))
                {
                    // The separator between the status text and the note comes from
                    // Strings.ReadString. For example, ServerFailed with data1 set gives the main
                    // text, then that separator, then WispError_PcpServerCreateFailed with data1
                    // in {0}.
                    stateText += Strings.ReadString(74736) + connectingMessage;
                }
            }
        }

        /// <summary>
        /// Both versions start as the same default text from Strings.ReadString. They are replaced
        /// only when Details is of type Logging: an UpdateStateDetails supplies the running
        /// version, and Details.Data, read as a System.Version, supplies the new one.
        /// </summary>
        internal static string FormatUpdateMessage(string message, StatusState status)
        {
            string sVenderVersion = Strings.ReadString(74763);
            string sCurrentVersion = Strings.ReadString(74763);

            // Any exception is swallowed, and values assigned before the throw are kept. For
            // example, an UpdateStateDetails whose Data is not a Version keeps the real current
            // version, while the as-cast gives null, ToString throws, and the vendor slot keeps
            // its default.
            try
            {
                if (status.Details != null && status.Details.Type == StatusDetailType.Logging)
                {
                    if (status.Details is UpdateStateDetails)
                    {
                        sCurrentVersion = (status.Details as UpdateStateDetails).CurrentVersion.ToString();
                    }
                    sVenderVersion = (status.Details.Data as System.Version).ToString();
                }
            }
            catch (Exception)
            {
                // valid message, but wrong data return, ignore
            }

            // The message must use {0} for the new version and {1} for the running one. This call
            // is outside the try, so a format string with a slot beyond {1} throws FormatException
            // to the caller.
            return string.Format(message, sVenderVersion, sCurrentVersion);
        }

        /// <summary>
        /// Fills {0} with a description and {1} with an IP address. Each value is wrapped in the
        /// same prefix and suffix from Strings.ReadString, and the defaults are used when Details
        /// is null or of another type.
        /// </summary>
        internal static string FormatPhoneMessage(string message, StatusState status)
        {
            string IpAddress = Strings.ReadString(74763);
            string numberOrDescription = Strings.ReadString(74763);

            if (status.Details != null)
            {
                switch (status.Details.Type)
                {
                    // PhoneInUse expects Data to be a LoggedOnHandset and NoPhoneConnection
                    // expects a Phone. This code has no try, so Data of another type gives null
                    // from the as-cast and a NullReferenceException on the next line.
                    case StatusDetailType.PhoneInUse:
                        {
                            LoggedOnHandset dpc = status.Details.Data as LoggedOnHandset;
                            numberOrDescription = Strings.ReadString(74782) + dpc.Description + Strings.ReadString(65397);
                            IpAddress = Strings.ReadString(74782) + dpc.IP + Strings.ReadString(65397);
                        }
                        break;

                    case StatusDetailType.NoPhoneConnection:
                        {
                            Phone ourPhone = status.Details.Data as Phone;
                            numberOrDescription = Strings.ReadString(74782) + ourPhone.Description + Strings.ReadString(65397);
                            IpAddress = Strings.ReadString(74782) + ourPhone.PhoneIPAddress + Strings.ReadString(65397);
                        }
                        break;
                }
            }
            // The message string must place the description at {0} and the address at {1}. The two
            // slots keep their default text when the detail type did not match.
            return string.Format(message, numberOrDescription, IpAddress);
        }

        /// <summary>
        /// Starts from an empty line and the warning icon. The icon is switched to s_info only for
        /// IncompatibleVersion, MultipleDisabledRunPCA and WrongServer, and every other listed code
        /// keeps the warning icon whether or not it sets it again. A code with no case returns an
        /// empty line.
        /// </summary>
        internal static void GetErrorMessage(Fensatix.Interact.Validation.StatusState status, out string line, out Image icon)
        {
            line = string.Empty;
            icon = s_warning;

            switch (status.Error)
            {
                // Both codes use the phone-in-use format string, and FormatPhoneMessage chooses
                // the description and address from the detail type, not from the error code.
                case ErrorCode.PhoneInUse:
                case ErrorCode.NoPhoneConnection:
                    line = MessageHelper.FormatPhoneMessage(UIStrings.Error_PhoneInUse, status);
                    break;

                case ErrorCode.OwnerMismatch:
                    line = UIStrings.Error_OwnerMismatch;
                    icon = s_warning;
                    break;

                case ErrorCode.PasswordWipe:
                    line = UIStrings.Error_PasswordWipe;
                    icon = s_warning;
                    break;

                case ErrorCode.ChangePassword:
                    line = UIStrings.Error_PasswordChangeRequired;
                    icon = s_warning;
                    break;

                case ErrorCode.ReloginRequired:
                    line = UIStrings.Error_ReloginRequired;
                    icon = s_warning;
                    break;

                case ErrorCode.LoginFailure:
                    line = UIStrings.Error_LoginFailure;
                    icon = s_warning;
                    break;

                // Several codes share one text here and below (license retrieval, installer not
                // found, softphone install failed), so the user cannot tell them apart from the
                // message.
                case ErrorCode.serverMinimumFailure:
                case ErrorCode.BadServerVersion:
                    line = UIStrings.Error_OldServerVersion;
                    break;

                case ErrorCode.IncompatibleVersion:
                    line = UIStrings.Error_IncompatibleVersion;
                    icon = s_info;
                    break;

                case ErrorCode.AppUpdateRequired:
                    line = UIStrings.State_AppUpdateRequired;
                    icon = s_warning;
                    break;

                case ErrorCode.AppUpdateAvail:
                    // Uses the same version formatting as the update states, so the Details must
                    // be of type Logging to show real versions.
                    line = MessageHelper.FormatUpdateMessage(UIStrings.State_AppUpdateAvail, status);
                    icon = s_warning;
                    break;

                case ErrorCode.QueryLicenseFailed:
                case ErrorCode.XSMiscError:
                case ErrorCode.XSServerTerminalError:
                    line = UIStrings.Error_LicenseRetrievalFailure;
                    break;

                case ErrorCode.NetworkFailure:
                    line = UIStrings.Error_NetworkFailure;
                    break;

                case ErrorCode.NoServerFound:
                    line = UIStrings.Error_NoServerConnection;
                    break;

                case ErrorCode.SoftphoneNoLicenseMatch:
                    line = UIStrings.Error_SoftphoneNoLicenseMatch;
                    break;

                case ErrorCode.MultipleDisabledRunPCA:
                    line = UIStrings.State_OneDisableRunPCA;
                    icon = s_info;
                    break;

                case ErrorCode.WrongServer:
                    line = UIStrings.State_MultipleDisabledRunPCA;
                    icon = s_info;
                    break;

                case ErrorCode.NoPhone:
                    line = UIStrings.Error_NoPhone;
                    break;

                case ErrorCode.HandsetSelectionCancelled:
                    line = UIStrings.Error_HandsetSelectionCancelled;
                    break;

                case ErrorCode.NonRegisteredPhone:
                    line = UIStrings.Error_NonRegisteredPhone;
                    break;

                case ErrorCode.FailedToPrepareForPhoneConnection:
                    line = UIStrings.Error_SoftphonePrepareFailure;
                    break;

                case ErrorCode.SoftphonePrereqNotFound:
                    line = UIStrings.Error_SoftphonePrereqNotFound;
                    break;

                case ErrorCode.SoftphonePrereqNeedsUpgrade:
                    line = UIStrings.Error_SoftphonePrereqNeedsUpgrade;
                    break;

                case ErrorCode.SoftphonePrepareSipBatchsFail:
                    line = UIStrings.Error_SoftphonePrepareSipBatchsFail;
                    break;

                case ErrorCode.SoftphoneValidateLicenseFail:
                    line = UIStrings.Error_SoftphoneValidateLicenseFail;
                    break;

                case ErrorCode.SoftphonePrepareFailureNoOpenPcpPorts:
                    line = UIStrings.Error_SoftphonePrepareFailureNoOpenPcpPorts;
                    break;

                case ErrorCode.SoftphoneExecutableNotFound:
                    // The text is the not-found message, a blank line, a label from
                    // Strings.ReadString and then the path ProcessUtil resolves.
                    // Environment.NewLine supplies the line break used on the current platform.
                    string path = ProcessUtil.GetSoftphoneExecutable();
                    string str = UIStrings.Error_SoftphoneExecutableNotFound;
                    line = str + Environment.NewLine + Environment.NewLine + Strings.ReadString(74785) + path;
                    break;

                case ErrorCode.NoSoftphoneLicensesAvailable:
                    line = UIStrings.Error_NoSoftphoneLicensesAvailable;
                    break;

                case ErrorCode.PhoneConnectionDormant:
                    // A dormant connection uses the no-connection format string but fills it from
                    // Details through FormatPhoneMessage, like the phone-in-use codes.
                    line = MessageHelper.FormatPhoneMessage(UIStrings.Error_NoPhoneConnection, status);
                    break;

                case ErrorCode.BadPhoneConfig:
                    line = UIStrings.Error_BadPhoneConfig;
                    break;

                case ErrorCode.PhoneConnectionLost:
                    line = UIStrings.Error_PhoneConnectionLost;
                    break;

                case ErrorCode.PepWipe:
                    line = UIStrings.Error_PortalCheckFailed;
                    break;

                case ErrorCode.SocketClosed:
                    line = UIStrings.Error_SocketClosed;
                    break;

                case ErrorCode.UnknownAssemblyLocation:
                    line = UIStrings.Error_UnknownAssemblyLocation;
                    break;

                case ErrorCode.InstallerNotFound:
                case ErrorCode.InstallSoftphone_InstallerNotFound:
                case ErrorCode.SYNC_INSTALLER_FILE_NOT_FOUND:
                    line = UIStrings.Error_InstallerNotFound;
                    break;

                case ErrorCode.SyncInstallFailed:
                    line = UIStrings.Error_SyncInstallFailed;
                    break;

                case ErrorCode.SoftphoneInstallFailed:
                case ErrorCode.InstallSoftphone_OpenIpcSessionFailed:
                    line = UIStrings.Error_SoftphoneInstallFailed;
                    break;

                case ErrorCode.ActiveCallCannotPerformAction:
                    line = UIStrings.Error_InternalError;
                    icon = s_warning;
                    break;

                case ErrorCode.DeleteClickInactiveAndAppointmentMode:
                    line = UIStrings.Config_InactiveAndAppointments;
                    icon = s_warning;
                    break;

                case ErrorCode.DeleteClickLockedAndAppointmentMode:
                    line = UIStrings.Config_LockedAndAppointments;
                    icon = s_warning;
                    break;

                case ErrorCode.BadLoggedOnUser:
                    line = UIStrings.Error_BadLoggedOnUser;
                    break;
                // GetStatusMessage never sends NoError here, but GetProgressStatus does when a
                // failed result carries NoError. The line is then the generic internal exception
                // text, unless Details of type Exception carries the message to show.
                case ErrorCode.NoError:
                    line = UIStrings.Error_InternalException;
                    if (status.Details != null && status.Details.Type == StatusDetailType.Exception)
                    {
                        line = (status.Details.Data as string).ToString();
                    }
                    break;

                // Unlisted codes fall through, leaving the empty line and warning icon set at the
                // top of the method.
                default:
                    break;
            }
        }
    }
}
