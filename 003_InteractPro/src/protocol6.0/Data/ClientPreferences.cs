/*
 * Keeps the contact list's zoom settings: for each density level, the column width, line count,
 * font sizes and spacing that the contact layout uses. The serializable data holds these as a
 * list, while the element works on a dictionary keyed by density level. The ElementData getter
 * copies the dictionary back into the list before handing the data out, and the setter rebuilds
 * the dictionary and applies version upgrades after new data arrives. Callers read and change
 * levels through GetParameters and SetParameters, and can raise preview events while a level is
 * being chosen.
 */
using System;
using System.Xml.Serialization;
using Fensatix.Interact.Utility;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.UI;
using ZoomLevelParameters = Fensatix.Interact.UI.SimulatedFlowLayoutPanel.ZoomLevelParameters;

namespace Fensatix.Interact.Data
{
    public class ContactDisplaySettingsElement : ConfigurationElement<ContactDisplaySettingsElement, ContactDisplaySettingsElement.ContactDisplaySettings>
    {
        public class ContactDisplaySettings : ConfigurationElement<ContactDisplaySettingsElement, ContactDisplaySettingsElement.ContactDisplaySettings>.ICopyableData
        {
            //This is the version number of this dialog's settings.  See comments in
            public int VersionNumber = 1;       //ConfiguationElement for additional information.
            /// <summary>
            /// Instance initializers run after the static constructor, so the default table is
            /// already filled. The list holds the same objects as that static table, not copies.
            /// </summary>
            public List<ZoomLevelParameters> ParametersList = DefaultParametersList.Values.ToList();
            public static Dictionary<DensityLevel, ZoomLevelParameters> DefaultParametersList;

            /// <summary>
            /// Defines the default parameters for ExtraLarge, Large and Normal only, so any level
            /// outside these three has no default.
            /// </summary>
            static ContactDisplaySettings()
            {
                DefaultParametersList = new Dictionary<DensityLevel, ZoomLevelParameters>()
                {
                    { DensityLevel.ExtraLarge, new ZoomLevelParameters() {
                        DensityLevel = DensityLevel.ExtraLarge,
                        LayoutStrategy = LayoutStrategy.Auto,
                        MinimumColumnWidth = 320,
                        ContactLines = 2,
                        ContactLine1FontSize = GraphicsHelpers.SettingsFormButtonExtraLargeFontSize,
                        ContactLine2FontSize = GraphicsHelpers.SettingsFormButtonSmallFontSize } },

                    { DensityLevel.Large, new ZoomLevelParameters() {
                            DensityLevel = DensityLevel.Large,
                            LayoutStrategy = LayoutStrategy.Auto,
                            MinimumColumnWidth = 260,
                            ContactLines = 2,
                            ContactLine1FontSize = GraphicsHelpers.SettingsFormButtonLargeFontSize,
                            ContactLine2FontSize = GraphicsHelpers.SettingsFormButtonSmallFontSize } },

                    { DensityLevel.Normal, new ZoomLevelParameters() {
                            DensityLevel = DensityLevel.Normal,
                            LayoutStrategy = LayoutStrategy.Auto,
                            MinimumColumnWidth = 220,
                            ContactLines = 2,
                            ContactLine1FontSize = GraphicsHelpers.SettingsFormButtonNormalFontSize,
                            ContactLine2FontSize = GraphicsHelpers.SettingsFormButtonSmallFontSize } }
                };
            }

            public ContactDisplaySettings() { }

            /// <summary>
            /// The new list is a shallow copy that shares its ZoomLevelParameters objects with this
            /// one. VersionNumber is not copied, so the copy keeps its initializer value of 1.
            /// </summary>
            public ContactDisplaySettingsElement.ContactDisplaySettings Copy()
            {
                ContactDisplaySettings newData = new ContactDisplaySettings();

                newData.ParametersList = new List<ZoomLevelParameters>(ParametersList);

                return newData;
            }
        }

        public class ZoomLevelPreviewEventArgs : EventArgs
        {
            public ZoomLevelPreviewEventArgs(DensityLevel level) { Level = level; }

            /// <summary>
            /// Lets a subclass supply Level through an override instead of the private setter.
            /// </summary>
            protected ZoomLevelPreviewEventArgs() { }

            public virtual DensityLevel Level { get; private set; }
            public virtual bool RestoreOriginalLevel { get { return false; } }
        }
        
        /// <summary>
        /// Signals a return to the level shown before previewing; Level reads None, so handlers
        /// should check RestoreOriginalLevel.
        /// </summary>
        private class OriginalZoomLevelEventArgs : ZoomLevelPreviewEventArgs
        {
            public OriginalZoomLevelEventArgs() : base() { }
            public override DensityLevel Level { get { return DensityLevel.None; } }
            public override bool RestoreOriginalLevel { get { return true; } }
        }

        /// <summary>
        /// Signature of one version-upgrade step in ensureSettingsAreCurrent.
        /// </summary>
        private delegate void ParameterSyncHandler();

        private const int CurrentVersionNumber = 1;

        /// <summary>
        /// The lookup table holds the same objects as Copyable.ParametersList, so changing an entry
        /// here also changes the serialized list.
        /// </summary>
        private readonly Dictionary<DensityLevel, ZoomLevelParameters> mParametersList = new Dictionary<DensityLevel, ZoomLevelParameters>();

        public event EventHandler<ZoomLevelPreviewEventArgs> ZoomLevelPreview;

        public ContactDisplaySettingsElement()
        {
            //Update the lookup table to reflect any changes from the de-serialization of an old version of this element.
            //See the SPD for this element for additional information.
            updateLookupTableFromParameters();
            ensureSettingsAreCurrent();
            // Reading ElementData here copies the table back into the list before it is stored as
            // the original.
            SetOriginalData(ElementData);   //Set the original values
        }

        protected override ContactDisplaySettings ElementData
        {
            get
            {
                //Update the parameters list from the lookup table before returning the element data (pre-serialization)
                updateParametersFromLookupTable();

                return this.Copyable;
            }
            set
            {
                this.Copyable = value;

                //Update the lookup table from the parameters list after assigning the element data (post-de-serialization)
                updateLookupTableFromParameters();
                ensureSettingsAreCurrent();
            }
        }

        /// <summary>
        /// None falls back to Normal. A missing level throws KeyNotFoundException. Callers get a
        /// copy, so editing it does not touch the stored entry.
        /// </summary>
        public ZoomLevelParameters GetParameters(DensityLevel level)
        {
            if (level == DensityLevel.None)
                level = DensityLevel.Normal;

            return mParametersList[level].Copy();
        }

        public void SetParameters(ZoomLevelParameters zoomLevelParameters)
        {
            var level = zoomLevelParameters.DensityLevel;
            // An equal entry is skipped, so ApplyChanges is only called when something changed.
            if (mParametersList.ContainsKey(level))
            {
                if (mParametersList[level].Equals(zoomLevelParameters))
                    return;
            }

            // Stores the caller's object itself, so later changes the caller makes to it also
            // reach this table.
            mParametersList[level] = zoomLevelParameters;
            ApplyChanges();
        }

        private void updateLookupTableFromParameters()
        {
            mParametersList.Clear();
            // If two entries share a density level, the later one wins.
            foreach (ZoomLevelParameters level in this.Copyable.ParametersList)
                mParametersList[level.DensityLevel] = level;
        }

        private void updateParametersFromLookupTable()
        {
            // Clears and refills the list from the dictionary, so the list order follows the
            // dictionary's enumeration.
            this.Copyable.ParametersList.Clear();
            foreach (ZoomLevelParameters level in mParametersList.Values)
            {
                this.Copyable.ParametersList.Add(level);
            }
        }

        /// <summary>
        /// Deprecated: called during object de-serialization to ensure the settings
        /// file is compatible with the current version of this element.  The de-serialization
        /// process calls the ElementData.Set accessor, which will perform the updates.
        /// </summary>
        private void ensureSettingsAreCurrent()
        {
            // Entry i upgrades data saved at version i. For example, data at version 0 runs entry
            // 0, while data at version 1 runs nothing, because the loop starts at 1 and the array
            // has one entry.
            ParameterSyncHandler[] updates = 
            {
                delegate() 
                {
                    var defaultValues = new ContactDisplaySettings();

                    foreach (var level in mParametersList.Keys)
                    {
                        // First throws InvalidOperationException if a stored level has no default
                        // entry.
                        ZoomLevelParameters parameters = defaultValues.ParametersList.First(c => c.DensityLevel == level);

                        // A zero padding or gutter is filled from the defaults; any non-zero value
                        // is kept.
                        if (mParametersList[level].RowPadding == 0)
                        {
                            mParametersList[level].RowPadding = parameters.RowPadding;
                        }

                        if (mParametersList[level].ColumnGutterSize == 0)
                            mParametersList[level].ColumnGutterSize = parameters.ColumnGutterSize;
                    }
                }
            };

            // Reading ElementData here also copies the table into the list, so any upgrade changes
            // are saved with the data.
            for (int i = ElementData.VersionNumber; i < updates.Length; i++)
            {
                updates[i]();
            }

            // Stamped even when no step ran, so later loads skip the upgrades.
            ElementData.VersionNumber = CurrentVersionNumber;
        }

        public void PreviewZoomLevel(DensityLevel level)
        {
            if (ZoomLevelPreview != null)
                ZoomLevelPreview(this, new ZoomLevelPreviewEventArgs(level));
        }

        public void ResotreOriginalZoomLevel()
        {
            if (ZoomLevelPreview != null)
                ZoomLevelPreview(this, new OriginalZoomLevelEventArgs());
        }

        /// <summary>
        /// The setter rebuilds the lookup table from the fresh defaults, and the getter then
        /// records them as the original data.
        /// </summary>
        public void ResetToDefaults()
        {
            ElementData = new ContactDisplaySettings();
            SetOriginalData(ElementData);
            ApplyChanges();
        }

        protected override ContactDisplaySettingsElement NewElement()
        {
            // Built through the constructor, so the new element starts with its lookup table
            // filled and upgrades applied.
            return new ContactDisplaySettingsElement();
        }
    }
}
