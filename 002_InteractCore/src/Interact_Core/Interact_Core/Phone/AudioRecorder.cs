using Fensatix.Interact.Data;
using Fensatix.Interact.Phone.Codecs;
using Analytics;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Interface for an audio recorder
    /// </summary>
    public interface AudioRecorder
    {
        System.Net.IPAddress Address { get; }

        int Port { get; }

        string UserName { set; }

        /// <summary>
        /// Gets or sets a flag indicating whether recording is paused
        /// </summary>
        bool IsPaused { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether recording is enabled
        /// </summary>
        bool IsRecording { get; set; }

        /// <summary>
        /// Gets the audio format
        /// </summary>
        AudioFormat Format { get; }

        /// <summary>
        /// Sets the file path
        /// </summary>
        string Path { set; }

        /// <summary>
        /// Sets the volume
        /// </summary>
        int Volume { set; }

        /// <summary>
        /// Gets the error messenger
        /// </summary>
        RecordingCaptureErrorMessenger ErrorMessenger { get; }

        /// <summary>
        /// Shuts down the audio recorder
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Starts recording
        /// </summary>
        AudioFile Start(Call call, bool fromCallStart = false);

        /// <summary>
        /// Stops recording
        /// </summary>
        void Stop(Call call);
        void Stop();

        void CloseCall(Call call);

        /// <summary>
        /// Pauses the recording
        /// </summary>
        void Pause(Call call, bool userPaused = false);

        /// <summary>
        /// Resumes the recording
        /// </summary>
        void Resume(Call call);

        /// <summary>
        /// Transfers the call
        /// </summary>
        bool Transfer(Call call);

        /// <summary>
        /// Opens the firewall
        /// </summary>
        void OpenFirewall(IPAddress address, int port);

        void OnRecordingNotify(RecordingCaptureState captureState);

        void AddToConference(Call call);

        event EventHandler StopRecording;
        void Init();
    }
}
