/*
 * Builds a search bar panel: a stretching search box plus a drop-down options button with three
 * submenus of check items that pick a display order, a search preference and a search type.
 * CreateMenu must run first in the constructor, because SetValues and the text-change subscription
 * use the controls it creates. Each submenu acts as a radio group: checking one item unchecks its
 * siblings, reads the enum value stored in its Tag and passes it to a Raise method that fires the
 * matching event. The Update methods check an item from an enum value, and text from the search
 * box is passed on through SearchTextChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.UI;
using Fensatix.Interact.Data;

namespace Singletons
{
    /// <summary>
    /// The Raise methods and UpdateDisplayOrderChecks are virtual, and the options button and
    /// several items are protected, so a derived panel can change how selections are reported or
    /// add its own entries.
    /// </summary>
    internal class SearchOptionsPanel : PanelEx
    {
        /// <summary>
        /// These three events carry the enum value from the chosen item's Tag, with the panel as
        /// sender, and fire only when an item becomes checked, never when one is unchecked.
        /// </summary>
        internal event ChangedDisplayOrderEventHandler DisplayOrderChanged;
        internal event ChangedSearchPrefEventHandler SearchPrefChanged;
        internal event ChangedSearchTypeEventHandler SearchTypeChanged;

        /// <summary>
        /// Raised with the panel as sender rather than the inner text box, so subscribers only see
        /// the text.
        /// </summary>
        internal delegate void SearchTextChangedHandler(object sender, string text);
        internal event SearchTextChangedHandler SearchTextChanged;

        /// <summary>
        /// Created in CreateMenu, so it is null until the constructor has run that method.
        /// </summary>
        protected SearchBox searchTextBox;
        /// <summary>
        /// Holds the display order, search-by and look-for submenus in that order;
        /// AddOptionsSubItem appends further entries after them.
        /// </summary>
        protected DarkMetroUIButtonX optionsButton { get; set; }

        /// <summary>
        /// Write-only; it pushes the value into the search box and keeps no copy here.
        /// </summary>
        internal string SearchText { set { searchTextBox.SearchText = value; } }

        private ButtonItem DisplayOrderMenu;

        /// <summary>
        /// Tags are set in CreateMenu. Item0 is hidden in SetValues and item5 in CreateMenu, so
        /// only items 1 to 4 show in the menu.
        /// </summary>
        protected CheckBoxItem displayOrderItem0,
                                displayOrderItem1,
                                displayOrderItem2,
                                displayOrderItem3;
        private CheckBoxItem displayOrderItem4;
        protected CheckBoxItem displayOrderItem5;

        private ButtonItem LookForMenu;

        /// <summary>
        /// The two preference items are placed under LookForMenu, while the search type items are
        /// placed under SearchByMenu.
        /// </summary>
        private CheckBoxItem searchPrefItem0;
        protected CheckBoxItem searchPrefItem1;

        private ButtonItem SearchByMenu;

        /// <summary>
        /// Item5 carries Skype and item6 carries Status; item6 is hidden in CreateMenu.
        /// </summary>
        protected CheckBoxItem searchTypeItem0,
                                searchTypeItem1,
                                searchTypeItem2,
                                searchTypeItem3,
                                searchTypeItem4;
        private CheckBoxItem searchTypeItem5;
        protected CheckBoxItem searchTypeItem6;

        /// <summary>
        /// The order matters: CreateMenu allocates every control, SetValues then sets their
        /// captions, and only after that is the search box's event wired.
        /// </summary>
        public SearchOptionsPanel()
        {
            CreateMenu();
            SetValues();
            searchTextBox.SearchTextChanged += SearchOnEnterEvent;
        }

        /// <summary>
        /// Checking an item here goes through the same CheckedChanged wiring as a click. Where the
        /// library raises that event for this change, siblings are unchecked and
        /// DisplayOrderChanged fires. An item that is already checked does not change.
        /// </summary>
        internal virtual void UpdateDisplayOrderChecks(DisplayOrder order)
        {
            switch (order)
            {
                case DisplayOrder.Personal:
                    displayOrderItem0.Checked = true;
                    break;
                case DisplayOrder.SortedAlpha:
                    displayOrderItem1.Checked = true;
                    break;
                case DisplayOrder.GroupsSortedAlphaPersonsSortedAlpha:
                    displayOrderItem2.Checked = true;
                    break;
                case DisplayOrder.CompanySortedAlphaCompanySortedAlpha:
                    displayOrderItem3.Checked = true;
                    break;
                case DisplayOrder.CompanySortedAlphaPersonsSortedAlpha:
                    displayOrderItem4.Checked = true;
                    break;
                // GroupsSortedAlphaPersonsPersonal and any other unlisted value leave all checks
                // as they are, so item5 is never checked from here.
                default:
                    break;
            }
        }

        internal void UpdateSearchPrefChecks(SearchPref pref)
        {
            // Begins and Contains both map to item0, whose Tag is Contains. For example, passing
            // Begins checks item0, and any event that follows reports Contains.
            if (pref == SearchPref.Begins || pref == SearchPref.Contains)
            {
                searchPrefItem0.Checked = true;
            }
            else if (pref == SearchPref.FirstName)
            {
                searchPrefItem1.Checked = true;
            }
        }

        /// <summary>
        /// Name and any value not listed fall through to searchTypeItem0; Status checks nothing,
        /// even though searchTypeItem6 carries it.
        /// </summary>
        internal void UpdateSearchTypeChecks(SearchType type)
        {
            switch (type)
            {
                case SearchType.CompanyName:
                    searchTypeItem2.Checked = true;
                    break;
                case SearchType.EmailAddress:
                    searchTypeItem3.Checked = true;
                    break;
                case SearchType.Extension:
                    searchTypeItem4.Checked = true;
                    break;
                case SearchType.Name:
                default:
                    searchTypeItem0.Checked = true;
                    break;
                case SearchType.Number:
                    searchTypeItem1.Checked = true;
                    break;
                case SearchType.Skype:
                    searchTypeItem5.Checked = true;
                    break;
                case SearchType.Status:
                    break;
            }
        }
        private void CreateMenu()
        {
            searchTextBox = new SearchBox();
            optionsButton = new DarkMetroUIButtonX();

            DisplayOrderMenu = new ButtonItem();
            displayOrderItem0 = new CheckBoxItem();
            displayOrderItem1 = new CheckBoxItem();
            displayOrderItem2 = new CheckBoxItem();
            displayOrderItem3 = new CheckBoxItem();
            displayOrderItem4 = new CheckBoxItem();
            displayOrderItem5 = new CheckBoxItem();

            SearchByMenu = new ButtonItem();
            searchPrefItem0 = new CheckBoxItem();
            searchPrefItem1 = new CheckBoxItem();

            LookForMenu = new ButtonItem();
            searchTypeItem0 = new CheckBoxItem();
            searchTypeItem1 = new CheckBoxItem();
            searchTypeItem2 = new CheckBoxItem();
            searchTypeItem3 = new CheckBoxItem();
            searchTypeItem4 = new CheckBoxItem();
            searchTypeItem5 = new CheckBoxItem();
            searchTypeItem6 = new CheckBoxItem();

            // Layout is suspended while sizes, anchors and children are set, so the panel is not
            // laid out after each change.
            SuspendLayout();

            // Left and Right anchors make the box stretch with the panel. It spans x 4 to 268,
            // leaving 270 to 294 for the 24-pixel options button within the 300-wide panel.
            searchTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            searchTextBox.Location = new Point(4, 5);
            searchTextBox.Name = "phoneTextBox";
            searchTextBox.Size = new Size(264, 30);

            // A Right anchor keeps the button a fixed distance from the right edge while the
            // search box widens.
            optionsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Clicking the button opens the submenus added below; it has no click action of its
            // own here.
            optionsButton.AutoExpandOnClick = true;
            optionsButton.Image = null;
            optionsButton.Location = new Point(270, 2);
            optionsButton.Name = "phoneTextBox";
            optionsButton.Size = new Size(24, 24);

            optionsButton.SubItems.AddRange(new BaseItem[] {
            DisplayOrderMenu,
            SearchByMenu,
            LookForMenu});
            optionsButton.TabIndex = 13;

            // 
            // displayOrderItem0
            // 
            displayOrderItem0.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;

            // The handler unboxes Tag as a DisplayOrder, so every item in DisplayOrderMenu must
            // carry one or the cast throws.
            displayOrderItem0.Tag = DisplayOrder.Personal;

            displayOrderItem0.CheckedChanged += OnDisplayOrderChecked;
            // 
            // displayOrderItem1
            // 
            displayOrderItem1.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            displayOrderItem1.Tag = DisplayOrder.SortedAlpha;
            displayOrderItem1.CheckedChanged += OnDisplayOrderChecked;
            // 
            // displayOrderItem2
            // 
            displayOrderItem2.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            displayOrderItem2.Tag = DisplayOrder.GroupsSortedAlphaPersonsSortedAlpha;
            displayOrderItem2.CheckedChanged += OnDisplayOrderChecked;
            // 
            // displayOrderItem3
            // 
            displayOrderItem3.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            displayOrderItem3.Tag = DisplayOrder.CompanySortedAlphaCompanySortedAlpha;
            displayOrderItem3.CheckedChanged += OnDisplayOrderChecked;
            // 
            // displayOrderItem4
            // 
            displayOrderItem4.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            displayOrderItem4.Tag = DisplayOrder.CompanySortedAlphaPersonsSortedAlpha;
            displayOrderItem4.CheckedChanged += OnDisplayOrderChecked;
            // 
            // displayOrderItem5
            // 
            displayOrderItem5.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            displayOrderItem5.Tag = DisplayOrder.GroupsSortedAlphaPersonsPersonal;
            // Hidden, but still in the radio group, so checking it in code would still uncheck the
            // others and raise its value.
            displayOrderItem5.Visible = false;
            displayOrderItem5.CheckedChanged += OnDisplayOrderChecked;
            // 
            // DisplayOrderMenu
            // 
            DisplayOrderMenu.Name = "DisplayOrderMenu";
            DisplayOrderMenu.SubItems.AddRange(new BaseItem[] {
            displayOrderItem0,
            displayOrderItem1,
            displayOrderItem2,
            displayOrderItem3,
            displayOrderItem4,
            displayOrderItem5});
            // 
            // searchPrefItem0
            // 
            searchPrefItem0.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            // Tag is Contains, so this item reports Contains even when UpdateSearchPrefChecks was
            // given Begins.
            searchPrefItem0.Tag = SearchPref.Contains;
            searchPrefItem0.CheckedChanged += OnSearchPrefChecked;
            // 
            // searchPrefItem1
            // 
            searchPrefItem1.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchPrefItem1.Tag = SearchPref.FirstName;
            searchPrefItem1.CheckedChanged += OnSearchPrefChecked;
            // 
            // LookForMenu
            // 
            LookForMenu.Name = "LookForMenu";
            LookForMenu.SubItems.AddRange(new BaseItem[] {
            searchPrefItem0,
            searchPrefItem1});
            // 
            // searchTypeItem0
            // 
            searchTypeItem0.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem0.Tag = SearchType.Name;
            searchTypeItem0.CheckedChanged += OnSearchTypeChecked;
            // 
            // searchTypeItem1
            // 
            searchTypeItem1.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem1.Tag = SearchType.Number;
            searchTypeItem1.CheckedChanged += OnSearchTypeChecked;
            // 
            // searchTypeItem2
            // 
            searchTypeItem2.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem2.Tag = SearchType.CompanyName;
            searchTypeItem2.CheckedChanged += OnSearchTypeChecked;
            // 
            // searchTypeItem3
            // 
            searchTypeItem3.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem3.Tag = SearchType.EmailAddress;
            searchTypeItem3.CheckedChanged += OnSearchTypeChecked;
            // 
            // searchTypeItem4
            // 
            searchTypeItem4.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem4.Tag = SearchType.Extension;
            searchTypeItem4.CheckedChanged += OnSearchTypeChecked;
            // 
            // searchTypeItem5
            // 
            searchTypeItem5.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem5.Tag = SearchType.Skype;
            searchTypeItem5.CheckedChanged += OnSearchTypeChecked;
            // 
            // searchTypeItem6
            // 
            searchTypeItem6.CheckBoxStyle = eCheckBoxStyle.CheckBoxOnTextLeft;
            searchTypeItem6.Tag = SearchType.Status;
            // Hidden like displayOrderItem5; the Status value is therefore reached only by
            // checking this item in code.
            searchTypeItem6.Visible = false;
            searchTypeItem6.CheckedChanged += OnSearchTypeChecked;
            // 
            // SearchByMenu
            // 
            SearchByMenu.Name = "SearchByMenu";
            SearchByMenu.SubItems.AddRange(new BaseItem[] {
            searchTypeItem0,
            searchTypeItem1,
            searchTypeItem2,
            searchTypeItem3,
            searchTypeItem4,
            searchTypeItem5,
            searchTypeItem6});
            // 
            // InteractPro
            // 
            CanvasColor = SystemColors.Control;
            Controls.Add(searchTextBox);
            Controls.Add(optionsButton);
            ColorSchemeStyle = eDotNetBarStyle.Office2010;
            // Both the panel style and BackColor in SetValues use the theme's slightly dark canvas
            // colour, so the panel stays one shade.
            Style.BackColor1.Color = ThemeHelper.Instance.Colors.CANVAS_SLIGHT_DARK;
            Style.Border = eBorderType.None;
            Name = "InteractPro";
            TabIndex = 0;
            Location = new Point(0, 0);
            Size = new Size(300, 35);

            // Passing false resumes layout without forcing an immediate layout pass.
            ResumeLayout(false);
        }

        /// <summary>
        /// For example, checking the Number item unchecks the other six. Their CheckedChanged calls
        /// see Checked false and do nothing, and then SearchType.Number is raised. Unchecking the
        /// only checked item leaves none checked and raises nothing.
        /// </summary>
        private void OnSearchTypeChecked(object sender, CheckBoxChangeEventArgs e)
        {
            CheckBoxItem m = sender as CheckBoxItem;
            if (m != null)
            {
                if (m.Checked)
                {
                    foreach (CheckBoxItem other in SearchByMenu.SubItems.OfType<CheckBoxItem>().Where(item => item != m))
                        other.Checked = false;
                    SearchType type = (SearchType)m.Tag;
                    RaiseSearchTypeChanged(type);
                }
            }
        }

        /// <summary>
        /// The watermark changes before subscribers are notified, and it changes even when there
        /// are none. An override that skips the base call also skips the watermark.
        /// </summary>
        internal virtual void RaiseSearchTypeChanged(SearchType type)
        {
            searchTextBox.ApplyWatermark(type);
            if (SearchTypeChanged != null)
            { 
                SearchTypeChanged(this, type);        
            }
        }
        /// <summary>
        /// Same radio pattern as the search type handler, restricted to the items in LookForMenu.
        /// </summary>
        private void OnSearchPrefChecked(object sender, CheckBoxChangeEventArgs e)
        {
            CheckBoxItem m = sender as CheckBoxItem;
            if (m != null)
            {
                if (m.Checked)
                {
                    foreach (CheckBoxItem other in LookForMenu.SubItems.OfType<CheckBoxItem>().Where(item => item != m))
                        other.Checked = false;
                    SearchPref pref = (SearchPref)m.Tag;
                    RaiseSearchPrefChanged(pref);
                }
            }
        }

        /// <summary>
        /// Only notifies subscribers; unlike RaiseSearchTypeChanged, it does not change the search
        /// box.
        /// </summary>
        internal virtual void RaiseSearchPrefChanged(SearchPref pref)
        {
            if (SearchPrefChanged != null)
            {
                SearchPrefChanged(this, pref);
            }
        }
        /// <summary>
        /// The radio logic covers only DisplayOrderMenu's own check items. Entries added with
        /// AddOptionsSubItem sit on the options button, not in this menu.
        /// </summary>
        private void OnDisplayOrderChecked(object sender, CheckBoxChangeEventArgs e)
        {
            CheckBoxItem m = sender as CheckBoxItem;
            if (m != null)
            {
                if(m.Checked)
                {
                    // one order at a time: the order picked before is unchecked, to be picked again
                    foreach (CheckBoxItem other in DisplayOrderMenu.SubItems.OfType<CheckBoxItem>().Where(item => item != m))
                        other.Checked = false;
                    // Unboxing works because each item in this menu was given a DisplayOrder tag
                    // in CreateMenu.
                    DisplayOrder order = (DisplayOrder)m.Tag;
                    RaiseDisplayOrderChanged(order);
                }
            }
        }

        /// <summary>
        /// Overrides can replace or extend how a display order change is reported.
        /// </summary>
        internal virtual void RaiseDisplayOrderChanged(DisplayOrder order)
        {
            if (DisplayOrderChanged != null)
            {
                DisplayOrderChanged(this, order);
            }
        }

        /// <summary>
        /// Must run after CreateMenu, since it writes to the controls that method allocates.
        /// </summary>
        private void SetValues()
        {
            DisplayOrderMenu.Text = "Sort Contacts By";
            displayOrderItem0.Text = "Most Recently Modified";
            displayOrderItem1.Text = "Contacts Sorted Alphabetically";
            displayOrderItem2.Text = "Groups and Then Contacts, Both Sorted Alphabetically";
            displayOrderItem3.Text = "Companies (and Their Contacts) Sorted Alphabetically";
            displayOrderItem4.Text = "Contacts by Company";
            displayOrderItem5.Text = "Groups Sorted Alphabetically, Contacts Most Recently Modified";
            SearchByMenu.Text = "Search By";
            searchPrefItem0.Text = "Full Name";
            searchPrefItem1.Text = "First Name Only";
            LookForMenu.Text = "Look For Contacts by";
            // Search type captions come from the enum's display names, so they follow any change
            // made there.
            searchTypeItem0.Text = SearchType.Name.GetDisplayName();
            searchTypeItem1.Text = SearchType.Number.GetDisplayName();
            searchTypeItem2.Text = SearchType.CompanyName.GetDisplayName();
            searchTypeItem3.Text = SearchType.EmailAddress.GetDisplayName();
            searchTypeItem4.Text = SearchType.Extension.GetDisplayName();
            searchTypeItem5.Text = SearchType.Skype.GetDisplayName();
            searchTypeItem6.Text = SearchType.Status.GetDisplayName();

            // Hides the Personal item, so UpdateDisplayOrderChecks with Personal checks an item
            // that is not visible.
            displayOrderItem0.Visible = false;

            // Only the options button gets the 8.25-point base font; the search box keeps its own.
            optionsButton.Font = FontHelper.Instance.GetBaseFontWithAppliedStyleAndSize(FontStyle.Regular, 8.25f);
            BackColor = ThemeHelper.Instance.Colors.CANVAS_SLIGHT_DARK;
        }
        #region Event Handlers-------------------------

        /// <summary>
        /// The text is read from the sending text box and re-raised with the panel as sender.
        /// Nothing is raised when there are no subscribers.
        /// </summary>
        private void SearchOnEnterEvent(object sender, EventArgs e)
        {
            string text = (sender as TextBox).Text;

            if (SearchTextChanged != null)
            {
                SearchTextChanged(this, (sender as TextBox).Text);
            }
        }

        /// <summary>
        /// Adds the item to the end of the options button's list, after the three built-in
        /// submenus, so a derived panel can add its own menu.
        /// </summary>
        protected void AddOptionsSubItem(ButtonItem subItem)
        {
            int subItemIndex = optionsButton.SubItems.Add(subItem);
        }
        #endregion--------------------------------------
    }
}
