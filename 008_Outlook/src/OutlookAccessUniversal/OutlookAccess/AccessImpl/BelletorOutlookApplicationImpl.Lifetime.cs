using System;
using System.Runtime.InteropServices;
using OaOutlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal partial class BelletorOutlookApplicationImpl
    {
        internal BelletorOutlookApplicationImpl(OaOutlook.Application application)
        {
            _application = new BelletorOutlook<OaOutlook.Application>(application);
            ((OaOutlook.ApplicationEvents_11_Event)application).Quit += OnQuit;
        }

        public void Dispose()
        {
            try
            {
                if (!_application.Disposed)
                {
                    ((OaOutlook.ApplicationEvents_11_Event)_application.Object).Quit -= OnQuit;
                }
                _application.Dispose();
            }
            catch (COMException)
            {
            }
        }
    }
}
