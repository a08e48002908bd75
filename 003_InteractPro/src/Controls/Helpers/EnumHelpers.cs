using System;
using System.ComponentModel;

namespace Fensatix.Interact.UI.Helpers
{
    /// <summary>
    /// Reads the texts given to enum members.
    /// </summary>
    public static class EnumHelpers
    {
        /// <summary>
        /// The member's <see cref="DescriptionAttribute"/> text, or its name when it has none.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null ? new object[0] : field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? ((DescriptionAttribute)attributes[0]).Description : value.ToString();
        }
    }
}
