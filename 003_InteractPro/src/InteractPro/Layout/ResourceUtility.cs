using System;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Resolves texts that may name a resource of the program's Strings.
    /// </summary>
    public static class ResourceUtility
    {
        /// <summary>The text of a Strings resource when the value is one of its keys; the value itself otherwise</summary>
        public static string GetLocalizedString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return Strings.ResourceManager.GetString(value, Strings.Culture) ?? value;
        }

        /// <summary>The text of an enumeration value: the Strings resource "Type_Value", else the value's name</summary>
        public static string GetLocalizedString(Enum value)
        {
            if (value == null)
                return string.Empty;
            string name = value.ToString();
            return Strings.ResourceManager.GetString(value.GetType().Name + "_" + name, Strings.Culture) ?? name;
        }
    }
}
