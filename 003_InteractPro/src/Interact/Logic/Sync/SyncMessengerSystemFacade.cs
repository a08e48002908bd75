/*
 * Contract that sync code uses to act on the wider application: dialing, reading sync
 * configuration, choosing a number, showing messages, setting presence and DND as integers,
 * hanging up and showing the main window.
 */
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Logic.Sync
{
    public interface SyncMessengerSystemFacade : OptionScreenLauncher
    {
        void DialNumber(string number);
        SyncConfigurationElement GetSyncConfig();
        string SelectNumber(List<ContactNumberToDialForm.NumberToDial> numbers);
        void ShowSyncDisabledMessage();
        void ShowErrorRetrievingNumbersMessage();
        void ShowNoNumberFoundMessage();
        bool IsSyncEnabled();
        void SetPresence(int presence);
        void SetDnd(int dnd);
        void HangupPhone();
        /// <summary>
        /// The Simulate methods come in two opposing pairs: suspend and unsuspend, and phone
        /// disconnect and reconnect.
        /// </summary>
        void SimulateSuspend();
        void SimulateUnsuspend();
        void SimulatePhoneDisconnect();
        void SimulatePhoneReconnect();
        void ShowMainWindow();
    }
}
