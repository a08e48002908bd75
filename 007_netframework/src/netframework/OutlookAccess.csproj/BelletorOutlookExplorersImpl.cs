/*
 * Wraps Outlook's explorers collection, exposing its count, an indexer that returns new explorer
 * wrappers, and a NewExplorer event.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public partial class BelletorOutlookExplorersImpl : BelletorOutlookExplorers, IDisposable
    {
        private readonly BelletorOutlook<Outlook.Explorers> _explorers;

        public event EventHandler<BelletorOutlookExplorer> NewExplorer;

        public int Count => _explorers.Object.Count;

        private void OnNewExplorer(Outlook.Explorer explorer)
        {
            // The wrapper passed to handlers is disposed as soon as they return, so a handler that
            // needs the explorer later must call AddReference.
            using (var exp = new BelletorOutlookExplorerImpl(explorer))
            {
                NewExplorer?.Invoke(this, exp);
            }
        }

        public BelletorOutlookExplorer this[int index]
        {
            get
            {
                // Outlook collections are indexed from 1. Each call returns a new wrapper, or null
                // if Outlook returns none.
                var explorer = _explorers.Object[index];

                return explorer != null ? new BelletorOutlookExplorerImpl(explorer)
                                        : null;
            }
        }
    }
}
