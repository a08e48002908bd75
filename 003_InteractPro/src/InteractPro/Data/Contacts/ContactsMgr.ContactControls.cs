/*
 * Merges account sync data into three groups of contact tiles (user, database and fensatix
 * proxies) and writes tile edits back to the database source. Sync data yields three sequences:
 * contacts to add or update, contacts to bind or legacy-update, and contacts to remove; every sync
 * pass ends by firing importTrigger. Tile events become handlers that capture a contact ID and
 * hand a deferred action to SingletonHolder0585 with this manager; that action finds the record by
 * MangoId and commits it. Factory methods choose a proxy type for each contact, and
 * SetDisplayOrder applies one order to the tiles of all three groups.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fensatix.Utility;
using Singletons;

namespace Fensatix.Interact.Data.Contacts
{
	public partial class ContactsMgr : global::Fensatix.Interact.Server.UserSource, global::Fensatix.Interact.Phone.ContactInfoSource, global::Fensatix.Interact.UI.ContactImporterExporter
    {
	    /// <summary>
	    /// If InstanceHolder0026 returns false, nothing is traced, added, bound or removed, and no
	    /// refresh fires. Each sequence is enumerated twice, once for the traced count and once for
	    /// the loop, so a lazy sequence runs twice.
	    /// </summary>
	    private void SyncAccountContacts(SourceAccountSyncData data)
	    {
		    if (!InstanceHolder0026.Invoke(data))
			    return;
		    
		    InstanceHolder0496.Invoke(Trace.Instance, string.Format(EmbeddedStringTable.ReadString(1405061), InstanceHolder1365.Invoke(data).Count()));
		    foreach (var item in InstanceHolder1365.Invoke(data))
			    AddContact(item);

		    InstanceHolder0496.Invoke(Trace.Instance, string.Format(EmbeddedStringTable.ReadString(1405140), InstanceHolder0893.Invoke(data).Count()));
		    foreach (var item in InstanceHolder0893.Invoke(data))
			    BindContactControl(item, EmbeddedBinaryReader.ReadInt32(422600) != 0);

		    InstanceHolder0496.Invoke(Trace.Instance, string.Format(EmbeddedStringTable.ReadString(1405225), SingletonHolder112.Invoke(data).Count()));
		    foreach (var item in SingletonHolder112.Invoke(data))
			    RemoveContactControl(item);

		    // A single refresh runs after all three passes instead of one per contact.
		    TriggerRefresh();
	    }

	    /// <summary>
	    /// Both sync paths end here, so this is the one point where importTrigger fires.
	    /// </summary>
	    private void TriggerRefresh()
	    {
		    SingletonHolder070.Invoke(importTrigger);
	    }

	    private void RaiseContactsChanged()
	    {
		    // Copying the delegate into a local means a handler that unsubscribes after the null
		    // check cannot leave a null to invoke.
		    var evt = contactsChanged;
		    if (evt == null)
			    return;
		    
		    evt(this, EventArgs.Empty);
	    }

	    private void RemoveContactControl(ReadonlyContactData rd)
	    {
		    // GetProxyGroup throws for an unknown group before any search begins. Inside the
		    // group, a tile matches if it holds this exact data object or its contact's ContactID
		    // equals SourceGuid.
		    var info = GetProxyGroup(rd);
		    var obj = info.Contacts.FirstOrDefault(aa => aa.DataProxy == rd || aa.Contact?.ContactID == rd.SourceGuid);
		    
		    if (obj == null)
		    {
			    // the contact's own tile, made in the group the contact was in then (an Outlook folder's contact shared since)
			    obj = UI.ContactAppearenceHelper.FindControl(rd);
			    // The first group containing the found tile wins, checked in user, database,
			    // fensatix order. If FindControl finds nothing, no group contains it and info
			    // becomes null.
			    info = new[] { userProxies, databaseProxies, fensatixProxies }.FirstOrDefault(g => g.Contacts.Contains(obj));
		    }

		    // This is reached when the contact's own group has no match and the fallback tile
		    // belongs to none of the three groups.
		    if (info == null)
		    {
			    InstanceHolder0496.Invoke(Trace.Instance, EmbeddedStringTable.ReadString(1405312));
			    return;
		    }
		    
		    info.Remove(obj);
	    }

	    /// <summary>
	    /// Unlike SyncAccountContacts, the deferred path has no guard or trace and uses the update
	    /// methods instead of add and bind.
	    /// </summary>
	    private void QueueAccountSync(SourceAccountSyncData data)
	    {
		    SingletonHolder0585.Invoke(this, () => SyncAccountContactsImmediate(data));
	    }
        
	    private void SyncAccountContactsImmediate(SourceAccountSyncData data)
	    {
		    foreach (var item in InstanceHolder1365.Invoke(data))
			    UpdateContact(item);

		    foreach (var item in InstanceHolder0893.Invoke(data))
			    UpdateLegacyContact(item);

		    foreach (var item in SingletonHolder112.Invoke(data))
			    RemoveContactControl(item);

		    TriggerRefresh();
	    }

	    /// <summary>
	    /// Shared and Enterprise go to fensatixProxies, Local and System to databaseProxies,
	    /// Personal and User to userProxies. Any other value throws, reporting its raw integer.
	    /// </summary>
	    private global::Fensatix.Interact.Data.Contacts.ContactsMgr.ContactControlCollection GetProxyGroup(ReadonlyContactData rd)
	    {
		    switch (ContactGroupReader.Invoke(rd))
		    {
			    case ContactGroup.Shared: case ContactGroup.Enterprise:
				    return fensatixProxies;
			    case ContactGroup.Local: case ContactGroup.System:
				    return databaseProxies;
			    case ContactGroup.Personal: case ContactGroup.User:
				    return userProxies;
			    default:
				    throw new InvalidEnumArgumentException(EmbeddedStringTable.ReadString(1405417), (int)ContactGroupReader.Invoke(rd), typeof(ContactGroup));
		    }
	    }

	    private global::System.EventHandler<global::Fensatix.Interact.UI.Framework.Contacts.ContactControlProxy> CreateContactControlHandler(string contactID)
	    {
		    // Each handler captures the ID when it is created, so tiles sharing one ID all update
		    // the same record.
		    return (sender, e) => QueueContactControlUpdate(contactID, sender, e);
	    }

	    private void QueueContactControlUpdate(string contactID, object tempObjectInfo, global::Fensatix.Interact.UI.Framework.Contacts.ContactControlProxy newCCP)
	    {
		    // newCCP.IsFavorite is read when the deferred action runs, not when the event fired.
		    // The write always targets databaseSource.
		    SingletonHolder0585.Invoke(this, () => UpdateContactByName(databaseSource, contactID, newCCP.IsFavorite));
	    }

	    private bool IsContactNameUsable(string contactID)
	    {
		    // In compatibility mode the result depends on InstanceHolder1406 for this ID.
		    // Otherwise it is a fixed value from the embedded table and ignores contactID.
		    return isCompatibilityMode ? (InstanceHolder1406.Invoke(contactID) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(422604) : EmbeddedBinaryReader.ReadInt32(422608) != 0;
	    }

	    private void UpdateContactByName(ContactDatasource ds, string contactID, bool flag)
	    {
		    // If several records share the MangoId, only the first is updated. If none match, the
		    // method traces and returns with nothing changed.
		    var contact = SingletonHolder0762.Invoke(ds).FirstOrDefault(cd => cd.MangoId == contactID);

		    if (contact == null)
		    {
			    InstanceHolder58.Invoke(Trace.Instance, EmbeddedStringTable.ReadString(1405444) + FormatCache.Invoke(ds) + EmbeddedStringTable.ReadString(1405475) + contactID + EmbeddedStringTable.ReadString(1405520));
			    return;
		    }
		    
		    InstanceHolder1223.Invoke(contact, flag);
		    ExecuteGuarded(contact.CommitChanges);
	    }

	    private global::Fensatix.Interact.Data.PrimaryNumberChangeHandler CreatePrimaryNumberChangeHandler(string contactID)
	    {
		    // A sender that is not PersonalContactData yields a null number, which is passed on as
		    // null.
		    return sender => QueueContactFieldUpdate(contactID, (sender as PersonalContactData)?.DefaultNumber);
	    }

	    private void QueueContactFieldUpdate(string contactID, object tempObject)
	    {
		    // The 'as' cast turns any object that is not ReadonlyContactPhoneNumberData into null.
		    SingletonHolder0585.Invoke(this, () => UpdateContactPhoneNumber(databaseSource, contactID, tempObject as ReadonlyContactPhoneNumberData));
	    }

	    private void UpdateContactPhoneNumber(ContactDatasource ds, string contactID, ReadonlyContactPhoneNumberData valueNewPhoneNumber)
	    {
			var updateCr = SingletonHolder0762.Invoke(ds).FirstOrDefault(cd => cd.MangoId == contactID);
			if (updateCr == null)
			{
				InstanceHolder58.Invoke(Trace.Instance, EmbeddedStringTable.ReadString(1405444) + FormatCache.Invoke(ds) + EmbeddedStringTable.ReadString(1405475) + contactID + EmbeddedStringTable.ReadString(1405569));
				return;
			}
			// Numbers match on Digits alone. For example, new digits 5551234 pick the stored
			// number with digits 5551234. With a null new number the predicate is false for every
			// number, so fpn is null.
			var fpn = PhoneNumberReader.Invoke(updateCr).FirstOrDefault(num => valueNewPhoneNumber != null && num.Digits == valueNewPhoneNumber.Digits);
			// A non-null number with no stored match is traced and nothing is committed. A null
			// number skips this check, and null is passed to InstanceHolder0397.
			if (fpn == null && valueNewPhoneNumber != null)
			{
				InstanceHolder58.Invoke(Trace.Instance, string.Format(EmbeddedStringTable.ReadString(1405620), FormatCache.Invoke(ds), valueNewPhoneNumber));
				return;
			}

			InstanceHolder0397.Invoke(updateCr, fpn);
			ExecuteGuarded(updateCr.CommitChanges);
	    }
		       
		private global::Fensatix.Interact.UI.UserContactControlProxy CreateUserContactControl(ReadonlyContactData rd)
		{
			var res = new global::Fensatix.Interact.UI.UserContactControlProxy(Locket.Invoke(this), rd, SingletonHolder0895.Invoke(this));
			// This factory attaches the shared contactControlHandler field, whereas the other
			// factories attach a handler built for the contact's own ID.
			res.FavoriteChanged += contactControlHandler;
			return res;
		}

		private global::Fensatix.Interact.UI.UserContactControlProxy CreateUserContactControlIfAllowed(ReadonlyContactData rd)
		{
			// When this is true, no tile is made: the contact is traced, InstanceHolder0927 or
			// SingletonHolder1246 is called with the same string on each source that is set, and
			// null is returned.
			if (HasPhoneNumbers(rd))
			{
				StaticHolder0932.Invoke(Trace.Instance, EmbeddedStringTable.ReadString(1405747) + ContactNameReader.Invoke(rd) + EmbeddedStringTable.ReadString(1405758));
				if (databaseSource != null)
					InstanceHolder0927.Invoke(databaseSource, EmbeddedStringTable.ReadString(1354513));

				if (serverSource != null)
					SingletonHolder1246.Invoke(serverSource, EmbeddedStringTable.ReadString(1354513));

				return null;
			}

			var res = new global::Fensatix.Interact.UI.UserContactControlProxy(Locket.Invoke(this), rd, SingletonHolder0895.Invoke(this));
			res.FavoriteChanged += CreateContactControlHandler(ContactNameReader.Invoke(rd));
			Marker003.Invoke(res, InstanceHolder1166.Invoke(InstanceHolder1089.Invoke(rd)));
			return res;
		}

		private static bool HasPhoneNumbers(ReadonlyContactData rd)
		{
			// Any() becomes 1 or 0 and is compared with a value from the embedded table, so what a
			// true result means depends on that value.
			return (StaticHolder1132.Invoke(rd).Any() ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(422660);
		}

		private global::Fensatix.Interact.UI.Framework.Contacts.SystemContactControlProxy CreateSystemContactControl(ReadonlyContactData rd)
		{
			// Checks run in order: an empty sequence gives null; a Sentinel1002 hit removes the
			// contact from databaseSource and gives null; a match with the embedded value gives a
			// speed-dial tile; a Sentinel070 hit gives a legacy speed-dial tile; anything else
			// gives a standard tile.
			if (!StaticHolder1132.Invoke(rd).Any())
			{
				InstanceHolder58.Invoke(Trace.Instance, EmbeddedStringTable.ReadString(1405815) + Marker005.Invoke(rd));
				return null;
			}
			
			if (Sentinel1002.Invoke(InstanceHolder0786.Invoke(Sentinel116.Invoke(rd))))
			{
				InstanceHolder0496.Invoke(Trace.Instance, EmbeddedStringTable.ReadString(1405922));
				RemoveContactFromSource(databaseSource, rd);
				return null;
			}

			if (InstanceHolder0786.Invoke(Sentinel116.Invoke(rd)) == EmbeddedBinaryReader.ReadInt32(422664))
				return CreateSpeedDialContactControl(rd);

			if (Sentinel070.Invoke(InstanceHolder0786.Invoke(Sentinel116.Invoke(rd))))
				return CreateLegacySpeedDialContactControl(rd as LegacyContactDatasourceImpl.LegacyContactData);

            var ccp = new global::Fensatix.Interact.UI.Framework.Contacts.StandardSystemContactControlProxy(Locket.Invoke(this), rd);
            ccp.FavoriteChanged += CreateContactControlHandler(ContactNameReader.Invoke(rd));
            return ccp;
		}

		private global::Fensatix.Interact.UI.Framework.Contacts.SystemContactControlProxy CreateSpeedDialContactControl(ReadonlyContactData rd)
		{
			var ccp = new global::Fensatix.Interact.UI.SpeedDialContactControlProxy(Locket.Invoke(this), rd, SpeedDialTitle);
			ccp.FavoriteChanged += CreateContactControlHandler(ContactNameReader.Invoke(rd));
			return ccp;
		}

		private global::Fensatix.Interact.UI.Framework.Contacts.SystemContactControlProxy CreateLegacySpeedDialContactControl(LegacyContactDatasourceImpl.LegacyContactData rd)
		{
			var ccp = new global::Fensatix.Interact.UI.Framework.Contacts.LegacySpeedDialContactControlProxy(Locket.Invoke(this), rd);
			ccp.FavoriteChanged += CreateContactControlHandler(ContactNameReader.Invoke(rd));
			return ccp;
		}

		internal void SetDisplayOrder(global::Fensatix.Interact.Data.DisplayOrder order)
		{
			// Returning early skips touching every tile when nothing changes.
			if (order == DisplayOrder)
				return;

			foreach (var proxy in userProxies.Contacts)
				StaticHolder117.Invoke(proxy, order);

			foreach (var proxy in databaseProxies.Contacts)
				StaticHolder117.Invoke(proxy, order);

			foreach (var proxy in fensatixProxies.Contacts)
				StaticHolder117.Invoke(proxy, order);

			// DisplayOrder is set only after every tile is updated. If StaticHolder117 throws
			// partway, the old value stays and the next call tries all the tiles again.
			DisplayOrder = order;
		}
	}
}
