/*
 * Event data holding a recorder's recording, paused and enabled flags, set once in the
 * constructor.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public class RecordStateEventArgs : EventArgs
    {
        /// <summary>
        /// If enabled is omitted, the state is reported as enabled.
        /// </summary>
        public RecordStateEventArgs(bool recording, bool paused, bool enabled = true)
        {
            this.IsRecording = recording;
            this.IsEnabled = enabled;
            this.IsPaused = paused;
        }
        public bool IsRecording { get; private set; }
        public bool IsEnabled { get; private set; }
        public bool IsPaused { get; private set; }
    }
}
