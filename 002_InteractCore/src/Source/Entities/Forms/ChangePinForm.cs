/*
 * A dialog for changing a PIN: it takes the account password and a new numeric PIN typed twice,
 * checks each box as focus leaves it, then sends a PinChangeRequest with the form's copy of the
 * login info carrying the typed password. The PIN is accepted only when the request succeeds and
 * its JSON result reports success. Then the form shows a confirmation, keeps the PIN in NewPin and
 * closes with DialogResult.OK. Any failure is written to errorLabel and the window grows to show
 * it. When a change is required, the password box is filled in from the given pin and focus starts
 * on the new PIN box.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Utility;
using App;

namespace Fensatix.Interact.UI
{
	public partial class ChangePinForm : Fensatix.Interact.UI.BrandedForm
	{
		private const int _componentMargin = 4;
		private const int _errorMargin = 4;
		/// <summary>
		/// Height of the window with no error line. HandlePinFailure adds the error label height
		/// and _componentMargin. For example, a 13-pixel label gives 164 + 13 + 4 = 181.
		/// </summary>
		private const int _defaultHeight = 164;
		private string _newPin;
		private bool _hasPassword;
		private readonly ServerLoginInfo _logonInfo;

		public ChangePinForm(ServerLoginInfo logonInfo, string pin = null, bool changeRequired = false)
		{
			InitializeComponent();

			// SubmitRequest writes the typed password into this instance, the one Clone returned.
			_logonInfo = logonInfo.Clone();

			// Runs before AttachEvents, so putting the pin into passwordBox here raises none of
			// the form's own handlers.
			ApplyStringsAndStyles(pin, changeRequired);
			AttachEvents();
		}

		public string NewPin
		{
			get { return _newPin; }
			private set { _newPin = value; }
		}

		private ServerLoginInfo LogonInfo
		{
			get { return _logonInfo; }
		}

		private bool HasPassword
		{
			get { return _hasPassword; }
			set { _hasPassword = value; }
		}

		/// <summary>
		/// Focus goes to the first box still needing input. With a required change, the password
		/// box has already been filled in.
		/// </summary>
		private void ChangePin_Shown(object sender, EventArgs e)
		{
			// (Mono) an error icon is a child of the box table: laid out again, the table would move it into a cell of its own
			tableLayoutPanel1.SuspendLayout();
			if(HasPassword)
			{
				newPinBox.Focus();
			}
			else
			{
				passwordBox.Focus();
			}
		}

		private void ApplyStringsAndStyles(string pin, bool changeRequired)
		{
			// The pin argument is used only when changeRequired is true. Otherwise it is ignored
			// and the password box starts empty.
			HasPassword = changeRequired;
			if(changeRequired)
			{
				Text = UIStrings.Title_PinChangeRequired;
				passwordBox.Text = pin;
			}
			else
			{
				Text = UIStrings.Title_ChangePin;
			}

			passwordLabel.Text = UIStrings.Passwd_FensatixPassword;
			pinLabel.Text = UIStrings.ACD_NewPin;
			pinAgainLabel.Text = UIStrings.ACD_NewPinAgain;

			acceptButton.Text = UIStrings.OK;
			cancelButton.Text = UIStrings.Cancel;

			pinAgainLabel.ForeColor = passwordLabel.ForeColor = pinLabel.ForeColor = ThemeSupport.Text;

			BackColor = ThemeSupport.WindowBackground;
			controlsPanel.BackColor = ThemeSupport.WindowBackground;
			tableLayoutPanel2.BackColor = ThemeSupport.ControlsPanel;

			newPinAgainBox.BackColor = newPinBox.BackColor = passwordBox.BackColor = ThemeSupport.TextBoxBackground;
			newPinAgainBox.ForeColor = newPinBox.ForeColor = passwordBox.ForeColor = ThemeSupport.TextBoxText;
			newPinAgainBox.Border.BorderColor = newPinBox.Border.BorderColor = passwordBox.Border .BorderColor = ThemeSupport.TextBoxBorder;

			Font labelFont = FontHelper.Instance.CreateFont(FontStyle.Regular, 8.25F);

			newPinAgainBox.Font = newPinBox.Font = passwordBox.Font = errorLabel.Font
				= pinAgainLabel.Font = pinLabel.Font = passwordLabel.Font = labelFont;

			errorLabel.ForeColor = ThemeSupport.FensatixRed;
		}

		private void AttachEvents()
		{
			Shown += ChangePin_Shown;
			passwordBox.Validating += new System.ComponentModel.CancelEventHandler(passwordBox_Validating);
			passwordBox.GotFocus += new EventHandler(passwordBox_GotFocus);
			newPinAgainBox.Validating += new CancelEventHandler(confirmPinBox_Validating);
			newPinAgainBox.KeyPress += new KeyPressEventHandler(lengthCheck_KeyPress);
			newPinAgainBox.GotFocus += new EventHandler(confirmPinBox_GotFocus);
			newPinBox.Validating += new System.ComponentModel.CancelEventHandler(confirmPinBox_Validating);
			newPinBox.KeyPress += new KeyPressEventHandler(lengthCheck_KeyPress);
			newPinBox.GotFocus += new EventHandler(newPinBox_GotFocus);
		}

		private void acceptButton_Click(object sender, EventArgs e)
		{
			ClearErrorText();
			PinChangeRequest request = new PinChangeRequest();
			request.NewPin = newPinBox.Text;

			SubmitRequest(request);
		}

		private void SubmitRequest(PinChangeRequest request)
		{
			// The password is read at submit time, so edits made after validation are the ones
			// sent.
			LogonInfo.Password = passwordBox.Text;

			InvokeResult result = request.Invoke(LogonInfo, null);

			switch(result)
			{
			// Results with no case here leave the form as it was, with the error text that
			// acceptButton_Click already cleared.
			default:
				//NO UI UPDATE NEEDED
				break;
			case InvokeResult.Success:
				Fensatix.Interact.Utility.FeatureUsageTracker.Instance.LogFeatureUse( Strings.ReadString(13797) );

				// NewPin is set once the request itself succeeds, before the JSON result's Success
				// flag is checked.
				NewPin = newPinBox.Text;
				HandlePinChangeResult(request.Results);
				break;
			// Unauthorized falls through to Wipe, so both show the incorrect password message.
			case InvokeResult.Unauthorized:
				//bad password
			case InvokeResult.Wipe:
				HandlePinFailure(UIStrings.Passwd_IncorrectPass);
				break;
			case InvokeResult.PasswordChangeRequired:
				BaseFramework.HandleRequiredPasswordChange();
				break;
			case InvokeResult.Failure:
				HandlePinFailure(UIStrings.Pin_ChangeFailed);
				break;
			}
		}

		private void HandlePinChangeResult(PinChangeRequest.JSONResult response)
		{
			if(response.Success)
			{
				MessageBox.Show(this, UIStrings.ACD_PinChangeSucceeded);
				// Setting DialogResult on a modal form closes it and returns OK to the caller.
				DialogResult = DialogResult.OK;
			}
			else
			{
				HandlePinFailure(response);
			}
		}

		private void HandlePinFailure(PinChangeRequest.JSONResult response)
		{
			string reason = UIStrings.Pin_FailedWithReason + response.FailureReason;
			HandlePinFailure(reason);
		}

		private void HandlePinFailure(string reason)
		{
			errorLabel.Text = reason;
			Height = _defaultHeight + errorLabel.Height + _componentMargin;
		}

		private void ClearErrorText()
		{
			errorLabel.Text = string.Empty;
			Height = _defaultHeight;
		}

		void passwordBox_GotFocus(object sender, EventArgs e)
		{
			passwordBox.SelectAll();
		}

		void confirmPinBox_GotFocus(object sender, EventArgs e)
		{
			newPinAgainBox.SelectAll();
		}

		void newPinBox_GotFocus(object sender, EventArgs e)
		{
			newPinBox.SelectAll();
		}

		void passwordBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			string reason = string.Empty;
			TextBox textbox = sender as TextBox;
			if(textbox == null)
			{
				Trace.Instance.TraceWarning(Properties.Resources.InvalidSenderType);
				return;
			}

			// Validating runs when focus leaves the box. Setting Cancel keeps focus there, except
			// under unit tests, where the error is only recorded.
			if(textbox.TextLength < PasswordRequest.MinPasswordLength)
			{
				e.Cancel = !BaseFramework.IsRunningUnitTest;
				reason = string.Format(UIStrings.Passwd_TooShort, PasswordRequest.MinPasswordLength);
			}

			// On a validation error the red label is emptied and the height reset, so only the
			// error provider shows the message. An empty reason clears the provider's icon.
			if(reason.Length > 0)
			{
				ClearErrorText();
			}
			errorProvider1.SetError(textbox, reason);
		}

		void confirmPinBox_Validating(object sender, CancelEventArgs e)
		{
			string reason = string.Empty;
			TextBox textbox = sender as TextBox;
			if(textbox == null)
			{
				Trace.Instance.TraceWarning(Properties.Resources.InvalidSenderType);
				return;
			}

			// Both PIN boxes share this handler. Text shorter than MainActivity.MAX_PIN_LENGTH is
			// rejected in either box.
			if(textbox.TextLength < MainActivity.MAX_PIN_LENGTH)
			{
				e.Cancel = !BaseFramework.IsRunningUnitTest;
				reason = UIStrings.ACD_PinTooShort;
			}
			else if(textbox == newPinAgainBox)
			{
				// The match check runs only for the confirm box, and only after its length passes.
				// For example, "1234" against "1243" gives ACD_PinMismatch.
				if(!newPinBox.Text.Equals(newPinAgainBox.Text))
				{
					e.Cancel = !BaseFramework.IsRunningUnitTest;
					reason = UIStrings.ACD_PinMismatch;
				}
			}

			if(reason.Length > 0)
			{
				ClearErrorText();
			}
			errorProvider1.SetError(textbox, reason);
		}

		/// <summary>
		/// Shared by both PIN boxes. Control characters such as backspace pass through. Any other
		/// non-digit is marked Handled, so it is never inserted, and a beep sounds.
		/// </summary>
		static void lengthCheck_KeyPress(object sender, KeyPressEventArgs e)
		{
			// allow only control and numeric
			if(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
			{
				return;
			}
			else
			{
				e.Handled = true;
				Console.Beep();
			}
		}
	}
}
