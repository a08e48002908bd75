// Stand-in of the Fensatix phone-system server (PBX): the PCP events it sends, built from its state,
// and the busy-lamp-field (BLF) packets it sends inside PCP raw-data events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using static PbxServer.Pcp;

namespace PbxServer
{
    internal static class Events
    {
        private static byte[] E(Evt code, params byte[][] tags) => Frame((byte)code, tags);

        public static byte[] Challenge(byte[] nonce, byte[] salt, byte[] mac) =>
            E(Evt.PCPN_AUTH, TagBytes(Tag.Nonce, nonce), TagBytes(Tag.Salt, salt), TagBytes(Tag.PhoneMACAddress, mac), Str(Tag.EncodingType, "md5"));

        public static byte[] Welcome(Pbx pbx, User u)
        {
            var pfs = new JArray(new JObject { ["type"] = "CALL_APPEARANCE", ["port"] = u.Said, ["lineNum"] = 1, ["primaryNumber"] = u.Extension,
                ["userName"] = u.Name, ["displayName"] = u.FullName, ["ringType"] = "0", ["description"] = u.HandsetDescription,
                ["blfId"] = u.BlfId.ToString(), ["canBeChanged"] = false, ["index"] = 0, ["extension"] = u.Extension, ["uid"] = "pf0" });
            foreach (var q in pbx.Queues.Where(q => q.Agents.Contains(u.Name)))
                pfs.Add(new JObject { ["type"] = "QUEUE_APPEARANCE", ["port"] = q.Said, ["displayName"] = q.Name, ["description"] = q.Name,
                    ["blfId"] = q.BlfId.ToString(), ["index"] = pbx.Queues.IndexOf(q) + 1, ["extension"] = q.Extension, ["uid"] = "pf" + (pbx.Queues.IndexOf(q) + 1),
                    ["loggedIn"] = q.LoggedIn.Contains(u.Name), ["numAgents"] = q.LoggedIn.Count, ["queueDepth"] = q.Waiting.Count });
            var pfk = new JObject { ["pfDefaultIndex"] = 0, ["pfs"] = pfs };
            var legacy = "ConfigFileVersion 1\nActiveCallsLimit 4\nSoftwareVersion " + pbx.Version + "\nCurrentPhoneDescription " +
                string.Join(",", u.Said, u.Extension, u.Name, u.FullName, u.BlfId, u.HandsetDescription, 4) + "\n";
            var parameters = "MyModelName;DESKPHONE\nMyProductDesc;" + u.HandsetDescription + "\nCallHistoryDepth;40\nMaxAudioChannels;4\n" +
                "MaxConferences;1\nAcdBusyReasons;" + string.Join(",", pbx.BusyReasons) + "\nAcdBusyReasonStrtIdx;1\nVoicemailEnabled;true\n";
            return E(Evt.PCPN_PAYLOAD, Str(Tag.LoginSipUserId, u.Name), Str(Tag.LegacyAppearanceConfiguration, legacy),
                Str(Tag.Parameters, parameters), Str(Tag.PfkConfiguration, pfk.ToString(Newtonsoft.Json.Formatting.None)));
        }

        /// <summary>A welcome without configuration: the client reads it as a refused login.</summary>
        public static byte[] WelcomeRefused() => E(Evt.PCPN_PAYLOAD, U32(Tag.ErrorReason, 1));

        public static byte[] NewOutCall(Call c) => E(Evt.PCPN_NEWOUTCALL, Str(Tag.StationAppearance, c.Owner.Said), U32(Tag.CallID, c.Id),
            Str(Tag.DialedPhoneNumber, c.RemoteNumber), Str(Tag.CallerIDName, c.RemoteName), Bool(Tag.PhysicalPFK, false),
            Bool(Tag.IntercomSemantics, false), U32(Tag.PfkIndex, 0));

        public static byte[] NewInCall(Call c, int queueIndex) => E(Evt.PCPN_NEWINCALL, Str(Tag.StationAppearance, c.Owner.Said), U32(Tag.CallID, c.Id),
            Str(Tag.CallerIDNum, c.RemoteNumber), Str(Tag.CallerIDName, c.RemoteName), Str(Tag.DNISCallerIDNum, c.Dialed),
            Str(Tag.DNISCallerIDName, c.ViaQueue?.Name ?? c.Owner.FullName), U32(Tag.PfkIndex, (uint)queueIndex), U32(Tag.QueueIndex, (uint)queueIndex),
            U32(Tag.RingType, 0), Bool(Tag.PhysicalPFK, false), Bool(Tag.IntercomSemantics, false));

        public static byte[] CallerId(Call c) => E(Evt.PCPN_CALLERID, U32(Tag.CallID, c.Id), Str(Tag.CallerIDNum, c.RemoteNumber),
            Str(Tag.CallerIDName, c.RemoteName), Str(Tag.DNISCallerIDNum, c.Outbound ? c.RemoteNumber : c.Dialed),
            Str(Tag.DNISCallerIDName, c.Outbound ? c.RemoteName : c.Owner.FullName), Str(Tag.StationAppearance, c.Owner.Said));

        public static byte[] Status(Call c) => E(Evt.PCPN_CALL_STATUS, U32(Tag.CallID, c.Id), U32(Tag.CallState, (uint)c.State),
            U32(Tag.CallStateFlags, c.Flags), Str(Tag.StationAppearance, c.Owner.Said));

        public static byte[] CallEnded(uint id, string historyId)
        {
            var tags = new List<byte[]> { U32(Tag.CallID, id), U32(Tag.ErrorReason, 0) };
            if (historyId != null) tags.Add(Str(Tag.CallId, historyId));
            return E(Evt.PCPN_CALLENDED, tags.ToArray());
        }

        public static byte[] CallError(uint id, uint result) => E(Evt.PCPN_CALLERR, U32(Tag.CallID, id), U32(Tag.ErrorReason, result));

        public static byte[] PhoneState(User u) => E(Evt.PCPN_PHONE_STATE, U32(Tag.PresenceSettings, (uint)u.Presence), Bool(Tag.DNDSettings, u.Dnd));

        public static byte[] PhoneError(uint code) => E(Evt.PCPN_PHONE_ERROR, U32(Tag.ErrorReason, code));

        public static byte[] Messages(User u) => E(Evt.PCPN_MSGUPD, Str(Tag.StationAppearance, u.Said),
            U32(Tag.NumNewMessages, (uint)u.NewMessages), U32(Tag.TotalMessages, (uint)u.TotalMessages));

        public static byte[] TimeSync() => E(Evt.PCPN_TIME_SYNC, U32(Tag.Time, (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));

        /// <summary>Legacy call history: 11 NUL-separated parts; part 1 "CALL_HISTORY OK n n 1", part 2 the entries.</summary>
        public static byte[] History(User u, bool cleared)
        {
            string Clean(string s) => (s ?? "").Replace(",", " ").Replace(";", " ").Replace("\0", "");
            var entries = u.History.AsEnumerable().Reverse().Select(h => string.Join(",", h.Id, Clean(h.Name), Clean(h.Number),
                h.Out ? "Out" : "In", h.Status, h.Start, h.Duration));
            var parts = new string[11];
            parts[0] = ""; parts[1] = $"CALL_HISTORY OK {u.History.Count} {u.History.Count} 1"; parts[2] = string.Join(";", entries);
            for (int i = 3; i < 11; i++) parts[i] = "";
            return E(Evt.PCPN_CALL_HISTORY, Bool(Tag.StationClearedCallHistory, cleared), Str(Tag.CallHistory, string.Join("\0", parts)));
        }

        public static byte[] Conference(uint confId, List<Call> legs)
        {
            var info = new MemoryStream();
            foreach (var c in legs)
                foreach (var v in new[] { c.Id, (uint)c.State }) info.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
            return E(Evt.PCPN_CONF, U32(Tag.ConferenceCallID, confId), U32(Tag.ConferenceState, 0), TagBytes(Tag.ConferenceLegInfo, info.ToArray()));
        }

        public static byte[] AcdLogin(string ext, uint status, uint mask) =>
            E(Evt.PCPN_ACD_LOGIN, Str(Tag.kPCPTagExtension, ext), U32(Tag.kPCPTagStatus, status), U32(Tag.kPCPTagMask, mask));

        public static byte[] AcdBusy(uint state, uint index, uint status) =>
            E(Evt.PCPN_ACD_BUSY_STATE, U32(Tag.AcdState, state), U32(Tag.AcdIndex, index), U32(Tag.AcdStatus, status));

        /// <summary>Function-state event of type QUEUE_AGENT_LOGIN_CHANGED (7) for the queue PFK at <paramref name="pfIndex"/>.</summary>
        public static byte[] AgentLoginChanged(int pfIndex, bool loggedIn) => E(Evt.PCPN_FUNCTION_STATE, U32(Tag.PCP_PFUNC_TYPE_TAG, 7),
            U32(Tag.PCP_PFUNC_INDEX_TAG, (uint)pfIndex), Str(Tag.PCP_PFUNC_JSON_DATA, new JObject { ["loggedIn"] = loggedIn,
                ["qEndedUtcTs"] = loggedIn ? 0 : DateTimeOffset.UtcNow.ToUnixTimeSeconds() }.ToString(Newtonsoft.Json.Formatting.None)));

        public static byte[] ContactsChanged(User u) => E(Evt.PCPN_USER_UPDATE, Str(Tag.UserName, u.Name),
            U32(Tag.UserDeviceListChanged, 0), U32(Tag.UserContactListChanged, 1));

        public static byte[] RawData(byte[] blf) => E(Evt.PCPN_RAW_DATA, TagBytes(Tag.BlfPacketData, blf));
    }

    /// <summary>BLF Status packets: 16-byte header (magic 0x0B1F, version 16, type, length, sender IP) and nodes
    /// [BLFID 4 bytes][size 2 bytes][state 1 byte][tags: id 1 byte, length 2 bytes, value].</summary>
    internal static class Blf
    {
        public static void Changed(Pbx pbx)
        {
            var packet = StatusPacket(pbx);
            foreach (var u in pbx.Users.Where(x => x.Session != null && x.Session.BlfEnabled)) u.Session.Send(Events.RawData(packet));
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
                        Pcp.TagBytes((Tag)8, BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)(DateTime.UtcNow - p.Since).TotalSeconds))) });
                Node(nodes, pbx.OrbitBlfId(o), p != null ? (byte)3 : (byte)0, tags);
            }
            foreach (var q in pbx.Queues) Node(nodes, q.BlfId, q.Waiting.Count > 0 ? (byte)5 : (byte)0, new List<byte[]>());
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
