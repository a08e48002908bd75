namespace Fensatix.Interact.UI.Framework.Contacts
{
	using Fensatix.Interact.Data;
	using Fensatix.Interact.Data.Contacts;

	/// <summary>
	/// How the contacts manager finds and classifies a contact tile.
	/// </summary>
	public abstract partial class ContactControlProxy
	{
		/// <summary>
		/// The contact data the tile shows.
		/// </summary>
		public ReadonlyContactData DataProxy => Contact;

		/// <summary>
		/// The contact data attached to the tile (the same as <see cref="DataProxy"/>).
		/// </summary>
		public ReadonlyContactData AttachedContactData => Contact;

		/// <summary>
		/// The source id of the contact, used to find the tile of an edited contact.
		/// </summary>
		public string ContactGuid => Contact?.SourceGuid;

		/// <summary>
		/// The system extension of the tile, null for a contact that is not an extension.
		/// </summary>
		public SystemExt SystemExt => Extension;

		/// <summary>
		/// Whether the user is notified of calls parked for this contact.
		/// </summary>
		public bool IsParkNotify => NotifyOnPark;

		/// <summary>
		/// Whether the tile shows the contact with the given source or server id (a long source id the tile's contact keeps
		/// hashed is known by its original too), or is the tile of the user of that name.
		/// </summary>
		public bool MatchesUniqueID(string id)
		{
			ReadonlyContactData contact = Contact;
			return contact != null && !string.IsNullOrEmpty(id) && (id == contact.SourceGuid || id == contact.OriginalSourceGuid || id == contact.ServerUid || id == User?.SystemName);
		}

		/// <summary>
		/// Whether the contact is in the phone book sent to the devices (its account is visible locally).
		/// </summary>
		public bool PhonebookEntry()
		{
			ReadonlySourceAccountData source = Contact?.Source;
			return source == null || source.VisibleLocally;
		}

		/// <summary>
		/// Whether a call can be transferred to the contact's default number from the phone.
		/// </summary>
		public bool CanTransferToNumber(Phone.Phone phone)
		{
			string number = DefaultNumber?.PhoneNumber;
			return phone != null && !string.IsNullOrEmpty(number) && phone.CallAllowed(number);
		}

		/// <summary>
		/// Whether the contact is one of the user's personal contacts.
		/// </summary>
		public bool IsPersonal()
		{
			return Contact?.Group == ContactGroup.Personal;
		}

		/// <summary>
		/// Whether the tile shows an editable contact (not a user or a system extension).
		/// </summary>
		public bool IsContact()
		{
			return Contact != null && Contact.CanEdit;
		}
	}
}
