/*
 * Nested helpers of ServerContactDatasourceImpl that the datasource uses to call the contacts RPC
 * service and to filter its account and contact data. A request factory hands out one request
 * object per RPC kind, and PredicateCache wraps delegate calls in methods that LINQ can take as
 * predicates or selectors. Most of the other small classes capture a piece of state, usually the
 * owning datasource plus a uid, account, user or result, so that one instance method can act as a
 * predicate or callback. Several read the datasource's sourceAccounts, RpcContext and
 * contactsChanged fields through that reference, so they see its state at call time rather than
 * when they were built.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.Server.RPC.Contacts;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
	public partial class ServerContactDatasourceImpl : ServerContactDatasource, ContactDatasource, ReadonlyContactDatasourceSupportsAccountDeletion, ReadonlyContactDatasource
	{
		private partial class ContactSyncResult {
			/// <summary>
			/// A settable count kept on the sync result, backed by the contactsNotModified field
			/// that the rest of the partial class declares.
			/// </summary>
			public int ContactsNotModified {
				get { return contactsNotModified; }
				set { contactsNotModified = value; }
			}
		}

		/// <summary>
		/// Each Create method returns a fresh request from a static Call on its own holder type, so
		/// this factory only maps each RPC kind to its source and keeps no state of its own.
		/// </summary>
		private class DefaultRequestFactory : ContactsRpcRequestFactory {
			public ContactsRpcRequestWithChangesetId<EnumUpdatedContactsRequest.JSONResult> CreateEnumUpdatedContacts() {
				return Marker090.Call();
			}
			public ContactsRpcRequestWithContactIds<GetContactsRequest.JSONResult> CreateGetContacts() {
				return SingletonHolder1212.Call();
			}
			public ContactsRpcRequestWithContactIds<GetContactImagesRequest.JSONResult> CreateGetContactImages() {
				return SingletonHolder1275.Call();
			}
			public ContactsRpcRequestWithSourceAccounts<SetSourceAccountsRequest.JSONResult> CreateSetSourceAccounts() {
				return DockPanel.Call();
			}
			public ContactsRpcRequestWithContactIds<DeleteContactsRequest.JSONResult> CreateDeleteContacts() {
				return SingletonHolder0264.Call();
			}
			public ContactsRpcRequestWithContacts<JSONSetContactsResult> CreateSetContacts() {
				return InstanceHolder282.Call();
			}
			public ContactsRpcRequestWithContacts<JSONSetContactsResult> CreateSetSystemContacts() {
				return GlacierMarker.Call();
			}
			public ContactsRpcRequestWithSourceAccounts<DeleteSourceAccountsRequest.JSONResult> CreateDeleteSourceAccounts() {
				return SingletonHolder1393.Call();
			}
		}

		/// <summary>
		/// Holds the selector and predicate logic used on source accounts, contacts and RPC results
		/// as instance methods, so one shared Instance can supply method groups to LINQ calls.
		/// </summary>
		[Serializable]
		internal sealed class PredicateCache {
			public static readonly PredicateCache Instance = InstanceHolder1208.Call();
			/// <summary>
			/// These public static delegate fields are not read by any method in this class; the
			/// methods below call other delegates instead.
			/// </summary>
			public static Func<ServerSourceAccountData, IEnumerable<ContactData>> SourceAccountContacts;
			public static Func<ServerSourceAccountData, bool> SourceAccountHasContacts;
			public static Func<ServerSourceAccountData, bool> SourceAccountIsSystem;
			public static Func<JSONSourceAccount, bool> JsonSourceAccountMatcher;
			public static Func<EnumUpdatedContactsRequest.JSONSourceAccountContacts, bool> JsonSourceAccountContactsMatcher;
			public static Func<EnumUpdatedContactsRequest.JSONSourceAccountContacts, IEnumerable<string>> JsonSourceAccountContactIds;
			public static Func<ServerContactData, bool> ServerContactIsValid;
			public static Func<ContactData, string> ContactDataPhoneNumber;
			public static Func<ServerSourceAccountData, bool> SourceAccountIsDeleted;
			public static Func<ServerSourceAccountData, bool> SourceAccountIsSyncing;
			public static Func<ServerSourceAccountData, bool> SourceAccountIsReadOnly;
			public static Func<DeleteSourceAccountsRequest.JSONResultSourceAccount, bool> DeletedSourceAccountMatcher;
			public static Func<ServerContactData, bool> ServerContactIsDeleted;
			public static Action<ServerContactData> ServerContactAction;
			public static Func<ContactData, bool> ContactDataHasPhone;
			public static Func<ContactData, string> ContactDataUid;
			public static Func<DeleteContactsRequest.JSONResultContactUid, bool> DeletedContactUidMatcher;
			public static Func<DeleteContactsRequest.JSONResultContactUid, string> DeletedContactUidValue;
			public static Func<ServerContactData, bool> ServerContactHasUid;

			internal IEnumerable<ContactData> GetSourceAccountContacts(ServerSourceAccountData sourceAccount) {
				return ContactsGetter.Invoke(sourceAccount);
			}

			internal bool IsSourceAccountValid(ServerSourceAccountData sourceAccount) {
				return InstanceHolder055.Invoke(sourceAccount);
			}

			internal bool IsSourceAccountEnabled(ServerSourceAccountData sourceAccount) {
				return SingletonHolder117.Invoke(sourceAccount);
			}

			/// <summary>
			/// The account key read from the JSON account is passed through
			/// AccessRestrictionFilter.Call, and that call's boolean result is returned.
			/// </summary>
			internal bool MatchesJsonSourceAccount(JSONSourceAccount sourceAccount) {
				return AccessRestrictionFilter.Call(SingletonHolder0294.Invoke(sourceAccount));
			}

			internal bool MatchesJsonSourceAccountContacts(EnumUpdatedContactsRequest.JSONSourceAccountContacts sourceAccountContacts) {
				return AccessRestrictionFilter.Call(Sentinel008.Invoke(sourceAccountContacts));
			}

			internal IEnumerable<string> GetJsonSourceAccountContactIds(EnumUpdatedContactsRequest.JSONSourceAccountContacts sourceAccountContacts) {
				return StaticHolder0692.Invoke(sourceAccountContacts);
			}

			/// <summary>
			/// The only check here that needs no delegate: any non-null contact counts as present.
			/// </summary>
			internal bool IsServerContactPresent(ServerContactData contact) {
				return contact != null;
			}

			internal string GetContactPhoneNumber(ContactData contact) {
				return SingletonHolder076.Invoke(InstanceHolder1089.Invoke(contact));
			}

			internal bool IsSourceAccountReady(ServerSourceAccountData sourceAccount) {
				return InstanceHolder016.Invoke(sourceAccount);
			}

			internal bool IsSourceAccountSyncComplete(ServerSourceAccountData sourceAccount) {
				// When the first check fails, the result depends on whether the account's type
				// value equals a stored integer; when it passes, the result is a stored flag.
				if (!SingletonHolder0456.Invoke(sourceAccount))
					return SingletonHolder110.Invoke(sourceAccount) == EmbeddedBinaryReader.ReadInt32(427656);

				return EmbeddedBinaryReader.ReadInt32(427660) != 0;
			}

			internal bool IsSourceAccountActiveState(ServerSourceAccountData sourceAccount) {
				return SingletonHolder117.Invoke(sourceAccount);
			}

			internal bool IsDeletedSourceAccount(DeleteSourceAccountsRequest.JSONResultSourceAccount sourceAccount) {
				// A deleted-account entry matches when its status string equals an entry from
				// EmbeddedStringTable; IsDeletedContactUid compares against the same entry.
				return ProgressTracker.Invoke(sourceAccount) == EmbeddedStringTable.ReadString(1410135);
			}

			internal bool IsServerContactLinked(ServerContactData contact) {
				return InstanceHolder1403.Invoke(SingletonHolder0034.Invoke(contact));
			}

			internal void DeleteServerContact(ServerContactData contact) {
				Mantle.Invoke(contact);
			}

			internal bool IsContactDataNameEmpty(ContactData contact) {
				// IsNullOrEmpty is turned into 1 or 0 and compared with a value from
				// EmbeddedBinaryReader, so whether an empty or a filled field returns true depends
				// on that stored value.
				return (string.IsNullOrEmpty(Acorn.Invoke(contact)) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(427664);
			}

			/// <summary>
			/// Reads the same Acorn field that IsContactDataNameEmpty tests and that
			/// ContactMatchContext compares as a uid.
			/// </summary>
			internal string GetContactDataEmail(ContactData contact) {
				return Acorn.Invoke(contact);
			}

			internal bool IsDeletedContactUid(DeleteContactsRequest.JSONResultContactUid contactUid) {
				return InstanceHolder0617.Invoke(contactUid) == EmbeddedStringTable.ReadString(1410135);
			}

			internal string GetDeletedContactUid(DeleteContactsRequest.JSONResultContactUid contactUid) {
				return ContactUidGetter.Invoke(contactUid);
			}

			internal bool IsServerContactAccepted(ServerContactData contact) {
				return ContactStateCheck.Invoke(contact);
			}
		}

		/// <summary>
		/// Captures the datasource and a Configuration so the merge can run later as a
		/// parameterless callback.
		/// </summary>
		private sealed class ConfigurationClosure {
			public ServerContactDatasourceImpl Datasource;
			public Configuration Configuration;

			internal void ApplyConfiguration() {
				Datasource.MergeConfigurationIntoContacts(Configuration);
			}
		}

		private sealed class SystemExtMatchContext {
			public SystemExt SystemExt;

			/// <summary>
			/// Only the first phone number of the contact is compared; any later numbers are
			/// ignored.
			/// </summary>
			internal bool IsFirstPhoneMatchingSystemExt(ContactData contact) {
				ReadonlyContactPhoneNumberData phoneNumber = PhoneNumbersGetter.Invoke(contact).FirstOrDefault();
				// FirstOrDefault gives null when the contact has no phone numbers, and the result
				// then comes from a stored flag rather than from a comparison.
				if (phoneNumber == null)
					return EmbeddedBinaryReader.ReadInt32(427668) != 0;

				// Equals is called on the phone value, so a null value from SingletonHolder0864
				// would throw here instead of returning false.
				return SingletonHolder0864.Invoke(phoneNumber).Equals(InstanceHolder1183.Invoke(SystemExt));
			}
		}

		private sealed class UserMatchContext {
			public User User;

			/// <summary>
			/// Works the same way as the SystemExt match, but compares the first phone value
			/// against a value taken from User.
			/// </summary>
			internal bool IsFirstPhoneMatchingUser(ContactData contact) {
				ReadonlyContactPhoneNumberData phoneNumber = PhoneNumbersGetter.Invoke(contact).FirstOrDefault();
				if (phoneNumber == null)
					return EmbeddedBinaryReader.ReadInt32(427672) != 0;

				return SingletonHolder0864.Invoke(phoneNumber).Equals(InstanceHolder1183.Invoke(User));
			}
		}

		private sealed class ContactKeyCheck {
			public ServerContactDatasourceImpl Datasource;
			public string Key;

			/// <summary>
			/// Binds a key so that EnumerateUpdatedContacts(Key) can be run as a parameterless bool
			/// callback.
			/// </summary>
			internal bool IsKnownContact() {
				return Datasource.EnumerateUpdatedContacts(Key);
			}
		}

		private sealed class ContactRefreshAction {
			public ServerContactDatasourceImpl Datasource;
			public string ContactUid;

			/// <summary>
			/// Refreshes one contact in three steps: fetch it by uid, collect its images, then act
			/// on the stored server contact. It returns whether the change event was raised.
			/// </summary>
			internal bool RefreshContact() {
				// The one uid is wrapped in a single-element list so the batch builder can be
				// reused for a single contact.
				ContactSyncResult dataResult = Datasource.BuildContactsBatchFromIds(new List<string>(){ContactUid});

				ContactSyncResult result = dataResult;
				// If the batch result fails this check, the method stops before any image
				// collection or event and returns a stored flag.
				if (!SingletonHolder1173.Invoke(result))
					return EmbeddedBinaryReader.ReadInt32(427676) != 0;

				result = Datasource.CollectContactImages(result);

				// A uid with no stored server contact skips the follow-up call but still goes on
				// to the change check.
				var contact = Datasource.FindServerContact(ContactUid);
				if (contact != null)
					StaticHolder122.Call(contact);

				// A result that passes the check counts as changed when the count from
				// SingletonHolder0844 equals a stored value; otherwise a stored flag decides.
				var changed = SingletonHolder1173.Invoke(result)
					? SingletonHolder0844.Invoke(result) == EmbeddedBinaryReader.ReadInt32(427680)
					: EmbeddedBinaryReader.ReadInt32(427684) != 0;

				if (changed)
				{
					// The handler is copied to a local first, so a subscriber that leaves between
					// the null check and the call cannot cause a NullReferenceException.
					var handler = Datasource.contactsChanged;
					if (handler != null)
						handler(Datasource, InstanceHolder0936.Call(Datasource));
				}

				return changed;
			}
		}

		private sealed class RequestErrorContext<TResult> {
			public InvokeResult Result;
			public ContactsRpcRequest<TResult> Request;
			public ServerContactDatasourceImpl Datasource;

			/// <summary>
			/// Runs the request with an RPC context derived from the datasource and keeps the
			/// outcome in Result, so callers can read it after the error-handling wrapper returns.
			/// </summary>
			internal void Invoke2(AuthenticationErrorHandler errorHandler) {
				Result = Request.Invoke(SingletonHolder0535.Invoke(Datasource.RpcContext), errorHandler);
			}
		}

		private sealed class AccountSyncContext {
			public ServerContactDatasourceImpl Datasource;
			public JSONSourceAccount[] SourceAccounts3;
			public Func<JSONSourceAccount, bool> JsonAccountMatcher;
			public Func<ServerSourceAccountData, bool> ServerAccountMatcher;

			/// <summary>
			/// For one JSON account, true only when it passes IsSameAccount against every server
			/// account. All returns true on an empty list and stops at the first false.
			/// </summary>
			internal bool AllJsonSourceAccountsMatch(JSONSourceAccount account) {
				var predicate = new SourceAccountPredicate();
				predicate.Account = account;
				return Datasource.sourceAccounts.All(predicate.IsSameAccount);
			}

			/// <summary>
			/// Mirrors the check above in the other direction: one server account is tested against
			/// every JSON account held in SourceAccounts3.
			/// </summary>
			internal bool AllServerSourceAccountsMatch(ServerSourceAccountData account) {
				var predicate = new ServerSourceAccountPredicate();
				predicate.Account = account;
				return SourceAccounts3.All(predicate.IsSameJsonAccount);
			}
		}

		private sealed class SourceAccountPredicate {
			public JSONSourceAccount Account;

			internal bool IsSameAccount(ServerSourceAccountData other) {
				// The type comparison is turned into 1 or 0 and compared with a stored integer, so
				// that stored value decides whether equal or unequal types count as a match.
				return (SingletonHolder110.Invoke(other) == SingletonHolder0294.Invoke(Account) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(427688);
			}
		}

		private sealed class ServerSourceAccountPredicate {
			public ServerSourceAccountData Account;

			internal bool IsSameJsonAccount(JSONSourceAccount other) {
				return (SingletonHolder0294.Invoke(other) == SingletonHolder110.Invoke(Account) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(427692);
			}
		}

		private sealed class AccountIndexContext {
			public int AccountType;

			/// <summary>
			/// Matches a server account whose type value equals the captured AccountType exactly.
			/// </summary>
			internal bool HasAccountType(ServerSourceAccountData sourceAccount) {
				return SingletonHolder110.Invoke(sourceAccount) == AccountType;
			}
		}

		private sealed class UpdatedContactFilter {
			public ServerContactDatasourceImpl Datasource;
			public EnumUpdatedContactsRequest.JSONResult Result;

			internal bool IsUpdatedContact(string contactUid) {
				// The uid is checked against a value taken from the captured EnumUpdatedContacts
				// result.
				return Datasource.IsValueChanged(contactUid, InstanceHolder114.Invoke(Result));
			}
		}

		private sealed class ContactMatchContext {
			public string Uid;

			/// <summary>
			/// Matches on plain string equality with the captured Uid, so case and whitespace must
			/// agree.
			/// </summary>
			internal bool HasContactUid(ContactData contact) {
				return Acorn.Invoke(contact) == Uid;
			}
		}

		private sealed class AccountLookupContext {
			public string Uid;

			/// <summary>
			/// Looks up the captured uid within one source account; ContactFinder's result, which
			/// may be null, is returned unchanged.
			/// </summary>
			internal ServerContactData FindServerContactBySourceAccount(ServerSourceAccountData sourceAccount) {
				return ContactFinder.Invoke(sourceAccount, Uid);
			}
		}

		private sealed partial class ContactPhoneNumbersFilter {
			public ServerContactData Contact;
			public GetContactsRequest.JSONContact JsonContact;
			public Func<GetContactsRequest.JSONPhoneNumber, bool> JsonPhoneNumberMatcher;
			public Func<ReadonlyContactPhoneNumberData, bool> ReadonlyPhoneNumberMatcher;

			internal bool HasMatchingPhoneNumber(GetContactsRequest.JSONPhoneNumber phoneNumber) {
				var matcher = new PhoneNumberValueMatcher();
				matcher.phoneNumber = phoneNumber;
				// A JSON phone number passes only if it matches every phone number on the stored
				// contact. A contact with no phone numbers lets every JSON number pass, because
				// All is true on an empty sequence.
				return InstanceHolder0963.Invoke(Contact).All(matcher.MatchesPhoneNumberValue);
			}
		}
	}
}
