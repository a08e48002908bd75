/*
 * Plays an embedded WAV ringtone on a chosen output device, looping it a set number of times. The
 * constructor loads the resource, wraps it in a volume channel and opens a shared-mode WASAPI
 * output. It sets Valid only if every step succeeded. Each time playback reaches the end, the
 * PlaybackStopped handler either rewinds and plays again or hands the stop event to the caller's
 * callback. Stop disposes the stream, channel and device, and ends any remaining loops.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using Fensatix.Utility;
using NAudio.Wave;
using App;
using NAudio.CoreAudioApi;

namespace Fensatix.Interact.Phone
{
    public class RingtonePlayer
    {
        private Stream m_ringtoneStream;
        private WaveChannel32 m_topChannel;
        private WasapiOut m_outputDevice;
        /// <summary>
        /// Plays left, counted down once per end of playback.
        /// </summary>
        private int m_numLoops;
        /// <summary>
        /// When set, the player does not dispose itself after the last loop, so the caller must
        /// call Stop.
        /// </summary>
        private EventHandler<StoppedEventArgs> m_OnStoppedPlayback;
        private bool m_valid;

        public bool Valid
        {
            get { return m_valid; }
            private set { m_valid = value; }
        }

        public RingtonePlayer(string deviceName, int numLoops, int ringVolume, RingtoneName ringtoneName, EventHandler<StoppedEventArgs> onStopped)
        {
            m_numLoops = 0;
            m_outputDevice = null;
            m_OnStoppedPlayback = onStopped;
            Valid = false;
            m_numLoops = numLoops;

            // Resolved before the try, so a lookup failure yields a null device rather than an
            // exception here.
            MMDevice device = getDeviceByName(deviceName);
            try
            {
                m_ringtoneStream = (Stream)SoundResources.ResourceManager.GetObject(ringtoneName.ToString());

                m_topChannel = new WaveChannel32(new WaveFileReader(m_ringtoneStream));
                SetVolume(ringVolume);
                // Without padding, reads end at the file's end, so the output stops and raises
                // PlaybackStopped, which drives the looping.
                m_topChannel.PadWithZeroes = false;

                // Shared mode, no event sync, 200 ms latency.
                m_outputDevice = new WasapiOut(device, AudioClientShareMode.Shared, false, 200);
                m_outputDevice.Init(m_topChannel);
                m_outputDevice.PlaybackStopped += new EventHandler<StoppedEventArgs>(onPlaybackStopped);
            }
            catch (System.Exception ex)
            {
                Trace.Instance.TraceError(string.Format(Strings.ReadString(131611), ringtoneName, ex.ToString()));
                // Disposes whatever was built before the failure, and Valid stays false, so Play
                // does nothing.
                Stop();
                return;
            }
            Valid = true;
        }

        public void Play()
        {
            if (!Valid)
            {
                return;
            }
            m_outputDevice.Play();
        }

        public void Stop()
        {
            // Zeroing the count keeps any late PlaybackStopped from restarting playback.
            m_numLoops = 0;
            if (m_ringtoneStream != null)
            {
                m_ringtoneStream.Dispose();
                m_ringtoneStream = null;
            }
            if (m_topChannel != null)
            {
                m_topChannel.Dispose();
                m_topChannel = null;
            }
            if (m_outputDevice != null)
            {
                m_outputDevice.PlaybackStopped -= new EventHandler<StoppedEventArgs>(onPlaybackStopped);
                m_outputDevice.Dispose();
                m_outputDevice = null;
            }
        }

        internal void SetVolume(int volume)
        {
            if (null == m_topChannel)
            {
                return;
            }
            // Maps a 0–100 level to a gain, e.g. 50 gives 0.5.
            m_topChannel.Volume = (float)volume / 100f;
        }

        /// <summary>
        /// Falls back to the default console render device when no active device matches, and
        /// returns null if enumeration throws.
        /// </summary>
        public static MMDevice getDeviceByName(string deviceName)
        {
            try
            {
                MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                MMDevice device = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console);
                foreach (MMDevice mmDevice in enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active))
                {
                    // Matches when the device's friendly name occurs anywhere within the given
                    // name.
                    if (deviceName.Contains(mmDevice.DeviceFriendlyName))
                    {
                        device = mmDevice;
                        break;
                    }
                }
                return device;
            }
            catch (Exception) { }
            return null;
        }
        /// <summary>
        /// Same lookup as getDeviceByName, for capture endpoints.
        /// </summary>
        public static MMDevice getCaptureDeviceByName(string deviceName)
        {
            try
            {
                MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                MMDevice device = enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Console);
                foreach (MMDevice mmDevice in enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active))
                {
                    if (deviceName.Contains(mmDevice.DeviceFriendlyName))
                    {
                        device = mmDevice;
                        break;
                    }
                }
                return device;
            }
            catch(Exception) { }
            return null;
        }

        public bool IsPlaying()
        {
            if (m_outputDevice == null)
            {
                return false;
            }
            return PlaybackState.Playing == m_outputDevice.PlaybackState;
        }

        private void onPlaybackStopped(object sender, StoppedEventArgs e)
        {
            // With numLoops 3, the ends leave 2 and 1, which replay, then 0, which finishes, so
            // the tone sounds three times. A count of 0 or 1 plays once.
            --m_numLoops;

            if (m_numLoops > 0)
            {
                if (m_topChannel != null)
                {
                    // Rewinding the channel lets the same output device play the file again
                    // without rebuilding it.
                    long position = m_topChannel.Seek(0, SeekOrigin.Begin);
                    Play();
                    return;
                }
            }

            if (m_OnStoppedPlayback != null)
            {
                m_OnStoppedPlayback(sender, e);
            }
            else
            {
                Stop();
            }
        }
    }
}
