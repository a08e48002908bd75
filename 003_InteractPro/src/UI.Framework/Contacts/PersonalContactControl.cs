/*
 * Draws a contact entry for a personal contact. One name label renderer is added to the base
 * control's renderers, and the phone numbers, dial number and contact data come from a
 * PersonalContactControlProxy, which is replaced when the control is reused. A content refresh
 * sets the label text from the proxy's contact name and then runs the base refresh, both through
 * Execute. The label's visibility and position depend on the proxy's display type, so they are
 * recomputed at construction and on each Repurpose. PhoneNumberData is a minimal phone number
 * value built from a raw number and a speed dial destination.
 */
using Fensatix.Interact;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Utility;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Singletons
{
	class PersonalContactControl : ContactControl
	{

		/// <summary>
		/// Created once in setupLabelRenderer and kept across Repurpose calls; after that only its
		/// text, color, visibility and location change.
		/// </summary>
		private LabelRenderer _nameLabel;

		public PersonalContactControlProxy PersonalContactControlProxy { get; private set; }

		ReadonlyContactData Contact => PersonalContactControlProxy.ContactData;

		/// <summary>
		/// Reads the proxy's DefaultNumber, which SetDefaultNumber writes, so the dial number
		/// follows the last default chosen.
		/// </summary>
		public override ReadonlyContactPhoneNumberData DialNumber => PersonalContactControlProxy.DefaultNumber;

		public override bool SupportsDefaultNumber => Settings.Properties.AllowSetDefaultPhoneNumber;

		/// <summary>
		/// Returns the location of the default indicator
		/// </summary>
		private Point DefaultIndicatorLocation => new Point(Padding.Left, TopContentOffset + DefaultMarkerOffset);

		public override IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers => PersonalContactControlProxy.ContactData.PhoneNumbers;

		/// <summary>
		/// Returns true if the default indicator should be shown
		/// </summary>
		/// <returns></returns>
		private bool isDefaultIndiacotrVisible() => PersonalContactControlProxy.DisplayType == DisplayType.ContactFull;

		#region Constructors

		internal PersonalContactControl(PersonalContactControlProxy personalContactControlProxy)
			: base(personalContactControlProxy)
		{
			// Must run before setupDefaultIndicator, which dereferences _nameLabel; the proxy
			// property is set next because the visibility check and RefreshContent both read it.
			setupLabelRenderer();
			PersonalContactControlProxy = personalContactControlProxy;
			setupDefaultIndicator();
			RefreshContent();
		}

		#endregion

		#region Layout

		private void setupLabelRenderer()
		{
			// Width is the minimum measured for this control and font, and the height gets 5 extra
			// pixels on top of the measured minimum.
			Size nameLabelMinSize = MinimumSizeForLabel(this, this.Font);
			_nameLabel = new LabelRenderer();

			_nameLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			_nameLabel.BackColor = System.Drawing.Color.Transparent;
			_nameLabel.AutoEllipsis = true;
			_nameLabel.AutoSize = false;
			_nameLabel.Font = FontHelper.Instance.SliceFont(System.Drawing.FontStyle.Regular, this.Font);
			_nameLabel.ForeColor = LabelColors.NameColor;
			_nameLabel.Name = "NameLabel";
			_nameLabel.Size = new System.Drawing.Size(nameLabelMinSize.Width, nameLabelMinSize.Height + 5);
			_nameLabel.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			_nameLabel.TabIndex = 2;
			_nameLabel.Text = "";
			_nameLabel.Margin = new Padding(0, 0, 0, 0);
			_nameLabel.Padding = new Padding(0, 0, 0, 0);

			// Adding the label to Renderers hands it to the base control's renderer list;
			// GetLabelRenderers also reports it separately.
			Renderers.Add(_nameLabel);
		}

		#endregion

		#region Behavior

		/// <summary>
		/// Updates the position of the default number indicator
		/// </summary>
		private void setupDefaultIndicator()
		{
			showHideIndicators();
		}

		/// <summary>
		/// Sets the visibility state and location of the default indicator
		/// </summary>
		private void showHideIndicators()
		{
			// Shown only when the proxy's display type is ContactFull, and placed at the left
			// padding, DefaultMarkerOffset below TopContentOffset.
			_nameLabel.Visible = isDefaultIndiacotrVisible();
			_nameLabel.Location = DefaultIndicatorLocation;
		}

		#endregion

		protected override void SetDisplay()
		{
			// The color is reapplied before the heights are recomputed, so the current
			// LabelColors.NameColor is picked up on each display update.
			_nameLabel.ForeColor = LabelColors.NameColor;
			UpdateHeights();
		}

		public override void SetDefaultNumber(ReadonlyContactPhoneNumberData number)
		{
			// The control only stores the choice on the proxy and asks the proxy to refresh;
			// DialNumber then reads it back from there.
			PersonalContactControlProxy.DefaultNumber = number;
			PersonalContactControlProxy.RefreshContactControl();
		}

		#region Renderers override

		protected override List<LabelRenderer> GetLabelRenderers()
		{
			// The name label comes first, followed by whatever the base control returns.
			List<LabelRenderer> labelRenderers = new List<LabelRenderer> { _nameLabel };
			labelRenderers.AddRange(base.GetLabelRenderers());
			return labelRenderers;
		}

		#endregion

		/// <summary>
		/// Shows the contact's name and refreshes the base content
		/// </summary>
		private void dead_OverflowTimerExpired()
		{
			// The label text is updated before the base refresh runs.
			_nameLabel.Text = PersonalContactControlProxy.ContactData.Name;
			base.RefreshContent();
		}
		/// <summary>
		/// Refreshes the content on the UI thread.
		/// </summary>
		internal sealed override void RefreshContent()
		{
			// Both the label update and the base refresh happen inside the one delegate passed to
			// Execute.
			Execute(dead_OverflowTimerExpired);
		}

		public override ContactControl Repurpose(ContactControlProxy contactControlProxy)
		{
			// The cast throws InvalidCastException if the proxy is not a
			// PersonalContactControlProxy; the label state is recomputed from the new proxy before
			// the base repurpose runs.
			this.PersonalContactControlProxy = (PersonalContactControlProxy)contactControlProxy;
			showHideIndicators();
			return base.Repurpose(contactControlProxy);
		}
	}

	/// <summary>
	/// Holds fixed values: Type is always Work, and Label and TextType are always empty.
	/// </summary>
	internal class PhoneNumberData : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
	{
		private readonly string _number;
		private readonly string _speedDialDes;

		public PhoneNumberData(string number, string speedDialDes)
		{
			_number = number;
			_speedDialDes = speedDialDes;
		}

		public PhoneNumberType Type => PhoneNumberType.Work;

		public string Label => string.Empty;

		public string PhoneNumber => _number;

		/// <summary>
		/// Returns the formatted display string, not the raw number; PhoneNumber gives the raw one.
		/// </summary>
		public string OriginalNumber => DisplayNumber;

		private string DisplayNumber => PhoneNumberHelper.FormatPhoneNumberForDisplay(_number);

		public string SpeedDialDestination => _speedDialDes;

		public string TextType => string.Empty;
	}
}
