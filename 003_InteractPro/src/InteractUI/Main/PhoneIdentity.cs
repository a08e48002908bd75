using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// How the numbers of the phone system are written when they name the phone system's own parties.
    /// </summary>
    internal static class PhoneIdentity
    {
        /// <summary>
        /// The scheme of the phone system's SIP addresses.
        /// </summary>
        private const string SipScheme = "sip:";

        /// <summary>
        /// The prefix of the numbers that the control's phone shows for parties of its own phone system.
        /// </summary>
        public static string PhoneDomain(Control control)
        {
            return SipScheme;
        }
    }
}
