using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Changes the user's password on the server: the old password (which the request is authenticated with),
	/// the new one and the new one again.
	/// </summary>
	public class ChangePasswordForm : Fensatix.Interact.UI.BrandedForm
	{
		private const int _componentMargin = 8;
		private readonly ServerLoginInfo _logonInfo;
		private string _newPassword;

		private TextBox oldPasswordBox;
		private TextBox newPasswordBox;
		private TextBox newPasswordAgainBox;
		private Label errorLabel;
		private Button acceptButton;
		private Button cancelButton;

		public ChangePasswordForm(ServerLoginInfo logonInfo)
		{
			_logonInfo = logonInfo.Clone();

			InitializeComponent();
		}

		/// <summary>
		/// The password the server accepted.
		/// </summary>
		public string NewPassword
		{
			get { return _newPassword; }
			private set { _newPassword = value; }
		}

		private void acceptButton_Click(object sender, EventArgs e)
		{
			errorLabel.Text = string.Empty;

			if (!newPasswordBox.Text.Equals(newPasswordAgainBox.Text))
			{
				errorLabel.Text = UIStrings.Passwd_DontMatch;
				return;
			}

			_logonInfo.Password = oldPasswordBox.Text;
			PasswordChangeRequest request = new PasswordChangeRequest();
			request.NewPassword = newPasswordBox.Text;

			switch (request.Invoke3(_logonInfo, null))
			{
			case InvokeResult.Success:
				if (request.Results != null && string.Equals(request.Results.Result, "success", StringComparison.OrdinalIgnoreCase))
				{
					NewPassword = newPasswordBox.Text;
					MessageBox.Show(this, UIStrings.Passwd_ChangeSucceeded);
					DialogResult = DialogResult.OK;
				}
				else
				{
					errorLabel.Text = UIStrings.Passwd_FailedWithReason + request.Results?.Reason;
				}
				break;
			case InvokeResult.Unauthorized:
				errorLabel.Text = UIStrings.Passwd_IncorrectOldPass;
				break;
			case InvokeResult.PasswordChangeRequired:
				BaseFramework.HandleRequiredPasswordChange();
				break;
			default:
				errorLabel.Text = UIStrings.Passwd_ChangeFailed;
				break;
			}
		}

		private TextBox AddPasswordRow(TableLayoutPanel table, string label)
		{
			var box = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Fill, BackColor = ThemeSupport.TextBoxBackground, ForeColor = ThemeSupport.TextBoxText };
			table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, ForeColor = ThemeSupport.Text });
			table.Controls.Add(box);
			return box;
		}

		private void InitializeComponent()
		{
			var table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(_componentMargin) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			oldPasswordBox = AddPasswordRow(table, UIStrings.Passwd_OldPassword);
			newPasswordBox = AddPasswordRow(table, UIStrings.Passwd_NewPassword);
			newPasswordAgainBox = AddPasswordRow(table, UIStrings.Passwd_NewAgain);

			errorLabel = new Label { Dock = DockStyle.Top, Height = 36, ForeColor = ThemeSupport.FensatixRed, Padding = new Padding(_componentMargin, 0, _componentMargin, 0) };

			acceptButton = new Button { Text = UIStrings.OK, Size = new Size(90, 26) };
			cancelButton = new Button { Text = UIStrings.Cancel, Size = new Size(90, 26), DialogResult = DialogResult.Cancel };
			acceptButton.Click += acceptButton_Click;
			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(_componentMargin / 2), BackColor = ThemeSupport.ControlsPanel };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(acceptButton);

			SuspendLayout();
			Controls.Add(errorLabel);
			Controls.Add(table);
			Controls.Add(buttons);
			AcceptButton = acceptButton;
			CancelButton = cancelButton;
			BackColor = ThemeSupport.WindowBackground;
			ClientSize = new Size(400, 200);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "ChangePasswordForm";
			Text = UIStrings.Title_ChangePassword;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
