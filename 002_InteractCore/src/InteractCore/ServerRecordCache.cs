using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Addresses a server answered on: its name as typed, its LAN and WAN IPv4 addresses
    /// and a comma separated list of further addresses.
    /// </summary>
    public class ServerRecord
    {
        public ServerRecord(string host)
        {
            Host = host;
        }

        public string Host { get; set; }
        public string LanAddrV4 { get; set; }
        public string WanAddrV4 { get; set; }
        public string IpAddrList { get; set; }

        /// <summary>
        /// The address last used to reach the server
        /// </summary>
        public string Address { get; set; }
    }

    /// <summary>
    /// The servers this client has reached, by the name the user typed.
    /// </summary>
    public class ServerRecordCache
    {
        private readonly Dictionary<string, ServerRecord> records = new Dictionary<string, ServerRecord>(StringComparer.OrdinalIgnoreCase);
        private readonly object recordsLock = new object();

        /// <summary>
        /// The record of host, or null when the server was not reached before
        /// </summary>
        public ServerRecord FindRecord(string host)
        {
            if (string.IsNullOrEmpty(host))
                return null;
            lock (recordsLock)
            {
                ServerRecord record;
                return records.TryGetValue(host, out record) ? record : null;
            }
        }

        /// <summary>
        /// Remember that host answered on address (and on the addresses listed)
        /// </summary>
        public void AddRecord(string host, string address, IEnumerable<string> addresses)
        {
            if (string.IsNullOrEmpty(host))
                return;
            lock (recordsLock)
            {
                ServerRecord record;
                if (!records.TryGetValue(host, out record))
                {
                    record = new ServerRecord(host);
                    records[host] = record;
                }
                record.Address = address;
                record.LanAddrV4 = address;
                if (addresses != null)
                    record.IpAddrList = string.Join(",", addresses);
            }
        }
    }
}
