/*
 * Holds a tool activation record whose fields are serialized through DataContract, with Guid
 * written as swInstallationId. The constructor maps a known device GUID to a short product name in
 * ProductID, and FindProductId checks a description against those same names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Fensatix.Interact.Data
{
	[DataContract]
	internal class ToolActivation
	{
		[IgnoreDataMember]
		private static readonly Dictionary<string, string> DeviceNameToID = new Dictionary<string, string> {
			{ "CA3C37B6-BD3B-47D8-9B19-3CA79CF7B178", "PHONE" },
			{ "C019B2BB-0D38-48B2-8182-5F3A87460AE3", "PCP" },
		};

		[DataMember]
		internal string ProductID;
		[DataMember(Name = "swInstallationId")]
		internal string Guid;
		[DataMember]
		internal string LicenseKey;
		[DataMember]
		internal int LicenseSlot;

		/// <summary>
		/// Lookup uses the upper-cased GUID, so lower-case input still matches. An unknown GUID is
		/// stored exactly as passed, without upper-casing, and a null one throws on ToUpper.
		/// </summary>
		internal ToolActivation(string deviceGuid)
		{
			string type = string.Empty;
			if(DeviceNameToID.TryGetValue(deviceGuid.ToUpper(), out type))
			{
				ProductID = type;
			}
			else
			{
				ProductID = deviceGuid;
			}
		}

		[DataMember]
		internal string ProductDesc
		{
			get;
			set;
		}

		[DataMember]
		internal string DeviceDesc
		{
			get;
			set;
		}

		[DataMember]
		internal string Features
		{
			get;
			set;
		}

		internal static string FindProductId(string description)
		{
			string id = string.Empty;
			if(DeviceNameToID.ContainsValue(description))
			{
				id = DeviceNameToID.FirstOrDefault(pair => pair.Value == description).Value;
			}

			return id;
		}
	}

}
