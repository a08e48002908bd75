namespace Fensatix.Interact.UI
{
    public partial class FrameworkCallEntryControl
    {
        /// <summary>
        /// The call is running: its duration shows.
        /// </summary>
        public bool Active
        {
            set { SetDurationLabelVisible(value); }
        }

        /// <summary>
        /// The running call's duration, as shown.
        /// </summary>
        public string Duration
        {
            set { SetDurationLabelText(value ?? string.Empty); }
        }

        /// <summary>
        /// Opens the drag handle when the mouse is on the entry itself, and closes it (after a short wait)
        /// when the mouse is on one of the buttons.
        /// </summary>
        private void showDragHandle(bool show)
        {
            if (!CanDrag)
                show = false;

            _dragShow = show;
            _hideTimer.Stop();
            if (show)
            {
                _showTimer.Start();
            }
            else
            {
                _showTimer.Stop();
                _hideTimer.Start();
            }
        }
    }
}
