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
			var sourceAccount = FindAccountByIndex(data.Source);
			if (sourceAccount == null)
			{
				Trace.Instance.WriteLine(string.Format(Language.ContactsDatasourceCantFindAccount, data.Source));
				return null;
			}

			ContactParameters contactParameters = new ContactParameters();
			contactParameters.Initials = data.Initials;
			contactParameters.CompleteName = data.CompleteName;
			contactParameters.FirstName = data.FirstName;
			contactParameters.LastName = data.LastName;
			contactParameters.OfficeAddress = data.OfficeAddress;
			contactParameters.OfficeCity = data.OfficeCity;
			contactParameters.OfficeState = data.OfficeState;
			contactParameters.OfficeZip = data.OfficeZip;
			contactParameters.OfficeCountry = data.OfficeCountry;
			contactParameters.HomeAddress = data.HomeAddress;
			contactParameters.HomeCity = data.HomeCity;
			contactParameters.HomeState = data.HomeState;
			contactParameters.HomeZip = data.HomeZip;
			contactParameters.HomeCountry = data.HomeCountry;
			contactParameters.EmailAddress1 = data.EmailAddress1;

			foreach (var phoneData in data.PhoneNumbers)
			{
				contactParameters.AddPhoneNumber(CreatePhoneNumberParameters(phoneData));
			}

			contactParameters = AddFirstPhoneNumber(data, contactParameters);

			return new ServerContactData(sourceAccount, contactParameters);
		}

		private static ContactParameters AddFirstPhoneNumber(GetContactsRequest.JSONContact data, ContactParameters contactParameters)
		{
			if (data.ImageSourceIndex == -1)
			{
				return contactParameters;
			}
			else if (data.ImageSourceIndex > data.PhoneNumbers.Length - 1)
			{
				Trace.Instance.WriteLine("Contact image received from server for " + data.FirstName + " has no matching phone number, ignoring");
				return contactParameters;
			}

			var phoneNumber = CreatePhoneNumberParameters(data.PhoneNumbers[data.ImageSourceIndex]);

			ContactPhoneNumberParameters image = contactParameters.PhoneNumbers.FirstOrDefault(p => p.PhoneNumber == phoneNumber.PhoneNumber);
			if (image == null)
			{
				Trace.Instance.WriteLine(Language.ServerContactasourceFailedFindingImage);
			}
			else
			{
				contactParameters.SetImage(image);
			}

			return contactParameters;
		}

		private static ContactSyncResult AppendContactImage(ServerContactData serverContactData, GetContactsRequest.JSONContact jsonContact, ContactSyncResult result)
		{
			if (IsContactUnchanged(serverContactData, jsonContact))
			{
				return result;
			}
			else if (jsonContact.Image == null || jsonContact.Image.ImageBytes.Length == 0)
			{
				// Image got removed
				if (!serverContactData.IsImageEmpty)
				{
					serverContactData.ResetImageCache();
				}
				return result;
			}

			ContactImageParameters newImage = new ContactImageParameters();
			newImage.Format = (ContactImageFormat)(jsonContact.Image.ImageFormat);
			newImage.ImageData = new byte[] { };

			serverContactData.SetImage(newImage);

			result.Contacts2.Add(serverContactData);

			return result;
		}

		private static bool IsContactUnchanged(ServerContactData serverContactData, GetContactsRequest.JSONContact jsonContact)
		{
			var dataImage = StringHelpers.CalculateBase64(serverContactData.ImageData) ?? string.Empty;

			var image = (jsonContact.Image == null ? null : (StringHelpers.CalculateBase64(jsonContact.Image.ImageBytes))) ?? string.Empty;
			return dataImage == image;
		}

		private void ProcessUpdatedContacts(EnumUpdatedContactsRequest.JSONResult updatedEnumeration)
		{
			foreach (var id in updatedEnumeration.Changes)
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

			Datasource.DeleteContact(this, foundContact);
		}

		/// <summary>
		/// Deletes a contact
		/// </summary>
		/// <param name="contact">The contact to delete</param>
		public void DeleteContact(ReadonlyContactData contact)
		{
			Exec(() =>
			{
				m_Contacts.DeleteContactData(contact);
			});
		}

		/// <summary>
		/// Adds a new source account that contact data can come from
		/// </summary>
		/// <param name="parameters">The details of the source account</param>
		/// <returns>The new account</returns>
		public SourceAccountData AddSourceAccount(SourceAccountParameters parameters)
		{
			if (IsSourceAccountLimitReached(parameters))
			{
				Trace.Instance.WriteLine(Language.ContactsDatasourceCantAddOutlookBecause + parameters.Source + Language.ContactsDatasourceManuallyAdd);
				return null;
			}

			return Exec(() =>
			{
				return AddServerSourceAccount(parameters);
			});
		}

		private static bool IsSourceAccountLimitReached(SourceAccountParameters parameters)
		{
			return parameters.Source < SourceAccountImportType.ImportFile;
		}

		/// <summary>
		/// Deletes a source accounts
		/// </summary>
		/// <param name="source">The source to delete</param>
		public void DeleteSourceAccount(ReadonlySourceAccountData source)
		{
			Exec(() =>
			{
				m_Contacts.DeleteAccount(source);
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
			enumerationContacts.UnionWith(contacts.Select((t) => t.ServerId));
			List<string> idsNeedingImages = enumerationContacts.Select((t) => t).ToList();
			for (int i = 0; i < idsNeedingImages.Count; i += MaxContactsToTransmit)
			{
				result = FetchContactImagesBatch(idsNeedingImages.Skip(i).Take(MaxContactsToTransmit), result);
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
			imageRequest.SetContactsToRequest(subsetIds);

			var jsonImageResult = SendRequest(imageRequest);
			if (jsonImageResult == null)
			{
				result.Completed = (MaxContactsToTransmit == 0);
				return result;
			}
			result = MergeImageResults(result, jsonImageResult);

			return result;
		}

		private static ContactSyncResult MergeImageResults(ContactSyncResult result, GetContactImagesRequest.JSONResult jsonImageResult)
		{
			return jsonImageResult.Contacts.Aggregate(result, LoadContactImages);
		}
	}
}
