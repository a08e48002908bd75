using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The tool strip above the contact list: the source filters (personal, directory, system,
	/// favorites), the tile density, the compact view and the "add contact" button.
	/// A filter button is enabled once its source is loaded.
	/// </summary>
	public class ContactsToolPanel : Panel
	{
		private static readonly DisplayFilterType[] FilterOrder =
		{
			DisplayFilterType.Personal, DisplayFilterType.Directory, DisplayFilterType.System, DisplayFilterType.Favorites
		};

		private readonly Dictionary<DisplayFilterType, CheckBox> filterButtons = new Dictionary<DisplayFilterType, CheckBox>();
		private readonly ComboBox densityCombo;
		private readonly CheckBox compactCheckBox;
		private readonly Button newContactButton;
		private readonly FlowLayoutPanel flow;
		private bool updating;

		public ContactsToolPanel()
		{
			flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Name = "flow" };

			AddFilterButton(DisplayFilterType.Personal, UIStrings.Toolbar_Personal);
			AddFilterButton(DisplayFilterType.Directory, UIStrings.Contacts_FilterUsers);
			AddFilterButton(DisplayFilterType.System, UIStrings.Toolbar_System);
			AddFilterButton(DisplayFilterType.Favorites, UIStrings.Toolbar_Favorites);

			densityCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90, Name = "densityCombo" };
			densityCombo.Items.AddRange(new object[] { UIStrings.Toolbar_HighDensity, UIStrings.Toolbar_MediumDensity, UIStrings.Toolbar_LowDensity });
			densityCombo.SelectedIndex = 0;
			densityCombo.SelectedIndexChanged += OnDensityChanged;
			flow.Controls.Add(densityCombo);

			compactCheckBox = new CheckBox { Appearance = System.Windows.Forms.Appearance.Button, AutoSize = true, Text = "\u2261", Name = "compactCheckBox" };
			compactCheckBox.CheckedChanged += OnCompactChanged;
			flow.Controls.Add(compactCheckBox);

			newContactButton = new Button { AutoSize = true, Text = UIStrings.Toolbar_AddContact, Name = "newContactButton" };
			newContactButton.Click += (sender, e) => NewContactRequested?.Invoke(this, EventArgs.Empty);
			flow.Controls.Add(newContactButton);

			Controls.Add(flow);
		}

		public event ChangedDisplayFilterEventHandler DisplayFilterChanged;
		public event ChangedZoomLevelEventHandler ZoomLevelChanged;
		public event EventHandler NewContactRequested;
		public event EventHandler<bool> CompactViewChanged;

		/// <summary>The contacts manager; the "add contact" button is available only with one.</summary>
		public ContactsMgr ContactMgr
		{
			get { return contactMgr; }
			set
			{
				contactMgr = value;
				newContactButton.Enabled = value != null;
			}
		}
		private ContactsMgr contactMgr;

		/// <summary>The tile density: normal, large or extra large tiles.</summary>
		public DensityLevel ZoomLevel
		{
			get
			{
				switch (densityCombo.SelectedIndex)
				{
					case 0: return DensityLevel.Normal;
					case 2: return DensityLevel.ExtraLarge;
					default: return DensityLevel.Large;
				}
			}
			set
			{
				int index = value == DensityLevel.Normal ? 0 : value == DensityLevel.ExtraLarge ? 2 : 1;
				if (densityCombo.SelectedIndex != index)
				{
					densityCombo.SelectedIndex = index;
				}
			}
		}

		/// <summary>The state of each filter button.</summary>
		public IReadOnlyDictionary<DisplayFilterType, bool> DisplayFilters
		{
			get { return filterButtons.ToDictionary(p => p.Key, p => p.Value.Checked); }
			set
			{
				updating = true;
				try
				{
					foreach (var pair in value)
					{
						CheckBox button;
						if (filterButtons.TryGetValue(pair.Key, out button))
						{
							button.Checked = pair.Value;
						}
					}
				}
				finally
				{
					updating = false;
				}
			}
		}

		/// <summary>Turns the given filter on (and raises <see cref="DisplayFilterChanged"/>).</summary>
		public void SetDisplayFilter(DisplayFilterType displayFilterType)
		{
			CheckBox button;
			if (filterButtons.TryGetValue(displayFilterType, out button))
			{
				button.Checked = true;
			}
		}

		/// <summary>Enables the filter buttons whose contact source is loaded.</summary>
		public void SetLoadedFilters(Dictionary<DisplayFilterType, bool> loadedFilters)
		{
			foreach (var pair in filterButtons)
			{
				bool loaded;
				// the favorites are picked among the loaded sources
				pair.Value.Enabled = loadedFilters.TryGetValue(pair.Key, out loaded) ? loaded
					: pair.Key == DisplayFilterType.Favorites && loadedFilters.Values.Any(value => value);
			}
		}

		private void AddFilterButton(DisplayFilterType type, string text)
		{
			var button = new CheckBox
			{
				Appearance = System.Windows.Forms.Appearance.Button,
				AutoSize = true,
				Enabled = false,
				Text = text,
				Name = "filter" + type
			};
			button.CheckedChanged += (sender, e) =>
			{
				if (!updating)
				{
					DisplayFilterChanged?.Invoke(this, new FilterEventArgs(type, button.Checked));
				}
			};
			filterButtons.Add(type, button);
			flow.Controls.Add(button);
		}

		private void OnDensityChanged(object sender, EventArgs e)
		{
			ZoomLevelChanged?.Invoke(this, ZoomLevel);
		}

		private void OnCompactChanged(object sender, EventArgs e)
		{
			CompactViewChanged?.Invoke(this, compactCheckBox.Checked);
		}
	}
}
