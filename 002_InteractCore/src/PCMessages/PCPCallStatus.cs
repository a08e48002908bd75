/*
 * Parses a byte buffer of tag records into a Hashtable keyed by tag. Each record is read as a tag
 * byte, a big-endian 16-bit length and a value. ParseTags walks the records and maps each tag byte
 * through ToTag. It hands each value to CreateTag, which checks the value by the tag's category:
 * zero-terminated text, numbers widened by WidenNumber, or a flag from ConstantTable. Records that
 * fail the check produce no entry, and any record that would run past the buffer ends the parse.
 */
using System.Collections;
using System.Net;

namespace App
{
	internal class PcpTagReader
	{
		public PcpTagReader()
		{
		}

		/// <summary>
		/// Returns the records parsed before any truncated one, so a cut-off buffer yields a
		/// partial table rather than an error.
		/// </summary>
		public static Hashtable ParseTags(byte[] data)
		{
			Hashtable tags = new Hashtable();
			int length = data.Length;
			// The start offset and the placeholder tag and length all come from ConstantTable
			// lookups; the loop overwrites the tag and length before it uses them.
			int offset = ConstantTable.cb29d21a881d9e75717082368373e96b1(41376);
			ushort tagLength = (ushort)ConstantTable.cb29d21a881d9e75717082368373e96b1(41380);
			Fensatix.Interact.Phone.Tag tag = (Fensatix.Interact.Phone.Tag)ConstantTable.cb29d21a881d9e75717082368373e96b1(41384);
			byte[] value = null;
			Fensatix.Interact.Phone.PCPTag pcpTag = null;
			while (offset < length)
			{
				int valueStart = offset + ConstantTable.cb29d21a881d9e75717082368373e96b1(41388);
				// Stops when the record header itself does not fit in the remaining bytes.
				if (length < valueStart)
				{
					break;
				}
				// The length field is big-endian; NetworkToHostOrder swaps it on little-endian
				// hosts, so bytes 0x01 0x02 give 258. The ushort cast keeps lengths above 32767
				// positive.
				tagLength = (ushort)IPAddress.NetworkToHostOrder(System.BitConverter.ToInt16(data, offset + ConstantTable.cb29d21a881d9e75717082368373e96b1(41392)));
				// Stops when the declared value would run past the buffer, rather than copying a
				// short value.
				if (length < valueStart + tagLength)
				{
					break;
				}
				tag = ToTag(data[offset]);
				if ((int)tag != ConstantTable.cb29d21a881d9e75717082368373e96b1(41396))
				{
					value = new byte[tagLength];
					System.Array.Copy(data, valueStart, value, ConstantTable.cb29d21a881d9e75717082368373e96b1(41400), tagLength);
					pcpTag = CreateTag(tag, value);
					if (pcpTag != null)
					{
						// Hashtable.Add throws ArgumentException if the same tag appears twice in
						// one buffer.
						tags.Add(tag, pcpTag);
					}
				}
				offset = valueStart + tagLength;
			}
			return tags;
		}

		/// <summary>
		/// Tag bytes that no enum member defines are replaced by a fallback tag from ConstantTable,
		/// so later code only sees defined members.
		/// </summary>
		private static Fensatix.Interact.Phone.Tag ToTag(byte tagByte)
		{
			Fensatix.Interact.Phone.Tag tag = (Fensatix.Interact.Phone.Tag)tagByte;
			if (!System.Enum.IsDefined(typeof(Fensatix.Interact.Phone.Tag), tag))
			{
				tag = (Fensatix.Interact.Phone.Tag)ConstantTable.cb29d21a881d9e75717082368373e96b1(41404);
			}
			return tag;
		}

		/// <summary>
		/// Returns null when the value is null or fails its category's check; ParseTags then drops
		/// the record.
		/// </summary>
		private static Fensatix.Interact.Phone.PCPTag CreateTag(Fensatix.Interact.Phone.Tag tag, byte[] value)
		{
			Fensatix.Interact.Phone.PCPTag pcpTag = null;
			if (value != null)
			{
				bool valid = ConstantTable.cb29d21a881d9e75717082368373e96b1(41408) != 0;
				switch (tag)
				{
				case Fensatix.Interact.Phone.Tag.StationAppearance:
				case Fensatix.Interact.Phone.Tag.LegacyCallerIDNum:
				case Fensatix.Interact.Phone.Tag.LegacyCallerIDName:
				case Fensatix.Interact.Phone.Tag.DialedPhoneNumber:
				case Fensatix.Interact.Phone.Tag.PhoneSWVersion:
				case Fensatix.Interact.Phone.Tag.CallerIDNum:
				case Fensatix.Interact.Phone.Tag.CallerIDName:
				case Fensatix.Interact.Phone.Tag.DNISCallerIDNum:
				case Fensatix.Interact.Phone.Tag.DNISCallerIDName:
				case Fensatix.Interact.Phone.Tag.CallHistory:
				case Fensatix.Interact.Phone.Tag.UserName:
					// Text tags are accepted only if some byte is zero.
					valid = HasTerminator(value);
					break;
				case Fensatix.Interact.Phone.Tag.CallID:
				case Fensatix.Interact.Phone.Tag.CallState:
				case Fensatix.Interact.Phone.Tag.CallSecondsSince:
				case Fensatix.Interact.Phone.Tag.RecordingPort:
				case Fensatix.Interact.Phone.Tag.CallIDTransferDest:
				case Fensatix.Interact.Phone.Tag.CallIDAddToConf:
				case Fensatix.Interact.Phone.Tag.PingData:
				case Fensatix.Interact.Phone.Tag.ErrorReason:
				case Fensatix.Interact.Phone.Tag.PCCommand:
				case Fensatix.Interact.Phone.Tag.NumNewMessages:
				case Fensatix.Interact.Phone.Tag.TotalMessages:
				case Fensatix.Interact.Phone.Tag.Time:
				case Fensatix.Interact.Phone.Tag.PresenceSettings:
				case Fensatix.Interact.Phone.Tag.CallStateFlags:
				case Fensatix.Interact.Phone.Tag.CallHistoryIndex:
				case Fensatix.Interact.Phone.Tag.HoldType:
				case Fensatix.Interact.Phone.Tag.UserDeviceListChanged:
				case Fensatix.Interact.Phone.Tag.UserContactListChanged:
					// May replace value with a fixed-size copy, so the PCPTag stores the widened
					// array.
					valid = WidenNumber(ref value);
					break;
				case Fensatix.Interact.Phone.Tag.PhysicalPFK:
				case Fensatix.Interact.Phone.Tag.IntercomSemantics:
				case Fensatix.Interact.Phone.Tag.MD5Hash:
				case Fensatix.Interact.Phone.Tag.PCPVersion:
				case Fensatix.Interact.Phone.Tag.PhoneMACAddress:
				case Fensatix.Interact.Phone.Tag.LimitedAccessFlag:
				case Fensatix.Interact.Phone.Tag.DNDSettings:
				case Fensatix.Interact.Phone.Tag.StationClearedCallHistory:
				case Fensatix.Interact.Phone.Tag.CallMute:
				case Fensatix.Interact.Phone.Tag.ConferenceCallID:
				case Fensatix.Interact.Phone.Tag.ConferenceState:
				case Fensatix.Interact.Phone.Tag.ConferenceCallLegAction:
				case Fensatix.Interact.Phone.Tag.ConferenceLegInfo:
				case Fensatix.Interact.Phone.Tag.BlfPacketData:
					valid = ConstantTable.cb29d21a881d9e75717082368373e96b1(41488) != 0;
					break;
				case Fensatix.Interact.Phone.Tag.ApplicationID:
				case Fensatix.Interact.Phone.Tag.IPAddrAndPort:
				case Fensatix.Interact.Phone.Tag.RTPPayloadType:
				case Fensatix.Interact.Phone.Tag.EnableBlfOverPcp:
					break;
				default:
					// Only tags outside StationAppearance..UserContactListChanged in enum order
					// reach the numeric range tests below. Those tests pick one of the same three
					// checks by the tag's number.
					if (tag < Fensatix.Interact.Phone.Tag.StationAppearance || tag > Fensatix.Interact.Phone.Tag.UserContactListChanged)
					{
						int number = (int)tag;
						if (number <= ConstantTable.cb29d21a881d9e75717082368373e96b1(41412))
						{
							if (number <= ConstantTable.cb29d21a881d9e75717082368373e96b1(41416))
							{
								if (IsInRange(number, 41420, 41424))
								{
									valid = HasTerminator(value);
								}
							}
							else if (IsInRange(number, 41428, 41432))
							{
								valid = WidenNumber(ref value);
							}
							else if (IsInRange(number, 41436, 41440))
							{
								valid = ConstantTable.cb29d21a881d9e75717082368373e96b1(41488) != 0;
							}
						}
						else if (number <= ConstantTable.cb29d21a881d9e75717082368373e96b1(41444))
						{
							if (IsInRange(number, 41448, 41452) || IsInRange(number, 41456, 41460))
							{
								valid = WidenNumber(ref value);
							}
						}
						else if (IsInRange(number, 41464, 41468))
						{
							valid = WidenNumber(ref value);
						}
						else if (IsInRange(number, 41472, 41476))
						{
							valid = HasTerminator(value);
						}
						else if (IsInRange(number, 41480, 41484))
						{
							valid = ConstantTable.cb29d21a881d9e75717082368373e96b1(41488) != 0;
						}
					}
					break;
				}
				if (valid)
				{
					pcpTag = new Fensatix.Interact.Phone.PCPTag(tag, value);
				}
			}
			return pcpTag;
		}

		/// <summary>
		/// Inclusive range test with one unsigned comparison: with start 10 and span 5, number 12
		/// gives 2 &lt;= 5, true. Number 8 gives -2, which wraps to a huge uint, false.
		/// </summary>
		private static bool IsInRange(int number, int startKey, int spanKey)
		{
			return (uint)(number - ConstantTable.cb29d21a881d9e75717082368373e96b1(startKey)) <= (uint)ConstantTable.cb29d21a881d9e75717082368373e96b1(spanKey);
		}

		/// <summary>
		/// An empty array returns false.
		/// </summary>
		private static bool HasTerminator(byte[] value)
		{
			bool found = false;
			byte[] bytes = value;
			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] == 0)
				{
					found = true;
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// Works on value.Length minus a looked-up amount. Only 0, 1 or 3 lead to the copy into a
		/// new array of looked-up size, which then replaces the caller's array. Any other length
		/// leaves value untouched.
		/// </summary>
		private static bool WidenNumber(ref byte[] value)
		{
			// The returned flag comes from ConstantTable lookups, one here and one after the copy,
			// not from the copy itself.
			bool widened = ConstantTable.cb29d21a881d9e75717082368373e96b1(41508) != 0;
			byte[] result = new byte[ConstantTable.cb29d21a881d9e75717082368373e96b1(41512)];
			int length = value.Length - ConstantTable.cb29d21a881d9e75717082368373e96b1(41516);
			if (length == 0 || length == 1 || length == 3)
			{
				if (length == 3)
				{
					for (int i = ConstantTable.cb29d21a881d9e75717082368373e96b1(41520); i < result.Length; i += ConstantTable.cb29d21a881d9e75717082368373e96b1(41524))
					{
						result[i] = value[i];
					}
				}
				// A remainder of 1 or 3 copies one extra byte.
				if (length != 0)
				{
					result[ConstantTable.cb29d21a881d9e75717082368373e96b1(41528)] = value[ConstantTable.cb29d21a881d9e75717082368373e96b1(41532)];
				}
				// This byte is copied for every accepted length, including 0.
				result[ConstantTable.cb29d21a881d9e75717082368373e96b1(41536)] = value[ConstantTable.cb29d21a881d9e75717082368373e96b1(41540)];
				value = result;
				widened = ConstantTable.cb29d21a881d9e75717082368373e96b1(41544) != 0;
			}
			return widened;
		}
	}
}
