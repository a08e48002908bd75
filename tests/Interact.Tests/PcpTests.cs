extern alias pbx;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using App;
using Fensatix.Interact.Phone;
using Xunit;
using PbxHost = pbx::PbxServer.Program.Host;

namespace Interact.Tests
{
    public class PcpTests
    {
        static readonly byte[] Trailer = { 0xBA, 0xBA, 0xBE, 0xBE };

        static string UsersFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json");

        /// <summary>
        /// The header carries the body's length only. The body is the command byte, the tags and a
        /// closing zero byte, and the trailer follows it. A command with no tags gives a body of 2
        /// bytes.
        /// </summary>
        static byte[] Frame(Command cmd, params PCPTag[] tags)
        {
            var body = new[] { (byte)cmd }.Concat(tags.SelectMany(t => t.ToBytes())).Concat(new byte[] { 0 }).ToArray();
            return new PacketHeader(body.Length).ToBytes().Concat(body).Concat(Trailer).ToArray();
        }

        /// <summary>
        /// Read may return fewer bytes than asked, so this loops until n arrive. A read of 0 means
        /// the stream ended.
        /// </summary>
        static byte[] ReadExactly(Stream s, int n)
        {
            var buf = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = s.Read(buf, got, n - got)) <= 0) throw new EndOfStreamException();
            return buf;
        }

        /// <summary>Reads frames until one carries event e; returns its tags as the client reads them.</summary>
        static Hashtable ReadEvent(Stream s, PhoneEvent e)
        {
            // Gives up after 20 frames without the event.
            for (int i = 0; i < 20; i++)
            {
                var header = new PacketHeader(ReadExactly(s, PacketHeader.Length));
                Assert.True(header.IsValid);
                var payload = ReadExactly(s, header.DataLen);
                Assert.Equal(Trailer, ReadExactly(s, 4));
                // The payload's first byte is the event code. The whole payload, that byte
                // included, goes to the parser.
                if (payload[0] == (byte)e) return PcpTagReader.ParseTags(payload);
            }
            throw new Xunit.Sdk.XunitException("no event " + e);
        }

        /// <summary>
        /// Reads the user's settings over HTTP as lines of "key|value". First throws if the key is
        /// absent.
        /// </summary>
        static string ConfigValue(int httpPort, string key)
        {
            var req = (HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{httpPort}/rpc/amds/user.rpc?method=GET");
            req.Credentials = new NetworkCredential("alice", "alice-pw");
            req.Timeout = 5000;
            using (var resp = req.GetResponse())
            using (var reader = new StreamReader(resp.GetResponseStream()))
                return reader.ReadToEnd().Split('\n').Select(l => l.Trim().Split('|'))
                    .First(p => p[0] == key)[1];
        }

        [Fact]
        public void AFrameHeaderCarriesVersionOneAndTheLength()
        {
            // A length written into a header and parsed back must come out unchanged.
            var header = new PacketHeader(new PacketHeader(300).ToBytes());
            Assert.True(header.IsValid);
            Assert.Equal(300, header.DataLen);
            Assert.True(PacketHeader.IsHeaderStart(0x41));

            Assert.False(PacketHeader.IsHeaderStart(0xC1));
            Assert.False(new PacketHeader(new byte[] { 0xC1, 0x2C }).IsValid);
            Assert.False(new PacketHeader(new byte[] { 0x40 }).IsValid);
        }

        [Fact]
        public void TagsComeBackAsTheyWereWritten()
        {
            // An event code, three tags and the closing zero byte. The parser returns the tags
            // keyed by Tag.
            var payload = new[] { (byte)PhoneEvent.PCPN_CALL_STATUS }
                .Concat(new PCPTag(Tag.CallID, 4242u).ToBytes())
                .Concat(new PCPTag(Tag.StationAppearance, "101-1").ToBytes())
                .Concat(new PCPTag(Tag.DNDSettings, true).ToBytes())
                .Concat(new byte[] { 0 }).ToArray();

            var tags = PcpTagReader.ParseTags(payload);

            Assert.Equal(3, tags.Count);
            Assert.Equal(4242u, ((PCPTag)tags[Tag.CallID]).UInt);
            Assert.Equal("101-1", ((PCPTag)tags[Tag.StationAppearance]).String);
            Assert.True(((PCPTag)tags[Tag.DNDSettings]).Boolean);
        }

        [Fact]
        public void ATagLongerThanTheFrameIsDropped()
        {
            var tag = new PCPTag(Tag.StationAppearance, "101-1").ToBytes();
            // Dropping the last two bytes makes the tag's length run past the end of the payload.
            // It is dropped without an exception.
            var payload = new byte[] { 5 }.Concat(tag.Take(tag.Length - 2)).ToArray();

            Assert.Empty(PcpTagReader.ParseTags(payload));
        }

        [Fact]
        public void APhoneLogsOnThenSeizesAndDialsACall()
        {
            using (var server = PbxHost.Start(UsersFile))
            using (var tcp = new TcpClient())
            {
                // Proto is a hex string, two characters per byte: "0a1b" becomes { 0x0A, 0x1B }.
                var proto = ConfigValue(server.HttpPort, "Proto");
                tcp.Connect(IPAddress.Loopback, server.PcpPort);
                tcp.ReceiveTimeout = tcp.SendTimeout = 5000;
                var s = tcp.GetStream();

                var challenge = new AuthChallengeEvent(ReadEvent(s, PhoneEvent.AuthChallenge));
                Assert.True(challenge.Valid);
                challenge.Proto = Enumerable.Range(0, proto.Length / 2).Select(i => Convert.ToByte(proto.Substring(i * 2, 2), 16)).ToArray();
                byte[] answer;
                // The hash covers Proto, Nonce and PhoneMac in that order. Any other order gives a
                // different answer.
                using (var md5 = MD5.Create())
                    answer = md5.ComputeHash(challenge.Proto.Concat(challenge.Nonce).Concat(challenge.PhoneMac).ToArray());
                var login = Frame(Command.AuthResponse, new PCPTag(Tag.LOGIN_RESPONSE, answer));
                s.Write(login, 0, login.Length);
                Assert.True(ReadEvent(s, PhoneEvent.PCPN_PAYLOAD).ContainsKey(Tag.LoginSipUserId));

                var basic = Frame(Command.BASIC);
                s.Write(basic, 0, basic.Length);
                Assert.True(ReadEvent(s, PhoneEvent.PCPN_PHONE_STATE).ContainsKey(Tag.PresenceSettings));

                // The client chooses the CallID. The server reports it back in the new outgoing
                // call event, and the dial uses the same one.
                var seize = Frame(Command.SiezeLine, new PCPTag(Tag.CallID, 4242u));
                s.Write(seize, 0, seize.Length);
                var outCall = new NewOutCallEvent(ReadEvent(s, PhoneEvent.PCPN_NEWOUTCALL));
                Assert.True(outCall.Valid);
                Assert.Equal(4242u, outCall.ID);
                Assert.NotEqual("", outCall.SAID);

                var dial = Frame(Command.Dial, new PCPTag(Tag.CallID, 4242u), new PCPTag(Tag.DialedPhoneNumber, "102"));
                s.Write(dial, 0, dial.Length);
                var status = new CallStatusEvent(ReadEvent(s, PhoneEvent.CallStateNotification));
                Assert.True(status.Valid);
                Assert.Equal(4242u, status.ID);
                Assert.NotNull(status.State);
            }
        }

        [Fact]
        public void AWrongLoginAnswerClosesTheConnection()
        {
            using (var server = PbxHost.Start(UsersFile))
            using (var tcp = new TcpClient())
            {
                tcp.Connect(IPAddress.Loopback, server.PcpPort);
                tcp.ReceiveTimeout = tcp.SendTimeout = 5000;
                var s = tcp.GetStream();
                Assert.True(new AuthChallengeEvent(ReadEvent(s, PhoneEvent.AuthChallenge)).Valid);

                // Sixteen bytes, the length of an MD5 hash, but not computed from the challenge.
                var login = Frame(Command.AuthResponse, new PCPTag(Tag.LOGIN_RESPONSE, new byte[16]));
                s.Write(login, 0, login.Length);

                // ThrowsAny also accepts derived types: EndOfStreamException, or the IOException a
                // failed socket read raises.
                Assert.ThrowsAny<IOException>(() => ReadEvent(s, PhoneEvent.PCPN_PAYLOAD));
            }
        }
    }
}
