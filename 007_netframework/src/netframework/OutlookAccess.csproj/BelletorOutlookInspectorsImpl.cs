/*
 * Wraps Outlook's inspectors collection and raises NewInspector with a Belletor wrapper for each
 * inspector passed to OnNewInspector.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public partial class BelletorOutlookInspectorsImpl : BelletorOutlookInspectors, IDisposable
    {
        private readonly BelletorOutlook<Outlook.Inspectors> _inspectors;

        public event EventHandler<BelletorOutlookInspector> NewInspector;

        private void OnNewInspector(Outlook.Inspector inspector)
        {
            // Handlers receive a wrapper that is disposed once they return, so they must not store
            // it.
            using (var insp = new BelletorOutlookInspectorImpl(inspector))
            {
                NewInspector?.Invoke(this, insp);
            }
        }
    }
}
