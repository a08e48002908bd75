/*
 * Relays emergency-alert notifications between two sides through two events. SetAlertInfo raises
 * AlertSentByPhone with the alert info, and RaiseAlertClearedByInteract, which only code in the
 * same assembly can call, raises AlertClearedByInteract with a status integer. Both events use
 * custom accessors that swap their backing delegate in a compare-and-swap loop, so concurrent
 * subscribes and unsubscribes do not lose handlers.
 */
using System;
using System.Threading;
using Fensatix.Interact.Emergency;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Control messenger of EA status on the phone to the EA alert window
    /// </summary>
    public class AlertControlMessenger
    {
        /// <summary>
        /// Backing delegate for AlertSentByPhone. It is null when nothing is subscribed, and the
        /// accessors replace it only through Interlocked.CompareExchange.
        /// </summary>
        private EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> _alertSentByPhone;
        private EventHandler<int> _alertClearedByInteract;
        private bool _isShown;
        private readonly Object _objLock = new Object();


        public AlertControlMessenger()
        {
        }

        public event EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> AlertSentByPhone
        {
            add
            {
                EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> handler = _alertSentByPhone;
                EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> comparand;

                // Combines the handler into a snapshot and publishes the result only if the field
                // still holds that snapshot. If another thread changed the field meanwhile,
                // CompareExchange returns the newer list and the loop retries with it, so two
                // threads adding A and B at once both end up subscribed.
                do
                {
                    comparand = handler;
                    EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> newEvent =
                        (EventHandler<EmergencyAlertEvent.EmergencyAlertInfo>) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange(ref _alertSentByPhone, newEvent, comparand);
                } while (handler != comparand);
            }

            remove
            {
                EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> handler = _alertSentByPhone;
                EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> comparand;

                // Delegate.Remove drops the last occurrence of value. Removing a handler that was
                // never added leaves the list as it is, and removing the only one yields null.
                do
                {
                    comparand = handler;
                    EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> newEvent =
                        (EventHandler<EmergencyAlertEvent.EmergencyAlertInfo>) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange(ref _alertSentByPhone, newEvent, comparand);
                } while (handler != comparand);
            }
        }

        public event EventHandler<int> AlertClearedByInteract
        {
            add
            {
                EventHandler<int> handler = _alertClearedByInteract;
                EventHandler<int> comparand;

                do
                {
                    comparand = handler;
                    EventHandler<int> newEvent = (EventHandler<int>) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange(ref _alertClearedByInteract, newEvent, comparand);
                } while (handler != comparand);
            }

            remove
            {
                EventHandler<int> handler = _alertClearedByInteract;
                EventHandler<int> comparand;

                do
                {
                    comparand = handler;
                    EventHandler<int> newEvent = (EventHandler<int>) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange(ref _alertClearedByInteract, newEvent, comparand);
                } while (handler != comparand);
            }
        }

        public bool IsShown
        {
            get { return _isShown; }
            private set { _isShown = value; }
        }

        public void SetAlertInfo(EmergencyAlertEvent.EmergencyAlertInfo alertInfo)
        {
            // Reading the field once into a local means that if the last handler unsubscribes on
            // another thread after the null check, the call is still made on a non-null list.
            // Handlers then run synchronously on the caller's thread.
            EventHandler<EmergencyAlertEvent.EmergencyAlertInfo> threadSafeEvent = _alertSentByPhone;
            if (threadSafeEvent != null)
                threadSafeEvent(this, alertInfo);
        }

        internal void RaiseAlertClearedByInteract(int eaAlertStatus)
        {
            EventHandler<int> threadSafeEvent = _alertClearedByInteract;
            if (threadSafeEvent != null)
                threadSafeEvent(this, eaAlertStatus);
        }
    }
}
