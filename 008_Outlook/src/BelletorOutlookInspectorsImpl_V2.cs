/*
 * Forwards each new Outlook inspector to subscribers of NewInspector, wrapped in a
 * BelletorOutlookInspectorImpl that is disposed as soon as every handler has returned, so handlers
 * must not keep the inspector.
 */
#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public partial class BelletorOutlookInspectorsImpl : BelletorOutlookInspectors, IDisposable
    {
        #region Data

        private readonly BelletorOutlook<Inspectors> _inspectors;

        #endregion

        #region Events

        public event EventHandler<BelletorOutlookInspector> NewInspector;

        #endregion

        #region Methods

        private void OnNewInspector(Inspector inspector)
        {
            // The using block disposes the wrapper even when no handler is attached or a handler
            // throws.
            using (BelletorOutlookInspectorImpl belletorInspector = new BelletorOutlookInspectorImpl(inspector))
                NewInspector?.Invoke(this, belletorInspector);
        }

        #endregion
    }
}
