// Stand-in of the Fensatix phone-system server (PBX): the directory every client sees (all users' handsets and
// extensions, the queues, the outside lines), the BLF nodes of agents, queues and outside lines computed from the
// calls, and the console's way to make an extension ring or be busy when no client of its user is connected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PbxServer
{
    internal class OutsideLine
    {
        public int Id; public string Number, Name;
        public Call Call;                       // the call on the line, while the PBX holds it
        public uint BlfId => (4u << 24) | (uint)Id;
        public string Said => "L" + Id;
    }

    internal partial class Pbx
    {
        public readonly List<OutsideLine> Lines = new List<OutsideLine>();

        /// <summary>BLF states of an outside line node (the client's BLFState AVAILABLE, ON_HOLD, IN_USE).</summary>
        private const byte LineAvailable = 13, LineOnHold = 16, LineInUse = 17;

        public void LoadDirectory(JObject j)
        {
            foreach (var l in j["outsideLines"] ?? new JArray())
                Lines.Add(new OutsideLine { Id = (int)l["id"], Number = (string)l["number"], Name = (string)l["name"] });
        }

        public uint AgentBlfId(User u) => (6u << 24) | (uint)u.HandsetId;

        /// <summary>The line a call to or from outside is on; a free line is taken for it (null: all lines busy).</summary>
        public OutsideLine TakeLine(Call c)
        {
            var line = Lines.FirstOrDefault(l => l.Call == c) ?? Lines.FirstOrDefault(l => LineCall(l) == null);
            if (line != null) line.Call = c;
            return line;
        }

        private Call LineCall(OutsideLine l) => l.Call != null && Calls.Contains(l.Call) ? l.Call : null;

        /// <summary>The user's held call on the line with the SAID: the line's call or the user's call linked to it (null: none).</summary>
        public Call HeldOnLine(User u, string said) => Lines.Where(l => l.Said == said).Select(LineCall).SelectMany(c => new[] { c, c?.Peer })
            .FirstOrDefault(c => c != null && c.Owner == u && c.State == CallSt.Held);

        /// <summary>The config lines of the directory: every user's handset and extension, the user's queues, the outside lines.
        /// Entries after the first of a key go on "\r\n-" continuation lines.</summary>
        public IEnumerable<string> DirectoryConfig(User u)
        {
            string Entries(IEnumerable<string> e) => string.Join("\r\n-", e);
            yield return "Handsets|" + Entries(Users.Select(x => string.Join("|", x.BlfId, x.HandsetDescription, x.Name, 1, x.Extension)));
            yield return "Extensions|" + Entries(Users.Select(x => string.Join("|", x.Extension, x.FullName, x.Name)));
            var queues = Queues.Where(q => q.Agents.Contains(u.Name)).ToList();
            if (queues.Count > 0) yield return "CallQueues|" + Entries(queues.Select(q => string.Join("|", q.Extension, q.Name, q.BlfId, q.Algorithm)));
            if (Lines.Count > 0) yield return "OutsideLines|" + Entries(Lines.Select(l => string.Join("|", l.BlfId, l.Name, l.Said)));
        }

        /// <summary>The line appearances of a user's phone (PFK "LINE_APPEARANCE"; its line number is the line's node number).</summary>
        public IEnumerable<JObject> LineAppearances() => Lines.Select(l => new JObject { ["type"] = "LINE_APPEARANCE", ["port"] = l.Said,
            ["lineNum"] = l.BlfId, ["displayName"] = l.Name, ["description"] = l.Name, ["blfId"] = l.BlfId.ToString(),
            ["index"] = Queues.Count + l.Id, ["extension"] = l.Number, ["uid"] = "pf" + (Queues.Count + l.Id) });

        /// <summary>Agent state as the ACD status reports it: 3 logged out, 255 on a call, 1 busy (a busy reason), 2 idle.</summary>
        public int AgentState(Queue q, User a) => !q.LoggedIn.Contains(a.Name) ? 3 : Calls.Any(c => c.Owner == a) ? 255 : a.BusyReason > 0 ? 1 : 2;

        /// <summary>BLF nodes of the queues (calls waiting, oldest call's start, agents logged in), the agents and the outside lines.</summary>
        public void DirectoryNodes(MemoryStream nodes, Action<MemoryStream, uint, byte, List<byte[]>> node)
        {
            foreach (var q in Queues)
            {
                var oldest = q.Waiting.Count == 0 ? 0 : (uint)new DateTimeOffset(q.Waiting.Min(c => c.Start)).ToUnixTimeSeconds();
                node(nodes, q.BlfId, q.Waiting.Count > 0 ? (byte)5 : (byte)0, new List<byte[]> { BlfU32(30, (uint)q.Waiting.Count),
                    BlfU32(31, oldest), BlfU32(33, (uint)q.LoggedIn.Count) });
            }
            foreach (var a in Users.Where(x => Queues.Any(q => q.Agents.Contains(x.Name))))
            {
                uint logged = 0, serving = 0;
                for (int i = 0; i < Queues.Count; i++)
                {
                    if (Queues[i].Agents.Contains(a.Name)) serving |= 1u << (Queues[i].Id & 0x0F);
                    if (Queues[i].LoggedIn.Contains(a.Name)) logged |= 1u << (Queues[i].Id & 0x0F);
                }
                var state = logged == 0 ? 3 : Calls.Any(c => c.Owner == a) ? 255 : a.BusyReason > 0 ? 1 : 2;
                node(nodes, AgentBlfId(a), (byte)state, new List<byte[]> { Pcp.Str((Fensatix.Interact.Phone.Tag)12, a.Extension),
                    BlfU32(13, (uint)state), BlfU32(11, logged), BlfU32(17, serving), BlfU32(19, (uint)a.BusyReason) });
            }
            foreach (var l in Lines)
            {
                var c = LineCall(l);
                var tags = new List<byte[]>();
                if (c != null) { tags.Add(Pcp.Str((Fensatix.Interact.Phone.Tag)1, c.RemoteNumber)); tags.Add(Pcp.Str((Fensatix.Interact.Phone.Tag)2, c.RemoteName)); }
                node(nodes, l.BlfId, c == null ? LineAvailable : c.State == CallSt.Held || c.Peer?.State == CallSt.Held ? LineOnHold : LineInUse, tags);
            }
        }

        /// <summary>A BLF tag of a 4 byte number, most significant byte first.</summary>
        private static byte[] BlfU32(byte id, uint v) => Pcp.TagBytes((Fensatix.Interact.Phone.Tag)id, new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

        /// <summary>Console "agent": logs a user in to or out of a queue (all the user's queues without one), client or not.</summary>
        public string AgentLogin(string name, string inOut, string queueExt)
        {
            var u = FindUser(name) ?? UserByExt(name);
            var queues = Queues.Where(q => u != null && q.Agents.Contains(u.Name) && (queueExt == null || q.Extension == queueExt)).ToList();
            if (queues.Count == 0 || (inOut != "in" && inOut != "out")) return "agent <user> in|out [queue-extension]";
            foreach (var q in queues) { if (inOut == "in") q.LoggedIn.Add(u.Name); else q.LoggedIn.Remove(u.Name); }
            Blf.Changed(this);
            DeliverWaiting();
            return $"{u.Name} logged {inOut} {string.Join(",", queues.Select(q => q.Name))}";
        }

        /// <summary>Console "phone": makes a user's extension ring (an outside caller), be busy (a connected call), or idle again,
        /// whether or not a client of the user is connected.</summary>
        public string PhoneState(string name, string state, string from)
        {
            var u = FindUser(name) ?? UserByExt(name);
            if (u == null) return "phone <user> ring|busy|idle [from-number]";
            foreach (var c in Calls.Where(c => c.Owner == u).ToList()) End(c, null);
            if (state == "idle") return u.Name + " is idle";
            var remote = new Call { Id = NewId(), RemoteNumber = from ?? "5550100", RemoteName = "Outside caller", State = CallSt.Ringing };
            Calls.Add(remote);
            var call = Offer(remote, u, null);
            if (state == "busy") { Connect(call); Connect(remote); }
            else if (state != "ring") { End(call, null); return "phone <user> ring|busy|idle [from-number]"; }
            return $"{u.Name} {(state == "busy" ? "is busy on" : "rings with")} call {call.Id}";
        }
    }
}
