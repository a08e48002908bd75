/*
 * Groups layout items into sections keyed by a prefix of each item's sort key, so that each
 * section's size falls, where possible, between the client's minimum and maximum item counts.
 * BuildSections runs four passes in a fixed order: group by first character, merge undersized
 * neighbours, split oversized sections by longer prefixes, then trim each section's start and end
 * text. Each pass edits and returns the same dictionary. The header-state dictionary from the
 * constructor is handed to every new LayoutSection, which uses it as a shared cache of section
 * headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.UI;

namespace App
{
    /// <summary>
    /// This class is used to coordinate the layout for one screenful of "ILayoutItem"s. Basically, we need to
    /// sort the items, and "split" them into sections that are no shorter than the client's minimum and no longer
    /// than its maximum. This consolidates our logic in one place.
    /// </summary>
    class LayoutSectionBuilder
    {
        private readonly ILayoutCoordinatorClient client;
		/// <summary>
		/// Header cache keyed by "StartText:EndText", shared with every section this builder
		/// creates.
		/// </summary>
		private readonly Dictionary<string, LayoutItemState> sections;

		public LayoutSectionBuilder(ILayoutCoordinatorClient client, Dictionary<string, LayoutItemState> sections)
        {
			this.client = client;
            this.sections = sections;
        }

		public Dictionary<string, LayoutSection> BuildSections(IEnumerable<ILayoutItem> items)
		{
			var result = SortIntoSections(items);

			result = CapAtMinimumLength(result);

			// Trimming header text comes last because merging and splitting change which sections
			// are neighbours.
			result = CapAtMaximumLength(result, 2);

			result = ConsolidateSmallSections(result);

			return result;
		}

		private Dictionary<string, LayoutSection> ConsolidateSmallSections(
			Dictionary<string, LayoutSection> sections)
		{
			var keys = SortedKeys(sections);

			// Keys are walked in sorted order, so each section is compared with the sections
			// displayed beside it.
			for (var index = 0; index < keys.Count; index++)
			{
				var left = index == 0 ? null : sections[keys[index - 1]];
				var right = index == keys.Count - 1 ? null : sections[keys[index + 1]];

				var section = sections[keys[index]];

				DropSmallSectionTextIfNecessary(left, section, right);
			}

			return sections;
		}

		private static void DropSmallSectionTextIfNecessary(
			LayoutSection left, LayoutSection section, LayoutSection right)
		{
			// Keeps only as many characters as the neighbour that needs more of them to tell the
			// two apart; with no neighbours the length is 0 and both texts are cut to empty.
			var length = Math.Max(SmallestDistinctSortkeyWithLeft(left, section), SmallestDistinctSortkeyWithRight(section, right));

			if (length < section.StartText.Length)
			{
				section.StartText = section.StartText.Substring(0, length);
			}

			if (length < section.EndText.Length)
			{
				section.EndText = section.EndText.Substring(0, length);
			}
		}

		private static int SmallestDistinctSortkeyWithRight(LayoutSection left,
			LayoutSection right)
		{
			return right != null
				? CommonSortLengthBetween(left.EndText, right.StartText)
				: 0;
		}

		private static int SmallestDistinctSortkeyWithLeft(LayoutSection left,
			LayoutSection right)
		{
			return left != null
				? CommonSortLengthBetween(left.EndText, right.StartText)
				: 0;
		}

		/// <summary>
		/// Returns one more than the length of the shared prefix, which is the prefix length that
		/// first tells the strings apart. Example: "ab" and "ac" share "a", so this returns 2; "a"
		/// and "b" return 1.
		/// </summary>
		private static int CommonSortLengthBetween(string left, string right)
		{
			var result = 1;

			while (result <= left.Length && result <= right.Length && left.Substring(0, result) == right.Substring(0, result))
			{
				result++;
			}

			return result;
		}

		private Dictionary<string, LayoutSection> SortIntoSections(IEnumerable<ILayoutItem> items,
			int sortKeyLengthToTake = 1)
		{
			var result = new Dictionary<string, LayoutSection>();

			foreach (var item in items)
			{
				// Example: with a prefix length of 1, "Bob" goes to section "B"; items with a null
				// or empty sort key all go to section "".
				var sortKey = SortKey(sortKeyLengthToTake, item);

				LayoutSection section;

				if (result.ContainsKey(sortKey))
				{
					section = result[sortKey];
				}
				else
				{
					// A new section starts with the same text at both ends; merging later widens
					// EndText.
					section = new LayoutSection(sections) { StartText = sortKey, EndText = sortKey };
					result.Add(sortKey, section);
				}

				section.AddItem(item);
			}

			return result;
		}

		private static string SortKey(int maxIndex, ILayoutItem item)
		{
			var result = item.SortKey;

			if (string.IsNullOrEmpty(result))
			{
				return "";
			}
			else if (result.Length > maxIndex)
			{
				return result.Substring(0, maxIndex);
			}
			else
			{
				return result;
			}
		}

		private Dictionary<string, LayoutSection> CapAtMinimumLength(
			Dictionary<string, LayoutSection> sections)
		{
			return MergeSections(sections, MustMerge);
		}

		private static Dictionary<string, LayoutSection> MergeSections(
			Dictionary<string, LayoutSection> sections,
			SectionMergePredicate mustMerge)
		{
			string previousKey = null;

			// SortedKeys returns a copy of the keys, so removing an entry inside the loop is
			// allowed. After a merge previousKey stays the same, so the grown section can keep
			// absorbing the sections after it.
			foreach (var key in SortedKeys(sections))
			{
				if (previousKey != null)
				{
					var next = sections[key];

					var previous = sections[previousKey];

					if (mustMerge(previous, next))
					{
						previous.AbsorbSection(next);

						sections.Remove(key);

						continue;
					}
				}

				previousKey = key;
			}
			return sections;
		}

		/// <summary>
		/// Merges only when at least one side is below the minimum and the combined count stays
		/// within the maximum; a maximum of 0 or less means no upper limit. Example: minimum 3,
		/// maximum 10: counts 2 and 5 merge, but 2 and 9 do not, because 11 exceeds 10.
		/// </summary>
		private bool MustMerge(LayoutSection previous, LayoutSection next)
		{
			var sectionIsTooShort = previous.ItemCount < client.MinimumSectionItems
				|| next.ItemCount < client.MinimumSectionItems;

			var mergedSectionIsTooLong = client.MaximumSectionItems > 0
				? previous.ItemCount + next.ItemCount > client.MaximumSectionItems
				: false;

			return sectionIsTooShort
				? !mergedSectionIsTooLong
				: false;
		}

		private static IList<string> SortedKeys(
			Dictionary<string, LayoutSection> sections)
		{
			var result = sections.Keys.ToList();

			result.Sort();

			return result;
		}

		private Dictionary<string, LayoutSection> CapAtMaximumLength(
			Dictionary<string, LayoutSection> sections, int sortKeyLengthToTake = 2)
		{
			if (client.MaximumSectionItems <= 0)
			{
				return sections;
			}

			// Iterates over a copy of the keys because the loop removes and adds entries.
			foreach (var key in sections.Keys.ToList())
			{
				var section = sections[key];

				if (section.ItemCount > client.MaximumSectionItems)
				{
					// A section is split only if at least one item has a sort key long enough to
					// give a longer prefix; otherwise it stays oversized.
					if (CanBeSplit(section, sortKeyLengthToTake))
					{
						var newSections = SplitSection(section, sortKeyLengthToTake);

						sections.Remove(key);

						sections = AddSections(sections, newSections);
					}
				}
			}

			return sections;
		}

		private Dictionary<string, LayoutSection> SplitSection(LayoutSection section,
			int sortKeyLengthToTake)
		{
			// Example: 25 items with a maximum of 10 give 2 target sections of 12 items. ItemCount
			// exceeds the maximum here, so sectionCount is at least 1.
			var sectionCount = section.ItemCount / client.MaximumSectionItems;

			var newMaxItemCount = section.ItemCount / sectionCount;

			var result = SortIntoSections(section.GetItems(), sortKeyLengthToTake);

			// Recurses with one more character of prefix for any subsection that is still too
			// long.
			result = CapAtMaximumLength(result, sortKeyLengthToTake + 1);

			var mergeRule = new SizeMergeRule(newMaxItemCount, client.MinimumSectionItems, client.MaximumSectionItems);

			result = MergeSections(result, mergeRule.ShouldMerge);

			result = CapAtIndividualMinimumLength(result);

			return result;
		}

		private bool CanBeSplit(LayoutSection section, int sortKeyLengthToTake)
		{
			return section.GetItems()
				.Any(item => SortKeyLength(item) >= sortKeyLengthToTake);
		}

		private static int SortKeyLength(ILayoutItem item)
		{
			return item?.SortKey == null ? 0 : item.SortKey.Length;
		}

		private Dictionary<string, LayoutSection> CapAtIndividualMinimumLength(
			Dictionary<string, LayoutSection> sections)
		{
			var keys = SortedKeys(sections);

			// Only the last section is checked; it is folded into the second-to-last one.
			var lastKey = keys.Last();

			var section = sections[lastKey];

			if (section.ItemCount < client.MinimumSectionItems)
			{
				sections[keys[keys.Count() - 2]].AbsorbSection(section);

				sections.Remove(lastKey);
			}

			return sections;
		}

		private static Dictionary<string, LayoutSection> AddSections(
			Dictionary<string, LayoutSection> sections,
			Dictionary<string, LayoutSection> extraSections)
		{
			foreach (var key in extraSections.Keys)
			{
				sections.Add(key, extraSections[key]);
			}

			return sections;
		}

		private class SizeMergeRule
		{
			private readonly int targetItemCount;
			private readonly int maximumItems;
			private readonly int minimumItems;

			public SizeMergeRule(int targetItemCount, int minimumItems, int maximumItems)
			{
				this.targetItemCount = targetItemCount;
				this.minimumItems = minimumItems;
				this.maximumItems = maximumItems;
			}

			/// <summary>
			/// A previous section below the minimum always absorbs the next one, even if that takes
			/// it past the maximum; otherwise merging needs the next section to fit the target size
			/// and the sum to fit the maximum.
			/// </summary>
			public bool ShouldMerge(LayoutSection previous, LayoutSection next)
			{
				var fitsTogether = next.ItemCount <= targetItemCount
					&& previous.ItemCount + next.ItemCount <= maximumItems;

				return previous.ItemCount < minimumItems || fitsTogether;
			}
		}

		private delegate bool SectionMergePredicate(LayoutSection previous, LayoutSection next);
	}
}
