/*
 * Represents a system user as a SystemExt, built empty, from a uid, from a server key/value
 * dictionary or from contact data. Each non-default constructor chains to the parameterless one,
 * so Name, Presence and StateMgr are set before its own body runs. State and DND subscriptions are
 * forwarded to the UserStateMgr. Presence events are raised here, only after UserPresence.Update
 * reports a change. Handsets are attached, updated and detached through StateMgr, and ownership is
 * matched on Name.Uid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
	public class User : SystemExt
	{
		private const string EmailKey = "email";
		private const string ExtensionKey = "extension";
		private const string VoiceMailEnabledKey = "voicemailEnabled";
		private const string SiteNameKey = "siteName";
		private const string DisplayValueKey = "displayValue";
		private const string SystemPhoneKey = "systemPhone";
		private PresenceEventHandler presenceUpdate;
		private UserImage image;
		private UserName name;
		private UserPresence presence;
		private string eMail;
		private UserStateMgr stateMgr;
		private bool voiceMailEnabled;
		private string siteName;

		private Object syncState = new Object();
		private Object syncPresence = new Object();
		private Object syncDndStatus = new Object();

		/// <summary>
		/// Handlers are added to whichever StateMgr is current at subscription time. Assigning a
		/// new StateMgr through its setter leaves existing subscribers on the old manager.
		/// </summary>
		public event StateEventHandler StateUpdate
		{
			add { lock(syncState) { this.StateMgr.StateChanged += value; } }
			remove { lock(syncState) { this.StateMgr.StateChanged -= value; } }
		}

		/// <summary>
		/// Each event uses its own lock object, so subscribing to one event never waits on the
		/// other two.
		/// </summary>
		public event PresenceEventHandler PresenceUpdate
		{
			add { lock(syncPresence) { this.presenceUpdate += value; } }
			remove { lock(syncPresence) { this.presenceUpdate -= value; } }
		}

		public event DndEventHandler DNDUpdate
		{
			add { lock(syncDndStatus) { this.StateMgr.DndChanged += value; } }
			remove { lock(syncDndStatus) { this.StateMgr.DndChanged -= value; } }
		}

		public User()
		{
			this.Name = new UserName(string.Empty);
			this.Presence = new UserPresence();
			this.StateMgr = new UserStateMgr();
		}

		public User(string userName)
			: this()
		{
			this.Name.Uid = userName;
		}

		public User(Dictionary<string, string> userInfo) : this()
		{
			this.DoInit(userInfo);
		}

		/// <summary>
		/// DisplayValue is set before UpdateFromContact, which does not change it.
		/// </summary>
		public User(ReadonlyContactData contact)
            : this()
		{
			this.DisplayValue = 1022;
            UpdateFromContact(contact);
		}

		private UserImage Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		public UserName Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public string SystemName
		{
			get { return this.Name.Uid; }
		}

		public UserPresence Presence
		{
			get { return this.presence; }
			set { this.presence = value; }
		}

		public string EMail
		{
			get { return this.eMail; }
			set { this.eMail = value; }
		}

		public UserStateMgr StateMgr
		{
			get { return stateMgr; }
			set { stateMgr = value; }
		}

		public List<Handset> Handsets
		{
			get { return StateMgr.Handsets; }
		}

		public bool VoiceMailEnabled
		{
			get { return voiceMailEnabled; }
			set { voiceMailEnabled = value; }
		}

		public string SiteName
		{
			get { return siteName; }
			set { siteName = value; }
		}

		/// <summary>
		/// Extension of the system phone the server gives this user, if any.
		/// </summary>
		public string SystemPhone { get; set; }

		public override ExtensionType Type
		{
			get { return ExtensionType.User; }
		}

		public override string ContactLabelText
		{
			get { return DisplayName; }
		}

		public string DisplayName
		{
			get { return this.Name.DisplayName; }
		}

		public string DisplayNumber
		{
			get { return this.Extension; }
		}

		public string FullName
		{
			get { return this.Name.FullName; }
		}

		public UserState State
		{
			get
			{
				return StateMgr.State;
			}
		}

        public void UpdateFromContact(ReadonlyContactData contact)
        {
            // Only the contact's first phone number is used. Extension becomes an empty string
            // when the contact has no numbers or that number's PhoneNumber is null.
            var phoneNumber = contact.PhoneNumbers.FirstOrDefault();
            Extension = phoneNumber?.PhoneNumber ?? String.Empty;
			// Name is replaced as a whole, so Uid becomes contact.SourceGuid and any earlier Uid
			// is lost.
			Name = new UserName(contact.SourceGuid, contact.Prefix, contact.FirstName, contact.MiddleName, contact.LastName, contact.Suffix) { Nickname = contact.Nickname };
			VoiceMailEnabled = contact.VoiceMailEnabled;
		}

		/// <summary>
		/// Presence is set back to Available, which raises PresenceUpdate only if Presence.Update
		/// reports a change. Handset states are reset afterwards.
		/// </summary>
		internal void RefreshState()
		{
			this.UpdatePresence(Available);
			StateMgr.ResetAllStates();
		}

		private void DoInit(Dictionary<string, string> userInfo)
		{
			// If the string-table key is present, its value is parsed with int.Parse, which throws
			// on non-numeric text. Otherwise the current DisplayValue is kept.
			int extensionIndex = userInfo.ContainsKey(App.Strings.ReadString(141670)) ? int.Parse(userInfo[App.Strings.ReadString(141670)]) : DisplayValue;
			this.DisplayValue = extensionIndex;
			// Indexing throws KeyNotFoundException when extension, email, voicemailEnabled or
			// siteName is missing. Only SystemPhone and the two string-table keys are optional.
			this.Extension = userInfo["extension"];
			this.EMail = userInfo["email"];
			// The comparison is exact and case-sensitive: "true" enables voicemail, while "True"
			// or "1" leaves it false.
			this.VoiceMailEnabled = userInfo["voicemailEnabled"].Equals("true") ? true : false;
			if(userInfo.ContainsKey(App.Strings.ReadString(141695)))
			{
				this.Parkable = (userInfo[App.Strings.ReadString(141695)] == App.Strings.ReadString(129060));
			}
			this.SiteName = userInfo["siteName"];
			this.SystemPhone = userInfo.ContainsKey(SystemPhoneKey) ? userInfo[SystemPhoneKey] : null;
			// Name and Image are built from the same dictionary, so UserImage's required keys must
			// be present as well.
			this.Name = new UserName(userInfo);
			this.Image = new UserImage(userInfo);			
		}

		/// <summary>
		/// When Presence.Update returns false, no event is raised.
		/// </summary>
		public void UpdatePresence(int presenceIndex)
		{
			if(!this.Presence.Update(presenceIndex))
			{
				return;
			}

			this.OnPresenceUpdate();
		}

		internal void SetHandsetOwner(Handset handset)
		{
			// The owner is stamped before the handset is added, so later updates for it pass the
			// ownership check in HandleOwnedHandset.
			handset.Owner = this.Name.Uid;
			StateMgr.AddHandset(handset);
		}

		internal void DetachHandset(Handset handset)
		{
			StateMgr.RemoveHandset(handset);
		}

		internal void HandleOwnedHandset(Handset handset)
		{
			// Ownership is a plain string comparison with this user's Uid. Updates for handsets
			// owned by anyone else are traced and dropped.
			if(handset.Owner == this.Name.Uid)
			{
				StateMgr.UpdateHandset(handset);
			}
			else
			{
				Trace.Instance.TraceVerbose("Delete on device that wasn't mine, ignoring");
			}
		}

		internal void HandleDeviceStatus(UserStatusMgr.PcpUserDevStatus devStatus)
		{
			StateMgr.ApplyDevStatus(devStatus);
		}

		private void OnPresenceUpdate()
		{
			// Copying the delegate to a local means a handler removed between the null check and
			// the call cannot cause a null invocation.
			PresenceEventHandler handler = this.presenceUpdate;
			if(handler != null)
			{
				handler(this, new PresenceEventArgs(this));
			}
		}
	}

	public class UserEventArgs : EventArgs
	{
		private List<User> users;

		public UserEventArgs(List<User> users)
		{
			// The list reference is stored as given, so later changes made by the caller are
			// visible to handlers.
			this.Users = users;
		}

		public List<User> Users
		{
			get { return this.users; }
			private set { this.users = value; }
		}
	}
}
