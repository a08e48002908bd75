using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Lets the user enter the logon of another phone system server while the application runs.
    /// On OK, <see cref="NewLoginInfo"/> holds the edited logon.
    /// </summary>
    public class LoginDialog : BrandedForm
    {
        private const int FieldLeft = 110;
        private const int FieldWidth = 200;
        private const int RowHeight = 30;

        private readonly ServerLoginInfo loginInfo;
        private readonly TextBox userBox = new TextBox();
        private readonly TextBox passwordBox = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox hostBox = new TextBox();
        private readonly Label errorLabel = new Label();
        private readonly Button okButton = new Button();
        private readonly Button cancelButton = new Button();

        public LoginDialog(ServerLoginInfo current, bool dontAsk)
        {
            loginInfo = current == null ? ServerLoginInfo.Create() : current.Clone();

            Text = UIStrings.Logon_OK;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(FieldLeft + FieldWidth + 20, 200);

            int top = brandingPanel.Height + 12;
            AddRow(UIStrings.Logon_Name, userBox, ref top);
            AddRow(UIStrings.Logon_Password, passwordBox, ref top);
            AddRow(UIStrings.Logon_IP, hostBox, ref top);

            errorLabel.Location = new Point(10, top);
            errorLabel.Size = new Size(FieldLeft + FieldWidth - 10, 20);
            errorLabel.ForeColor = ThemeSupport.WarningText;
            Controls.Add(errorLabel);

            okButton.Text = UIStrings.Logon_OK;
            okButton.Location = new Point(ClientSize.Width - 180, ClientSize.Height - 35);
            okButton.Click += OnOkClick;
            cancelButton.Text = UIStrings.Logon_Cancel;
            cancelButton.Location = new Point(ClientSize.Width - 90, ClientSize.Height - 35);
            cancelButton.DialogResult = DialogResult.Cancel;
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            userBox.Text = loginInfo.User;
            passwordBox.Text = loginInfo.Password;
            hostBox.Text = loginInfo.Host;
        }

        /// <summary>
        /// The logon the user entered.
        /// </summary>
        public ServerLoginInfo NewLoginInfo
        {
            get { return loginInfo; }
        }

        private void AddRow(string caption, TextBox box, ref int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, top + 3), Size = new Size(FieldLeft - 15, 20) });
            box.Location = new Point(FieldLeft, top);
            box.Width = FieldWidth;
            Controls.Add(box);
            top += RowHeight;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            string error = null;
            if (string.IsNullOrWhiteSpace(userBox.Text))
            {
                error = UIStrings.Logon_noName;
            }
            else if (string.IsNullOrEmpty(passwordBox.Text))
            {
                error = UIStrings.Logon_noPassword;
            }
            else if (string.IsNullOrWhiteSpace(hostBox.Text))
            {
                error = UIStrings.Logon_noIP;
            }

            if (error != null)
            {
                errorLabel.Text = error;
                return;
            }

            loginInfo.User = userBox.Text.Trim();
            loginInfo.Password = passwordBox.Text;
            loginInfo.Host = hostBox.Text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
