/*
 * Creates library wrappers over Outlook interop objects: either a fresh Outlook application
 * activated through COM, or wrappers around objects the caller already holds. The object-based
 * methods return null both for an object of the wrong type and for any exception, logging the
 * exception as a warning.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public class BelletorOutlookFactoryImpl : BelletorOutlookFactory
    {
        public override BelletorOutlookApplication CreateApplication()
        {
            Application application;
            try
            {
                // Activates the COM class through the type registered for the class ID given.
                // Where COM activation is not supported this throws PlatformNotSupportedException,
                // which leads to the fallback below.
                application = (Application)
                    Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
            }
            catch (PlatformNotSupportedException ex)
            {
                // no COM activation here (Mono): attach to the in-process Outlook the interop assembly holds
                OutlookAccessLogger.Instance.Info?.Invoke(ex.Message);
                application = new ApplicationClass();
            }
            return new BelletorOutlookApplicationImpl(application);
        }

        public override BelletorOutlookApplication CreateApplicationFromObject(object app)
        {
            try
            {
                // A null app fails the is test and returns null without logging. The catch covers
                // failures inside the wrapper constructor.
                return (app is Application) ? new BelletorOutlookApplicationImpl((Application)app) : (BelletorOutlookApplication)null;
            }
            catch (System.Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }

        public override BelletorOutlookAppointmentItem CreateAppointmentItemFromObject(object item)
        {
            try
            {
                // A mail item or any other non-appointment object yields null, not an exception.
                return (item is AppointmentItem) ? new BelletorOutlookAppointmentItemImpl((AppointmentItem)item) : (BelletorOutlookAppointmentItem)null;
            }
            catch (System.Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }

        public override BelletorOutlookFolder CreateFolderFromObject(object folder)
        {
            try
            {
                // The test is against MAPIFolder, so any object implementing that interface is
                // accepted.
                return (folder is MAPIFolder) ? new BelletorOutlookFolderImpl((MAPIFolder)folder) : (BelletorOutlookFolder)null;
            }
            catch (System.Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }

        public override BelletorOutlookSelection CreateSelectionFromObject(object selection)
        {
            try
            {
                return (selection is Selection) ? new BelletorOutlookSelectionImpl((Selection)selection) : (BelletorOutlookSelection)null;
            }
            catch (System.Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }
    }
}
