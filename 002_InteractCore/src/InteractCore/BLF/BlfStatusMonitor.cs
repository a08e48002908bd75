using System;
using System.Collections.Generic;
using System.Net;
using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// Reads the BLF packets of a BLF connection and passes their status nodes on, by kind of node:
    /// call queues, ACD agents, park orbits, and lines (handsets, outside lines and the other nodes).
    /// </summary>
    /// <remarks>
    /// A status packet is the 16 byte BLF header followed by the nodes:
    /// byte[4] NodeID (the high byte is the BLFNodeType), UInt16 NodeSize, byte[NodeSize] State and tags.
    /// </remarks>
    public class BlfStatusMonitor
    {
        private const int NODE_ID_SIZE = 4;
        private const int NODE_HEADER_SIZE = NODE_ID_SIZE + 2;
        private const int NODE_TYPE_SHIFT = 24;

        private readonly BlfConnection connection;

        /// <summary>
        /// CTOR.
        /// </summary>
        /// <param name="connection">Connection the BLF packets arrive on.</param>
        public BlfStatusMonitor(BlfConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Status of the call queues.
        /// </summary>
        public event BLFQueueStatusEventHandler QueueStatusUpdate;

        /// <summary>
        /// Status of the ACD agents.
        /// </summary>
        public event BLFAgentStatusEventHandler AgentStatusUpdate;

        /// <summary>
        /// Status of the park orbits.
        /// </summary>
        public event BLFStatusEventHandler ParkStatusUpdate;

        /// <summary>
        /// Status of the handsets, outside lines and the other nodes.
        /// </summary>
        public event BLFLineEventHandler LineStatusUpdate;

        /// <summary>
        /// Starts the connection and listens to its packets.
        /// </summary>
        /// <param name="serverIp">Address of the BLF server.</param>
        /// <param name="port">Port of the BLF server.</param>
        /// <param name="stationId">Node ID of the logged on handset.</param>
        /// <returns>True if the connection started.</returns>
        public bool Start(IPAddress serverIp, int port, int stationId)
        {
            connection.EventReceived -= OnEventReceived;
            connection.EventReceived += OnEventReceived;
            bool started = connection.Start(serverIp, port, stationId);
            Trace.Instance.TraceInformation(String.Format("BLF: Status monitor start on {0}: {1}", serverIp, started));
            return started;
        }

        /// <summary>
        /// Stops listening and stops the connection.
        /// </summary>
        public void Stop()
        {
            connection.EventReceived -= OnEventReceived;
            connection.Stop();
        }

        private void OnEventReceived(object sender, BlfEventArgs e)
        {
            try
            {
                BLFPacket packet = new BLFPacket(e.Data);
                if (!packet.Valid || !packet.MatchingIP(connection.ServerIp))
                {
                    Trace.Instance.TraceVerbose(String.Format("BLF: Packet from {0} dropped.", packet.SenderAddress));
                    return;
                }

                if (packet.Type == BLFPacket.PacketType.Status)
                {
                    parseNodes(packet, e.Data);
                }
                connection.NotifyGotPacket(packet);

                if (packet.Type == BLFPacket.PacketType.Status)
                {
                    raiseStatus(packet);
                }
            }
            catch (Exception ex)
            {
                Trace.Instance.writeException(ex);
            }
        }

        /// <summary>
        /// Splits the packet data into status nodes of the kind their node ID names.
        /// </summary>
        private static void parseNodes(BLFPacket packet, byte[] data)
        {
            int pos = BLFPacket.HeaderSize;
            while (pos + NODE_HEADER_SIZE <= data.Length)
            {
                int nodeSize = data[pos + NODE_ID_SIZE] << 8 | data[pos + NODE_ID_SIZE + 1];
                if (pos + NODE_HEADER_SIZE + nodeSize > data.Length)
                {
                    Trace.Instance.TraceVerbose(String.Format("BLF: Node at {0} runs past the packet end.", pos));
                    break;
                }

                byte[] nodeData = new byte[NODE_HEADER_SIZE + nodeSize];
                Array.Copy(data, pos, nodeData, 0, nodeData.Length);
                pos += nodeData.Length;

                StatusNode node = createNode(nodeData);
                if (node.Valid)
                {
                    packet.Nodes.Add(node);
                }
            }
        }

        private static StatusNode createNode(byte[] nodeData)
        {
            switch (kindOf(readId(nodeData)))
            {
                case BLFNodeType.CallQ:
                    return new ReceivedQueueNode(nodeData);
                case BLFNodeType.ACD:
                    return new ReceivedAgentNode(nodeData);
                case BLFNodeType.ParkOrbit:
                    return new ParkStatusNode(nodeData);
                case BLFNodeType.Handset:
                    return new ReceivedHandsetNode(nodeData);
                default:
                    return new StatusNode(nodeData);
            }
        }

        private static uint readId(byte[] nodeData)
        {
            return (uint)(nodeData[0] << 24 | nodeData[1] << 16 | nodeData[2] << 8 | nodeData[3]);
        }

        /// <summary>
        /// Kind of a node: the high byte of its ID.
        /// </summary>
        private static BLFNodeType kindOf(uint id)
        {
            return (BLFNodeType)(id >> NODE_TYPE_SHIFT);
        }

        /// <summary>
        /// Raises each event with the nodes of its kind.
        /// </summary>
        private void raiseStatus(BLFPacket packet)
        {
            var queues = new List<StatusNode>();
            var agents = new List<StatusNode>();
            var parks = new List<StatusNode>();
            var lines = new List<StatusNode>();

            foreach (StatusNode node in packet.Nodes)
            {
                switch (kindOf(node.ID.ID))
                {
                    case BLFNodeType.CallQ:
                        queues.Add(node);
                        break;
                    case BLFNodeType.ACD:
                        agents.Add(node);
                        break;
                    case BLFNodeType.ParkOrbit:
                        parks.Add(node);
                        break;
                    default:
                        lines.Add(node);
                        break;
                }
            }

            Trace.Instance.TraceVerbose(String.Format("BLF: Status of {0} queues, {1} agents, {2} orbits, {3} lines: {4}",
                queues.Count, agents.Count, parks.Count, lines.Count, String.Join(", ", packet.Nodes)));

            raise(QueueStatusUpdate, queues, packet.Type);
            raise(AgentStatusUpdate, agents, packet.Type);
            raise(ParkStatusUpdate, parks, packet.Type);
            raise(LineStatusUpdate, lines, packet.Type);
        }

        /// <summary>
        /// Calls each handler of an event; a failing handler does not keep the others from their update.
        /// </summary>
        private void raise(Delegate handlers, List<StatusNode> nodes, BLFPacket.PacketType type)
        {
            if (handlers == null || nodes.Count == 0)
            {
                return;
            }

            var args = new BLFStatusEventArgs(nodes, type);
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    handler.DynamicInvoke(this, args);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    Trace.Instance.writeException(ex.InnerException ?? ex);
                }
            }
        }

        /// <summary>
        /// A queue node read from a status packet.
        /// </summary>
        private class ReceivedQueueNode : QueueStatusNode
        {
            public ReceivedQueueNode(byte[] data) : base(new StatusNode(data))
            {
                parseTags(data);
            }
        }

        /// <summary>
        /// A handset node read from a status packet.
        /// </summary>
        private class ReceivedHandsetNode : HandsetStatusNode
        {
            public ReceivedHandsetNode(byte[] data) : base(new StatusNode(data))
            {
                parseTags(data);
            }
        }

        /// <summary>
        /// An agent node read from a status packet.
        /// </summary>
        private class ReceivedAgentNode : AgentStatusNode
        {
            public ReceivedAgentNode(byte[] data) : base(new BLFID(readId(data)))
            {
                State = (BLFState)data[STATE_OFFSET];
                IsSubscribed = false;
                parseTags(data);
                DataInitialized = true;
                lastRawStatusUpdate = DateTime.UtcNow;
            }
        }
    }
}
