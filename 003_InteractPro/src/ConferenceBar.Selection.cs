using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI
{
	public partial class ConferenceBar
	{
		/// <summary>
		/// The group (system user, personal, shared...) of the contact the proxy shows.
		/// </summary>
		private Data.Contacts.ContactGroup ContactGroup(UI.Framework.Contacts.ContactControlProxy proxy)
		{
			if (proxy != null && proxy.Contact != null)
				return proxy.Contact.Group;
			return proxy is UserContactControlProxy ? Data.Contacts.ContactGroup.User : Data.Contacts.ContactGroup.ANY;
		}

		/// <summary>
		/// The contact selected in the contacts panel: the one the bar's menu was opened on.
		/// </summary>
		private ReadonlyContactData GetSelectedContactFromContactsControl()
		{
			return ContactControlProxy == null ? null : ContactControlProxy.Contact;
		}
	}
}
