namespace Fensatix.Interact.UI
{
    public abstract class DraggablePanelScrollPanelItem : ScrollPanelItem
    {
        //this is for the child to create a draggable panel
        protected abstract DraggablePanel CreateNewDraggablePanel();
        protected DraggablePanelScrollPanelItem(int width, int height) : base(width, height) { }

        //this is pretty useless for child, but we have to implement it anyway
        protected sealed override System.Windows.Forms.Control CreateNewControl()
        {
            return CreateNewDraggablePanel();
        }
    }
}
