/*
 * Keeps a stack of plugin controls, one per distinct command Id in a third-party configuration, in
 * step with that configuration, and sizes itself to fit them. SetControlsFromConfigurationElement
 * and OnConfigChanged both follow the same path. They snapshot the current Ids, drop controls
 * whose Id has left the configuration, and create controls for new Ids. Then they sort by
 * ProcessOrder and restack only if the Id sequence changed. OnConfigChanged also pushes fresh
 * settings into every control. The private list m_thPtyExamples is the state every step reads and
 * changes, and the mouse-wheel scroller is applied only when a control is created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Core.Config;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// User control that lists one control per configured third-party plugin
    /// </summary>
    public sealed partial class ThPtyExampleAggregator : UserControl
    {
        /// <summary>
        /// Mirrors the plugin controls held in Controls, kept in ascending ProcessOrder after each
        /// sync; when it is empty the no-plugins panel is shown.
        /// </summary>
        private readonly List<ThPtyExample> m_thPtyExamples = new List<ThPtyExample>();

        public ThPtyExampleAggregator()
        {
            this.InitializeComponent();
            this.lblNoPluginsLoaded.Text = Resources.Resource.ThPtyExampleAggregator_LoadingPlugins;
            this.lblNoPluginsLoaded.Font = FontHelper.Instance
                .GetFont(FontStyle.Regular, 10.5f);
            this.lblNoPluginsLoaded.ForeColor = Colors.DarkGray;
            this.BackColor = Colors.LightLightGray;
            // The height follows the bottom panel, so each time that panel moves the height is
            // recomputed.
            this.pnlBottomContainer.LocationChanged += this.PnlBottomContainer_LocationChanged;
        }

        private void PnlBottomContainer_LocationChanged(object sender, EventArgs e)
        {
            this.UpdateSelfHeight();
        }

        private void UpdateSelfHeight()
        {
            // Keeps the width and sets the client height to the bottom panel's lower edge, e.g. a
            // panel with Top 300 and Height 50 gives a client height of 350.
            this.ClientSize = new Size(this.ClientSize.Width, this.pnlBottomContainer.Bottom);
        }

        /// <summary>
        /// Configures the third-party plugin controls from the configuration element
        /// </summary>
        public void SetControlsFromConfigurationElement(ThirdpartyConfigurationElement config)
        {
            List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands =
                config.ProblemSolvingExamples.ToList();
            // Snapshot of the Ids in current display order, taken before any change, so
            // AddControlsIfRequired can tell whether the order changed.
            IEnumerable<int> oldKeys = this.GetControlKeys();

            this.HideRemovedControlsAndRemoveControlFromCollection(configCommands);
            this.AddControlsForNewConfigs(configCommands);
            this.AddControlsIfRequired(configCommands, oldKeys);
            this.DisplayNoPluginsLabel(configCommands);
        }

        private void HideRemovedControlsAndRemoveControlFromCollection(IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            List<ThPtyExample> goneExamples =
                this.m_thPtyExamples
                    .Where(cs => ConfigDoesNotContainHoldsExample(cs, configCommands))
                    .ToList();
            if (goneExamples.Count > 0)
            {
                this.HideAndRemoveTheseHoldsExamples(goneExamples);
            }
        }

        private static bool ConfigDoesNotContainHoldsExample(ThPtyExample holdsExample,
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            return !ConfigContainsThPtyExample(holdsExample, configCommands);
        }

        private static bool ConfigContainsThPtyExample(ThPtyExample holdsExample,
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            // Any is false on an empty configuration, so clearing the configuration removes every
            // control.
            return configCommands.Any(c => ExampleMatchesConfig(holdsExample, c));
        }

        private static bool ExampleMatchesConfig(ThPtyExample example,
            ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand c)
        {
            return example.GUID == c.Id;
        }

        private void HideAndRemoveTheseHoldsExamples(IEnumerable<ThPtyExample> goneExamples)
        {
            foreach (ThPtyExample ex in goneExamples)
            {
                this.Controls.Remove(ex);
                bool removed = this.m_thPtyExamples.Remove(ex);
            }
            this.UpdateNoPluginLoadedUi();
        }

        private void AddControlsForNewConfigs(
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            // On the first call the list is empty and All returns true, so every command gets a
            // control. A later command whose Id was already seen finds the control just made for
            // it and is skipped, which leaves one control per Id.
            foreach (var c in configCommands.Where(ConfigDoesNotHaveHoldsExample))
            {
                this.CreateControlAndAddControlToControlCollection(c);
            }
            this.UpdateNoPluginLoadedUi();
        }

        private void UpdateNoPluginLoadedUi()
        {
            this.pnlNoPluginsLoaded.Visible = !this.m_thPtyExamples.Any();
            this.UpdateSelfHeight();
        }

        private bool ConfigDoesNotHaveHoldsExample(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand c)
        {
            return this.m_thPtyExamples.All(ex => !ExampleMatchesConfig(ex, c));
        }

        private void CreateControlAndAddControlToControlCollection(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand c)
        {
            // Layout is suspended while the control is docked, added and filled, then resumed
            // without an immediate layout. UpdateNoPluginLoadedUi then hides the empty-state panel
            // and resizes.
            this.SuspendLayout();
            ThPtyExample example = new ThPtyExample
            {
                Dock = DockStyle.Top
            };
            this.m_thPtyExamples.Add(example);
            this.Controls.Add(example);
            // The scroller stored by SetMouseWheelScroller is applied only here, so controls
            // created before it was set never receive it.
            this.m_scroller.ConfigureControl(example);
            example.SetControlFromConfig(c);
            this.ResumeLayout(performLayout: false);
            this.UpdateNoPluginLoadedUi();
        }

        private void AddControlsIfRequired(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands, IEnumerable<int> switchScheduleKeys)
        {
            // Runs the removal again so every remaining control has a matching command; the sort's
            // lookup uses First, which throws when no command matches.
            this.HideRemovedControlsAndRemoveControlFromCollection(configCommands);
            this.SortAllHoldsExamplesBySortOrder(configCommands);
            // Equal sequences mean the same Ids in the same order, e.g. old [7,3] against sorted
            // [3,7] differs and restacks, while [3,7] against [3,7] returns without touching the
            // z-order.
            if (this.GetControlKeys().SequenceEqual(switchScheduleKeys))
            {
                return;
            }
            // WinForms docks controls from the back of the z-order forward, so bringing each to
            // front in ascending order leaves the lowest ProcessOrder at the top of the Top-docked
            // stack.
            this.BringProcessIndicatorsToFrontOfSelf();
            this.pnlBottomContainer.BringToFront();
        }

        private void SortAllHoldsExamplesBySortOrder(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            // The comparison is the difference of the two ProcessOrder values, e.g. 5 and 2 give
            // 3, so the control with order 2 sorts first.
            this.m_thPtyExamples.Sort((
                x, y) => GetThPtyExaysConfigCommand(x, configCommands).ProcessOrder
                - GetThPtyExaysConfigCommand(y, configCommands).ProcessOrder);
        }

        private static ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand GetThPtyExaysConfigCommand(ThPtyExample x,
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            return configCommands.First(c => ExampleMatchesConfig(x, c));
        }

        private void BringProcessIndicatorsToFrontOfSelf()
        {
            foreach (ThPtyExample ex in this.m_thPtyExamples)
            {
                ex.BringToFront();
            }
        }

        private void DisplayNoPluginsLabel(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
        }

        /// <summary>
        /// Saves the expand/collapse state of each plugin control
        /// </summary>
        public void SaveExpandedSectionState(Dictionary<string, bool> expandedSections)
        {
            // Every control writes into the same dictionary; the keys used are chosen by each
            // ThPtyExample.
            foreach (ThPtyExample ex in this.m_thPtyExamples)
            {
                ex.SaveExpandedSectionState(expandedSections);
            }
        }

        /// <summary>
        /// Restores the expand/collapse state of each plugin control
        /// </summary>
        public void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections)
        {
            foreach (ThPtyExample ex in this.m_thPtyExamples)
            {
                ex.RestoreExpandedSectionState(expandedSections);
            }
            // The height is recomputed once, after every control has restored its state.
            this.UpdateSelfHeight();
        }

        /// <summary>
        /// Handles configuration changes to add new configurations and remove ones that were deleted
        /// </summary>
        public void OnConfigChanged(ThirdpartyConfigurationElement config)
        {
            var configCommands = config.ProblemSolvingExamples.ToList();
            IEnumerable<int> oldKeys = this.GetControlKeys();

            this.HideRemovedControlsAndRemoveControlFromCollection(configCommands);
            this.AddControlsForNewConfigs(configCommands);
            this.AddControlsIfRequired(configCommands, oldKeys);
            // Unlike SetControlsFromConfigurationElement, which fills only newly created controls,
            // this step gives every control, new or old, its command's current settings.
            this.ConfigNewControl(configCommands);
        }

        private IEnumerable<int> GetControlKeys()
        {
            // ToList takes a snapshot; a deferred Select would read the list after later changes
            // and always compare equal.
            return this.m_thPtyExamples.Select(i => i.GUID).ToList();
        }

        private void ConfigNewControl(
            IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> configCommands)
        {
            foreach (ThPtyExample wakeExample in this.m_thPtyExamples)
            {
                // A matching command exists here for each control because removal has already run.
                var config = GetThPtyExaysConfigCommand(wakeExample, configCommands);
                wakeExample.UpdateHoldsControlSettings(config);
            }
        }

        /// <summary>
        /// Sets the scroller that new plugin controls are configured with
        /// </summary>
        public void SetMouseWheelScroller(ConfigMouseWheelScroller scroller)
        {
            // Only controls created after this call are configured with the new scroller.
            this.m_scroller = scroller;
        }
    }
}
