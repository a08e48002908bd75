/*
 * Shows a modal dialog when Lync is detected and turns the user's checkbox choices into a
 * LyncDetectedResponse. The static entry point builds the form and shows the don't-show checkbox
 * only for the startup prompt. It then runs PromptUser, which resets the answer to install-false,
 * ask-again-true before ShowDialog, and the OK handler overwrites that answer from the checkboxes.
 * Where possible the result is mapped onto the shared INSTALL_LYNC_SYNC or DISABLE instances, so
 * callers can test it by reference.
 */
namespace Fensatix.Interact.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class LyncDetectedForm : BrandedForm
    {
        /// <summary>
        /// Carries the dialog's outcome; PromptForInstall compares the two static instances by
        /// reference, not by value.
        /// </summary>
        public class LyncDetectedResponse
        {
            public LyncDetectedResponse()
            {
            }

            public bool InstallNow { get; set; }
            public bool AskAgain { get; set; }

            /// <summary>The user wants no more Lync prompts: synchronizing is turned off.</summary>
            public static readonly LyncDetectedResponse DISABLE = new LyncDetectedResponse { AskAgain = false };
            /// <summary>The user installs Interact Sync for Lync now.</summary>
            public static readonly LyncDetectedResponse INSTALL_LYNC_SYNC = new LyncDetectedResponse { InstallNow = true, AskAgain = true };
        }

        public enum ResponsePromptType
        {
            NORMAL,
            STARTUP
        }

        /// <summary>
        /// Asks whether to install Sync for Lync: OK to install, Cancel otherwise.
        /// </summary>
        public static DialogResult PromptForInstall(ResponsePromptType promptType, Form parentForm)
        {
            // The reference comparison works because PromptForResponse returns the
            // INSTALL_LYNC_SYNC instance itself whenever InstallNow is set; any other answer,
            // including closing the dialog without OK, gives Cancel.
            return PromptForResponse(promptType, parentForm) == LyncDetectedResponse.INSTALL_LYNC_SYNC ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>
        /// Asks what to do now that Lync is detected: INSTALL_LYNC_SYNC, DISABLE (not to be asked again, offered
        /// at startup only), or the user's answer as given.
        /// </summary>
        public static LyncDetectedResponse PromptForResponse(ResponsePromptType promptType, Form parentForm)
        {
            LyncDetectedResponse answer;
            using (var form = new LyncDetectedForm())
            {
                // In a NORMAL prompt the checkbox is hidden, but PromptUser still unchecks it, so
                // AskAgain stays true.
                form.dontShowThisMessageCheckBox_.Visible = promptType == ResponsePromptType.STARTUP;
                answer = form.PromptUser(parentForm);
            }
            if (answer.InstallNow)
            {
                return LyncDetectedResponse.INSTALL_LYNC_SYNC;
            }
            // Example: in a STARTUP prompt the user clears the install box and ticks don't-show,
            // giving InstallNow false and AskAgain false, so DISABLE is returned; with both boxes
            // clear, the user's own answer object comes back.
            return answer.AskAgain ? answer : LyncDetectedResponse.DISABLE;
        }

        /// <summary>
        /// Set by PromptUser before the dialog opens, filled in by the OK handler, and read back
        /// after ShowDialog returns.
        /// </summary>
        private LyncDetectedResponse response_;

        public LyncDetectedForm()
        {
            this.InitializeComponent();
            this.InitializeControls();
            this.InitializeEvents();
        }

        private void InitializeControls()
        {
            var f = FontHelper.Instance.GetFont(FontStyle.Regular, FontHelper.FONT_8_25_POINTS);
            this.labelX8_.Font = f;
            this.labelX9_.Font = f;
            this.metroUIButtonOk_.Font = f;
            this.dontAskMeAgainCheckBox_.Font = f;
            this.dontShowThisMessageCheckBox_.Font = f;
            this.useMyPhonesystemOrLyncCheckBox_.Font = f;

            this.labelX8_.ForeColor = Constants.Colors.LtGray.ToColor();
            this.labelX9_.ForeColor = Constants.Colors.LtGray.ToColor();

            this.dontAskMeAgainCheckBox_.TextColor = Constants.Colors.DkYellow.ToColor();
            this.dontShowThisMessageCheckBox_.TextColor = Constants.Colors.DkYellow.ToColor();
            this.useMyPhonesystemOrLyncCheckBox_.TextColor = Constants.Colors.DkYellow.ToColor();

            this.BackColor = Constants.Colors.Orange.ToColor();

            this.metroUIButtonOk_.Text = ControlText.OK;
            this.labelX8_.Text = ControlText.LYNCDETECTED_MESSAGE;
            this.labelX9_.Text = ControlText.LYNCDETECTED_MESSAGE2;
            this.dontAskMeAgainCheckBox_.Text = ControlText.DONTASKAGAIN;
            this.dontShowThisMessageCheckBox_.Text = ControlText.DONTSHOWTHISMESSAGE;
            this.useMyPhonesystemOrLyncCheckBox_.Text = ControlText.USEPHONESYSTEMORLYNC;

            this.Text = ControlText.LYNCDETECTED;
        }

        private void InitializeEvents()
        {
            this.metroUIButtonOk_.Click += this.MetroUIButtonOK_Click;
        }

        /// <summary>
        /// Sealed, so the Text assignment made from the constructor cannot run a subclass override.
        /// </summary>
        public sealed override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;
            }
        }

        void MetroUIButtonOK_Click(object sender, EventArgs e)
        {
            // true -> "I want to install now"
            this.response_.InstallNow = (bool)this.useMyPhonesystemOrLyncCheckBox_.Checked;

            // true -> "I don't want to treat Lync as primary phone"
            this.response_.AskAgain = ((bool)this.dontShowThisMessageCheckBox_.Checked == false);

            // Closing the dialog any other way, such as with the window's close box, skips this
            // handler and leaves response_ at the defaults set in PromptUser.
            this.Close();
        }

        public LyncDetectedResponse PromptUser(Form parentForm)
        {
            // These defaults stand for a dismissal: no install, ask again.
            LyncDetectedResponse response = new LyncDetectedResponse();
            response.InstallNow = false;
            response.AskAgain = true;
            this.response_ = response;

            // The checkboxes are reset on each call, so the dialog always opens with install
            // selected and don't-show cleared.
            this.useMyPhonesystemOrLyncCheckBox_.Checked = true;
            this.dontShowThisMessageCheckBox_.Checked = false;

            base.ShowDialog(parentForm);
            return this.response_;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components_ is disposed only when it has been set.
                if (this.components_ != null)
                {
                    this.components_.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
