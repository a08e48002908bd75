using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI
{
	public partial class ProContactSettings : ConfigurationPanel
	{
		/// <summary>Whether a search made of digits searches the contacts' numbers.</summary>
		public bool NumericSearch { get; set; }

		/// <summary>Whether the directory (server) contacts are sorted like the personal ones.</summary>
		public bool SortDirectoryContacts { get; set; }

		/// <summary>Whether contact tiles show the Skype/Lync presence indicator.</summary>
		public bool StyleIncludeSkypeIndicator { get; set; }

		/// <summary>Whether contact tiles show the "here" (at desk) indicator.</summary>
		public bool StyleIncludeHereIndicator { get; set; }

		/// <summary>Whether contacts outside their schedule hours are shown darker (needs the server feature).</summary>
		public bool StyleDarkOutsideScheduleHours { get; set; }

		/// <summary>
		/// Shows the values of a newly assigned configuration element.
		/// </summary>
		private void ConfigElementChanged(object sender, ContactsConfigElement element)
		{
			if (element != null)
			{
				SetControlsFromConfigurationElement();
			}
		}

		/// <summary>
		/// An account was selected in one of the lists: the account buttons act on the selection.
		/// </summary>
		private void GmailAccountSelectionChanged(object sender, int accountId)
		{
			SetControlsEnabled(accountId >= 0);
		}

		/// <summary>
		/// Reloads the contacts of every source account.
		/// </summary>
		private void OnRefreshButtonClick(object sender, EventArgs e)
		{
			ContactSourceAccountProvider provider = accountProvider;
			if (provider != null)
			{
				provider.RefreshContacts();
			}
		}

		/// <summary>
		/// Enables the import/export and refresh controls only when their providers are set.
		/// </summary>
		private void UpdateFieldAvailability()
		{
			bool canImportExport = importerExporter != null;
			addAccountButton.Enabled = canImportExport;
			importButton.Enabled = canImportExport;
			exportButton.Enabled = canImportExport;
			refreshButton.Enabled = accountProvider != null;
			limitNumeric.Enabled = configElement != null;
		}

		private bool IsEnabledAccount(ReadonlySourceAccountData account)
		{
			return DelegateCache.Instance.IsEnabledAccount(account);
		}

		private sealed class ImportContext
		{
			public ProContactSettings Owner;
			public int count;

			/// <summary>Shows the result of the import once it is done.</summary>
			public void Run()
			{
				Owner.ScheduleRefresh(count);
			}
		}

		private sealed class RefreshContext
		{
			public int count;

			public void Run()
			{
				ShowImportResult(count, true);
			}
		}

		private sealed class CsvMappingContext
		{
			/// <summary>The column headings of the CSV file, by column index.</summary>
			public List<string> mapping;

			internal string GetColumnName(KeyValuePair<int, ContactFileFieldType> pair)
			{
				return pair.Key >= 0 && pair.Key < mapping.Count ? mapping[pair.Key] : pair.Key.ToString();
			}
		}

		private sealed class VisibilityUpdate
		{
			public ProContactSettings owner;
			public bool isVisible;

			/// <summary>Shows the account list, or the empty state, on the UI thread.</summary>
			public void Run(object state)
			{
				owner.BeginInvoke(new Action(Apply));
			}

			private void Apply()
			{
				owner.emptyStateLabel.Visible = !isVisible;
				owner.accountList.Visible = isVisible;
				owner.contactsSeparator.Visible = isVisible;
			}
		}

		private sealed class SourceAccountsUpdate
		{
			public ProContactSettings Owner;
			public List<ReadonlySourceAccountData> SelectableAccounts;
			public List<ReadonlySourceAccountData> VisibleAccounts;

			public void ApplyAccounts()
			{
				Owner.secondAccountList.UpdateAccounts(SelectableAccounts);
				Owner.secondAccountList.Visible = SelectableAccounts.Count > 0;
				Owner.accountList.UpdateAccounts(VisibleAccounts);
				Owner.UpdateVisibility(VisibleAccounts.Count > 0);
			}
		}

		private sealed partial class ListUpdateState
		{
			public void ApplyAccountList()
			{
				Owner.emptyStateLabel.Visible = Accounts.Count == 0;
				Owner.SetControlsEnabled(Accounts.Count > 0);
			}
		}
	}
}
