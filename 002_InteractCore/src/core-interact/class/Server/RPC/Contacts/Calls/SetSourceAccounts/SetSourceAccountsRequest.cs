/*
 * Sends a SetSourceAccounts call to the contacts RPC endpoint and parses its JSON reply. A caller
 * sets Accounts and LastChangesetId, then calls Invoke. Invoke names the method, builds the URL
 * and initializes the base request before handing off to the base Invoke. The request body comes
 * from createContent, which serializes the accounts together with the changeset id as JSON. The
 * reply goes through generateObjects into Results, whose fields mirror the reply's JSON keys.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Utility;
using Fensatix.Utility;


namespace Fensatix.Interact.Server.RPC.Contacts
{
	public class SetSourceAccountsRequest : ContactsRpcServerRequest,
		ContactsRpcRequestWithSourceAccounts<SetSourceAccountsRequest.JSONResult>,
		ContactsRpcRequestWithChangesetId<SetSourceAccountsRequest.JSONResult>,
		ContactsRpcRequest<SetSourceAccountsRequest.JSONResult>
	{
        private const String CONTACTS_ADDIN_RPC = "/rpc/contacts/contacts.rpc";
        public const int CreateAccountId = -1;

        public String ContactsRequestMethod
        {
            get { return "SetSourceAccounts"; }
        }


        private String lastChangesetId;
        public String LastChangesetId
        {
            private get { return lastChangesetId; }
            set { lastChangesetId = value; }
        }

        private IEnumerable<ReadonlySourceAccountData> accounts;
        public IEnumerable<ReadonlySourceAccountData> Accounts
        {
            private get { return accounts; }
            set { accounts = value; }
        }

        private JSONResult jsonResults;
        public JSONResult Results
        {
            get { return jsonResults; }
            private set { jsonResults = value; }
        }

        
        public SetSourceAccountsRequest()
        {
        }


	// ----- Low-level overridden methods -----

		public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
		{
			// Method must be set before initialize, because the URL is built from it.
			Method = ContactsRequestMethod;

			// If base initialization with the login info fails, no request is sent and the caller
			// gets unknownError.
			if (!initialize(serverInfo))
			{
				return InvokeResult.unknownError;
			}

			return base.Invoke(handler);
		}

		//Return the URL request
		protected override String requestDetails(String user, String pwd)
		{
			// The credentials are not used here; the request details are just the URL set in
			// initialize, for example "/rpc/contacts/contacts.rpc?SetSourceAccounts".
			return URL;
		}

		protected override byte[] createContent()
		{
			MemoryStream memStream = new MemoryStream();
			// Accounts and LastChangesetId have private getters, so callers can only supply them
			// by setting them before the body is built; both are passed through as they are, null
			// included.
			JSONSourceAccounts sourceAccounts = new JSONSourceAccounts(Accounts, LastChangesetId);
			new DataContractJsonSerializer(typeof(JSONSourceAccounts)).WriteObject(memStream, sourceAccounts);
			byte[] bytes = memStream.ToArray();
			Trace.Instance.TraceVerbose("SetSourceAccounts input JSON: " + CharacterEncoder.GetString(bytes));
			return bytes;
		}

		protected override bool generateObjects(byte[] bytes)
		{
			Trace.Instance.TraceVerbose("SetSourceAccounts output JSON: " + CharacterEncoder.GetString(bytes));

			bool foundResults = false;

			MemoryStream ms = new MemoryStream(bytes);
			DataContractJsonSerializer jsonSer = new DataContractJsonSerializer(typeof(JSONResult));

			ms.Position = 0;
			try
			{
				// A reply that fails to parse is logged below and yields false; Results then keeps
				// whatever value it held before this call.
				Results = (JSONResult)jsonSer.ReadObject(ms);
				// A JSON null reply deserializes to null, so it also counts as no results.
				if (Results != null)
				{
					foundResults = true;
				}
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError("ERROR: Can't deserialize SetSourceAccounts output: " + CharacterEncoder.GetString(bytes));
				Trace.Instance.TraceError("Exception: " + ex.Message);
			}

			return foundResults;
		}

		[DataContract]
		public class JSONResult
		{
			[DataMember(Name = "status")]
			public String Status { get; set; }
			[DataMember(Name = "changesetId")]
			public String ChangesetId { get; set; }
			[DataMember(Name = "accounts")]
			public JSONResultSourceAccount[] Accounts { get; set; }
			[DataMember(Name = "reasonCode")]
			public String ReasonCode { get; set; }
			[DataMember(Name = "reason")]
			public String Reason { get; set; }
		}

		[DataContract]
		public class JSONResultSourceAccount
		{
			[DataMember(Name = "requestStatus")]
			public String RequestStatus { get; set; }
			/// <summary>
			/// Id is an int, so an account entry without an "id" key deserializes as 0.
			/// </summary>
			[DataMember(Name = "id")]
			public int Id { get; set; }
		}

		// ----- Class Specific Helpers -----

		// -- Called only by the Invoke method above. Used as a mechanism
		// -- to begin building the request
		private Boolean initialize(ServerLoginInfo serverInfo)
		{

			// The method name becomes the whole query string, with no other parameters.
			URL = CONTACTS_ADDIN_RPC + "?" + Method;

			return base.Initialize(serverInfo);
		}

	}
}
