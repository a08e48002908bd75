// Stand-in of the Fensatix phone-system server (PBX): the HTTP "RPC" listener with Digest authentication
// (config/login, version, presence, contacts, ACD status, BLF legend, PIN and password change, licences); the vendor
// portal's paths go to its stand-in (Portal.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PbxServer
{
    internal class HttpServer
    {
        /// <summary>Config reply tokens (client ClientConfigurationLine.ServerAck0 / ServerAckOK).</summary>
        public const string ServerAck0 = "ACK0", ServerAckOK = "ACK_OK";
        private readonly Pbx pbx;
        private readonly TcpListener listener;
        private readonly HashSet<string> nonces = new HashSet<string>();
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public HttpServer(Pbx pbx, int port)
        {
            this.pbx = pbx;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "http-accept" }.Start();
        }

        public void Stop() => listener.Stop();

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var c = listener.AcceptTcpClient();
                    new Thread(() => Serve(c)) { IsBackground = true, Name = "http" }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var s = client.GetStream();
                    s.ReadTimeout = 10000;
                    var head = ReadHead(s);
                    if (head == null) return;
                    var lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                    var first = lines[0].Split(' ');
                    var headers = lines.Skip(1).Where(l => l.Contains(":"))
                        .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                    if (headers.TryGetValue("expect", out var expect) && expect.StartsWith("100"))
                        Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    headers.TryGetValue("content-length", out var cl);
                    var body = new byte[int.TryParse(cl, out var n) ? n : 0];
                    for (int got = 0, r; got < body.Length; got += r)
                        if ((r = s.Read(body, got, body.Length - got)) <= 0) break;
                    var target = Regex.Replace(first.Length > 1 ? first[1] : "/", @"^[a-zA-Z]+://[^/]+", "");
                    var (code, type, bytes, extra) = Portal.Serves(target) ? pbx.Portal.Handle(first[0], target, headers, body) : Text(Handle(first[0], target, headers, Encoding.UTF8.GetString(body)));
                    var reply = $"HTTP/1.1 {code} {(code == 200 ? "OK" : code == 401 ? "Unauthorized" : code == 400 ? "Bad Request" : "Not Found")}\r\n{extra}" +
                                $"Content-Type: {type}\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                    Write(s, Encoding.ASCII.GetBytes(reply).Concat(bytes).ToArray());
                }
                catch (IOException) { }
            }
        }

        private static string ReadHead(Stream s)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                sb.Append((char)b);
                if (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n") return sb.ToString(0, sb.Length - 4);
                if (sb.Length > 65536) return null;
            }
            return null;
        }

        private static void Write(Stream s, byte[] b) => s.Write(b, 0, b.Length);

        private (int, string, string, string) Handle(string verb, string target, Dictionary<string, string> headers, string body)
        {
            var m = Regex.Match(target, @"^[a-zA-Z]+://[^/]+(.*)$");         // absolute-form target
            if (m.Success) target = m.Groups[1].Value;
            var q = target.IndexOf('?');
            var path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)).ToLowerInvariant();
            var query = q < 0 ? "" : Uri.UnescapeDataString(target.Substring(q + 1));
            var qm = Regex.Match(query, @"(?:^|&)method=([^&]*)");
            var method = Norm((qm.Success ? qm.Groups[1].Value : query) + " " + (path.Contains(".rpc/") ? path.Substring(path.IndexOf(".rpc/") + 5) : ""));
            JObject json = null;
            try { if (body.Trim().Length > 0) json = JObject.Parse(body); } catch (Exception) { json = KeyValues(body); }

            headers.TryGetValue("authorization", out var auth);
            var who = Authenticate(verb, auth, out var blfAccount);
            if (who == null && !blfAccount)
                return (401, "text/plain", "authentication required", $"WWW-Authenticate: Digest realm=\"{pbx.Realm}\", nonce=\"{NewNonce()}\", " +
                    $"qop=\"auth\", algorithm=MD5, opaque=\"{Hex(Guid.NewGuid().ToByteArray())}\"\r\n");
            PcpSession.Log($"HTTP {verb} {path} [{method}] by {(who?.Name ?? "BLF account")}");
            lock (pbx.Lock)
            {
                if (path.StartsWith("/rpc/blf/userlegend")) return Ok(Legend());
                if (who == null) return (401, "text/plain", "account not allowed here", "");
                if (path.Contains("licen") || Regex.IsMatch(method, "licen|claim|activation")) return Ok(Licence(method, json));
                // AMDSVersionRequest, AMDSSetUserPresence, AMDSGetPhonePortRequest, ServerConfigRequest (user.rpc?GET)
                if (path.StartsWith("/rpc/amds/version")) return Ok(new JObject { ["version"] = pbx.Version }.ToString());
                if (path.StartsWith("/rpc/amds/presence")) return Ok(Presence(who, json));
                if (path.StartsWith("/rpc/amds/phoneport")) return Ok(PhonePort(who, json));
                if (path.StartsWith("/rpc/amds/user")) return (200, "text/plain", Config(who), "");
                if (path.StartsWith("/rpc/contacts") || method.Contains("contact") || method.Contains("sourceaccounts")) return Ok(Contacts(who, method, json));
                if (path.StartsWith("/rpc/acd/acdstatus")) return Ok(AcdStatus());
                if (path.StartsWith("/rpc/amds/voicemail")) return Ok(pbx.VoicemailRpc(who, method, json));
                if (path.StartsWith("/rpc/auth/")) return Ok(Auth(who, method, json));
            }
            return (404, "text/plain", "no such RPC", "");
        }

        private static (int, string, byte[], string) Text((int code, string type, string text, string extra) r) => (r.code, r.type, Encoding.UTF8.GetBytes(r.text), r.extra);
        private static (int, string, string, string) Ok(string json) => (200, "application/json", json, "");
        private static string Norm(string s) => Regex.Replace(s.ToLowerInvariant(), "[^a-z]", "");

        // ---- Digest (RFC 2617, MD5, qop=auth or none) ----------------------------------------------
        private string NewNonce() { lock (nonces) { var n = Hex(Guid.NewGuid().ToByteArray()); nonces.Add(n); return n; } }

        private User Authenticate(string verb, string header, out bool blfAccount)
        {
            blfAccount = false;
            if (header == null || !header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase)) return null;
            var f = Regex.Matches(header.Substring(7), @"(\w+)\s*=\s*(?:""([^""]*)""|([^,\s]*))").Cast<Match>()
                .ToDictionary(x => x.Groups[1].Value.ToLowerInvariant(), x => x.Groups[2].Success && x.Groups[2].Length > 0 ? x.Groups[2].Value : x.Groups[3].Value);
            string Get(string k) => f.TryGetValue(k, out var v) ? v : "";
            lock (nonces) if (!nonces.Contains(Get("nonce"))) return null;
            var name = Get("username");
            var user = pbx.FindUser(name);
            var password = user?.Password ?? (name == pbx.BlfUser ? pbx.BlfPassword : null);
            if (password == null) return null;
            var ha1 = Md5($"{name}:{Get("realm")}:{password}");
            var ha2 = Md5($"{verb}:{Get("uri")}");
            var expected = Get("qop") == "" ? Md5($"{ha1}:{Get("nonce")}:{ha2}") : Md5($"{ha1}:{Get("nonce")}:{Get("nc")}:{Get("cnonce")}:{Get("qop")}:{ha2}");
            if (Get("realm") != pbx.Realm || !string.Equals(expected, Get("response"), StringComparison.OrdinalIgnoreCase)) return null;
            blfAccount = user == null;
            return user;
        }

        public static string Md5(string s) { using (var md5 = MD5.Create()) return Hex(md5.ComputeHash(Encoding.UTF8.GetBytes(s))); }
        public static string Hex(byte[] b) => string.Concat(b.Select(x => x.ToString("x2")));

        // ---- replies ---------------------------------------------------------------------------------
        /// <summary>The config block: ServerAck0 "|\n", then "Key|Value\r\n" lines, then ServerAckOK.</summary>
        private string Config(User u)
        {
            if (u.Secret == null) { var b = new byte[16]; using (var r = RandomNumberGenerator.Create()) r.GetBytes(b); u.Secret = Hex(b); }
            var queue = pbx.Queues.FirstOrDefault(q => q.Agents.Contains(u.Name));
            var lines = new List<string>
            {
                "Proto|" + u.Secret, "AdminKeySecret|" + u.Secret,
                "LoggedOnUser|" + u.Name + "|" + u.Extension,
                "LoggedOnUserHandsets|" + string.Join("|", u.BlfId, u.HandsetDescription, u.Mac, "127.0.0.1", pbx.PcpPort),
                "AutomaticCallDistribution|" + (queue != null ? 1 : 0),
                "ParkExtensionPrefix|" + pbx.ParkPrefix,
                "Features|" + string.Join(";", Pbx.Features),
            };
            lines.AddRange(pbx.DirectoryConfig(u));
            if (pbx.Orbits.Count > 0)
            {
                lines.Add("ParkingOrbits|" + string.Join("|", pbx.Orbits.Select(pbx.OrbitBlfId)));
                lines.Add("ParkingOrbitsNumberPlan|" + string.Join("|", pbx.Orbits));
            }
            PcpSession.Log($"config login of {u.Name}");
            return ServerAck0 + "|\n" + string.Join("\r\n", lines) + "\r\n" + ServerAckOK;
        }

        /// <summary>Reads a request body of the client's key/value form: { key:"value" ... } (newline or comma separated).</summary>
        private static JObject KeyValues(string body)
        {
            var o = new JObject();
            foreach (Match m in Regex.Matches(body, @"([A-Za-z_][\w]*)\s*:\s*(?:""((?:[^""\\]|\\.)*)""|([^,\r\n}]*))"))
                o[m.Groups[1].Value] = m.Groups[2].Success ? Regex.Unescape(m.Groups[2].Value) : m.Groups[3].Value.Trim();
            return o;
        }

        /// <summary>The PCP address of a handset (AMDSGetPhonePortRequest): {port, ipAddress}.</summary>
        private string PhonePort(User u, JObject req)
        {
            var phone = (string)req?["phoneId"];
            var owner = string.IsNullOrEmpty(phone) ? u : pbx.Users.FirstOrDefault(x => x.Mac == phone || x.BlfId.ToString() == phone || x.HandsetId.ToString() == phone);
            if (owner == null) return new JObject { ["result"] = "failure", ["reason"] = "unknown phone" }.ToString();
            return new JObject { ["port"] = pbx.PcpPort.ToString(), ["ipAddress"] = "127.0.0.1" }.ToString();
        }

        private string Presence(User u, JObject req)
        {
            var target = pbx.FindUser((string)req?["userName"] ?? u.Name);
            int.TryParse((string)req?["presence"], out var p);
            var presence = req?["presence"] == null ? (int?)null : p;
            if (target != u || presence == null || presence < 0 || presence >= pbx.Presences.Count)
                return new JObject { ["result"] = "failure", ["reasonCode"] = "invalidRequest", ["reason"] = "unknown user or presence" }.ToString();
            pbx.SetStation(u, (uint)presence.Value, null);
            return new JObject { ["result"] = "success" }.ToString();
        }

        private string Contacts(User u, string method, JObject req)
        {
            var store = u.Contacts;
            JObject r;
            if (method.Contains("enumupdatedcontacts")) r = store.Enum((string)req?["lastChangesetId"]);
            else if (method.Contains("imageget")) r = store.Images(req?["contactUIDs"]);
            else if (method.Contains("delsourceaccount") || method.Contains("deletesourceaccounts")) r = store.DeleteAccounts(req ?? new JObject());
            else if (method.Contains("setsourceaccounts")) r = store.SetAccounts(req ?? new JObject());
            else if (method.Contains("setsystemcontacts") || method.Contains("setcontacts")) r = store.Set(req?["contacts"]);
            else if (method.Contains("contactsdel")) r = store.Delete(req?["contactUIDs"]);
            else if (method.Contains("getcontacts")) r = store.Get(req?["contactUIDs"]);
            else return new JObject { ["status"] = "failure", ["reasonCode"] = "invalidRequest", ["reason"] = "unknown method" }.ToString();
            if (Regex.IsMatch(method, "set|del") && u.Session != null) u.Session.Send(Events.ContactsChanged(u));
            return r.ToString();
        }

        /// <summary>ACD status (the client's StatusRequest): exactly two keys, result and acdStatus, one { } record per queue.
        /// The client keeps record values as written, so numbers and names go unquoted and lists as ["a","b"].</summary>
        private string AcdStatus()
        {
            string List<T>(IEnumerable<T> items, bool quote) => "[" + string.Join(",", items.Select(i => quote ? "\"" + i + "\"" : i.ToString())) + "]";
            var records = new List<string>();
            foreach (var q in pbx.Queues)
            {
                var agents = q.Agents.Select(pbx.FindUser).Where(a => a != null).ToList();
                int State(User a) => !q.LoggedIn.Contains(a.Name) ? 3 : pbx.Calls.Any(c => c.Owner == a) ? 255 : a.BusyReason > 0 ? 1 : 2;
                records.Add("{\n" +
                    $"queue_id: {q.Id}\nqueue_extension: {q.Extension}\nqueue_name: {q.Name}\nqueue_algorithm: {q.Algorithm}\nqueue_algorithm_params: \n" +
                    $"queue_depth: {q.Waiting.Count}\nagent_id: {List(agents.Select(a => a.HandsetId), true)}\n" +
                    $"agent_extension: {List(agents.Select(a => a.Extension), true)}\nagent_name: {List(agents.Select(a => a.FullName), true)}\n" +
                    $"agent_specialties: {List(agents.Select(a => ""), true)}\nagent_state: {List(agents.Select(State), false)}\n" +
                    $"agent_state_time: {List(agents.Select(a => 0), false)}\n" +
                    $"agent_num_calls: {List(agents.Select(a => a.History.Count(h => h.Status == "Completed")), false)}\n}}");
            }
            return "{\nresult: \"success\"\nacdStatus: [\n" + string.Join(",\n", records) + "\n]\n}\n";
        }

        private string Legend() => new JObject
        {
            ["version"] = "1",
            ["userLegend"] = new JArray(pbx.Users.Select(u => new JObject { ["sysUserName"] = u.Name, ["presences"] = new JArray(pbx.Presences) }))
        }.ToString();

        private string Auth(User u, string method, JObject req)
        {
            JObject Fail(string code, string why) => new JObject { ["result"] = "failure", ["reasonCode"] = code, ["reason"] = why };
            if (method.Contains("changepin"))
            {
                var pin = (string)req?["newPIN"];
                if (pin == null) return Fail("invalidRequest", "newPIN missing").ToString();
                if (!Regex.IsMatch(pin, @"^\d{4,10}$")) return Fail("badRequest", "the PIN must be 4 to 10 digits").ToString();
                u.Pin = pin;
                return new JObject { ["result"] = "success" }.ToString();
            }
            if (method.Contains("passwordrequirements"))
                return new JObject { ["result"] = "success", ["minimumLength"] = "6", ["maximumLength"] = "64", ["minimumUsedClassCount"] = "1",
                    ["characterClasses"] = new JArray(new JObject { ["className"] = "any", ["characters"] = "", ["atLeast"] = "0" }) }.ToString();
            if (method.Contains("changepassword"))
            {
                var pw = (string)req?["newPassword"];
                if (pw == null) return Fail("invalidRequest", "newPassword missing").ToString();
                if (pw.Length < 6 || pw.Length > 64) return Fail("badRequest", "the password must be 6 to 64 characters").ToString();
                u.Password = pw;
                return new JObject { ["result"] = "success" }.ToString();
            }
            return Fail("unknownError", "unknown method").ToString();
        }

        /// <summary>Licences: none are offered, every claim and free request fails, no claim config is valid.</summary>
        private static string Licence(string method, JObject req)
        {
            if (method.Contains("claimlicenses"))
                return new JObject { ["status"] = "FAILURE", ["serverMAC"] = "", ["claimResults"] = new JArray((req?["licenseRequests"] ?? new JArray()).Select(l =>
                    new JObject { ["status"] = "FAILURE", ["licenseType"] = l["licenseType"], ["licenseKey"] = l["licenseKey"], ["licenseKeySlot"] = l["licenseKeySlot"],
                        ["licenseNickname"] = l["licenseNickname"], ["licenseExpiration"] = 0, ["claimID"] = "", ["claimPassword"] = "" })) }.ToString();
            if (method.Contains("freelicenses"))
                return new JObject { ["status"] = "FAILURE", ["licenses"] = new JArray((req?["licenses"] ?? new JArray()).Select(l =>
                    new JObject { ["licenseType"] = l["licenseType"], ["licenseKey"] = l["licenseKey"], ["licenseKeySlot"] = l["licenseKeySlot"], ["status"] = "FAILURE" })) }.ToString();
            if (method.Contains("claimsconfig") || method.Contains("claimconfig"))
                return new JObject { ["status"] = "FAILURE", ["configResults"] = new JArray((req?["claims"] ?? new JArray()).Select(c =>
                    new JObject { ["licenseType"] = c["licenseType"], ["claimID"] = c["claimID"], ["isValid"] = false, ["isEnabled"] = false })) }.ToString();
            if (method.Contains("info") || method.Contains("getlicenses"))
                return new JObject { ["status"] = "FAILURE", ["userLicenses"] = new JArray(), ["freeLicenses"] = new JArray() }.ToString();
            return new JObject { ["status"] = "FAILURE", ["reason"] = "no licences on this server" }.ToString();
        }
    }
}
