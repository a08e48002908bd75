/*
 * Contract for a Lync client: reading availability and custom activities, checking connection and
 * sync settings, setting availability or a custom activity, and hearing of changes and sign-in.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.Logic.Sync.DataClasses;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
    public interface LyncClientAdapter
    {
        LyncAvailabilityInfo Availability { get; }
        string CustomActivity { get; }
        IEnumerable<CustomLyncActivity> CustomActivities { get; }
        bool IsConnected { get; }
        bool PresenceSyncEnabled { get; }

        event AvailabilityInformationChangedEventHandler AvailabilityChanged;
        event EventHandler ClientSignedIn;

        /// <summary>
        /// Both setters take a callback and return a bool.
        /// </summary>
        bool SetAvailabilityTo(LyncAvailabilityInfo availability, Action callback);
        bool SetCustomActivityTo(int customId, Action callback);
        void Start();
        void Stop();
    }
}
