/*
 * Takes a snapshot of an Outlook appointment item: its global ID, UTC start and end, subject, busy
 * status and a custom presence user property. The snapshot is read-only from outside. Equality
 * compares every field except the subject. The hash code uses only the global ID, which keeps it
 * consistent with equality.
 */
using System;
using Fensatix.Interact.Annotations;
using OutlookAccess;

namespace Fensatix.Interact.Logic.Sync.DataClasses
{
    public class OutlookAppt
    {
        const string PRESENCE = "FensatixPresence";

        readonly BelletorOutlookBusyStatus I_BusyStatus;
        readonly string I_GlobalId;
        readonly DateTime I_StartTime;
        readonly DateTime I_EndTime;
        string I_Subject;
        readonly string I_Presence;

        [UsedImplicitly]
        public OutlookAppt() { }

        public OutlookAppt(BelletorOutlookAppointmentItem item)
        {
            // A null item leaves every field at its default value, so GlobalID and Presence stay
            // null.
            if (item == null) return;
            I_GlobalId = item.GlobalAppointmentID;
            I_StartTime = item.StartUTC;
            I_EndTime = item.EndUTC;
            Subject = item.Subject;
            I_BusyStatus = item.BusyStatus;
            using (var props = item.GetUserProperties())
            using (var prop = props.Find(PRESENCE))
            {
                // When the property is missing or has no value, Presence becomes an empty string,
                // so it is never null for a non-null item.
                I_Presence = prop?.ValueAsString ?? string.Empty;
            }
        }

        public virtual BelletorOutlookBusyStatus BusyStatus { get { return I_BusyStatus; } }
        public virtual string GlobalID { get { return I_GlobalId; } }
        public virtual DateTime Start { get { return I_StartTime; } }
        public virtual DateTime End { get { return I_EndTime; } }
        public virtual string Subject {
            get { return I_Subject; }
            private set { I_Subject = value; }
        }
        public virtual string Presence { get { return I_Presence; } }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return Equals(obj as OutlookAppt);
        }

        public bool Equals(OutlookAppt appt)
        {
            if (appt == null)
                return false;

            // Subject is left out, so two snapshots that differ only in subject compare as equal.
            return appt.GlobalID == GlobalID &&
                   appt.Start == Start &&
                   appt.End == End &&
                   Presence == appt.Presence &&
                   BusyStatus == appt.BusyStatus;
        }

        public override int GetHashCode()
        {
            // Objects that are equal always share a GlobalID, so hashing that field alone keeps
            // them in the same hash bucket.
            return GlobalID.GetHashCode();
        }
    }
}
