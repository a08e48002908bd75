using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// A page of the options window: shows the settings of its configuration element and
	/// applies or cancels the user's changes.
	/// </summary>
	public interface IConfigurationPanel
	{
		event EventHandler DataChanged;

		event EventHandler ApplyEnabledChanged;

		string Name { get; set; }

		UserControl Panel { get; }

		Panel ViewWindow { set; }

		bool IsDataChanged { get; }

		bool ApplyEnabled { get; }

		bool OkEnabled { get; }

		bool ShouldApplyChanges { get; }

		bool ShouldSaveChanges { get; }

		void LoadDefaults();

		void ApplyChanges();

		void SaveChanges();

		void CancelChanges();

		void FormClosing();

		void RaiseShown();

		void RaiseHidden();

		void SaveExpandedSections(Dictionary<string, Boolean> expandedSections);

		void RestoreExpandedSections(Dictionary<string, Boolean> expandedSections);

		void SetMouseWheelScroller(ConfigMouseWheelScroller scroller);

		ConfigMouseWheelScroller GetMouseWheelScroller();
	}

	/// <summary>
	/// Supplies the pages of the options window.
	/// </summary>
	public interface IConfigurationTabProvider
	{
		IEnumerable<ConfigurationTabInfo> GetTabs();
	}

	/// <summary>
	/// A page of the options window and the name of its tab.
	/// </summary>
	public class ConfigurationTabInfo
	{
		public ConfigurationTabInfo(string name, IConfigurationPanel panel)
		{
			Name = name;
			Panel = panel;
		}

		public string Name { get; private set; }

		public IConfigurationPanel Panel { get; private set; }
	}
}
