// Stand-in of the Fensatix phone-system server (PBX): users, calls, history, parking, queues and the
// call logic. Every answer is computed from this state; events go to the users' PCP sessions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PbxServer
{
    internal class User
    {
        public string Name, Password, FullName, Extension, Pin, HandsetDescription, Mac;
        public int HandsetId, Lines = 1;   // Lines: the calls the user's call appearance holds at once
        public string Secret;                 // hex AdminKeySecret handed out at config login, proves the PCP login
        public PcpSession Session;
        public bool Dnd, AcdLoggedIn, Muted;   // Muted: the phone's mute, shown on its calls (CALL_MUTEDATODEST_FLAG)
        public bool Supervisor;                // the phone has the supervise keys (Pbx.SuperviseModes)
        public int Presence, BusyReason, NewMessages = 1, TotalMessages = 3;
        public readonly List<HistoryEntry> History = new List<HistoryEntry>();
        public readonly ContactStore Contacts = new ContactStore();
        public string Said => "SA" + Extension;
        public uint BlfId => (3u << 24) | (uint)HandsetId;
    }

    internal class Queue
    {
        public int Id; public string Extension, Name, Algorithm;
        public List<string> Agents = new List<string>();
        public readonly HashSet<string> LoggedIn = new HashSet<string>();
        public readonly List<Call> Waiting = new List<Call>();
        public int AlarmDepth = 1;   // the waiting calls at which the queue's alarm goes on
        public bool Alarming;
        public string Said => "Q" + Id;
        public uint BlfId => (2u << 24) | (uint)Id;
    }

    internal class Call
    {
        public uint Id; public User Owner; public bool Outbound;
        public string RemoteNumber = "", RemoteName = "", Dialed = "", Tones = "";
        public CallSt State; public uint Flags; public Call Peer; public uint ConfId;
        public DateTime Start = DateTime.UtcNow; public DateTime? Answered; public Queue ViaQueue;
        public string RecordingTo;   // the recorder's address while the call is recorded
        public string SuperviseMode; public Call Supervised;   // a supervisor's call: how it joins the call supervised
    }

    internal class HistoryEntry { public int Id; public string Name, Number, Status; public bool Out; public long Start; public int Duration; }

    internal class ParkedCall { public string Orbit, Number, Name, ParkedBy; public Call Party; public DateTime Since = DateTime.UtcNow; }

    internal partial class Pbx
    {
        public readonly object Lock = new object();
        public readonly List<User> Users = new List<User>();
        public readonly List<Queue> Queues = new List<Queue>();
        public readonly List<string> Orbits = new List<string>();
        public readonly Dictionary<string, ParkedCall> Parked = new Dictionary<string, ParkedCall>();
        public readonly List<Call> Calls = new List<Call>();
        public List<string> Presences = new List<string>(), BusyReasons = new List<string>();
        /// <summary>The first busy reason's number: the client's own states (admin, logged out, no answer, on call, ringing, on hold) come before it.</summary>
        public const int BusyReasonStart = 6;
        public string Realm = "Fensatix PBX", Version = "8.3.0.1", BlfUser, BlfPassword;
        public int HttpPort, PcpPort;
        /// <summary>Dialled before an orbit on a connected call it parks the call there (config ParkExtensionPrefix).</summary>
        public string ParkPrefix = "*7";
        /// <summary>The ServerFeature names this stand-in offers (config Features): contacts, parking and its reminders, nothing licensed.</summary>
        public static readonly string[] Features = { "Contacts2", "EnhancedContacts", "ContactImage", "Server_ParkingLots", "AutoPark" };
        public readonly List<(string from, string to)> PendingRings = new List<(string, string)>();
        /// <summary>The supervise keys of a supervisor's phone (PFK "PHONETAP_APPEARANCE", mode), by PFK index from SuperviseIndex.</summary>
        public static readonly string[] SuperviseModes = { "monitor", "barge", "whisper" };
        public const int SuperviseIndex = 90;
        private uint nextCallId = 0x40000000;
        private int nextHistoryId = 1;
        private readonly List<Timer> timers = new List<Timer>();

        public static Pbx Load(string file)
        {
            var j = JObject.Parse(File.ReadAllText(file));
            var pbx = new Pbx { Realm = (string)j["realm"] ?? "Fensatix PBX", Version = (string)j["serverVersion"] ?? "8.3.0.1",
                BlfUser = (string)j["blfAccount"]?["name"], BlfPassword = (string)j["blfAccount"]?["password"] };
            foreach (var u in j["users"])
                pbx.Users.Add(new User { Name = (string)u["name"], Password = (string)u["password"], FullName = (string)u["fullName"],
                    Extension = (string)u["extension"], Pin = (string)u["pin"], HandsetId = (int)u["handset"]["id"],
                    HandsetDescription = (string)u["handset"]["description"], Mac = (string)u["handset"]["mac"], Lines = (int?)u["lines"] ?? 1 });
            foreach (var q in j["queues"] ?? new JArray())
                pbx.Queues.Add(new Queue { Id = (int)q["id"], Extension = (string)q["extension"], Name = (string)q["name"],
                    Algorithm = (string)q["algorithm"], Agents = q["agents"].Select(a => (string)a).ToList() });
            pbx.Orbits.AddRange((j["parkingOrbits"] ?? new JArray()).Select(o => (string)o));
            pbx.Presences = (j["presences"] ?? new JArray()).Select(o => (string)o).ToList();
            pbx.BusyReasons = (j["busyReasons"] ?? new JArray()).Select(o => (string)o).ToList();
            pbx.LoadDirectory(j);
            foreach (var p in (JObject)j["contacts"] ?? new JObject())
                pbx.FindUser(p.Key)?.Contacts.Seed((JArray)p.Value);
            foreach (var u in pbx.Users) u.Contacts.SeedUsers(pbx.Users);
            foreach (var s in j["supervisors"] ?? new JArray())
                if (pbx.FindUser((string)s) is User supervisor) supervisor.Supervisor = true;
            return pbx;
        }

        public User FindUser(string name) => Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        public User UserByExt(string ext) => Users.FirstOrDefault(u => u.Extension == ext);
        public uint OrbitBlfId(string orbit) => (5u << 24) | (uint)(Orbits.IndexOf(orbit) + 1);
        private Call CallOf(User u, uint? id) => id == null ? null : Calls.FirstOrDefault(c => c.Owner == u && c.Id == id);
        private uint NewId() => nextCallId++;

        private Call NewCall(User owner, uint id, bool outbound, CallSt state)
        {
            var c = new Call { Id = id, Owner = owner, Outbound = outbound, State = state };
            Calls.Add(c);
            return c;
        }

        private void Send(User u, byte[] frame) => u?.Session?.Send(frame);
        private void Status(Call c) { if (c != null && c.Owner != null) Send(c.Owner, Events.Status(c)); }
        private void Link(Call a, Call b) { a.Peer = b; b.Peer = a; }

        // ---- outgoing calls -------------------------------------------------------------------
        public void Seize(User u, uint id, uint? pfkIndex = null)
        {
            var c = CallOf(u, id) ?? NewCall(u, id, true, CallSt.Dialing);
            if (u.Supervisor && pfkIndex >= SuperviseIndex && pfkIndex < SuperviseIndex + SuperviseModes.Length) c.SuperviseMode = SuperviseModes[pfkIndex.Value - SuperviseIndex];
            Send(u, Events.NewOutCall(c));
            Status(c);
        }

        public void Dial(User u, uint? id, string number)
        {
            if (id == 0) id = null;   // the blank call id: the digits go to the line the user seized
            var c = CallOf(u, id) ?? (id == null ? Calls.FirstOrDefault(x => x.Owner == u && x.State == CallSt.Dialing && string.IsNullOrEmpty(x.Dialed)) : null);
            if (c != null && c.State == CallSt.Connected && number.StartsWith(ParkPrefix) && Orbits.Contains(number.Substring(ParkPrefix.Length)))
            {
                CallContact(u, id, number.Substring(ParkPrefix.Length));
                return;
            }
            if (c != null && (c.State == CallSt.Connected || c.State == CallSt.Conferenced)) { c.Tones += number; return; }   // digits on a call that is up: tones
            if (c == null)
            {
                c = NewCall(u, id ?? NewId(), true, CallSt.Dialing);
                Send(u, Events.NewOutCall(c));
            }
            c.Outbound = true; c.Dialed = number; c.Start = DateTime.UtcNow;
            if (c.SuperviseMode != null) Supervise(c, number); else Route(c, number);
        }

        /// <summary>A call seized on a supervise key joins the call of the user dialled: monitor listens, whisper speaks to
        /// the user alone, barge joins in. With the user on no call there is nothing to supervise.</summary>
        private void Supervise(Call c, string number)
        {
            var target = UserByExt(number);
            c.RemoteNumber = number; c.RemoteName = target?.FullName ?? number;
            SendCallerId(c);
            c.Supervised = Calls.FirstOrDefault(x => x.Owner == target && target != c.Owner && (x.State == CallSt.Connected || x.State == CallSt.Conferenced));
            if (c.Supervised == null) { End(c, "Busy"); return; }
            HoldOthers(c);
            Connect(c);
        }

        /// <summary>Connects the party of call <paramref name="c"/> to <paramref name="number"/>.</summary>
        private void Route(Call c, string number)
        {
            c.RemoteNumber = number;
            if (Parked.TryGetValue(number, out var parked))
            {
                Parked.Remove(number);
                c.RemoteName = parked.Name; c.RemoteNumber = parked.Number;
                if (parked.Party != null) { Link(c, parked.Party); Connect(parked.Party); parked.Party.RemoteName = c.Owner.FullName; parked.Party.RemoteNumber = c.Owner.Extension; SendCallerId(parked.Party); }
                Connect(c);
                SendCallerId(c);
                Blf.Changed(this);
                return;
            }
            var target = UserByExt(number);
            var queue = Queues.FirstOrDefault(q => q.Extension == number);
            c.RemoteName = target?.FullName ?? queue?.Name ?? "External " + number;
            SendCallerId(c);
            if (target != null)
            {
                if (target.Session == null || target.Dnd || target == c.Owner) { End(c, "Busy"); return; }
                c.State = CallSt.Ringing; Status(c);
                Offer(c, target, null);
            }
            else if (queue != null && queue.Agents.Contains(c.Owner?.Name) && queue.Waiting.Count > 0)
            {   // an agent dialling the queue answers its longest waiting call
                var waiting = queue.Waiting[0];
                queue.Waiting.Remove(waiting);
                c.RemoteNumber = waiting.RemoteNumber; c.RemoteName = waiting.RemoteName; c.ViaQueue = queue;
                Link(c, waiting); Connect(c); SendCallerId(c);
                waiting.RemoteName = c.Owner.FullName; waiting.RemoteNumber = c.Owner.Extension; Connect(waiting);
            }
            else if (queue != null)
            {
                c.State = CallSt.Ringing; Status(c);
                var agent = FreeAgent(queue);
                if (agent != null) Offer(c, agent, queue); else { queue.Waiting.Add(c); Blf.Changed(this); }
            }
            else
            {
                TakeLine(c);
                c.State = CallSt.Ringing; Status(c);
                After(1500, () => { if (Calls.Contains(c) && c.State == CallSt.Ringing && c.Peer == null) Connect(c); });
            }
        }

        private User FreeAgent(Queue q) => q.LoggedIn.Select(FindUser)
            .FirstOrDefault(a => a?.Session != null && !a.Dnd && a.BusyReason == 0 && !Calls.Any(x => x.Owner == a && x.State != CallSt.Held));

        /// <summary>Rings <paramref name="target"/> with a new incoming call linked to <paramref name="from"/> (null: outside caller).</summary>
        private Call Offer(Call from, User target, Queue via, string number = null, string name = null)
        {
            var inc = NewCall(target, NewId(), false, CallSt.Offered);
            inc.RemoteNumber = from?.Owner?.Extension ?? number ?? ""; inc.RemoteName = from?.Owner?.FullName ?? name ?? "Outside caller";
            if (from != null && from.Owner == null) { inc.RemoteNumber = from.RemoteNumber; inc.RemoteName = from.RemoteName; }
            inc.Dialed = via?.Extension ?? target.Extension; inc.ViaQueue = via;
            if (from != null) Link(inc, from);
            Send(target, Events.NewInCall(inc, via == null ? 0 : Queues.IndexOf(via) + 1));
            Status(inc);
            Blf.Changed(this);
            return inc;
        }

        /// <summary>An outside caller rings a user or a queue (console "ring").</summary>
        public string Ring(string from, string to)
        {
            var target = to == null ? Users.FirstOrDefault(x => x.Session != null) : (UserByExt(to) ?? FindUser(to));
            var queue = to == null ? null : Queues.FirstOrDefault(q => q.Extension == to);
            var caller = UserByExt(from);
            if (queue != null)
            {
                var outside = new Call { Id = NewId(), RemoteNumber = from, RemoteName = caller?.FullName ?? "Outside caller", State = CallSt.Ringing };
                Calls.Add(outside);
                if (caller == null) TakeLine(outside);
                var agent = FreeAgent(queue);
                if (agent == null) { queue.Waiting.Add(outside); Blf.Changed(this); return "queued in " + queue.Name; }
                return "call " + Offer(outside, agent, queue).Id + " rings " + agent.Name;
            }
            if (target?.Session == null) return "no connected phone to ring";
            if (target.Dnd) return target.Name + " is on do-not-disturb";
            var remote = new Call { Id = NewId(), RemoteNumber = from, RemoteName = caller?.FullName ?? "Outside caller", State = CallSt.Ringing };
            Calls.Add(remote);
            if (caller == null) TakeLine(remote);
            return "call " + Offer(remote, target, null).Id + " rings " + target.Name;
        }

        private void Connect(Call c)
        {
            c.State = CallSt.Connected; c.Flags &= Pcp.Recording; c.Answered = c.Answered ?? DateTime.UtcNow;
            Status(c);
            Blf.Changed(this);
        }

        private void SendCallerId(Call c) { if (c.Owner != null) Send(c.Owner, Events.CallerId(c)); }

        // ---- answer, hold, resume, release --------------------------------------------------------
        public void Answer(User u, uint? id)
        {
            var c = CallOf(u, id);
            if (c == null || c.State != CallSt.Offered) c = Calls.FirstOrDefault(x => x.Owner == u && x.State == CallSt.Offered);
            if (c == null) { if (id != null) Send(u, Events.CallError(id.Value, 1)); return; }
            HoldOthers(c);
            foreach (var q in Queues) q.Waiting.Remove(c.Peer);
            Connect(c);
            SendCallerId(c);
            if (c.Peer != null) { c.Peer.RemoteName = u.FullName; c.Peer.RemoteNumber = u.Extension; Connect(c.Peer); SendCallerId(c.Peer); }
        }

        private void HoldOthers(Call keep)
        {
            foreach (var o in Calls.Where(x => x.Owner == keep.Owner && x != keep && x.State == CallSt.Connected).ToList()) Hold(o.Owner, o.Id);
        }

        public void Hold(User u, uint? id)
        {
            var c = CallOf(u, id);
            if (c == null) { Send(u, Events.CallError(id ?? 0, 1)); return; }
            c.State = CallSt.Held; c.Flags = Pcp.LocalHold | c.Flags & Pcp.Recording; Status(c);
            if (c.Peer != null) { c.Peer.Flags |= Pcp.RemoteHold; Status(c.Peer); }
            Blf.Changed(this);
        }

        public void Resume(User u, uint? id)
        {
            var c = CallOf(u, id);
            if (c == null) { Send(u, Events.CallError(id ?? 0, 1)); return; }
            HoldOthers(c);
            Connect(c);
            if (c.Peer != null) { c.Peer.Flags &= ~Pcp.RemoteHold; Status(c.Peer); }
        }

        public void Release(User u, uint? id)
        {
            var c = CallOf(u, id);
            if (c == null) { Send(u, Events.CallEnded(id ?? 0, null)); return; }
            End(c, null);
        }

        /// <summary>Ends a call and its peer, writes both histories.</summary>
        public void End(Call c, string status)
        {
            if (c == null || !Calls.Contains(c)) return;
            Calls.Remove(c);
            foreach (var q in Queues) q.Waiting.Remove(c);
            var peer = c.Peer;
            c.Peer = null;
            c.State = CallSt.Ended;
            if (c.Owner != null) Send(c.Owner, Events.CallEnded(c.Id, AddHistory(c, status).Id.ToString()));
            if (c.Owner != null) Send(c.Owner, Events.History(c.Owner, false));   // the phone's log changed: sent as a refresh
            if (peer != null && peer.Peer == c) { peer.Peer = null; End(peer, null); }
            if (c.ConfId != 0 && c.Owner != null) LeaveConference(c.Owner, c.ConfId);
            foreach (var s in Calls.Where(x => x.Supervised == c).ToList()) End(s, null);   // nothing left to supervise
            Blf.Changed(this);
        }

        private HistoryEntry AddHistory(Call c, string status)
        {
            var h = new HistoryEntry { Id = nextHistoryId++, Name = c.RemoteName, Number = c.RemoteNumber, Out = c.Outbound,
                Status = status ?? (c.Answered != null ? "Completed" : c.Outbound ? "NoAnswer" : "Missed"),
                Start = new DateTimeOffset(c.Start).ToUnixTimeSeconds(),
                Duration = c.Answered == null ? 0 : (int)(DateTime.UtcNow - c.Answered.Value).TotalSeconds };
            c.Owner.History.Add(h);
            if (c.Owner.History.Count > 40) c.Owner.History.RemoveAt(0);
            return h;
        }

        // ---- transfer, conference, park ------------------------------------------------------------
        public void BlindTransfer(User u, uint? id, string number)
        {
            var c = CallOf(u, id);
            if (c == null || string.IsNullOrEmpty(number)) { Send(u, Events.CallError(id ?? 0, 1)); return; }
            var party = c.Peer;
            c.Peer = null; if (party != null) party.Peer = null;
            End(c, "Transferred");
            if (party == null) return;
            if (party.Owner == null)
            {
                party.State = CallSt.Ringing; var t = UserByExt(number);
                if (t?.Session != null) Offer(party, t, null);
                else if (t == null && !Queues.Any(q => q.Extension == number)) { party.State = CallSt.Connected; party.Dialed = number; }   // now talks to an outside number
                else End(party, null);
                return;
            }
            party.Outbound = true; Route(party, number);
        }

        public void AttendedTransfer(User u, uint? id, uint? destId)
        {
            Call a = CallOf(u, id), b = CallOf(u, destId);
            if (a == null || b == null) { Send(u, Events.CallError(id ?? 0, 1)); return; }
            Call pa = a.Peer, pb = b.Peer;
            a.Peer = b.Peer = null;
            if (pa != null) pa.Peer = null;
            if (pb != null) pb.Peer = null;
            End(a, "Transferred"); End(b, "Transferred");
            if (pa != null && pb != null)
            {
                Link(pa, pb);
                var ids = new[] { (pa, b.RemoteName, b.RemoteNumber), (pb, a.RemoteName, a.RemoteNumber) };
                foreach (var (x, name, number) in ids)
                {
                    x.RemoteName = name; x.RemoteNumber = number;
                    if (x.Owner != null) { SendCallerId(x); Connect(x); } else x.State = CallSt.Connected;
                }
            }
            else if ((pa ?? pb)?.Owner == null && (pa ?? pb) != null)   // an outside caller now talks to the outside number of the other call
            {
                var party = pa ?? pb; party.State = CallSt.Connected; party.Dialed = pa != null ? b.RemoteNumber : a.RemoteNumber;
            }
            else { End(pa, null); End(pb, null); }
        }

        public void Conference(User u, uint? id, uint? addId)
        {
            Call a = CallOf(u, id), b = CallOf(u, addId);
            if (a == null || b == null) { Send(u, Events.CallError(id ?? 0, 1)); return; }
            var confId = a.ConfId != 0 ? a.ConfId : a.Id;
            foreach (var c in new[] { a, b })
            {
                c.ConfId = confId; c.State = CallSt.Conferenced; c.Flags &= Pcp.Recording; Status(c);
                if (c.Peer != null) { c.Peer.Flags &= ~Pcp.RemoteHold; Status(c.Peer); }
            }
            Send(u, Events.Conference(confId, Calls.Where(c => c.ConfId == confId).ToList()));
            Blf.Changed(this);
        }

        /// <summary>A leg left conference <paramref name="confId"/>: the others are told; a last leg is an ordinary call again (Result 1: no conference).</summary>
        private void LeaveConference(User u, uint confId)
        {
            var legs = Calls.Where(x => x.Owner == u && x.ConfId == confId).ToList();
            if (legs.Count == 1) { legs[0].ConfId = 0; legs[0].State = CallSt.Connected; Status(legs[0]); }
            Send(u, Events.Conference(confId, legs.Count == 1 ? new List<Call>() : legs, legs.Count == 1 ? 1u : 0u));
        }

        public void EndConference(User u, uint? confId)
        {
            var legs = Calls.Where(c => c.Owner == u && c.ConfId != 0 && c.ConfId == confId).ToList();
            if (legs.Count == 0) { Send(u, Events.CallError(confId ?? 0, 1)); return; }
            foreach (var c in legs) End(c, null);
            Send(u, Events.Conference(confId.Value, new List<Call>()));
        }

        /// <summary>CallContact: with a call, park it on an orbit (or transfer it to a number); without one, call the number.</summary>
        public void CallContact(User u, uint? id, string ext)
        {
            var c = CallOf(u, id);
            if (c == null) { if (!string.IsNullOrEmpty(ext)) Dial(u, id, ext); return; }
            if (!string.IsNullOrEmpty(ext) && !Orbits.Contains(ext)) { BlindTransfer(u, id, ext); return; }
            var orbit = string.IsNullOrEmpty(ext) ? Orbits.FirstOrDefault(o => !Parked.ContainsKey(o)) : ext;
            if (orbit == null || Parked.ContainsKey(orbit)) { Send(u, Events.CallError(c.Id, 2)); return; }
            var party = c.Peer;
            Parked[orbit] = new ParkedCall { Orbit = orbit, Number = c.RemoteNumber, Name = c.RemoteName, ParkedBy = u.Extension, Party = party };
            c.Peer = null;
            if (party != null) { party.Peer = null; party.Flags |= Pcp.RemoteHold; Status(party); }
            End(c, "Parked");
        }

        /// <summary>Starts (recorder address) or stops (null) the recording of the user's connected or conferenced call.</summary>
        public void Record(User u, string recorder)
        {
            var c = Calls.FirstOrDefault(x => x.Owner == u && (recorder == null ? x.RecordingTo != null : x.State == CallSt.Connected || x.State == CallSt.Conferenced));
            if (c == null) return;
            c.RecordingTo = recorder;
            if (recorder != null) c.Flags |= Pcp.Recording; else c.Flags &= ~Pcp.Recording;
            Status(c);
        }

        // ---- phone state, queues, ACD ---------------------------------------------------------------
        public void SetStation(User u, uint? presence, bool? dnd)
        {
            if (presence != null) u.Presence = (int)presence.Value;
            if (dnd != null) u.Dnd = dnd.Value;
            Send(u, Events.PhoneState(u));
            Blf.Changed(this);
        }

        /// <summary>The phone's mute: kept until changed, and flagged on each of the user's calls.</summary>
        public void Mute(User u, bool on)
        {
            u.Muted = on;
            foreach (var c in Calls.Where(x => x.Owner == u)) Status(c);
        }

        public void QueueLogin(User u, string said, bool login)
        {
            var q = Queues.FirstOrDefault(x => x.Said == said);
            if (q == null || !q.Agents.Contains(u.Name)) { Send(u, Events.CallError(0, 3)); return; }
            if (login) q.LoggedIn.Add(u.Name); else q.LoggedIn.Remove(u.Name);
            if (!login && !InAnyQueue(u)) u.BusyReason = 0;   // a log-out of the last queue ends the busy reason
            // no PCPN_FUNCTION_STATE answer: the client reads every PhoneFunctionStateUpdateEvent as invalid (its
            // isValidData is never set), and an invalid event makes it lose its place in the stream; BLF shows the queue
            Blf.Changed(this);
            DeliverWaiting();
        }

        bool InAnyQueue(User u) => Queues.Any(q => q.LoggedIn.Contains(u.Name));

        public void DeliverWaiting()
        {
            foreach (var q in Queues)
                foreach (var w in q.Waiting.ToList())
                {
                    var agent = FreeAgent(q);
                    if (agent == null) break;
                    q.Waiting.Remove(w);
                    Offer(w, agent, q);
                }
        }

        /// <summary>ACD login: mask 0 logs out, a mask logs on to those queues, no tag toggles; an RC4 login must carry the user's PIN.</summary>
        public void AcdLogin(User u, uint? mask, byte[] loginData)
        {
            var status = 1;
            if (loginData != null)
            {
                var key = u.Session.AuthData.Reverse().ToArray();
                var parts = Encoding.UTF8.GetString(Rc4(key, loginData)).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2 || parts[0] != u.Extension || parts[1] != u.Pin) status = 0;
            }
            var login = status == 1 && (mask != null ? mask.Value != 0 : !InAnyQueue(u));
            var allMask = 0u;
            for (int i = 0; i < Queues.Count; i++)
                if (Queues[i].Agents.Contains(u.Name) && (mask == null || (mask.Value & (1u << i)) != 0))
                {
                    allMask |= 1u << i;
                    if (login) Queues[i].LoggedIn.Add(u.Name); else if (status == 1) Queues[i].LoggedIn.Remove(u.Name);
                }
            u.AcdLoggedIn = login;
            if (!login && status == 1) u.BusyReason = 0;   // a log-out ends the busy reason
            Send(u, Events.AcdLogin(u.Mac, u.Extension, login ? 1u : 0u, login ? allMask : 0));
            Blf.Changed(this);
            DeliverWaiting();
        }

        public void SetBusyReason(User u, uint reason)
        {
            uint result = !InAnyQueue(u) ? 1u : reason != 0 && (reason < BusyReasonStart || reason >= BusyReasonStart + BusyReasons.Count) ? 3u : 0u;
            if (result == 0) u.BusyReason = (int)reason;
            Send(u, Events.AcdBusy(u.BusyReason > 0 ? 1u : 0u, (uint)u.BusyReason, result));
            Blf.Changed(this);
            if (result == 0) DeliverWaiting();
        }

        /// <summary>Clears the call history, or (DeleteByIdCommand: JSON [{"UniqueID":id}]) deletes the entries named.</summary>
        public void ClearHistory(User u, string idsJson)
        {
            if (string.IsNullOrEmpty(idsJson)) { u.History.Clear(); Send(u, Events.History(u, true)); return; }
            var ids = JArray.Parse(idsJson).Select(o => (string)o["UniqueID"]).ToList();
            u.History.RemoveAll(h => ids.Contains(h.Id.ToString()));
            Send(u, Events.History(u, false));
        }

        /// <summary>An unanswered incoming call goes to the user's voicemail (CallIdCommand, RedirectToVm): a new message.</summary>
        public void RedirectToVoicemail(User u, uint? id)
        {
            var c = CallOf(u, id);
            if (c == null || c.Outbound || c.Answered != null) { Send(u, Events.CallError(id ?? 0, 1)); return; }
            End(c, "Missed");
            LeaveMessage(u, c.RemoteNumber, c.RemoteName);
        }

        private void After(int ms, Action a)
        {
            Timer t = null;
            t = new Timer(_ => { lock (Lock) { timers.Remove(t); a(); } t.Dispose(); }, null, Timeout.Infinite, Timeout.Infinite);
            timers.Add(t);
            t.Change(ms, Timeout.Infinite);
        }

        public static byte[] Rc4(byte[] key, byte[] data)
        {
            var s = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            for (int i = 0, j = 0; i < 256; i++) { j = (j + s[i] + key[i % key.Length]) & 255; var t = s[i]; s[i] = s[j]; s[j] = t; }
            var r = new byte[data.Length];
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 255; j = (j + s[i]) & 255; var t = s[i]; s[i] = s[j]; s[j] = t;
                r[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
            }
            return r;
        }
    }
}
