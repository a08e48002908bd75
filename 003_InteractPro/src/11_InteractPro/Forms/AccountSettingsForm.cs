/*
 * Shows one source account's sharing options as checkboxes in a modal dialog, and reports whether
 * the user asked to forget that account. The constructor caches fonts and builds the controls,
 * then UpdateTheme styles them, fills their texts and attaches the event handlers. The OK button
 * closes with DialogResult.OK at once, or first asks for confirmation through a yes/no MessageForm
 * for two risky combinations. The forget link asks a similar question and sets ForgetAccount
 * before closing. Results are exposed through the public properties, which read the checkboxes
 * directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.SI.Branding;
using Fensatix.Interact.UI.Helpers;
using Fensatix.Interact.Validation;

namespace Fensatix.Interact.UI
{
    public partial class AccountSettingsForm : BrandedForm
    {
        #region Fields

        /// <summary>
        /// Cached once so that UpdateTheme can reuse the same small font for every info label and
        /// checkbox.
        /// </summary>
        private readonly Font _infoFont;
        private readonly Font _sourceFont;
        private readonly ReadonlySourceAccountData _account;
        /// <summary>
        /// Stays false unless the user confirms in LinkDisconnectClick.
        /// </summary>
        private bool _forgetAccount;
        /// <summary>
        /// Set from outside the form, and read only to choose the forget question; ButtonOkClick
        /// asks _account.IsForeign() instead.
        /// </summary>
        private bool _isForeignAccount;

        #endregion

        #region Constructor

        public AccountSettingsForm(ReadonlySourceAccountData account)
        {
            _account = account;
            _sourceFont = FontHelper.Instance.GetFont(FontStyle.Bold, 10);
            _infoFont = FontHelper.Instance.GetFont(FontStyle.Regular, 8);
            // Must run before UpdateTheme, which touches the controls created here, and after the
            // fonts are loaded.
            InitializeComponent();
            UpdateTheme();

            brandingPanel.Visible = BrandingData.Instance.DisplayBranding;
        }

        #endregion

        #region Properties

        public bool SharedGlobally
        {
            get { return checkShareContactsGlobally.Checked; }

            set
            {
                checkShareContactsGlobally.Checked = value;
            }
        }

        public bool VisibleLocally
        {
            get { return checkSourceVisibility.Checked; }

            set
            {
                checkSourceVisibility.Checked = value;
            }
        }

        /// <summary>
        /// The getter is private because only ButtonOkClick reads it, to detect when a globally
        /// shared account is being excluded.
        /// </summary>
        public bool NotShared
        {
            private get { return checkSourceExclusion.Checked; }

            set
            {
                checkSourceExclusion.Checked = value;
            }
        }

        public bool DisplayImages
        {
            get { return checkDisplayImages.Checked; }

            set
            {
                checkDisplayImages.Checked = value;
            }
        }

        public bool ForgetAccount
        {
            get { return _forgetAccount; }
            private set { _forgetAccount = value; }
        }

        /// <summary>
        /// The setter is public and the getter private, so the caller supplies this value before
        /// showing the form.
        /// </summary>
        public bool IsForeignAccount
        {
            private get { return _isForeignAccount; }

            set { _isForeignAccount = value; }
        }
        #endregion

        #region Methods

        #region Initialization

        private void UpdateTheme()
        {
            labelSource.Font = _sourceFont;
            labelProvides.Font = _infoFont;
            labelUsage.Font = _infoFont;
            // Uses a separate 9pt font instead of the cached ones.
            labelForgetAccount.Font = FontHelper.Instance.GetFont(FontStyle.Regular, 9);
            linkForget.Font = _infoFont;
            checkSourceExclusion.Font = _infoFont;
            checkShareContactsGlobally.Font = _infoFont;
            checkSourceVisibility.Font = _infoFont;
            checkDisplayImages.Font = _infoFont;

            labelSource.ForeColor = ColorConstants.DarkGrayTextColor;
            labelProvides.ForeColor = ColorConstants.DarkGrayTextColor;
            labelUsage.ForeColor = ColorConstants.DarkGrayTextColor;
            checkSourceExclusion.TextColor = ColorConstants.MediumColor;
            checkShareContactsGlobally.TextColor = ColorConstants.MediumColor;
            checkSourceVisibility.TextColor = ColorConstants.MediumColor;
            checkDisplayImages.TextColor = ColorConstants.MediumColor;
            labelForgetAccount.ForeColor = ColorConstants.LightPurpleColor;

            BackColor = ColorConstants.GrayBackgroundColor;
            panelBody.BackColor = ColorConstants.ModalBarColor;
            labelSource.Text = _account.SourceName;
            labelProvides.Text = Resources.SharesLabelText;
            labelUsage.Text = Resources.SourceUsageText;
            linkForget.Text = Resources.ForgetAccountLinkText;
            checkShareContactsGlobally.Text = Resources.SubmitToGlobalCheckBoxText;
            checkSourceVisibility.Text = Resources.IncludeInCrossCheckBoxText;
            checkSourceExclusion.Text = Resources.ExcludeFromExportBoxText;
            checkDisplayImages.Text = Resources.DisplayImagesBoxText;
            labelForgetAccount.Text = GetForgetLabelText();
            Text = Resources.AccountSettingsFormText;

            // Handlers are attached here, so calling UpdateTheme a second time would attach them
            // twice.
            linkForget.LinkClicked += LinkDisconnectClick;
            // Setting SharedGlobally through its property can run this handler and overwrite
            // DisplayImages, so a caller that sets both should set SharedGlobally first.
            checkShareContactsGlobally.CheckedChanged += CheckGlobalCheckedChanged;
            buttonOk.Click += ButtonOkClick;
        }

        /// <summary>
        /// For example, a foreign account with global sharing checked gets the red-highlight
        /// warning, and an account already shared globally that is now marked not shared gets a
        /// confirmation. Every other combination closes the form without asking.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e)
        {
            State state;
            if (_account.IsForeign() && SharedGlobally)
            {
                state = State.InvalidRedHighlight;
            }
            else if (_account.SharedGlobally && NotShared)
            {
                state = State.ValidConfirmed;
            }
            else
            {
                DialogResult = DialogResult.OK;
                return;
            }

            var status = new StatusState(state, new StateDetails(StatusDetailType.AccountConfiguration, _account.SourceName));
            // Any answer other than No counts as consent; No leaves the dialog open so the user
            // can change the options.
            if (new MessageForm { Text = Resources.ConfirmationCaption }.ShowDialog(MessageForm.DisplayType.YesNo, status, FindForm()) != DialogResult.No)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Directory accounts use the display name with one template, and other accounts use the
        /// external name with another. Both templates also receive the friendly description.
        /// </summary>
        private string GetForgetLabelText()
        {
            string labelText = Resources.IfLonger;
            string sourceName = _account.GetDisplayName();
            if (!_account.IsAd())
            {
                labelText = Resources.IfNoLonger;
                sourceName = _account.GetExternalName();
            }
            return string.Format(labelText, sourceName, _account.GetFriendlyDescription());
        }

        /// <summary>
        /// Ties the images option to global sharing. Unchecking global sharing disables and clears
        /// it, and checking global sharing enables and checks it.
        /// </summary>
        private void CheckGlobalCheckedChanged(object sender, EventArgs e)
        {
            checkDisplayImages.Enabled = checkShareContactsGlobally.Checked;
            checkDisplayImages.Checked = checkShareContactsGlobally.Checked;
        }

        private void LinkDisconnectClick(object sender, EventArgs e)
        {
            var state = IsForeignAccount
                ? State.Question_ForgetForeignAccount
                : State.Question_ForgetLocalAccount;

            var status = new StatusState(state, new StateDetails(StatusDetailType.ForgetConfiguration, _account.SourceName));

            // As with OK, any answer other than No confirms. The form then closes with OK and
            // ForgetAccount set.
            if (new MessageForm { Text = Resources.ConfirmationCaption }.ShowDialog(MessageForm.DisplayType.YesNo, status, FindForm()) != DialogResult.No)
            {
                ForgetAccount = true;
                DialogResult = DialogResult.OK;
            }
        }

        #endregion

        #endregion
    }
}
