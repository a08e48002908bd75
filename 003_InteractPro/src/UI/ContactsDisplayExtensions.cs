using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Threading;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// What the contacts area reads off the settings, the search results and its worker thread.
    /// </summary>
    public static class ContactsDisplayExtensions
    {
        extension(List<string> numbers)
        {
            /// <summary>
            /// The numbers to search for a work number (the list does not keep the kind of each number).
            /// </summary>
            public string Work => string.Join(" ", numbers.Where(n => !string.IsNullOrEmpty(n)));

            /// <summary>
            /// The numbers to search for a mobile number (the list does not keep the kind of each number).
            /// </summary>
            public string Mobile => string.Join(" ", numbers.Where(n => !string.IsNullOrEmpty(n)));
        }

        extension(SearchResultInfo)
        {
            /// <summary>
            /// The texts the search text matches (contained in, or at the start of a word of, per the preference),
            /// each with the part that matched.
            /// </summary>
            public static List<SearchResultInfo> GetSearchResults(string search, IEnumerable<string> texts, SearchPref pref)
            {
                var results = new List<SearchResultInfo>();
                if (string.IsNullOrEmpty(search) || texts == null)
                {
                    return results;
                }

                foreach (string text in texts)
                {
                    if (string.IsNullOrEmpty(text))
                    {
                        continue;
                    }

                    int index = MatchIndex(text, search, pref);
                    if (index >= 0)
                    {
                        results.Add(new SearchResultInfo(text, new[] { text.Substring(index, search.Length) }));
                    }
                }
                return results;
            }
        }

        private static int MatchIndex(string text, string search, SearchPref pref)
        {
            int index = text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase);
            if (pref != SearchPref.StartsWith)
            {
                return index;
            }

            while (index >= 0)
            {
                if (index == 0 || !char.IsLetterOrDigit(text[index - 1]))
                {
                    return index;
                }
                index = text.IndexOf(search, index + 1, StringComparison.CurrentCultureIgnoreCase);
            }
            return -1;
        }

        extension(ContactDisplaySettingsElement settings)
        {
            /// <summary>
            /// The height of a contact row at the zoom level: its lines of text and the row padding.
            /// </summary>
            public int GetItemHeight(DensityLevel level)
            {
                SimulatedFlowLayoutPanel.ZoomLevelParameters parameters = settings.GetParameters(level);
                float points = parameters.ContactLine1FontSize + (parameters.ContactLines > 1 ? parameters.ContactLine2FontSize : 0);
                return (int)Math.Ceiling(points * 96f / 72f * 1.25f) + parameters.RowPadding;
            }
        }

        extension(ContactDisplaySettingsElement.ZoomLevelPreviewEventArgs e)
        {
            /// <summary>
            /// True when the preview ends and the original zoom level comes back.
            /// </summary>
            public bool IsPreview => e.RestoreOriginalLevel;

            /// <summary>
            /// The zoom level to preview.
            /// </summary>
            public DensityLevel Zoom => e.Level;
        }

        /// <summary>
        /// Stops the worker thread.
        /// </summary>
        public static void Stop(this SingleMindedTriggeredExecutionThread thread)
        {
            thread.Dispose();
        }
    }
}
