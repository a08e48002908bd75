/*
 * Holds the phone parameters as a data contract, with nullable members so absent keys stay null.
 * CallHistory, PhysicalKeys and AcdBusyReasons arrive as raw strings and are not parsed here. One
 * computed property turns the cell-phone dialing string into a three-state bool.
 */
using System.Runtime.Serialization;

namespace Fensatix.Interact.Phone
{
	[DataContract]
	public class PhoneParametersJson
	{
		[DataMember(Name = "CallHistoryDepth")]
		public int? CallHistoryDepth { get; set; }
		[DataMember(Name = "MyModelName")]
		public string ModelName { get; set; }
		[DataMember(Name = "MyProductDesc")]
		public string ProductDescription { get; set; }
		[DataMember(Name = "ClockMode")]
		public int? ClockMode { get; set; }
		[DataMember(Name = "PcpKeepAliveTime")]
		public int? PcpKeepAliveTime { get; set; }
		[DataMember(Name = "MaxAudioChannels")]
		public int? MaxAudioChannels { get; set; }
		[DataMember(Name = "MaxConferences")]
		public int? MaxConferences { get; set; }
		[DataMember(Name = "PhysicalKeys")]
		public string PhysicalKeys { get; set; }
		[DataMember(Name = "AcdBusyReasons")]
		public string AcdBusyReasons { get; set; }
		[DataMember(Name = "AcdBusyReasonStrtIdx")]
		public int? AcdBusyReasonStrtIdx { get; set; }
		[DataMember(Name = "CallHistory")]
		public string CallHistory { get; set; }
		[DataMember(Name = "CellPhoneDial")]
		public string StrCellPhoneDialingEnabled { get; set; }
		[DataMember(Name = "VoicemailEnabled")]
		public int? IsVoicemailEnabled { get; set; }
		[DataMember(Name = "DtmfFeedbackEnabled")]
		public int? DtmfFeedbackEnabled {get;set;}
		/// <summary>
		/// Has no DataMember attribute, so the data contract serializer neither reads nor writes
		/// it; it is derived each time from StrCellPhoneDialingEnabled.
		/// </summary>
		public bool? IsCellPhoneDialingEnabled
		{
			get
			{
				// Null or "" gives null, exactly "allow" gives true, and any other text gives
				// false, including "Allow", since the comparison is case-sensitive.
				return string.IsNullOrEmpty(StrCellPhoneDialingEnabled) ? 
					null as bool? : 
					StrCellPhoneDialingEnabled == "allow" ? 
					true :
					false;
			}
		}
	}
}
