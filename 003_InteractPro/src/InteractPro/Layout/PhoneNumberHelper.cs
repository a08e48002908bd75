using System.Linq;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Shows a number the way the lists show numbers; a name is shown as it is
    /// </summary>
    public static class PhoneNumberHelper
    {
        public static string FormatPhoneNumberForDisplay(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Any(char.IsLetter))
            {
                return text;
            }
            return PhoneNumberUtils.FormatStandardInternalNumber(text);
        }
    }
}
