// Stand-in of the Fensatix phone-system server (PBX): the phone-function events it sends a user's phone on its own,
// an emergency alert raised at a handset, a reminder of the calls parked and a queue's alarm (PCPN_FUNCTION_STATE: the
// function type, the key index and the JSON the client's EmergencyAlertEvent, ReminderEvent and QueueAlarmUpdate read).
using System;
using System.Linq;
using Fensatix.Interact.Phone;
using Newtonsoft.Json.Linq;
using static PbxServer.Pcp;

namespace PbxServer
{
    internal partial class Pbx
    {
        private const uint EmergencyAlertFunction = 10, ParkReminderFunction = 1, QueueAlarmFunction = 6;   // the client's FuncEventType numbers
        private const uint NoKey = 0xFFFF;   // a reminder on no call's key: the client shows the parked calls it lists

        /// <summary>An emergency alert raised at a handset (another user's, by default the first one) reaches the user's phone.</summary>
        public string EmergencyAlert(User to, User at)
        {
            at = at ?? Users.FirstOrDefault(x => x != to) ?? to;
            if (to.Session == null) return to.Name + " is not connected";
            var info = new JObject { ["alertAudio"] = true, ["handsetDescription"] = at.HandsetDescription + " (" + at.FullName + ")",
                ["handsetPort"] = at.Said, ["timeOfActivation"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            Send(to, Function(EmergencyAlertFunction, 0, info));
            return "emergency alert from " + at.HandsetDescription + " sent to " + to.Name;
        }

        /// <summary>A reminder of the calls parked on the orbits reaches the user's phone.</summary>
        public string ParkReminder(User to)
        {
            if (to.Session == null) return to.Name + " is not connected";
            var parked = Parked.Values.ToList();
            var info = new JObject { ["blfState"] = parked.Count > 0 ? "Parked" : "Idle", ["parkedCalls"] = new JArray(parked.Select(p => new JObject {
                ["Reminding"] = true, ["Number"] = p.Number, ["Orbit"] = p.Orbit, ["MsmID"] = OrbitBlfId(p.Orbit).ToString() })) };
            Send(to, Function(ParkReminderFunction, NoKey, info));
            return "reminder of " + parked.Count + " parked call(s) sent to " + to.Name;
        }

        /// <summary>The key of a queue's alarm on its agents' phones (PFK "ACD_QUEUE_ALARM").</summary>
        public static int AlarmIndex(Queue q) => 100 + q.Id;

        /// <summary>A queue whose waiting calls reach (or fall below) its alarm depth turns its alarm on (off) at its agents' phones.</summary>
        public void QueueAlarms()
        {
            foreach (var q in Queues.Where(q => (q.Waiting.Count >= q.AlarmDepth) != q.Alarming))
            {
                q.Alarming = !q.Alarming;
                var info = new JObject { ["alarms"] = new JArray(new JObject { ["alarmType"] = "QueueDepth", ["active"] = q.Alarming,
                    ["threshold"] = q.AlarmDepth, ["value"] = q.Waiting.Count }) };
                foreach (var u in Users.Where(x => x.Session != null && q.Agents.Contains(x.Name)))
                    Send(u, Function(QueueAlarmFunction, (uint)AlarmIndex(q), info));
            }
        }

        private static byte[] Function(uint type, uint index, JObject json) => Frame((byte)PhoneEvent.PCPN_FUNCTION_STATE, new[] {
            U32(Tag.PCP_PFUNC_TYPE_TAG, type), U32(Tag.PCP_PFUNC_INDEX_TAG, index), Str(Tag.PCP_PFUNC_JSON_DATA, json.ToString(Newtonsoft.Json.Formatting.None)) });
    }
}
