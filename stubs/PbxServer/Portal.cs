// Stand-in of the vendor portal the client asks for updates (its PortalRequest, pointed here by the PortalURL option):
// "compatibility" gives the table of the released client versions and the servers they work with, and the address of
// the portal's page of them ("advertising"); "upgradeList" the upgrade to a released version (its manifest with version
// and updateUrl, and the credentials of its download); the installers are served for download; "activate" refuses, as
// every licence is refused. Each request answers the portal's Digest challenge (no user, no password); its body is RC4
// with the nonce and the portal key, and so is the reply, the key's parts the other way round. Releases are published
// from the console ("publish"); none at start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PbxServer
{
    internal class Portal
    {
        public const string Tool = "Fensatix Interact", Realm = "Fensatix Portal";
        private static readonly byte[] Key = Convert.FromBase64String("PortalKeyPlaceholder");   // the client's PortalRequest key
        private readonly Dictionary<Version, string> releases = new Dictionary<Version, string>();   // version -> servers from
        private readonly HashSet<string> nonces = new HashSet<string>(), downloads = new HashSet<string>();

        public static bool Serves(string path) => Regex.IsMatch(path, "^/(compatibility|upgradelist|activate|advertising|download/)", RegexOptions.IgnoreCase);

        /// <summary>The console's "publish": a newer release of the client, for phone systems from serverMin on.</summary>
        public string Publish(string version, string serverMin)
        {
            if (!Version.TryParse(version, out var v) || !Version.TryParse(serverMin, out _)) return "publish <version> [server-minimum]";
            lock (releases) releases[v] = serverMin;
            lock (releases) return "released: " + string.Join(", ", releases.Keys.OrderBy(r => r));
        }

        public (int, string, byte[], string) Handle(string verb, string path, Dictionary<string, string> headers, byte[] body)
        {
            headers.TryGetValue("host", out var host);
            headers.TryGetValue("authorization", out var auth);
            var method = path.Trim('/').ToLowerInvariant();
            if (method.StartsWith("download/")) return Download(method.Substring(9), auth);
            if (method == "advertising") lock (releases) return (200, "text/html", Encoding.UTF8.GetBytes("<html><body><h1>Fensatix Interact</h1>" +
                string.Concat(releases.Keys.OrderBy(v => v).Select(v => $"<p>Version {v}, for phone systems from {releases[v]}</p>")) + "</body></html>"), "");
            var nonce = Authenticate(verb, auth);
            if (nonce == null)
            {
                string n = Guid.NewGuid().ToString("N");
                lock (nonces) nonces.Add(n);
                return (401, "text/plain", Encoding.ASCII.GetBytes("authentication required"), $"WWW-Authenticate: Digest realm=\"{Realm}\", nonce=\"{n}\", qop=\"auth\", algorithm=MD5\r\n");
            }
            Rc4(Encoding.UTF8.GetBytes(nonce).Concat(Key).ToArray(), body);
            JObject req;
            try { req = JObject.Parse(Encoding.UTF8.GetString(body)); }
            catch (Exception) { return (400, "text/plain", Encoding.ASCII.GetBytes("the body is not the portal's"), ""); }
            PcpSession.Log($"portal {method} from client {req["version"]}");
            JObject reply;
            lock (releases)
                reply = method == "compatibility" ? Compatibility(host)
                      : method == "upgradelist" ? Upgrades(req, host)
                      : new JObject { ["status"] = "FAILURE" };   // activate: no licence is granted
            var bytes = Encoding.UTF8.GetBytes(reply.ToString());
            Rc4(Key.Concat(Encoding.UTF8.GetBytes(nonce)).ToArray(), bytes);
            return (200, "application/json", bytes, "");
        }

        private JObject Compatibility(string host) => new JObject
        {
            ["status"] = "SUCCESS",
            ["advertising"] = $"http://{host}/advertising",
            ["compatibility"] = new JArray(releases.Count == 0 ? new JObject[0] : new[] { new JObject { ["name"] = Tool,
                ["versions"] = new JArray(releases.Select(r => new JObject { ["version"] = r.Key.ToString(), ["serverMin"] = r.Value })) } })
        };

        /// <summary>Each upgrade asked for: its manifest and download credentials when it is a release, else a failure.</summary>
        private JObject Upgrades(JObject req, string host) => new JObject
        {
            ["status"] = "SUCCESS",
            ["upgrades"] = new JArray((req["upgrades"] ?? new JArray()).Select(u =>
            {
                var found = (string)u["name"] == Tool && Version.TryParse((string)u["version"], out var v) && releases.ContainsKey(v);
                if (!found) return new JObject { ["result"] = "FAILURE", ["name"] = u["name"], ["version"] = u["version"] };
                var login = new JObject { ["userID"] = "upgrade", ["pw"] = Guid.NewGuid().ToString("N"), ["domain"] = "" };
                downloads.Add("upgrade:" + login["pw"]);
                var url = $"http://{host}/download/InteractSetup-{u["version"]}.msi";
                return new JObject { ["result"] = "SUCCESS", ["name"] = Tool, ["version"] = u["version"], ["description"] = "Fensatix Interact " + u["version"],
                    ["manifest"] = $"<items><version>{u["version"]}</version><updateUrl>{url}</updateUrl></items>", ["credentials"] = login };
            }))
        };

        /// <summary>An installer of a release, to the credentials an upgrade handed out (Basic).</summary>
        private (int, string, byte[], string) Download(string file, string auth)
        {
            var m = Regex.Match(file, @"^interactsetup-([\d.]+)\.msi$");
            string login = null;
            try { login = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(auth ?? "", "^Basic ", ""))); } catch (FormatException) { }
            lock (releases)
            {
                if (!m.Success || !Version.TryParse(m.Groups[1].Value, out var v) || !releases.ContainsKey(v))
                    return (404, "text/plain", Encoding.ASCII.GetBytes("no such release"), "");
                if (login == null || !downloads.Contains(login))
                    return (401, "text/plain", Encoding.ASCII.GetBytes("log in with the upgrade's credentials"), $"WWW-Authenticate: Basic realm=\"{Realm}\"\r\n");
                PcpSession.Log($"portal download of {file}");
                // The download is 1 MiB of its own name line repeated, not a Windows Installer
                // package, so the client receives a file with the right name that cannot actually
                // be installed.
                var installer = new byte[1 << 20];
                var name = Encoding.ASCII.GetBytes($"Fensatix Interact {v} installer\n");
                for (int i = 0; i < installer.Length; i++) installer[i] = name[i % name.Length];
                return (200, "application/octet-stream", installer, "");
            }
        }

        /// <summary>The nonce of a valid Digest answer (no user, no password), or null.</summary>
        private string Authenticate(string verb, string header)
        {
            if (header == null || !header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase)) return null;
            var f = Regex.Matches(header.Substring(7), @"(\w+)\s*=\s*(?:""([^""]*)""|([^,\s]*))").Cast<Match>()
                .ToDictionary(x => x.Groups[1].Value.ToLowerInvariant(), x => x.Groups[2].Success && x.Groups[2].Length > 0 ? x.Groups[2].Value : x.Groups[3].Value);
            string Get(string k) => f.TryGetValue(k, out var v) ? v : "";
            lock (nonces) if (!nonces.Contains(Get("nonce"))) return null;
            var ha1 = HttpServer.Md5($"{Get("username")}:{Realm}:");
            var ha2 = HttpServer.Md5($"{verb}:{Get("uri")}");
            var expected = Get("qop") == "" ? HttpServer.Md5($"{ha1}:{Get("nonce")}:{ha2}") : HttpServer.Md5($"{ha1}:{Get("nonce")}:{Get("nc")}:{Get("cnonce")}:{Get("qop")}:{ha2}");
            return string.Equals(expected, Get("response"), StringComparison.OrdinalIgnoreCase) ? Get("nonce") : null;
        }

        private static void Rc4(byte[] key, byte[] data)
        {
            var s = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            for (int i = 0, j = 0; i < 256; i++) { j = (j + s[i] + key[i % key.Length]) & 0xff; var t = s[i]; s[i] = s[j]; s[j] = t; }
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 0xff; j = (j + s[i]) & 0xff;
                var t = s[i]; s[i] = s[j]; s[j] = t;
                data[n] ^= s[(s[i] + s[j]) & 0xff];
            }
        }
    }

    internal partial class Pbx
    {
        public readonly Portal Portal = new Portal();
    }
}
