/*
 * Finds the appointment the user is working with. It first checks the active inspector's current
 * item and otherwise falls back to the first item in the active explorer's selection. Intermediate
 * wrappers are disposed through using blocks, and any exception on the way yields null instead of
 * propagating.
 */
using System;

namespace OutlookAccess
{
    public static class OutlookUtils
    {
        /// <summary>
        /// This message fragment is matched by IsOutlookInstallIssueException.
        /// </summary>
        const string HRESULT_FIND_PABAPPLICATION = "This operation failed because the QueryInterface call on the COM component for the interface with IID";

        /// <summary>
        /// Try to get current outlook appointment item from the application
        /// </summary>
        public static BelletorOutlookAppointmentItem GetCurrentAppointmentItem(BelletorOutlookApplication application)
        {
            try
            {
                // An open inspector takes priority over the explorer selection.
                BelletorOutlookAppointmentItem result = tryGetAppointmentItemByActiveInspector(application);
                if (result == null)
                    result = tryGetAppointmentItemByActiveExplorer(application);
                return result;
      }
            catch (Exception)
      {
                return null;
            }
        }

        private static BelletorOutlookAppointmentItem tryGetAppointmentItemByActiveInspector(BelletorOutlookApplication application)
        {
            using (var oInspector = application.ActiveInspector())
            {
                if (oInspector == null)
                    return null;

                using (var item = oInspector.GetCurrentItem())
                {
                    // A current item that is not an appointment gives null here, which lets the
                    // explorer path be tried.
                    if (item != null && item.IsAppointmentItem)
                        return item.ToAppointmentItem();
                }
            }
            return null;
        }

        private static BelletorOutlookAppointmentItem tryGetAppointmentItemByActiveExplorer(BelletorOutlookApplication application)
        {
            using (BelletorOutlookExplorer oExplorer = application.ActiveExplorer())
            {
                if (oExplorer == null)
                    return null;

                using (var oSelection = oExplorer.GetSelection())
                {
                    // A missing or empty selection returns null before the indexer is touched.
                    if (oSelection == null || oSelection.Count <= 0)
                        return null;
                    else {
                        // Index 1 is taken as the first selected item. When several items are
                        // selected, only that one is examined.
                        using (var item = oSelection[1]) {
                            if (item.IsAppointmentItem)
                                return item.ToAppointmentItem();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// some outlook 64 bit install issues
        /// </summary>
        public static bool IsOutlookInstallIssueException(InvalidCastException e)
        {
            // This is a plain substring test on the exception message.
            return e.Message.Contains(HRESULT_FIND_PABAPPLICATION);
        }
    }
}
