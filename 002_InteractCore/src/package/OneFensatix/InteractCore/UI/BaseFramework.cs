/*
 * Turns the outcome of a background logon worker into what the user sees next: an error dialog, a
 * return to the logon form, an update prompt, a shutdown notice, or the rest of application
 * startup. The worker's DoWork and completion handlers both push their work onto the thread pool,
 * so every dialog is shown through ShowMessageForm, which marshals onto the form's UI thread and
 * hands back the DialogResult. HandleWorkerResult is the single branch point: it checks error,
 * cancellation, connection and shutdown in turn, and only then reads the ProgressIndicator result
 * code. Most failure paths show a Problem message and then call ExitInteract(true).
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using App;
using Fensatix.Analytics;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Notifications;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Updater;
using Fensatix.Interact.Uploader;
using Fensatix.Interact.Validation;
using Fensatix.Ipc;
using Fensatix.Media.Codecs.OpenSource;
using Fensatix.Utility;
using Fensatix.Interact.Threading;

namespace Fensatix.Interact.UI
{
    public partial class BaseFramework : BrandedForm, RpcContext
    {
        /// <summary>
        /// Builds an identifier from the handset's node ID when it can be read, such as node ID 42
        /// giving the prefix followed by "42". If any exception is thrown while reading that chain,
        /// it falls back to 18 random characters after the same prefix.
        /// </summary>
        private static string GetHandsetIdentifier(LoggedOnHandset handset)
        {
            const string arbitraryPrefix = @"ABwx";

            try
            {
                uint i = handset.NodeID.ID.ID;
                return arbitraryPrefix + i.ToString();
            }
            catch (Exception)
            {
            }

            const string cLetters = @"abcdefghijkmnopqrstuvwxyz";
            const string cNumbers = @"0123456789";

            const int size = 18;
            char[] chars = new char[size];
            Random rnd = new Random();
            // Positions 0, 3, 6, 9, 12 and 15 draw from the letter set and the other twelve from
            // digits, so the fallback is always 4 + 18 = 22 characters long.
            for (int i = 0; i < chars.Length; ++i)
            {
                string seedCharacters = i % 3 == 0 ? cLetters : cNumbers;
                chars[i] = seedCharacters[rnd.Next(seedCharacters.Length)];
            }
            string result = new string(chars);
            return arbitraryPrefix + result;
        }

        private void OnWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs validation on the thread pool rather than the worker thread. The DoWork sender
            // and args are passed through, and HandleProgressResult later expects e.Result to be a
            // ProgressIndicator.
            ThreadPoolWrapper.DoAction(() =>
            {
                this.Validator.Validate(sender, e);
            }, "DownloadUpdate");
        }

        /// <summary>
        /// Returns true for Success, for the logon and unknown-user or unknown-phone server codes,
        /// and for UnknownPhoneForVersion. Every other code returns false.
        /// </summary>
        private bool IsRecoverableError(ErrorCode ec)
        {
            bool result = false;
            switch (ec)
            {
                case ErrorCode.Success:
                case ErrorCode.ServerLogonFailed:
                case ErrorCode.InvalidUsername:
                case ErrorCode.InvalidUsernameOrPasswordOnServer:
                case ErrorCode.UnknownPhoneOnServer:
                case ErrorCode.UnknownNormalPhoneOnServer:
                case ErrorCode.UnknownSipPhoneOnServer:
                case ErrorCode.UnknownUserOrExpIdOnServer:
                    result = true;
                    break;
                case ErrorCode.UnknownPhoneForVersion:
                    result = true;
                    break;
                default:
                    break;
            }
            return result;
        }

        private void OnProgressChanged(object sender, int status)
        {
            try
            {
                // A positive status is cast to State and shown as progress on the UI thread. Zero
                // or negative hides the form. Any exception here is swallowed, so a failed
                // progress update never reaches the worker.
                if (status > 0)
                {
                    InvokeExtensions.InvokeIfRequired(this, () =>
                    {
                        this.MessageForm.Display(MessageForm.DisplayType.Progress, new StatusState((State)status, ErrorCode.Success));
                    });
                }
                else
                {
                    this.MessageForm.Hide();
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion handling moves off the UI thread because the branches below block on
            // modal dialogs and start logon or update work.
            ThreadPoolWrapper.DoAction(() =>
            {
                HandleWorkerResult(e);
            }, "DownloadUpdate");
        }

        private void HandleWorkerResult(RunWorkerCompletedEventArgs e)
        {
            // The order matters. RunWorkerCompletedEventArgs.Result throws when Error is set or
            // the run was cancelled, so both are checked before HandleProgressResult reads it.
            // Connected and PhoneShutdown are form state that take priority over the result code.
            if (e.Error != null)
            {
                ShowWorkerError(e);
            }
            else if (e.Cancelled)
            {
                HandleLoginCancelled();
            }
            else if (Connected)
            {
                RunPostLogonStartup();
            }
            else if (PhoneShutdown)
            {
                ShowShutdownMessage();
            }
            else
            {
                HandleProgressResult(e);
            }
        }

        private void HandleProgressResult(RunWorkerCompletedEventArgs e)
        {
            ProgressIndicator progress = e.Result as ProgressIndicator;
            if (progress == null)
            {
                Fensatix.Utility.Trace.Instance.TraceError("The result should have been a ProgressIndicator");
                return;
            }
            ErrorCode errCode = progress.Code;
            switch (errCode)
            {
                // The user is always sent back to the logon form. The installer hook runs first,
                // and only when the dialog returns OK.
                case ErrorCode.UnknownPhoneForVersion:
                    {
                        StatusState state = new StatusState(State.OutOfDateProduct, progress.Results.Details){Error = progress.Code};
                        // Kind of a hack to track this user interaction and pop up the install_soft_phone browser window based on user response

                        if (ShowMessageForm(MessageForm.DisplayType.Problem, state) == DialogResult.OK) 
                        {
                            launchSoftphoneInstaller();
                        }
                        ShowLogonAndStartup(progress);
                        break;
                    }
                case ErrorCode.UnknownPhoneOnServer:
                    {
                        // An unregistered phone is terminal: the dialog result is ignored and the
                        // application exits.
                        StatusState state = new StatusState(State.RegisterPhone, progress.Results.Details){Error = progress.Code};
                        DialogResult dr = ShowMessageForm(MessageForm.DisplayType.Problem, state);

                        ExitInteract(true);
                        break;
                    }
                case ErrorCode.Success:
                    {
                        HandleSuccess(progress);
                        break;
                    }
                case ErrorCode.UpdateAvailable:
                    {
                        PromptForOptionalUpdate(progress);
                        break;
                    }
                case ErrorCode.UpdateRequired:
                    {
                        PromptForRequiredUpdate(progress);
                        break;
                    }
                // These codes run the target-specific handler and then fall through to the generic
                // Problem dialog and exit.
                case ErrorCode.NoSuchTargetForTool:
                case ErrorCode.NoVoicemail:
                case ErrorCode.NoPBXFeatures:
                case ErrorCode.UnknownVideoLicense:
                    HandleNoSuchTargetForTool();
                    goto default;
                default:
                    StatusState state1 = new StatusState(State.Problem, progress.Results.Details){Error = progress.Code};
                    DialogResult result = ShowMessageForm(MessageForm.DisplayType.Problem, state1);
                    ExitInteract(true);
                    break;
            }
        }

        /// <summary>
        /// Does nothing here; a derived form can override it to act when the user accepts the
        /// out-of-date-product prompt.
        /// </summary>
        protected virtual void launchSoftphoneInstaller() { }

        private void ShowErrorAndExit(ProgressIndicator progress)
        {
            // The state starts with ErrorCode.Unknown, but Error and Details are then overwritten
            // from the progress indicator, so the dialog shows the worker's code.
            StatusState state = new StatusState(State.Problem, ErrorCode.Unknown){Error = progress.Code};
            state.Details = progress.Results.Details;
            DialogResult dr = ShowMessageForm(MessageForm.DisplayType.Problem, state);
            ExitInteract(true);
        }

        private void DownloadUpdateAndExit()
        {
            this.Updater.DownloadUpdate();
            StatusState state = new StatusState(State.DownloadUpdate, ErrorCode.Success);
            // The download has already started before the dialog appears. Only Cancel exits; any
            // other result returns and leaves the download running.
            if (ShowMessageForm(MessageForm.DisplayType.Problem, state) == DialogResult.Cancel)
            {
                ExitInteract(true);
            }
        }

        private void PromptForOptionalUpdate(ProgressIndicator progress)
        {
            // Shows the newest available version next to the running one. Cancel exits before any
            // download starts.
            StatusState state = new StatusState(State.UpdateAvailable, new UpdateStateDetails(StatusDetailType.Logging, this.Validator.NewestVersionAvail, ApplicationHelper.ApplicationVersion)){Error = progress.Code};
            if (ShowMessageForm(MessageForm.DisplayType.Problem, state) == DialogResult.Cancel)
            {
                ExitInteract(true);
                return;
            }
            this.Updater.DownloadUpdate();
            // The incoming indicator is replaced with a fresh Updating-phase one, so the update
            // display starts clean rather than carrying the check's code.
            progress = new ProgressIndicator(CurrentPhase.Updating);
            ShowUpdateProgress(progress);
        }

        private void PromptForRequiredUpdate(ProgressIndicator progress)
        {
            // Same flow as the optional prompt, but without version details. Declining still
            // exits, because the update is required.
            StatusState state = new StatusState(State.UpdateRequired, ErrorCode.UpdateRequired){Error = progress.Code};
            if (ShowMessageForm(MessageForm.DisplayType.Problem, state) == DialogResult.Cancel)
            {
                ExitInteract(true);
                return;
            }
            this.Updater.DownloadUpdate();
            progress = new ProgressIndicator(CurrentPhase.Updating);
            ShowUpdateProgress(progress);
        }

        private void ShowLogonAndStartup(ProgressIndicator p)
        {
            MessageForm.Hide();

            // The logon form is created once, prefilled from the last saved login and the
            // application version. DontAskAgain is reset only on that first creation, while
            // DontAskHandset is reset on every return to logon.
            if (LogonForm == null)
            {
                this.LogonForm = new LogonForm();
                this.LogonForm.LogonInfo.UpdateFrom(this.config.LastLogin);
                this.LogonForm.Version = Fensatix.Utility.ApplicationHelper.ApplicationVersion;
                DontAskAgain = false;
            }
            DontAskHandset = false;

            // A null indicator, which comes from the cancel path, is shown as
            // UnknownPhoneForVersion. Otherwise the worker's own code is passed to the logon form.
            ErrorCode eCode = (ErrorCode)(p == null ? ErrorCode.UnknownPhoneForVersion : p.Code);
            LogonForm.ShowServerError(eCode);
            // Restarts logon with false. Any result other than Success ends the application.
            ErrorCode result = startup(false).ErrorCode;

            if (result != ErrorCode.Success)
            {
                this.ExitInteract(true);
            }
        }

        private void ShowShutdownMessage()
        {
            StatusState state = new StatusState(State.ServerShutdown, ErrorCode.ServerShutdown);

            // The constructor's detail and code are placeholders. The details and error code
            // stored when the shutdown was received replace them before display.
            state.Details = this.ShutdownStateDetails;
            state.Error = this.ShutdownErrorCode;
            this.MessageForm.Hide();

            DialogResult dr = ShowMessageForm(MessageForm.DisplayType.Problem, state);
            ExitInteract(true);
        }

        private void HandleLoginCancelled()
        {
            Fensatix.Utility.Trace.Instance.TraceVerbose(DebugStrings.LoginCancelled);
            StatusState state = new StatusState(State.LoginCanceled, ErrorCode.Success);
            // Uses a delayed hide of the cancellation notice instead of a modal dialog, then
            // reopens logon with no indicator.
            this.MessageForm.delayedMsgHide(state);
            ShowLogonAndStartup(null);
        }

        private void ShowWorkerError(RunWorkerCompletedEventArgs e)
        {
            string msg = string.Format("Unexpected error during logon: {0}", e.Error.Message);
            // The full exception goes to the trace, but the user sees only its message inside the
            // formatted text.
            Fensatix.Utility.Trace.Instance.TraceError(e.Error);
            StatusState state = new StatusState(
                                    State.Problem,
                                    new StateDetails(
                                        StatusDetailType.Error,
                                        msg)
                                    );
            state.Error = ErrorCode.Unknown;
            DialogResult dr = ShowMessageForm(MessageForm.DisplayType.Problem, state);
            ExitInteract(true);
        }

        private void RunPostLogonStartup()
        {
            bool result = true;

            Fensatix.Utility.Trace.Instance.WriteLine("downloadUpdateCompletedHelperConnected");

            // The config form and the notification settings are set up before the configuration is
            // distributed.
            ConfigForm = ConfigExpert.CreateConfigForm();

            systemIcon.Config = ConfigExpert.NotificationElement;

            this.config.Distribute();

            systemIcon.setLoggedOnUser(this.LoginInfo.User);
            // Captured before the update decision below and passed to finishAppStartup, so that
            // call knows whether the validator found a newer version.
            bool validatorUsedUpdaterUrl = this.Validator.NewestVersionAvail != null;
            DoUpdateTesting = true;

            int userLicenseDisabled = Fensatix.Interact.Server.FensatixServerImpl.Instance.DisabledLicenseCnt;
            Fensatix.Utility.Trace.Instance.WriteLine(string.Format("return to ui got disabled user:{0}", userLicenseDisabled));
            if (userLicenseDisabled != 0)
            {
                StatusState state = new StatusState(State.DisabledUser, ErrorCode.DisabledUser);
                // A count of exactly 1 uses the singular error code, and any other non-zero count
                // uses the plural one. Cancel exits before startup completes.
                state.Error = (userLicenseDisabled == 1) ? ErrorCode.DisabledUserOne : ErrorCode.DisabledUser;
                Fensatix.Utility.Trace.Instance.WriteLine("showing ui several times");
                if (ShowMessageForm(MessageForm.DisplayType.Problem, state) == DialogResult.Cancel)
                {
                    ExitInteract(true);
                    return;
                }
            }

            this.MessageForm.Hide();

            if (this.Validator.NewestVersionAvail != null)
            {
                // Starting an update here sets StartApp to false and result to false, so
                // finishAppStartup and the startup analytics are skipped entirely.
                if (ShouldRequestUpdate())
                {
                    UserRequestedUpdate = true;
                    StartApp = false;
                    this.Updater.DownloadUpdate();
                    StatusState state = new StatusState(State.DownloadUpdate, ErrorCode.Success);
                    ShowMessageForm(MessageForm.DisplayType.Problem, state);
                    result = false;
                }
                else
                {
                    // we can do update testing
                    DoUpdateTesting = true;
                    UserRequestedUpdate = false;
                }
            }

            if (result)
            {
                try
                {
                    finishAppStartup(validatorUsedUpdaterUrl);
                    LogStartupAnalytics();
                }
                catch (ErrorCodeException eceX)
                {
                    Fensatix.Utility.Trace.Instance.TraceError(eceX);
                    // The startup error dialog is queued through the notification serializer and
                    // marshalled to the UI, so it is shown in turn with other queued notices
                    // instead of being thrown.
                    NotificationSerializer.QueueNotification(() =>
                    {
                        DispatchExceptionToUi(eceX);
                    });
                }
            }
        }

        private void LogStartupAnalytics()
        {
            CheckShowCompanyStreamNotification();
            // Installs that allow user updates are logged as end-user startups and all others as
            // enterprise startups, both with the tool-license flag.
            if (appUpdater.AllowUserUpdate)
            {
                _startupAnalytics.LogEndUserStartup(Fensatix.Interact.Server.FensatixServerImpl.Instance.HasToolLicenses);
            }
            else
            {
                _startupAnalytics.LogEnterpriseStartup(Fensatix.Interact.Server.FensatixServerImpl.Instance.HasToolLicenses);
            }
            LogSyncAnalytics();
            // Queued after the sync analytics hook, so the notice waits its turn behind earlier
            // notifications.
            NotificationSerializer.QueueNotification(ShowCustomerExperienceNotice);
        }

        protected virtual void LogSyncAnalytics() { }

        /// <summary>
        /// Handles the Customer Experience Improvement Notification. 
        /// </summary>
        private void ShowCustomerExperienceNotice()
        {
            // The persisted flag makes this a once-only notice. The flag is set whatever the user
            // answers, and any answer other than OK opens the options on the support tab.
            if (config.CustomerExperienceImprovementNotificationDone)
            {
                return;
            }
            if (ShowMessageForm(
                   MessageForm.DisplayType.Problem,
                   new StatusState(State.CustExperImprovementInfo,
                   ErrorCode.Success)) != DialogResult.OK)
            {
                ShowOptions(UIStrings.Config_SupportTab);
            }

            //set private config state
            config.SetustomerExperienceImprovementNotificationDone();
        }

        private void DispatchExceptionToUi(ErrorCodeException exception)
        {
            StatusState state = new StatusState(State.Problem, exception.ErrorCode);
            // The exception's error code becomes the Problem state, and the dialog is marshalled
            // onto the UI thread because this runs from the notification queue.
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                ShowMessageForm(MessageForm.DisplayType.Problem, state);
            });
        }

        private void ExitApplication()
        {
            // ExitCode becomes 0 when RequestExit, run on the UI thread, returns true, and 1
            // otherwise. OnExitRequested is then queued on the pool to act on it.
            if (InvokeExtensions.InvokeIfRequired(this, this.RequestExit))
            {
                ExitCode = 0;
            }
            else
            {
                ExitCode = 1;
            }
            ThreadPoolWrapper.QueueUserWorkItem(OnExitRequested, "CheckExitCode");
        }

        protected DialogResult ShowMessageForm(MessageForm.DisplayType displayType, StatusState state)
        {
            // Callable from any thread. It blocks until the message form closes and returns that
            // result, which lets pool-thread code branch on the user's choice.
            return InvokeExtensions.InvokeIfRequired(this, () => this.MessageForm.Display(displayType, state));
        }

        private bool ShouldRequestUpdate()
        {
            // An update is requested only when user updates are allowed and the configuration also
            // permits updating. Either one being false returns false.
            if (appUpdater.AllowUserUpdate)
            {
                return config.AllowUpdate;
            }
            return false;
        }
    }
}
