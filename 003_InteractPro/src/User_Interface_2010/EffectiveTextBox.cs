/*
 * A bordered panel holds a watermark search text box with a clear button over its right end. Focus
 * changes drive the border color and the clear button. Gaining focus turns the border blue, shows
 * the button and starts a ClickOffControlWatcher. Losing focus trims the text, greys the border,
 * keeps the button only if text remains and disposes the watcher. The watermark text changes with
 * the search type, and text changes reach subscribers through the inner text box's TextChanged.
 */
namespace Singletons {
    using System;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using System.Drawing;
    using Fensatix.Interact.UI.Framework;
    using Fensatix.Interact.UI;
    using System.Windows.Forms;
    using Data = Fensatix.Interact.Data;

    internal class SearchBox : DevComponents.DotNetBar.PanelEx
    {
        /// <summary>
        /// Prepended to every watermark, both the initial one and each one set per search type.
        /// </summary>
        private const string WatermarkPrefix = "  ";

        private SearchClearButton clearButtonField;
        private DevComponents.DotNetBar.Controls.TextBoxX searchTextBox;
        private ClickOffControlWatcher clickOffWatcher;

        /// <summary>
        /// InitializeComponent must run first, since the other two steps use the controls it
        /// creates.
        /// </summary>
        public SearchBox()
        {
            InitializeComponent();
            InitializeAppearance();
            WireEvents();
        }

        /// <summary>
        /// Handlers attach straight to the inner text box, so the sender they receive is the
        /// TextBoxX, not this panel.
        /// </summary>
        public event EventHandler SearchTextChanged
        {
            add { searchTextBox.TextChanged += value; }
            remove { searchTextBox.TextChanged -= value; }
        }

        private SearchClearButton clearButton
        {
            get { return clearButtonField; }
            set { clearButtonField = value; }
        }

        /// <summary>
        /// For example, SearchType.Calls gives two spaces, then CallPanel_SearchText, then "call ",
        /// then the lowercased CallComparison_History text. The default label shares All's branch,
        /// so unlisted values get the All wording.
        /// </summary>
        internal void ApplyWatermark(Fensatix.Interact.Data.SearchType searchType)
        {
            string text = string.Empty;

            switch (searchType)
            {
                case Data.SearchType.People:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "search " + Fensatix.Interact.Properties.Resources.LDAPDirSection_Name.ToLower();
                    break;
                default:
                case Data.SearchType.All:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "all " + global::Fensatix.Interact.Properties.Resources.CallComparison_History.ToLower();
                    break;
                case Data.SearchType.Calls:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "call " + global::Fensatix.Interact.Properties.Resources.CallComparison_History.ToLower();
                    break;
                case Data.SearchType.Contacts:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "my " + global::Fensatix.Interact.Properties.Resources.General_Contacts.ToLower();
                    break;
                case Data.SearchType.Conversations:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "conversation " + global::Fensatix.Interact.Properties.Resources.CallComparison_History.ToLower();
                    break;
                case Data.SearchType.Notes:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "my " + global::Fensatix.Interact.Properties.Resources.Notes_Flyout_Title.ToLower();
                    break;
                case Data.SearchType.IMs:
                    text = global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText + "IMs " + global::Fensatix.Interact.Properties.Resources.CallComparison_History.ToLower();
                    break;
            }

            searchTextBox.WatermarkText = WatermarkPrefix + text;
        }

        private void InitializeAppearance()
        {
            searchTextBox.WatermarkText = WatermarkPrefix + global::Fensatix.Interact.Properties.Resources.CallPanel_SearchText;
            FontHelper fontHelper = FontHelper.Instance;
            // Replaces the Arial font set in InitializeComponent with the helper's bold size-12
            // font.
            searchTextBox.Font = fontHelper.GetFont(FontStyle.Bold, 12);
        }
        private void WireEvents()
        {
            searchTextBox.GotFocus += SearchTextBox_GotFocus;
            searchTextBox.LostFocus += SearchTextBox_LostFocus;
            clearButton.Click += ClearButton_Click;
        }

        private void InitializeComponent()
        {
            searchTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            clearButton = new SearchClearButton();
            this.SuspendLayout();

            this.searchTextBox.AllowDrop = false;
            this.searchTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.searchTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.searchTextBox.BackColor = Fensatix.Interact.UI.ThemeSupport.WindowBackground;
            this.searchTextBox.FocusHighlightEnabled = false;
            this.searchTextBox.FocusHighlightColor = Fensatix.Interact.UI.ThemeSupport.WindowBackground;
            this.searchTextBox.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchTextBox.Location = new System.Drawing.Point(3, 3);
            this.searchTextBox.MaxLength = 200;
            this.searchTextBox.Name = "SearchInput";
            this.searchTextBox.WatermarkEnabled = true;
            this.searchTextBox.WatermarkColor = Fensatix.Interact.UI.ThemeSupport.ButtonDisabled;
            this.searchTextBox.Size = new System.Drawing.Size(181, 23);
            this.searchTextBox.WordWrap = false;
            this.searchTextBox.WatermarkImage = Fensatix.Interact.Properties.Resources.search;
            this.searchTextBox.WatermarkImageAlignment = ContentAlignment.MiddleLeft;
            this.searchTextBox.TabStop = true;

            this.clearButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.clearButton.Location = new System.Drawing.Point(159, 3);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(22, 23);
            this.clearButton.TabIndex = 4;
            this.clearButton.ImageFixedSize = new Size(16, 16);
            this.clearButton.Visible = false;
            this.clearButton.BackColor = Fensatix.Interact.UI.ThemeSupport.WindowBackground;

            this.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            this.BackColor = Fensatix.Interact.UI.ThemeSupport.WindowBackground;
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.clearButton);
            this.Size = new System.Drawing.Size(188, 30);
            this.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.Style.BorderColor.Color = Fensatix.Interact.UI.ThemeSupport.ButtonDisabled;
            this.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ResumeLayout(false);        
        }

        private bool ClearButtonVisible { set { clearButton.Visible = value; } }

        /// <summary>
        /// The clear button shows only for a non-empty value; a null value throws at value.Length.
        /// </summary>
        internal string SearchText { set { searchTextBox.Text = value; ClearButtonVisible = value.Length > 0; } }

        private void ClearButton_Click(object sender, System.EventArgs e)
        {
            searchTextBox.Text = string.Empty;
            // Queued so the check runs after the click is handled; the button then stays visible
            // only while the text box holds focus.
            this.BeginInvoke(new Action(UpdateClearButtonVisibility));
        }

        private void UpdateClearButtonVisibility()
        {
            ClearButtonVisible = searchTextBox.Focused;
        }

        private void SearchTextBox_GotFocus(object sender, System.EventArgs e)
        {
            this.Style.BorderColor.Color = ThemeSupport.FensatixBlue;

            ClearButtonVisible = true;
            // Disposing any earlier watcher first keeps at most one watcher alive.
            ReleaseClickOffWatcher();
            clickOffWatcher = new ClickOffControlWatcher(this);
            clickOffWatcher.ClickedOffControl += new EventHandler(ClickOffWatcher_ClickedOff);

        }

        private void ClickOffWatcher_ClickedOff(object sender, System.EventArgs args)
        {
            ReleaseClickOffWatcher();
            // Deferred; if the text box still has focus after the outside click, focus moves to
            // the clear button, which raises LostFocus and its cleanup.
            this.BeginInvoke(new Action(FocusClearButtonIfTextFocused));
        }

        private void FocusClearButtonIfTextFocused()
        {
            if (searchTextBox.Focused)
            {
                bool sure = clearButton.Focus();
            }
        }

        private void SearchTextBox_LostFocus(object sender, System.EventArgs e)
        {
            Style.BorderColor.Color = Fensatix.Interact.UI.ThemeSupport.ButtonDisabled;
            // Trimming turns whitespace-only input into empty text, which hides the clear button
            // on the next line.
            searchTextBox.Text = searchTextBox.Text.Trim();
            ClearButtonVisible = searchTextBox.TextLength > 0;
            ReleaseClickOffWatcher();
        }

        private void ReleaseClickOffWatcher()
        {
            // The field is nulled so a second release, from LostFocus after a click-off, does
            // nothing.
            clickOffWatcher?.Dispose();
            clickOffWatcher = null;
        }

    }
}
