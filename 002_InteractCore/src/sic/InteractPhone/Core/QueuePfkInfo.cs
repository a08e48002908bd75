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
    }
}
