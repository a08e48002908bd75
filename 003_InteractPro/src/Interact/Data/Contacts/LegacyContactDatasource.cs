/*
 * Extends the read-only contacts source with legacy contact records, an update event, merging of
 * persisted configuration and park notification setup for the logged-in user.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Data.Outlook;

namespace Fensatix.Interact.Data.Contacts
{
  public interface LegacyContactDatasource : ReadonlyContactDatasource
  {
    event EventHandler ContactsUpdated;
    IEnumerable<LegacyContactDatasourceImpl.LegacyContactData> LegacyContacts { get; }

    void MergePersistantData(Configuration configuration);
    void InitializeLoggedInUserParkNotification(User loggedInUser);
  }
}
