using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// BLF Node class.  This is the base node, and must be inherited for every node that is needed.
	/// </summary>
	public class BLFNode : IBLFNode
	{
		/// <summary>
		/// protected List of tags.  This needs to be used by all classes that inherit from this classs.  The list can be set
		/// to the size of the number of tags in the child class.
		/// </summary>
		protected List<BLFTag> tags;

		/// <summary>
		/// Default CTOR for the node.
		/// </summary>
		public BLFNode()
		{
			tags = new List<BLFTag>();
			// ID stays null here, so Equals returns false and GetHashCode and == cannot be used
			// until an ID is set.
			this.Valid = false;
		}

		/// <summary>
		/// Node CTOR with a fixed ID.
		/// </summary>
		/// <param name="blfID">BLFID.</param>
		public BLFNode( BLFID blfID )
		{
			tags = new List<BLFTag>();
			this.ID = blfID;
			this.Valid = true;
		}

		/// <summary>
		/// Node CTOR with a fixed ID.
		/// </summary>
		/// <param name="id">UInt32.</param>
		public BLFNode( uint id )
			: this( new BLFID( id ) )
		{ }

		public BLFNode( String idString )
			: this( new BLFID( idString ) )
		{ }

		/// <summary>
		/// Creates a node from raw node data whose first two bytes are the node ID.
		/// </summary>
		/// <param name="data">Node data.</param>
		public static BLFNode CreateInstance( byte[] data )
		{
			var node = new BLFNode();
			// Null or one-byte input yields a node with no ID and Valid false. Otherwise only the
			// first two bytes are read, as a big-endian ID.
			if ( data != null && data.Length >= 2 )
			{
				node.setNodeID( data, 0, 2 );
				node.Valid = true;
				node.DataInitialized = true;
			}
			return node;
		}

		/// <summary>
		/// BLF ID.
		/// </summary>
		public BLFID ID { get; set; }

		/// <summary>
		/// Valid flag.  This only needs to be set if not a CORE node type.
		/// </summary>
		public bool Valid { get; set; }

		/// <summary>
		/// Flag indicating whether this node has its data parsed.
		/// </summary>
		protected bool DataInitialized
		{ get; set; }

		/// <summary>
		/// Distinct instances compare by ID alone. The left operand must have a non-null ID.
		/// </summary>
		public static bool operator ==( BLFNode a, BLFNode b )
		{
			// If both are null, or both are same instance, return true.
			if ( ReferenceEquals( a, b ) )
			{
				return true;
			}

			// If one is null, but not both, return false.
			if ( ( (object)a == null ) || ( (object)b == null ) )
			{
				return false;
			}

			// Return true if the fields match:
			return a.ID.Equals( b.ID );
		}

		public static bool operator !=( BLFNode a, BLFNode b )
		{
			return !( a == b );
		}

		/// <summary>
		/// Equals operator.  Returns if BLF ID matches the object's BLF ID.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <returns>True is this ID matches obj's ID.</returns>
		public override bool Equals( Object obj )
		{
			// A node without an ID is unequal to everything, itself included.
			var id = ID;
			if ( id != null )
			{
				var node = obj as BLFNode;
				BLFID testId;
				if ( obj is BLFNode )
				{
					testId = node.ID;
				}
				else
				{
					testId = null;
				}

				return id.Equals( testId );
			}

			// This node has no ID.
			return false;
		}

		public override int GetHashCode()
		{
			// This hashes the same value that Equals compares, so equal nodes share a hash. ID
			// must be set.
			return (int)ID.ID;
		}

		/// <summary>
		/// Parse tags virtual function.  Needs to be overloaded.  ALl overloaded functions need to have the NodeID parsed the tags.
		/// </summary>
		/// <param name="data">Data to parse.</param>
		protected virtual bool parseTags( byte[] data )
		{
			return false;
		}

		/// <summary>
		/// Create a nodeID from a byte array.  This used for 1, 2, and 4 byte node sizes.
		/// </summary>
		/// <param name="data">Byte array with data.</param>
		/// <param name="pos">Position in the data to start generation.</param>
		/// <param name="len">Length of the data.  Must be either 1, 2 or 4.</param>
		protected void setNodeID( byte[] data, int pos, int len )
		{
			ID = new BLFID( generateUint( data, pos, len ) );
		}

		/// <summary>
		/// Helper function to generate a UInt32 number.
		/// </summary>
		/// <param name="data">Byte array to parse.</param>
		/// <param name="pos">Position in byte array to start parsing.</param>
		/// <param name="len">Length to parse.</param>
		/// <returns>UInt32 number.</returns>
		protected uint generateUint( byte[] data, int pos, int len )
		{
			// Any length other than 1, 2 or 4 returns 0xFF without reading the data.
			UInt32 ret = 0xff;

			switch ( len )
			{
			case 1:
				ret = (UInt32)data[pos];
				break;
			case 2:
				// Big-endian: {0x01, 0x02} gives 0x0102 = 258.
				ret = (UInt32)data[pos] << 8 | data[pos + 1];
				break;
			case 4:
				ret = (UInt32)data[pos] << 24 | (UInt32)data[pos + 1] << 16 | (UInt32)data[pos + 2] << 8 | data[pos + 3];
				break;
			default:
				break;
			}

			return ret;
		}

		protected String generateString( byte[] tagData )
		{
			String ret = null;

			// Only one trailing zero byte is dropped. The array must not be empty.
			if ( tagData[tagData.Length - 1] == 0 )
			{
				ret = CharacterEncoder.GetString( tagData.Take( tagData.Length - 1 ).ToArray() );
			}
			else
			{
				ret = CharacterEncoder.GetString( tagData );
			}

			return ret;
		}
	}

	/// <summary>
	/// BLF Packet class.  This is the structure of an actual BLF packet.
	/// </summary>
	public partial class BLFPacket : IBLFPacket
	{
		/// <summary>
		/// BLF packet type.
		/// </summary>
		public enum PacketType : byte
		{
			/// <summary>
			/// Members count up from Invalid = 0, so Status is 1 and SBCAStatus is 16. Unknown
			/// shares the value 0 with Invalid.
			/// </summary>
			Invalid = 0, Status, Query, QResp, CallInfo, ServerStatus, ServerSub, ServerAck, UserInfo, UniCastSubscribe, UserDeviceStatus, MultisiteStatus, MultisiteDirectedParkStatus, ADTV,
			CallLogSinceReset, RawExtensionStatus, SBCAStatus, Unknown = Invalid,
		}

		public const int HeaderSize = 16;

		protected const ushort MagicID = 0xB1F;
		protected const byte BLFVersion = 16;
		protected const byte TypeMask = 0x0F;
		protected const byte RelayMask = 0x80;
		protected const byte RetransmitMask = 0x40;
		protected const byte ProxiedMask = 0x20;
		protected const byte SyncMask = 0x10;

		public bool Valid { get; private set; }

		public bool HasData { get; private set; }

		public List<IBLFNode> Nodes { get; set; }

		public System.Net.IPAddress SenderAddress { get; set; }

		/// <summary>
		/// Address of the packet's sender, as the packet parser names it.
		/// </summary>
		public System.Net.IPAddress IPAddress
		{
			get { return SenderAddress; }
			set { SenderAddress = value; }
		}

		/// <summary>
		/// Nodes of the packet, as the packet parser names them.
		/// </summary>
		public List<IBLFNode> RawNodes
		{
			get { return Nodes; }
			set { Nodes = value; }
		}

		public PacketType Type { get; private set; }

		protected byte Version { get; set; }

		protected bool IsRelay { get; private set; }

		protected bool IsRetransmit { get; private set; }

		protected bool IsProxy { get; private set; }

		protected bool IsSync { get; private set; }

		//UInt16 BLFPacketLength;
		//byte[4] SenderIP;
		//BLFNode[1..n] Nodes;

		//BLFNode Format:
		//byte[X] NodeID
		//UInt16 NodeSize
		//byte[NodeSize] Node (must be greater than 4 bytes)

		//BLFTag Format Type 0:
		//byte TagID
		//byte[2] TagSize, size of Tag 
		//byte[X] Tag Data
		//Note: tag length includes tag ID and the length bytes.

		public BLFPacket()
		{
		}

		/// <summary>
		/// BLFPacket CTOR.
		/// </summary>
		/// <param name="data">Packet data.</param>
		public BLFPacket( byte[] data )
		{
			Nodes = new List<IBLFNode>();

			// An early return leaves Type Invalid, every flag false, SenderAddress null and Nodes
			// empty.
			if ( data.Length < HeaderSize )
			{
				Valid = false;
				Trace.Instance.TraceVerbose( "BLF: Invalid BLF packet detected.  " + BitConverter.ToString( data ) );
				Trace.Instance.TraceVerbose( String.Format( "BLF: Packet is {0} bytes, minimum size is {1}.", data.Length, 16 ) );
				return;
			}

			Version = data[ 4 ];

			// Only the low nibble of byte 5 carries the type, so values run 0-15. SBCAStatus (16)
			// can never come from this byte.
			byte type = (byte)( (byte)data[ 5 ] & (byte)TypeMask );
			Type = convertType( type );

			// In byte 6, 0x80 is relay, 0x40 retransmit, 0x20 proxied and 0x10 sync. The low
			// nibble is not read.
			IsRelay = ( (byte)data[ 6 ] & (byte)RelayMask ) > 0;
			IsProxy = ( (byte)data[ 6 ] & (byte)ProxiedMask ) > 0;
			IsRetransmit = ( (byte)data[ 6 ] & (byte)RetransmitMask ) > 0;
			IsSync = ( (byte)data[ 6 ] & (byte)SyncMask ) > 0;

			// Bytes 8-9 hold a big-endian count of the bytes after the 16-byte header. For a
			// 40-byte datagram they must read 0x00 0x18 (24), or the length check below fails.
			int packetlength = data[ 8 ] << 8 | data[ 9 ];

			byte[] addr = new byte[4];

			Array.Copy( data, 10, addr, 0, 4 );
			// Bytes 10-13 carry the sender's IPv4 address in network order.
			SenderAddress = new System.Net.IPAddress( addr );

			HasData = packetlength > 0;

			// The packet is valid only when all of these hold: magic 0xB1F in bytes 2-3
			// (big-endian), version byte 16, a type accepted by convertType, and a length field
			// that matches the real size exactly.
			Valid = ( data.Length >= 16 )
				&& ( (UInt16)( data[ 2 ] << 8 | data[ 3 ] ) == MagicID )
				&& ( Version == BLFVersion )
				&& ( Type != PacketType.Invalid )
				&& ( packetlength + 16 == data.Length );

			if ( !Valid )
			{
				Trace.Instance.TraceVerbose( "BLF: Invalid BLF packet detected.  " + BitConverter.ToString( data ) );

				if ( data.Length < 16 )
				{
					Trace.Instance.TraceVerbose( String.Format( "BLF: Packet is {0} bytes, minimum size is {1}.", data.Length, 16 ) );
				}

				if ( (UInt16)( data[ 2 ] << 8 | data[ 3 ] ) != MagicID )
				{
					Trace.Instance.TraceVerbose( String.Format( "BLF: Incorrect packet magic. {0:x2} actual, {1:x2} expected.", (UInt16)( data[ 2 ] << 8 | data[ 3 ] ), MagicID ) );
				}

				if ( Version != BLFVersion )
				{
					Trace.Instance.TraceVerbose( String.Format( "BLF: Incorrect packet version.  {0} actual, {1} expected.", Version, BLFVersion ) );
				}

				if ( Type == PacketType.Invalid )
				{
					Trace.Instance.TraceVerbose( String.Format( "BLF: Invalid packet type.  {0}", type ) );
				}

				if ( packetlength + 16 != data.Length )
				{
					Trace.Instance.TraceVerbose( String.Format( "BLF: Packet length is {0}, expected {1}.", packetlength + 16, data.Length ) );
				}
			}
			else
			{
				String pktFlags = HasData ? String.Empty : "No Data";
				// HasData is false when the header's length field is zero, meaning the packet
				// carries no nodes.
				Trace.Instance.TraceChatter( String.Format( "BLF: Received {0} packet. {1} [{2}]", pktFlags, Type, BitConverter.ToString( data ) ) );
			}
		}

		/// <summary>
		/// True if these packet has received a BLF packet with the originating IP 0.0.0.0.
		/// </summary>
		/// <param name="ip">IP to be validated.</param>
		/// <returns>True if this packet has this IP, has been received from an any (0.0.0.0) IP, or if the 
		/// packet is not valid.</returns>
		public bool MatchingIP( System.Net.IPAddress ip )
		{
			return Valid ? ip.Equals( SenderAddress ) || ip.Equals( System.Net.IPAddress.Any ) || System.Net.IPAddress.Any.Equals( SenderAddress ) : true;
		}

		public bool IsRelayPacket( System.Net.IPAddress senderIP )
		{
			// This is true only when the relay flag is set and the caller's address equals the
			// sender in the header.
			return IsRelay ? senderIP.Equals( SenderAddress ) : false;
		}

		public bool IsProxyPacket( System.Net.IPAddress senderIP )
		{
			return IsProxy ? senderIP.Equals( SenderAddress ) : false;
		}

		/// <summary>
		/// Convert type function.  Converts the actual type into the enumeration.
		/// </summary>
		/// <param name="type">Requested type to convert.</param>
		/// <returns>Converted BLFPacket type enumeration.</returns>
		protected PacketType convertType( byte type )
		{
			// Any type not listed below maps to Invalid, and the packet is then rejected. For
			// example, Query (2) and ServerSub (6) are refused here.
			PacketType t = PacketType.Invalid;

			switch ( (PacketType)type )
			{
			case PacketType.Status:
			case PacketType.CallInfo:
			case PacketType.QResp:
			case PacketType.ServerStatus:
			case PacketType.UserDeviceStatus:
			case PacketType.UserInfo:
			case PacketType.MultisiteStatus:
			case PacketType.MultisiteDirectedParkStatus:
				t = (PacketType)type;
				break;
			default:
				break;
			}

			return t;
		}

		internal static void MaskHeaderBytes( byte[] data )
		{
			// Clears the retransmit bit (0x40) and sets the relay bit (0x80) in byte 6, leaving
			// the other bits as they are. For example, 0x50 becomes 0x90. The array must hold at
			// least 7 bytes.
			data[ 6 ] &= 0xBF;
			data[ 6 ] |= 128;
		}
	}

	/// <summary>
	/// BLF status tag.  This class is used only by the BLF library, as its the common argument used
	/// by the notification event.  Partners and customers should not need to touch this class.
	/// </summary>
	public class BLFStatusEventArgs : EventArgs
	{
		/// <summary>
		/// CTOR.  All fields are final.
		/// </summary>
		/// <param name="nodes">Status nodes of the packet.</param>
		/// <param name="packetType">Packet type of these nodes.</param>
		public BLFStatusEventArgs( List<StatusNode> nodes, BLFPacket.PacketType packetType )
		{
			Nodes = nodes;
			m_PacketType = packetType;
		}

		/// <summary>
		/// True if the BLFStatusEventArgs has valid nodeIDs and tags.
		/// </summary>
		public bool HasStatus
		{
			// Nodes must be non-null. The constructor stores the caller's list as given.
			get { return Nodes.Count > 0; }
		}

		/// <summary>
		/// Status nodes list.
		/// </summary>
		public List<StatusNode> Nodes { get; private set; }

		/// <summary>
		/// Packet type of these nodes.
		/// </summary>
		public BLFPacket.PacketType PacketType
		{
			get { return m_PacketType; }
		}

		/// <summary>
		/// Packet type.
		/// </summary>
		private readonly BLFPacket.PacketType m_PacketType;
	}

	/// <summary>
	/// BLF tag class.  This is a generic tag class that holds tag data.
	/// </summary>
	public class BLFTag
	{
		/// <summary>
		/// Size, in bytes, of the tag type.
		/// </summary>
		public const int TagTypeSize = 1;

		/// <summary>
		/// Size of bytes of the tag size.
		/// </summary>
		private const int TAG_SIZE_SIZE = 2;

		/// <summary>
		/// Size, in bytes, of a tag preamble.
		/// </summary>
		public const int TagPreambleSize = 3;

		/// <summary>
		/// Tag ID.
		/// </summary>
		protected BLFStatusTagID tagId;

		/// <summary>
		/// Tag data.
		/// </summary>
		protected byte[] tagData;

		/// <summary>
		/// CTOR that takes just a tag ID.  Use this tag for empty tags.
		/// </summary>
		/// <param name="id">Requested tag ID.</param>
		public BLFTag( BLFStatusTagID id )
		{
			tagId = id;
			tagData = null;
		}

		/// <summary>
		/// CTOR that takes a number as parameter.  Use this for 1, 2 and 4 byte numbers.
		/// </summary>
		/// <param name="id">Requested tag ID.</param>
		/// <param name="data">UInt32 number that is from 0 - 255.</param>
		public BLFTag( BLFStatusTagID id, UInt32 data )
		{
			tagId = id;
			UInt = data;
		}

		/// <summary>
		/// CTOR for bool types.
		/// </summary>
		/// <param name="id">Tag ID to use.</param>
		/// <param name="data">BOOL type to use.</param>
		public BLFTag( BLFStatusTagID id, bool data )
		{
			tagId = id;
			Boolean = data;
		}

		/// <summary>
		/// CTOR for a string.
		/// </summary>
		/// <param name="id">Tag ID to use.</param>
		/// <param name="data">String to use, will be null terminated.</param>
		public BLFTag( BLFStatusTagID id, String data )
		{
			tagId = id;
			String = data;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="id">Tag ID to use.</param>
		/// <param name="data">Binary array to use as the tag's data.</param>
		public BLFTag( BLFStatusTagID id, byte[] data )
		{
			tagId = id;
			tagData = data;
		}

		/// <summary>
		/// Accessor to get the tag ID.
		/// </summary>
		public BLFStatusTagID ID
		{
			get { return tagId; }
		}

		/// <summary>
		/// String accessors.  Returns null terminated string, removes the null terminator in the get, and adds
		/// a null terminator in the set if needed.
		/// </summary>
		public String String
		{
			get
			{
				String ret = CharacterEncoder.GetString( tagData );
				// This always drops the last character, relying on the terminator the setter adds.
				return ret.Substring( 0, ret.Length - 1 );
			}
			set
			{
				// "abc" and "abc\0" both store the same terminated bytes. The value must not be
				// null.
				if ( value.EndsWith( "\x0" ) )
				{
					tagData = CharacterEncoder.GetBytes( value );
				}
				else
				{
					String newVal = value + "\0";
					tagData = CharacterEncoder.GetBytes( newVal );
				}
			}
		}

		/// <summary>
		/// Boolean accessors.
		/// </summary>
		public bool Boolean
		{
			get
			{
				bool b = false;

				// Any nonzero byte reads as true, and an empty array reads as false.
				foreach ( var bbyte in tagData )
				{
					if ( bbyte > 0 )
					{
						b = true;
						break;
					}
				}

				return b;
			}
			set
			{
				// BitConverter gives a single byte, 0x01 for true.
				tagData = BitConverter.GetBytes( value );

				if ( value )
				{
					tagData[ 0 ] = 0x01;
				}
			}
		}

		/// <summary>
		/// Integer accessors.
		/// </summary>
		public UInt32 UInt
		{
			// The value is stored as 4 big-endian bytes whatever its size, so 258 becomes 00 00 01
			// 02. The getter needs at least 4 bytes and reads only the first 4.
			get { return (UInt32)System.Net.IPAddress.NetworkToHostOrder( (Int32)BitConverter.ToUInt32( tagData, 0 ) ); }
			set
			{
				UInt32 v = (UInt32)System.Net.IPAddress.HostToNetworkOrder( (Int32)value );
				tagData = BitConverter.GetBytes( v );
			}
		}

		/// <summary>
		/// Data accessor.
		/// </summary>
		public byte[] Data
		{
			get { return tagData; }
			set { tagData = value; }
		}

		/// <summary>
		/// Sets the tag's value to a string.
		/// </summary>
		public void setStringValue( String value )
		{
			String = value;
		}

		/// <summary>
		/// Converts the tag to a byte stream for transmission.
		/// </summary>
		/// <returns>A non-null byte array that reflects this object's state.</returns>
		public byte[] ToBytes()
		{
			// preamble size is 1 byte for tag id, plus 2 bytes for tag size.
			byte[] data = tagData ?? new byte[0];
			// Layout: tag ID byte, a 2-byte big-endian size of the data alone (the preamble is not
			// counted), then the data. A UInt tag gives 7 bytes: ID, 00 04, then four data bytes.
			byte[] bytes = new byte[data.Length + TagPreambleSize];

			bytes[ 0 ] = (byte)tagId;
			// Only the low 16 bits of the data length reach the size field.
			Array.Copy( BitConverter.GetBytes( System.Net.IPAddress.HostToNetworkOrder( (Int16)data.Length ) ),
				0,
				bytes,
				1,
				TAG_SIZE_SIZE );

			// now copy the data into the byte array at position TagPreambleSize, the length is the tag data itself.
			Array.Copy( data, 0, bytes, 3, data.Length );

			return bytes;
		}
	}

	/// <summary>
	/// BLF user event args.  Contains data about a user and their presence statues.
	/// </summary>
	public class BLFUserEventArgs : EventArgs
	{
		public BLFUserEventArgs( BLFPacket packet )
		{
			UserNodes = new List<UserNode>();

			foreach ( var n in packet.Nodes )
			{
				// Every node in the packet must be a UserNode, or this cast throws
				// InvalidCastException.
				var tn = (UserNode)n;
				UserNodes.Add( tn );
			}
		}

		public BLFUserEventArgs( BLFUserEventArgs args )
		{
			// This copies the list but not the nodes, so both instances share the same UserNode
			// objects.
			UserNodes = new List<UserNode>( args.UserNodes );
		}

		/// <summary>
		/// True if this event args has valid user status data.
		/// </summary>
		public bool HasData
		{
			get { return UserNodes.Count > 0; }
		}

		/// <summary>
		/// All user node status.  True if any external presence status, or internal presence status that is
		/// relevant to internal bahavior (like announcing, doNotDisturb or available.
		/// </summary>
		public List<UserNode> UserNodes
		{
			get; private set;
		}

		public bool Equals( BLFUserEventArgs other )
		{
			// Check for null, return false if so.
			if ( other == null )
			{
				return false;
			}

			bool sameset = false;

			List<UserNode> otherNodes = other.UserNodes;
			// The comparison is order-sensitive: the same users in a different order are unequal.
			if ( UserNodes.Count == otherNodes.Count )
			{
				// Assume same until proven otherwise
				sameset = true;
				for ( int nodeIndex = 0; nodeIndex < UserNodes.Count; ++nodeIndex )
				{
					// If user is not an exact match, stop now and report failure.
					sameset = UserNodes[ nodeIndex ].Equals( otherNodes[ nodeIndex ] );
					if ( sameset == false )
					{
						break;
					}
				}
			}

			return sameset;
		}

		public override int GetHashCode()
		{
			// The hash is per instance and is not derived from UserNodes.
			return base.GetHashCode();
		}

		public override bool Equals( Object obj )
		{
			// Check for null, return false if so.
			if ( obj == null )
			{
				return false;
			}

			//Check properties in the cast object.
			BLFUserEventArgs comparitor = obj as BLFUserEventArgs;
			if ( comparitor == null )
			{
				// If this object can't be cast to a BLFUserEventArgs object, return false.
				return false;
			}
			else
			{
				return Equals( comparitor );
			}
		}
	}

	public class BLFUserInfo
	{
		public BLFUserInfo( BLFPacket packet )
		{
		}

		private String Username { get; set; }

		private String Presence { get; set; }
	}
}
