using System;
using System.Collections;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class DateTimeColumnSorter : IComparer
    {
        public DateTimeColumnSorter()
        {
            // Initialize the column to '0'.
            SortColumn = 0;

            // Initialize the sort order to 'none'.
            SortOrder = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object.
            ObjectCompare = new CaseInsensitiveComparer();
        }

        public int SortColumn { get; set; }

        public SortOrder SortOrder { get; set; }

        public int Compare(object x, object y)
        {
            var result = 0;
            decimal xAsDecimal;
            decimal yAsDecimal;
            var listViewItemX = (ListViewItem)x;
            var listViewItemY = (ListViewItem)y;
            var xReceivedTime = listViewItemX.SubItems[SortColumn].Tag;
            var yReceivedTime = listViewItemY.SubItems[SortColumn].Tag;

            if (null != xReceivedTime && null != yReceivedTime)
            {
                // For some columns, the tag holds a date time value for sorting.

                result = DateTime.Compare((DateTime)xReceivedTime, (DateTime)yReceivedTime);
            }
            else if (decimal.TryParse(listViewItemX.SubItems[SortColumn].Text, out xAsDecimal) &&
                     decimal.TryParse(listViewItemY.SubItems[SortColumn].Text, out yAsDecimal))
            {
                // if both values are decimal then sort as number instead of string
                result = decimal.Compare(xAsDecimal, yAsDecimal);
            }
            else
            {
                // Compare the two items as strings.
                result = ObjectCompare.Compare(listViewItemX.SubItems[SortColumn].Text, listViewItemY.SubItems[SortColumn].Text);
            }

            if (SortOrder.Ascending != SortOrder)
            {
                // Descending inverts the results; no sort order treats the items as equal.
                switch (SortOrder)
                {
                    case SortOrder.Descending:
                        result = -result;
                        break;
                    default:
                        result = 0;
                        break;
                }
            }

            return result;
        }

        private CaseInsensitiveComparer ObjectCompare;
    }
}
