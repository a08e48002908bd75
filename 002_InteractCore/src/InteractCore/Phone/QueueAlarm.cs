/*
 * Holds one queue alarm's identity and live counters, copied from a PfkTypeJson record at
 * construction. The constructor calls the virtual SetFields. Identity values (DisplayName, BLFID)
 * have protected setters, while the depth, agent, age and alarm-state values are publicly
 * settable, so they can be updated in place after construction.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public class QueueAlarm
    {
        private string _type;
        private string _name;
        private string _displayName;
        private string _blfId;
        private bool _audible;
        private int _depthAlarmState;
        private int _numAgents;
        private int _oldestEntry;
        private int _queueAlarmState;
        private int _queueDepth;
        private int _timeAlarmState;
        /// <summary>
        /// The -1 default is overwritten by fields.Index during construction. It remains only if an
        /// overriding SetFields skips that assignment.
        /// </summary>
        private int _pfkIndex = -1;

        public QueueAlarm(PfkTypeJson fields)
        {
            // SetFields is virtual, so an override runs before a derived constructor's body and
            // sees its fields still holding only their initializer values.
            SetFields(fields);
        }

        public virtual string Name
        {
            get { return _name; } 
            protected set { _name = value; }
        }

        public virtual string DisplayName
        {
            get { return _displayName; } 
            protected set { _displayName = value; }
        }

        public string BLFID
        {
            get { return _blfId; }
            protected set { _blfId = value; }
        }

        public int PfkIndex
        {
            get { return _pfkIndex; }
            set { _pfkIndex = value; }
        }

        public bool Audible
        {
            get { return _audible; }
            set { _audible = value; }
        }

        public int DepthAlarmState
        {
            get { return _depthAlarmState; }
            set { _depthAlarmState = value; }
        }

        public int NumAgents
        {
            get { return _numAgents; }
            set { _numAgents = value; }
        }

        public int OldestEntry
        {
            get { return _oldestEntry; }
            set { _oldestEntry = value; }
        }

        public int QueueAlarmState
        {
            get { return _queueAlarmState; }
            set { _queueAlarmState = value; }
        }

        public int QueueDepth
        {
            get { return _queueDepth; }
            set { _queueDepth = value; }
        }

        public int TimeAlarmState
        {
            get { return _timeAlarmState; }
            set { _timeAlarmState = value; }
        }

        /// <summary>
        /// The fields argument is dereferenced directly, so a null record throws
        /// NullReferenceException from the constructor. Each value is copied once here; later JSON
        /// changes do not flow in automatically.
        /// </summary>
        protected virtual void SetFields(PfkTypeJson fields)
        {
            PfkIndex = fields.Index;
            DisplayName = fields.DisplayName;
            BLFID = fields.BlfId;
            _type = fields.Type;

            Audible = fields.Audible;
            DepthAlarmState = fields.DepthAlarmState;
            NumAgents = fields.NumAgents;
            OldestEntry = fields.OldestEntry;
            QueueAlarmState = fields.QueueAlarmState;
            QueueDepth = fields.QueueDepth;
            TimeAlarmState = fields.TimeAlarmState;
        }
    }
}
