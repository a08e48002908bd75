using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
namespace Fensatix.Interact.Data {
    public class LoggedOnHandset {
        public const ushort UnassignedPort = 0;

        public LoggedOnHandset() { }
        public LoggedOnHandset(BLFNode id, string description, string mac, string ip, string port) {
            NodeID = id;

            Description = description;

            MAC = mac;

            IP = isWindowsHandset() ? "0.0.0.0" : ip;

            if (port == null || port == string.Empty) {
                Port = 0;
            } else {
                Port = System.Convert.ToUInt16(port);
            }

            DescriptionForForm = description;
        }

        public BLFNode NodeID { get; set; }   // logged on handset's node ID
        public LoggedOnHandset Device => this;  // the handset itself, as the value of a handset list entry
        private string MAC { get; set; }
        public string IP { get; set; }        // logged on handset's IP address
        public ushort Port { get; set; }      // the UDP port handset is listening on for BLF updates
        public string Description { get; private set; }
        public string DescriptionForForm { get; set; }
        public bool InUseElsewhere { get; set; }

        public bool isWindowsHandset() {
            return string.IsNullOrEmpty(MAC) ? false : MAC.Length < 8;
        }

        internal bool MatchesNode(string oID)
        {
            return (NodeID == null || NodeID.ID == null) ? false : NodeID.ID.matchBase(oID);
        }

    }
}
