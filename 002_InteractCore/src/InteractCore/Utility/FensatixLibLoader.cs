using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Settings the Fensatix SIP library of the Windows softphone is started with:
    /// the SIP port of the phone system and whether signalling is encrypted (shared preferences).
    /// </summary>
    public class FensatixLibLoader
    {
        public const string SERVER_PORT_SETTING = "SipServerPort";
        public const string ENCRYPT_SETTING = "SipEncrypt";
        public const int DEFAULT_SERVER_PORT = 5060;

        public static readonly FensatixLibLoader Instance = new FensatixLibLoader();

        private FensatixLibLoader()
        {
        }

        /// <summary>
        /// SIP port of the phone system the library registers with.
        /// </summary>
        public int ServerPort
        {
            get { return SharedPrefs.Instance.GetInt(SERVER_PORT_SETTING, DEFAULT_SERVER_PORT); }
        }

        /// <summary>
        /// True when the library encrypts its SIP signalling.
        /// </summary>
        public bool Encrypt
        {
            get { return SharedPrefs.Instance.GetBool(ENCRYPT_SETTING, false); }
        }
    }
}
