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
        /// Opens the drag handle (after a short wait) when the mouse is on the entry itself, and closes it
        /// when the mouse is on one of the buttons.
        /// </summary>
        private void showDragHandle(bool show)
        {
            if (!CanDrag)
                show = false;

            _dragShow = show;
            _showTimer.Stop();
            if (show)
            {
                _hideTimer.Start();
            }
            else
            {
                _hideTimer.Stop();
                _showTimer.Start();
            }
        }
    }
}
