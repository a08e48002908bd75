/*
 * A settings section that stacks a history control, a separator and an example aggregator inside a
 * wrapper panel and sizes its own header to fit them. The parent's data calls first hand down the
 * mouse-wheel scroller of an enclosing ConfigurationPanel, then pass the configuration element to
 * the aggregator. Expanded state is saved and restored through the base, the aggregator and the
 * history control, in that order. Height follows panelBottom: each time it moves, the wrapper and
 * header heights are recomputed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Fensatix.Interact.Annotations;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    public class ThPtyProblemSolving : ExpandableSettingsSection
    {
        /// <summary>
        /// Set on the first OnLoad so that styling and the LocationChanged subscription happen only
        /// once.
        /// </summary>
        private bool _initComplete;
        private IContainer components;
        private PanelEx panelWrapper;
        private PanelEx panelBottom;
        private ThPtyHistory thPtyHistory;
        private SettingsSeparator settingsSeparator;
        private ThPtyExampleAggregator thPtyExAgg;

        public ThPtyProblemSolving()
            : base()
        {
            InitializeComponent();
        }

        protected override string SectionId
        {
            get { return "PtyProblem"; }
        }

        /// <summary>
        /// Forwards straight to the history control; the getter is marked as used without direct
        /// references.
        /// </summary>
        public bool HistoryExpanded
        {
            [UsedImplicitly]
            get { return thPtyHistory.Expanded; }
            set { thPtyHistory.Expanded = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A second OnLoad returns here, so Panel_LocationChanged is never attached twice.
            // Attaching it twice would recompute the height twice per move.
            if (_initComplete)
            {
                return;
            }

            _initComplete = true;

            Vista_SetStyles();
            SetHeightBasedOnChildren();
            panelBottom.LocationChanged += Panel_LocationChanged;
        }

        private void Vista_SetStyles()
        {
            // Replaces the empty title set by InitializeComponent with the shared
            // expandable-section title.
            thPtyHistory.SectionTitle = TransitionalSettings.SettingsExpandableSectionTitle;
            BackColor = ThemeChange.BackgroundColor;
        }

        private void Panel_LocationChanged(object sender, EventArgs e)
        {
            SetHeightBasedOnChildren();
        }

        private void SetHeightBasedOnChildren()
        {
            // The wrapper ends where panelBottom starts. With the designer sizes, panelBottom.Top
            // is 80, so the wrapper becomes 80 tall.
            panelWrapper.Height = panelBottom.Top;
            // The header height reaches the wrapper's bottom edge. For example, panelContent.Top
            // plus 11 plus 80.
            SetHeaderHeight(panelContent.Top + panelWrapper.Top + panelWrapper.Height);
        }

        /// <summary>
        /// Called by parent to update controls with data from repository.
        /// </summary>
        /// <param name="config"></param>
        public void SetControlsFromConfigurationElement(ThirdpartyConfigurationElement config)
        {
            // With no examples the aggregator is not called at all and keeps whatever it already
            // shows.
            if (config.ProblemSolvingExamples.Count == 0)
            {
                return;
            }

            thPtyExAgg.SetControlsFromConfigurationElement(config);
        }

        /// <summary>
        /// Called by parent when tool_instance changes on the main form
        /// </summary>
        /// <param name="config"></param>
        public void OnConfigChanged(ThirdpartyConfigurationElement config)
        {
            thPtyExAgg.OnConfigChanged(config);
        }

        /// <summary>
        /// Shows the examples of the saved rules.
        /// </summary>
        public void GetDataItem(ThirdpartyConfigurationElement config)
        {
            // The scroller is handed down before the data, so the aggregator already holds it when
            // its examples are filled.
            PassOnMouseWheelScroller();
            SetControlsFromConfigurationElement(config);
        }

        public void LoadDefaults(ThirdpartyConfigurationElement config)
        {
            PassOnMouseWheelScroller();
            SetControlsFromConfigurationElement(config);
        }

        /// <summary>
        /// The rules changed: the examples follow them.
        /// </summary>
        public void RefreshState(ThirdpartyConfigurationElement config)
        {
            // A null config skips both the scroller hand-off and the aggregator update.
            if (config != null)
            {
                PassOnMouseWheelScroller();
                OnConfigChanged(config);
            }
        }

        /// <summary>
        /// The examples scroll the options page they are on: they get the scroller of that page.
        /// </summary>
        private void PassOnMouseWheelScroller()
        {
            // Walks outward to the nearest ConfigurationPanel whose scroller is not null, passing
            // over panels that have none. If none is found, nothing is set and the aggregator
            // keeps its previous scroller.
            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                var panel = parent as ConfigurationPanel;
                if (panel != null && panel.GetMouseWheelScroller() != null)
                {
                    SetMouseWheelScroller(panel.GetMouseWheelScroller());
                    return;
                }
            }
        }

        /// <summary>
        /// Called by parent form to save which sections are expanded.
        /// </summary>
        /// <param name="expandableSections">Dictionary of section ids and their state.</param>
        public override void SaveExpandedSectionState(Dictionary<string, bool> expandableSections)
        {
            // All three write into the same dictionary, so entries are shared between this section
            // and its children.
            base.SaveExpandedSectionState(expandableSections);
            thPtyExAgg.SaveExpandedSectionState(expandableSections);
            thPtyHistory.SaveExpandedSectionState(expandableSections);
        }

        /// <summary>
        /// Called by parent to restore which sections should be expanded.
        /// </summary>
        /// <param name="expandedSections">Dictionary of section ids and their state.</param>
        public override void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections)
        {
            base.RestoreExpandedSectionState(expandedSections);
            thPtyExAgg.RestoreExpandedSectionState(expandedSections);
            thPtyHistory.RestoreExpandedSectionState(expandedSections);

            // Restoring can expand or collapse the children and change the layout, so the height
            // is recomputed afterwards.
            SetHeightBasedOnChildren();
        }

        /// <summary>
        /// Passes the scroller on so that when a child example is expanded, the scrollbar can be adjusted accordingly
        /// </summary>
        /// <param name="scroller"></param>
        public void SetMouseWheelScroller(ConfigMouseWheelScroller scroller)
        {
            thPtyExAgg.SetMouseWheelScroller(scroller);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The history control is docked at the top (36 px), then the separator (5 px), the
        /// aggregator fills the rest and panelBottom (24 px) is docked at the bottom. The wrapper's
        /// 104 px equals 36 + 5 + 63.
        /// </summary>
        private void InitializeComponent()
        {
            panelWrapper = new PanelEx();
            panelBottom = new PanelEx();
            thPtyHistory = new ThPtyHistory();
            settingsSeparator = new SettingsSeparator();
            thPtyExAgg = new ThPtyExampleAggregator();

            panelContent.SuspendLayout();
            panelWrapper.SuspendLayout();
            SuspendLayout();

            panelContent.Controls.Add(panelWrapper);
            panelContent.Size = new System.Drawing.Size(600, 115);
            panelHeaderDock.Size = new System.Drawing.Size(377, 33);
            panelWrapper.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            panelWrapper.Controls.Add(panelBottom);
            panelWrapper.Controls.Add(thPtyHistory);
            panelWrapper.Controls.Add(settingsSeparator);
            panelWrapper.Controls.Add(thPtyExAgg);
            panelWrapper.Location = new System.Drawing.Point(24, 11);
            panelWrapper.Name = "panelWrapper";
            panelWrapper.Size = new System.Drawing.Size(572, 104);
            panelWrapper.TabIndex = 0;

            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Location = new System.Drawing.Point(0, 80);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new System.Drawing.Size(572, 24);

            thPtyHistory.Dock = DockStyle.Top;
            thPtyHistory.Expanded = true;
            thPtyHistory.Location = new System.Drawing.Point(0, 0);
            thPtyHistory.Name = "thPtyHistory";
            thPtyHistory.SectionTitle = "";
            thPtyHistory.Size = new System.Drawing.Size(572, 36);
            thPtyHistory.TabIndex = 2;

            settingsSeparator.Dock = DockStyle.Top;
            settingsSeparator.Location = new System.Drawing.Point(0, 36);
            settingsSeparator.Name = "settingsSeparator";
            settingsSeparator.Size = new System.Drawing.Size(572, 5);

            thPtyExAgg.Dock = DockStyle.Fill;
            thPtyExAgg.Location = new System.Drawing.Point(0, 41);
            thPtyExAgg.Name = "thPtyExAgg";
            thPtyExAgg.Size = new System.Drawing.Size(572, 63);

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ThPtyProblemSolving";
            Size = new System.Drawing.Size(677, 139);

            panelContent.ResumeLayout(false);
            panelWrapper.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
