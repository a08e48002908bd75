/*
 * Wraps a layout item together with a mutable Used flag whose initial value is read from a
 * constant table.
 */
using Fensatix.Interact.UI;

namespace App
{
    class LayoutItemState
    {
        public LayoutItemState(global::Fensatix.Interact.UI.ILayoutItem ILayoutItem)
        {
            this.Item = ILayoutItem;
            // Any nonzero table value starts the item as used.
            this.Used = ConstantTable.GetInt32(15184) != 0;
        }

        public global::Fensatix.Interact.UI.ILayoutItem Item
        {
            get;
            private set;
        }

        public bool Used
        {
            get;
            set;
        }
    }
}
