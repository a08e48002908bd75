/*
 * Shows and edits one phone type's notification choices, held in a bound
 * NotificationConfigurationElement, along with a ringtone family kept in shared preferences. The
 * constructor fixes the phone type, builds and styles the controls, and fills the ringtone list
 * from a display-name-to-index map. SetControlsFromConfigurationElement copies element values into
 * the controls. From then on, each control's change handler writes straight back to the element,
 * and the element's PropertyChanged event re-enables or disables the timeout box. ConfigElement
 * must be set before controls are loaded or changed, because the handlers use it without a null
 * check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Dialogs.Settings;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.CurrentCalls;
using Fensatix.Interact.UI.Interfaces;
using Fensatix.Utility;
using NotificationPeriod = Fensatix.Interact.Data.NotificationSetting;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// This control provides a mechanism to set the notification configuration
	/// </summary>
	public class ProNotificationSettings : NotificationSettings
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="phoneType">The phone type whose notification settings are shown.</param>
		/// <summary>
		/// Whether the ring light (ring animation) shows on an incoming call.
		/// </summary>
		public bool LightBehavior
		{
			// Reads only the On Call radio box, so it returns false whenever either of the other
			// ring animation choices is selected.
			get { return ofdRingAnimationOnCall.Checked; }
			set
			{
				// While no element is bound the setter drops the value, so the box stays as it
				// was.
				if (ConfigElement != null)
				{
					ofdRingAnimationOnCall.Checked = value;
				}
			}
		}

		public ProNotificationSettings(PhoneType phoneType)
			: base()
		{
			// The phone type is stored before anything else because the headset label text and the
			// ringtone panel's visibility both depend on it.
			this.PhoneType = phoneType;

			InitializeComponent();

			this.lblShapeHeadset.Text = (phoneType == PhoneType.CellPhone)
				                             ? Strings.CellPhoneHeadset
				                             : Strings.OfficePhoneHeadset;
			this.cbNotificationSettings.Text = Strings.DisableNotifications;
			this.cbReminderSettings.Text = Strings.EnableReminders;
			this.lblTimeoutValue.Text = Strings.NotificationTimeout;
			this.lblIncomingRingAnimation.Text = Strings.IncomingAnimation;
			this.ofdRingAnimationOnCall.Text = Strings.ReceivingCall;
			this.ofdRingAnimationEscalatingCall.Text = Strings.WarningCallInProgress;
			this.ofdRingAnimationDoNotDisturb.Text = Strings.AfterHoursToggle;

			// Two bold fonts are fetched: the larger size goes to the three section headings and
			// the normal size to the switches, radio boxes, timeout box and ringtone list.
			Font boldfont = FontHelper.Instance.GetFont(
				FontStyle.Bold,
				Constants.FONT_SIZE_ADJUST_BOLD);
			lblShapeHeadset.Font = boldfont;
			lblIncomingRingAnimation.Font = boldfont;
			lblRingAnimationType.Font = boldfont;

			boldfont = FontHelper.Instance.GetFont(
				FontStyle.Bold,
				Constants.FONT_SIZE_ADJUST_NORMAL);
			cbNotificationSettings.Font = boldfont;
			cbReminderSettings.Font = boldfont;
			lblTimeoutValue.Font = boldfont;
			nudTimeoutValue.Font = boldfont;
			ofdRingAnimationEscalatingCall.Font = boldfont;
			ofdRingAnimationOnCall.Font = boldfont;
			ofdRingAnimationDoNotDisturb.Font = boldfont;
			mruShapeHeadset.Font = boldfont;

			lblShapeHeadset.ForeColor = Constants.FENSATIX_ORANGE1;
			lblIncomingRingAnimation.ForeColor = Constants.FENSATIX_ORANGE1;
			lblTimeoutValue.ForeColor = Constants.FENSATIX_ORANGE1;

			nudTimeoutValue.ForeColor = Constants.FENSATIX_GRAY1;
			nudTimeoutValue.BackColor = Constants.COLOR_WHITE;
			ofdRingAnimationEscalatingCall.TextColor = Constants.COLOR_OFFBLACK;
			ofdRingAnimationOnCall.TextColor = Constants.COLOR_OFFBLACK;
			ofdRingAnimationDoNotDisturb.TextColor = Constants.COLOR_OFFBLACK;
			cbReminderSettings.TextColor = Constants.COLOR_OFFBLACK;
			cbNotificationSettings.TextColor = Constants.COLOR_OFFBLACK;
			lblRingAnimationType.ForeColor = Constants.FENSATIX_ORANGE1;
			mruShapeHeadset.ForeColor = Constants.FENSATIX_GRAY1;

			// The list shows the map's display names, so the combo box text can later be looked up
			// in the map to get back the family index.
			mruShapeHeadset.Items.AddRange(ringtoneFamilyIndexes.Keys.Cast<object>().ToArray());

			// The ringtone family choice is offered only for the office phone; for the cell phone
			// the whole ringtone panel stays hidden.
			pnRingtoneSettings.Visible = PhoneType == PhoneType.OfficePhone;
		}

		/// <summary>
		/// Our <see cref="NotificationConfigurationElement"/> this control bound to.
		/// </summary>
		public NotificationConfigurationElement ConfigElement
		{
			get { return notificationConfigElement; }
			set
			{
				// Returning early on the same element keeps the handler from being attached twice,
				// which would run UpdateRingFamilyCtrls twice per change.
				if (notificationConfigElement == value)
				{
					return;
				}

				// The handler is detached from the old element so that element no longer drives
				// this control's timeout box.
				if (notificationConfigElement != null)
				{
					notificationConfigElement.PropertyChanged -= new EventHandler(notificationConfigElement_PropertyChanged);
				}

				notificationConfigElement = value;
				if (notificationConfigElement != null)
				{
					notificationConfigElement.PropertyChanged += new EventHandler(notificationConfigElement_PropertyChanged);
				}
			}
		}

		private void notificationConfigElement_PropertyChanged(object sender, EventArgs e)
		{
			// Any property change on the element re-checks whether the timeout box should be
			// enabled.
			UpdateRingFamilyCtrls();
		}

		/// <summary>
		/// Called to set these controls from the current notification configuration element.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected override void SetControlsFromConfigurationElement()
		{
			try
			{
				ConfigureControlsToQuietHoursConfiguration();
				// Setting Checked fires the matching CheckedChanged handler, which writes a period
				// back to ConfigElement. Both switches are derived from the same period, so a
				// BeforeHoursOnly period checks both and any other period clears both.
				cbNotificationSettings.Checked = ConfigElement.GetNotificationPeriod(PhoneType) == NotificationPeriod.BeforeHoursOnly;
				cbReminderSettings.Checked = ConfigElement.GetNotificationPeriod(PhoneType) == NotificationPeriod.BeforeHoursOnly;
				// NumericUpDown rejects values outside its Minimum and Maximum, left here at their
				// defaults of 0 and 100. A period of 120, for example, throws, and the catch below
				// then skips the remaining steps, including the ring animation and the ringtone.
				nudTimeoutValue.Value = (decimal) ConfigElement.GetPeriod(PhoneType);
				SetRingAnimationTypeFromConfigElement();
				// Run after the switches are set so the timeout box's enabled state matches the
				// period just loaded.
				UpdateRingFamilyCtrls();

				// If no preference has been stored, the read falls back to 0, and that value is
				// cast straight to a RingtoneFamilyIndex.
				RingtoneFamilyIndex ringtoneFamilyIndex = (RingtoneFamilyIndex) SharedPrefs.Instance.GetInt(RingtoneFamily.PREF_RINGTONE_FAMILY_INDEX, 0);
				Settings.Default.RingtoneFamilyIndex = (int)ringtoneFamilyIndex;
				// Setting Text raises SelectedIndexChanged, so
				// mruRingAnimationFamily_SelectedItemChanged stores the same index back.
				// SelectionChangeCommitted is raised only by user selection, so no sound plays
				// here.
				mruShapeHeadset.Text = GetRingtoneFamilyNameByValue(ringtoneFamilyIndex);
			}
			catch (Exception ex)
			{
				// Errors are traced rather than rethrown, so a bad value leaves the remaining
				// controls unset but the dialog still opens.
				Trace.Instance.Write(Strings.ExceptionCaught + ex.Message);
				Trace.Instance.Write(Strings.StackTrace + ex.StackTrace);

				if (ex.InnerException != null)
				{
					Trace.Instance.Write(Strings.InnerException + ex.InnerException.Message);
					Trace.Instance.Write(Strings.StackTrace + ex.InnerException.StackTrace);
				}
			}
		}

		private string GetRingtoneFamilyNameByValue(RingtoneFamilyIndex ringtoneFamilyIndex)
		{
			// Reverse lookup through the map: First throws InvalidOperationException when no
			// display name maps to the index, and that exception is caught by
			// SetControlsFromConfigurationElement.
			return ringtoneFamilyIndexes.Keys.First(familyName => ringtoneFamilyIndexes[familyName] == ringtoneFamilyIndex);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		void mruRingAnimationFamily_SelectedItemChanged(object sender, EventArgs e)
		{
			try
			{
				// The indexer throws KeyNotFoundException when the text is not a map key, for
				// example when the combo box is empty. That exception is traced below and nothing
				// is saved.
				RingtoneFamilyIndex ringtoneFamilyIndex = ringtoneFamilyIndexes[mruShapeHeadset.Text];
				int newRingtoneFamilyIndex = (int) ringtoneFamilyIndex;
				Settings.Default.RingtoneFamilyIndex = (int)ringtoneFamilyIndex;
				// The preference is written as the index's decimal text, for example "2", which
				// matches the integer that GetInt later reads back.
				SharedPrefs.Instance.Set(RingtoneFamily.PREF_RINGTONE_FAMILY_INDEX, "" + newRingtoneFamilyIndex);
			}
			catch (Exception ex)
			{
				Trace.Instance.Write(Strings.ExceptionCaught + ex.Message);
				Trace.Instance.Write(Strings.StackTrace + ex.StackTrace);

				if (ex.InnerException != null)
				{
					Trace.Instance.Write(Strings.InnerException + ex.InnerException.Message);
					Trace.Instance.Write(Strings.StackTrace + ex.InnerException.StackTrace);
				}
			}
		}

		/// <summary>
		/// The ringtone the user chose is played once on the default output device (where there is none, nothing plays).
		/// </summary>
		void mruRingAnimationFamily_SelectionChangeCommitted(object sender, EventArgs e)
		{
			RingtoneName ringtone;
			// The family index is converted to a ringtone by enum member name, for example Horns
			// to Horns. If RingtoneName has no member of that name, TryParse fails and nothing
			// plays.
			if (Enum.TryParse(ringtoneFamilyIndexes[(string)mruShapeHeadset.SelectedItem].ToString(), out ringtone))
			{
				// One play at full volume, as a preview of the chosen family.
				new RingtonePlayer(string.Empty, 1, (int)RingVolume.Full, ringtone, null).Play();
			}
		}

		private void UpdateRingFamilyCtrls()
		{
			// The timeout box is editable only while the period is BeforeHoursOnly, that is, while
			// one of the two switches is on.
			nudTimeoutValue.Enabled =
				(ConfigElement.GetNotificationPeriod(PhoneType) == NotificationPeriod.BeforeHoursOnly);
		}

		private void SetRingAnimationTypeFromConfigElement()
		{
			// Only the matching radio box is set to checked. An animation type with no case leaves
			// whatever radio box is already checked, and the designer starts with Escalating
			// checked.
			switch (ConfigElement
				        .RingAnimationType)
			{
				case RingAnimationType.OnCall:
					ofdRingAnimationOnCall.Checked = true;
					break;

				case RingAnimationType.Escalating:
					ofdRingAnimationEscalatingCall.Checked = true;
					break;

				case RingAnimationType.DoNotDisturb:
					ofdRingAnimationDoNotDisturb.Checked = true;
					break;
			}
		}

		private void cbReminderSettings_CheckedChanged(object sender, EventArgs eventArgs)
		{
			// On gives BeforeHoursOnly and off gives NotAnywhere. This is the same mapping used by
			// the notification switch below, so either switch changes the one shared period.
			ConfigElement.SetNotificationPeriod(this.PhoneType, cbReminderSettings.Checked ? NotificationPeriod.BeforeHoursOnly : NotificationPeriod.NotAnywhere);
		}

		private void cbNotificationSettings_CheckedChanged(object sender, EventArgs eventArgs)
		{
			ConfigElement.SetNotificationPeriod(this.PhoneType, cbNotificationSettings.Checked ? NotificationPeriod.BeforeHoursOnly : NotificationPeriod.NotAnywhere);
		}

		private void nudTimeoutValue_ValueChanged(object sender, EventArgs eventArgs)
		{
			// The decimal value is truncated to an int; the box shows whole numbers by default.
			ConfigElement.SetPeriod(this.PhoneType, (int) nudTimeoutValue.Value);
		}

		private void ofdRingAnimationOnCall_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking a radio box also raises CheckedChanged. This guard makes only the box
			// that turns on write its animation type, so each switch of choice causes exactly one
			// write.
			if (!ofdRingAnimationOnCall.Checked)
			{
				return;
			}

			ConfigElement
				.SetRingAnimationType(RingAnimationType.OnCall);
		}

		private void ofdRingAnimationEscalatingCall_CheckedChanged(object sender, EventArgs e)
		{
			if (!ofdRingAnimationEscalatingCall.Checked)
			{
				return;
			}

			ConfigElement
				.SetRingAnimationType(RingAnimationType.Escalating);
		}

		private void ofdRingAnimationDoNotDisturb_CheckedChanged(object sender, EventArgs e)
		{
			if (!ofdRingAnimationDoNotDisturb.Checked)
			{
				return;
			}

			ConfigElement
				.SetRingAnimationType(RingAnimationType.DoNotDisturb);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false. </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// components is never assigned in this class, so it stays null and only the
					// base disposal runs.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Constructor
		
		///<summary>
		/// This method is called from the constructor to initialize the components of this control.
		///</summary>
		///<remarks>
		/// Do NOT modify this method using text-based editors!  Oh, and seriously, why do you even want to
		/// it's auto-generated code for the Visual Studio Forms Designer!  What are you THINKING!?! :\
		///</remarks>
		private void InitializeComponent()
		{
			this.cbxRingtoneFamilies = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.mruShapeHeadset = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.sldTimeoutValue = new DevComponents.DotNetBar.Controls.Slider();
			this.pnShapeHeadset = new System.Windows.Forms.Panel();
			this.lblTimeoutValue = new System.Windows.Forms.Label();
			this.nudTimeoutValue = new System.Windows.Forms.NumericUpDown();
			this.cbReminderSettings = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.cbNotificationSettings = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.lblShapeHeadset = new System.Windows.Forms.Label();
			this.itemShapeHeadset = new SettingsSeparator();
			this.itemIncomingCallRings = new SettingsSeparator();
			this.itemNotificationSettings = new SettingsSeparator();
			this.pnIncomingCallRingSettings = new System.Windows.Forms.Panel();
			this.pnRingtoneSettings = new System.Windows.Forms.Panel();
			this.ofdRingAnimationDoNotDisturb = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.ofdRingAnimationEscalatingCall = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.ofdRingAnimationOnCall = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.lblIncomingRingAnimation = new System.Windows.Forms.Label();
			this.lblRingAnimationType = new System.Windows.Forms.Label();
			this.background.SuspendLayout();
			this.pnShapeHeadset.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeoutValue)).BeginInit();
			this.pnIncomingCallRingSettings.SuspendLayout();
			this.pnRingtoneSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbxRingtoneFamilies
			//
			this.cbxRingtoneFamilies.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbxRingtoneFamilies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxRingtoneFamilies.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxRingtoneFamilies.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxRingtoneFamilies.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
			this.cbxRingtoneFamilies.FormattingEnabled = true;
			this.cbxRingtoneFamilies.ItemHeight = 19;
			this.cbxRingtoneFamilies.Items.AddRange(new object[] {
			"Default Phone Ring",
			"WorxPop",
			"Horns",
			"Stinger",
			"Whistle"});
			this.cbxRingtoneFamilies.Location = new System.Drawing.Point(296, 32);
			this.cbxRingtoneFamilies.Name = "cbxRingtoneFamilies";
			this.cbxRingtoneFamilies.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.cbxRingtoneFamilies.TabIndex = 69;
			// 
			// mruShapeHeadset
			//
			this.mruShapeHeadset.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.mruShapeHeadset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mruShapeHeadset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mruShapeHeadset.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mruShapeHeadset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
			this.mruShapeHeadset.FormattingEnabled = true;
			this.mruShapeHeadset.ItemHeight = 19;
			this.mruShapeHeadset.Location = new System.Drawing.Point(296, 0);
			this.mruShapeHeadset.Name = "mruShapeHeadset";
			this.mruShapeHeadset.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.mruShapeHeadset.TabIndex = 66;
			this.mruShapeHeadset.SelectedIndexChanged += new System.EventHandler(this.mruRingAnimationFamily_SelectedItemChanged);
			this.mruShapeHeadset.SelectionChangeCommitted += new System.EventHandler(this.mruRingAnimationFamily_SelectionChangeCommitted);
			// 
			// sldTimeoutValue
			//
			this.sldTimeoutValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sldTimeoutValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.sldTimeoutValue.FocusCuesEnabled = false;
			this.sldTimeoutValue.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sldTimeoutValue.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
			this.sldTimeoutValue.Location = new System.Drawing.Point(30, 96);
			this.sldTimeoutValue.Minimum = 30;
			this.sldTimeoutValue.Name = "sldTimeoutValue";
			this.sldTimeoutValue.Size = new System.Drawing.Size(264, 23);
			this.sldTimeoutValue.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.sldTimeoutValue.TabIndex = 74;
			this.sldTimeoutValue.Text = "slider1";
			this.sldTimeoutValue.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
			this.sldTimeoutValue.Value = 0;
			// 
			// background
			//
			this.background.Controls.Add(this.pnIncomingCallRingSettings);
			this.background.Controls.Add(this.itemIncomingCallRings);
			this.background.Controls.Add(this.itemShapeHeadset);
			this.background.Controls.Add(this.pnShapeHeadset);
			this.background.Controls.Add(this.pnRingtoneSettings);
			this.background.Size = new System.Drawing.Size(600, 536);
			this.background.Controls.SetChildIndex(this.pnRingtoneSettings, 0);
			this.background.Controls.SetChildIndex(this.pnShapeHeadset, 0);
			this.background.Controls.SetChildIndex(this.itemShapeHeadset, 0);
			this.background.Controls.SetChildIndex(this.itemIncomingCallRings, 0);
			this.background.Controls.SetChildIndex(this.pnIncomingCallRingSettings, 0);
			// 
			// pnShapeHeadset
			//
			this.pnShapeHeadset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.pnShapeHeadset.Controls.Add(this.lblTimeoutValue);
			this.pnShapeHeadset.Controls.Add(this.nudTimeoutValue);
			this.pnShapeHeadset.Controls.Add(this.cbReminderSettings);
			this.pnShapeHeadset.Controls.Add(this.cbNotificationSettings);
			this.pnShapeHeadset.Controls.Add(this.lblShapeHeadset);
			this.pnShapeHeadset.Location = new System.Drawing.Point(20, 140);
			this.pnShapeHeadset.Name = "pnShapeHeadset";
			this.pnShapeHeadset.Size = new System.Drawing.Size(560, 224);
			this.pnShapeHeadset.TabIndex = 1;
			// 
			// lblTimeoutValue
			//
			this.lblTimeoutValue.AutoSize = true;
			this.lblTimeoutValue.ForeColor = System.Drawing.Color.Silver;
			this.lblTimeoutValue.Location = new System.Drawing.Point(27, 72);
			this.lblTimeoutValue.Name = "lblTimeoutValue";
			this.lblTimeoutValue.Size = new System.Drawing.Size(166, 19);
			this.lblTimeoutValue.TabIndex = 73;
			this.lblTimeoutValue.Text = "Reminder Timeout Value";
			// 
			// nudTimeoutValue
			//
			this.nudTimeoutValue.BackColor = System.Drawing.Color.White;
			this.nudTimeoutValue.ForeColor = System.Drawing.Color.DarkSlateGray;
			this.nudTimeoutValue.Location = new System.Drawing.Point(231, 96);
			this.nudTimeoutValue.Name = "nudTimeoutValue";
			this.nudTimeoutValue.Size = new System.Drawing.Size(100, 25);
			this.nudTimeoutValue.TabIndex = 72;
			this.nudTimeoutValue.ValueChanged += new System.EventHandler(this.nudTimeoutValue_ValueChanged);
			// 
			// cbReminderSettings
			//
			this.cbReminderSettings.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.cbReminderSettings.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchOnOff;
			this.cbReminderSettings.FocusCuesEnabled = false;
			this.cbReminderSettings.ForeColor = System.Drawing.Color.Silver;
			this.cbReminderSettings.Location = new System.Drawing.Point(27, 125);
			this.cbReminderSettings.Name = "cbReminderSettings";
			this.cbReminderSettings.Size = new System.Drawing.Size(350, 30);
			this.cbReminderSettings.TabIndex = 71;
			this.cbReminderSettings.Text = "Enable Reminders";
			this.cbReminderSettings.CheckedChanged += new System.EventHandler(this.cbReminderSettings_CheckedChanged);
			// 
			// cbNotificationSettings
			//
			this.cbNotificationSettings.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.cbNotificationSettings.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchOnOff;
			this.cbNotificationSettings.FocusCuesEnabled = false;
			this.cbNotificationSettings.ForeColor = System.Drawing.Color.Silver;
			this.cbNotificationSettings.Location = new System.Drawing.Point(27, 166);
			this.cbNotificationSettings.Name = "cbNotificationSettings";
			this.cbNotificationSettings.Size = new System.Drawing.Size(350, 30);
			this.cbNotificationSettings.TabIndex = 70;
			this.cbNotificationSettings.Text = "Disable Notifications";
			this.cbNotificationSettings.CheckedChanged += new System.EventHandler(this.cbNotificationSettings_CheckedChanged);
			// 
			// lblShapeHeadset
			//
			this.lblShapeHeadset.AutoSize = true;
			this.lblShapeHeadset.ForeColor = System.Drawing.Color.Silver;
			this.lblShapeHeadset.Location = new System.Drawing.Point(27, 6);
			this.lblShapeHeadset.Name = "lblShapeHeadset";
			this.lblShapeHeadset.Size = new System.Drawing.Size(125, 19);
			this.lblShapeHeadset.TabIndex = 68;
			this.lblShapeHeadset.Text = "Call Alert Behavior";
			// 
			// itemShapeHeadset
			//
			this.itemShapeHeadset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.itemShapeHeadset.BackColor = System.Drawing.Color.Transparent;
			this.itemShapeHeadset.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.itemShapeHeadset.Location = new System.Drawing.Point(20, 90);
			this.itemShapeHeadset.Name = "itemShapeHeadset";
			this.itemShapeHeadset.Size = new System.Drawing.Size(560, 19);
			this.itemShapeHeadset.TabIndex = 2;
			// 
			// itemIncomingCallRings
			//
			this.itemIncomingCallRings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.itemIncomingCallRings.BackColor = System.Drawing.Color.Transparent;
			this.itemIncomingCallRings.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.itemIncomingCallRings.Location = new System.Drawing.Point(20, 0);
			this.itemIncomingCallRings.Name = "itemIncomingCallRings";
			this.itemIncomingCallRings.Size = new System.Drawing.Size(560, 19);
			this.itemIncomingCallRings.TabIndex = 3;
			// 
			// itemNotificationSettings
			//
			this.itemNotificationSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.itemNotificationSettings.BackColor = System.Drawing.Color.Transparent;
			this.itemNotificationSettings.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.itemNotificationSettings.Location = new System.Drawing.Point(20, 352);
			this.itemNotificationSettings.Name = "itemNotificationSettings";
			this.itemNotificationSettings.Size = new System.Drawing.Size(560, 19);
			this.itemNotificationSettings.TabIndex = 4;
			// 
			// pnIncomingCallRingSettings
			//
			this.pnIncomingCallRingSettings.Controls.Add(this.ofdRingAnimationDoNotDisturb);
			this.pnIncomingCallRingSettings.Controls.Add(this.ofdRingAnimationEscalatingCall);
			this.pnIncomingCallRingSettings.Controls.Add(this.ofdRingAnimationOnCall);
			this.pnIncomingCallRingSettings.Controls.Add(this.lblIncomingRingAnimation);
			this.pnIncomingCallRingSettings.Location = new System.Drawing.Point(20, 24);
			this.pnIncomingCallRingSettings.Name = "pnIncomingCallRingSettings";
			this.pnIncomingCallRingSettings.Size = new System.Drawing.Size(560, 112);
			this.pnIncomingCallRingSettings.TabIndex = 0;
			// 
			// pnRingtoneSettings
			//
			this.pnRingtoneSettings.Controls.Add(this.itemNotificationSettings);
			this.pnRingtoneSettings.Controls.Add(this.lblRingAnimationType);
			this.pnRingtoneSettings.Controls.Add(this.mruShapeHeadset);
			this.pnRingtoneSettings.Location = new System.Drawing.Point(20, 370);
			this.pnRingtoneSettings.Name = "pnRingtoneSettings";
			this.pnRingtoneSettings.Size = new System.Drawing.Size(552, 57);
			this.pnRingtoneSettings.TabIndex = 5;
			// 
			// ofdRingAnimationDoNotDisturb
			//
			this.ofdRingAnimationDoNotDisturb.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ofdRingAnimationDoNotDisturb.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.ofdRingAnimationDoNotDisturb.FocusCuesEnabled = false;
			this.ofdRingAnimationDoNotDisturb.ForeColor = System.Drawing.Color.Silver;
			this.ofdRingAnimationDoNotDisturb.Location = new System.Drawing.Point(376, 27);
			this.ofdRingAnimationDoNotDisturb.Name = "ofdRingAnimationDoNotDisturb";
			this.ofdRingAnimationDoNotDisturb.Size = new System.Drawing.Size(176, 23);
			this.ofdRingAnimationDoNotDisturb.TabIndex = 67;
			this.ofdRingAnimationDoNotDisturb.Text = "Escalated Alert";
			this.ofdRingAnimationDoNotDisturb.CheckedChanged += new System.EventHandler(this.ofdRingAnimationDoNotDisturb_CheckedChanged);
			// 
			// ofdRingAnimationEscalatingCall
			//
			this.ofdRingAnimationEscalatingCall.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ofdRingAnimationEscalatingCall.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.ofdRingAnimationEscalatingCall.Checked = true;
			this.ofdRingAnimationEscalatingCall.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ofdRingAnimationEscalatingCall.CheckValue = "Y";
			this.ofdRingAnimationEscalatingCall.FocusCuesEnabled = false;
			this.ofdRingAnimationEscalatingCall.ForeColor = System.Drawing.Color.Silver;
			this.ofdRingAnimationEscalatingCall.Location = new System.Drawing.Point(8, 58);
			this.ofdRingAnimationEscalatingCall.Name = "ofdRingAnimationEscalatingCall";
			this.ofdRingAnimationEscalatingCall.Size = new System.Drawing.Size(296, 23);
			this.ofdRingAnimationEscalatingCall.TabIndex = 67;
			this.ofdRingAnimationEscalatingCall.Text = "Call Warning in Progress";
			this.ofdRingAnimationEscalatingCall.CheckedChanged += new System.EventHandler(this.ofdRingAnimationEscalatingCall_CheckedChanged);
			// 
			// ofdRingAnimationOnCall
			//
			this.ofdRingAnimationOnCall.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ofdRingAnimationOnCall.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this.ofdRingAnimationOnCall.FocusCuesEnabled = false;
			this.ofdRingAnimationOnCall.ForeColor = System.Drawing.Color.Silver;
			this.ofdRingAnimationOnCall.Location = new System.Drawing.Point(0, 29);
			this.ofdRingAnimationOnCall.Name = "ofdRingAnimationOnCall";
			this.ofdRingAnimationOnCall.Size = new System.Drawing.Size(296, 23);
			this.ofdRingAnimationOnCall.TabIndex = 66;
			this.ofdRingAnimationOnCall.Text = "Receiving Call";
			this.ofdRingAnimationOnCall.CheckedChanged += new System.EventHandler(this.ofdRingAnimationOnCall_CheckedChanged);
			// 
			// lblIncomingRingAnimation
			//
			this.lblIncomingRingAnimation.AutoSize = true;
			this.lblIncomingRingAnimation.ForeColor = System.Drawing.Color.Silver;
			this.lblIncomingRingAnimation.Location = new System.Drawing.Point(3, 6);
			this.lblIncomingRingAnimation.Name = "lblIncomingRingAnimation";
			this.lblIncomingRingAnimation.Size = new System.Drawing.Size(150, 19);
			this.lblIncomingRingAnimation.TabIndex = 68;
			this.lblIncomingRingAnimation.Text = "Normal Call Priority";
			// 
			// lblRingAnimationType
			//
			this.lblRingAnimationType.AutoSize = true;
			this.lblRingAnimationType.ForeColor = System.Drawing.Color.Silver;
			this.lblRingAnimationType.Location = new System.Drawing.Point(23, 3);
			this.lblRingAnimationType.Name = "lblRingAnimationType";
			this.lblRingAnimationType.Size = new System.Drawing.Size(106, 19);
			this.lblRingAnimationType.TabIndex = 69;
			this.lblRingAnimationType.Text = "Low Priority Calls";
			// 
			// ProNotificationSettings
			//
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
			this.Name = "ProNotificationSettings";
			this.Size = new System.Drawing.Size(600, 536);
			this.background.ResumeLayout(false);
			this.pnShapeHeadset.ResumeLayout(false);
			this.pnShapeHeadset.PerformLayout();
			((System.ComponentModel.ISupportInitialize) (this.nudTimeoutValue)).EndInit();
			this.pnIncomingCallRingSettings.ResumeLayout(false);
			this.pnIncomingCallRingSettings.PerformLayout();
			this.pnRingtoneSettings.ResumeLayout(false);
			this.pnRingtoneSettings.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
		#region Variables

		/// <summary>
		/// Fixed by the constructor and passed to every period read and write, so this control only
		/// ever edits one phone type's settings.
		/// </summary>
		private PhoneType PhoneType;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Maps localized display names to ringtone family indexes and serves both the list
		/// contents and the reverse lookup by value. Keys must be distinct: a duplicate name makes
		/// the initializer throw ArgumentException when the control is constructed.
		/// </summary>
		private readonly Dictionary<string, RingtoneFamilyIndex> ringtoneFamilyIndexes = new Dictionary<string, RingtoneFamilyIndex> {
			{Strings.DefaultPhoneRing, RingtoneFamilyIndex.DefaultPhoneRing},
			{Strings.InteractPop, RingtoneFamilyIndex.WorxPop},
			{Strings.Horns, RingtoneFamilyIndex.Horns},
			{Strings.Stinger, RingtoneFamilyIndex.Stinger},
			{Strings.Whistle, RingtoneFamilyIndex.Whistle},
			{Strings.Starfish, RingtoneFamilyIndex.Starfish},
			{Strings.NewWave, RingtoneFamilyIndex.NewWave},
			{Strings.Pinplop, RingtoneFamilyIndex.Pinplop}
			};

		private System.Windows.Forms.Panel pnShapeHeadset;
		private SettingsSeparator itemShapeHeadset;
		private SettingsSeparator itemIncomingCallRings;
		private SettingsSeparator itemNotificationSettings;
		private System.Windows.Forms.Label lblShapeHeadset;
		private DevComponents.DotNetBar.Controls.CheckBoxX cbNotificationSettings;
		private DevComponents.DotNetBar.Controls.CheckBoxX cbReminderSettings;
		private System.Windows.Forms.NumericUpDown nudTimeoutValue;
		private System.Windows.Forms.Label lblTimeoutValue;
		private System.Windows.Forms.Panel pnIncomingCallRingSettings;
		private DevComponents.DotNetBar.Controls.CheckBoxX ofdRingAnimationOnCall;
		private System.Windows.Forms.Label lblIncomingRingAnimation;
		private DevComponents.DotNetBar.Controls.CheckBoxX ofdRingAnimationDoNotDisturb;
		private DevComponents.DotNetBar.Controls.CheckBoxX ofdRingAnimationEscalatingCall;
		private DevComponents.DotNetBar.Controls.ComboBoxEx cbxRingtoneFamilies;
		private DevComponents.DotNetBar.Controls.ComboBoxEx mruShapeHeadset;
		private DevComponents.DotNetBar.Controls.Slider sldTimeoutValue;
		private System.Windows.Forms.Panel pnRingtoneSettings;
		private System.Windows.Forms.Label lblRingAnimationType;
		#endregion
	}
}
