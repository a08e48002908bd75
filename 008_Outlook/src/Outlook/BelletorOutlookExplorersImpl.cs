/*
 * Exposes Outlook's explorer collection as a count, an indexer that wraps each explorer, and a
 * NewExplorer event raised with a wrapped explorer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using m = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass",
        Justification = "This is an implmentation detail")]
    public partial class BelletorOutlookExplorersImpl : BelletorOutlookExplorers
    {
        private readonly BelletorOutlook<m.Explorers> _explorers;

        public event EventHandler<BelletorOutlookExplorer> NewExplorer;

        public int Count { get { return _explorers.Object.Count; } }

        /// <summary>
        /// The wrapper lives only while handlers run and is disposed when they return, so a handler
        /// must not keep it.
        /// </summary>
        private void OnNewExplorer(m.Explorer explorer)
        {
            using (var belletorEx = new BelletorOutlookExplorerImpl(explorer))
            {
                // Copying the delegate first means an unsubscribe between the null check and the
                // call cannot leave a null handler to invoke.
                EventHandler<BelletorOutlookExplorer> handler = NewExplorer;
                handler?.Invoke(this, belletorEx);
            }
        }

        public BelletorOutlookExplorer this[int index]
        {
            get
            {
                m.Explorer explorer = _explorers.Object[index];
                return explorer == null ? null : new BelletorOutlookExplorerImpl(explorer);
            }
        }
    }
}
