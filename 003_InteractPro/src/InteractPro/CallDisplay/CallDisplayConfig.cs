using System;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;

namespace Fensatix.Interact
{
    internal static partial class Program
    {
        /// <summary>
        /// The user's settings of the call list.
        /// </summary>
        public static CallDisplayConfig Config => CallDisplayConfig.Instance;
    }
}

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The user's settings of the call list: the ringtone it plays while a call rings or waits on hold.
    /// </summary>
    public class CallDisplayConfig
    {
        private const string RingtoneKey = "CallDisplayRingtone";

        public static readonly CallDisplayConfig Instance = new CallDisplayConfig();

        private CallDisplayConfig()
        {
        }

        /// <summary>
        /// The ringtone of the call list; None (the default) plays none.
        /// </summary>
        public RingtoneName Ringtone
        {
            get
            {
                RingtoneName ringtone;
                return Enum.TryParse(SharedPrefs.Instance.GetString(RingtoneKey), out ringtone) ? ringtone : RingtoneName.None;
            }
            set
            {
                SharedPrefs.Instance.SetSetting(RingtoneKey, value.ToString());
            }
        }
    }
}
