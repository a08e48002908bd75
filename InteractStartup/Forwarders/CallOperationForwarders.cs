using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
    // Static forwarders of ContactCallAvailability: what its phone and its call target allow.

    /// <summary>target.IsBluetoothCallAllowed</summary>
    internal static class Sentinel1072
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.IsBluetoothCallAllowed;
        }
    }

    /// <summary>!phone.IsCurrentAppearanceBluetooth(): the phone would not call over its Bluetooth line</summary>
    internal static class SingletonHolder007
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(Phone phone)
        {
            return !phone.IsCurrentAppearanceBluetooth();
        }
    }

    /// <summary>phone.SuperviseAppearances has a barge appearance</summary>
    internal static class Sentinel17
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(Phone phone)
        {
            return phone.SuperviseAppearances.ContainsKey(SuperviseMode.Barge);
        }
    }

    /// <summary>target.DefaultNumber != null: the target has a line to barge in on</summary>
    internal static class Dolphin
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.DefaultNumber != null;
        }
    }

    /// <summary>phone.SelectedCommand is a supervise command (barge, monitor, whisper)</summary>
    internal static class InstanceHolder0362
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(Phone phone)
        {
            CallCmdIndex command = phone.SelectedCommand;
            return command == CallCmdIndex.SuperviseBargeCmd || command == CallCmdIndex.SuperviseMonitorCmd
                || command == CallCmdIndex.SuperviseWhisperCmd;
        }
    }

    /// <summary>target.AllowsTransfer(call)</summary>
    internal static class StaticHolder105
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target, Call call)
        {
            return target.AllowsTransfer(call);
        }
    }

    /// <summary>target.DefaultNumber != null: the target has a number to add to a conference</summary>
    internal static class InstanceHolder0692
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.DefaultNumber != null;
        }
    }

    /// <summary>target.Numbers is not empty: the target has a line to monitor</summary>
    internal static class SingletonHolder0284
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.Numbers != null && target.Numbers.Count > 0;
        }
    }

    /// <summary>phone.SuperviseAppearances.ContainsKey(mode)</summary>
    internal static class SingletonHolder125
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(Phone phone, SuperviseMode mode)
        {
            return phone.SuperviseAppearances.ContainsKey(mode);
        }
    }

    /// <summary>phone.ActiveCallCount</summary>
    internal static class StatusBarModel
    {
        public static int cf826aee1cfcd3bc4dd484ad24f974eae(Phone phone)
        {
            return phone.ActiveCallCount;
        }
    }

    /// <summary>target.SupportsVmXferCmd: the target has a mailbox that takes the recording</summary>
    internal static class InstanceHolder1027
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.SupportsVmXferCmd;
        }
    }

    /// <summary>target.DefaultNumber != null: the target has a number to swap the calls with</summary>
    internal static class CanCallAllowed
    {
        public static bool cf826aee1cfcd3bc4dd484ad24f974eae(ContactCallOperationTarget target)
        {
            return target.DefaultNumber != null;
        }
    }
}
