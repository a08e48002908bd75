// Stand-in of the Fensatix phone-system server (PBX): command line and console. It serves HTTP RPC and PCP
// on 127.0.0.1 only; the client is pointed at it by typing 127.0.0.1 as the server in its logon form.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace PbxServer
{
    public static class Program
    {
        public const int DefaultHttpPort = 80, DefaultPcpPort = 4000;   // the client's RPC port (RPCServerRequest.DefaultRpcPort) and default PCP port

        private static int Main(string[] args)
        {
            int httpPort = DefaultHttpPort, pcpPort = DefaultPcpPort;
            var users = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json");
            var rings = new System.Collections.Generic.List<(string, string)>();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--http-port": httpPort = int.Parse(Next()); break;
                    case "--pcp-port": pcpPort = int.Parse(Next()); break;
                    case "--users": users = Next(); break;
                    case "--ring": case "ring": var r = Next().Split(':'); rings.Add((r[0], r.Length > 1 ? r[1] : null)); break;
                    default:
                        Console.WriteLine("usage: mono PbxServer.exe [--http-port N] [--pcp-port N] [--users users.json] [--ring FROM[:TO]]...");
                        return args[i] == "--help" ? 0 : 2;
                }
            }
            var pbx = Pbx.Load(users);
            var (http, pcp) = Start(pbx, httpPort, pcpPort);
            pbx.PendingRings.AddRange(rings);
            Console.WriteLine($"Phone-system stand-in: HTTP RPC on 127.0.0.1:{http.Port}, PCP on 127.0.0.1:{pcp.Port}, {pbx.Users.Count} users. Type 'help'.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                if (w[0] == "quit" || w[0] == "exit") break;
                lock (pbx.Lock) Console.WriteLine(Command(pbx, w));
            }
            if (line == null) Thread.Sleep(Timeout.Infinite);   // no console: serve until killed
            http.Stop(); pcp.Stop();
            return 0;
        }

        /// <summary>Starts both listeners in this process (port 0: any free port); disposing stops them.</summary>
        public sealed class Host : IDisposable
        {
            private HttpServer http; private PcpServer pcp; private Pbx pbx;
            public int HttpPort => http.Port;
            public int PcpPort => pcp.Port;
            public static Host Start(string usersFile, int httpPort = 0, int pcpPort = 0)
            {
                var h = new Host { pbx = Pbx.Load(usersFile) };
                (h.http, h.pcp) = Program.Start(h.pbx, httpPort, pcpPort);
                return h;
            }
            /// <summary>The console's "ring": a call from a number to a user or queue.</summary>
            public string Ring(string from, string to) { lock (pbx.Lock) return pbx.Ring(from, to); }
            /// <summary>Runs a console command line (e.g. "phone bob busy").</summary>
            public string Command(string line) { lock (pbx.Lock) return Program.Command(pbx, line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
            public void Dispose() { http.Stop(); pcp.Stop(); }
        }

        internal static (HttpServer, PcpServer) Start(Pbx pbx, int httpPort, int pcpPort)
        {
            var pcp = new PcpServer(pbx, pcpPort);
            pbx.PcpPort = pcp.Port;
            var http = new HttpServer(pbx, httpPort);
            pbx.HttpPort = http.Port;
            ServerFinder.Start(pbx);
            return (http, pcp);
        }

        private static string Command(Pbx pbx, string[] w)
        {
            switch (w[0])
            {
                case "ring":
                    if (w.Length < 2) return "ring <from-number> [to-extension-or-user]";
                    return pbx.Ring(w[1], w.Length > 2 ? w[2] : null);
                case "hangup":
                    var c = pbx.Calls.FirstOrDefault(x => w.Length > 1 && x.Id.ToString() == w[1]);
                    if (c == null) return "no such call";
                    pbx.End(c.Peer ?? c, null);
                    if (pbx.Calls.Contains(c)) pbx.End(c, null);
                    return "call " + w[1] + " ended";
                case "calls":
                    return pbx.Calls.Count == 0 ? "no calls" : string.Join("\n", pbx.Calls.Select(x =>
                        $"{x.Id} {x.Owner?.Name ?? "(outside)"} {x.State} {(x.Outbound ? "to" : "from")} {x.RemoteNumber} {x.RemoteName}" +
                        (x.Peer != null ? $" <-> {x.Peer.Id}" : x.Owner == null && x.Dialed != "" ? $" talking to {x.Dialed}" : "") + (x.ConfId != 0 ? $" conf {x.ConfId}" : "") + (x.Tones != "" ? $" tones {x.Tones}" : "") + (x.RecordingTo != null ? " recording to " + x.RecordingTo : "") + (x.Supervised != null ? $" {x.SuperviseMode} of {x.Supervised.Id}" : "")));
                case "users":
                    return string.Join("\n", pbx.Users.Select(u => $"{u.Name} ext {u.Extension} {(u.Session != null ? "connected" : "offline")}" +
                        $"{(u.Dnd ? " DND" : "")}{(u.Muted ? " muted" : "")} presence {u.Presence} acd {(u.AcdLoggedIn ? "on" : "off")}" +
                        $" busy {(u.BusyReason > 0 ? pbx.BusyReasons[u.BusyReason - Pbx.BusyReasonStart] : "none")} history {u.History.Count}"));
                case "parked":
                    return string.Join("\n", pbx.Orbits.Select(o => o + (pbx.Parked.TryGetValue(o, out var p) ? $" {p.Number} {p.Name} by {p.ParkedBy}" : " free")));
                case "queues":
                    return string.Join("\n", pbx.Queues.Select(q => $"{q.Extension} {q.Name}: agents {string.Join(",", q.Agents)}, logged in {string.Join(",", q.LoggedIn)}, waiting {q.Waiting.Count}"));
                case "phone":
                    return w.Length < 3 ? "phone <user> ring|busy|idle [from-number]" : pbx.PhoneState(w[1], w[2], w.Length > 3 ? w[3] : null);
                case "agent":
                    return w.Length < 3 ? "agent <user> in|out [queue-extension]" : pbx.AgentLogin(w[1], w[2], w.Length > 3 ? w[3] : null);
                case "lines":
                    return string.Join("\n", pbx.Lines.Select(l => $"{l.Id} {l.Number} {l.Name}: " +
                        (l.Call != null && pbx.Calls.Contains(l.Call) ? $"call {l.Call.Id} {l.Call.State} {l.Call.RemoteNumber}" : "free")));
                case "contacts":
                    return (w.Length > 1 ? pbx.FindUser(w[1]) : null)?.Contacts.Describe() ?? "contacts <user>";
                case "message":
                    var u = w.Length > 1 ? pbx.FindUser(w[1]) : null;
                    if (u == null) return "message <user> [from-number]";
                    pbx.LeaveMessage(u, w.Length > 2 ? w[2] : "5550199", w.Length > 2 ? pbx.UserByExt(w[2])?.FullName : "Outside caller");
                    return $"{u.Name} has {u.NewMessages} new of {u.TotalMessages} messages";
                case "alert":
                case "remind":
                    var to = w.Length > 1 ? pbx.FindUser(w[1]) : null;
                    if (to == null) return w[0] + " <user>" + (w[0] == "alert" ? " [from-extension]" : "");
                    return w[0] == "alert" ? pbx.EmergencyAlert(to, w.Length > 2 ? pbx.UserByExt(w[2]) : null) : pbx.ParkReminder(to);
                case "publish":
                    return w.Length < 2 ? "publish <version> [server-minimum]" : pbx.Portal.Publish(w[1], w.Length > 2 ? w[2] : pbx.Version);
                default:
                    return "commands: ring <from> [to] | hangup <call-id> | calls | users | parked | queues | message <user> [from] | alert <user> [from] | remind <user> | phone <user> ring|busy|idle [from] | lines | agent <user> in|out [queue] | contacts <user> | publish <version> [server-minimum] | quit";
            }
        }
    }
}
