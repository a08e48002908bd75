/*
 * Adds a two-choice visibility submenu to the inherited options button, letting the user show all
 * contacts or hide offline ones. Each radio item carries its DisplayVisibility in Tag. Checking
 * one, or calling SetVisibility, goes through ApplyVisibility, which updates
 * ContactListSettings.HideOffline, saves the choice and raises DisplayVisibilityChanged. The
 * constructor builds the items before setting their text and attaching handlers.
 */
#region

using Fensatix.Interact.Data;
using Fensatix.Interact.UI;

#endregion

namespace Singletons
{
	internal class DisplayVisibilityMenu : SearchOptionsPanel
	{
		protected DevComponents.DotNetBar.ButtonItem visibilityButton;
		protected DevComponents.DotNetBar.CheckBoxItem primaryCheckItem;
		protected DevComponents.DotNetBar.CheckBoxItem secondaryCheckItem;

		public DisplayVisibilityMenu()
		{
			InitializeComponent();
			InitializeText();
			HookEvents();
		}

		internal event ChangedDisplayVisibilityEventHandler DisplayVisibilityChanged;

		internal virtual void SetVisibility(DisplayVisibility visibility)
		{
			// Any value other than HideOffline is treated as ShowAll, so unrecognised values fall
			// back to showing everyone.
			if (visibility == DisplayVisibility.ShowAll || visibility != DisplayVisibility.HideOffline)
			{
				visibility = DisplayVisibility.ShowAll;
				primaryCheckItem.Checked = true;
			}
			else
			{
				secondaryCheckItem.Checked = true;
			}
			ApplyVisibility(visibility);
		}

		private void InitializeComponent()
		{
			visibilityButton = new DevComponents.DotNetBar.ButtonItem();
			primaryCheckItem = new DevComponents.DotNetBar.CheckBoxItem();
			secondaryCheckItem = new DevComponents.DotNetBar.CheckBoxItem();
			SuspendLayout();

			primaryCheckItem.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			primaryCheckItem.Tag = DisplayVisibility.ShowAll;

			secondaryCheckItem.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			secondaryCheckItem.Tag = DisplayVisibility.HideOffline;

			visibilityButton.Name = EmbeddedStringTable.ReadString(1373600);
			visibilityButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
			{
				primaryCheckItem,
				secondaryCheckItem
			});

			optionsButton.SubItems.Insert(EmbeddedBinaryReader.ReadInt32(401860), visibilityButton);

			Name = EmbeddedStringTable.ReadString(1373641);
			TabIndex = EmbeddedBinaryReader.ReadInt32(401864);
			Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(401868), EmbeddedBinaryReader.ReadInt32(401872));
			ResumeLayout(EmbeddedBinaryReader.ReadInt32(401876) != 0);
		}

		private void InitializeText()
		{
			visibilityButton.Text = UIStringResources.Button_DisplayVisibility;
			primaryCheckItem.Text = UIStringResources.DisplayVisibility_ShowAll;
			secondaryCheckItem.Text = UIStringResources.DisplayVisibility_HideOffline;
		}

		private void HookEvents()
		{
			primaryCheckItem.CheckedChanged += OnCheckedChanged;
			secondaryCheckItem.CheckedChanged += OnCheckedChanged;
		}

		private void OnCheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
		{
			var checkItem = sender as DevComponents.DotNetBar.CheckBoxItem;
			if (checkItem != null)
			{
				// Unchecking an item also raises this event; only the newly checked item's Tag is
				// applied.
				if (checkItem.Checked)
				{
					ApplyVisibility((DisplayVisibility)checkItem.Tag);
				}
			}
		}

		private void ApplyVisibility(DisplayVisibility visibility)
		{
			// The shared setting changes before the event fires, so listeners read the new value.
			ContactListSettings.HideOffline = visibility == DisplayVisibility.HideOffline;
			UserSettings.Instance.SaveDisplayVisibility(visibility.ToString());
			OnVisibilityChanged(visibility);
		}

		internal virtual void OnVisibilityChanged(DisplayVisibility visibility)
		{
			if (DisplayVisibilityChanged != null)
			{
				DisplayVisibilityChanged(this, visibility);
			}
		}
	}
}
