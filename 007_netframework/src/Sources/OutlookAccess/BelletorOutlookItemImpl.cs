using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookItem to wrap an Outlook item object
    /// </summary>
    public class BelletorOutlookItemImpl : BelletorOutlookItem, IDisposable
    {
        #region Fields

        /// <summary>
        /// The Outlook item object
        /// </summary>
        private readonly BelletorOutlook<object> _item;

        #endregion

        #region Properties

        /// <summary>
        /// Returns true, if the object is a contact item
        /// </summary>
        public bool IsContactItem => _item.Object is ContactItem;

        /// <summary>
        /// Returns true, if the object is a appointment item
        /// </summary>
        public bool IsAppointmentItem => _item.Object is AppointmentItem;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook item object
        /// </summary>
        internal BelletorOutlookItemImpl(object item)
        {
            _item = new BelletorOutlook<object>(item);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                _item.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }

        #endregion

        #region Conversions

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookBaseItem ToBelletorOutlookBaseItem()
        {
            BelletorOutlookBaseItem result = ToAppointmentItem();
            result = result ?? ToContactItem();

            return result;
        }

        /// <summary>
        /// Returns the basic items of the Appointment Item as a string
        /// It is used to create some Debug information
        /// </summary>
        public string GetAppointmentItemDebugInfoForCase41414()
        {
            var appointmentItem = _item.Object as AppointmentItem;
            if (appointmentItem == null)
            {
                return "Item is null!";
            }

            return $"Subject: {appointmentItem.Subject}  Start: {appointmentItem.Start:g}  End: {appointmentItem.End:g}  OutlookVersion: {appointmentItem.OutlookVersion}";
        }

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookContactItem ToContactItem()
        {
            return IsContactItem ? new BelletorOutlookContactItemImpl(_item.Object as ContactItem) : null;
        }

        /// <summary>
        /// May return null!
        /// </summary>
        public BelletorOutlookAppointmentItem ToAppointmentItem()
        {
            return IsAppointmentItem ? new BelletorOutlookAppointmentItemImpl(_item.Object as AppointmentItem) : null;
        }
        #endregion Conversions
    }
}
