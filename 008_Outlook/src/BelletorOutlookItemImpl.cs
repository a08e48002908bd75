/*
 * Wraps a single Outlook item of unknown kind and tells contact items from appointment items by
 * type tests on the wrapped object. The conversion methods hand back a new typed wrapper for the
 * matching kind and null otherwise. Dispose ignores COM failures that occur once the underlying
 * item is gone.
 */
#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public class BelletorOutlookItemImpl : BelletorOutlookItem, IDisposable
    {
        #region Data

        /// <summary>
        /// Holds the raw item as object because Outlook delivers items untyped; every property and
        /// method here casts from it.
        /// </summary>
        private readonly BelletorOutlook<object> _item;

        #endregion

        #region Properties

        public bool IsContactItem
        {
            get { return _item.Object is ContactItem; }
        }

        public bool IsAppointmentItem
        {
            get { return _item.Object is AppointmentItem; }
        }

        #endregion

        #region Constructor

        internal BelletorOutlookItemImpl(object item)
        {
            _item = new BelletorOutlook<object>(item);
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            try
            {
                _item.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the item is not valid anymore
                   because the item has been deleted. this happens often on linux
                   platforms and do no real harm for the system.
                 */
            }
        }

        public BelletorOutlookBaseItem ToBelletorOutlookBaseItem()
        {
            // Tries the appointment first and falls back to the contact, so the result is null
            // when the item is neither; the cast lets ?? combine the two wrapper types.
            return (BelletorOutlookBaseItem) ToAppointmentItem() ?? ToContactItem();
        }
        
        /// <returns>
        /// A debug string for the appointment item
        /// </returns>
        public string GetAppointmentItemDebugInfoForCase41414()
        {
            AppointmentItem apptItem;
            // The same text is returned when the object exists but is not an AppointmentItem,
            // because the as-cast then yields null.
            if ((apptItem = _item.Object as AppointmentItem) == null) return "Item is null!";
            // The g format gives the culture's short date with short time for Start and End.
            return $"Subject: {apptItem.Subject}  Start: {apptItem.Start:g}  End: {apptItem.End:g}  OutlookVersion: {apptItem.OutlookVersion}";
        }
        
        public BelletorOutlookContactItem ToContactItem()
        {
            // Each call builds a fresh wrapper around the same contact object rather than reusing
            // one.
            return IsContactItem ? new BelletorOutlookContactItemImpl(_item.Object as ContactItem) : null;
        }

        public BelletorOutlookAppointmentItem ToAppointmentItem()
        {
            return IsAppointmentItem ? new BelletorOutlookAppointmentItemImpl(_item.Object as AppointmentItem) : null;
        }

        #endregion
    }
}
