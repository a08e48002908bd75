/*
 * Holds one call queue's live status: when its oldest waiting call started (as an offset from the
 * Unix epoch), how many calls are waiting, how many agents are logged in, and its alarm state.
 * parseTag fills these fields from 4-byte status tags. update copies them from another node and
 * reports whether anything changed. OldestCallStartTime and LongestWait derive wall-clock values
 * from the stored offset, using the session's server time offset.
 */
using System;
using UtilityExtensions;
using Fensatix.Utility;

#pragma warning disable 1587, 1591

namespace Fensatix.Interact.Data
{
    public class QueueStatusNode : StatusNode
    {
        private const double QUEUE_SUPPORT_VERSION_CROSSOVER = 1.5;

        /// <summary>
        /// Zero means no call is waiting, so OldestCallStartTime gives DateTime.MinValue and
        /// LongestWait gives "0".
        /// </summary>
        private TimeSpan oldestCallStartOffsetFromEpoch;
        private int numInQueue;
        private int numLoggedInAgents;
        private QueueAlarmState alarmState;

        public QueueStatusNode(BLFID id)
            : base(id)
        {
            oldestCallStartOffsetFromEpoch = new TimeSpan(0, 0, 0);
            isTransmittingTags = true;
        }

        public QueueStatusNode(StatusNode node)
            : base(node)
        {
            oldestCallStartOffsetFromEpoch = new TimeSpan(0, 0, 0);

            update(node);
            bool dirty = wasModified(node as QueueStatusNode);
            isTransmittingTags = true;
        }

        public QueueStatusNode(QueueStatusNode node)
            : base(node)
        {
            oldestCallStartOffsetFromEpoch = new TimeSpan(0, 0, 0);

            // Copies the fields directly, including lastRawStatusUpdate. The StatusNode
            // constructor instead goes through update, which never copies that timestamp.
            lastRawStatusUpdate = node.lastRawStatusUpdate;
            oldestCallStartOffsetFromEpoch = node.oldestCallStartOffsetFromEpoch;
            numInQueue = node.numInQueue;
            numLoggedInAgents = node.numLoggedInAgents;
            alarmState = node.alarmState;

            isTransmittingTags = true;
        }

        /// <summary>
        /// Offset from the Unix epoch time of the time the oldest call started for this queue
        /// </summary>
        public TimeSpan OldestCallStartOffsetFromEpoch
        {
            get { return oldestCallStartOffsetFromEpoch; }
            private set { oldestCallStartOffsetFromEpoch = value; }
        }

        /// <summary>
        /// The time the oldest call in this queue started. Based upon the offset from Unix epoch and the server's local time offset.
        /// </summary>
        public DateTime OldestCallStartTime
        {
            get
            {
                // A zero offset is the no-call-waiting marker, so it is not converted into a real
                // time.
                if (oldestCallStartOffsetFromEpoch != TimeSpan.Zero)
                    return Session.Instance.ServerTimeOffsetFromUnixEpoch.utcTimeFromUnixEpochTimeSpan(oldestCallStartOffsetFromEpoch);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Number of calls waiting in this queue
        /// </summary>
        public int NumInQueue
        {
            get { return numInQueue; }
            set { numInQueue = value; }
        }

        /// <summary>
        /// Number of agents logged in to this queue
        /// </summary>
        public int NumLoggedInAgents
        {
            get { return numLoggedInAgents; }
            set { numLoggedInAgents = value; }
        }

        /// <summary>
        /// Seconds the oldest call in this queue has waited, as text
        /// </summary>
        public string LongestWait
        {
            get
            {
                DateTime start = OldestCallStartTime;
                if (start == DateTime.MinValue)
                    return "0";
                // The difference is clamped at zero in case the start lies after the current UTC
                // time. The int cast truncates, so a wait of 12.8 seconds gives "12".
                return ((int)Math.Max(0, (DateTime.UtcNow - start).TotalSeconds)).ToString();
            }
        }

        public QueueAlarmState AlarmState
        {
            get { return alarmState; }
            set { alarmState = value; }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Sets all queue fields back to their empty defaults after the base reset.
            oldestCallStartOffsetFromEpoch = TimeSpan.Zero;
            numInQueue = 0;
            numLoggedInAgents = 0;
            alarmState = QueueAlarmState.NONE;
        }

        /// <summary>
        /// Only the four queue tag IDs are handled, and only when the payload is exactly 4 bytes
        /// long; any other tag or length leaves the fields unchanged. The value comes from
        /// generateUint over bytes 0 to 3. The method returns null in every case, so parsing only
        /// updates fields and never yields a tag object.
        /// </summary>
        protected override BLFTag parseTag(byte id, byte[] tagData)
        {
            BLFTag tag = null;
            BLFStatusTagID statusTagID = (BLFStatusTagID)id;
            if (statusTagID == BLFStatusTagID.QueueCallWaiting && tagData.Length == 4)
            {
                //seconds since Unix epoch that the longest waiting call started
                oldestCallStartOffsetFromEpoch = new TimeSpan(0, 0, (int)generateUint(tagData, 0, 4));
            }
            else if (statusTagID == BLFStatusTagID.QueueCallsInQueue && tagData.Length == 4)
            {
                //# calls waiting
                numInQueue = (int)generateUint(tagData, 0, 4);
            }
            else if (statusTagID == BLFStatusTagID.QueueAgentsLoggedIn && tagData.Length == 4)
            {
                //# agents logged in
                numLoggedInAgents = (int)generateUint(tagData, 0, 4);
            }
            else if (statusTagID == BLFStatusTagID.QueueAlarmState && tagData.Length == 4)
            {
                //alarm state
                alarmState = (QueueAlarmState)generateUint(tagData, 0, 4);
            }
            return tag;
        }

        /// <summary>
        /// If the node fails isValidUpdateNode or is not a QueueStatusNode, the base update runs
        /// and true is always returned. Otherwise each queue field that differs is copied, and the
        /// result is true if any field was copied.
        /// </summary>
        public override bool update(StatusNode node)
        {
            bool dirty = false;

            QueueStatusNode queueNode;
            if (!isValidUpdateNode(node) || (queueNode = node as QueueStatusNode) == null)
            {
                base.update(node);
                return true;
            }
            else
                try
                {
                    // The offset is also copied and marked dirty when the two nodes'
                    // lastRawStatusUpdate stamps are more than STATUS_PKT_INTERVAL_MAX seconds
                    // apart, in either direction. This happens even when the offsets are equal,
                    // which forces a refresh of the wait display.
                    if ((this.oldestCallStartOffsetFromEpoch != queueNode.oldestCallStartOffsetFromEpoch)
                            || ((lastRawStatusUpdate - queueNode.lastRawStatusUpdate).Duration().TotalSeconds > BLFEntityNode.STATUS_PKT_INTERVAL_MAX))
                    {
                        this.oldestCallStartOffsetFromEpoch = queueNode.oldestCallStartOffsetFromEpoch;
                        dirty = true;
                    }
                    if (numInQueue != queueNode.numInQueue)
                    {
                        numInQueue = queueNode.numInQueue;
                        dirty = true;
                    }
                    if (numLoggedInAgents != queueNode.numLoggedInAgents)
                    {
                        numLoggedInAgents = queueNode.numLoggedInAgents;
                        dirty = true;
                    }
                    if (alarmState != queueNode.alarmState)
                    {
                        this.alarmState = queueNode.alarmState;
                        dirty = true;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only logged. Fields copied before the throw stay copied,
                    // and dirty keeps whatever value it had reached at that point.
                    Trace.Instance.writeException(ex);
                }
            return dirty;
        }
    }
}
