using System;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Status of one BLF node.  Base of the handset, no-ring PFK, multisite and other status nodes.
    /// </summary>
    /// <remarks>
    /// Node data layout: byte[4] NodeID, UInt16 NodeSize, byte State, then the tags
    /// (byte TagID, UInt16 TagSize, byte[TagSize] TagData).
    /// </remarks>
    public class StatusNode : BLFNode
    {
        /// <summary>
        /// Size of the serial number that precedes a multisite node.
        /// </summary>
        protected const int BLF_SERIAL_NUMBER_SIZE = 4;

        /// <summary>
        /// Position of the multisite ID in a multisite node.
        /// </summary>
        protected const int MULTISITE_ID = 0;

        protected const int NODE_ID_SIZE = 4;
        protected const int NODE_SIZE_SIZE = 2;
        protected const int STATE_OFFSET = NODE_ID_SIZE + NODE_SIZE_SIZE;
        protected const int TAGS_OFFSET = STATE_OFFSET + 1;

        /// <summary>
        /// CTOR for a subscribed node whose status has not arrived yet.
        /// </summary>
        /// <param name="id">Node ID.</param>
        public StatusNode(BLFID id) : base(id)
        {
            Initialize();
            IsSubscribed = true;
        }

        /// <summary>
        /// Copy CTOR.
        /// </summary>
        /// <param name="node">Node to copy.</param>
        public StatusNode(StatusNode node) : base(node.ID)
        {
            Initialize();
            copy(node);
        }

        /// <summary>
        /// CTOR that parses a node received in a BLF packet.
        /// </summary>
        /// <param name="data">Node data.</param>
        public StatusNode(byte[] data)
        {
            Initialize();

            if (data == null || data.Length < TAGS_OFFSET)
            {
                Valid = false;
                return;
            }

            setNodeID(data, 0, NODE_ID_SIZE);
            Valid = true;
            State = (BLFState)data[STATE_OFFSET];
            parseTags(data);
            DataInitialized = true;
            lastRawStatusUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Creates a status node from received node data.
        /// </summary>
        public static StatusNode CreateInstance(byte[] data)
        {
            return new StatusNode(data);
        }

        /// <summary>
        /// Node ID as text, as appearances name their BLF node.
        /// </summary>
        public string Id
        {
            get { return ID == null ? null : ID.ToString(); }
        }

        /// <summary>
        /// BLF state of the node.
        /// </summary>
        public BLFState State { get; set; }

        public BLFState Status => State;

        /// <summary>
        /// True when the node's device is in do-not-disturb.
        /// </summary>
        public bool IsDND
        {
            get { return State == BLFState.DND; }
        }

        /// <summary>
        /// Site of the node in a multisite system (0 for the local site).
        /// </summary>
        public uint MultisiteId { get; protected set; }

        /// <summary>
        /// True when the node holds data parsed from the server.
        /// </summary>
        public bool HasData
        {
            get { return DataInitialized; }
        }

        /// <summary>
        /// Resets the node to "no status known".
        /// </summary>
        public virtual void Initialize()
        {
            State = BLFState.Invalid;
            DataInitialized = false;
        }

        /// <summary>
        /// True while the node's status arrives as tags (queue and agent nodes).
        /// </summary>
        protected bool isTransmittingTags;

        /// <summary>
        /// UTC time the node's status was parsed from a BLF packet.
        /// </summary>
        protected DateTime lastRawStatusUpdate;

        /// <summary>
        /// True when a node may update this one: same ID and holding parsed status.
        /// </summary>
        protected bool isValidUpdateNode(StatusNode node)
        {
            return node != null && node.Valid && ID != null && ID.Equals(node.ID) && node.DataInitialized;
        }

        /// <summary>
        /// True when the node's status differs from this one's.
        /// </summary>
        protected bool wasModified(StatusNode node)
        {
            return node == null || !DataInitialized || State != node.State || lastRawStatusUpdate != node.lastRawStatusUpdate;
        }

        /// <summary>
        /// Takes the status of a newer node with the same ID.
        /// </summary>
        /// <param name="node">Newer node.</param>
        /// <returns>True if anything changed.</returns>
        public virtual bool update(StatusNode node)
        {
            if (node == null || ID == null || !ID.Equals(node.ID))
            {
                return false;
            }

            bool changed = !DataInitialized || State != node.State;
            State = node.State;
            DataInitialized = DataInitialized || node.DataInitialized;
            return changed;
        }

        /// <summary>
        /// Copies the values of another node.
        /// </summary>
        /// <param name="node">Node to copy.</param>
        protected virtual void copy(StatusNode node)
        {
            ID = node.ID;
            Valid = node.Valid;
            MultisiteId = node.MultisiteId;
            State = node.State;
            DataInitialized = node.DataInitialized;
            IsSubscribed = node.IsSubscribed;
            DeleteOnDisconnect = node.DeleteOnDisconnect;
            lastRawStatusUpdate = node.lastRawStatusUpdate;
        }

        /// <summary>
        /// Parses the tags that follow the node header.
        /// </summary>
        /// <param name="data">Node data.</param>
        protected override bool parseTags(byte[] data)
        {
            int nodeSize = (int)generateUint(data, NODE_ID_SIZE, NODE_SIZE_SIZE);
            int end = Math.Min(data.Length, STATE_OFFSET + nodeSize);
            int pos = TAGS_OFFSET;

            tags.Clear();
            while (pos + BLFTag.TagPreambleSize <= end)
            {
                byte tagId = data[pos];
                int tagSize = (int)generateUint(data, pos + BLFTag.TagTypeSize, NODE_SIZE_SIZE);
                pos += BLFTag.TagPreambleSize;

                if (pos + tagSize > end)
                {
                    Trace.Instance.TraceVerbose(String.Format("BLF: Tag {0} of node {1} runs past the node end.", tagId, ID));
                    return false;
                }

                byte[] tagData = new byte[tagSize];
                Array.Copy(data, pos, tagData, 0, tagSize);
                pos += tagSize;

                BLFTag tag = parseTag(tagId, tagData);
                if (tag != null)
                {
                    tags.Add(tag);
                }
            }

            return true;
        }

        /// <summary>
        /// Parses one tag.  Nodes that know a tag store its value and may return null.
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="tagData">Tag data.</param>
        /// <returns>The tag kept in the node's tag list, or null.</returns>
        protected virtual BLFTag parseTag(byte id, byte[] tagData)
        {
            return new BLFTag((BLFStatusTagID)id, tagData);
        }

        /// <summary>
        /// True for a node the client subscribed to (rather than one parsed from a packet).
        /// </summary>
        public bool IsSubscribed { get; protected set; }

        /// <summary>
        /// True when the node is to be dropped once its device disconnects.
        /// </summary>
        public bool DeleteOnDisconnect { get; protected set; }

        /// <summary>
        /// Reads a tag's value as text (up to the first NUL).
        /// </summary>
        protected string ExtractTagData_string(byte[] tagData)
        {
            return System.Text.Encoding.UTF8.GetString(tagData).TrimEnd('\0');
        }

        /// <summary>
        /// Reads a tag's value as a 2 byte number.
        /// </summary>
        protected ushort ExtractTagData_uint16(byte[] tagData)
        {
            return (ushort)generateUint(tagData, 0, Math.Min(2, tagData.Length));
        }

        /// <summary>
        /// Reads a tag's value as a 4 byte number.
        /// </summary>
        protected uint ExtractTagData_uint32(byte[] tagData)
        {
            return generateUint(tagData, 0, Math.Min(4, tagData.Length));
        }

        /// <summary>
        /// Reads a 4 byte number at the given position.
        /// </summary>
        protected uint generateUint(byte[] data, int pos)
        {
            return generateUint(data, pos, 4);
        }

        public override string ToString()
        {
            return String.Format("{0} [{1}]: {2}", GetType().Name, ID, State);
        }
    }
}
