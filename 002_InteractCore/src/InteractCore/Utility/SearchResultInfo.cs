// Contains the results of a matching search.

using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Utility
{
    public class SearchResultInfo
    {
        private readonly string _original;
        private readonly HashSet<string> _matchedStrings = new HashSet<string>();

        public SearchResultInfo (string original, IReadOnlyCollection<string> matchedStrings)
        {
            _original = original;
            if (matchedStrings != null)
                _matchedStrings.UnionWith(matchedStrings);
        }

        public string Original { get { return _original; } }
        public List<string> MatchedStrings { get { return _matchedStrings.ToList(); } }
        // The searched text and the first string matched in it.
        public string Item { get { return _original; } }
        public string CurrentValue { get { return _original ?? string.Empty; } }
        public string SearchItem { get { return _matchedStrings.FirstOrDefault() ?? string.Empty; } }

        // Where the first matched string starts in the searched text (-1 if it is not in it).
        public int CurrentOffset
        {
            get
            {
                return SearchItem.Length == 0 ? -1 : CurrentValue.IndexOf(SearchItem, System.StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public void AddMatches(IReadOnlyCollection<string> matchedStrings)
        {
            _matchedStrings.UnionWith(matchedStrings); //union takes two sets, and returns all elements in either without duplicates.
        }
    }
}
