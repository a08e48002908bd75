namespace Fensatix.Interact.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class LyncDetectedForm : BrandedForm
    {
        public class LyncDetectedResponse
        {
            public LyncDetectedResponse()
            {
            }

            public bool InstallNow { get; set; }
            public bool AskAgain { get; set; }
        }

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

            this.Dispose();
        }

        public LyncDetectedResponse PromptUser(Form parentForm)
        {
            LyncDetectedResponse response = new LyncDetectedResponse();
            response.InstallNow = false;
            response.AskAgain = true;
            this.response_ = response;

            this.useMyPhonesystemOrLyncCheckBox_.Checked = true;
            this.dontShowThisMessageCheckBox_.Checked = false;

            base.ShowDialog(parentForm);
            return this.response_;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components_ != null)
                {
                    this.components_.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
