using System.Windows.Forms;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The base of the notifications tab: a background panel the settings sit on, bound to the
	/// notification configuration element the tab edits.
	/// </summary>
	public class NotificationSettings : ConfigurationPanel
	{
		/// <summary>The panel the settings' controls sit on.</summary>
		protected Panel background;

		private NotificationConfigurationElement element;

		public NotificationSettings()
		{
			this.background = new Panel();
			this.background.Name = "background";
			this.background.Dock = DockStyle.Fill;
			this.Controls.Add(this.background);
		}

		/// <summary>
		/// The element the tab edits; it is also the element the options window applies and saves.
		/// </summary>
		protected NotificationConfigurationElement notificationConfigElement
		{
			get { return element; }
			set
			{
				element = value;
				if (value != null)
				{
					base.ConfigElement = value;
				}
			}
		}

		/// <summary>
		/// The settings can be changed only while the tab is bound to an element.
		/// </summary>
		protected void ConfigureControlsToQuietHoursConfiguration()
		{
			this.background.Enabled = notificationConfigElement != null;
		}
	}
}

namespace Fensatix.Interact.Phone
{
	/// <summary>
	/// The ring tone family the user chose in the notification settings.
	/// </summary>
	public static class RingtoneFamily
	{
		/// <summary>Shared preference holding the <see cref="RingtoneFamilyIndex"/> (as a number).</summary>
		public const string PREF_RINGTONE_FAMILY_INDEX = "RingtoneFamilyIndex";
	}
}
