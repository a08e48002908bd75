/*
 * Creates Belletor wrappers either by starting a new Outlook application or by wrapping an object
 * handed in. Each FromObject method checks the object's runtime interop type with a pattern match
 * and returns null when it does not match. Exceptions during the check or the construction are
 * logged as warnings and also turn into null, so callers only need to test for null.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public class BelletorOutlookFactoryImpl : BelletorOutlookFactory
    {
        public override BelletorOutlookApplication CreateApplication()
        {
            // ApplicationClass creates a new Outlook Application COM object. No try/catch
            // surrounds this call, so failures reach the caller.
            return new BelletorOutlookApplicationImpl(new Outlook.ApplicationClass());
        }

        public override BelletorOutlookApplication CreateApplicationFromObject(object app)
        {
            try
            {
                // The is pattern is false both for null and for an object that is not an
                // Application, so both return null.
                return app is Outlook.Application outApp
                                        ? new BelletorOutlookApplicationImpl(outApp)
                                        : null;
            }
            catch (Exception ex)
            {
                // Warn is invoked only when a handler is set; otherwise the exception is dropped
                // without a trace.
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }

        public override BelletorOutlookAppointmentItem CreateAppointmentItemFromObject(object item)
        {
            try
            {
                // Same pattern as CreateApplicationFromObject, applied to appointment items.
                return item is Outlook.AppointmentItem outItem
                                        ? new BelletorOutlookAppointmentItemImpl(outItem)
                                        : null;
            }
            catch (Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }

        public override BelletorOutlookFolder CreateFolderFromObject(object folder)
        {
            try
            {
                // Tests against MAPIFolder, the interface that Outlook folder objects implement,
                // so a folder passed in as object is accepted.
                return folder is Outlook.MAPIFolder outFolder
                                        ? new BelletorOutlookFolderImpl(outFolder)
                                        : null;
            }
            catch (Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }

        public override BelletorOutlookSelection CreateSelectionFromObject(object selection)
        {
            try
            {
                // Same pattern for selections. The returned wrapper is new and owned by the
                // caller.
                return selection is Outlook.Selection outSelection
                                        ? new BelletorOutlookSelectionImpl(outSelection)
                                        : null;
            }
            catch (Exception ex)
            {
                OutlookAccessLogger.Instance.Warn?.Invoke(ex.ToString());
                return null;
            }
        }
    }
}
