/*
 * Drives a support settings panel: a customer experience checkbox bound to the configuration
 * element's CollectionEnabled flag, plus three collapsible sections whose expanded state is saved
 * to and restored from a shared dictionary. Setting ConfigElement passes the element to the
 * contact information control and the base panel, and SetControlsFromConfigurationElement copies
 * its values back into the controls. Both saving and applying depend on the contact information
 * passing validation, and the panel's height follows the bottom edge of the options table.
 * ControlLocationWatcher subscribes to move and reparent events on an anchor control and every
 * ancestor, rebuilding that chain whenever a parent changes and re-raising moves with the anchor
 * as sender.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Support settings panel
	/// </summary>
	public class SupportSettings : ConfigurationPanel
	{
		/// <summary>
		/// Font for "Fensatix Customer Experience Improvement"
		/// </summary>
		private readonly System.Drawing.Font caImprovementFont;

		public SupportSettings()
		{
			// The font has to exist before InitializeUserInterface assigns it to the checkbox.
			caImprovementFont = FontHelper.Instance.CreateFont(System.Drawing.FontStyle.Bold, 9.75f);

			InitializeComponent();

			// This must follow InitializeComponent, because it sets text, fonts and handlers on
			// controls that InitializeComponent creates; reversing the order would dereference
			// null fields.
			InitializeUserInterface();

			Shown += OnLoad;
		}

		public override bool ShouldSaveChanges
		{
			// Saving is gated on the same contact information validation as applying, so an
			// invalid form is neither applied nor saved.
			get { return ShouldApplyChanges; }
		}

		public override bool ShouldApplyChanges
		{
			get
			{
				return IsUserInterfaceValid();
			}
		}

		/// <summary>
		/// Whether the screensaver helper may be loaded (kept in the user's shared preferences).
		/// </summary>
		public bool EnableScreensaverDll
		{
			get { return Fensatix.Interact.Phone.SharedPrefs.Instance.GetBool("EnableScreensaverDll", false); }
			// Stores the flag as the text of bool.ToString ("True" or "False"); the getter falls
			// back to false when no value is stored.
			set { Fensatix.Interact.Phone.SharedPrefs.Instance.SetSetting("EnableScreensaverDll", value.ToString()); }
		}

		public SupportConfigurationElement ConfigElement
		{
			private get
			{
				return configElement;
			}
			set
			{
				// Assigning the same instance again does nothing, so the element is not pushed to
				// the child control and base a second time.
				if (configElement != value)
				{
					configElement = value;
					// The contact control gets the same element, so its validation and population
					// read from it.
					contactInformationControl.ConfigElement = value;
					base.ConfigElement = value;
				}
			}
		}

		/// <summary>
		/// Initializes and styles all components that hold UI specific members.
		/// </summary>
		private void InitializeUserInterface()
		{
			customerExperienceControl.SectionName = UIStrings.Config_CustomerExperienceImprovementSection;
			contactInformationControl.SectionName = UIStrings.Config_ContactInformationSection;
			reportFeedbackControl.SectionName = UIStrings.Config_ReportFeedbackSection;
			fensatixCustomerExperienceCheckbox.Text = UIStrings.Config_CustomerExperienceImprovementCheckbox;
			fensatixCustomerExperienceCheckbox.Font = caImprovementFont;

			// Styling
			this.BackColor = ThemeSupport.OptionsTabPane;
			background.BackColor = ThemeSupport.OptionsTabPane;
			fensatixCustomerExperienceCheckbox.TextColor = ThemeSupport.CheckBoxLabelText;

			// Every move of the options table re-derives the panel height from the table's bottom
			// edge.
			optionsTableLayoutPanel.LocationChanged += OnOptionsControlSizeChanged;
			fensatixCustomerExperienceCheckbox.CheckedChanged += OnFensatixCustomerExperienceCheckboxChanged;
		}

		private void OnFensatixCustomerExperienceCheckboxChanged(object sender, EventArgs e)
		{
			// ConfigElement is null until it is assigned, so toggling the checkbox before then
			// throws.
			ConfigElement.CollectionEnabled = fensatixCustomerExperienceCheckbox.Checked;
		}

		private void OnOptionsControlSizeChanged(object sender, EventArgs e)
		{
			AdjustBackgroundControlHeight();
		}

		private void AdjustBackgroundControlHeight()
		{
			// Bottom is Top plus Height; a table at top 0 with height 26 makes both background and
			// panel 26 high.
			background.Height = optionsTableLayoutPanel.Bottom;
			this.Height = optionsTableLayoutPanel.Bottom;
		}

		/// <summary>
		/// Sets the UI controls from a configuration element for this panel.
		/// </summary>
		protected override void SetControlsFromConfigurationElement()
		{

			// Setting Checked raises CheckedChanged, which writes this same value back to
			// CollectionEnabled.
			fensatixCustomerExperienceCheckbox.Checked = ConfigElement.CollectionEnabled;

			contactInformationControl.SetControlsFromConfigurationElement();
		}

		public override void SaveExpandedSections(Dictionary<string, bool> expandedSections)
		{
			// Each section records its own entry in the shared dictionary, which
			// RestoreExpandedSections later reads.
			customerExperienceControl.SaveExpandedSectionState(expandedSections);
			contactInformationControl.SaveExpandedSectionState(expandedSections);
			reportFeedbackControl.SaveExpandedSectionState(expandedSections);
		}

		public override void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
		{
			customerExperienceControl.RestoreExpandedSectionState(expandedSections);
			contactInformationControl.RestoreExpandedSectionState(expandedSections);
			reportFeedbackControl.RestoreExpandedSectionState(expandedSections);
		}

		private bool IsUserInterfaceValid()
		{
			// Only the contact information section takes part in validation.
			return contactInformationControl.ValidateData();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			fensatixCustomerExperienceCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
			optionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			contactInformationControl = new ContactInformationControl();
			customerExperienceControl = new CustomerExperienceImprovementControl();
			reportFeedbackControl = new ReportFeedbackControl();
			background = new System.Windows.Forms.Panel();
			background.SuspendLayout();
			optionsTableLayoutPanel.SuspendLayout();
			SuspendLayout();
			// 
			// background
			// 
			background.BackColor = ThemeSupport.OptionsTabPane;
			background.Controls.Add(optionsTableLayoutPanel);
			background.Controls.Add(customerExperienceControl);
			background.Controls.Add(reportFeedbackControl);
			background.Controls.Add(contactInformationControl);
			background.Dock = System.Windows.Forms.DockStyle.Top;
			background.Location = new System.Drawing.Point(0, 0);
			background.Name = "background";
			background.Size = new System.Drawing.Size(557, 760);
			background.TabIndex = 1;
			background.Text = "background";
			//
			// optionsTableLayoutPanel
			//
			optionsTableLayoutPanel.AutoSize = true;
			optionsTableLayoutPanel.ColumnCount = 1;
			optionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			optionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			optionsTableLayoutPanel.Controls.Add(fensatixCustomerExperienceCheckbox, 0, 0);
			optionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			optionsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			optionsTableLayoutPanel.Name = "fensatixCustomerExperienceTableLayoutPanel";
			optionsTableLayoutPanel.RowCount = 2;
			optionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			optionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			optionsTableLayoutPanel.Size = new System.Drawing.Size(608, 26);
			optionsTableLayoutPanel.TabIndex = 6;
			//
			// fensatixCustomerExperienceCheckbox
			//
			fensatixCustomerExperienceCheckbox.AutoSize = true;
			fensatixCustomerExperienceCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			fensatixCustomerExperienceCheckbox.ForeColor = System.Drawing.Color.Silver;
			fensatixCustomerExperienceCheckbox.Location = new System.Drawing.Point(3, 3);
			fensatixCustomerExperienceCheckbox.Margin = new Padding(3, 2, 3, 2);
			fensatixCustomerExperienceCheckbox.Name = "fensatixCustomerExperienceCheckbox";
			fensatixCustomerExperienceCheckbox.Size = new System.Drawing.Size(202, 20);
			fensatixCustomerExperienceCheckbox.TabIndex = 7;
			fensatixCustomerExperienceCheckbox.Text = "Fensatix Customer Experience Improvement Program";
			//
			// customerExperienceControl
			//
			customerExperienceControl.Dock = DockStyle.Top;
			customerExperienceControl.Expanded = false;
			customerExperienceControl.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			customerExperienceControl.Location = new System.Drawing.Point(0, 0);
			customerExperienceControl.Name = "customerExperienceControl";
			customerExperienceControl.SectionName = "Customer Experience Improvement Program";
			customerExperienceControl.Size = new System.Drawing.Size(557, 253);
			customerExperienceControl.TabIndex = 3;
			//
			// contactInformationControl
			//
			contactInformationControl.Dock = DockStyle.Top;
			contactInformationControl.Expanded = false;
			contactInformationControl.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			contactInformationControl.Location = new System.Drawing.Point(0, 253);
			contactInformationControl.Name = "contactInformationControl";
			contactInformationControl.SectionName = "Contact Information";
			contactInformationControl.Size = new System.Drawing.Size(557, 327);
			contactInformationControl.TabIndex = 5;
			//
			// reportFeedbackControl
			//
			reportFeedbackControl.Dock = DockStyle.Top;
			reportFeedbackControl.Expanded = false;
			reportFeedbackControl.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			reportFeedbackControl.Location = new System.Drawing.Point(0, 580);
			reportFeedbackControl.Name = "reportFeedbackControl";
			reportFeedbackControl.SectionName = "Report Feedback";
			reportFeedbackControl.Size = new System.Drawing.Size(557, 180);
			reportFeedbackControl.TabIndex = 6;
			// 
			// SupportSettings
			// 
			BackColor = ThemeSupport.OptionsTabPane;
			Controls.Add(background);
			Name = "SupportSettings";
			Size = new System.Drawing.Size(557, 760);
			background.ResumeLayout(false);
			background.PerformLayout();
			optionsTableLayoutPanel.ResumeLayout(false);
			optionsTableLayoutPanel.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// The panel that holds all of the controls and can smart size itself.
		/// </summary>
		protected System.Windows.Forms.Panel background;

		/// <summary>
		/// Fensatix feedback options.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel optionsTableLayoutPanel;
		private CustomerExperienceImprovementControl customerExperienceControl;
		private DevComponents.DotNetBar.Controls.CheckBoxX fensatixCustomerExperienceCheckbox;

		private ContactInformationControl contactInformationControl;
		private ReportFeedbackControl reportFeedbackControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Backing field for ConfigElement; it stays null until the setter runs.
		/// </summary>
		private SupportConfigurationElement configElement;

		/// <summary>
		/// Lays out the panel once it is shown.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoad(object sender, EventArgs e)
		{
			// Forces a layout pass once the panel is actually shown.
			PerformLayout();
		}
	}

    /// <summary>
    /// Provides a method to keep track of a parent control and fire an event when
    /// a child control changes location.
    /// </summary>
    public class ControlLocationWatcher
    {
        /// <summary>
        /// Initializes the <see cref="ControlLocationWatcher"/> class.
        /// </summary>
        /// <param name="anchorControl">
        /// A <see cref="System.Windows.Forms.Control"/> that is the anchor control.
        /// </param>
        public ControlLocationWatcher(System.Windows.Forms.Control anchorControl)
        {
            anchorControlField = anchorControl;
            // Tracking starts at construction; the anchor is readonly and cannot be swapped
            // afterward.
            TrackControlLocations();
        }

        /// <summary>
        /// Fired when a control changes its location.
        /// </summary>
        public event EventHandler LocationChanged;

        private void TrackControlLocations()
        {
            // Unsubscribes the old chain first, so rebuilding after a parent change doesn't attach
            // handlers twice.
            Destroy();

            // Walks up through Parent until it reaches null; a button in a panel on a form yields
            // button, panel, form.
            for (var currentControl = anchorControlField; null != currentControl; currentControl = currentControl.Parent)
            {
                controlChainList.Add(currentControl);
            }

            foreach (var control in controlChainList)
            {
                control.LocationChanged += OnControlLocationChanged;
                control.ParentChanged += OnControlParentChanged;
            }
        }

        /// <summary>
        /// Stops tracking any control and cleans up all references.
        /// </summary>
        public void Destroy()
        {
            // The controls hold references to this watcher through these handlers until Destroy
            // removes them.
            foreach (var control in controlChainList)
            {
                control.LocationChanged -= OnControlLocationChanged;
                control.ParentChanged -= OnControlParentChanged;
            }

            controlChainList.Clear();
        }

        private void OnControlParentChanged(object sender, EventArgs e)
        {
            // Reparenting changes the ancestor chain, so it is rebuilt, and then a move is
            // reported because the anchor's placement has changed too.
            TrackControlLocations();
            OnControlLocationChanged(sender, e);
        }

        private void OnControlLocationChanged(object sender, EventArgs e)
        {
            // No event is raised while the anchor is detached from any parent or when nothing is
            // subscribed.
            if (null == anchorControlField.Parent || null == LocationChanged)
            {
                return;
            }

            // The sender is always the anchor, whichever control in the chain actually moved.
            LocationChanged(anchorControlField, EventArgs.Empty);
        }

        /// <summary>
        /// Reference to the anchor control.
        /// </summary>
        private readonly System.Windows.Forms.Control anchorControlField;

        /// <summary>
        /// List of all controls in the heirarchy.
        /// </summary>
        private readonly List<System.Windows.Forms.Control> controlChainList = new List<System.Windows.Forms.Control>();
    }
}
