/*
 * Stores a display theme as a configuration element backed by a copyable data object; the public
 * setter flags changes through MarkDirty, while SetInitialTheme goes through SetInitialData
 * instead.
 */
namespace Fensatix.Interact.UI
{
    public class DisplayConfigElement : Data.ConfigurationElement<DisplayConfigElement, DisplayConfigElement.DisplayConfiguraton>
    {
        public DisplayConfigElement() { SetInitialData(ElementData); }

        protected sealed override DisplayConfiguraton ElementData { get { return base.ElementData; } set { base.ElementData = value; } }

        public ThemeSupport.ThemeName Theme
        {
            get { return ElementData.Theme; }
            set
            {
                // Returning early on an equal value keeps MarkDirty from flagging an unchanged
                // theme.
                if (ElementData.Theme == value) return;
                ElementData.Theme = value; MarkDirty();
            }
        }

        public void SetInitialTheme(ThemeSupport.ThemeName theme)
        {
            // Unlike the Theme setter, this path never calls MarkDirty.
            ElementData.Theme = theme;
            SetInitialData(ElementData);
        }

        protected override DisplayConfigElement NewElement() { return new DisplayConfigElement(); }

        public class DisplayConfiguraton : ICopyableData
        {
            public ThemeSupport.ThemeName Theme;

            /// <summary>
            /// Reassigning the copy's Theme field leaves the source instance's field unchanged.
            /// </summary>
            public DisplayConfiguraton Copy() => new DisplayConfiguraton { Theme = Theme };
        }
    }
}
