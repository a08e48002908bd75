/*
 * Bundles the latest queue login-change event, queue appearance, BlfPfUpdate and queue alarm
 * update into one object. The setters are internal, so only this assembly fills them in. Read-only
 * properties derive values from whichever of these parts are present.
 */
namespace Fensatix.Interact.Phone
{
    public class QueuePfkInfo
    {
        private QueueAgentLoginChangedEvent _loginChanged;

        private QueueAppearance _queueAppearance;

        private BlfPfUpdate _blfPfUpdate;

        private QueueAlarmUpdate _queueAlarmUpdate;

        public QueueAgentLoginChangedEvent evLoginChanged
        {
            get
            {
                return this._loginChanged;
            }

            internal set
            {
                this._loginChanged = value;
            }
        }

        public QueueAppearance QueueAppr
        {
            get
            {
                return this._queueAppearance;
            }

            internal set
            {
                this._queueAppearance = value;
            }
        }

        public BlfPfUpdate evBlfPfUpdate
        {
            get
            {
                return this._blfPfUpdate;
            }

            internal set
            {
                this._blfPfUpdate = value;
            }
        }

        public QueueAlarmUpdate evQueueAlarmUpdate
        {
            get
            {
                return this._queueAlarmUpdate;
            }

            internal set
            {
                this._queueAlarmUpdate = value;
            }
        }

        /// <summary>
        /// UTC time stamp the queue ended at, from the PF update or the login change.
        /// </summary>
        public int? Ended
        {
            get
            {
                // The BlfPfUpdate wins: if it and its PfInfo are set, its QueueEndedUtcTs is
                // returned even when the login change also carries one. The login change is
                // consulted only otherwise.
                if (this._blfPfUpdate != null && this._blfPfUpdate.PfInfo != null)
                    return this._blfPfUpdate.PfInfo.QueueEndedUtcTs;
                if (this._loginChanged != null && this._loginChanged.AgentLoginInfo != null)
                    return this._loginChanged.AgentLoginInfo.QueueEndedUtcTs;
                // Null when neither source has its inner info object, for example while both
                // events are still unset.
                return null;
            }
        }

        /// <summary>
        /// Wrap-up seconds of the queue appearance.
        /// </summary>
        public int? WrapUp
        {
            // Yields null when no queue appearance is set, so callers must handle a missing value
            // rather than expect zero.
            get { return this._queueAppearance?.WrapUpTimeSec; }
        }

        public QueueAlarmUpdate AlarmUpdate
        {
            // Returns the same object as evQueueAlarmUpdate but has no setter.
            get { return this._queueAlarmUpdate; }
        }
    }
}
