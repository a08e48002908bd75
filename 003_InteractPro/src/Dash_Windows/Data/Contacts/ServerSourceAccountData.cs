/*
 * Holds one source account's contacts in memory and tracks what must be sent to the server. Each
 * settings setter ignores an unchanged value and otherwise raises the account-level dirty flag.
 * Adding or removing a contact raises a separate new-or-changed flag, but only while the account
 * is shared globally. Removed contacts that already have a server uid stay queued until
 * CompleteRemoval drops the ones the server confirmed. ClearDirtyFlag resets the account and every
 * contact, and both flags are written under the datasource's lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server.RPC.Contacts;

namespace Fensatix.Interact.Data.Contacts
{
	public class ServerSourceAccountData: SourceAccountData, ReadonlySourceAccountData
	{
		private readonly List<ServerContactData> Data;
		private readonly ServerContactDatasource Datasource;
		/// <summary>
		/// Contacts removed locally that still need deleting on the server; CompleteRemoval
		/// replaces this list rather than editing it.
		/// </summary>
		private List<ContactData> _RemovedContacts;
		private bool _SharingDecisionMade;
		private bool _SharedGlobally;
		private bool _VisibleLocally;
		private bool _ImagesShared;
		private string _DeviceName;
		private string _DeviceNameDescription;
		private readonly string _SourceName;
		private int _ID;
		private readonly ContactGroup _Group;
		private bool _IsLocalSourceAccount;
		/// <summary>
		/// Starts true, so a newly built account counts as having uncommitted changes until
		/// ClearDirtyFlag runs.
		/// </summary>
		private bool _IsDirty = true;
		private bool __HasNewOrChangedContacts;

		public ServerSourceAccountData(ServerContactDatasource datasource, JSONSourceAccount sourceAccount)
		{
			Data = new List<ServerContactData>();
			_RemovedContacts = new List<ContactData>();
			Datasource = datasource;
			Id = sourceAccount.Id;
			_SourceName = sourceAccount.SourceName;
			// The server sends the group as a string, which is mapped to the enum through the
			// converter's lookup.
			_Group = ContactGroupConverter.StringToEnum[sourceAccount.Group];
			// The server reports whether the decision is still pending, so the value is inverted.
			SharingDecisionMade = !sourceAccount.SharingDecisionPending;
			SharedGlobally = sourceAccount.SharedGlobally;
			VisibleLocally = sourceAccount.VisibleLocally;
			ImagesShared = sourceAccount.ImagesShared;
			IsLocallyManagedAccount = sourceAccount.IsLocallyManagedAccount;
			DeviceName = sourceAccount.DeviceName;
			DeviceNameDescription = sourceAccount.DeviceNameDescription;
		}

		public ServerSourceAccountData(ServerContactDatasource datasource, SourceAccountParameters parameters)
		{
			Data = new List<ServerContactData>();
			_RemovedContacts = new List<ContactData>();
			Datasource = datasource;
			Id = parameters.ServerAccountId;
			_SourceName = parameters.SourceName;
			_Group = parameters.Group;
			SharingDecisionMade = parameters.SharingDecisionMade;
			VisibleLocally = parameters.VisibleLocally;
			SharedGlobally = parameters.SharedGlobally;
			// Unlike the JSON constructor, the locally managed flag is derived from the device
			// name rather than received.
			IsLocallyManagedAccount = ContactUtils.IsLocallyManagedDevice(parameters.DeviceName);
			DeviceName = parameters.DeviceName;
			DeviceNameDescription = parameters.DeviceNameDescription;
		}

		// ReSharper disable once InconsistentNaming
		public string SourceName { get { return _SourceName; } }
		public int Id { get { return _ID; } private set { _ID = value; } }

		/// <summary>
		/// Returns a copy, so callers can enumerate while contacts are added or removed.
		/// </summary>
		public IEnumerable<ContactData> Contacts { get { return Data.ToList(); } }
		/// <summary>
		/// Only a globally shared account exposes contacts for sending; otherwise the result is an
		/// empty list.
		/// </summary>
		public IEnumerable<ServerContactData> ServerContacts { get { return _SharedGlobally ? Data.ToList() : new List<ServerContactData>(); } }
		public ContactGroup Group { get { return _Group; } }

		public bool SharingDecisionMade
		{
			get { return _SharingDecisionMade; }
			set
			{
				if (_SharingDecisionMade == value) return;
				_SharingDecisionMade = value;
				IsDirty = true;
			}
		}

		public bool SharedGlobally
		{
			get { return _SharedGlobally; }
			set
			{
				if (_SharedGlobally == value) return;
				_SharedGlobally = value;
				// Turning sharing on first clears each contact's image sharing. In either
				// direction every contact is then marked dirty, so the next commit resends it.
				if (_SharedGlobally) _UnshareAllImages();
				_ShareAllContacts();
				IsDirty = true;
			}
		}

		public bool VisibleLocally
		{
			get { return _VisibleLocally; }
			set
			{
				if (_VisibleLocally == value) return;
				_VisibleLocally = value;
				IsDirty = true;
			}
		}

		public bool ImagesShared
		{
			get { return _ImagesShared; }
			set
			{
				if (_ImagesShared == value) return;
				_ImagesShared = value;
				IsDirty = true;
			}
		}

		public string DeviceName
		{
			get { return _DeviceName; }
			set
			{
				if (_DeviceName == value) return;
				_DeviceName = value;
				IsDirty = true;
			}
		}

		public string DeviceNameDescription
		{
			get { return _DeviceNameDescription; }
			set
			{
				if (_DeviceNameDescription == value) return;
				_DeviceNameDescription = value;
				IsDirty = true;
			}
		}

		public bool IsLocallyManagedAccount
		{
			get { return _IsLocalSourceAccount; }
			set { _IsLocalSourceAccount = value; }
		}

		public bool IsAContactSourceFromThisDevice { get { return true; } }

		public bool ShowInDirectory { get; set; } = true;
		public bool UseForCallerId { get; set; } = true;
		public bool IsSearchable { get; set; } = true;

		public bool Backup_ContactGroup { get; set; }
		public bool Backup_LocalSynch { get; set; }
		public bool Backup_Unsynchables { get; set; }
		public bool Restore_ContactGroup { get; set; }
		public bool Restore_RemoteSynch { get; set; }
		public bool Restore_RemoteDelete { get; set; }

		public bool NeedToSendImages { get; set; }

		public bool IsSourceAccountOptionProvider { get { return true; } }

		/// <summary>
		/// Counts a fresh copy of the contact list, so each call copies every contact.
		/// </summary>
		public int PossiblyWrongContactCount { get { return Contacts.Count(); } }

		public bool UseAsContactSource { get { return SharedGlobally; } }

		IEnumerable<ReadonlyContactData> ReadonlySourceAccountData.Contacts
		{
			get { return Contacts; }
		}

		public bool IsDirty
		{
			get { return _IsDirty; }
			// Writes take the datasource's lock, the same object returned by Lock.
			private set { lock (Lock) _IsDirty = value; }
		}

		private bool _HasNewOrChangedContacts
		{
			get { return __HasNewOrChangedContacts; }
			set { lock (Lock) __HasNewOrChangedContacts = value; }
		}

		public bool HasNewOrChangedContacts
		{
			// True when a contact was added or removed while shared, or when any contact reports
			// itself dirty. When the account is not shared, ServerContacts is empty, so only the
			// flag counts.
			get { return _HasNewOrChangedContacts || ServerContacts.Any(c => c.IsDirty); }
		}

		public IEnumerable<ContactData> RemovedContacts
		{
			// Pending removals are hidden while the account is not shared globally, but they stay
			// queued.
			get { return SharedGlobally ? _RemovedContacts : new List<ContactData>(); }
		}

		public bool HasUncommittedChanges
		{
			get
			{
				// Example: after ClearDirtyFlag both parts are false; setting a different
				// DeviceName raises IsDirty, and this returns true.
				return IsDirty || HasNewOrChangedContacts;
			}
		}

		public object Lock { get { return Datasource.Lock; } }
	

        public ContactData AddContact(ContactParameters parameters)
		{
			return AddServerContact(parameters);
		}

		public ServerContactData AddServerContact(ContactParameters parameters)
		{
			var removedContact = new ServerContactData(this, parameters);
			Data.Add(removedContact);
			// A contact added while not shared leaves the flag alone. Turning sharing on later
			// marks every contact dirty, which picks it up.
			if (_SharedGlobally) _HasNewOrChangedContacts = true;
			return removedContact;
		}

		public void RemoveContact(ReadonlyContactData contactData)
		{
			// Matches the stored contact by server uid; an unknown uid returns early and changes
			// nothing.
			var container = FindContactByUid(contactData.ServerUid);
			if (container == null) return;
			var removed = Data.Remove(container);
			// a contact never sent has nothing on the server to delete
			if (container.ServerUid != null) _RemovedContacts.Add(container);
			if (_SharedGlobally) _HasNewOrChangedContacts = true;
		}

		public void CommitChanges()
		{
			// Commit is delegated to the shared datasource; this account does no sending itself.
			Datasource.CommitChanges();
		}

		public void ClearDirtyFlag()
		{
			IsDirty = false;
			_HasNewOrChangedContacts = false;
			// Each contact's own flag is cleared too. Otherwise HasNewOrChangedContacts would stay
			// true through ServerContacts.
			Data.ForEach(c => c.ClearDirtyFlag());
		}

		public ServerContactData FindContactByUid(string contactUid)
		{
			// Returns null when no contact has that uid, and the first match when several do.
			return Data.FirstOrDefault(c => c.ServerUid == contactUid);
		}

		private void _ShareAllContacts()
		{
			foreach (var c in Data)
			{
				c.MarkDirty();
			}
		}

		private void _UnshareAllImages()
		{
			foreach (var c in Data)
			{
				c.UnshareImage();
			}
		}

		public void UpdateFromSetSourceAccountsResult(SetSourceAccountsRequest.JSONResultSourceAccount serverResponse)
		{
			// Only the id is taken from the server's reply, replacing the one set at construction.
			Id = serverResponse.Id;
		}

		public void CompleteRemoval(IEnumerable<string> removed)
		{
			// Keeps only entries whose uid is absent from the confirmed list. For example, queued
			// uids a and b with removed holding only a leaves b.
			_RemovedContacts = _RemovedContacts.Where(c => !removed.Contains(c.ServerUid)).ToList();
		}
	}
}
