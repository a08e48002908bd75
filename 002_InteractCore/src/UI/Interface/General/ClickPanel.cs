namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A scroll panel item whose control is a <see cref="ClickPanel"/>.
    /// </summary>
    public abstract class ClickPanelScrollPanelItem : ScrollPanelItem
    {
        /// <summary>
        /// An item the layout sizes (its width is the column's, its height set from the zoom level).
        /// </summary>
        protected ClickPanelScrollPanelItem() : this(0, 0) { }

        protected ClickPanelScrollPanelItem(int width, int height) : base(width, height) { }
    }

    /// <summary>
    /// The control of a <see cref="ClickPanelScrollPanelItem"/>.  It builds its child controls in three steps,
    /// which the derived panels override: create them, set them up, and add them to the panel.
    /// </summary>
    public class ClickPanel : DevComponents.DotNetBar.PanelEx
    {
        private readonly ClickPanelScrollPanelItem item;

        public ClickPanel(ClickPanelScrollPanelItem item)
        {
            this.item = item;

            SuspendLayout();
            allocateComponents();
            setComponentAttributes();
            addToControls();
            ResumeLayout(false);
        }

        /// <summary>
        /// Create the child controls.
        /// </summary>
        protected virtual void allocateComponents()
        {
        }

        /// <summary>
        /// Set the child controls' names, sizes, fonts and colours.
        /// </summary>
        protected virtual void setComponentAttributes()
        {
        }

        /// <summary>
        /// Add the child controls to the panel.
        /// </summary>
        protected virtual void addToControls()
        {
        }
    }
}
