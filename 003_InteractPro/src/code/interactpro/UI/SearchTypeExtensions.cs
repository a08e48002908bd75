using System.Text.RegularExpressions;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Text shown for a <see cref="SearchType"/> in the search options.
    /// </summary>
    public static class SearchTypeExtensions
    {
        private static readonly Regex WordStart = new Regex("(?<=[a-z])(?=[A-Z])");

        /// <summary>
        /// The name of the search type as words ("CompanyName" reads "Company Name").
        /// </summary>
        public static string GetDisplayName(this SearchType type)
        {
            return WordStart.Replace(type.ToString(), " ");
        }
    }
}
