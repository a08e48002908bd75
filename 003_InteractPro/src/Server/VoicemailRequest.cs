using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// The server's voicemail service for the logged on user: lists the messages, downloads the recording of one,
	/// marks messages read or new, deletes messages.
	/// Requests {"id":n} or {"ids":[n,..],"read":bool}; replies {"result":"success","voicemails":[..]} or {"result":"success","audio":"base64"},
	/// else a reasonCode and reason.
	/// </summary>
	public class VoicemailRequest : RPCServerRequest
	{
		public const string ListMethod = "getVoicemails";
		public const string AudioMethod = "getVoicemailAudio";
		public const string MarkMethod = "markVoicemails";
		public const string DeleteMethod = "deleteVoicemails";
		const string strUrl = "/rpc/amds/voicemail.rpc";
		const string strSuccess = "success";

		[DataContract]
		public class Message
		{
			[DataMember(Name = "id")]
			public long Id { get; set; }

			[DataMember(Name = "callerNumber")]
			public string CallerNumber { get; set; }

			[DataMember(Name = "callerName")]
			public string CallerName { get; set; }

			/// <summary>When the message was left, in seconds since 1 January 1970 (UTC).</summary>
			[DataMember(Name = "received")]
			public long Received { get; set; }

			[DataMember(Name = "read")]
			public bool Read { get; set; }

			[DataMember(Name = "lengthMs")]
			public long LengthMs { get; set; }
		}

		[DataContract]
		public class JSONResult
		{
			[DataMember(Name = "result")]
			internal string Result { get; set; }

			[DataMember(Name = "reason")]
			public string Reason { get; set; }

			[DataMember(Name = "voicemails")]
			public List<Message> Voicemails { get; set; }

			[DataMember(Name = "audio")]
			public string Audio { get; set; }

			public bool Success
			{
				get { return Result == strSuccess; }
			}
		}

		[DataContract]
		private class JSONRequest
		{
			[DataMember(Name = "id", EmitDefaultValue = false)]
			internal long Id;

			[DataMember(Name = "ids", EmitDefaultValue = false)]
			internal long[] Ids;

			[DataMember(Name = "read")]
			internal bool Read;
		}

		private readonly JSONRequest request = new JSONRequest();

		public VoicemailRequest(string method)
		{
			Method = method;
		}

		public JSONResult Results { get; private set; }

		/// <summary>The message whose recording is asked for.</summary>
		public long Id
		{
			set { request.Id = value; }
		}

		/// <summary>The messages to mark or delete.</summary>
		public long[] Ids
		{
			set { request.Ids = value; }
		}

		/// <summary>Marks read (true) or new (false).</summary>
		public bool Read
		{
			set { request.Read = value; }
		}

		/// <summary>
		/// Send with the login given; Success only when the server did what was asked
		/// </summary>
		public InvokeResult Send(ServerLoginInfo login)
		{
			URL = strUrl + "?method=" + Method;
			if (!Initialize(login))
				return InvokeResult.InitializationError;

			InvokeResult result = base.Invoke(null);
			if (result == InvokeResult.Success && (Results == null || !Results.Success))
			{
				Trace.Instance.TraceWarning(Method + " refused: " + (Results == null ? string.Empty : Results.Reason));
				result = InvokeResult.Failure;
			}
			return result;
		}

		protected override byte[] createContent()
		{
			MemoryStream mem = new MemoryStream();
			new DataContractJsonSerializer(typeof(JSONRequest)).WriteObject(mem, request);
			return mem.ToArray();
		}

		protected override bool generateObjects(byte[] bytes)
		{
			try
			{
				Results = (JSONResult)new DataContractJsonSerializer(typeof(JSONResult)).ReadObject(new MemoryStream(bytes));
			}
			catch (Exception)
			{
				Trace.Instance.TraceError("Invalid JSON response from server: " + CharacterEncoder.GetString(bytes));
			}
			return Results != null;
		}
	}
}
