/*
 * Adapts a contact record and its system extension into the data a system contact control shows.
 * The public constructor chains to the private one with the contact's extension, which stores it
 * and sets Name, ContactStatus and display data from it; only then is the contact itself recorded.
 * ModifyFromContact later replaces both with a new extension built from a contact. Ghost images,
 * parkability and park notification are read from the stored contact, while the name, last name
 * and favorite flag come from the current extension.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using System.Drawing;
using System.Linq;
using Fensatix.Interact.Data.RedDot;

namespace Fensatix.Interact.UI.Framework.Contacts
{
	public sealed class StandardSystemContactControlProxy : SystemContactControlProxy
	{
		/// <summary>
		/// Replaced as a whole by updateExtension; Extension, LastName and IsFavorite always read
		/// the current instance.
		/// </summary>
		private SystemExt _extension;
		//Distinguish regular contacts from extensions
		private ReadonlyContactData contact = null;

		#region Image stuff
		//Assume a smaller image for ghosting icons and a larger image for ghosting-corner icons

		private static readonly Image _smallSmileyGhostImage = Properties.Resources.ContactSmileyGhosting16Icon;
		private static readonly Image _smallFrownyGhostImage = Properties.Resources.ContactFrownyGhosting16Icon;
		private static readonly Image _smallJerkGhostImage = Properties.Resources.ContactJerkGhosting16Icon;
		private static readonly Image _smallContactGhostImage = Properties.Resources.ContactContactGhosting16Icon;

		private static readonly Image _largeSmileyGhostImage = Properties.Resources.ContactSmileyGhosting32Icon;
		private static readonly Image _largeFrownyGhostImage = Properties.Resources.ContactFrownyGhosting32Icon;
		private static readonly Image _largeJerkGhostImage = Properties.Resources.ContactJerkGhosting32Icon;
		private static readonly Image _largeContactGhostImage = Properties.Resources.ContactContactGhosting32Icon;

		#endregion

		public override SystemExt Extension { get { return _extension; } }
		protected override Image SmallGhostImage
		{
			get
			{
				// The checks run in a fixed order and the first true flag wins: a contact flagged
				// both smiley and frowny gets the smiley image, and with no flag set the generic
				// contact image is used.
				if (contact.IsSmileyFace) return _smallSmileyGhostImage;
				if (contact.IsFrownyFace) return _smallFrownyGhostImage;
				if (contact.IsJerkWithCribNotes) return _smallJerkGhostImage;
				return _smallContactGhostImage;
			}
		}
		protected override Image LargeGhostImage
		{
			get
			{
				// Same priority as SmallGhostImage, using the large resources.
				if (contact.IsSmileyFace) return _largeSmileyGhostImage;
				if (contact.IsFrownyFace) return _largeFrownyGhostImage;
				if (contact.IsJerkWithCribNotes) return _largeJerkGhostImage;
				return _largeContactGhostImage;
			}
		}
		public override string LastName { get { return _extension.LocalUserName; } }
		public override ReadonlyContactData Contact { get { return contact; } }
		public override bool Parkable
		{
			get
			{
				return contact.IsParkable;
			}
		}
		public override bool NotifyOnPark
		{
			get
			{
				return contact.NotifyOnPark;
			}
		}

		public StandardSystemContactControlProxy(ContactMouseEvents mouseEvents, ReadonlyContactData contact) : this(mouseEvents, contact.Extension)
		{
			// Assigned after the chained constructor finishes, so this field is still null while
			// updateExtension runs.
			this.contact = contact;

		}
		private StandardSystemContactControlProxy(ContactMouseEvents mouseEvents, SystemExt contact) : base(mouseEvents, contact.LocalUserName)
		{
			updateExtension(contact);
		}
		private void updateExtension(SystemExt contact)
		{
			_extension = contact;
			updateDisplayName();
			ContactStatus = contact.ExtUserStatus;
			setDisplayData(contact.LocalUserName);
		}

		private void updateDisplayName()
		{
			// Name always comes from the extension's LocalUserName.
			Name = _extension.LocalUserName;
		}
		public override void UpdateNameOrder(DisplayOrder order)
		{
			base.UpdateNameOrder(order);
			// Reapplies the extension's LocalUserName after the base update, so Name ends as that
			// value whatever the order.
			updateDisplayName();
		}
		public override void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences)
		{
			this.contact = contact;
			// First throws InvalidOperationException if the contact has no phone numbers; the new
			// SystemExt is built from the first number and the contact name, with its status
			// starting as Unknown.
			SystemExt contactExt = new SystemExt(contact.PhoneNumbers.First().PhoneNumber, contact.Name, "", UserStatus.Unknown);
			contactExt.ExtUserStatus = contact.Status;
			updateExtension(contactExt);
		}

		public override bool IsFavorite
		{
			get
			{
				// Delegates to Extension, so after ModifyFromContact it reflects the newly built
				// SystemExt rather than the earlier one.
				return Extension.IsFavorite;
			}

			protected set
			{
				Extension.IsFavorite = value;
			}
		}
	}
}
