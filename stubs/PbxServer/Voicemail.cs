// Stand-in of the Fensatix phone-system server (PBX): each user's voicemail box. Every message keeps its caller,
// the time it was left, whether it was read, and its recording (a short generated .wav). The client lists the
// messages, downloads a recording, marks messages read or new and deletes them over HTTP RPC
// (/rpc/amds/voicemail.rpc, methods getVoicemails, getVoicemailAudio, markVoicemails, deleteVoicemails).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PbxServer
{
    internal class VoiceMessage
    {
        public long Id; public string Number, Name; public long Received; public bool Read; public byte[] Audio;
    }

    internal partial class Pbx
    {
        private readonly Dictionary<User, List<VoiceMessage>> mailboxes = new Dictionary<User, List<VoiceMessage>>();
        private long nextMessageId = 1;

        /// <summary>The user's messages; messages the user's counts name but the box lacks (the counts given at start,
        /// or raised by hand) are left by an outside caller.</summary>
        public List<VoiceMessage> Mailbox(User u)
        {
            if (!mailboxes.TryGetValue(u, out var box)) mailboxes[u] = box = new List<VoiceMessage>();
            while (box.Count < u.TotalMessages)
                box.Add(NewMessage("5550" + (100 + box.Count), "Outside caller", box.Count(m => !m.Read) >= u.NewMessages));
            return box;
        }

        /// <summary>A caller leaves a message for the user: the phone is told of the new counts.</summary>
        public void LeaveMessage(User u, string number, string name)
        {
            Mailbox(u).Add(NewMessage(number, name, false));
            MessagesChanged(u);
        }

        private VoiceMessage NewMessage(string number, string name, bool read) => new VoiceMessage { Id = nextMessageId++, Number = number ?? "",
            Name = name ?? "", Received = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), Read = read, Audio = Tone(400 + 100 * (int)(nextMessageId % 5)) };

        private void MessagesChanged(User u)
        {
            var box = mailboxes[u];
            u.TotalMessages = box.Count; u.NewMessages = box.Count(m => !m.Read);
            Send(u, Events.Messages(u));
        }

        /// <summary>The voicemail RPC methods; the reply is JSON with result "success" or a reason.</summary>
        public string VoicemailRpc(User u, string method, JObject req)
        {
            var box = Mailbox(u);
            var ids = (req?["ids"] as JArray)?.Select(i => (long)i).ToList() ?? new List<long>();
            JObject Fail(string why) => new JObject { ["result"] = "failure", ["reasonCode"] = "invalidRequest", ["reason"] = why };
            if (method.Contains("getvoicemailaudio"))
            {
                var m = box.FirstOrDefault(x => x.Id == (long?)req?["id"]);
                return (m == null ? Fail("no such message") : new JObject { ["result"] = "success", ["id"] = m.Id, ["audio"] = Convert.ToBase64String(m.Audio) }).ToString();
            }
            if (method.Contains("getvoicemails"))
                return new JObject { ["result"] = "success", ["voicemails"] = new JArray(box.Select(m => new JObject { ["id"] = m.Id, ["callerNumber"] = m.Number,
                    ["callerName"] = m.Name, ["received"] = m.Received, ["read"] = m.Read, ["lengthMs"] = Tones.LengthMs })) }.ToString();
            if (ids.Count == 0 || ids.Any(i => box.All(m => m.Id != i))) return Fail("no such message").ToString();
            if (method.Contains("markvoicemails")) foreach (var m in box.Where(m => ids.Contains(m.Id))) m.Read = (bool?)req["read"] ?? true;
            else if (method.Contains("deletevoicemails")) box.RemoveAll(m => ids.Contains(m.Id));
            else return Fail("unknown method").ToString();
            MessagesChanged(u);
            return new JObject { ["result"] = "success" }.ToString();
        }

        /// <summary>A short recording: a tone of the given pitch, 8 kHz 8-bit mono PCM in a RIFF/WAVE file.</summary>
        private static byte[] Tone(int hz)
        {
            const int rate = 8000;
            var samples = rate * Tones.LengthMs / 1000;
            var s = new MemoryStream();
            var w = new BinaryWriter(s);
            w.Write("RIFF".ToCharArray()); w.Write(36 + samples); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(samples);
            for (int i = 0; i < samples; i++) w.Write((byte)(128 + 60 * Math.Sin(2 * Math.PI * hz * i / rate)));
            w.Flush();
            return s.ToArray();
        }

        private static class Tones { public const int LengthMs = 1500; }
    }
}
