/*
 * Shows a fixed, always-on-top dialog saying an upgrade is available, with the latest version in
 * its title, a link that opens the upgrade address, and an OK button that closes it. The
 * constructor builds the controls, then themes and localizes them, then wires the OK handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Metro.ColorTables;

namespace Fensatix.Interact.UI
{
	public class UpgradeUrlForm : BrandedForm
	{
		private const string kUpgradeUrlLinkDestination = @"http://get.phonevendor.example/interact/";
		
		private readonly Version latestVersionAvailable;

		private IContainer components;

		private MetroUIButtonX buttonOk;
		private Panel buttonPanel;
		private Panel upgradeUrlParameters;
		private DevComponents.DotNetBar.LabelX textLabel;

		private bool hasClosed;
		private ClickableLabel upgradeUrl_LinkLabel;

		public UpgradeUrlForm(Version latestVersionAvailable)
		{
			this.latestVersionAvailable = latestVersionAvailable;

			// This must run first, because ApplyTheming and RegisterEvents use the controls it
			// creates and replace its designer fonts and text.
			this.InitializeComponent();
			this.ApplyTheming();
			this.RegisterEvents();
		}

		private void ApplyTheming()
		{
			var defaultFont = Fensatix.Interact.UI.FontHelper.Instance.CreateFont(FontStyle.Regular, 9);

			this.textLabel.Font = defaultFont;
			this.buttonOk.Font = defaultFont;

			this.textLabel.ForeColor = ThemeSupport.Text;
			this.BackColor = ThemeSupport.WindowBackground;
			this.buttonPanel.BackColor = ThemeSupport.ControlsPanel;

			this.textLabel.Text = UIStrings.State_EnterpriseUpgradeUrl;
			this.buttonOk.Text = UIStrings.OK;
			// With version 2.1, the title becomes the title string, a space, then 2.1. A null
			// version leaves the plain title.
			this.Text = (this.latestVersionAvailable == null) ? UIStrings.State_EnterpriseUpgradeTitle : string.Format("{0} {1}", UIStrings.State_EnterpriseUpgradeTitle, this.latestVersionAvailable);
			this.upgradeUrl_LinkLabel.Text = kUpgradeUrlLinkDestination;
			this.upgradeUrl_LinkLabel.LinkClicked += delegate { Process.Start(kUpgradeUrlLinkDestination); };
		}

		private void RegisterEvents()
		{
			this.buttonOk.Click += this.OnOkButtonClick;
		}

		/// <summary>
		/// Sealed, so setting the title during construction cannot call into a subclass override.
		/// </summary>
		public sealed override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		private void OnOkButtonClick(object sender, EventArgs eventArgs)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(UpgradeUrlForm));
			this.buttonOk = new MetroUIButtonX();
			this.textLabel = new DevComponents.DotNetBar.LabelX();
			this.buttonPanel = new Panel();
			this.upgradeUrlParameters = new Panel();
			this.upgradeUrl_LinkLabel = new ClickableLabel();
			this.buttonPanel.SuspendLayout();
			this.upgradeUrlParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// brandingPanel
			// 
			this.brandingPanel.Size = new System.Drawing.Size(400, 76);
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonOk.FocusCuesEnabled = false;
			this.buttonOk.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonOk.ImageFixedSize = new System.Drawing.Size(24, 24);
			this.buttonOk.Location = new System.Drawing.Point(316, 16);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
			this.buttonOk.Size = new System.Drawing.Size(62, 38);
			this.buttonOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "OK";
			// 
			// textLabel
			// 
			this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.textLabel.ForeColor = System.Drawing.Color.Black;
			this.textLabel.Location = new System.Drawing.Point(12, 12);
			this.textLabel.Name = "textLabel";
			this.textLabel.Size = new System.Drawing.Size(330, 78);
			this.textLabel.TabIndex = 2;
			this.textLabel.Text = resources.GetString("textLabel.Text");
			this.textLabel.WordWrap = true;
			// 
			// buttonPanel
			// 
			this.buttonPanel.BackColor = System.Drawing.Color.Gainsboro;
			this.buttonPanel.Controls.Add(this.buttonOk);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.ForeColor = System.Drawing.Color.White;
			this.buttonPanel.Location = new System.Drawing.Point(0, 214);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(400, 70);
			this.buttonPanel.TabIndex = 2;
			// 
			// upgradeUrlParameters
			// 
			this.upgradeUrlParameters.Controls.Add(this.upgradeUrl_LinkLabel);
			this.upgradeUrlParameters.Controls.Add(this.textLabel);
			this.upgradeUrlParameters.Dock = System.Windows.Forms.DockStyle.Top;
			this.upgradeUrlParameters.Location = new System.Drawing.Point(0, 76);
			this.upgradeUrlParameters.Name = "upgradeUrlParameters";
			this.upgradeUrlParameters.Size = new System.Drawing.Size(400, 138);
			this.upgradeUrlParameters.TabIndex = 0;
			// 
			// upgradeUrl_LinkLabel
			// 
			this.upgradeUrl_LinkLabel.Location = new System.Drawing.Point(27, 93);
			this.upgradeUrl_LinkLabel.Name = "upgradeUrl_LinkLabel";
			this.upgradeUrl_LinkLabel.Size = new System.Drawing.Size(360, 26);
			this.upgradeUrl_LinkLabel.TabIndex = 3;
			this.upgradeUrl_LinkLabel.Text = "http://get.phonevendor.example/interact/";
			this.upgradeUrl_LinkLabel.TextAlignment = System.Drawing.StringAlignment.Center;
			this.upgradeUrl_LinkLabel.TextLineAlignment = System.Drawing.StringAlignment.Center;
			// 
			// UpgradeUrlForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(400, 284);
			this.ControlBox = true;
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.upgradeUrlParameters);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "UpgradeUrlForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Controls.SetChildIndex(this.upgradeUrlParameters, 0);
			this.Controls.SetChildIndex(this.buttonPanel, 0);
			this.Controls.SetChildIndex(this.brandingPanel, 0);
			this.buttonPanel.ResumeLayout(false);
			this.upgradeUrlParameters.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
