using System.Text;

using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Text the agent list shows for the reason an agent is busy.
    /// </summary>
    internal static class BusyReasonDisplay
    {
        /// <summary>
        /// The reason as words ("CallOnHold" gives "Call On Hold"); a reason that names a state of its own
        /// (wrap-up, logged out) replaces the state name instead and gives no reason text.
        /// </summary>
        internal static string ToDisplayString(this BusyReasonEnum reason, ref string stateName)
        {
            switch (reason)
            {
                case BusyReasonEnum.Unknown:
                case BusyReasonEnum.brNoReason:
                    return string.Empty;
                case BusyReasonEnum.WrapUp:
                    stateName = Resources.Strings.m_liu_state_wrapup;
                    return string.Empty;
                case BusyReasonEnum.LoggedOut:
                    stateName = Resources.Strings.m_liu_state_logged_off;
                    return string.Empty;
            }

            string name = reason.ToString();
            StringBuilder words = new StringBuilder();
            for ( int i = 0; i < name.Length; i++ )
            {
                if ( i > 0 && char.IsUpper(name[i]) )
                {
                    words.Append(' ');
                }
                words.Append(name[i]);
            }
            return words.ToString();
        }
    }
}
