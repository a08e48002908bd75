using System.Collections.Generic;
using Fensatix.Interact.Phone;

namespace Singletons
{
    // Static forwarders of the Lync and Outlook synchronization: the calls it follows, by the appearance each is on.

    /// <summary>
    /// The appearances of the calls the synchronization follows: the call on each appearance key, whether it was
    /// placed from this phone, and the kind of appearance a call state occupies.
    /// </summary>
    internal static class AppearanceManager
    {
        private static readonly object callsLock = new object();
        private static readonly Dictionary<string, Call> callsByAppearance = new Dictionary<string, Call>();

        /// <summary>Call.Outbound; the call is noted on its appearance, for its state to be read by key</summary>
        public static bool IsOutbound(Call call)
        {
            Note(call);
            return call.Outbound;
        }

        /// <summary>The key of the appearance with the id</summary>
        public static string GetAppearanceKey(string appearanceIndex)
        {
            return appearanceIndex ?? string.Empty;
        }

        /// <summary>The kind of appearance a call in the state is on: a dialing call seizes a line, any other a call appearance</summary>
        public static AppearanceType GetType(CallState.State state)
        {
            switch (state)
            {
                case CallState.State.STATE_UNKNOWN:
                case CallState.State.STATE_ENDED:
                    return AppearanceType.Invalid;
                case CallState.State.STATE_INIT:
                case CallState.State.STATE_DIALING:
                    return AppearanceType.Line;
                default:
                    return AppearanceType.Call;
            }
        }

        public static void Note(Call call)
        {
            lock (callsLock)
            {
                callsByAppearance[GetAppearanceKey(call.AppearanceIndex)] = call;
            }
        }

        public static void Forget(Call call)
        {
            lock (callsLock)
            {
                Call noted;
                string key = GetAppearanceKey(call.AppearanceIndex);
                if (callsByAppearance.TryGetValue(key, out noted) && ReferenceEquals(noted, call))
                {
                    callsByAppearance.Remove(key);
                }
            }
        }

        public static Call CallOn(string appearanceKey)
        {
            lock (callsLock)
            {
                Call call;
                return callsByAppearance.TryGetValue(appearanceKey, out call) ? call : null;
            }
        }
    }

    /// <summary>The state of the call on an appearance (STATE_ENDED once it is gone)</summary>
    internal sealed class PhoneState
    {
        public static readonly PhoneState Instance = new PhoneState();

        private PhoneState()
        {
        }

        public CallState.State GetState(string appearanceKey)
        {
            Call call = AppearanceManager.CallOn(appearanceKey);
            if (call == null || call.State == null)
            {
                return CallState.State.STATE_ENDED;
            }
            return call.State.Value;
        }
    }

    /// <summary>Subscribes to a call's updates (Call.OnCallUpdate) and its end (Call.OnCallEnded)</summary>
    internal sealed class CallManager
    {
        public static readonly CallManager Instance = new CallManager();

        private CallManager()
        {
        }

        public void Subscribe(Call call, CallUpdateHandler handler)
        {
            AppearanceManager.Note(call);
            call.OnCallUpdate += handler;
        }

        public void Unsubscribe(Call call, CallUpdateHandler handler)
        {
            call.OnCallUpdate -= handler;
        }

        public void SubscribeCallEnded(Call call, CallUpdateHandler handler)
        {
            call.OnCallEnded += handler;
        }

        public void UnsubscribeCallEnded(Call call, CallUpdateHandler handler)
        {
            call.OnCallEnded -= handler;
            AppearanceManager.Forget(call);
        }
    }
}

namespace Singletons
{
    using System;
    using Fensatix.Interact.Logic.Sync.Adapters;
    using Fensatix.Interact.Threading;
    using Microsoft.Lync.Model;
    using Trace = Fensatix.Utility.Trace;

    // Static forwarders of the Lync client adapter: its trace lines and the crash test hook.

    /// <summary>The trace of the program (the core process)</summary>
    internal static class CrossProcess
    {
        public static Trace Core
        {
            get { return Trace.Instance; }
        }
    }

    /// <summary>CrashTestInstigator.PossiblyInstigateCrash(location)</summary>
    internal static class CrashTest
    {
        public static void Start(CrashTestLocation location)
        {
            CrashTestInstigator.PossiblyInstigateCrash(location);
        }
    }

    /// <summary>trace.TraceInformation: the Lync client is fetched again</summary>
    internal static class ReconnectActivity
    {
        public static void LogReconnect(Trace trace)
        {
            trace.TraceInformation("Lync client lost: connecting again");
        }
    }

    /// <summary>trace.TraceWarning: contact information was not published, the Lync handlers are not attached</summary>
    internal static class ConnectionFailureActivity
    {
        public static void LogFailure(Trace trace)
        {
            trace.TraceWarning("Not connected to Lync: contact information not published");
        }
    }

    /// <summary>trace.TraceError(message)</summary>
    internal static class LogAssertActivity
    {
        public static void LogError(Trace trace, string message)
        {
            trace.TraceError(message);
        }
    }

    /// <summary>Trace.Instance.TraceError(activity, exception), with the data when given</summary>
    internal static class AssertSection
    {
        public static void LogException(Exception exception, string activity, object data)
        {
            Trace.Instance.TraceError(data == null ? activity : activity + " (" + data + ")", exception);
        }
    }

    /// <summary>new CustomLyncActivity(state)</summary>
    internal static class LyncAdapterFactory
    {
        public static CustomLyncActivity ConvertFrom(CustomAvailabilityState state)
        {
            return new CustomLyncActivity(state);
        }
    }
}

namespace Singletons
{
    using System;
    using Fensatix.Interact.Logic;

    /// <summary>
    /// The synchronization with Interact Sync (the external sync program): SyncManager's installation state,
    /// read once (HaveSynchronizedWithExt) and raised each time it is read again (SynchronizedWithExt).
    /// </summary>
    internal static class ExtService
    {
        public static bool HaveSynchronizedWithExt
        {
            get { return SyncManager.StateRead; }
        }

        public static event EventHandler SynchronizedWithExt
        {
            add { SyncManager.InstallStateRefreshed += value; }
            remove { SyncManager.InstallStateRefreshed -= value; }
        }
    }
}

namespace Singletons
{
    using IPCInterface;

    /// <summary>The program's settings the sync page reads: FensatixInterface.Instance.ConfigurationProvider</summary>
    internal sealed class FensatixInterface
    {
        public static readonly FensatixInterface Instance = new FensatixInterface();

        private readonly SyncPageConfiguration configurationProvider = new SyncPageConfiguration();

        private FensatixInterface()
        {
        }

        public SyncPageConfiguration ConfigurationProvider
        {
            get { return configurationProvider; }
        }
    }

    /// <summary>Whether the sync page's sections open expanded (registry values shared with Interact Sync)</summary>
    internal sealed class SyncPageConfiguration
    {
        private readonly SynchronizedRegistryEntry<bool> clickToDialExpanded = Softphone.RegistryEntryBase<bool>.Create("SyncClickToDialIsExpanded", true);
        private readonly SynchronizedRegistryEntry<bool> synchronizationOptionsExpanded = Softphone.RegistryEntryBase<bool>.Create("SyncSynchronizationOptionsIsExpanded", true);

        public bool SyncClickToDialIsExpanded
        {
            get { return clickToDialExpanded.GetValue(); }
        }

        public bool SyncSynchronizationOptionsIsExpanded
        {
            get { return synchronizationOptionsExpanded.GetValue(); }
        }
    }
}

namespace Singletons
{
    using System;
    using System.Windows.Forms;
    using Fensatix.Interact.Logic.Sync;

    /// <summary>configExpert.PromptToInstallSync(parentForm, callback): the user chooses Lync or Outlook sync, then it is installed</summary>
    internal static class InstanceHolder1056
    {
        public static void Invoke(Form parentForm, Action callback)
        {
            Fensatix.Interact.UI.Main.Instance.PromptToInstallSync(parentForm, callback);
        }
    }
}
