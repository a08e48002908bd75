/*
 * Supplies a multi-column simple layout whose column count is fixed.
 */
using System.Collections.Generic;

namespace App
{
    internal class ItemHeightLayout : MultiColumnSimpleLayout
    {
        public ItemHeightLayout(Fensatix.Interact.UI.ILayoutCoordinatorClient coordinatorClient)
            : base(coordinatorClient)
        {
        }
        /// <summary>
        /// Ignores the items list, so the count never depends on how many items there are.
        /// </summary>
        protected override int CalculateColumnCount(IList<Fensatix.Interact.UI.ILayoutItem> items)
        {
            return ConstantTable.Get(24104);
        }
    }
}
