using System;
using System.IO;
using System.Text;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Format tag of the wave file header
    /// </summary>
    public enum WavFormat : ushort
    {
        /// <summary>8 kHz linear PCM</summary>
        GMS8K = 1,
        /// <summary>8 kHz G711 u-law</summary>
        G711AULaw = 7
    }

    /// <summary>
    /// A call recording written as a mono 8 kHz, 8 bit wave file. The phone streams G711 u-law in
    /// RTP packets; each payload byte goes through AudioLookup (built by the subclass for its format,
    /// scaled by Volume) into the file. The sizes in the header are filled in when the file closes.
    /// </summary>
    public abstract class AudioFileImpl : AudioFile
    {
        /// <summary>
        /// Samples per second; with one channel and 8 bits it is also the byte rate written into
        /// the header.
        /// </summary>
        private const int SampleRate = 8000;
        /// <summary>
        /// Bytes before the audio data; the data size field sits in its last four bytes, at 40.
        /// </summary>
        private const int HeaderLength = 44;
        /// <summary>
        /// "RIFF" (4), RIFF size (4), "WAVEfmt " (8) and fmt size (4) end at byte 20, where the two
        /// byte format tag goes.
        /// </summary>
        private const int FormatTagOffset = 20;
        private const int BeepMs = 150;
        private const int BeepHz = 440;

        /// <summary>
        /// Recording volume in percent (100 leaves the samples as they are)
        /// </summary>
        public static int Volume = 100;

        protected readonly byte[] AudioLookup = new byte[256];
        protected FileStream FStream;

        private readonly object fileLock = new object();
        private readonly string userName;
        private string directory;
        private string fileName;
        private int dataLength;
        private bool paused;
        private bool writeFailed;
        private RecordingCaptureState state = RecordingCaptureState.NotAttempted;

        protected AudioFileImpl(string path, string userName)
        {
            directory = path;
            // A null user name becomes empty, so MakeFileName can loop over it and the file name
            // starts with the timestamp.
            this.userName = userName ?? string.Empty;
        }

        public event EventHandler RecordingStateChange;

        public bool HasContent
        {
            get { return dataLength > 0; }
        }

        public RecordingCaptureState RecordingState
        {
            get { return state; }
        }

        public string ErrorMessage { get; private set; } = string.Empty;

        public bool Paused
        {
            get { return paused; }
            set { paused = value; }
        }

        /// <summary>
        /// The folder can change until audio was written
        /// </summary>
        public bool CanChangeLocation
        {
            get { return !HasContent; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        public bool NetworkConnectionProxied { get; set; }

        /// <summary>
        /// Why no audio came: through a proxied connection the audio path is the likely cause
        /// </summary>
        public RecordingCaptureState AudioNotReceivedState
        {
            get
            {
                if (HasContent)
                    return state;
                return NetworkConnectionProxied ? RecordingCaptureState.PossibleAudioPathIssue : RecordingCaptureState.ExpectedAudioNotReceived;
            }
        }

        /// <summary>
        /// Fill AudioLookup: file byte for each u-law byte received
        /// </summary>
        protected abstract void CreateLookupTable();

        /// <summary>
        /// Write the format tag of the header at the stream's position
        /// </summary>
        protected abstract void WriteHeaderType();

        public void Write(RTPPacket packet)
        {
            // Packets that arrive while paused are dropped, not held back for later.
            if (packet == null || paused)
                return;
            byte[] payload = packet.Payload;
            lock (fileLock)
            {
                // The file is created on the first write, so a call that never sends audio leaves
                // no file behind.
                if (!EnsureOpen())
                    return;
                WriteSamples(payload);
            }
        }

        public void AddStartBeeps()
        {
            lock (fileLock)
            {
                if (!EnsureOpen())
                    return;
                // two short tones, a short silence between them
                int samples = SampleRate * BeepMs / 1000;
                byte[] tone = new byte[samples];
                byte[] silence = new byte[samples];
                for (int i = 0; i < samples; i++)
                {
                    // The tone is built as u-law because WriteSamples takes u-law bytes through
                    // AudioLookup, like RTP payloads.
                    tone[i] = AudioLinear2ULaw((int)(8000 * Math.Sin(2 * Math.PI * BeepHz * i / SampleRate)));
                    silence[i] = AudioLinear2ULaw(0);
                }
                WriteSamples(tone);
                WriteSamples(silence);
                WriteSamples(tone);
            }
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        public void ChangePath(string path)
        {
            lock (fileLock)
            {
                // Once audio is in the file it stays where it is; before that, the empty file is
                // deleted and a new one opens in the new folder on the next write.
                if (!CanChangeLocation)
                    return;
                CloseStream(true);
                directory = path;
                fileName = null;
                writeFailed = false;
                SetState(RecordingCaptureState.NotAttempted);
            }
        }

        public void Close()
        {
            lock (fileLock)
            {
                if (FStream == null)
                {
                    // A canceled recording keeps the Canceled state on close.
                    if (state != RecordingCaptureState.Canceled)
                        SetState(RecordingCaptureState.NoFileDataWritten);
                    return;
                }
                bool empty = !HasContent;
                // A file with no audio is deleted; otherwise the header sizes are patched and the
                // file kept.
                CloseStream(empty);
                SetState(empty ? RecordingCaptureState.NoFileDataWritten : RecordingCaptureState.Finished);
            }
        }

        public void CancelRecordingAttempts()
        {
            lock (fileLock)
            {
                CloseStream(true);
                SetState(RecordingCaptureState.Canceled);
            }
        }

        private bool EnsureOpen()
        {
            if (FStream != null)
                return true;
            // After a cancel or a failed write nothing opens again, so one failure does not start
            // a new file for every packet.
            if (state == RecordingCaptureState.Canceled || writeFailed)
                return false;
            try
            {
                if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                {
                    Fail(RecordingCaptureState.NoDirectory, "Recording folder not found: " + directory);
                    return false;
                }
                fileName = Path.Combine(directory, MakeFileName());
                FStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                // The table must be filled before any samples go through WriteSamples.
                CreateLookupTable();
                WriteHeader();
                SetState(RecordingCaptureState.Recording);
                return true;
            }
            catch (UnauthorizedAccessException e)
            {
                Fail(RecordingCaptureState.AccessDenied, e.Message);
            }
            catch (IOException e)
            {
                Fail(IsDiskFull(e) ? RecordingCaptureState.FileSystemFull : RecordingCaptureState.NetworkPathProblem, e.Message);
            }
            return false;
        }

        private string MakeFileName()
        {
            StringBuilder name = new StringBuilder();
            foreach (char c in userName)
                name.Append(Array.IndexOf(Path.GetInvalidFileNameChars(), c) < 0 ? c : '_');
            if (name.Length > 0)
                name.Append('_');
            // Milliseconds in the name keep two recordings from sharing a name, which
            // FileMode.Create would otherwise overwrite.
            name.Append(DateTime.Now.ToString("yyyyMMdd_HHmmss_fff"));
            name.Append(".wav");
            return name.ToString();
        }

        private void WriteSamples(byte[] ulaw)
        {
            byte[] samples = new byte[ulaw.Length];
            for (int i = 0; i < ulaw.Length; i++)
                samples[i] = AudioLookup[ulaw[i]];
            try
            {
                FStream.Write(samples, 0, samples.Length);
                // Counted only after a successful write, so the patched sizes match the bytes
                // really in the file.
                dataLength += samples.Length;
            }
            catch (IOException e)
            {
                Fail(IsDiskFull(e) ? RecordingCaptureState.FileSystemFull : RecordingCaptureState.ErrorFatal, e.Message);
                writeFailed = true;
                // The file keeps the audio written so far, with its sizes patched.
                CloseStream(false);
            }
        }

        /// <summary>
        /// RIFF/WAVE header of a mono 8 kHz 8 bit file; the two sizes are patched on close
        /// </summary>
        private void WriteHeader()
        {
            // The writer is not disposed: disposing it would close FStream.
            BinaryWriter writer = new BinaryWriter(FStream, Encoding.ASCII);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(0);                        // RIFF size, patched
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);                       // fmt chunk size
            // The writer's bytes must reach the stream before the subclass writes straight to
            // FStream.
            writer.Flush();
            FStream.Position = FormatTagOffset;
            WriteHeaderType();                      // format tag, low byte
            // The format tag is a little-endian ushort; both WavFormat values fit in the low byte.
            FStream.WriteByte(0);                   // format tag, high byte
            writer.Write((short)1);                 // channels
            writer.Write(SampleRate);               // sample rate
            writer.Write(SampleRate);               // bytes per second
            writer.Write((short)1);                 // block align
            writer.Write((short)8);                 // bits per sample
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(0);                        // data size, patched
            writer.Flush();
            dataLength = 0;
        }

        private void CloseStream(bool delete)
        {
            if (FStream == null)
                return;
            try
            {
                if (!delete)
                {
                    FStream.Position = 4;
                    // RIFF size is the file length minus 8: with 1200 data bytes, 44 - 8 + 1200 =
                    // 1236.
                    FStream.Write(BitConverter.GetBytes(HeaderLength - 8 + dataLength), 0, 4);
                    FStream.Position = HeaderLength - 4;
                    FStream.Write(BitConverter.GetBytes(dataLength), 0, 4);
                }
                // The file is closed before it is deleted, since the open handle does not allow
                // deleting it.
                FStream.Close();
                if (delete && fileName != null && File.Exists(fileName))
                    File.Delete(fileName);
            }
            catch (IOException e)
            {
                Trace.Instance.TraceError(e);
            }
            finally
            {
                // Cleared even when closing fails, so no later call writes to a closed stream.
                FStream = null;
            }
        }

        private void Fail(RecordingCaptureState failure, string message)
        {
            ErrorMessage = message;
            Trace.Instance.TraceWarning("Recording failed (" + failure + "): " + message);
            SetState(failure);
        }

        private void SetState(RecordingCaptureState newState)
        {
            // Listeners hear only real changes of state.
            if (state == newState)
                return;
            state = newState;
            RecordingStateChange?.Invoke(this, EventArgs.Empty);
        }

        private static bool IsDiskFull(IOException e)
        {
            const int ERROR_DISK_FULL = 0x70;
            const int ERROR_HANDLE_DISK_FULL = 0x27;
            // The low 16 bits of HResult hold the Win32 error code.
            int code = e.HResult & 0xFFFF;
            return code == ERROR_DISK_FULL || code == ERROR_HANDLE_DISK_FULL;
        }

        #region G711 u-law
        private const int Bias = 0x84;
        private const int Clip = 32635;

        /// <summary>
        /// 16 bit linear sample to G711 u-law
        /// </summary>
        protected static byte AudioLinear2ULaw(int sample)
        {
            // Bit 15 of the 16 bit sample, moved to bit 7 as the u-law sign.
            int sign = (sample >> 8) & 0x80;
            if (sign != 0)
                sample = -sample;
            // With the clip, 32635 + 132 = 32767 stays within 15 bits after the bias.
            if (sample > Clip)
                sample = Clip;
            sample += Bias;
            int exponent = 7;
            // The exponent is the position of the highest set bit from 14 down to 7. Silence: 0 +
            // 0x84 has bit 7 highest, exponent 0, mantissa 0, byte ~0 = 0xFF.
            for (int mask = 0x4000; (sample & mask) == 0 && exponent > 0; mask >>= 1)
                exponent--;
            int mantissa = (sample >> (exponent + 3)) & 0x0F;
            return (byte)~(sign | (exponent << 4) | mantissa);
        }

        /// <summary>
        /// G711 u-law to 16 bit linear sample
        /// </summary>
        protected static int AudioUlaw2Linear(byte ulaw)
        {
            int value = ~ulaw & 0xFF;
            int sign = value & 0x80;
            int exponent = (value >> 4) & 0x07;
            int mantissa = value & 0x0F;
            // Reverses the encoding: 0xFF inverts to 0, giving (0 + 132) << 0 - 132 = 0.
            int sample = (((mantissa << 3) + Bias) << exponent) - Bias;
            return sign != 0 ? -sample : sample;
        }
        #endregion
    }
}
