/*
 * Wraps an Outlook inspector and returns the item it currently shows as a new generic item
 * wrapper.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public class BelletorOutlookInspectorImpl : BelletorOutlookInspector, IDisposable
    {
        private readonly BelletorOutlook<Outlook.Inspector> _inspector;

        internal BelletorOutlookInspectorImpl(Outlook.Inspector inspector)
        {
            this._inspector = new BelletorOutlook<Outlook.Inspector>(inspector);
        }

        public void Dispose()
        {
            try
            {
                _inspector.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        public BelletorOutlookItem GetCurrentItem()
        {
            // The "is object" pattern only filters out null, so every kind of current item is
            // wrapped. The caller owns the returned wrapper.
            return _inspector.Object.CurrentItem is object currentIteem
                                    ? new BelletorOutlookItemImpl(currentIteem)
                                    : null;
        }
    }
}
