using System;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Tells the user interface why recording failed and lets it choose another folder or give up
    /// </summary>
    public interface RecordingCaptureErrorMessenger
    {
        RecordingCaptureState CaptureState { get; }
        string Message { get; }

        /// <summary>
        /// The recorder waits for the user before trying again
        /// </summary>
        bool ShouldWaitForResolution { get; }

        bool CanChangeLocation { get; }
        string Location { get; set; }
        string Summary { get; }

        event EventHandler StateChanged;

        void CancelRecordingAttempts();
        void SetSystemState(RecordingCaptureState state, string message, string path);
        void SetFileState(AudioFile audioFile);
    }
}
