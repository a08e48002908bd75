/*
 * Shows one of three child views for sync, depending on install state: the installed account
 * settings, an install prompt or an upgrade prompt. ReloadSettingsState reads SyncManager and
 * builds whichever view is called for. Each setup method nulls the other two view fields, swaps
 * the new view into the background panel and sizes the panel to it. Size-change handlers keep that
 * height in step as the view grows or shrinks. Expanded-section state and the configuration
 * element are kept on this panel, so a freshly built installed view can be given them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Core;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
	public class SyncSettings : ConfigurationPanel
	{
		/// <summary>
		/// After any setup method runs, at most one of these three view fields is non-null.
		/// Handlers test them to learn which view is current.
		/// </summary>
		private SyncInstalled syncInstalled = null;
		private SyncNeedsInstall syncNeedsInstall = null;
		private SyncNeedsUpgrade syncNeedsUpgrade = null;

		/// <summary>
		/// Stays null until SaveExpandedSections or RestoreExpandedSections is called; passed as is
		/// to a newly built installed view.
		/// </summary>
		Dictionary<string, bool> expandedState;

		#region Public Properties

		private SyncConfigurationElement element = null;
		/// <summary>
		/// Setting the same reference does nothing. A new value is stored and handed to the base
		/// panel. It is also pushed into the installed view, if one exists.
		/// </summary>
		public SyncConfigurationElement ConfigElement
		{
			get
			{
				return element;
			}
			set
			{
				if (value == this.element)
				{
					return;
				}

				this.element = value;
				this.SyncConfigurationElement = value;
				this.SectionUpdated(this.element);
			}
		}

		private LyncClientAdapter lyncClient = null;

		public LyncClientAdapter LyncClient
		{
			get { return lyncClient; }
			set { lyncClient = value; }
		}

		#endregion

		/// <summary>
		/// Whether Sync is offered (install prompt) when the client starts.
		/// </summary>
		public bool PopOnStartup { get; set; }

		private SyncAccountSettings accountSettings;

		/// <summary>
		/// The settings the "Sync installed" view shows.
		/// </summary>
		private SyncAccountSettings AccountSettings
		{
			// Created on first use. The lambdas read the element and client fields each time they
			// run, so later assignments are seen without rebuilding.
			get { return accountSettings ?? (accountSettings = new SyncAccountSettings(() => this.element ?? this.SyncConfigurationElement, () => this.lyncClient)); }
		}

		/// <summary>
		/// The sync settings as the panel's configuration element: once applied, the sections show them again.
		/// </summary>
		private SyncConfigurationElement SyncConfigurationElement
		{
			// Yields null when the base element is missing or of another type.
			get { return base.ConfigElement as SyncConfigurationElement; }
			set
			{
				// A null value is ignored, so the base panel keeps its previous element.
				if (value != null)
				{
					base.ConfigElement = value;
				}
			}
		}

		private void SectionUpdated(SyncConfigurationElement updated)
		{
			if (updated == null || this.syncInstalled == null)
			{
				return;
			}
			this.syncInstalled.SetControlsFromConfigurationElement(updated);
		}

		public SyncSettings()
		{
			this.InitializeComponent();
			// Subscribed before any view exists; the handlers simply return while no installed
			// view is present.
			this.AccountSettings.ContactConflictsUpdated += new EventHandler(this.OnAccountSettings_ContactConflictsUpdated);
			this.AccountSettings.ClientAdapterInstallChanged += new EventHandler(this.AccountSettings_ClientAdapterInstallChanged);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.ReloadSettingsState();
		}

		private void ReloadSettingsState()
		{
			this.InvokeIfRequired(
				delegate
				{
					// The install state is refreshed only while sync is reported as not installed.
					if (!SyncManager.IsInstalled)
					{
						SyncManager.RefreshInstallState();
					}

					// The checks run in order, so when more than one holds, a later setup replaces
					// the earlier view. For example, installed with the client adapter missing
					// ends on the install prompt.
					if (SyncManager.IsInstalled && this.syncInstalled == null)
					{
						this.SetupAccountSettings();
					}

					if (!SyncManager.IsClientAdapterInstalled && this.syncNeedsInstall == null)
					{
						this.SetupSyncNeedsInstall();
					}

					if (SyncManager.NeedsUpgrade && this.syncNeedsUpgrade == null)
					{
						this.SetupSyncNeedsUpgrade();
					}
				});
		}

		private void SetupAccountSettings()
		{
			this.syncNeedsInstall = null;
			this.syncNeedsUpgrade = null;

			this.syncInstalled = new SyncInstalled();

			// Layout is suspended while the child is swapped. ResumeLayout(false) then resumes it
			// without forcing an immediate layout pass.
			this.background.SuspendLayout();

			this.syncInstalled.BackColor = AppSettings.UiColors.ClientArea;
			this.syncInstalled.Dock = DockStyle.Top;
			// The expanded state is applied before the settings are loaded into the view.
			this.syncInstalled.InitializeWithExpandedState(this.expandedState);
			this.syncInstalled.InitializeWithSyncSettings(this.AccountSettings);
			this.background.Controls.Clear();
			this.background.Controls.Add(this.syncInstalled);

			this.background.ResumeLayout(false);

			this.syncInstalled.SizeChanged += new EventHandler(this.SyncInstalled_SizeChanged);
			this.syncInstalled.InitiateSyncSetup += new EventHandler(this.OnAccountSettings_InitiateSyncSetup);
			this.syncInstalled.ContactConflictsUpdated += new EventHandler(this.OnAccountSettings_ContactConflictsUpdated);

			this.syncInstalled.UpdateBackground();
			// The panel takes the view's height. A 300-pixel view makes both the background and
			// this panel 300 pixels tall.
			this.ResizeBackground(this.syncInstalled.Height);
		}

		/// <summary>
		/// The background is set first and this control copies its height, so the two always match.
		/// </summary>
		private void ResizeBackground(int NewHeight)
		{
			this.background.Height = NewHeight;
			this.Height = this.background.Height;
		}

		private void SetupSyncNeedsInstall()
		{
			this.syncInstalled = null;
			this.syncNeedsUpgrade = null;

			this.syncNeedsInstall = new SyncNeedsInstall();

			this.background.SuspendLayout();

			this.syncNeedsInstall.BackColor = AppSettings.UiColors.ClientArea;
			this.syncNeedsInstall.Dock = DockStyle.Top;

			this.background.Controls.Clear();
			this.background.Controls.Add(this.syncNeedsInstall);

			this.background.ResumeLayout(false);

			this.syncNeedsInstall.InitiateSyncSetup += new EventHandler(this.OnAccountSettings_InitiateSyncSetup);
			this.syncNeedsInstall.SizeChanged += new EventHandler(this.SyncNeedsInstall_SizeChanged);
			this.ResizeBackground(this.syncNeedsInstall.Height);
		}

		private void SetupSyncNeedsUpgrade()
		{
			this.syncNeedsInstall = null;
			this.syncInstalled = null;

			this.syncNeedsUpgrade = new SyncNeedsUpgrade();

			this.background.SuspendLayout();

			this.syncNeedsUpgrade.BackColor = AppSettings.UiColors.ClientArea;
			this.syncNeedsUpgrade.Dock = DockStyle.Top;
			
			// Unlike the other setups, this one also recolours the panel itself.
			this.BackColor = AppSettings.UiColors.ClientArea;
			this.background.Controls.Clear();
			this.background.Controls.Add(this.syncNeedsUpgrade);

			this.background.ResumeLayout(false);

			this.syncNeedsUpgrade.InitiateSyncSetup += new EventHandler(this.OnAccountSettings_InitiateSyncSetup);

			this.syncNeedsUpgrade.SizeChanged += new EventHandler(this.NeedsAdapterUpdate_SizeChanged);
			this.ResizeBackground(this.syncNeedsUpgrade.Height);
		}

		/// <summary>
		/// Raised by any of the three views. It re-runs the state check so the panel can move to
		/// the view that matches the new install state.
		/// </summary>
		private void OnAccountSettings_InitiateSyncSetup(object sender, EventArgs e)
		{
			this.ReloadSettingsState();
		}

		private void SyncInstalled_SizeChanged(object sender, EventArgs e)
		{
			// Ignored once this view type has been replaced, because its field is then null.
			if (this.syncInstalled == null) return;
			this.ResizeBackground(this.syncInstalled.Height);
		}

		private void SyncNeedsInstall_SizeChanged(object sender, EventArgs e)
		{
			if (this.syncNeedsInstall == null) return;
			this.ResizeBackground(this.syncNeedsInstall.Height);
		}

		private void NeedsAdapterUpdate_SizeChanged(object sender, EventArgs e)
		{
			if (this.syncNeedsUpgrade == null) return;
			this.ResizeBackground(this.syncNeedsUpgrade.Height);
		}

		protected override void SetControlsFromConfigurationElement()
		{
			// Copied to a local so the null check and the call use the same instance.
			SyncInstalled syncInstalled = this.syncInstalled;
			if (syncInstalled == null) return;

			syncInstalled.InitializeWithSyncSettings(this.AccountSettings);
		}

		private void OnAccountSettings_ContactConflictsUpdated(object sender, EventArgs e)
		{
			SyncInstalled syncInstalled = this.syncInstalled;
			if (syncInstalled == null)
			{
				return;
			}
			syncInstalled.UpdateContactConflicts();
		}

		private void AccountSettings_ClientAdapterInstallChanged(object sender, EventArgs e)
		{
			if (this.syncInstalled == null)
			{
				return;
			}
			this.syncInstalled.EditClientAdapters();
		}

		public override void SaveExpandedSections(Dictionary<string, bool> expandedSections)
		{
			// The base entries are written first, then the installed view adds its own. The same
			// dictionary object is kept for later view builds.
			base.SaveExpandedSections(expandedSections);

			if (this.syncInstalled != null)
			{
				this.syncInstalled.SaveExpandedSections(expandedSections);
			}

			this.expandedState = expandedSections;
		}

		public override void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
		{
			base.RestoreExpandedSections(expandedSections);

			// Stored even when there is no installed view yet, so a view built later starts with
			// these sections.
			this.expandedState = expandedSections;

			if (this.syncInstalled == null) return;

			this.syncInstalled.RestoreExpandedSections(expandedSections);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Designer Code

		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.Panel background;


		/// <summary>
		/// The background panel is anchored on all four sides and starts at the panel's initial 446
		/// by 37 size.
		/// </summary>
		private void InitializeComponent()
		{
			this.background = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// background
			this.background.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.background.BackColor = Fensatix.Interact.Core.AppSettings.UiColors.ClientArea;
			this.background.Location = new System.Drawing.Point(0, 0);
			this.background.Name = "background";
			this.background.Size = new System.Drawing.Size(446, 37);
			this.background.TabIndex = 1;
			this.background.Text = "CONTENT BACKGROUND";
			// SyncSettings
			this.BackColor = Fensatix.Interact.Core.AppSettings.UiColors.ClientArea;
			this.Controls.Add(this.background);
			this.Name = "SyncSettings";
			this.Size = new System.Drawing.Size(446, 37);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
