// Stand-in of the Fensatix phone-system server (PBX): the PCP (phone control) TCP listener. Each connection
// is challenged, logged on by the AdminKeySecret of a user's config login, and then turns commands into state changes.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

namespace PbxServer
{
    internal class PcpServer
    {
        private readonly Pbx pbx;
        private readonly TcpListener listener;
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public PcpServer(Pbx pbx, int port)
        {
            this.pbx = pbx;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "pcp-accept" }.Start();
        }

        public void Stop() => listener.Stop();

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    new Thread(() => new PcpSession(pbx, client).Run()) { IsBackground = true, Name = "pcp-session" }.Start();
                }
            }
            catch (SocketException) { } // listener stopped
            catch (ObjectDisposedException) { }
        }
    }

    internal class PcpSession
    {
        private readonly Pbx pbx;
        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly object sendLock = new object();
        private Timer keepAlive;
        private User user;
        public bool BlfEnabled;
        public byte[] AuthData = new byte[0];   // the MD5 answer of the login; reversed, it is the RC4 key of an ACD login

        public PcpSession(Pbx pbx, TcpClient client) { this.pbx = pbx; this.client = client; stream = client.GetStream(); }

        public void Send(byte[] frame)
        {
            try { lock (sendLock) stream.Write(frame, 0, frame.Length); }
            catch (Exception) { Close(); }
        }

        public void Run()
        {
            var nonce = Random(16); var salt = Random(8);
            Send(Events.Challenge(nonce, salt, new byte[] { 0x02, 0, 0, 0, 0, 0x01 }));
            try
            {
                byte[] payload;
                while ((payload = ReadFrame()) != null)
                {
                    if (payload.Length == 0) continue;
                    var tags = Pcp.ParseTags(payload);
                    lock (pbx.Lock)
                    {
                        if (user == null) { if (!Login((Cmd)payload[0], tags, nonce, salt)) break; }
                        else Handle((Cmd)payload[0], tags);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            Close();
        }

        private bool Login(Cmd cmd, System.Collections.Generic.Dictionary<Tag, byte[]> tags, byte[] nonce, byte[] salt)
        {
            tags.TryGetValue(Tag.MD5Hash, out var answer);
            var match = cmd != Cmd.AuthResponse || answer == null ? null : pbx.Users.FirstOrDefault(u => u.Secret != null &&
                Expected(nonce, salt, u.Secret).SequenceEqual(answer));
            if (match == null) { Log("PCP login refused"); Send(Events.WelcomeRefused()); return false; }
            user = match; AuthData = answer;
            var old = user.Session;
            user.Session = this;
            old?.Close();
            Log($"PCP login of {user.Name} ({user.Extension})");
            Send(Events.Welcome(pbx, user));
            Send(Events.PhoneState(user));
            Send(Events.Messages(user));
            Send(Events.TimeSync());
            keepAlive = new Timer(_ => Send(Events.TimeSync()), null, 4000, 4000);
            foreach (var r in pbx.PendingRings.Where(r => r.to == null || r.to == user.Extension || r.to == user.Name).ToList())
            {
                pbx.PendingRings.Remove(r);
                Log(pbx.Ring(r.from, user.Extension));
            }
            pbx.DeliverWaiting();
            return true;
        }

        /// <summary>The login answer: MD5(nonce ‖ salt ‖ AdminKeySecret bytes).</summary>
        public static byte[] Expected(byte[] nonce, byte[] salt, string secretHex)
        {
            var secret = Enumerable.Range(0, secretHex.Length / 2).Select(i => Convert.ToByte(secretHex.Substring(i * 2, 2), 16)).ToArray();
            using (var md5 = MD5.Create()) return md5.ComputeHash(nonce.Concat(salt).Concat(secret).ToArray());
        }

        private void Handle(Cmd cmd, System.Collections.Generic.Dictionary<Tag, byte[]> t)
        {
            var id = t.GetU32(Tag.CallID);
            switch (cmd)
            {
                case Cmd.GetPhoneState: Send(Events.PhoneState(user)); Send(Events.Messages(user)); break;
                case Cmd.SiezeLine: pbx.Seize(user, id ?? 0); break;
                case Cmd.Dial:
                case Cmd.SpeedDial:
                    var number = t.GetStr(Tag.DialedPhoneNumber);
                    if (string.IsNullOrEmpty(number)) { if (id != null) pbx.Seize(user, id.Value); } else pbx.Dial(user, id, number);
                    break;
                case Cmd.AnswerLine:
                case Cmd.AnswerCall: pbx.Answer(user, id); break;
                case Cmd.Ignore:
                case Cmd.EndCall: pbx.Release(user, id); break;
                case Cmd.Resume: pbx.Resume(user, id); break;
                case Cmd.Hold: pbx.Hold(user, id); break;
                case Cmd.Transfer:
                    if (t.ContainsKey(Tag.CallIDTransferDest)) pbx.AttendedTransfer(user, id, t.GetU32(Tag.CallIDTransferDest));
                    else pbx.BlindTransfer(user, id, t.GetStr(Tag.DialedPhoneNumber));
                    break;
                case Cmd.TransferSetup: break; // the consult call follows as an ordinary dial
                case Cmd.ConferenceCall:
                case Cmd.ConferenceCreate:
                case Cmd.ConferenceLegControl:
                case Cmd.ConferenceControl:
                    pbx.Conference(user, id ?? t.GetU32(Tag.ConferenceCallID), t.GetU32(Tag.CallIDAddToConf)); break;
                case Cmd.EndConference: pbx.EndConference(user, t.GetU32(Tag.ConferenceCallID, Tag.CallID)); break;
                case Cmd.ParkCall: pbx.CallContact(user, id, t.GetStr(Tag.ContactExt)); break;
                case Cmd.QueueLogin: pbx.QueueLogin(user, t.GetStr(Tag.StationAppearance), true); break;
                case Cmd.QueueLogout: pbx.QueueLogin(user, t.GetStr(Tag.StationAppearance), false); break;
                case Cmd.SetPhoneState: pbx.SetStation(user, t.GetU32(Tag.PresenceSettings), t.GetBool(Tag.DNDSettings)); break;
                case Cmd.CallHistory: Send(Events.History(user, false)); break;
                case Cmd.ClearCallHistory: pbx.ClearHistory(user); break;
                case Cmd.ACDLogin: t.TryGetValue(Tag.ACDLoginData, out var data); pbx.AcdLogin(user, t.GetU32(Tag.ACDLoginMask), data); break;
                case Cmd.BusyReason: pbx.SetBusyReason(user, t.GetU32(Tag.BusyReason) ?? 0); break;
                case Cmd.EnableBlfOverPcp:
                    BlfEnabled = t.GetBool(Tag.EnableBlfOverPcp) ?? true;
                    if (BlfEnabled) Send(Events.RawData(Blf.StatusPacket(pbx)));
                    break;
                case Cmd.Ping: Send(Events.TimeSync()); break;
                case Cmd.CallControl: case Cmd.RecordStart: case Cmd.RecordStop: case Cmd.AudioControl: case Cmd.RebootPhone: break;
                default:
                    Log($"PCP command {(byte)cmd} from {user.Name} not handled");
                    if (id != null) Send(Events.CallError(id.Value, 1));
                    break;
            }
        }

        /// <summary>Reads one frame; skips bytes that cannot start a header. Returns the payload or null at end of stream.</summary>
        private byte[] ReadFrame()
        {
            int b0;
            do { b0 = stream.ReadByte(); if (b0 < 0) return null; } while (!Pcp.IsHeaderStart((byte)b0));
            var b1 = stream.ReadByte();
            if (b1 < 0) return null;
            var payload = ReadExactly(((b0 & 0x0F) << 8) | b1);
            var trailer = ReadExactly(4);
            if (payload == null || trailer == null) return null;
            if (!trailer.SequenceEqual(Pcp.Trailer)) Log("PCP frame with a bad trailer");
            return payload;
        }

        private byte[] ReadExactly(int n)
        {
            var buf = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = stream.Read(buf, got, n - got)) <= 0) return null;
            return buf;
        }

        public void Close()
        {
            keepAlive?.Dispose();
            try { client.Close(); } catch (Exception) { }
            lock (pbx.Lock)
            {
                if (user != null && user.Session == this)
                {
                    user.Session = null;
                    Log($"PCP session of {user.Name} closed");
                    Blf.Changed(pbx);
                }
            }
        }

        private static byte[] Random(int n) { var b = new byte[n]; using (var r = RandomNumberGenerator.Create()) r.GetBytes(b); return b; }
        public static void Log(string s) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + s);
    }
}
