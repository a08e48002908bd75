namespace Fensatix.Interact.Data
{
    public partial class Configuration
    {
        private const string AllowUpdateSetting = "AllowUpdate";
        private const string RingAppearanceTypeSetting = "RingAppearanceType";

        /// <summary>
        /// True unless the user turned off installing new versions (shared preference "AllowUpdate").
        /// </summary>
        public bool AllowUpdate
        {
            get { return Fensatix.Interact.Phone.SharedPrefs.Instance.GetBool(AllowUpdateSetting, true); }
        }

        /// <summary>
        /// Ring type for calls on appearances without their own (shared preference "RingAppearanceType");
        /// CallRingType.CONFIG, the default, keeps the ring type the phone reports.
        /// </summary>
        public int RingAppearanceType
        {
            get { return Fensatix.Interact.Phone.SharedPrefs.Instance.GetInt(RingAppearanceTypeSetting, (int)Fensatix.Interact.Phone.CallRingType.CONFIG); }
        }
    }
}
