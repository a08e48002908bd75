using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using Fensatix.Interact.UI;

namespace Fensatix.Interact
{
    /// <summary>
    /// The program's sounds, made as 16 bit mono WAV data when asked for: the DTMF keys sound their two
    /// standard tones, every other sound is a short ring (440 Hz and 480 Hz, on and off).
    /// </summary>
    public static class SoundResources
    {
        private const int SampleRate = 8000;

        private static readonly ResourceManager resourceManager = new SoundResourceManager();

        /// <summary>GetObject(name) gives a new Stream of the named sound's WAV data</summary>
        public static ResourceManager ResourceManager
        {
            get { return resourceManager; }
        }

        /// <summary>The intercom ring of an emergency alert (5 rings)</summary>
        public static Stream intercom_ring_ogg_8000_5
        {
            get { return CreateWave("intercom_ring_ogg_8000_5"); }
        }

        public static Bitmap ic_emergency_large
        {
            get { return PlaceholderArt.GetImage("ic_emergency_large", 48); }
        }

        /// <summary>
        /// The WAV data of a sound by its name (a RingtoneName, or the name of a ring).
        /// </summary>
        public static Stream CreateWave(string name)
        {
            double low, high;
            short[] samples = TryGetDtmf(name, out low, out high)
                ? Tone(low, high, 0.15)
                : Ring(RingCount(name));
            return ToWave(samples);
        }

        private static bool TryGetDtmf(string name, out double low, out double high)
        {
            low = high = 0;
            if (string.IsNullOrEmpty(name))
                return false;
            char key;
            if (name.StartsWith("Dtmf", StringComparison.Ordinal))
                key = name == "DtmfStar" ? '*' : name == "DtmfPound" ? '#' : name[name.Length - 1];
            else if (name.StartsWith("DIALPAD_NX_STYLE_", StringComparison.Ordinal))
                key = name.EndsWith("STAR", StringComparison.Ordinal) ? '*' : name.EndsWith("POUND", StringComparison.Ordinal) ? '#' : name[name.Length - 1];
            else
                return false;

            const string keys = "123A456B789C*0#D";
            int index = keys.IndexOf(key);
            if (index < 0)
                return false;
            double[] rows = { 697, 770, 852, 941 };
            double[] columns = { 1209, 1336, 1477, 1633 };
            low = rows[index / 4];
            high = columns[index % 4];
            return true;
        }

        /// <summary>A name ending in _N rings N times; other rings ring twice</summary>
        private static int RingCount(string name)
        {
            int underscore = name == null ? -1 : name.LastIndexOf('_');
            int count;
            if (underscore >= 0 && int.TryParse(name.Substring(underscore + 1), NumberStyles.None, CultureInfo.InvariantCulture, out count) && count > 0 && count < 20)
                return count;
            return 2;
        }

        private static short[] Ring(int count)
        {
            short[] on = Tone(440, 480, 0.8);
            int pause = SampleRate * 4 / 10;
            var samples = new short[count * (on.Length + pause)];
            for (int i = 0; i < count; i++)
                Array.Copy(on, 0, samples, i * (on.Length + pause), on.Length);
            return samples;
        }

        private static short[] Tone(double first, double second, double seconds)
        {
            var samples = new short[(int)(SampleRate * seconds)];
            for (int i = 0; i < samples.Length; i++)
            {
                double t = (double)i / SampleRate;
                double value = Math.Sin(2 * Math.PI * first * t) + Math.Sin(2 * Math.PI * second * t);
                samples[i] = (short)(value * 0.3 * short.MaxValue / 2);
            }
            return samples;
        }

        private static Stream ToWave(short[] samples)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            int dataBytes = samples.Length * 2;
            writer.Write(new[] { 'R', 'I', 'F', 'F' });
            writer.Write(36 + dataBytes);
            writer.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(SampleRate);
            writer.Write(SampleRate * 2);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(new[] { 'd', 'a', 't', 'a' });
            writer.Write(dataBytes);
            foreach (short sample in samples)
                writer.Write(sample);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>Answers GetObject with a new stream of the named sound</summary>
        private sealed class SoundResourceManager : ResourceManager
        {
            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                return CreateWave(name);
            }
        }
    }
}
