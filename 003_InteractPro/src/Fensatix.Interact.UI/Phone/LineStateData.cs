using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;

namespace Fensatix.Interact
{
    internal static partial class Program
    {
        /// <summary>
        /// The BLF state of the outside lines, shared by the outside lines bar.
        /// </summary>
        public static LineStateData LineStateData { get; } = new LineStateData();
    }
}

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Passes the BLF status of the phone system's outside lines on to those who show them.
    /// </summary>
    public class LineStateData
    {
        private BLFLineEventHandler outsideLinesUpdate;

        /// <summary>
        /// Raised with the status nodes of the outside lines found in a BLF status update.
        /// </summary>
        public event BLFLineEventHandler OutsideLinesUpdate
        {
            add { outsideLinesUpdate += value; }
            remove { outsideLinesUpdate -= value; }
        }

        /// <summary>
        /// A BLF status update arrived: its outside line nodes are passed on.
        /// </summary>
        public void StatusUpdate(object sender, BLFStatusEventArgs e)
        {
            BLFLineEventHandler handler = outsideLinesUpdate;
            if (handler == null || e == null || !e.HasStatus)
                return;

            List<BLFID> lines = OutsideLineIds();
            var lineNodes = new List<StatusNode>();
            foreach (StatusNode node in e.Nodes)
            {
                if (node is OutsideLineStatusNode)
                    lineNodes.Add(node);
                else if (node != null && lines.Contains(node.ID))
                    lineNodes.Add(new OutsideLineStatusNode(node));
            }
            if (lineNodes.Count > 0)
                handler(this, new BLFStatusEventArgs(lineNodes, e.PacketType));
        }

        /// <summary>
        /// The BLF nodes of the outside lines the server configuration lists.
        /// </summary>
        private static List<BLFID> OutsideLineIds()
        {
            var ids = new List<BLFID>();
            FensatixServer server = FensatixServerImpl.Instance;
            object[] lines = server == null || server.Config == null ? null : server.Config.GetObjects(ServerConfigEnums.OutsideLines);
            if (lines != null)
            {
                foreach (object line in lines)
                {
                    var data = line as OutsideLineData;
                    if (data != null)
                        ids.Add(data.ID);
                }
            }
            return ids;
        }
    }
}
