using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.LocalData;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public class ContactDatasourceSynchronizer
    {
        readonly bool shouldSyncUserPreferences;

        public ContactDatasourceSynchronizer(bool shouldSyncUserPreferences = true)
        {
            this.shouldSyncUserPreferences = shouldSyncUserPreferences;
        }

        public SourceAccountSyncData Sync(ContactDatasource dest, ReadonlyContactDatasource source)
        {
            var sync = new ContactSyncResult();

            foreach (var account in source.SourceAccounts)
            {
                var accountSync = SyncSourceAccount(dest, account);
                sync.MergeWith(accountSync);
            }

            return sync;
        }

        // sync a source account
        // add it if it doesn't exist
        SourceAccountSyncData SyncSourceAccount(ContactDatasource dest, ReadonlySourceAccountData source)
        {
            // note that we match empty source accounts with ourselves. This occurs on the server, where
            // we actually see a collection of source accounts that are not full featured.
            var existingSource = dest.SourceAccounts.FirstOrDefault(
                candidate => Definition(candidate, source));

            if (existingSource == null)
            {
                existingSource = dest.AddSourceAccount(new SourceAccountParameters(source));
            }

            if (existingSource == null)
            {
                Trace.Instance.TraceVerbose("Failed to add new source, skipping");
                return new ContactSyncResult();
            }

            var sync = Sync(existingSource, source);

            var result = new ContactSyncResult();
            if (sync.AddedContacts.Any())
            {
                result.Added.UnionWith(sync.AddedContacts);
            }
            if (sync.ModifiedContacts.Any())
            {
                result.Modified.UnionWith(sync.ModifiedContacts);
            }
            if (sync.RemovedContacts.Any())
            {
                result.Removed.UnionWith(sync.RemovedContacts);
            }
            return result;
        }

        //compare two source accounts and determine if they represent the same source account, and thus
        //should be merged
        private static bool Definition(ReadonlySourceAccountData first, ReadonlySourceAccountData second)
        {
            if (first.Id == 0 || second.Id == 0)
            {
                if (first.SourceName == second.SourceName)
                {
                    return first.Group == second.Group;
                }

                return false;
            }
            else
            {
                return (first.Id == second.Id);
            }
        }

        //sync an existing account with an incoming one
        public SourceAccountSyncData Sync(SourceAccountData dest, ReadonlySourceAccountData source)
        {   
            SynchronizeSourceAccountOptions(dest, source);

            if (string.IsNullOrEmpty(dest.DeviceName))
            {
                if (!string.IsNullOrEmpty(source.DeviceName))
                {
                    dest.DeviceName = source.DeviceName;
                }
            }

            if (string.IsNullOrEmpty(dest.DeviceNameDescription))
            {
                if (!string.IsNullOrEmpty(source.DeviceNameDescription))
                {
                    dest.DeviceNameDescription = source.DeviceNameDescription;
                }
            }

            if (source.Id != 0)
            {
                if (dest.Id == 0)
                {
                    (dest as SourceAccountSupportsIdUpdate)?.UpdateIdFromServer(source.Id);
                }
            }

            if (!source.UseAsContactSource)
            {
                //we no longer use this account to stores contacts
                return new ContactSyncResult();
            }

            return SyncContacts(dest,
                source.Contacts.ToList(),
                source.IsAContactSourceFromThisDevice);
        }

        private static void SynchronizeSourceAccountOptions(SourceAccountData dest, ReadonlySourceAccountData source)
        {
            if (!source.IsSourceAccountOptionProvider)
            {
                return;
            }

            dest.SharingDecisionMade = source.SharingDecisionMade;
            dest.VisibleLocally = source.VisibleLocally;
            dest.SharedGlobally = source.SharedGlobally;
            dest.ImagesShared = source.ImagesShared;
            dest.DeviceName = source.DeviceName;
            dest.DeviceNameDescription = source.DeviceNameDescription;
        }

        private ContactSyncResult SyncContacts(SourceAccountData dest, List<ReadonlyContactData> incomingContacts, bool allowCreate)
        {
            var result = incomingContacts.Aggregate(
                new ContactSyncResult(),
                (current, contact) =>
                    MergeContact(
                        current,
                        dest,
                        contact,
                        allowCreate));

            //this won't necessarily be false for an incoming update from local device. One of our sources is owned by this particular client
            //in this case, if we don't have a carddav source account, we can't make any calls to carddav (writing cards back), so we shouldn't
            //remove cards that were deleted there
            if (!allowCreate)
            {
                return result;
            }

            return RemoveContactsNotPresentInIncoming(result, dest, incomingContacts);
        }

        private ContactSyncResult MergeContact(ContactSyncResult result, SourceAccountData dest, ReadonlyContactData contact, bool allowCreate)
        {
            var existing = dest.Contacts.FirstOrDefault(c => c.SourceGuid == contact.SourceGuid);

            if (existing == null)
            {
                // can't add new contacts in read-only sources
                if (!allowCreate)
                {
                    return result;
                }

                try
                {
                    var newContact = CreateContact(dest, contact);
                    var added = result.Added.Add(new ReadonlySimpleContactData(newContact));
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceInformation("Failed to add contact " + contact.LastName + " from " + contact.Organization + ": " + ex.Message, new object[0]);
                    Trace.Instance.TraceError(ex);
                }
            }
            else
            {
                if (UpdateContact(existing, contact, allowCreate))
                {
                    var modified = result.Modified.Add(new ReadonlySimpleContactData(existing));
                }
            }

            return result;
        }

        private static ContactSyncResult RemoveContactsNotPresentInIncoming(ContactSyncResult result, SourceAccountData dest, List<ReadonlyContactData> incomingContacts)
        {
            foreach (var contact in dest.Contacts.Where(c => IsMissingFrom(c, incomingContacts)).ToList())
            {
                dest.RemoveContact(contact);
                result.Removed.Add(new ReadonlySimpleContactData(contact));
            }

            return result;
        }

        private static bool IsMissingFrom(ReadonlyContactData contact, IEnumerable<ReadonlyContactData> incomingContacts)
        {
            return incomingContacts.All(c => c.SourceGuid != contact.SourceGuid);
        }

        private static ReadonlyContactData CreateContact(SourceAccountData dest, ReadonlyContactData source)
        {
            // this will throw if there's something wrong with the props, but we shouldn't stick an empty, nameless contact into a datasource
            var contact = dest.AddContact(new ContactParameters(source));

            SynchronizeImage(contact, source);
            return contact;
        }

        private static void SynchronizeImage(ContactData dest, ReadonlyContactData source)
        {
            // No image to save. We don't want to save a null image in that case,
            // since the underlying store has actually been set to receive something
            // at that point.
            if (source.Image.Bytes.Length == 0)
            {
                dest.ClearImage();
                return;
            }

            var uniqueId = string.IsNullOrEmpty(source.Image.UniqueId)
                ? dest.Image.UniqueId
                : source.Image.UniqueId;

            var image3Id = string.IsNullOrEmpty(source.Image.ServerId)
                ? dest.Image.ServerId
                : source.Image.ServerId;

            if (!string.IsNullOrEmpty(source.Image.ServerId)
                && !string.IsNullOrEmpty(dest.Image.ServerId) 
                && (source.Image.ServerId != dest.Image.ServerId))
            {
                uniqueId = source.Image.UniqueId;
            }

            if (!string.IsNullOrEmpty(source.Image.UniqueId) 
                && !string.IsNullOrEmpty(dest.Image.UniqueId) 
                && (source.Image.UniqueId != dest.Image.UniqueId))
            {
                image3Id = source.Image.ServerId;
            }

            var parameters = new ContactImageParameters();
            parameters.UniqueId = uniqueId;
            parameters.Bytes = source.Image.Bytes;
            parameters.ServerImageId = image3Id;

            var dir = dest.AddOrReplaceImage(parameters);
        }

        // returns true on change
        private bool UpdateContact(ContactData existing, ReadonlyContactData incoming, bool allowCreate)
        {
            var changed = false;

            // 2-way match. we only support server timestamps currently, on carddav
            if (allowCreate)
            {
                changed |= UpdateReadWriteContactProps(existing, incoming);
            }

            // If we're in the owner's sources list for contacts, then we need to sync user preferences
            // These are then transmitted on to the server.
            if (!shouldSyncUserPreferences)
                return changed;

            changed |= UpdateReadWriteRestrictedContactProps(existing, incoming);

            return changed;

        }

        private static bool UpdateReadWriteContactProps(ContactData existing, ReadonlyContactData incoming)
        {
            var changed = false;

            if (!string.IsNullOrEmpty(incoming.ServerUid))
            {
                if (!Definition(existing.ServerUid, incoming.ServerUid))
                {
                    existing.ServerUid = incoming.ServerUid;
                    changed = true;
                }
            }

            if (!string.IsNullOrEmpty(incoming.ChangesetId))
            {
                if (!Definition(existing.ChangesetId, incoming.ChangesetId))
                {
                    existing.ChangesetId = incoming.ChangesetId;
                    changed = true;
                }
            }

            if (!Definition(existing.OriginalSourceGuid, incoming.OriginalSourceGuid))
            {
                existing.OriginalSourceGuid = incoming.OriginalSourceGuid;
                changed = true;
            }

            if (!Definition(existing.FirstName, incoming.FirstName))
            {
                existing.FirstName = incoming.FirstName;
                changed = true;
            }

            if (!Definition(existing.MiddleName, incoming.MiddleName))
            {
                existing.MiddleName = incoming.MiddleName;
                changed = true;
            }

            if (!Definition(existing.LastName, incoming.LastName))
            {
                existing.LastName = incoming.LastName;
                changed = true;
            }

            if (!Definition(existing.Prefix, incoming.Prefix))
            {
                existing.Prefix = incoming.Prefix;
                changed = true;
            }

            if (!Definition(existing.Suffix, incoming.Suffix))
            {
                existing.Suffix = incoming.Suffix;
                changed = true;
            }

            if (!Definition(existing.Nickname, incoming.Nickname))
            {
                existing.Nickname = incoming.Nickname;
                changed = true;
            }

            if (!Definition(existing.Organization, incoming.Organization))
            {
                existing.Organization = incoming.Organization;
                changed = true;
            }

            if (ImageHashChanged(existing, incoming))
            {
                SynchronizeImage(existing, incoming);
                changed = true;
            }
            else if (ServerImageIdChanged(existing, incoming))
            {
                UpdateServerImageId(existing, incoming);
                changed = true;
            }

            if (existing.CanSetImage != incoming.CanSetImage)
            {
                existing.CanSetImage = incoming.CanSetImage;
                changed = true;
            }

            if (existing.Parkable != incoming.Parkable)
            {
                existing.Parkable = incoming.Parkable;
                changed = true;
            }

            changed |= ContactPhoneNumberUtils.ModifyPhoneNumbers(existing, incoming);

            return changed;
        }

        private static bool UpdateReadWriteRestrictedContactProps(ContactData existing, ReadonlyContactData incoming)
        {
            var changed = false;

            if (existing.IsFavorite != incoming.IsFavorite)
            {
                existing.IsFavorite = incoming.IsFavorite;
                changed = true;
            }

            if (existing.VoiceMailEnabled != incoming.VoiceMailEnabled)
            {
                existing.VoiceMailEnabled = incoming.VoiceMailEnabled;
                changed = true;
            }

            if (existing.DefaultNumber != null || incoming.DefaultNumber != null)
            {
                //only one of the two defaults is null. let's try to find it in the newly updated phone list
                if (!ContactPhoneNumberUtils.SameNumber(existing.DefaultNumber, incoming.DefaultNumber))
                {
                    existing.DefaultNumber = existing.PhoneNumbers.FirstOrDefault(number => ContactPhoneNumberUtils.SameNumber(number, incoming.DefaultNumber));
                    changed = true;
                }
            }

            if (existing.NotifyOnPark != incoming.NotifyOnPark)
            {
                existing.NotifyOnPark = incoming.NotifyOnPark;
                changed = true;
            }

            return changed;
        }

        // true if we need an image update
        private static bool ImageHashChanged(ReadonlyContactData existing, ReadonlyContactData incoming)
        {
            // if both have no image, there's no change
            if (!existing.Image.HasImage)
            {
                if (!incoming.Image.HasImage)
                {
                    return false;
                }
            }

            // either hash has changed. need a save
            var uniqueId = existing.Image.UniqueId;
            var hashn = incoming.Image.UniqueId;

            if (!Definition(uniqueId, hashn))
            {
                return true;
            }

            // image hashes are equal. this is only a change if one of them is local and one of them is not
            var existingServerId = existing.Image.ServerId;
            var incomingServerId = incoming.Image.ServerId;

            //no hash in either local or remote implies we're just setting the server id the first time we save
            if (string.IsNullOrEmpty(uniqueId) && string.IsNullOrEmpty(hashn))
            {
                return ServerDiffers(existingServerId, incomingServerId);
            }

            if (!string.IsNullOrEmpty(existingServerId))
            {
                if (!string.IsNullOrEmpty(incomingServerId))
                {
                    //both server ids, just check equality
                    return (existingServerId != incomingServerId);
                }
            }

            //the hashes are equal, but one side is unset; could be we're setting an image like normal or we're actually removing
            //an image that's been unique pushed to the local device.
            return true;
        }

        private static bool ServerImageIdChanged(ReadonlyContactData existing, ReadonlyContactData incoming)
        {
            if (!existing.Image.HasImage)
            {
                if (!incoming.Image.HasImage)
                {
                    return false;
                }
            }

            // the unique id is the same. check if the server id has changed
            var uniqueId = existing.Image.UniqueId;
            var hashn = incoming.Image.UniqueId;

            if (!Definition(uniqueId, hashn))
            {
                //hash changes don't affect this method
                return false;
            }

            if (string.IsNullOrEmpty(hashn))
            {
                //if the unique id (i.e. local client) is not set, there's no upload path
                return false;
            }

            var existingServerId = existing.Image.ServerId;
            var incomingServerId = incoming.Image.ServerId;

            if (string.IsNullOrEmpty(existingServerId))
            {
                //if we don't have the server id, and we have the uniqueid, we need to save the image to the server
                return string.IsNullOrEmpty(incomingServerId);
            }

            //if we have a server id, and the server id differs from the local DB, then we need to save the
            //image to the server
            return ServerDiffers(existingServerId, incomingServerId);
        }

        private static void UpdateServerImageId(ContactData dest, ReadonlyContactData source)
        {
            var parameters = new ContactImageParameters();
            parameters.UniqueId = dest.Image.UniqueId;
            parameters.Bytes = dest.Image.Bytes;
            parameters.ServerImageId = source.Image.ServerId;

            var dir = dest.AddOrReplaceImage(parameters);
        }

        // The server doesn't always respond with the server id, so it won't be set unless it returns.
        // In contrast, of course, the ss:legacyid is also set, so we receive it multiple times from the server,
        // where there is both a server id field and legacy id field.
        private static bool ServerDiffers(string first, string second)
        {
            if (Definition(first, second))
            {
                // if they're the same, we're differing only if they're empty
                return string.IsNullOrEmpty(first);
            }

            return true;
        }

        private static bool Definition(string first, string second)
        {
            return (first ?? string.Empty) ==
                   (second ?? string.Empty);
        }

        private class ContactSyncResult : SourceAccountSyncData
        {
            private readonly HashSet<ReadonlyContactData> added = new HashSet<ReadonlyContactData>();
            private readonly HashSet<ReadonlyContactData> modified = new HashSet<ReadonlyContactData>();
            private readonly HashSet<ReadonlyContactData> removed = new HashSet<ReadonlyContactData>();

            public IEnumerable<ReadonlyContactData> AddedContacts
            {
                get { return Added; }
            }

            public HashSet<ReadonlyContactData> Added
            {
                get { return added; }
            }

            public IEnumerable<ReadonlyContactData> ModifiedContacts
            {
                get { return Modified; }
            }

            public HashSet<ReadonlyContactData> Modified
            {
                get { return modified; }
            }

            public IEnumerable<ReadonlyContactData> RemovedContacts
            {
                get { return Removed; }
            }

            public HashSet<ReadonlyContactData> Removed
            {
                get { return removed; }
            }

            public bool Any()
            {
                return AddedContacts.Any() || ModifiedContacts.Any() || RemovedContacts.Any();
            }

            public SourceAccountSyncData MergeWith(SourceAccountSyncData other)
            {
                Added.UnionWith(other.AddedContacts);
                Modified.UnionWith(other.ModifiedContacts);
                Removed.UnionWith(other.RemovedContacts);
                return this;
            }
        }
    }
}
