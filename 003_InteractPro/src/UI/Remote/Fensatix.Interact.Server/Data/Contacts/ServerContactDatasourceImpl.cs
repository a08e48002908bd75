/*
 * Turns contact records received from the server into local server contacts on their source
 * accounts, and manages contact and source-account deletion. BuildServerContact copies the server
 * fields, adds the phone numbers, then picks the default number from among them.
 * AppendContactImage compares image hashes and queues only contacts whose image changed into
 * result.Contacts2. CollectContactImages then fetches those images in batches, and each batch's
 * replies are merged back into the same ContactSyncResult.
 */
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Utility;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
	/// <summary>
	/// Provides the contact datasource implementation to deal with Server
	/// </summary>
	public partial class ServerContactDatasourceImpl : ServerContactDatasource
	{
		private ServerContactData BuildServerContact(GetContactsRequest.JSONContact data)
		{
			// A contact whose source account is unknown is traced and skipped with a null result,
			// so callers must tolerate null.
			var sourceAccount = FindAccountByIndex(data.SourceAccountId);
			if (sourceAccount == null)
			{
				Trace.Instance.WriteLine(string.Format(Language.ContactsDatasourceCantFindAccount, data.SourceAccountId));
				return null;
			}

			ContactParameters contactParameters = new ContactParameters();
			contactParameters.ServerUid = data.Uid;
			contactParameters.ChangesetId = data.ChangesetId;
			contactParameters.FirstName = data.FirstName;
			contactParameters.LastName = data.LastName;
			contactParameters.MiddleName = data.MiddleName;
			contactParameters.Prefix = data.Prefix;
			contactParameters.Suffix = data.Suffix;
			contactParameters.Nickname = data.Nickname;
			contactParameters.Organization = data.OrganizationName;
			contactParameters.IsFavorite = data.IsFavorite;
			contactParameters.VoiceMailEnabled = data.VoicemailEnabled;
			contactParameters.SourceGuid = data.SourceGuid;
			contactParameters.CanSetImage = data.CanSetImage;
			contactParameters.Parkable = data.Parkable;
			contactParameters.NotifyOnPark = data.NotifyOnPark;

			// The phone numbers must be added before AddFirstPhoneNumber runs, because the default
			// is chosen from this list.
			foreach (var phoneData in data.PhoneNumbers)
			{
				contactParameters.AddPhoneNumber(CreatePhoneNumberParameters(phoneData));
			}

			contactParameters = AddFirstPhoneNumber(data, contactParameters);

			return sourceAccount.AddServerContact(contactParameters);
		}

		/// <summary>
		/// Returns the same parameters object. A DefaultNumberIndex of -1 means no default. An
		/// index past the end of PhoneNumbers is traced and ignored. For example, an index of 3
		/// with three numbers is ignored.
		/// </summary>
		private static ContactParameters AddFirstPhoneNumber(GetContactsRequest.JSONContact data, ContactParameters contactParameters)
		{
			if (data.DefaultNumberIndex == -1)
			{
				return contactParameters;
			}
			else if (data.DefaultNumberIndex > data.PhoneNumbers.Length - 1)
			{
				Trace.Instance.WriteLine("Contact image received from server for " + data.FirstName + " has no matching phone number, ignoring");
				return contactParameters;
			}

			var phoneNumber = CreatePhoneNumberParameters(data.PhoneNumbers[data.DefaultNumberIndex]);

			// The default is matched by number text against the entries already added, so
			// DefaultNumber refers to an object inside PhoneNumbers rather than to the fresh copy
			// built here.
			ContactPhoneNumberParameters image = contactParameters.PhoneNumbers.FirstOrDefault(p => p.PhoneNumber == phoneNumber.PhoneNumber);
			if (image == null)
			{
				Trace.Instance.WriteLine(Language.ServerContactasourceFailedFindingImage);
			}
			else
			{
				contactParameters.DefaultNumber = image;
			}

			return contactParameters;
		}

		private static ContactSyncResult AppendContactImage(ServerContactData serverContactData, GetContactsRequest.JSONContact jsonContact, ContactSyncResult result)
		{
			// An unchanged hash means there is nothing to do. An image that is missing or has size
			// zero clears any cached image instead of queuing a fetch.
			if (IsContactUnchanged(serverContactData, jsonContact))
			{
				return result;
			}
			else if (jsonContact.Image == null || jsonContact.Image.Base64SizeInBytes == 0)
			{
				// Image got removed
				if (serverContactData.Image.HasImage)
				{
					serverContactData.ResetImageCache();
				}
				return result;
			}

			ContactImageParameters newImage = new ContactImageParameters();
			newImage.ServerImageId = jsonContact.Image.Uid;
			// The empty byte array is only a placeholder holding ServerImageId. The actual bytes
			// arrive later through the batch fetch.
			newImage.Bytes = new byte[] { };

			serverContactData.AddOrReplaceImage(newImage);

			// Adding the contact to Contacts2 is what queues it for CollectContactImages.
			result.Contacts2.Add(serverContactData);

			return result;
		}

		private static bool IsContactUnchanged(ServerContactData serverContactData, GetContactsRequest.JSONContact jsonContact)
		{
			// A missing id and a missing hash both become empty strings, so a contact that has no
			// image locally or on the server counts as unchanged.
			var dataImage = serverContactData.Image.UniqueId ?? string.Empty;

			var image = (jsonContact.Image == null ? null : (jsonContact.Image.OriginalHash)) ?? string.Empty;
			return dataImage == image;
		}

		private void ProcessUpdatedContacts(EnumUpdatedContactsRequest.JSONResult updatedEnumeration)
		{
			// Only the deleted ids are processed here. Ids that match no known contact are
			// silently ignored by RefreshContact.
			foreach (var id in updatedEnumeration.DeletedContacts)
			{
				RefreshContact(id);
			}
		}

		private void RefreshContact(string updatedContactId)
		{
			var foundContact = FindServerContact(updatedContactId);
			if (foundContact == null)
			{
				return;
			}

			RemoveDeletedContact(foundContact);
		}

		/// <summary>
		/// Deletes a contact
		/// </summary>
		/// <param name="contact">The contact to delete</param>
		public void DeleteContact(ReadonlyContactData contact)
		{
			// A contact whose Source is not a ServerSourceAccountData fails the cast and is left
			// untouched.
			Exec(() =>
			{
				(contact.Source as ServerSourceAccountData)?.RemoveContact(contact);
			});
		}

		/// <summary>
		/// Adds a new source account that contact data can come from
		/// </summary>
		/// <param name="parameters">The details of the source account</param>
		/// <returns>The new account</returns>
		public SourceAccountData AddSourceAccount(SourceAccountParameters parameters)
		{
			// Any account outside the Shared group is refused with a trace, and null is returned
			// without calling Exec.
			if (IsSourceAccountLimitReached(parameters))
			{
				Trace.Instance.WriteLine(Language.ContactsDatasourceCantAddOutlookBecause + parameters.SourceName + Language.ContactsDatasourceManuallyAdd);
				return null;
			}

			return Exec(() =>
			{
				return AddServerSourceAccount(parameters);
			});
		}

		private static bool IsSourceAccountLimitReached(SourceAccountParameters parameters)
		{
			return parameters.Group != ContactGroup.Shared;
		}

		/// <summary>
		/// Deletes a source accounts
		/// </summary>
		/// <param name="source">The source to delete</param>
		public void DeleteSourceAccount(ReadonlySourceAccountData source)
		{
			Exec(() =>
			{
				RemoveSourceAccount(source);
			});
		}

		private ContactSyncResult CollectContactImages(ContactSyncResult result)
		{
			if (!result.Contacts2.Any())
			{
				return result;
			}
			var contacts = result.Contacts2;
			HashSet<string> enumerationContacts = new HashSet<string>();
			// The HashSet removes duplicate ServerUids, so each contact's image is requested once.
			enumerationContacts.UnionWith(contacts.Select((t) => t.ServerUid));
			List<string> idsNeedingImages = enumerationContacts.Select((t) => t).ToList();
			// Ids are sent in slices of MaxContactsToTransmit. For example, 250 ids with a maximum
			// of 100 give batches of 100, 100 and 50.
			for (int i = 0; i < idsNeedingImages.Count; i += MaxContactsToTransmit)
			{
				result = FetchContactImagesBatch(idsNeedingImages.Skip(i).Take(MaxContactsToTransmit), result);
				// An incomplete batch stops the loop, so the remaining slices are not requested.
				if (!result.Completed)
				{
					return result;
				}
			}

			return result;
		}

		private ContactSyncResult FetchContactImagesBatch(IEnumerable<string> subsetIds, ContactSyncResult result)
		{
			var imageRequest = requestFactory.CreateGetContactImages();
			imageRequest.SetContactIds(subsetIds);

			var jsonImageResult = SendRequest(imageRequest);
			if (jsonImageResult == null)
			{
				// A null response marks the result incomplete whenever MaxContactsToTransmit is
				// nonzero, which halts CollectContactImages.
				result.Completed = (MaxContactsToTransmit == 0);
				return result;
			}
			result = MergeImageResults(result, jsonImageResult);

			return result;
		}

		private static ContactSyncResult MergeImageResults(ContactSyncResult result, GetContactImagesRequest.JSONResult jsonImageResult)
		{
			// Aggregate threads the result through LoadContactImages once per returned image, in
			// response order.
			return jsonImageResult.ContactImages.Aggregate(result, LoadContactImages);
		}
	}
}
