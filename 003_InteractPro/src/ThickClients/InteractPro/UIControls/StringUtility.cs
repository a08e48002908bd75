using Fensatix.Interact.Phone;

namespace Fensatix.Utility
{
    /// <summary>
    /// Text helpers of the line buttons.
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// The readable display text of an appearance: its display name, else its name, else its id.
        /// </summary>
        public static string RDT(Appearance appearance)
        {
            if (appearance == null)
                return string.Empty;
            if (!string.IsNullOrEmpty(appearance.DisplayName))
                return appearance.DisplayName;
            if (!string.IsNullOrEmpty(appearance.Name))
                return appearance.Name;
            return appearance.ID ?? string.Empty;
        }
    }
}
