/*
 * Recording target for one call. AudioRecorder.Start returns it and Call holds it as RecordFile.
 * RTP packets come in through Write, and the capture state can be read from RecordingState.
 * RecordingStateChange lets listeners follow changes to RecordingState.
 */
using Fensatix.Interact.Annotations;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Phone.Codecs;
using Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace Fensatix.Interact.Phone
{
    public interface AudioFile
    {
        bool HasContent { get; }
        RecordingCaptureState RecordingState { get; }
        String ErrorMessage { get; }
        bool Paused { get; set; }
        bool CanChangeLocation { get; }
        string FileName { get; }
        bool NetworkConnectionProxied { get; set; }
        RecordingCaptureState AudioNotReceivedState { get; }

        event EventHandler RecordingStateChange;

        /// <summary>
        /// Takes one RTPPacket at a time from the recorder for this call's recording.
        /// </summary>
        void Write(RTPPacket packet);

        void Close();

        void CancelRecordingAttempts();

        void ChangePath(String path);

        void AddStartBeeps();

        void Resume();

        void Pause();
    }
}
