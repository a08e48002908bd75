// Stand-in of the Fensatix phone-system server (PBX): the PCP (phone control) TCP listener. Each connection
// is challenged, logged on by the Proto key of a user's config login, and then turns commands into state changes.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

using Fensatix.Interact.Phone;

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
            if (frame == null) return;   // an event the client could not read: not sent
            try { lock (sendLock) stream.Write(frame, 0, frame.Length); }
            catch (Exception) { Close(); }
        }

        public void Run()
        {
            var nonce = Random(16); var salt = Random(8); var mac = Random(6); mac[0] = 0x02;   // a locally administered MAC
            Send(Events.Challenge(nonce, salt, mac));
            try
            {
                byte[] payload;
                while ((payload = ReadFrame()) != null)
                {
                    if (payload.Length == 0) continue;
                    var tags = Pcp.ParseTags(payload);
                    lock (pbx.Lock)
                    {
                        if (user == null) { if (!Login((Command)payload[0], tags, nonce, mac)) break; }
                        else Handle((Command)payload[0], tags);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            Close();
        }

        private bool Login(Command cmd, System.Collections.Generic.Dictionary<Tag, byte[]> tags, byte[] nonce, byte[] mac)
        {
            tags.TryGetValue(Tag.LOGIN_RESPONSE, out var answer);
            var match = cmd != Command.AuthResponse || answer == null ? null : pbx.Users.FirstOrDefault(u => u.Secret != null &&
                Expected(u.Secret, nonce, mac).SequenceEqual(answer));
            if (match == null) { Log("PCP login refused"); return false; }   // the connection is closed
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

        /// <summary>The login answer (client AuthResponseCmd, tag LOGIN_RESPONSE): MD5(Proto bytes ‖ nonce ‖ phone MAC of the challenge).</summary>
        public static byte[] Expected(string protoHex, byte[] nonce, byte[] mac)
        {
            var proto = Enumerable.Range(0, protoHex.Length / 2).Select(i => Convert.ToByte(protoHex.Substring(i * 2, 2), 16)).ToArray();
            using (var md5 = MD5.Create()) return md5.ComputeHash(proto.Concat(nonce).Concat(mac).ToArray());
        }

        private void Handle(Command cmd, System.Collections.Generic.Dictionary<Tag, byte[]> t)
        {
            var id = t.GetU32(Tag.CallID, Tag.TransferCallId);
            if (cmd == Command.CmdNoOp) cmd = Infer(t);
            switch (cmd)
            {
                case Command.GetPhoneState: Send(Events.PhoneState(user)); Send(Events.Messages(user)); break;
                case Command.SiezeLine:   // PfkAppearanceCommand2 (seize), and CallStateCommand2 (NewOutCall: resume a held call)
                    var held = id == null ? null : pbx.Calls.FirstOrDefault(c => c.Owner == user && c.Id == id && c.State == CallSt.Held);
                    if (held != null) pbx.Resume(user, id); else pbx.Seize(user, id ?? 0, t.GetU32(Tag.LineIndex));
                    break;
                case Command.Dial:
                case Command.SpeedDial:
                    var number = t.GetStr(Tag.DialedPhoneNumber);
                    if (string.IsNullOrEmpty(number)) { if (id != null) pbx.Seize(user, id.Value); } else pbx.Dial(user, id, number);
                    break;
                case Command.AnswerLine:   // PfkAppearanceCommand: an outside line's key takes the user's held call on that line back
                    var onLine = pbx.HeldOnLine(user, t.GetStr(Tag.ContactExt));
                    if (onLine != null) pbx.Resume(user, onLine.Id); else pbx.Answer(user, id);
                    break;
                case Command.AnswerCall: pbx.Answer(user, id); break;
                case Command.Ignore:
                case Command.EndCall: pbx.Release(user, id); break;
                case Command.Resume: pbx.Resume(user, id); break;
                case Command.Hold: pbx.Hold(user, id); break;
                case Command.Transfer:
                    if (t.ContainsKey(Tag.CallIDTransferDest)) pbx.AttendedTransfer(user, id, t.GetU32(Tag.CallIDTransferDest));
                    else pbx.BlindTransfer(user, id, t.GetStr(Tag.DialedPhoneNumber));
                    break;
                case Command.TransferSetup: break; // the consult call follows as an ordinary dial
                case Command.ConferenceCall:
                case Command.ConferenceCreate:
                case Command.ConferenceLegControl:
                case Command.ConferenceControl:
                    pbx.Conference(user, id ?? t.GetU32(Tag.ConferenceCallID), t.GetU32(Tag.CallIDAddToConf)); break;
                case Command.EndConference: pbx.EndConference(user, t.GetU32(Tag.ConferenceCallID, Tag.CallID)); break;
                case Command.ParkCall: pbx.CallContact(user, id, t.GetStr(Tag.ContactExt)); break;
                // SaidCommand (HoldButton) and SaidTextCommand (OffHold) carry a SAID: on the user's own line they hold and
                // take back its call, on a queue appearance they log the agent in and out
                case Command.QueueLogin:
                case Command.QueueLogout:
                    var said = t.GetStr(Tag.StationAppearance);
                    if (said == user.Said)
                    {
                        var call = pbx.Calls.FirstOrDefault(c => c.Owner == user && c.State == (cmd == Command.QueueLogin ? CallSt.Connected : CallSt.Held));
                        if (call == null) break;
                        if (cmd == Command.QueueLogin) pbx.Hold(user, call.Id); else pbx.Resume(user, call.Id);
                    }
                    else pbx.QueueLogin(user, said, cmd == Command.QueueLogin);
                    break;
                case Command.SetPhoneState: pbx.SetStation(user, t.GetU32(Tag.PresenceSettings), t.GetBool(Tag.DNDSettings)); break;
                case Command.CallHistory: Send(Events.History(user, false)); break;
                case Command.ClearCallHistory: pbx.ClearHistory(user, t.GetStr(Tag.JsonData)); break;
                case Command.RedirectToVm: pbx.RedirectToVoicemail(user, id); break;
                case Command.ACDLogin: t.TryGetValue(Tag.ACDLoginData, out var data); pbx.AcdLogin(user, t.GetU32(Tag.ACDLoginMask), data); break;
                case Command.Mute: pbx.Mute(user, t.GetBool(Tag.SetBool) ?? false); break;
                case Command.BusyReason: pbx.SetBusyReason(user, t.GetU32(Tag.BusyReason) ?? 0); break;
                case Command.EnableBlfOverPcp:
                    BlfEnabled = t.GetBool(Tag.EnableBlfOverPcp) ?? true;
                    if (BlfEnabled) Send(Events.RawData(Blf.StatusPacket(pbx)));
                    break;
                case Command.Ping: Send(Events.TimeSync()); break;
                // AddressCommand (SetHostIP: where the recorder listens) starts a recording of the user's call, CallIdCommand2 (RecordStop) stops it
                case Command.SetHostIP: pbx.Record(user, t.GetStr(Tag.EventPort)); break;
                case Command.RecordStop: pbx.Record(user, null); break;
                case Command.CallControl: case Command.RecordStart: case Command.AudioControl: case Command.RebootPhone:
                case Command.SetAudioPath: case Command.COMMAND_PF_INDEX: break;
                case Command.CmdNoOp: break;
                default:
                    Log($"PCP command {(byte)cmd} from {user.Name} not handled");
                    if (id != null) Send(Events.CallError(id.Value, 1));
                    break;
            }
        }

        /// <summary>
        /// Some client commands go out with the no-op code (their constructor names a code their own check refuses):
        /// the tags tell which they are. Dial: DialCommand (DTMF); conference: ConferenceCallCmd (CONF_CALLID);
        /// hold: HoldCallCommand (CALL_ID + hold type).
        /// </summary>
        private static Command Infer(System.Collections.Generic.Dictionary<Tag, byte[]> t)
        {
            if (t.ContainsKey(Tag.DTMF)) return Command.Dial;
            if (t.ContainsKey(Tag.CONF_CALLID)) return Command.ConferenceCall;
            if (t.ContainsKey(Tag.HoldType) && t.ContainsKey(Tag.CallID)) return Command.Hold;
            return Command.CmdNoOp;
        }

        /// <summary>Reads one frame; skips bytes that cannot start a header. Returns the payload or null at end of stream.</summary>
        private byte[] ReadFrame()
        {
            int b0;
            do { b0 = stream.ReadByte(); if (b0 < 0) return null; } while (!Pcp.IsHeaderStart((byte)b0));
            var b1 = stream.ReadByte();
            if (b1 < 0) return null;
            var payload = ReadExactly(Pcp.PayloadLength((byte)b0, (byte)b1));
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
