// Stand-in for the Windows API Code Pack taskbar (Microsoft.WindowsAPICodePack.Taskbar): the progress shown on a
// window's taskbar button. There is no Windows taskbar here, so each window's progress state and value are kept per
// window handle, as the taskbar would hold them, and the window itself is left untouched.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>How a taskbar button shows progress.</summary>
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 0x1,
        Normal = 0x2,
        Error = 0x4,
        Paused = 0x8
    }

    /// <summary>The taskbar of this session: one progress record per window handle.</summary>
    public class TaskbarManager
    {
        private static readonly TaskbarManager s_instance = new TaskbarManager();

        private readonly object m_lock = new object();
        private readonly Dictionary<IntPtr, ButtonProgress> m_progress = new Dictionary<IntPtr, ButtonProgress>();

        private TaskbarManager()
        {
        }

        public static TaskbarManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>Sets how the button of the given window shows progress; NoProgress clears its value.</summary>
        public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
        {
            lock (m_lock)
            {
                ButtonProgress progress = Get(windowHandle);
                progress.State = state;
                if (state == TaskbarProgressBarState.NoProgress)
                {
                    progress.Value = 0;
                    progress.Maximum = 0;
                }
            }
        }

        /// <summary>Sets the progress value of the given window's button; a value shows the bar if none was shown.</summary>
        public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
        {
            lock (m_lock)
            {
                ButtonProgress progress = Get(windowHandle);
                progress.Value = Math.Min(currentValue, maximumValue);
                progress.Maximum = maximumValue;
                if (progress.State == TaskbarProgressBarState.NoProgress ||
                    progress.State == TaskbarProgressBarState.Indeterminate)
                {
                    progress.State = TaskbarProgressBarState.Normal;
                }
            }
        }

        private ButtonProgress Get(IntPtr windowHandle)
        {
            ButtonProgress progress;
            if (!m_progress.TryGetValue(windowHandle, out progress))
            {
                progress = new ButtonProgress();
                m_progress.Add(windowHandle, progress);
            }
            return progress;
        }

        private sealed class ButtonProgress
        {
            public TaskbarProgressBarState State;
            public int Value;
            public int Maximum;
        }
    }
}
