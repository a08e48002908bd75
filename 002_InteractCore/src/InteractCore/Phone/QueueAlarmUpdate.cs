using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Queue alarm state of a queue key (function state QUEUE_ALARM). JSON:
    /// {"alarms":[{"alarmType":"depth"|"time","active":true,"threshold":5,"value":7}]}
    /// </summary>
    public class QueueAlarmUpdate : PhoneFunctionStateUpdateEvent
    {
        private List<QueueAlarmInfo> alarms = new List<QueueAlarmInfo>();

        public QueueAlarmUpdate(Hashtable tags) : base(tags)
        {
        }

        /// <summary>
        /// The alarms that are on
        /// </summary>
        public IEnumerable<QueueAlarmInfo> Alarms
        {
            get { return IsActive ? alarms.Where(a => a.Active).ToList() : new List<QueueAlarmInfo>(); }
        }

        /// <summary>
        /// False once the alarm state was dealt with (the queue was acknowledged or left)
        /// </summary>
        public bool IsActive { get; set; } = true;

        protected override void FinishProcessing()
        {
            base.FinishProcessing();

            var stream = new MemoryStream(CharacterEncoder.GetBytes(_json ?? string.Empty));

            try
            {
                var js = new DataContractJsonSerializer(typeof(QueueAlarmList));
                QueueAlarmList list = (QueueAlarmList)js.ReadObject(stream);
                alarms = list?.Alarms?.Where(a => a != null).ToList() ?? new List<QueueAlarmInfo>();
            }
            catch (Exception e)
            {
                isValidData = false;
                Trace.Instance.TraceError("Could not deserialize json queue alarm data: " + _json);
                Trace.Instance.TraceError(e);
            }
        }

        [DataContract]
        private class QueueAlarmList
        {
            [DataMember(Name = "alarms")]
            public QueueAlarmInfo[] Alarms { get; set; }
        }

        [DataContract]
        public class QueueAlarmInfo
        {
            [DataMember(Name = "alarmType")]
            public string AlarmType { get; set; }
            [DataMember(Name = "active")]
            public bool Active { get; set; }
            [DataMember(Name = "threshold")]
            public int Threshold { get; set; }
            [DataMember(Name = "value")]
            public int Value { get; set; }
        }
    }
}
