/*
 * Translates an IPC appointment change kind into the sync layer's change type and into a readable
 * reason text. Added maps to BUSY, Changed maps to CHANGE and Removed maps to FREE. Any value that
 * none of the cases match falls back to OTHER and to a generic reason.
 */
namespace Fensatix.Interact.Logic.Sync.DataClasses
{
    using IPCInterface = global::IPCInterface;
    public static class OutlookAppointmentChangeConverter
    {
        public static OutlookApptChangeType Convert(IPCInterface.IPCHelper.OutlookAppointmentChangeType changeType)
        {
            // OTHER remains the result for any enum value that the switch below does not match,
            // such as an integer cast outside the named members.
            var ret = OutlookApptChangeType.OTHER;
            switch (changeType)
            {
                case IPCInterface.IPCHelper.OutlookAppointmentChangeType.Added:
                    ret = OutlookApptChangeType.BUSY;
                    break;

                case IPCInterface.IPCHelper.OutlookAppointmentChangeType.Changed:
                    ret = OutlookApptChangeType.CHANGE;
                    break;

                case IPCInterface.IPCHelper.OutlookAppointmentChangeType.Removed:
                    ret = OutlookApptChangeType.FREE;
                    break;
            }
            return ret;
        }

        public static string ReasonFromChangeType(IPCInterface.IPCHelper.OutlookAppointmentChangeType changeType)
        {
            // The generic text is returned unchanged when no case matches, so the result is never
            // null.
            string reason = "Notification from Outlook";
            switch (changeType)
            {
                case IPCInterface.IPCHelper.OutlookAppointmentChangeType.Added:
                    reason = "Notification from Outlook added";
                    break;

                case IPCInterface.IPCHelper.OutlookAppointmentChangeType.Changed:
                    reason = "Notification from Outlook changed";
                    break;

                case IPCInterface.IPCHelper.OutlookAppointmentChangeType.Removed:
                    reason = "Notification from Outlook removed";
                    break;
            }
            return reason;
        }
    }
}
