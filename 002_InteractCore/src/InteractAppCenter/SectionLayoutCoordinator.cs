/*
 * Holds one section's items and its start and end text, and resolves the header item shown above
 * the section. Headers are cached in the dictionary shared by the builder, keyed by start and end
 * text. A cached header is marked Used when it is reused; a missing one is created through the
 * client and stored.
 */
using System.Collections.Generic;
using Fensatix.Interact.UI;

namespace App
{
    class LayoutSection
    {
	    private readonly Dictionary<string, LayoutItemState> sectionItemHeaders;
		private readonly List<ILayoutItem> items = new List<ILayoutItem>();

		public LayoutSection(Dictionary<string, LayoutItemState> sectionItemHeaders)
		{
			this.sectionItemHeaders = sectionItemHeaders;
		}

		public string StartText { get; set; }

		public string EndText { get; set; }

		public int ItemCount
		{
			get { return items.Count; }
		}

	    public void AddItem(ILayoutItem item)
	    {
		    items.Add(item);
	    }

		public List<ILayoutItem> AppendItemsTo(List<ILayoutItem> result, ILayoutCoordinatorClient client)
		{
			// Sections below the client's minimum get no header; their items are still appended.
			if (items.Count >= client.MinimumSectionItems)
			{
				result.Add(ResolveHeader(client));
			}

			result.AddRange(items);

			return result;
		}

	    public ILayoutItem ResolveHeader(ILayoutCoordinatorClient client)
	    {
		    var key = StartAndEndText();

			return sectionItemHeaders.ContainsKey(key)
			    ? GetCachedSectionHeader(key)
			    : CreateCachedSectionHeader(client, key);
	    }

	    private ILayoutItem CreateCachedSectionHeader(ILayoutCoordinatorClient client, string key)
	    {
		    // Empty start or end text, such as from the "" section, is replaced by a localized
		    // label before the client builds the header.
		    var result = client.GetSectionHeader(SortableText(StartText), SortableText(EndText));

			sectionItemHeaders.Add(key, new LayoutItemState(result));

		    return result;
	    }

	    private string SortableText(string input)
	    {
		    return !string.IsNullOrEmpty(input) ? input : Localizer.BuddyListErrors_Unknown;
	    }

	    private ILayoutItem GetCachedSectionHeader(string key)
	    {
		    var result = sectionItemHeaders[key];

		    result.Used = true;

		    return result.Item;
	    }

	    private string StartAndEndText()
	    {
		    return StartText + ":" + EndText;
	    }

	    /// <summary>
	    /// Keeps its own StartText and takes the absorbed section's EndText, so the range covers
	    /// both.
	    /// </summary>
	    public void AbsorbSection(LayoutSection next)
	    {
		    items.AddRange(next.items);

		    EndText = next.EndText;
	    }

	    /// <summary>
	    /// Returns the live list, not a copy.
	    /// </summary>
	    public List<ILayoutItem> GetItems()
	    {
		    return items;
	    }
    }
}
