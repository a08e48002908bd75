/*
 * Describes one call-history record as a data contract, mapping each JSON key named in its
 * DataMember attribute onto a property. Every member is a nullable int or a string, so a key
 * missing from the payload leaves that property null instead of zero or false. Yes/no values such
 * as IsIntercom and CanDial stay integers here and are not converted to bool.
 */
using System.Runtime.Serialization;

namespace Fensatix.Interact.Phone
{
	[DataContract]
	public class CallHistoryEntryJson
	{
		[DataMember(Name = "HistoryIndex")]
		public int? HistoryIndex { get; set; }
		[DataMember(Name = "UniqueID")]
		public string UniqueId { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "Number")]
		public string Number { get; set; }
		[DataMember(Name = "DnisName")]
		public string DnisName { get; set; }
		[DataMember(Name = "DnisNumber")]
		public string DnisNumber { get; set; }
		[DataMember(Name = "CallType")]
		public string CallType { get; set; }
		[DataMember(Name = "CallTypeEnum")]
		public int? CallTypeEnum { get; set; }
		[DataMember(Name = "CallStatus")]
		public string CallStatus { get; set; }
		[DataMember(Name = "CallStatusEnum")]
		public int? CallStatusEnum { get; set; }
		/// <summary>
		/// Flags are kept as nullable integers, so callers must test the number themselves rather
		/// than read a bool.
		/// </summary>
		[DataMember(Name = "IsIntercom")]
		public int? IsIntercom { get; set; }
		[DataMember(Name = "IsLineAppearance")]
		public int? IsLineAppearance { get; set; }
		[DataMember(Name = "StartTime")]
		public int? StartTime { get; set; }
		[DataMember(Name = "Duration")]
		public int? Duration { get; set; }
		[DataMember(Name = "CanDial")]
		public int? CanDial { get; set; }
		[DataMember(Name = "Orbit")]
		public string Orbit { get; set; }
		[DataMember(Name = "Jitter")]
		public int? Jitter { get; set; }
		/// <summary>
		/// From here several property names differ from their JSON keys (AvgStationJitter,
		/// PacketsTx, PacketsRx), so search by the key string when tracing a payload field.
		/// </summary>
		[DataMember(Name = "AvgStationJitter")]
		public int? AverageStationJitter { get; set; }
		[DataMember(Name = "PacketLoss")]
		public int? PacketLoss { get; set; }
		[DataMember(Name = "AvgPacketLoss")]
		public int? AveragePacketLoss { get; set; }
		[DataMember(Name = "PacketsTx")]
		public int? PacketsSent { get; set; }
		[DataMember(Name = "PacketsRx")]
		public int? PacketsReceived { get; set; }
		[DataMember(Name = "ContactUid")]
		public string ContactUid { get; set; }
	}
}
