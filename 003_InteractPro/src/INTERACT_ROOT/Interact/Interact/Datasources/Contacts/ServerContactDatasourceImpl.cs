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
        ServerContactDatasourceImpl.ContactSyncResult LoadContacts(List<string> contactIds, ServerContactDatasourceImpl.ContactSyncResult result)
        {
            ContactsRpcRequestWithContactIds<GetContactsRequest.JSONResult> spRequest = requestFactory.CreateGetContacts();
            spRequest.SetContactIds(contactIds);

            GetContactsRequest.JSONResult spResponse = SendRequest<GetContactsRequest.JSONResult>(spRequest);
            if (spResponse == null)
            {
                result.IsPartialSync = true;
                return result;
            }
            else if (spResponse.error != ARWX_ERROR_CODES.NONE)
            {
                Trace.Instance.Error("ServerContactDatasourceImpl.PerformChangesInServerPhone: processMessage -> DB_OPERATION failed with code: " + spResponse.error + " -> " + spResponse.errorString);
                result.IsPartialSync = true;
                return result;
            }

            ApplySourceAccounts(spResponse.sourceAccounts);

            result = ProcessContacts(contactIds, spResponse, result);
            return result;
        }

        List<string> GetUpdatedContactIds(EnumUpdatedContactsRequest.JSONResult jsonResult)
        {
            return jsonResult.arrSourceAccountContacts
                .Where(d => d.phonesystemId == Fensatix.Interact.Server.Settings.Guid)
                .SelectMany(d => d.arrContactIds)
                .Where(id => IsValueChanged(id, jsonResult.strModTime)).ToList();
        }

        bool IsValueChanged(string contactIdCAB64, string dt)
        {
            ContactData cData = Contacts.FirstOrDefault(c => c.ContactId == contactIdCAB64);
            if (cData == null)
            {
                return true; // Until we have stored the contact, this still counts as a change
            }
            return cData.ModTime != dt;
        }
 
        ServerContactDatasourceImpl.ContactSyncResult ProcessContacts(List<string> contactIds, GetContactsRequest.JSONResult spResponse, ServerContactDatasourceImpl.ContactSyncResult result)
        {
            int contactsRequested = 0;

            for (int contactsReceivedCounter = 0; contactsReceivedCounter < contactIds.Count; ++contactsReceivedCounter)
            {
                GetContactsRequest.JSONContact contactData = spResponse.contactData[contactsReceivedCounter];
                string strContactIdCAB64 = contactIds[contactsReceivedCounter];

                ServerContactData contactDataToUpdate = ResolveContact(contactData, strContactIdCAB64);
                if (contactDataToUpdate == null)
                {
                    continue;
                }
                contactsRequested += 1;

                result = AppendContactImage(contactDataToUpdate, contactData, result);
            }

            result.TotalContacts = result.TotalContacts + (contactIds.Count - contactsRequested);

            return result;
        }
        
        ServerContactData ResolveContact(GetContactsRequest.JSONContact jsonContact, string contactIdCAB64)
        {
            if (jsonContact.contactType != ARWX_CONTACT_CALENDRA_TYPE.DIRECT)
            {
                Trace.Instance.Error("ServerContactDatasourceImpl.FindContactInContacts: Unknown contact type: " + jsonContact.contactId + " -> " + contactIdCAB64 + " -> " + jsonContact.contactType);
                return null;
            }

            if (!jsonContact.arrPhoneNumbers.Any())
            {
                RefreshContact(jsonContact.contactId);
                Trace.Instance.Error("ServerContactDatasourceImpl.FindContactInContacts: Contact has no phone numbers:" + jsonContact.contactId);
                return null;
            }

            ServerContactData localContactData = FindServerContact(jsonContact.contactId);
            if (localContactData == null)
            {
                return BuildServerContact(jsonContact);    
            }
            UpdateContact(localContactData, jsonContact);
            return localContactData;
        }
        
        ServerContactData FindServerContact(string str_AB64SystemContactID)
        {
            lock (syncLock)
            {
                return sourceAccounts.Select(csad => csad.Contacts.FirstOrDefault(c => c.ContactId == str_AB64SystemContactID)).FirstOrDefault(c => c != null);
            }
        }
        
        static void UpdateContact(ServerContactData serverContactData, GetContactsRequest.JSONContact jsonContact)
        {
            serverContactData.ContactName = jsonContact.strFirstName;
            serverContactData.LastName = jsonContact.strLastName;
            serverContactData.JSONTypeContactData = jsonContact.strContactTag;
            serverContactData.Email = jsonContact.strEmailAddr;
            serverContactData.Company = jsonContact.strCompany;
            serverContactData.JobTitle = jsonContact.strJobTitle;
            serverContactData.PictureFilePath = jsonContact.strContactPicture;
            serverContactData.AccountId = jsonContact.accountID;
            serverContactData.AccountName = jsonContact.accountName;
            serverContactData.AccountPhoneType = (AccountPhoneType)jsonContact.accountPhoneType;
            foreach (GetContactsRequest.JSONPhoneNumber jsonPhone in jsonContact.arrPhoneNumbers.Where(p => !serverContactData.PhoneNumbers.Any(n => n.PhoneNumber == p.strPhoneNumber)))
            {
                AddPhoneNumber(serverContactData, jsonPhone);
            }
            foreach (ReadonlyContactPhoneNumberData nextNumber in serverContactData.PhoneNumbers.Where(n => !jsonContact.arrPhoneNumbers.Any(p => p.strPhoneNumber == n.PhoneNumber)).ToList())
            {
                serverContactData.RemovePhoneNumber(nextNumber);
            }
            if (jsonContact.defaultPhoneNumberIndex == 0 ||
                jsonContact.defaultPhoneNumberIndex > jsonContact.arrPhoneNumbers.Length - 1)
            {
                serverContactData.DefaultPhoneNumber = null;
                return;
            }
            {
                ContactPhoneNumberParameters defaultParameters = CreatePhoneNumberParameters(jsonContact.arrPhoneNumbers[jsonContact.defaultPhoneNumberIndex]);
                serverContactData.DefaultPhoneNumber = serverContactData.PhoneNumbers.FirstOrDefault(n => n.PhoneNumber == defaultParameters.PhoneNumber);
            }
        }

        static void AddPhoneNumber(ServerContactData contactData, GetContactsRequest.JSONPhoneNumber jsonPhone)
        {
            try
            {
                contactData.AddPhoneNumber(CreatePhoneNumberParameters(jsonPhone));
            }
            catch(MissingPhoneNumberNumberException)
            {
                Trace.Instance.Error("ServerContactDatasourceImpl.ParseContactNumber: Contact has invalid phone number: " + contactData.ContactId);
            }
        }

        static ContactPhoneNumberParameters CreatePhoneNumberParameters(GetContactsRequest.JSONPhoneNumber jsonPhone)
        {
            ContactPhoneNumberParameters vPhoneParameters = new ContactPhoneNumberParameters(jsonPhone.uiLineDescriptor);
            vPhoneParameters.PhoneNumber = jsonPhone.strPhoneNumber;
            vPhoneParameters.Dial = (jsonPhone.strDialString ?? jsonPhone.strPhoneNumber);
            vPhoneParameters.Description = jsonPhone.strDescription;
            return vPhoneParameters;
        }
   }
}
