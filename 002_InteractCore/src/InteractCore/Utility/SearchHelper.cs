// Contains the matching algorithms.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Utility
{
    public static class SearchHelper
    {
        private static readonly SearchResultInfo NoMatch = new SearchResultInfo(null, null);
        /// <param name="searchIn">The collection of items to search in. Original items needed to match this class in case SearchHelper is used to search records outside this Utility project that contains SearchHelper</param>
        public static List<SearchResultInfo> FindMatches(string searchFor, IEnumerable<string> searchIn, SearchPref searchPreference = SearchPref.Contains)
        {
            if (string.IsNullOrEmpty(searchFor))
                return new List<SearchResultInfo>();

            var retMatches = new Dictionary<string, SearchResultInfo>();

            var itemsToSearch = searchIn.ToList();

            foreach (var one in searchFor.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                //get all matches
                var matches = itemsToSearch.Select(s => FindMatchesImpl(one, s, searchPreference)).Where(m => m != NoMatch).ToList();

                //The user passed in a parameter not found anywhere, so there are no results.
                if (!matches.Any())
                {                  
                    retMatches.Clear();
                    break; //nothing else can match at this point, so stop
                }

                //aggregate the searches for each parameter, appending more matches to any results from previous parameter searches.
                foreach (var thisMatch in matches)
                {
                    //add each several times if multiple similar hits
                    if(retMatches.ContainsKey(thisMatch.Original))
                    {
                        retMatches[thisMatch.Original].AddMatches(thisMatch.MatchedStrings);
                    } else
                    {
                        retMatches[thisMatch.Original] = thisMatch;
                    }
                }

                //At this point, we have matched all parameters we've searched so far.
            }

            //If there are results, bail here
            if (retMatches.Any())
                return retMatches.Values.ToList();

            //Reaching the end, if we are still here, there are no matches, so we try again removing all special characters
            var searchRemovedSpecial = System.Text.RegularExpressions.Regex.Replace(searchFor, "[^a-zA-Z0-9 ]", string.Empty);

            //If there were no special characters, bail now.
            if (searchRemovedSpecial == searchFor)
                return new List<SearchResultInfo>();

            //Rerun, but only remove special characters
            return FindMatches(searchRemovedSpecial, itemsToSearch, searchPreference);
        }

        private static SearchResultInfo FindMatchesImpl(string thePattern, string searchText, SearchPref searchPreference)
        {
            if (string.IsNullOrEmpty(searchText))
                return NoMatch;

            var matches = new List<string>();

            var pattern = string.Join(string.Empty, thePattern.ToCharArray().Select(c => Regex.Escape(c.ToString())));

            if (searchPreference == SearchPref.StartsWith)
                pattern = "^" + pattern;

            foreach (Match mMatch in Regex.Matches(searchText, pattern, RegexOptions.IgnoreCase))
            {
                if (!matches.Contains(mMatch.Value))
                    matches.Add(mMatch.Value);
            }

            if (!matches.Any())
                return NoMatch;
            return new SearchResultInfo(searchText, matches);
        }
    }
}
