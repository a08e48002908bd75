using System;
using System.Collections.Generic;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// Where the call notification window appears on the screen.
	/// </summary>
	public enum DisplayLocation
	{
		LowerRight,
		LowerLeft,
		UpperRight,
		UpperLeft,
		Center
	}

	/// <summary>
	/// How calls of a phone are notified.
	/// </summary>
	public enum NotificationSetting
	{
		Nowhere,
		Tooltip,
		Window,
		// names the Pro notification settings use: its "Turn off notifications" and "Turn on reminders" boxes are ticked
		// when the window is shown nowhere (it closes itself after the timeout)
		NotAnywhere = Window,
		BeforeHoursOnly = Nowhere
	}

	/// <summary>
	/// Settings of the call notifications, kept per phone type.
	/// </summary>
	public sealed class NotificationConfigurationElement : ConfigurationElement<NotificationConfigurationElement, NotificationConfigurationElement.NotificationConfiguration>
	{
		public const int DefaultPeriodSeconds = 10;
		public const int DefaultOpacity = 90;

		public class PhoneNotification
		{
			public PhoneType PhoneType;
			public NotificationSetting Setting;
			public int PeriodSeconds;

			public PhoneNotification Copy() {
				return new PhoneNotification { PhoneType = this.PhoneType, Setting = this.Setting, PeriodSeconds = this.PeriodSeconds };
			}
		}

		public class NotificationConfiguration : ConfigurationElement<NotificationConfigurationElement, NotificationConfigurationElement.NotificationConfiguration>.ICopyableData
		{
			public DisplayLocation DisplayLocation;
			public int Opacity;
			public bool DisplayStillRunningMessage;
			public RingAnimationType RingAnimationType;
			public List<PhoneNotification> Phones;

			public NotificationConfiguration() {
				this.DisplayLocation = DisplayLocation.LowerRight;
				this.Opacity = DefaultOpacity;
				this.DisplayStillRunningMessage = true;
				this.RingAnimationType = RingAnimationType.Flash;
				this.Phones = new List<PhoneNotification>();
			}

			public NotificationConfigurationElement.NotificationConfiguration Copy() {
				var copy = new NotificationConfiguration {
					DisplayLocation = this.DisplayLocation,
					Opacity = this.Opacity,
					DisplayStillRunningMessage = this.DisplayStillRunningMessage,
					RingAnimationType = this.RingAnimationType,
				};
				foreach (var phone in this.Phones) {
					copy.Phones.Add(phone.Copy());
				}
				return copy;
			}
		}

		/// <summary>
		/// Raised when any setting changed.
		/// </summary>
		public event EventHandler SettingChanged;

		/// <summary>
		/// Raised when any setting changed (same as <see cref="SettingChanged"/>).
		/// </summary>
		public event EventHandler PropertyChanged;

		public NotificationConfigurationElement() {
			SetInitialData(ElementData);
			this.ChangesApplied += (sender, e) => OnSettingChanged();
		}

		public DisplayLocation DisplayLocation {
			get => ElementData.DisplayLocation;
			set {
				if (ElementData.DisplayLocation == value) {
					return;
				}
				ElementData.DisplayLocation = value;
				Changed();
			}
		}

		/// <summary>
		/// Opacity of the notification window in percent.
		/// </summary>
		public int Opacity {
			get => ElementData.Opacity;
			set {
				int opacity = Math.Max(10, Math.Min(100, value));
				if (ElementData.Opacity == opacity) {
					return;
				}
				ElementData.Opacity = opacity;
				Changed();
			}
		}

		/// <summary>
		/// True to tell the user, when the window is closed, that the application keeps running.
		/// </summary>
		public bool DisplayStillRunningMessage {
			get => ElementData.DisplayStillRunningMessage;
			set {
				if (ElementData.DisplayStillRunningMessage == value) {
					return;
				}
				ElementData.DisplayStillRunningMessage = value;
				Changed();
			}
		}

		public RingAnimationType RingAnimationType {
			get => ElementData.RingAnimationType;
			set => SetRingAnimationType(value);
		}

		public void SetRingAnimationType(RingAnimationType type) {
			if (ElementData.RingAnimationType == type) {
				return;
			}
			ElementData.RingAnimationType = type;
			Changed();
		}

		public NotificationSetting GetNotificationPeriod(PhoneType phoneType) {
			return FindPhone(phoneType)?.Setting ?? NotificationSetting.Window;
		}

		public void SetNotificationPeriod(PhoneType phoneType, NotificationSetting setting) {
			var phone = GetOrAddPhone(phoneType);
			if (phone.Setting == setting) {
				return;
			}
			phone.Setting = setting;
			Changed();
		}

		/// <summary>
		/// Seconds the notification of a call stays on the screen.
		/// </summary>
		public int GetPeriod(PhoneType phoneType) {
			return FindPhone(phoneType)?.PeriodSeconds ?? DefaultPeriodSeconds;
		}

		public int GetPeriodSeconds(PhoneType phoneType) {
			return GetPeriod(phoneType);
		}

		public void SetPeriod(PhoneType phoneType, int seconds) {
			var phone = GetOrAddPhone(phoneType);
			seconds = Math.Max(1, seconds);
			if (phone.PeriodSeconds == seconds) {
				return;
			}
			phone.PeriodSeconds = seconds;
			Changed();
		}

		protected override NotificationConfigurationElement NewElement() {
			return new NotificationConfigurationElement();
		}

		private PhoneNotification FindPhone(PhoneType phoneType) {
			return ElementData.Phones.Find(p => p.PhoneType == phoneType);
		}

		private PhoneNotification GetOrAddPhone(PhoneType phoneType) {
			var phone = FindPhone(phoneType);
			if (phone == null) {
				phone = new PhoneNotification { PhoneType = phoneType, Setting = NotificationSetting.Window, PeriodSeconds = DefaultPeriodSeconds };
				ElementData.Phones.Add(phone);
			}
			return phone;
		}

		private void Changed() {
			MarkDirty();
			OnSettingChanged();
		}

		private void OnSettingChanged() {
			SettingChanged?.Invoke(this, EventArgs.Empty);
			PropertyChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
