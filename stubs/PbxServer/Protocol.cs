// Stand-in of the Fensatix phone-system server (PBX): the PCP framing it speaks. The command, event and tag
// numbers are the client's own enums (Command, PhoneEvent, Tag), compiled in from the client's files so both
// sides use one set; call states are the client's CallState.State numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Fensatix.Interact.Phone;

namespace PbxServer
{
    /// <summary>Call states this stand-in keeps; Pcp.Wire gives the client's CallState.State number of each.</summary>
    internal enum CallSt
    {
        Idle,
        Dialing,
        Ringing,    // remote party alerted
        Connected,
        Held,
        Offered,    // incoming call ringing here
        Conferenced,
        Parked,
        Ended,
    }

    internal static class Pcp
    {
        public const byte Version = 1;
        public static readonly byte[] Trailer = { 0xBA, 0xBA, 0xBE, 0xBE };
        public const uint LocalHold = 0x10, RemoteHold = 0x20, Recording = 0x08, Muted = 0x40;
        public const int MaxPayload = 0x3FFF;

        /// <summary>2-byte header, big endian: top 2 bits = version 1, low 14 bits = payload length (client PacketHeader).</summary>
        public static byte[] Header(int payloadLength) =>
            new[] { (byte)((Version << 6) | ((payloadLength >> 8) & 0x3F)), (byte)(payloadLength & 0xFF) };

        public static bool IsHeaderStart(byte b) => (b >> 6) == Version;
        public static int PayloadLength(byte b0, byte b1) => ((b0 & 0x3F) << 8) | b1;

        /// <summary>The client's CallState.State number of a call state.</summary>
        public static uint Wire(CallSt s)
        {
            switch (s)
            {
                case CallSt.Dialing: return 2;                       // STATE_DIALING
                case CallSt.Ringing: case CallSt.Offered: return 3;  // STATE_ALERTING (RINGING, RECEIVED)
                case CallSt.Connected: return 5;                     // STATE_CONNECTED
                case CallSt.Held: return 6;                          // STATE_HELD
                case CallSt.Ended: return 9;                         // STATE_ENDED
                case CallSt.Parked: return 10;                       // STATE_PARKED
                case CallSt.Conferenced: return 11;                  // CONFERENCED
                default: return 0;                                   // STATE_UNKNOWN
            }
        }

        /// <summary>One frame: header, [code][tags][0x00], trailer.</summary>
        public static byte[] Frame(byte code, IEnumerable<byte[]> tags)
        {
            var body = new MemoryStream();
            body.WriteByte(code);
            foreach (var t in tags) body.Write(t, 0, t.Length);
            body.WriteByte(0);
            if (body.Length > MaxPayload) throw new InvalidDataException("PCP payload longer than 16383 bytes");
            var frame = new MemoryStream();
            frame.Write(Header((int)body.Length), 0, 2);
            body.WriteTo(frame);
            frame.Write(Trailer, 0, 4);
            return frame.ToArray();
        }

        public static byte[] TagBytes(Tag tag, byte[] value)
        {
            var b = new byte[3 + value.Length];
            b[0] = (byte)tag; b[1] = (byte)(value.Length >> 8); b[2] = (byte)value.Length;
            Array.Copy(value, 0, b, 3, value.Length);
            return b;
        }
        /// <summary>A number tag: 4 bytes little endian (the client's PcpTagReader widens 1, 2 or 4 bytes the same way).</summary>
        public static byte[] U32(Tag tag, uint v) => TagBytes(tag, new[] { (byte)v, (byte)(v >> 8), (byte)(v >> 16), (byte)(v >> 24) });
        public static byte[] Str(Tag tag, string s) => TagBytes(tag, Encoding.UTF8.GetBytes((s ?? "") + "\0"));
        public static byte[] Bool(Tag tag, bool v) => TagBytes(tag, new[] { (byte)(v ? 1 : 0) });

        /// <summary>Reads the tags of a command payload ([code][tags][pad]); later tags of the same id win.</summary>
        public static Dictionary<Tag, byte[]> ParseTags(byte[] payload)
        {
            var tags = new Dictionary<Tag, byte[]>();
            int off = 1;
            while (off + 3 <= payload.Length)
            {
                int len = (payload[off + 1] << 8) | payload[off + 2];
                if (off + 3 + len > payload.Length) break;
                var v = new byte[len];
                Array.Copy(payload, off + 3, v, 0, len);
                tags[(Tag)payload[off]] = v;
                off += 3 + len;
            }
            return tags;
        }

        public static uint? GetU32(this Dictionary<Tag, byte[]> tags, params Tag[] ids)
        {
            foreach (var id in ids)
                if (tags.TryGetValue(id, out var v) && v.Length > 0 && v.Length <= 4)
                {
                    uint r = 0;
                    for (int i = v.Length - 1; i >= 0; i--) r = (r << 8) | v[i];   // little endian
                    return r;
                }
            return null;
        }
        public static string GetStr(this Dictionary<Tag, byte[]> tags, params Tag[] ids)
        {
            foreach (var id in ids)
                if (tags.TryGetValue(id, out var v)) return Encoding.UTF8.GetString(v).TrimEnd('\0');
            return null;
        }
        public static bool? GetBool(this Dictionary<Tag, byte[]> tags, Tag id) =>
            tags.TryGetValue(id, out var v) ? Array.Exists(v, b => b != 0) : (bool?)null;
    }
}
