using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Appearance = Fensatix.Interact.Phone.Appearance;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI {
    /// <summary>
    /// Settings for Appearances from Third Pty Integration
    /// </summary>
    public class ThPtyAppearancesSection : ExpandableSettingsSection {
        //Height of one CheckBox
        private const int CHECK_BOX_HEIGHT = 10;

        //List of appearances to be checked
        private readonly List<Appearance> appearances;

        //Dictionary of the appearances in ASCII along with the selection status
        private readonly Dictionary<string, CheckBoxX> names = new Dictionary<string, CheckBoxX>();

        private IContainer components; //Required by Designer

        /// <summary>
        /// Constructor
        /// </summary>
        public ThPtyAppearancesSection(List<Appearance> appearances) {
            this.appearances = appearances;
            InitializeComponent();
            GenerateCheckBoxes();
            AddResizeLayoutPanel();
        }

        /// <summary>
        /// Generates a CheckBox for each Appearance to be configured, adding them to the layoutCBs TableLayoutPanel.
        /// </summary>
        private void GenerateCheckBoxes() {
            foreach (var appr in appearances) {
                AddCheckBox(appr);
            }
        }

        /// <summary>
        /// Adds a checkbox to the layout panel
        /// </summary>
        /// <param name="appr">Adds a checkbox for a specific appearance</param>
        private void AddCheckBox(Appearance appr) {
            var cbApp = new CheckBoxX {
                Dock = DockStyle.Top,
                Size = new Size(0, CHECK_BOX_HEIGHT),
                Text = appr.Name,
                ForeColor = ColorHelper.Instance.PrimaryColor,
                Font = FontHelper.Instance.FontFromStyle(FontStyle.Regular, 0),
                Checked = false
            };
            cbApp.BackgroundStyle.CornerType = eCornerType.Square;
            layoutCBs.Controls.Add(cbApp);
            cbApp.BringToFront();
            names.Add(appr.Name, cbApp);
        }

        /// <summary>
        /// Adds an additional panel on the bottom of the layout panel
        /// so that a call to the PanelAppearances_LocationChanged is raised
        /// </summary>
        private void AddResizeLayoutPanel() {
            var empty = new Panel {
                Dock = DockStyle.Bottom,
            };
            empty.LocationChanged += PanelAppearances_LocationChanged;
            layoutCBs.Controls.Add(empty);
            empty.BringToFront();
        }

        /// <summary>
        /// Resizes the Parent Form vertical size based on the new contents of the layout panel
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Arguments for the event</param>
        private void PanelAppearances_LocationChanged(object sender, EventArgs e) {
            int newHeight = panelContent.Top + layoutCBs.Top + ((Panel)sender).Top + 10;
            this.FullHeight = newHeight;
        }

        public void SetControlsFromConfigurationElement(IEnumerable<string> appearanceExclusions) {
            foreach (var app in appearanceExclusions.Where(n => names.ContainsKey(n))) {
                names[app].Checked = true;
            }
        }

        /// <summary>
        /// Adds the names of all checked appearances to the given exclusions.
        /// </summary>
        /// <param name="exclusions">The set the checked appearance names are added to.</param>
        /// <returns>The same set, with the checked appearance names added.</returns>
        public HashSet<string> AddExclusions(HashSet<string> exclusions) {
            foreach (var n in names.Keys.Where(name=>names[name].Checked==true)) {
                var v = exclusions.Add(n);
            }
            return exclusions;
        }

        /// <summary>
        /// Checks the appearances that are among the exclusions.
        /// </summary>
        public void SetExclusions(HashSet<string> appearanceExclusions) {
            SetControlsFromConfigurationElement(appearanceExclusions ?? new HashSet<string>());
        }

        /// <summary>
        /// Adds the checked appearances to the exclusions.
        /// </summary>
        public HashSet<string> GetExclusions(HashSet<string> exclusions) {
            return AddExclusions(exclusions);
        }

        public void SelectAllAppearances() {
            SelectAll();
        }

        public void DeselectAllAppearances() {
            DeselectAll();
        }

        /// <summary>
        /// Shows each appearance's name as the tooltip of its check box (the box may be too narrow for it).
        /// </summary>
        public void ShowTooltip(bool show) {
            if (show && tooltips == null) {
                tooltips = new System.Windows.Forms.ToolTip();
            }
            foreach (var pair in names) {
                tooltips?.SetToolTip(pair.Value, show ? pair.Key : null);
            }
        }

        private System.Windows.Forms.ToolTip tooltips;

        /// <summary>
        /// Sets all appearance names checked status to checked.
        /// </summary>
        public void SelectAll() {
            foreach (var cbName in names.Values) {
                cbName.Checked = true;
            }
        }

        /// <summary>
        /// Sets all appearance names checked status to unchecked.
        /// </summary>
        public void DeselectAll() {
            foreach (var cbName in names.Values) {
                cbName.Checked = false;
            }
        }

        /// <summary>
        /// Releases resources used by the control.
        /// </summary>
        /// <param name="disposing">true if disposing the component</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer Generated Code

        #region Component Designer Control Layout

        private PanelEx layoutCBs;

        /// <summary>
        /// Initializes the visual design.
        /// </summary>
        private void InitializeComponent() {
            layoutCBs = new PanelEx();

            panelContent.SuspendLayout();
            this.layoutCBs.SuspendLayout();
            this.SuspendLayout();


            this.panelContent.Controls.Add(this.layoutCBs);
            this.layoutCBs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.layoutCBs.Location = new Point(15, 15);
            this.layoutCBs.Name = "layoutAppearances";
            this.layoutCBs.Size = new Size(438, 176);
            this.layoutCBs.TabIndex = 1;
            // 
            // ThPtyAppearancesSection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ThPtyAppearancesSection";
            this.panelContent.ResumeLayout(false);
            this.layoutCBs.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
