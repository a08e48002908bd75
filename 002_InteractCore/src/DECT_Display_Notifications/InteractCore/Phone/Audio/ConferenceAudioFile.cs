/*
 * Groups the recordings of several calls behind one recorder that passes each packet and command
 * on to every call's AudioFile. A call that has no record file yet is subscribed to, and its file
 * is added once one arrives. Each file's state changes feed a single combined RecordingState,
 * which raises RecordingStateChange only on a real transition. The file list is shared across
 * these paths and guarded by one lock object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone.Audio
{
    public class ConferenceAudioFile : AudioFile
    {
        /// <summary>
        /// Calls are added in list order. A call without a record file is only subscribed to, so
        /// the file list may start empty.
        /// </summary>
        public ConferenceAudioFile(List<Call> calls)
        {
            foreach (var item in calls)
            {
                AddCall(item);
            }
        }

        public bool HasContent
        {
            get
            {
                lock (I_LockObj)
                {
                    // Returns true if at least one file has content, and false when there are no
                    // files.
                    return I_Files.Any(file => file.HasContent);
                }
            }
        }
        RecordingCaptureState I_RecordingState;
        public RecordingCaptureState RecordingState
        {
            get { return I_RecordingState; }
            private set
            {
                // Skipping unchanged values means subscribers hear only real transitions.
                if (I_RecordingState == value)
                    return;

                I_RecordingState = value;
                RecordingStateChange?.Invoke(this, EventArgs.Empty);
            }
        }
        public string ErrorMessage
        {
            get
            {
                lock (I_LockObj)
                {
                    // Takes the first non-empty message in list order, or an empty string when
                    // there is none.
                    return I_Files.Select(file => file.ErrorMessage).FirstOrDefault(message => !string.IsNullOrEmpty(message)) ?? string.Empty;
                }
            }
        }

        public bool Paused
        {
            get
            {
                lock (I_LockObj)
                {
                    // All() is true on an empty list, so Paused reads true while no files exist
                    // yet.
                    return I_Files.All(file => file.Paused);
                }
            }
            set
            {
                lock (I_LockObj)
                {
                    // Applies only to the files present now; a file added later keeps its own
                    // paused state.
                    I_Files.ForEach(file => file.Paused = value);
                }
            }
        }

        public bool CanChangeLocation
        {
            get
            {
                lock (I_LockObj)
                {
                    return I_Files.All(file => file.CanChangeLocation);
                }
            }
        }

        /// <summary>
        /// The combined recording has no single file behind it, so the name is empty.
        /// </summary>
        public string FileName { get { return string.Empty; } }
        bool I_NetworkConnectionProxied;
        public bool NetworkConnectionProxied
        {
            get { return I_NetworkConnectionProxied; }
            set { I_NetworkConnectionProxied = value; }
        }

        public RecordingCaptureState AudioNotReceivedState
        {
            get
            {
                lock (I_LockObj)
                {
                    // Takes the first state above NotAttempted in list order; when there is none,
                    // FirstOrDefault yields the enum's default value.
                    return
                        I_Files.Select(file => file.AudioNotReceivedState)
                                    .FirstOrDefault(state => state > RecordingCaptureState.NotAttempted);
                }
            }
        }


        public event EventHandler RecordingStateChange;

        void AddFile(AudioFile item)
        {
            lock (I_LockObj)
            {
                // Duplicates are ignored, so each file is subscribed once and receives each packet
                // once.
                if (I_Files.Contains(item))
                    return;

                I_Files.Add(item);
                item.RecordingStateChange += File_RecordingStateChange;
            }
        }

        void Call_RecordFileChanged(object sender, RecordFileReplacementEventArgs e)
        {
            // A replacement with null is only logged; the handler stays subscribed, so a later
            // non-null file is still picked up.
            if (e.New == null)
            {
                Trace.Instance.TraceInformation("debug");
                return;
            }
            var call = sender as Call;
            if (call == null)
            {
                Trace.Instance.TraceWarning("debug");
                return;
            }
            // Unsubscribing after the first usable file means later replacements on that call are
            // not added.
            call.RecordFileChanged -= Call_RecordFileChanged;
            lock (I_LockObj)
            {
                AddFile(e.New);
            }
        }

        public void AddCall(Call call)
        {
            // The call is watched until Call_RecordFileChanged supplies a file.
            if (call.RecordFile == null)
            {
                call.RecordFileChanged += Call_RecordFileChanged;
                return;
            }
            AddFile(call.RecordFile);
        }

        void File_RecordingStateChange(object sender, EventArgs e)
        {
            var file = (AudioFile) sender;
            var atf = file.RecordingState;

            // If the state matches the current combined state, nothing needs to change.
            if (atf == RecordingState)
                return;

            // Example: a file moving to Stopped is unsubscribed and removed. If another file still
            // reports Stopped, the combined state is kept; otherwise it becomes Stopped. A file in
            // ErrorFatal stays in the list.
            if (IsError(atf))
            {
                lock (I_LockObj)
                {
                    if (IsStopped(atf))
                    {
                        file.RecordingStateChange -= File_RecordingStateChange;
                        I_Files.Remove(file);
                    }

                    if (I_Files.Any(other => other.RecordingState == atf))
                        return;
                }
            }

            // States outside IsError, including Complete, pass straight through; the setter raises
            // the event. This runs outside the lock.
            RecordingState = atf;
        }

        static bool IsError(RecordingCaptureState atf)
        {
            return atf == RecordingCaptureState.ErrorFatal ||
                   atf == RecordingCaptureState.ErrorGraceful ||
                   atf == RecordingCaptureState.Stopped;
        }

        static bool IsStopped(RecordingCaptureState atf)
        {
            // Within File_RecordingStateChange this is reached only for IsError states, where only
            // Stopped matches.
            return atf == RecordingCaptureState.Complete ||
                   atf == RecordingCaptureState.Stopped;
        }

        public void Write(RTPPacket packet)
        {
            // Invalid packets are dropped before the lock is taken.
            if (!packet.IsValid) return;
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    item.Write(packet);
                }
            }
        }

        public void Close()
        {
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    item.Close();
                }
            }
        }

        public void Pause()
        {
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    item.Pause();
                }
            }
        }

        public void Resume()
        {
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    // Only files that are currently paused are resumed.
                    if (item.Paused)
                        item.Resume();
                }
            }
        }

        public void ChangePath(string path)
        {
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    item.ChangePath(path);
                }
            }
        }

        public void AddStartBeeps()
        {
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    item.AddStartBeeps();
                }
            }
        }

        public void CancelRecordingAttempts()
        {
            lock (I_LockObj)
            {
                foreach (var item in I_Files)
                {
                    item.CancelRecordingAttempts();
                }
            }
        }

        /// <summary>
        /// Every read and write of this list goes through I_LockObj, including those from event
        /// handlers.
        /// </summary>
        readonly List<AudioFile> I_Files = new List<AudioFile>();

        readonly object I_LockObj = new object();
    }
}
