/*
 * Shows one call as a 36-pixel row that docks to the top: a state icon on the left, then a bold
 * name line above a number line. The Call is kept in Tag, where the conference bar reads it back
 * to send commands. setState changes the stored state and icon on the control's UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Contacts;
using Fensatix.Interact.Data;
using Fensatix.Interact.Framework;
using Fensatix.Interact.Modules.Tapi;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Properties;
using DevComponents.DotNetBar;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.UI
{
	public class ConferenceCallDisplay : PanelEx
	{
		private PictureBox _statePictureBox;
		protected Label contactLabel;
		protected Label numberLabel;
		private UserState _state;
		private string _dialNumber;
		private string _name;

		public ConferenceCallDisplay(Call call)
		{
			this._statePictureBox = new PictureBox { Dock = DockStyle.Left, Width = 20, SizeMode = PictureBoxSizeMode.CenterImage };
			this.contactLabel = new Label { Dock = DockStyle.Top, Height = 16, AutoEllipsis = true, Font = FontHelper.Instance.CreateFont(FontStyle.Bold, FontHelper.FONT_8_25_POINTS) };
			this.numberLabel = new Label { Dock = DockStyle.Top, Height = 16, AutoEllipsis = true };
			// Docking lays out from the last-added control backwards, so the picture box takes the
			// full-height left strip, the bold label docks to the top, and the number label sits
			// under it.
			this.Controls.Add(this.numberLabel);
			this.Controls.Add(this.contactLabel);
			this.Controls.Add(this._statePictureBox);
			this.Dock = DockStyle.Top;
			this.Height = 36;
			this.Tag = call;
			// This sets the hiding Name property's field, not Control.Name.
			this.Name = call.CIDName;
			this.DialNumber = call.CIDNum;
			// Example: with CIDName "Desk" and CIDNum "100" the rows read "Desk" and "100"; with
			// an empty name the bold row reads "100" and the second row is blank.
			this.contactLabel.Text = string.IsNullOrEmpty(call.CIDName) ? call.CIDNum : call.CIDName;
			this.numberLabel.Text = string.IsNullOrEmpty(call.CIDName) ? string.Empty : call.CIDNum;
			this.StateImage = Resources.UserStateOnThePhone;
		}

		private PictureBox statePictureBox { get { return this._statePictureBox; } set { this._statePictureBox = value; } }
		internal UserState State { get { return this._state; }  set { this._state = value; } }
		internal string DialNumber { get { return this._dialNumber; } set { this._dialNumber = value; } }
		internal new string Name { get { return this._name; } set { this._name = value; } }

		protected Image StateImage { set { this.statePictureBox.Image = value; } }

		void state_Changed(object sender, StateEventArgs e)
		{
			if(e != null)
				setState(e.NewState);
		}

		virtual internal void OnActivated()
		{
		}

		virtual internal void OnDeactivated()
		{
		}

		/// <summary>
		/// Posting through BeginInvoke needs a created handle, and both State and the icon are
		/// updated together on the UI thread.
		/// </summary>
		virtual protected void setState(UserState state)
		{
			BeginInvoke(new Action(() =>
			{
				State = state;
				switch(state)
				{
					// Transfer and forward clear the icon; states with no case keep the old icon
					// while State still changes.
					case UserState.CallTransfer:
					case UserState.CallForward:
						StateImage = null;
						break;
					case UserState.Paged:
						StateImage = Resources.UserStatePaged;
						break;
					case UserState.Conferencing:
						StateImage = Resources.UserStateOnThePhone;
						break;
					case UserState.OnTheCall:
						StateImage = Resources.UserStateOnThePhone;
						break;
				}
			}));
		}

		internal delegate void RefreshCallback();
		internal delegate void CompletedCallback();
		private delegate void StateChangedHandler(UserState state);
	}
}
