using System;
using DevComponents.DotNetBar;

namespace Singletons
{
    /// <summary>
    /// The search options panel of a list bar, with an entry to reload the contacts.
    /// </summary>
    internal class SearchBar : SearchOptionsPanel
    {
        internal event EventHandler RefreshContactsClick;

        private ButtonItem refreshContactsItem;

        public SearchBar()
        {
            refreshContactsItem = new ButtonItem();
            refreshContactsItem.Name = "refreshContactsItem";
            refreshContactsItem.Text = "Refresh Contacts";
            refreshContactsItem.Click += (sender, e) =>
            {
                if (RefreshContactsClick != null)
                {
                    RefreshContactsClick(this, e);
                }
            };
            optionsButton.SubItems.Add(refreshContactsItem);
            // the list goes back to its time order, newest first
            displayOrderItem0.Visible = true;
        }

        /// <summary>
        /// Enables searching only while there is something to search.
        /// </summary>
        internal void SetSearchBtnEnabled(bool enabled)
        {
            searchTextBox.Enabled = enabled;
            optionsButton.Enabled = enabled;
        }
    }
}
