/*
 * A collapsible settings section whose three checkboxes show and edit the Outlook, Google and Mac
 * show-option flags of a sync configuration element. The element arrives through Config or
 * SetControlsFromConfigurationElement, and from then on each checkbox change is written straight
 * back to it. The checkboxes are enabled only while LocalSettings.SyncUpdatesEnabled is true.
 * While it is false, the section waits for LocalSettings.SettingsChanged and checks again. The
 * expanded height follows the spacer panel's position.
 */
using Fensatix.Interact.Data;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	public class SyncOverrides : ExpandableSettingsSection
	{
		#region fields
		private SyncConfigurationElement configurationElement;
		private IContainer components;
		private CheckBoxX chkOutlook;
		private CheckBoxX chkGoogle;
		private CheckBoxX chkMac;
		private AutoSizingLabel lblDescription;
		private Label lblTopSourceSelect;
		private Panel panelSpace;
		private TableLayoutPanel tablePanel4;
		#endregion

		#region constructor
		public SyncOverrides()
		{
			InitializeComponent();

			// translate ends by computing FullHeight itself, because the LocationChanged hook is
			// only attached after it.
			translate();
			hookEvents();
		}
		#endregion

		#region public properties

		protected override string SectionId => "datasyncoverrides";

		public SyncConfigurationElement Config
		{
			set { SetControlsFromConfigurationElement(value); }
		}
		#endregion

		#region private methods

		private void translate()
		{
			lblDescription.Text = StringsInclude.SETTINGS_SYNC_OVERRIDES_HEADER;
			lblTopSourceSelect.Text = StringsInclude.SETTINGS_SYNC_OVERRIDES_HEADER_TOP;
			chkOutlook.Text = StringsInclude.SETTINGS_SYNC_OVERRIDES_OUTLOOK_LABEL;
			chkGoogle.Text = StringsInclude.SETTINGS_SYNC_OVERRIDES_GOOGLE_LABEL;
			chkMac.Text = StringsInclude.SETTINGS_SYNC_OVERRIDES_MAC_LABEL;

			Font f = FontHelper.Instance.CreateFont(FontStyle.Regular, 12);
			lblDescription.Font = f;
			lblTopSourceSelect.Font = f;
			chkOutlook.Font = f;
			chkGoogle.Font = f;
			chkMac.Font = f;
			lblDescription.ForeColor = Colors.DefaultFore;
			lblTopSourceSelect.ForeColor = Colors.DefaultFore;
			chkOutlook.TextColor = Colors.CheckBoxFore;
			chkGoogle.TextColor = Colors.CheckBoxFore;
			chkMac.TextColor = Colors.CheckBoxFore;

			BackColor = Colors.DialogBG;

			triangleControl();
		}

		private void triangleControl()
		{
			// The height reaches down to the spacer's top. For example, if panelContent.Top is 40
			// and panelSpace.Top is 124, FullHeight is 164.
			FullHeight = panelContent.Top + panelSpace.Top;
		}

		private void hookEvents()
		{
			chkOutlook.CheckedChanged += chkOutlookCheckedChanged;
			chkGoogle.CheckedChanged += chkGooleCheckedChanged;
			chkMac.CheckedChanged += chkMacCheckedChanged;
			panelSpace.LocationChanged += panelSpaceLocationChanged;
		}

		public void SetControlsFromConfigurationElement(SyncConfigurationElement config)
		{
			// Only the first element is kept, so later calls just refresh the checkboxes from that
			// one. The first call therefore needs a non-null config.
			if (configurationElement == null)
				configurationElement = config;

			// Setting Checked below raises the hooked CheckedChanged handlers, which write the
			// same value back to the element.
			controlState();
			chkOutlook.Checked = configurationElement.ShowOutlookOption;
			chkGoogle.Checked = configurationElement.ShowGoogleOption;
			chkMac.Checked = configurationElement.ShowMacOption;
		}

		private void controlState()
		{
			bool enabled = LocalSettings.SyncUpdatesEnabled;
			chkOutlook.Enabled = enabled;
			chkGoogle.Enabled = enabled;
			chkMac.Enabled = enabled;

			// The handler removes itself before re-checking, and controlState subscribes it again
			// if updates are still disabled.
			if (!enabled)
				LocalSettings.SettingsChanged += setControlsFromWireless;
		}

		private void setControlsFromWireless(object sender, EventArgs e)
		{
			LocalSettings.SettingsChanged -= setControlsFromWireless;
			controlState();
		}

		/// <summary>
		/// These handlers write into configurationElement, so they need it set first.
		/// </summary>
		private void chkOutlookCheckedChanged(object sender, EventArgs e)
		{
			configurationElement.ShowOutlookOption = chkOutlook.Checked;
		}

		private void chkGooleCheckedChanged(object sender, EventArgs e)
		{
			configurationElement.ShowGoogleOption = chkGoogle.Checked;
		}

		private void chkMacCheckedChanged(object sender, EventArgs e)
		{
			configurationElement.ShowMacOption = chkMac.Checked;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SyncOverrides));
			lblTopSourceSelect = new Label();
			chkOutlook = new CheckBoxX();
			chkGoogle = new CheckBoxX();
			chkMac = new CheckBoxX();
			lblDescription = new AutoSizingLabel();
			tablePanel4 = new TableLayoutPanel();
			panelSpace = new Panel();
			((ISupportInitialize)pctTriangle).BeginInit();
			panelHeader.SuspendLayout();
			panelContent.SuspendLayout();
			panelHeaderDock.SuspendLayout();
			tablePanel4.SuspendLayout();
			SuspendLayout();

			pctTriangle.Image = (Image)resources.GetObject("pctTriangle.Image");

			panelContent.Controls.Add(panelSpace);
			panelContent.Controls.Add(tablePanel4);
			panelContent.Controls.Add(lblTopSourceSelect);
			panelContent.Controls.Add(lblDescription);
			panelContent.Padding = new Padding(20, 10, 20, 10);
			panelContent.Size = new Size(450, 180);

			panelHeaderDock.Size = new Size(450, 40);
			panelHeaderDock.Controls.SetChildIndex(panelHeader, 0);

			lblTopSourceSelect.AutoSize = true;
			lblTopSourceSelect.Dock = DockStyle.Top;
			lblTopSourceSelect.ForeColor = Color.Black;
			lblTopSourceSelect.Location = new Point(20, 33);
			lblTopSourceSelect.Name = "lblTopSourceSelect";
			lblTopSourceSelect.Padding = new Padding(0, 10, 0, 5);
			lblTopSourceSelect.Size = new Size(98, 28);
			lblTopSourceSelect.TabIndex = 1;
			lblTopSourceSelect.Text = "Sources";

			chkOutlook.AutoSize = true;
			chkOutlook.BackgroundStyle.CornerType = eCornerType.Square;
			chkOutlook.ForeColor = Color.Silver;
			chkOutlook.Location = new Point(23, 3);
			chkOutlook.Margin = new Padding(3, 3, 3, 3);
			chkOutlook.Name = "chkOutlook";
			chkOutlook.Size = new Size(60, 15);
			chkOutlook.TabIndex = 0;
			chkOutlook.Text = "Outlook";

			chkGoogle.AutoSize = true;
			chkGoogle.BackgroundStyle.CornerType = eCornerType.Square;
			chkGoogle.ForeColor = Color.Silver;
			chkGoogle.Location = new Point(23, 24);
			chkGoogle.Margin = new Padding(3, 3, 3, 3);
			chkGoogle.Name = "chkGoogle";
			chkGoogle.Size = new Size(58, 15);
			chkGoogle.TabIndex = 1;
			chkGoogle.Text = "Google";

			chkMac.AutoSize = true;
			chkMac.BackgroundStyle.CornerType = eCornerType.Square;
			chkMac.ForeColor = Color.Silver;
			chkMac.Location = new Point(23, 45);
			chkMac.Margin = new Padding(3, 3, 3, 3);
			chkMac.Name = "chkMac";
			chkMac.Size = new Size(44, 15);
			chkMac.TabIndex = 2;
			chkMac.Text = "Mac";

			lblDescription.Dock = DockStyle.Top;
			lblDescription.ForeColor = Color.Black;
			lblDescription.Location = new Point(20, 10);
			lblDescription.Name = "lblDescription";
			lblDescription.Padding = new Padding(0, 5, 0, 5);
			lblDescription.Size = new Size(410, 23);
			lblDescription.TabIndex = 0;
			lblDescription.Text = "Description";

			tablePanel4.AutoSize = true;
			tablePanel4.ColumnCount = 1;
			tablePanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tablePanel4.Controls.Add(chkOutlook, 0, 0);
			tablePanel4.Controls.Add(chkMac, 0, 2);
			tablePanel4.Controls.Add(chkGoogle, 0, 1);
			tablePanel4.Dock = DockStyle.Top;
			tablePanel4.Location = new Point(20, 61);
			tablePanel4.Name = "tablePanel4";
			tablePanel4.Padding = new Padding(20, 0, 0, 0);
			tablePanel4.RowCount = 3;
			tablePanel4.RowStyles.Add(new RowStyle());
			tablePanel4.RowStyles.Add(new RowStyle());
			tablePanel4.RowStyles.Add(new RowStyle());
			tablePanel4.Size = new Size(410, 63);
			tablePanel4.TabIndex = 2;

			panelSpace.Dock = DockStyle.Top;
			panelSpace.Location = new Point(20, 124);
			panelSpace.Name = "panelSpace";
			panelSpace.Size = new Size(410, 10);
			panelSpace.TabIndex = 3;

			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "SyncOverrides";
			Size = new Size(450, 220);
			Controls.SetChildIndex(panelHeaderDock, 0);
			Controls.SetChildIndex(panelContent, 0);
			((ISupportInitialize)pctTriangle).EndInit();
			panelHeader.ResumeLayout(false);
			panelHeader.PerformLayout();
			panelContent.ResumeLayout(false);
			panelContent.PerformLayout();
			panelHeaderDock.ResumeLayout(false);
			panelHeaderDock.PerformLayout();
			tablePanel4.ResumeLayout(false);
			tablePanel4.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// The spacer moves when layout above it changes, for example when lblDescription resizes,
		/// so the height is recomputed.
		/// </summary>
		private void panelSpaceLocationChanged(object sender, EventArgs e)
		{
			triangleControl();
		}
	}
}
