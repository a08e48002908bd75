/*
 * Sends a contacts-saving RPC to the server as JSON and reads back a JSONSetContactsResult. The
 * caller assigns Contacts and then calls Invoke. Invoke sets the method name, builds the URL from
 * it and initializes the base request with the login info before handing off to base.Invoke.
 * createContent and generateObjects override base hooks. The first turns each contact into a
 * nested JSONContact and JSONPhoneNumber shape and serializes it. The second parses the reply into
 * Results.
 */
namespace Fensatix.Interact.Server.RPC.Contacts
{
	using Fensatix.Interact.Data;
	using Fensatix.Interact.Data.Contacts;
	using Fensatix.Interact.Server;
	using Fensatix.Interact.Server.RPC;
	using Fensatix.Interact.Utility;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;
	using Trace = Fensatix.Utility.Trace;

	public class SetContactsRequest : ContactsRpcServerRequest, ContactsRpcRequestWithContacts<JSONSetContactsResult>
	{
		private const string RPC_SET_CONTACTS_URL = "/rpc/contacts/contacts.rpc";

		public SetContactsRequest()
		{
		}

		public string ContactsRequestMethod { get { return "SetContacts"; } }

		/// <summary>
		/// Read only inside this class, by createContent, so it must be assigned before Invoke.
		/// </summary>
		private IEnumerable<ReadonlyContactDataWithDirtyFlag> _contacts;

		public IEnumerable<ReadonlyContactDataWithDirtyFlag> Contacts
		{
			private get { return _contacts; }
			set { _contacts = value; }
		}

		private JSONSetContactsResult _results;

		public JSONSetContactsResult Results
		{
			get { return _results; }
			private set { _results = value; }
		}

		public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
		{
			// Method has to be set first, because Initalize builds the URL from it.
			this.Method = ContactsRequestMethod;
			if (!this.Initalize(serverInfo))
			{
				return InvokeResult.Failed;
			}

			return base.Invoke(handler);
		}

		/// <summary>
		/// User and password are ignored, so the request details are just the URL that Initalize
		/// built.
		/// </summary>
		protected override string requestDetails(string user, string pwd)
		{
			return this.URL;
		}

		protected override byte[] createContent()
		{
			// Contacts is passed to LINQ Select, so a null collection throws ArgumentNullException
			// here.
			var createReq = new JSONRequest(Contacts);

			var serializer = new DataContractJsonSerializer(typeof(JSONRequest));

			var mem = new MemoryStream();
			serializer.WriteObject(mem, createReq);

			var bytes = mem.ToArray();

			LogRequest(bytes);

			return bytes;
		}

		protected override bool generateObjects(byte[] bytes)
		{
			bool retval = false;

			// The response is logged before parsing, so even bodies that fail to parse are
			// recorded.
			LogResponse(bytes);

			var mem = new MemoryStream(bytes);

			var serializer = new DataContractJsonSerializer(typeof(JSONSetContactsResult));

			mem.Position = 0;
			try
			{
				// A null parse result leaves retval false. If ReadObject throws, Results keeps its
				// earlier value, the raw JSON and the error message are traced, and false is
				// returned.
				this.Results = (JSONSetContactsResult)serializer.ReadObject(mem);

				if (this.Results != null)
				{
					retval = true;
				}
			}
			catch (System.Exception e)
			{
				// Trace an error if the set contacts fails
				Trace.Instance.TraceError("SetContacts Failed: JSON " + CharacterEncoder.GetString(bytes));
				Trace.Instance.TraceError("SetContacts Failed: Error " + e.Message);
			}

			return retval;
		}

		private bool Initalize(ServerLoginInfo serverInfo)
		{
			// With Method "SetContacts", the URL becomes "/rpc/contacts/contacts.rpc/SetContacts".
			this.URL = RPC_SET_CONTACTS_URL + "/" + this.Method;

			return base.Initialize(serverInfo);
		}

		[DataContract]
		private class JSONRequest
		{
			internal JSONRequest(IEnumerable<ReadonlyContactDataWithDirtyFlag> contacts)
			{
				this.Contacts = contacts.Select((contact) => new JSONContact(contact)).ToArray();
			}

			[DataMember(Name = "contacts")]
			internal JSONContact[] Contacts;
		}

		[DataContract]
		private class JSONContact
		{
			public JSONContact(ReadonlyContactDataWithDirtyFlag contact)
			{
				// A contact whose ServerUid is null, empty or whitespace is sent with the UID
				// "NEW".
				this.Uid = (string.IsNullOrWhiteSpace(contact.ServerUid)) ? "NEW" : contact.ServerUid;
				this.ChangesetId = contact.ChangesetId;
				// Null name and organization fields are sent as empty strings rather than JSON
				// nulls.
				this.FirstName = contact.FirstName ?? string.Empty;
				this.MiddleName = contact.MiddleName ?? string.Empty;
				this.LastName = contact.LastName ?? string.Empty;
				this.Prefix = contact.Prefix ?? string.Empty;
				this.Suffix = contact.Suffix ?? string.Empty;
				this.Nickname = contact.Nickname ?? string.Empty;
				this.OrganizationName = contact.Organization ?? string.Empty;

				this.NotifyOnPark = contact.NotifyOnPark;

				this.PhoneNumbers = contact.PhoneNumbers.Select((n) => new JSONPhoneNumber(n)).ToArray();

				// Gives the position of the first phone entry whose number equals the default
				// number. For example, numbers [A, B] with default B gives 1. No default gives -1.
				// A default matching no entry also gives -1, since FirstOrDefault returns null and
				// the array holds no nulls.
				this.DefaultNumberIndex = contact.DefaultNumber == null ? -1 : System.Array.IndexOf(this.PhoneNumbers, this.PhoneNumbers.FirstOrDefault((n) => n.PhoneNumber == contact.DefaultNumber.PhoneNumber));

				// The image is left null, and so dropped from the JSON, when the source shares
				// images and the image is not dirty. In every other case the image is sent.
				this.Image = contact.Source.ImagesShared && !contact.ImageDirty ? null : new JSONImage(contact.Image);
				this.IsFavorite = contact.IsFavorite;
				this.VoicemailEnabled = contact.VoiceMailEnabled;
				this.SourceAccountId = contact.Source.Id;
				this.SourceGuid = contact.SourceGuid;
			}

			[DataMember(Name = "UID")]
			internal string Uid;

			[DataMember(Name = "changesetId")]
			internal string ChangesetId;

			[DataMember(Name = "firstName")]
			internal string FirstName;

			[DataMember(Name = "middleName")]
			internal string MiddleName;

			[DataMember(Name = "lastName")]
			internal string LastName;

			[DataMember(Name = "namePrefix")]
			internal string Prefix;

			[DataMember(Name = "nameSuffix")]
			internal string Suffix;

			[DataMember(Name = "nickname")]
			internal string Nickname;

			[DataMember(Name = "organizationName")]
			internal string OrganizationName;

			[DataMember(Name = "defaultNumberIndex")]
			internal int DefaultNumberIndex;

			[DataMember(Name = "phoneNumbers")]
			internal JSONPhoneNumber[] PhoneNumbers;

			/// <summary>
			/// With EmitDefaultValue false, a null Image leaves out the "image" key entirely.
			/// </summary>
			[DataMember(EmitDefaultValue = false, Name = "image")]
			internal JSONImage Image;

			[DataMember(Name = "isFavorite")]
			internal bool IsFavorite;

			[DataMember(Name = "voicemailEnabled")]
			internal bool VoicemailEnabled;

			[DataMember(Name = "sourceAccountId")]
			internal int SourceAccountId;

			[DataMember(Name = "sourceGUID")]
			internal string SourceGuid;

			/// <summary>
			/// Unlike its sibling members, this one is a property, but it is serialized the same
			/// way under "notifyOnPark".
			/// </summary>
			[DataMember(Name = "notifyOnPark")]
			public bool NotifyOnPark { get; set; }
		}

		[DataContract]
		internal class JSONPhoneNumber
		{
			public JSONPhoneNumber(ReadonlyContactPhoneNumberData number)
			{
				// A non-empty TextType wins. Otherwise the enum is looked up in
				// _PhoneNumberStrings, and a Type value missing from that table throws
				// KeyNotFoundException.
				this.Type = !string.IsNullOrEmpty(number.TextType) ? number.TextType : _PhoneNumberStrings[number.Type];
				this.Label = number.Label;
				this.PhoneNumber = number.PhoneNumber;
				// When no original number is known, the current number is sent as the original.
				this.OriginalNumber = number.OriginalNumber ?? number.PhoneNumber;
			}

			/// <summary>
			/// Maps each PhoneNumberType to the lowercase string sent as numberType.
			/// </summary>
			internal static readonly Dictionary<PhoneNumberType, string> _PhoneNumberStrings = new Dictionary<PhoneNumberType, string>
				{
					{ PhoneNumberType.Home, "home" },
					{ PhoneNumberType.Work, "work" },
					{ PhoneNumberType.Mobile, "mobile" },
					{ PhoneNumberType.Fax, "fax" },
					{ PhoneNumberType.Pager, "pager" },
					{ PhoneNumberType.Voip, "voip" },
					{ PhoneNumberType.Text, "text" },
					{ PhoneNumberType.Video, "video" },
					{ PhoneNumberType.Extension, "extension" },
					{ PhoneNumberType.Voicemail, "voicemail" },
					{ PhoneNumberType.Other, "other" }
				};

			[DataMember(Name = "numberType")]
			internal string Type;

			[DataMember(Name = "numberTypeLabel")]
			internal string Label;

			[DataMember(Name = "number")]
			internal string PhoneNumber;

			[DataMember(Name = "original")]
			internal string OriginalNumber;
		}
	}
}
