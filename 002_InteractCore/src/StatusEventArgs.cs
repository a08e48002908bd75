namespace Fensatix.Interact.Validation
{
    using System;

    /// <summary>
    /// New status of Interact, given to <see cref="StatusEventHandler"/>.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(StatusState status)
        {
            Status = status;
        }

        public StatusState Status { get; private set; }
    }
}
