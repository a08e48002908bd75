using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the search option panels.

    /// <summary>panel.searchTextBox, a protected field of the search option panels</summary>
    internal static class StaticHolder1222
    {
        private static readonly System.Reflection.FieldInfo field = typeof(SearchOptionsPanel).GetField(
            "searchTextBox", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        public static SearchBox Get(SearchOptionsPanel panel)
        {
            return (SearchBox)field.GetValue(panel);
        }
    }
}
