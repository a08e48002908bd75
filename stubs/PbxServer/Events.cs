// Stand-in of the Fensatix phone-system server (PBX): the PCP events it sends, built from its state,
// and the busy-lamp-field (BLF) packets it sends inside PCP raw-data events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using static PbxServer.Pcp;

using Fensatix.Interact.Phone;

namespace PbxServer
{
    internal static class Events
    {
        private static byte[] E(PhoneEvent code, params byte[][] tags) => Frame((byte)code, tags);

        public static byte[] Challenge(byte[] nonce, byte[] salt, byte[] mac) =>
            E(PhoneEvent.PCPN_AUTH, TagBytes(Tag.Nonce, nonce), TagBytes(Tag.Salt, salt), TagBytes(Tag.PhoneMac, mac), Str(Tag.EncodingType, "md5"));

        public static byte[] Welcome(Pbx pbx, User u)
        {
            var pfs = new JArray(new JObject { ["type"] = "CALL_APPEARANCE", ["port"] = u.Said, ["lineNum"] = 1, ["primaryNumber"] = u.Extension,
                ["userName"] = u.Name, ["displayName"] = u.FullName, ["ringType"] = "0", ["description"] = u.HandsetDescription,
                ["blfId"] = u.BlfId.ToString(), ["canBeChanged"] = false, ["index"] = 0, ["extension"] = u.Extension, ["uid"] = "pf0" });
            for (int line = 2; line <= u.Lines; line++)   // each further key of the same port is one more call on the appearance
                pfs.Add(new JObject { ["type"] = "CALL_APPEARANCE", ["port"] = u.Said, ["lineNum"] = line, ["primaryNumber"] = u.Extension,
                    ["userName"] = u.Name, ["displayName"] = u.FullName, ["ringType"] = "0", ["description"] = u.HandsetDescription,
                    ["blfId"] = u.BlfId.ToString(), ["canBeChanged"] = false, ["index"] = pbx.Queues.Count + line - 1, ["extension"] = u.Extension, ["uid"] = "pf" + (pbx.Queues.Count + line - 1) });
            foreach (var q in pbx.Queues.Where(q => q.Agents.Contains(u.Name)))
                pfs.Add(new JObject { ["type"] = "QUEUE_APPEARANCE", ["port"] = q.Said, ["displayName"] = q.Name, ["description"] = q.Name,
                    ["blfId"] = q.BlfId.ToString(), ["index"] = pbx.Queues.IndexOf(q) + 1, ["extension"] = q.Extension, ["uid"] = "pf" + (pbx.Queues.IndexOf(q) + 1),
                    ["loggedIn"] = q.LoggedIn.Contains(u.Name), ["numAgents"] = q.LoggedIn.Count, ["queueDepth"] = q.Waiting.Count });
            foreach (var q in pbx.Queues.Where(q => q.Agents.Contains(u.Name)))
                pfs.Add(new JObject { ["type"] = "ACD_QUEUE_ALARM", ["displayName"] = q.Name, ["blfId"] = q.BlfId.ToString(), ["index"] = Pbx.AlarmIndex(q),
                    ["queueDepth"] = q.Waiting.Count, ["queueAlarmState"] = q.Alarming ? 1 : 0 });
            foreach (var l in pbx.LineAppearances()) pfs.Add(l);
            for (int i = 0; u.Supervisor && i < Pbx.SuperviseModes.Length; i++)   // a supervisor's keys, one a way to join a user's call
                pfs.Add(new JObject { ["type"] = "PHONETAP_APPEARANCE", ["port"] = u.Said, ["mode"] = Pbx.SuperviseModes[i],
                    ["index"] = Pbx.SuperviseIndex + i, ["uid"] = "pf" + (Pbx.SuperviseIndex + i) });
            var pfk = new JObject { ["pfDefaultIndex"] = 0, ["pfs"] = pfs };
            var legacy = "ConfigFileVersion 1\nActiveCallsLimit 4\nSoftwareVersion " + pbx.Version + "\nCurrentPhoneDescription " +
                string.Join(",", u.Said, u.Extension, u.Name, u.FullName, u.BlfId, u.HandsetDescription, 4) + "\n";
            var parameters = "MyModelName;DESKPHONE\nMyProductDesc;" + u.HandsetDescription + "\nCallHistoryDepth;40\nMaxAudioChannels;4\n" +
                "MaxConferences;1\nAcdBusyReasons;" + string.Join(",", pbx.BusyReasons) + "\nAcdBusyReasonStrtIdx;" + Pbx.BusyReasonStart + "\nVoicemailEnabled;true\n";
            return E(PhoneEvent.PCPN_PAYLOAD, Str(Tag.LoginSipUserId, u.Name), Str(Tag.WelcomeLegacyConfig, legacy),
                Str(Tag.WelcomeParameters, parameters), Str(Tag.WelcomePfkConfig, pfk.ToString(Newtonsoft.Json.Formatting.None)));
        }


        public static byte[] NewOutCall(Call c) => E(PhoneEvent.PCPN_NEWOUTCALL, Str(Tag.StationAppearance, c.Owner.Said), U32(Tag.CallID, c.Id),
            Str(Tag.DialedPhoneNumber, c.RemoteNumber), Str(Tag.CallerIDName, c.RemoteName), Bool(Tag.PhysicalPFK, false),
            Bool(Tag.IntercomSemantics, false), U32(Tag.PfkIndex, 0));

        public static byte[] NewInCall(Call c, int queueIndex) => E(PhoneEvent.PCPN_NEWINCALL, Str(Tag.StationAppearance, c.Owner.Said), U32(Tag.CallID, c.Id),
            Str(Tag.CallerIDNum, c.RemoteNumber), Str(Tag.CallerIDName, c.RemoteName), Str(Tag.DNISCallerIDNum, c.Dialed),
            Str(Tag.DNISCallerIDName, c.ViaQueue?.Name ?? c.Owner.FullName), U32(Tag.PfkIndex, (uint)queueIndex), U32(Tag.QueueIndex, (uint)queueIndex),
            U32(Tag.RingType, 0), Bool(Tag.PhysicalPFK, false), Bool(Tag.IntercomSemantics, false));

        public static byte[] CallerId(Call c) => E(PhoneEvent.PCPN_CALLERID, U32(Tag.CallID, c.Id), Str(Tag.CallerIDNum, c.RemoteNumber),
            Str(Tag.CallerIDName, c.RemoteName), Str(Tag.DNISCallerIDNum, c.Outbound ? c.RemoteNumber : c.Dialed),
            Str(Tag.DNISCallerIDName, c.Outbound ? c.RemoteName : c.Owner.FullName), Str(Tag.StationAppearance, c.Owner.Said));

        public static byte[] Status(Call c) => E(PhoneEvent.PCPN_CALL_STATUS, U32(Tag.CallID, c.Id), U32(Tag.CallState, Wire(c.State)),
            U32(Tag.CallStateFlags, c.Flags | (c.Owner.Muted ? Pcp.Muted : 0)), Str(Tag.StationAppearance, c.Owner.Said));

        /// <summary>Call ended (Result 0: the client's CallEndedEvent is valid only so); null for the blank id 0, which the client
        /// reads as an invalid event (it then loses its place in the stream), so none is sent.</summary>
        public static byte[] CallEnded(uint id, string historyId)
        {
            if (id == 0) return null;
            var tags = new List<byte[]> { U32(Tag.CallID, id), U32(Tag.Result, 0) };
            if (historyId != null) tags.Add(Str(Tag.CallId, historyId));
            return E(PhoneEvent.PCPN_CALLENDED, tags.ToArray());
        }

        /// <summary>A command failed; null (nothing sent) for the blank id 0, as for CallEnded.</summary>
        public static byte[] CallError(uint id, uint result) => id == 0 ? null : E(PhoneEvent.PCPN_CALLERR, U32(Tag.CallID, id), U32(Tag.Result, result));

        public static byte[] PhoneState(User u) => E(PhoneEvent.PCPN_PHONE_STATE, U32(Tag.PresenceSettings, (uint)u.Presence), Bool(Tag.DNDSettings, u.Dnd));

        public static byte[] PhoneError(uint code) => E(PhoneEvent.PCPN_PHONE_ERROR, U32(Tag.ErrorReason, code));

        public static byte[] Messages(User u) => E(PhoneEvent.PCPN_MSGUPD, Str(Tag.StationAppearance, u.Said),
            U32(Tag.NumNewMessages, (uint)u.NewMessages), U32(Tag.TotalMessages, (uint)u.TotalMessages));

        public static byte[] TimeSync() => E(PhoneEvent.PCPN_TIME_SYNC, U32(Tag.Time, (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));

        /// <summary>Legacy call history: 11 NUL-separated parts; part 1 "HISTORY_STAT OK n n 1", part 2 the entries
        /// "id,name,number,out(1/0),status(CallStatus name),start (Unix seconds),duration seconds" separated by ';'.</summary>
        public static byte[] History(User u, bool cleared)
        {
            string Clean(string s) => (s ?? "").Replace(",", " ").Replace(";", " ").Replace("\0", "");
            var entries = u.History.AsEnumerable().Reverse().Select(h => string.Join(",", h.Id, Clean(h.Name), Clean(h.Number),
                h.Out ? "1" : "0", h.Status, h.Start, h.Duration));
            var parts = new string[11];
            parts[0] = ""; parts[1] = $"HISTORY_STAT OK {u.History.Count} {u.History.Count} 1"; parts[2] = string.Join(";", entries);
            for (int i = 3; i < 11; i++) parts[i] = "";
            return E(PhoneEvent.PCPN_CALL_HISTORY, Bool(Tag.StationClearedCallHistory, cleared), Str(Tag.CallHistory, string.Join("\0", parts)));
        }

        public static byte[] Conference(uint confId, List<Call> legs, uint result = 0)
        {
            var info = new MemoryStream();
            foreach (var c in legs)
                foreach (var v in new[] { c.Id, Wire(c.State) }) info.Write(   // big endian pairs: call id, state
                    new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
            return E(PhoneEvent.PCPN_CONF, U32(Tag.ConferenceCallID, confId), U32(Tag.Result, result), TagBytes(Tag.ConferenceLegInfo, info.ToArray()));
        }

        public static byte[] AcdLogin(string mac, string ext, uint status, uint mask) =>
            E(PhoneEvent.PCPN_ACD_LOGIN, TagBytes(Tag.kPCPTagIpPhoneMac, Mac(mac)), Str(Tag.kPCPTagExtension, ext), U32(Tag.kPCPTagStatus, status), U32(Tag.kPCPTagMask, mask));

        /// <summary>The 6 bytes of a MAC written as 12 hex digits.</summary>
        public static byte[] Mac(string hex) => Enumerable.Range(0, 6).Select(i => Convert.ToByte((hex ?? "").PadRight(12, '0').Substring(i * 2, 2), 16)).ToArray();

        public static byte[] AcdBusy(uint state, uint index, uint status) =>
            E(PhoneEvent.PCPN_ACD_BUSY_STATE, U32(Tag.AcdBusyState, state), U32(Tag.AcdBusyIndex, index), U32(Tag.AcdBusyStatus, status));

        public static byte[] ContactsChanged(User u) => E(PhoneEvent.PCPN_USER_UPDATE, Str(Tag.UserName, u.Name),
            U32(Tag.UserDeviceListChanged, 0), U32(Tag.UserContactListChanged, 1));

        public static byte[] RawData(byte[] blf) => E(PhoneEvent.PCPN_RAW_DATA, TagBytes(Tag.BlfPacketData, blf));
    }

    /// <summary>BLF Status packets: 16-byte header (magic 0x0B1F, version 16, type, length, sender IP) and nodes
    /// [BLFID 4 bytes][size 2 bytes][state 1 byte][tags: id 1 byte, length 2 bytes, value].</summary>
    internal static class Blf
    {
        public static void Changed(Pbx pbx)
        {
            var packet = StatusPacket(pbx);
            foreach (var u in pbx.Users.Where(x => x.Session != null && x.Session.BlfEnabled)) u.Session.Send(Events.RawData(packet));
            pbx.QueueAlarms();
        }

        public static byte[] StatusPacket(Pbx pbx)
        {
            var nodes = new MemoryStream();
            foreach (var u in pbx.Users)
            {
                var calls = pbx.Calls.Where(c => c.Owner == u).ToList();
                var active = calls.FirstOrDefault(c => c.State != CallSt.Offered) ?? calls.FirstOrDefault();
                byte state = active == null ? (byte)0 : active.State == CallSt.Offered ? (byte)1 : (byte)2;
                var tags = new List<byte[]> { BlfStr(24, u.Extension) };
                if (active != null) { tags.Add(BlfStr(1, active.RemoteNumber)); tags.Add(BlfStr(2, active.RemoteName)); }
                Node(nodes, u.BlfId, state, tags);
            }
            foreach (var o in pbx.Orbits)
            {
                var tags = new List<byte[]>();
                if (pbx.Parked.TryGetValue(o, out var p))
                    tags.AddRange(new[] { BlfStr(1, p.Number), BlfStr(2, p.Name), BlfStr(7, p.ParkedBy),
                        Pcp.TagBytes((Tag)8, BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)new DateTimeOffset(p.Since).ToUnixTimeSeconds()))) });
                Node(nodes, pbx.OrbitBlfId(o), p != null ? (byte)3 : (byte)0, tags);
            }
            pbx.DirectoryNodes(nodes, Node);
            var body = nodes.ToArray();
            var packet = new byte[16 + body.Length];
            packet[2] = 0x0B; packet[3] = 0x1F; packet[4] = 16; packet[5] = 1;
            packet[8] = (byte)(body.Length >> 8); packet[9] = (byte)body.Length;
            Array.Copy(IPAddress.Loopback.GetAddressBytes(), 0, packet, 10, 4);
            Array.Copy(body, 0, packet, 16, body.Length);
            return packet;
        }

        private static byte[] BlfStr(byte id, string s) => Pcp.Str((Tag)id, s);

        private static void Node(MemoryStream s, uint id, byte state, List<byte[]> tags)
        {
            int size = 1 + tags.Sum(t => t.Length);
            s.Write(new[] { (byte)(id >> 24), (byte)(id >> 16), (byte)(id >> 8), (byte)id, (byte)(size >> 8), (byte)size, state }, 0, 7);
            foreach (var t in tags) s.Write(t, 0, t.Length);
        }
    }
}
