using System;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The phone reported a new offset between its clock and this PC's
    /// </summary>
    public delegate void TimeUpdateHandler(Object sender, TimeSpan delta);

    /// <summary>
    /// The phone reported a new presence index
    /// </summary>
    public delegate void PresenceUpdateHandler(Object sender, int presenceIndex);

    /// <summary>
    /// A queue key (PFK) reported new queue status
    /// </summary>
    public delegate void QueuePfkInfoHandler(Object sender, QueuePfkInfo info);
}
