using System;
using System.Collections.Generic;
using System.Reflection;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using OutlookAccess;
using static Fensatix.Interact.Data.Outlook.OutlookAppMonitor;

namespace Fensatix.Interact.Data.Outlook
{
    /// <summary>
    /// This tracks all local folders.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class OutlookFolderMonitor<T>
        where T : class, BelletorOutlookBaseItem
    {
        /// <summary>
        /// These tell us what kind of observable events we are looking for.
        /// </summary>
        private readonly BelletorOutlookItemType outlookItemType;
        private static readonly Dictionary<Type, BelletorOutlookItemType> mapTypeToOutlookItemType = new Dictionary<Type, BelletorOutlookItemType>()
        {
            { typeof(BelletorOutlookAppointmentItem), BelletorOutlookItemType.BelletorOlAppointmentItem }, //this is the value of olAppointmentItem
            { typeof(BelletorOutlookContactItem), BelletorOutlookItemType.BelletorOlContactItem }, //this is the value of olContactItem
        };

        /// <summary>
        /// This is a collection of EntryIds associated with item events.
        /// </summary>
        /// <remarks>
        /// This prevents the registering multiple events for the same entryid.
        /// </remarks>
        private List<string> outlookItemsEntryIds;

        /// <summary>
        /// These are items associated with the item collections.
        /// </summary>
        private readonly List<BelletorOutlookFolder> outlookItemsFolders;
        private List<BelletorOutlookItems> outlookItemsCollections;

        /// <summary>
        /// This is needed to know the app version from a Debug statement when sorting out case 41414.
        /// </summary>
        private OutlookApp application;

        /// <summary>
        /// These are events this publishes when Outlook things happen.
        /// </summary>
        public event EventHandler<EventArgs<T>> ItemAdded;
        public event EventHandler<EventArgs<T>> ItemModified;
        public event EventHandler ItemDeleted;

        /// <summary>
        /// Initializes all the members.
        /// </summary>
        /// <param name="application">
        /// A handle to the Outlook application.
        /// </param>
        public OutlookFolderMonitor(OutlookApp application)
        {
            outlookItemType = mapTypeToOutlookItemType[typeof(T)];
            this.application = application;

            outlookItemsEntryIds = new List<string>();
            outlookItemsFolders = new List<BelletorOutlookFolder>();
            outlookItemsCollections = new List<BelletorOutlookItems>();
        }

        /// <summary>
        /// Registers item events.
        /// </summary>
        /// <param name="anItemFolder">
        /// This is a folder that may or may not already be registered for item events.
        /// </param>
        public void HookupItemEvents(BelletorOutlookFolder anItemFolder)
        {
            if (anItemFolder.DefaultItemType != outlookItemType)
            {
                throw new ArgumentException(string.Format("The folder must be a {0} folder.", outlookItemType));
            }

            if (outlookItemsEntryIds.Contains(anItemFolder.EntryID))
            {
                return;
            }

            //
            // We need to keep a reference to both for the Dispose method.
            //
            BelletorOutlookItems outlookItems = anItemFolder.Items;
            outlookItemsEntryIds.Add(anItemFolder.EntryID);
            outlookItemsFolders.Add(BelletorOutlookFactory.GetInstance(null).CreateFolderFromObject(anItemFolder));
            outlookItemsCollections.Add(outlookItems);

            outlookItems.ItemChange += OnOutlookItemChanged;
            outlookItems.ItemAdd += OnOutlookItemAdded;
            outlookItems.ItemRemove += OnOutlookItemRemoved;
        }

        /// <summary>
        /// Notifies of the deletion of an outlook item.
        /// </summary>
        /// <param name="sender">
        /// Outlook's calendar items
        /// </param>
        /// <param name="e">
        /// Something about the item removed.
        /// </param>
        private void OnOutlookItemRemoved(object sender, EventArgs e)
        {
            try
            {
                EventHandler anEventHandler = ItemDeleted;
                if (anEventHandler != null)
                {
                    anEventHandler(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                AppCenterWrapper.TrackHandledException(ex, "An error occurred handling DispatchCalendarItemEvent", null);
                Trace.Instance.TraceError(ex);
            }
        }

        /// <summary>
        /// Notifies of the new outlook items.
        /// </summary>
        /// <param name="sender">
        /// Outlook's calendar items
        /// </param>
        /// <param name="anBelletorOutlookItem">
        /// The calendar item that was added.
        /// </param>
        private void OnOutlookItemAdded(object sender, BelletorOutlookItem anBelletorOutlookItem)
        {
            DispatchEvent(anBelletorOutlookItem, ItemAdded);
        }

        /// <summary>
        /// Determines what event to dispatch and what to pass.
        /// </summary>
        /// <param name="anBelletorOutlookItem"></param>
        /// <param name="anItemEventhandler"></param>
        private void DispatchEvent(BelletorOutlookItem anBelletorOutlookItem, EventHandler<EventArgs<T>> anItemEventhandler)
        {
            try
            {
                using (T item = anBelletorOutlookItem.ToBelletorOutlookBaseItem() as T)
                {
                    if (item == null)
                    {
                        return;
                    }

                    anItemEventhandler?.Invoke(this, new EventArgs<T>(item));
                }
            }
            catch (InvalidCastException ex)
            {
                if (OutlookUtils.IsOutlookInstallIssueException(ex))
                {
                    BaseFramework.NotifyOfOutlookInstallIssue();
                }
                else
                {
                    AppCenterWrapper.TrackHandledException(ex, "An error occurred handling DispatchCalendarItemEvent", null);
                    Trace.Instance.TraceError(ex);
                }
            }
            catch (TargetInvocationException ex)
            {
                TraceOutlookAppointmentItemDebugInfoForCase41414(anBelletorOutlookItem, ex);
            }
            catch (Exception ex)
            {
                AppCenterWrapper.TrackHandledException(ex, "An error occurred handling DispatchCalendarItemEvent", null);
                Trace.Instance.TraceError(ex);
            }
        }

        /// <summary>
        /// This drops some information that will let us determine why issues stopped occurring with IMAA 3132 so that we can repeat this in previous versions to see if this is our problem.
        /// </summary>
        /// <param name="anBelletorOutlookItem"></param>
        /// <param name="anTargetInvocationException"></param>
        private void TraceOutlookAppointmentItemDebugInfoForCase41414(BelletorOutlookItem anBelletorOutlookItem, TargetInvocationException anTargetInvocationException)
        {
            try
            {
                Trace.Instance.TraceVerbose("BelletorOutlookAppointmentItem: " + anBelletorOutlookItem.GetAppointmentItemDebugInfoForCase41414());
                Trace.Instance.TraceVerbose("VersionNumber: " + application.Version);
                AppCenterWrapper.TrackHandledException(anTargetInvocationException, "An error occurred handling DispatchCalendarItemEvent", null);
                Trace.Instance.TraceError(anTargetInvocationException);
            }
            catch (Exception ex)
            {
                AppCenterWrapper.TrackHandledException(ex, "An error occurred handling TraceOutlookAppointmentItemDebugInfoForCase41414", null);
                Trace.Instance.TraceError(ex);
            }
        }

        /// <summary>
        /// Notifies of the changed of an outlook item.
        /// </summary>
        /// <param name="sender">
        /// Outlook's calendar items
        /// </param>
        /// <param name="anBelletorOutlookItem">
        /// The calendar item that was changed.
        /// </param>
        private void OnOutlookItemChanged(object sender, BelletorOutlookItem anBelletorOutlookItem)
        {
            DispatchEvent(anBelletorOutlookItem, ItemModified);
        }

        /// <summary>
        /// De-registers events.
        /// </summary>
        public void Dispose()
        {
            outlookItemsCollections?.ForEach(anItem => anItem?.Dispose());
            outlookItemsCollections?.Clear();
            outlookItemsCollections = null;

            outlookItemsFolders?.ForEach(anItemFolder => anItemFolder?.Dispose());

            outlookItemsEntryIds?.Clear();
            outlookItemsEntryIds = null;

            application?.Dispose();
            application = null;
        }
    }
}
