using System.Collections.Generic;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Supplies the pages of the options window from the configuration expert's elements.
	/// </summary>
	public class ConfigFormHandler : IConfigurationTabProvider
	{
		private readonly ConfigurationExpert expert;
		private readonly UserImageUpdater imageUpdater;

		public ConfigFormHandler(ConfigurationExpert expert, UserImageUpdater imageUpdater)
		{
			this.expert = expert;
			this.imageUpdater = imageUpdater;
		}

		public IEnumerable<ConfigurationTabInfo> GetTabs()
		{
			var tabs = new List<ConfigurationTabInfo>();

			var contactSettings = new ContactSettings();
			if (imageUpdater != null)
			{
				contactSettings.ImageUpdater = imageUpdater;
			}
			contactSettings.ConfigElement = expert.ContactsElement;
			tabs.Add(new ConfigurationTabInfo(UIStrings.Config_Contacts, contactSettings));

			tabs.Add(new ConfigurationTabInfo(UIStrings.Config_DisplayTab, new DisplaySettings(PhoneType.Interact)));

			var supportSettings = new SupportSettings();
			supportSettings.ConfigElement = expert.SupportElement;
			tabs.Add(new ConfigurationTabInfo(UIStrings.Config_SupportTab, supportSettings));

			return tabs;
		}
	}
}
