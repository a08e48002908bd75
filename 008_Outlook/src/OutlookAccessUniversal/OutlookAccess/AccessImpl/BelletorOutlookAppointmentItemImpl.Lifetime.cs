using System;
using System.Runtime.InteropServices;
using OaOutlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal partial class BelletorOutlookAppointmentItemImpl
    {
        internal BelletorOutlookAppointmentItemImpl(OaOutlook.AppointmentItem item)
        {
            _item = new BelletorOutlook<object>(item);
            item.CustomPropertyChange += OnCustomPropertyChange;
            item.BeforeDelete += OnBeforeDelete;
        }

        public void Dispose()
        {
            try
            {
                if (!_item.Disposed)
                {
                    Object.CustomPropertyChange -= OnCustomPropertyChange;
                    Object.BeforeDelete -= OnBeforeDelete;
                }
                _item.Dispose();
            }
            catch (COMException)
            {
            }
        }
    }
}
