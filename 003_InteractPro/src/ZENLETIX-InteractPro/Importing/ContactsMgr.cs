/*
 * Looks up caller-supplied UIDs and phone numbers in three collections of contact control proxies,
 * searched in a fixed order, and hands display details for each hit to a callback. It also passes
 * CSV and vCard import and export calls through to the server source, committing data-source
 * changes only after an import that added contacts. It builds Outlook account views and status
 * text from the Outlook source and the current settings. ReloadAllServerContacts sets isReloading
 * for the length of a locked refresh and logs the user list before and after.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Win32;
using System.Linq;
using System.Threading;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Settings;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
	public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
	{
		#region Matching Info

		public void FindMatchingInfoInContacts(IEnumerable<string> uids, IEnumerable<string> numbers, string areaCode, Action<IReadOnlyDictionary<string, MatchedContactInfo>, IReadOnlyDictionary<string, MatchedContactInfo>> callback)
		{
			// Both lookups run inside the action given to WhenNotReloading, so the callback
			// receives the UID map first and the number map second.
			WhenNotReloading (() =>
				{
					callback (
						MatchUids (uids),
						MatchNumbers (numbers, areaCode));
				});
		}

		IReadOnlyDictionary<string, MatchedContactInfo> MatchUids(IEnumerable<string> uids)
		{
			var results = new Dictionary<string, MatchedContactInfo> ();
			// Only UIDs that pass IsOutputShowable are looked up. A UID with no match is left out
			// of the map rather than stored as null, and a repeated UID keeps its first result.
			foreach (
				var uid in uids.Where(ContactInfoSourceExtensions.IsOutputShowable)) {
				var matchedInfo = MatchUid (uid);
				if (matchedInfo != null && !results.ContainsKey (uid))
					results.Add (uid, matchedInfo);
			}
			return results;
		}

		IReadOnlyDictionary<string, MatchedContactInfo> MatchNumbers(IEnumerable<string> numbers, string areaCode)
		{
			var results = new Dictionary<string, MatchedContactInfo> ();
			// Applies the same filtering and first-result-wins rule as MatchUids, keyed by the
			// number string exactly as it was passed in.
			foreach (
				var number in numbers.Where(ContactInfoSourceExtensions.IsOutputShowable)) {
				var matchedInfo = MatchNumber (number, areaCode);
				if (matchedInfo != null) {
					if (!results.ContainsKey (number))
						results.Add (number, matchedInfo);
				}
			}
			return results;
		}

		MatchedContactInfo MatchNumber(string number, string areaCode)
		{
			const int maxTries = 5;
			// The counter only advances after an InvalidOperationException, because a completed
			// lookup returns straight away. Five failed tries at 250 ms each block the calling
			// thread for about 1.25 s before null is returned.
			for (var attempts = 0; attempts < maxTries; )
			{
				try
				{
					// The collections are searched in order: fensatix, then database, then user.
					// The first collection with any match wins, and within a collection the first
					// matching proxy wins.
					var control =
						FindNumberProxy (number, areaCode, this.fensatixProxies) ??
						FindNumberProxy (number, areaCode, this.databaseProxies) ??
						FindNumberProxy (number, areaCode, this.userProxies);
					return control == null
						? null
						: ToMatchInfo (control);
				}
				catch (InvalidOperationException)
				{
					Trace.Instance.LogMessage (Strings.ErrorMsgContactException);
				}
				attempts += 1;
				Thread.Sleep (250);
			}
			return null;
		}

		static MatchedContactInfo ToMatchInfo(ContactControlProxy control)
		{
			// The display name falls back to SortKey when there is no Contact or when its FullName
			// is null.
			return new MatchedContactInfo(
				control.Contact?.FullName ?? control.SortKey,
				control.SmallImage,
				control.LargeImage,
				control.IsReadOnlyContact,
				control.IsSpeedDial,
				control.SupportsVmXferCmd,
				control.Parkable);
		}

		static ContactControlProxy FindNumberProxy(
			string number,
			string areaCode,
			ContactControlCollection controlContainer)
		{
			return controlContainer.Contacts
				.FirstOrDefault(
					contact =>
						contact.NumberMatchString.MatchesNumber (number, areaCode));
		}

		MatchedContactInfo MatchUid(string uid)
		{
			const int maxTries = 5;
			// Uses the same retry policy as MatchNumber: five tries, a 250 ms pause after each
			// InvalidOperationException, and the same collection order.
			for (var attempts = 0; attempts < maxTries; )
			{
				try
				{
					var control = FindUidProxy (uid, this.fensatixProxies) ??
					              FindUidProxy (uid, this.databaseProxies) ??
					              FindUidProxy (uid, this.userProxies);
					return control == null
						? null : ToMatchInfo (control);
				} catch (InvalidOperationException)
				{
					Trace.Instance.LogMessage (Strings.ErrorMsgContactException);
				}
				attempts += 1;
				Thread.Sleep (250);
			}
			return null;
		}

		static ContactControlProxy FindUidProxy(string uid, ContactControlCollection controlContainer)
		{
			return controlContainer.Contacts
		        .FirstOrDefault(contact => contact.MatchesUniqueID(uid));
		}

		static string GetContactIdentity(ContactControlProxy control)
		{
			// The identity is taken from the contact's Uid first. If that is missing it falls back
			// to the proxy's match number, and it returns null when neither exists.
			var contact = control.Contact;
			var identity = contact == null ? null : contact.Uid;
			if (identity == null)
			{
				var phoneNumber = control.NumberMatchString;
				if (phoneNumber == null)
					return null;
				identity = phoneNumber.Number;
			}
			return identity;
		}
		#endregion Matching Info

		#region CSV import/export
		#region ContactImporterExporter
		public ContactImporterExporter GetContactImporterExporter()
		{
			return this;
		}

		public int ImportContactsFromCsvFile(string fileName, IReadOnlyDictionary<string, ContactFileFieldType> mapping,
			bool hasHeader)
		{
			Trace.Instance.LogMethod("ImportContactsFromCsvFile");
			// Changes are committed only when the server reports a positive count, so a result of
			// zero leaves the data source untouched.
			var importedContactsCount = this.serverSource.ImportContactsFromCsvFile(fileName, mapping, hasHeader);
			if (importedContactsCount > 0)
				this.CommitDatasourceChanges();

			return importedContactsCount;
		}

		public int ImportContactsFromVcardFile(string fileName)
		{
			Trace.Instance.LogMethod("ImportContactsFromVcardFile");
			var importedContactsCount = this.serverSource.ImportContactsFromVcardFile(fileName);
			if (importedContactsCount > 0)
				this.CommitDatasourceChanges();

			return importedContactsCount;
		}

		public int ExportContactsToCsvFile(string fileName)
		{
			Trace.Instance.LogMethod("ExportContactsToCsvFile");
			// Export returns the server source's count unchanged and does no commit.
			return this.serverSource.ExportContactsToCsvFile(fileName);
		}

		public int ExportContactsToVcardFile(string fileName)
		{
			Trace.Instance.LogMethod("ExportContactsToVcardFile");
			return this.serverSource.ExportContactsToVcardFile(fileName);
		}
		#endregion ContactImporterExporter

		#region Outlook Accounts
		public ContactSourceAccountProvider GetContactSourceAccountProvider()
		{
			return this.SourceAccounts2;
		}

		ReadonlySourceAccountData BuildSourceAccount(ReadonlySourceAccountData outlookAccount)
		{
			// Accounts are paired by SourceName. If OutlookSource is null or has no account with
			// that name, the passed account is returned as it is.
			var outlookSourceAccount = this.OutlookSource
				?.SourceAccounts
				.FirstOrDefault(account => account.SourceName == outlookAccount.SourceName);
			if (outlookSourceAccount == null)
				return outlookAccount;

			// The copy starts from the Outlook source's account, then takes the device and sharing
			// settings from the passed account, so those user choices override the source's
			// values.
			var monochromeAccount = new SimpleSourceAccountData(outlookSourceAccount);
			monochromeAccount.DeviceName = outlookAccount.DeviceName;
			monochromeAccount.DeviceNameDescription = outlookAccount.DeviceNameDescription;
			monochromeAccount.SharingDecisionMade = outlookAccount.SharingDecisionMade;
			monochromeAccount.SharedGlobally = outlookAccount.SharedGlobally;
			monochromeAccount.VisibleLocally = outlookAccount.VisibleLocally;
			monochromeAccount.ImagesShared = outlookAccount.ImagesShared;

			return monochromeAccount;
		}

		bool HasOutlookAccounts(ReadonlySourceAccountData outlookAccount)
		{
			// While an Outlook sync is pending, accounts count as present, so the unusable-account
			// warning is not shown in the middle of a sync.
			if (this.OutlookSyncPending)
				return true;

			return this.OutlookSource?.SourceAccounts.Any(
				account => account.SourceName == outlookAccount.SourceName) == true;
		}

		string GetAccountStatus(ReadonlySourceAccountData outlookAccount)
		{
			// The checks run in order and the first failure decides the message. A null
			// AllowContactsAccess means no preference and is skipped, and an empty string means
			// the account is usable.
			if (!OutlookEnabled)
				return Strings.ConfigOutlookDisabled;
			if (this.AllowContactsAccess != null)
			{
				if (!this.AllowContactsAccess.Value)
				{
					Trace.Instance.LogMessage (
						"Configured to not show Outlook contacts by request.");
					return Strings.ConfigOutlookValueNotRequested;
				}
			}
			if(this.outlookDatasource.Inactive)
				return Strings.NonkeyedMessageOperationInactive;

			if (!this.HasOutlookAccounts(outlookAccount))
				return Strings.WarningOutlookAccountUnusable;

			return string.Empty;
		}
		#endregion
		#endregion CSV import/export

		#region Importance Contacts
		public void SetShowLines(bool show)
		{
			// The flag is applied to every proxy in all three collections so that each contact
			// button stays in the same state.
			foreach (var contactButton in this.userProxies.Contacts)
				contactButton.ShowLines = show;

			foreach (var contactButton in this.databaseProxies.Contacts)
				contactButton.ShowLines = show;

			foreach (var contactButton in this.fensatixProxies.Contacts)
				contactButton.ShowLines = show;
		}
		#endregion

		#region Outlook stuff
		public void ReloadAllServerContacts()
		{
			// The flag is raised before the refresh and cleared in the finally block, so it is
			// reset even if RefreshContactsLocked throws.
			this.isReloading = true;
			try
			{
				Trace.Instance.LogMessage(
					"Before reloading server contacts: {0}",
					string.Join(", ", this.Select(user => user.ToDebugDisplay())));

				this.RefreshContactsLocked("Ld", true);

				Trace.Instance.LogMessage(
					"After reloading server contacts: {0}",
					string.Join(", ", this.Select(user => user.ToDebugDisplay())));
			}
			finally
			{
				this.isReloading = false;
			}
		}
		#endregion
	}
}
