namespace Fensatix.Interact.Data
{
    public partial class Configuration
    {
        private const string AllowUpdateSetting = "AllowUpdate";

        /// <summary>
        /// True unless the user turned off installing new versions (shared preference "AllowUpdate").
        /// </summary>
        public bool AllowUpdate
        {
            get { return Fensatix.Interact.Phone.SharedPrefs.Instance.GetBool(AllowUpdateSetting, true); }
        }
    }
}
