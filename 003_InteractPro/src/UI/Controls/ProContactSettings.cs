/*
 * Shows contact source accounts in two account lists, lets the user refresh, edit or forget an
 * account, and keeps nested panels sized as the controls inside them move. Assigning
 * SourceAccountProvider hooks that provider's account-change and activity events. Account changes
 * are sent to the UI thread, where RefreshAll runs. Clicks from either list are matched to an
 * account by id, and the result goes back to the provider as options or a removal. Load and the
 * reload helpers first change visibility on the UI thread, then queue work on the thread pool with
 * a string state argument, while the filter predicates decide which accounts qualify.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Activity;
using DevComponents.DotNetBar;
using System.Drawing;
using Fensatix.Interact.Controls;
using Fensatix.Interact.UI.Properties;
using System.Threading;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Utility;
using Singletons;

namespace Fensatix.Interact.UI
{
	public partial class ProContactSettings : ConfigurationPanel
	{
		/// <summary>
		/// Style and size come from the embedded binary reader, and the font is built once for each
		/// instance.
		/// </summary>
		private readonly Font titleFont = FontHelper.Instance.GetFont(
			(FontStyle)EmbeddedBinaryReader.ReadInt32(381000),
			EmbeddedBinaryReader.ReadSingle(381004));

		private readonly Font bodyFont = FontHelper.Instance.GetFont(
			(FontStyle)EmbeddedBinaryReader.ReadInt32(381008),
			EmbeddedBinaryReader.ReadSingle(381012));

		/// <summary>
		/// The setter detaches this control from the previous provider before attaching to the new
		/// one, so handlers are not registered twice.
		/// </summary>
		private ContactSourceAccountProvider accountProvider;
		private ContactsConfigElement configElement;
		private ContactImporterExporter importerExporter;
		/// <summary>
		/// In the shown code this is only stored and read back through UseContacts2.
		/// </summary>
		private bool useContacts2;

		private ContactSettings contactSettings;
		private SettingsSeparator firstSeparator;
		private Panel firstPanel;
		private MetroUIButtonX addAccountButton;
		private LabelX sourceLabel;
		private MetroUIButtonX importButton;
		private OpenFileDialog importFileDialog;
		private MetroUIButtonX exportButton;
		private SaveFileDialog exportFileDialog;
		private SettingsSeparator middleSeparator;
		private Panel middlePanel;
		private LabelX middleLabel;
		private Panel lowerPanel;
		private SettingsSeparator lowerSeparator;
		private Panel cardPanel;
		private MetroUIButtonX removeButton;
		private LabelX statusLabel;
		private DevComponents.DotNetBar.Controls.CircularProgress progressIndicator;
		private Panel accountsPanel;
		private MetroUIButtonX refreshButton;
		private LabelX refreshLabel;
		private SettingsSeparator accountsSeparator;
		private Panel sourcesPanel;
		private AccountListControl accountList;
		private AccountListControl secondAccountList;
		private Panel listPanel;
		private MetroUIButtonX editButton;
		private MetroUIButtonX deleteButton;
		private FlowLayoutPanel buttonFlow;
		private Panel labelPanel;
		private AutoSizingLabel firstLabel;
		private Panel bottomPanel;
		private Panel firstSectionPanel;
		private AutoSizingLabel secondLabel;
		private Panel accountsBodyPanel;
		private FlowLayoutPanel sourceFlow;
		private Panel sourceItemPanel;
		private AutoSizingLabel thirdLabel;
		private Panel lowerBodyPanel;
		private Panel secondSectionPanel;
		private FlowLayoutPanel secondFlow;
		private Panel secondItemPanel;
		private FlowLayoutPanel thirdFlow;
		private Panel thirdItemPanel;
		private Panel fourthPanel;
		private SettingsSeparator contactsSeparator;
		private Label emptyStateLabel;
		private FlowLayoutPanel fourthFlow;
		private Label fourthLabel;
		private NumericUpDown limitNumeric;
		private Label limitLabel;

		public ProContactSettings()
		{
			// The designer must create the child controls before any handler below can attach to
			// them.
			InitializeComponent();

			InitializeControls();

			Load += new EventHandler(OnSettingsLoad);
			// Each LocationChanged handler sets a container's height to the Top of one of its
			// panels, so the container ends where that panel starts whenever the panel moves.
			listPanel.LocationChanged += new EventHandler(UpdateSourcesPanelHeight);
			lowerPanel.LocationChanged += new EventHandler(UpdateOwnHeight);
			bottomPanel.LocationChanged += new EventHandler(UpdateBottomPanelHeight);
			accountsBodyPanel.LocationChanged += new EventHandler(UpdateAccountsPanelHeight);
			lowerBodyPanel.LocationChanged += new EventHandler(UpdateUpperPanelHeight);

			// Both lists share the same handlers, so an account id from either list is handled the
			// same way.
			secondAccountList.AccountSelectionChanged += new EventHandler<int>(GmailAccountSelectionChanged);
			accountList.AccountSelectionChanged += new EventHandler<int>(GmailAccountSelectionChanged);
			secondAccountList.RefreshButtonClicked += new EventHandler<int>(OnAccountIdChanged);
			secondAccountList.EditClicked += new EventHandler<int>(OnAccountEditClicked);
			accountList.EditClicked += new EventHandler<int>(OnAccountEditClicked);
			accountList.RefreshButtonClicked += new EventHandler<int>(OnAccountIdChanged);
		}

		public ContactsConfigElement ConfigElement
		{
			private get
			{
				return configElement;
			}

			set
			{
				// Only a changed value reaches contactSettings and raises ConfigElementChanged;
				// assigning the same element again does nothing.
				if (configElement != value)
				{
					configElement = value;

					contactSettings.ConfigElement = value;

					ConfigElementChanged(this, value);
				}
			}
		}

		public UserImageUpdater ImageUpdater
		{
			set
			{
				contactSettings.ImageUpdater = value;
			}
		}

		public ContactImporterExporter ImporterExporter
		{
			private get
			{
				return importerExporter;
			}

			set
			{
				importerExporter = value;
			}
		}

		public ContactSourceAccountProvider SourceAccountProvider
		{
			private get
			{
				return accountProvider;
			}

			set
			{
				// The value must not be null: its events and ActivityTracker are used right after
				// assignment.
				if (accountProvider != null)
				{
					accountProvider.AccountsChaged -= OnSourceChanged;
					accountProvider.ActivityTracker.ActivityStateChanged -= OnContactActivityChanged;
				}

				accountProvider = value;

				accountProvider.AccountsChaged += OnSourceChanged;
				accountProvider.ActivityTracker.ActivityStateChanged += OnContactActivityChanged;

				// Applies the current state at once, so the display is correct before the next
				// ActivityStateChanged arrives.
				UpdateActivityState(accountProvider.ActivityTracker.State);

				secondAccountList.AccountProvider = value;
				accountList.AccountProvider = value;
			}
		}

		public bool UseContacts2
		{
			private get
			{
				return useContacts2;
			}

			set
			{
				useContacts2 = value;
			}
		}

		void UpdateUpperPanelHeight(object sender, EventArgs e)
		{
			// Example: if lowerBodyPanel.Top is 240, firstPanel becomes 240 pixels tall.
			firstPanel.Height = lowerBodyPanel.Top;
		}

		void UpdateAccountsPanelHeight(object sender, EventArgs e)
		{
			accountsPanel.Height = accountsBodyPanel.Top;
		}

		void UpdateBottomPanelHeight(object sender, EventArgs e)
		{
			middlePanel.Height = bottomPanel.Top;
		}

		/// <summary>
		/// Refresh click: finds the account by id, asks the provider to refresh contacts, then
		/// resubmits the account's current options as a one-entry dictionary keyed by that id.
		/// </summary>
		void OnAccountIdChanged(object sender, int accountId)
		{
			var selectedAccount = accountProvider.SourceAccounts.FirstOrDefault(sad => sad.Id == accountId);

			// An id the provider no longer lists is traced and ignored.
			if (selectedAccount == null)
			{
				Trace.Instance.DebugMessage(string.Format(Resources.ProInteractSettings_IpBxGmailAccountListControl_RefreshButtonClicked_CouldNotGetSelectedAccount, accountId));
				return;
			}

			var parameters = new Dictionary<int, SourceAccountParameters>();

			// Built from the account as it stands, so its options are sent back unchanged.
			var p = new SourceAccountParameters(selectedAccount);
			accountProvider.RefreshContacts();
			parameters.Add(accountId, p);

			accountProvider.UpdateSourceAccountOptions(parameters);
		}

		/// <summary>
		/// Edit click: shows a modal settings dialog filled from the account, then either removes
		/// the account or saves the edited sharing options.
		/// </summary>
		void OnAccountEditClicked(object sender, int accountId)
		{
			var selectedAccount = accountProvider.SourceAccounts.FirstOrDefault(sad => sad.Id == accountId);

			if (selectedAccount == null)
			{
				// An unknown id is ignored without a trace.
				return;
			}

			// The using block disposes the dialog on every path, including the early returns.
			using (var form = new AccountSettingsForm(selectedAccount))
			{
				form.SharedGlobally = selectedAccount.SharedGlobally;
				form.VisibleLocally = selectedAccount.VisibleLocally;
				form.DisplayImages = selectedAccount.ImagesShared;
				form.IsForeignAccount = selectedAccount.IsForeign();

				// Any result other than OK discards the dialog's values.
				if (form.ShowDialog(FindForm()) != DialogResult.OK)
				{
					return;
				}

				if (form.ForgetAccount)
				{
					// this device's Outlook folder would be made again by the Outlook sync: the sync stops with it
					if (ExportUtilities.ProOutlookContactsGroupProvider.IsProOutlookContactsSourceAccount(selectedAccount) && !selectedAccount.IsForeign())
					{
						// Outlook syncing is turned off before removal, and only for an Outlook
						// contacts account that is not foreign.
						accountProvider.ShouldSyncFromOutlook = false;
					}

					accountProvider.RemoveAccounts(new[] { selectedAccount });
					return;
				}

				var p = new SourceAccountParameters(selectedAccount);
				p.SharedGlobally = form.SharedGlobally;
				p.VisibleLocally = form.VisibleLocally;
				p.ImagesShared = form.DisplayImages;
				// Marks that the user has now decided on sharing for this account.
				p.SharingDecisionMade = true;

				accountProvider.UpdateSourceAccountOptions(new Dictionary<int, SourceAccountParameters> { { accountId, p } });
			}
		}

		void UpdateOwnHeight(object sender, EventArgs e)
		{
			// Keeps the whole control ending where lowerPanel begins.
			Height = lowerPanel.Top;
		}

		void UpdateSourcesPanelHeight(object sender, EventArgs e)
		{
			sourcesPanel.Height = listPanel.Top;
		}

		void OnSourceChanged(object sender, EventArgs e)
		{
			// The provider may raise AccountsChaged off the UI thread, so RefreshAll is sent to it
			// when needed.
			this.InvokeIfRequired(() => RefreshAll());
		}

		private void ReloadAccounts()
		{
			// Updates visibility on the UI thread before the list loads on a pool thread.
			this.InvokeIfRequired(new Func<bool>(UpdateSecondaryListVisibility));

			ThreadPool.QueueUserWorkItem(OnPrimaryAccountsLoaded,
			                             EmbeddedStringTable.ReadString(1349008));
		}

		/// <summary>
		/// Accounts that pass IsSelectableAccount.
		/// </summary>
		private List<ReadonlySourceAccountData> GetUnmanagedAccounts()
		{
			return accountProvider.SourceAccounts.
			    Where(IsSelectableAccount).ToList();
		}

		private void ReloadSourceAccounts()
		{
			this.InvokeIfRequired(new Func<bool>(UpdatePrimaryListVisibility));

			ThreadPool.QueueUserWorkItem(OnSecondaryAccountsLoaded,
			                             EmbeddedStringTable.ReadString(1349075));
		}

		private List<ReadonlySourceAccountData> GetReadonlyAccounts()
		{
			return accountProvider.SourceAccounts.
			    Where(IsAccountVisible).ToList();
		}

		private bool IsSelectableAccount(ReadonlySourceAccountData sourceAccountData)
		{
			// Accounts whose group differs from the stored group value get a fixed stored answer,
			// and so do Outlook contacts accounts below; only the rest depend on management.
			if ((int)sourceAccountData.Group != EmbeddedBinaryReader.ReadInt32(379056))
			{
				return EmbeddedBinaryReader.ReadInt32(379060) != 0;
			}

			if (ExportUtilities.ProOutlookContactsGroupProvider.IsProOutlookContactsSourceAccount(sourceAccountData))
			{
				return EmbeddedBinaryReader.ReadInt32(379064) != 0;
			}

			return IsAccountManaged(sourceAccountData);
		}

		private bool IsAccountManaged(ReadonlySourceAccountData sourceAccountData)
		{
			// An account that is not locally available defers to the provider's check; a locally
			// available one gets a fixed stored answer.
			if (!accountProvider.IsLocallyAvailableAccount(sourceAccountData))
			{
				return accountProvider.IsLocallyManagedAccount(sourceAccountData);
			}

			return EmbeddedBinaryReader.ReadInt32(379068) != 0;
		}

		/// <summary>
		/// Follows the same steps as IsSelectableAccount, with one more check that uses the static
		/// ContactUtils test instead of the provider.
		/// </summary>
		private bool IsAccountVisible(ReadonlySourceAccountData sourceAccountData)
		{
			if ((int)sourceAccountData.Group != EmbeddedBinaryReader.ReadInt32(379072))
			{
				return EmbeddedBinaryReader.ReadInt32(379076) != 0;
			}

			if (ExportUtilities.ProOutlookContactsGroupProvider.IsProOutlookContactsSourceAccount(sourceAccountData))
			{
				return EmbeddedBinaryReader.ReadInt32(379080) != 0;
			}

			if (!ContactUtils.IsLocallyManagedAccount(sourceAccountData))
			{
				return EmbeddedBinaryReader.ReadInt32(379084) != 0;
			}

			// Turns the managed result into 0 or 1 and compares it with the stored integer; a
			// managed account (1) is visible only when that integer is 1.
			return (IsAccountManaged(sourceAccountData) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(379088);
		}

		private void ReloadAccountsOnStart()
		{
			// Header visibility is set on the UI thread before the background refresh is queued.
			this.InvokeIfRequired(RefreshHeaderVisibility);

			ThreadPool.QueueUserWorkItem(OnAccountListsRefreshed,
			                             EmbeddedStringTable.ReadString(1349144));
		}

		/// <summary>
		/// Narrows selectable accounts to those ContactUtils reports as locally managed, then to
		/// enabled ones, making a new list after each filter.
		/// </summary>
		private List<ReadonlySourceAccountData> GetFilteredAccounts()
		{
			return GetUnmanagedAccounts().
			    Where(ContactUtils.IsLocallyManagedAccount).ToList().
			    Where(IsEnabledAccount).ToList();
		}

		void OnSettingsLoad(object sender, EventArgs e)
		{
			// Invoke runs ApplyPanelVisibility before this handler continues, so panel layout is
			// set before the background load begins.
			Invoke(new Action(ApplyPanelVisibility));

			ThreadPool.QueueUserWorkItem(OnSourceAccountsChanged,
			                             EmbeddedStringTable.ReadString(1349227));
		}

		private void UpdateVisibility(bool isVisible)
		{
			// The owner and flag travel with the VisibilityUpdate object, whose Run method
			// executes on a pool thread.
			var update = new VisibilityUpdate();
			update.owner = this;
			update.isVisible = isVisible;

			// The list, label and separator visibility and the enabled state come from the
			// embedded binary reader, not from isVisible.
			emptyStateLabel.Visible = EmbeddedBinaryReader.ReadInt32(379096) != 0;
			secondAccountList.Visible = EmbeddedBinaryReader.ReadInt32(379100) != 0;
			accountList.Visible = EmbeddedBinaryReader.ReadInt32(379104) != 0;
			SetControlsEnabled(EmbeddedBinaryReader.ReadInt32(379108) != 0);
			contactsSeparator.Visible = EmbeddedBinaryReader.ReadInt32(379112) != 0;

			ThreadPool.QueueUserWorkItem(update.Run,
			                             EmbeddedStringTable.ReadString(1349270));
		}

		/// <summary>
		/// Enables or disables both lists and the edit and delete buttons together, so they never
		/// get out of step.
		/// </summary>
		private void SetControlsEnabled(bool enabled)
		{
			deleteButton.Enabled = enabled;
			editButton.Enabled = enabled;
			secondAccountList.Enabled = enabled;
			accountList.Enabled = enabled;
		}
	}
}
