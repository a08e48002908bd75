using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Section of the support settings that explains the customer experience improvement program.
	/// </summary>
	public class CustomerExperienceImprovementControl : ExpandableSettingsSection
	{
		private readonly AutoSizingLabel descriptionLabel;

		public CustomerExperienceImprovementControl()
		{
			descriptionLabel = new AutoSizingLabel
			{
				Name = "descriptionLabel",
				Dock = DockStyle.Top,
				Padding = new Padding(6),
				Text = UIStrings.Config_CustomerExperienceImprovementDescription,
				Font = FontHelper.Instance.CreateFont(FontStyle.Regular, 9f),
				ForeColor = ThemeSupport.Text,
				BackColor = ThemeSupport.OptionsTabPane,
			};
			panelContent.Controls.Add(descriptionLabel);
			BackColor = ThemeSupport.OptionsTabPane;
		}

		protected override string SectionId => "CustomerExperienceImprovement";
	}
}
