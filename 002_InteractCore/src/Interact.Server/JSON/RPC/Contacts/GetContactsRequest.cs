/*
 * Fetches full contact records for a set of contact UIDs from the server's contacts RPC servlet. A
 * caller assigns ContactUids and then calls Invoke, which sets the method name, builds the URL
 * from it and hands off to the base request. The createContent and generateObjects overrides
 * serialize the UIDs into a JSONRequest body and read the reply into a JSONResult with its
 * contacts, phone numbers and images. Phone number type strings in the reply are mapped to
 * PhoneNumberType through a static table that is shared by every instance.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server.RPC;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Data.Json;
using Newtonsoft.Json.Linq;
using Fensatix.Interact.Server.Core;
using Fensatix.Utility;
using Analytics;

namespace Fensatix.Interact.Server.RPC.Contacts
{
	public class GetContactsRequest : ContactsRpcServerRequest, ContactsRpcRequestWithContactIds<GetContactsRequest.JSONResult>
	{
		private const string CONTACT_SET_URL = "/rpc/contacts/contacts.rpc";

		IEnumerable<string> contactUids;

		// add reference to resulting data
		JSONResult results;

		public GetContactsRequest()
		{
		}

		/// <summary>
		/// The field initializer runs before the static constructor, so these fixed entries exist
		/// first and the constructor's writes can replace them.
		/// </summary>
		private static readonly Dictionary<string, PhoneNumberType> phoneNumberTypeMap = new Dictionary<string, PhoneNumberType>
        { 
            { "PAGER", PhoneNumberType.PAGER },
            { "CELL", PhoneNumberType.CELL },
            { "FAX", PhoneNumberType.FAX },
            { "PHONE", PhoneNumberType.PHONE },
            { "DIRECT", PhoneNumberType.DIRECT },
            { "PRIMARY", PhoneNumberType.PRIMARY },
            { "WORK", PhoneNumberType.WORK },
            { "HOME", PhoneNumberType.HOME }
        };

		/// <summary>
		/// Every string that SetContactsRequest.JSONPhoneNumber writes for a phone type is added
		/// here, so a number this client saved is read back as the same type.
		/// </summary>
		static GetContactsRequest()
		{
			// each type this client writes is read back as itself
			foreach (var written in SetContactsRequest.JSONPhoneNumber._PhoneNumberStrings)
			{
				// Indexer assignment replaces an existing key instead of throwing, so a written
				// string that matches a fixed entry overrides it.
				phoneNumberTypeMap[written.Value] = written.Key;
			}
		}

		/// <summary>
		/// Lookup uses the dictionary's default, case-sensitive string comparer, so "cell" gives
		/// Unknown while "CELL" gives PhoneNumberType.CELL.
		/// </summary>
		private static PhoneNumberType type(string s)
		{
			if(!phoneNumberTypeMap.ContainsKey(s))
			{
				return PhoneNumberType.Unknown;
			}

			return phoneNumberTypeMap[s];
		}

		#region ContactsRpcRequest implementation

		public string ContactsRequestMethod
		{
			get { return "/getContacts"; }
		}

		public IEnumerable<string> ContactUids
		{
			// The getter is private because only createContent reads the UIDs; callers can only
			// supply them.
			private get { return contactUids; }
			set { contactUids = value; }
		}

		public JSONResult Results
		{
			get { return results; }
			private set { results = value; }
		}

		/// <summary>
		/// Method has to be set before initialize runs, because initialize copies it into the URL's
		/// query string.
		/// </summary>
		public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
		{
			Method = ContactsRequestMethod;

			if(!initialize(serverInfo))
			{
				return InvokeResult.NotInitialized;
			}

			return base.Invoke(handler);
		}

		#endregion

		#region JsonServerRequest implementation

		/// <summary>
		/// The request details are just the URL; the user and password arguments are ignored.
		/// </summary>
		protected override string requestDetails(string user, string pwd)
		{
			return URL;
		}

		protected override byte[] createContent()
		{
			// The UIDs are copied into an array at this point, so changes to the caller's sequence
			// after this line do not reach the request body.
			JSONRequest requestData = new JSONRequest(ContactUids);

			MemoryStream stream = new MemoryStream();
			DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));

			ser.WriteObject(stream, requestData);

			byte[] bytes = stream.ToArray();

			// The request body is logged before it is returned to the base request.
			LogRequest(bytes);

			return bytes;
		}

		protected override bool generateObjects(byte[] bytes)
		{
			// The method reports success only when deserialization finishes and yields a non-null
			// result.
			bool success = false;

			LogResponse(bytes);

	    MemoryStream stream = new MemoryStream(bytes);
	    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONResult));

	    stream.Position = 0;

	    try
	    {
		    // Results is set before the null check, so on a null result it stays null while
		    // success stays false.
		    Results = (JSONResult)ser.ReadObject(stream);

		    if(results != null)
		    {
			    success = true;
		    }
	    }
	    catch(Exception ex)
	    {
		    Trace.Instance.TraceError("Error deserializing " + CharacterEncoder.GetString(bytes));
		    Trace.Instance.TraceError(ex);
	    }

			return success;
		}

		#endregion

		private bool initialize(ServerLoginInfo serverInfo)
		{
			// With Method "/getContacts" the URL ends in
			// "/rpc/contacts/contacts.rpc?method=/getContacts", after whatever SERVLET_PATH_PREFIX
			// holds.
			URL = SERVLET_PATH_PREFIX + CONTACT_SET_URL + "?method=" + Method;

			// perform initialization in base class
			return base.Initialize(serverInfo);
		}

		#region Json objects

		[DataContract]
		class JSONRequest
		{
			[DataMember(Name="contactUIDs")]
			internal string[] ContactUids;

			internal JSONRequest(IEnumerable<string> uids)
			{
				ContactUids = uids.ToArray();
			}
		}

		[DataContract]
		public class JSONResult
		{
			public JSONResult() {}

			[DataMember(Name="status")]
			public string			Status			{ get; set; }

			[DataMember(Name="sourceAccounts")]
			public JSONSourceAccounts SourceAccounts		{ get; set; }

			[DataMember(Name="contacts")]
			public JSONContact[]	Contacts		{ get; set; }

			[DataMember(Name="reasonCode")]
			public string			ReasonCode		{ get; set; }

			[DataMember(Name="reason")]
			public string			Reason			{ get; set; }
		}

		[DataContract]
		public class JSONContact
		{
			public JSONContact() {}

			[DataMember(Name="requestStatus")]
			public string		RequestStatus		{ get; set; }

			[DataMember(Name="UID")]
			public string		Uid					{ get; set; }

			[DataMember(Name="changesetId")]
			public string		ChangesetId			{ get; set; }

			[DataMember(Name="firstName")]
			public string		FirstName			{ get; set; }

			[DataMember(Name="middleName")]
			public string		MiddleName			{ get; set; }

			[DataMember(Name="lastName")]
			public string		LastName			{ get; set; }

			[DataMember(Name="namePrefix")]
			public string		Prefix				{ get; set; }

			[DataMember(Name="nameSuffix")]
			public string		Suffix				{ get; set; }

			[DataMember(Name="nickname")]
			public string		Nickname			{ get; set; }

			[DataMember(Name="organizationName")]
			public string		OrganizationName	{ get; set; }

			/// <summary>
			/// The field is a plain int, so when the reply leaves it out it reads as 0, which is
			/// the first entry in PhoneNumbers.
			/// </summary>
			[DataMember(Name="defaultNumberIndex")]
			public int			DefaultNumberIndex	{ get; set; }

			[DataMember(Name="phoneNumbers")]
			public JSONPhoneNumber[]	PhoneNumbers	{ get; set; }

			[DataMember(Name="image")]
			public JSONContactImage	Image				{ get; set; }

			[DataMember(Name="isFavorite")]
			public bool			IsFavorite				{ get; set; }

			[DataMember(Name="voicemailEnabled")]
			public bool			VoicemailEnabled		{ get; set; }

			[DataMember(Name="vmail")]
			public string		Vmail					{ get; set; }

			[DataMember(Name="sourceAccountId")]
			public int			SourceAccountId			{ get; set; }

			[DataMember(Name="sourceGUID")]
			public string		SourceGuid				{ get; set; }

			[DataMember(Name="linkPrompts")]
			public bool			LinkPrompts				{ get; set; }

			/// <summary>
			/// The field is nullable so that a missing field can be told apart from an explicit
			/// false.
			/// </summary>
			[DataMember(Name="bCanSetImage")]
			public bool? BoolCanSetImage { get; set; }

			/// <summary>
			/// A missing bCanSetImage defaults to true. For example, a reply without the field
			/// gives null here and CanSetImage returns true, while "bCanSetImage":false gives
			/// false.
			/// </summary>
			public bool CanSetImage
			{
				get
				{
					bool? val = BoolCanSetImage;
					return (val == null) ? true : (bool)val;
				}
			}

			[DataMember(Name = "parkable")]
			public bool? BoolParkable { get; set; }

			/// <summary>
			/// Parkable follows the same rule: it is true unless the reply explicitly sends false.
			/// </summary>
			public bool Parkable
			{
				get
				{
					bool? val = BoolParkable;
					return (val == null) ? true : (bool)val;
				}
			}

			[DataMember(Name = "notifyOnPark")]
			public bool? BoolNotifyOnPark { get; set; }

			/// <summary>
			/// NotifyOnPark follows the same rule: it is true unless the reply explicitly sends
			/// false.
			/// </summary>
			public bool NotifyOnPark
			{
				get
				{
					bool? val = BoolNotifyOnPark;
					return (val == null) ? true : (bool)val;
				}
			}
		}

		[DataContract]
		public class JSONPhoneNumber : CommonPhoneNumberFormat
		{
			public JSONPhoneNumber() {}

			[DataMember(Name="numberType")]
			public string TextType { get; set; }
		
			/// <summary>
			/// Type is worked out on every read from TextType through the shared map, and a string
			/// that is not in the map gives PhoneNumberType.Unknown.
			/// </summary>
			public PhoneNumberType Type { get { return type(TextType); } }
		
			[DataMember(Name="numberTypeLabel")]
			public string Label { get; set; }
		
			[DataMember(Name="number")]
			public string PhoneNumber { get; set; }

			[DataMember(Name="original")]
			public string OriginalNumber { get; set; }

			[DataMember(Name="speedDialDestination")]
			public string SpeedDialDestination { get; set; }
		}

		[DataContract]
		public class JSONContactImage
		{
			public JSONContactImage() {}

			[DataMember(Name="UID")]
			public string Uid { get; set;}

			/// <summary>
			/// This is the size of the image's base64 form as the server reports it; the image data
			/// itself is not part of this record.
			/// </summary>
			[DataMember(Name="base64SizeInBytes")]
			public int Base64SizeInBytes { get; set;}

			[DataMember(Name="originalHash")]
			public string OriginalHash { get; set;}

			[DataMember(Name="originalVersion")]
			public int OriginalVersion { get; set; }
		}

		#endregion
	}
}
