/*
 * Fetches contact details from the server for a list of contact ids and merges them into the
 * locally held server contacts. LoadContacts sends a get-contacts request and marks the sync
 * result partial if the reply is missing or unsuccessful. Otherwise it applies the returned source
 * accounts and passes the reply to ProcessContacts. ProcessContacts pairs each requested id with
 * the reply entry at the same position and resolves it to a new or updated contact through
 * ResolveContact. It then attaches the contact's image and clears its dirty flag.
 * GetUpdatedContactIds chooses which ids are worth requesting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Interact.Server.Types;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ServerContactDatasourceImpl : ServerContactDatasource, ContactDatasource, ReadonlyContactDatasourceSupportsAccountDeletion, ReadonlyContactDatasource
    {
        /// <summary>
        /// On a failed reply the same result object comes back with IsPartialSync set, and no
        /// contact is touched.
        /// </summary>
        ServerContactDatasourceImpl.ContactSyncResult LoadContacts(List<string> contactIds, ServerContactDatasourceImpl.ContactSyncResult result)
        {
            ContactsRpcRequestWithContactIds<GetContactsRequest.JSONResult> spRequest = requestFactory.CreateGetContacts();
            spRequest.SetContactIds(contactIds);

            // A null reply is treated like a failed status: the sync is marked partial rather than
            // aborted.
            GetContactsRequest.JSONResult spResponse = SendRequest<GetContactsRequest.JSONResult>(spRequest);
            if (spResponse == null)
            {
                result.IsPartialSync = true;
                return result;
            }
            else if (spResponse.Status != Result.Success)
            {
                Trace.Instance.Error("ServerContactDatasourceImpl.PerformChangesInServerPhone: processMessage -> DB_OPERATION failed with code: " + spResponse.Status + " -> " + spResponse.Reason);
                result.IsPartialSync = true;
                return result;
            }

            ApplySourceAccounts(spResponse.SourceAccounts);

            result = ProcessContacts(contactIds, spResponse, result);
            return result;
        }

        /// <summary>
        /// Update entries whose source account index is not found are dropped whole. The remaining
        /// ids are flattened and kept only if their stored changeset differs from the current one.
        /// For example, ids under an unknown account 3 are never requested.
        /// </summary>
        List<string> GetUpdatedContactIds(EnumUpdatedContactsRequest.JSONResult jsonResult)
        {
            return jsonResult.UpdatedContacts
                .Where(d => FindAccountByIndex(d.SourceAccountId) != null)
                .SelectMany(d => d.ContactUids)
                .Where(id => IsValueChanged(id, jsonResult.CurrentChangesetId)).ToList();
        }

        /// <summary>
        /// Does a linear search of Contacts by ServerUid, then compares the stored changeset string
        /// with the given one.
        /// </summary>
        bool IsValueChanged(string contactIdCAB64, string dt)
        {
            ContactData cData = Contacts.FirstOrDefault(c => c.ServerUid == contactIdCAB64);
            if (cData == null)
            {
                return true; // Until we have stored the contact, this still counts as a change
            }
            return cData.ChangesetId != dt;
        }
 
        /// <summary>
        /// Entries are paired by index, so the reply's Contacts must be in the same order as
        /// contactIds and at least as long. contactsRequested counts contacts that resolved, and
        /// TotalContacts grows by the number that did not. For example, 5 ids with 3 resolved adds
        /// 2.
        /// </summary>
        ServerContactDatasourceImpl.ContactSyncResult ProcessContacts(List<string> contactIds, GetContactsRequest.JSONResult spResponse, ServerContactDatasourceImpl.ContactSyncResult result)
        {
            int contactsRequested = 0;

            for (int contactsReceivedCounter = 0; contactsReceivedCounter < contactIds.Count; ++contactsReceivedCounter)
            {
                GetContactsRequest.JSONContact contactData = spResponse.Contacts[contactsReceivedCounter];
                string strContactIdCAB64 = contactIds[contactsReceivedCounter];

                ServerContactData contactDataToUpdate = ResolveContact(contactData, strContactIdCAB64);
                if (contactDataToUpdate == null)
                {
                    continue;
                }
                contactsRequested += 1;

                // AppendContactImage returns the result to carry forward, so it is reassigned on
                // every pass.
                result = AppendContactImage(contactDataToUpdate, contactData, result);
                contactDataToUpdate.ClearDirtyFlag();
            }

            result.TotalContacts = result.TotalContacts + (contactIds.Count - contactsRequested);

            return result;
        }
        
        /// <summary>
        /// Returns null for a failed per-contact status, and null for a contact with no phone
        /// numbers after calling RefreshContact on its uid. Otherwise it updates the existing local
        /// contact in place, or builds a new one when none is found.
        /// </summary>
        ServerContactData ResolveContact(GetContactsRequest.JSONContact jsonContact, string contactIdCAB64)
        {
            if (jsonContact.RequestStatus != Result.Success)
            {
                Trace.Instance.Error("ServerContactDatasourceImpl.FindContactInContacts: Unknown contact type: " + jsonContact.Uid + " -> " + contactIdCAB64 + " -> " + jsonContact.RequestStatus);
                return null;
            }

            if (jsonContact.PhoneNumbers == null || !jsonContact.PhoneNumbers.Any())
            {
                RefreshContact(jsonContact.Uid);
                Trace.Instance.Error("ServerContactDatasourceImpl.FindContactInContacts: Contact has no phone numbers:" + jsonContact.Uid);
                return null;
            }

            ServerContactData localContactData = FindServerContact(jsonContact.Uid);
            if (localContactData == null)
            {
                return BuildServerContact(jsonContact);    
            }
            UpdateContact(localContactData, jsonContact);
            return localContactData;
        }
        
        /// <summary>
        /// Under syncLock, searches the source accounts in order and returns the first match, or
        /// null if no account holds the uid.
        /// </summary>
        ServerContactData FindServerContact(string str_AB64SystemContactID)
        {
            lock (syncLock)
            {
                return sourceAccounts.Select(csad => csad.FindContactByUid(str_AB64SystemContactID)).FirstOrDefault(c => c != null);
            }
        }
        
        /// <summary>
        /// Scalar fields are overwritten from the reply. Phone numbers are then matched by number
        /// string: numbers missing locally are added and local numbers absent from the reply are
        /// removed.
        /// </summary>
        static void UpdateContact(ServerContactData serverContactData, GetContactsRequest.JSONContact jsonContact)
        {
            serverContactData.FirstName = jsonContact.FirstName;
            serverContactData.LastName = jsonContact.LastName;
            serverContactData.MiddleName = jsonContact.MiddleName;
            serverContactData.Prefix = jsonContact.Prefix;
            serverContactData.Organization = jsonContact.OrganizationName;
            serverContactData.Suffix = jsonContact.Suffix;
            serverContactData.Nickname = jsonContact.Nickname;
            serverContactData.ChangesetId = jsonContact.ChangesetId;
            serverContactData.IsFavorite = jsonContact.IsFavorite;
            serverContactData.VoiceMailEnabled = jsonContact.VoicemailEnabled;
            foreach (GetContactsRequest.JSONPhoneNumber jsonPhone in jsonContact.PhoneNumbers.Where(p => !serverContactData.PhoneNumbers.Any(n => n.PhoneNumber == p.PhoneNumber)))
            {
                AddPhoneNumber(serverContactData, jsonPhone);
            }
            // ToList takes a snapshot, so numbers can be removed from PhoneNumbers without
            // changing the sequence being enumerated.
            foreach (ReadonlyContactPhoneNumberData nextNumber in serverContactData.PhoneNumbers.Where(n => !jsonContact.PhoneNumbers.Any(p => p.PhoneNumber == n.PhoneNumber)).ToList())
            {
                serverContactData.RemovePhoneNumber(nextNumber);
            }
            // An out-of-range index clears the default number. For example, with 2 numbers, an
            // index of -1 or 2 gives null.
            if (jsonContact.DefaultNumberIndex < 0 ||
                jsonContact.DefaultNumberIndex > jsonContact.PhoneNumbers.Length - 1)
            {
                serverContactData.DefaultNumber = null;
                return;
            }
            {
                // The default is looked up by number string in the synced list, so it stays null
                // if that number failed to be added.
                ContactPhoneNumberParameters defaultParameters = CreatePhoneNumberParameters(jsonContact.PhoneNumbers[jsonContact.DefaultNumberIndex]);
                serverContactData.DefaultNumber = serverContactData.PhoneNumbers.FirstOrDefault(n => n.PhoneNumber == defaultParameters.PhoneNumber);
            }
        }

        /// <summary>
        /// A number that throws MissingPhoneNumberNumberException is logged and skipped, and the
        /// contact's other numbers are still added.
        /// </summary>
        static void AddPhoneNumber(ServerContactData contactData, GetContactsRequest.JSONPhoneNumber jsonPhone)
        {
            try
            {
                contactData.AddPhoneNumber(CreatePhoneNumberParameters(jsonPhone));
            }
            catch(MissingPhoneNumberNumberException)
            {
                Trace.Instance.Error("ServerContactDatasourceImpl.ParseContactNumber: Contact has invalid phone number: " + contactData.ServerUid);
            }
        }

        static ContactPhoneNumberParameters CreatePhoneNumberParameters(GetContactsRequest.JSONPhoneNumber jsonPhone)
        {
            ContactPhoneNumberParameters vPhoneParameters = new ContactPhoneNumberParameters(jsonPhone.Type);
            vPhoneParameters.PhoneNumber = jsonPhone.PhoneNumber;
            // When the reply carries no original number, the phone number itself is used.
            vPhoneParameters.OriginalNumber = (jsonPhone.OriginalNumber ?? jsonPhone.PhoneNumber);
            vPhoneParameters.Label = jsonPhone.Label;
            return vPhoneParameters;
        }
   }
}
