#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public partial class BelletorOutlookInspectorsImpl
    {
        #region Constructor

        internal BelletorOutlookInspectorsImpl(Inspectors inspectors)
        {
            _inspectors = new BelletorOutlook<Inspectors>(inspectors);
            inspectors.NewInspector += OnNewInspector;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            try
            {
                if (!_inspectors.Disposed)
                {
                    _inspectors.Object.NewInspector -= OnNewInspector;
                }
                _inspectors.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the inspectors collection is not valid anymore
                   because outlook has been closed meanwhile.
                 */
            }
        }

        #endregion
    }
}
