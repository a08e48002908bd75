using System;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the Pro options tabs: the values the tab provider gives the panels,
    // read from the Pro configuration expert, its elements and the user's shared preferences.

    /// <summary>configExpert.PhoneType, the phone whose notifications and display the tabs show</summary>
    internal static class InstanceHolder0237
    {
        public static PhoneType Invoke(ProConfigurationExpert configExpert)
        {
            return configExpert.PhoneType;
        }
    }

    /// <summary>configExpert.NotificationElement.RingAnimationType == OnCall: the ring light shows on a call</summary>
    internal static class SingletonHolder0162
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return configExpert.NotificationElement.RingAnimationType == RingAnimationType.OnCall;
        }
    }

    /// <summary>configExpert.IsLyncSync: Sync connects to Lync/Skype, so it is offered at start-up</summary>
    internal static class SingletonHolder0865
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return configExpert.IsLyncSync;
        }
    }

    /// <summary>Sync's settings can be changed wherever the Sync tab shows</summary>
    internal static class InstanceHolder0434
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return ColorPalette.Get();
        }
    }

    /// <summary>The user's preference that calls can be recorded from this client</summary>
    internal static class SingletonHolder111
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("RecordingEnabled", true);
        }
    }

    /// <summary>configExpert.ThirdpartyElement: a rule runs a command on inbound calls</summary>
    internal static class Sentinel0862
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return configExpert.ThirdpartyElement.Commands.Any(command => command.ExecuteOnInbound);
        }
    }

    /// <summary>configExpert.DialFormat, the external dialing prefix the commands strip</summary>
    internal static class Sentinel096
    {
        public static string Invoke(ProConfigurationExpert configExpert)
        {
            return configExpert.DialFormat;
        }
    }

    /// <summary>The user's preference NumericSearch</summary>
    internal static class InstanceHolder0467
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("NumericSearch", true);
        }
    }

    /// <summary>The user's preference SortDirectoryContacts</summary>
    internal static class NotificationHub
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("SortDirectoryContacts", true);
        }
    }

    /// <summary>The user's preference StyleIncludeSkypeIndicator</summary>
    internal static class ContactConfigTertiarySource
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("StyleIncludeSkypeIndicator", configExpert.IsLyncSync);
        }
    }

    /// <summary>The user's preference StyleIncludeHereIndicator</summary>
    internal static class InstanceHolder1217
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("StyleIncludeHereIndicator", true);
        }
    }

    /// <summary>The user's preference SendTextWhileRinging</summary>
    internal static class InstanceHolder0714
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("SendTextWhileRinging", false);
        }
    }

    /// <summary>The user's preference EnableScreensaverDll</summary>
    internal static class SelfHolder072
    {
        public static bool Invoke(ProConfigurationExpert configExpert)
        {
            return SharedPrefs.Instance.GetBool("EnableScreensaverDll", false);
        }
    }

    /// <summary>Whether the Sync tab shows: the Pro client offers Sync, and the tab itself shows whether Sync is
    /// installed, still to be installed or waits for an upgrade</summary>
    internal static class ColorPalette
    {
        public static bool Get()
        {
            return true;
        }
    }
}
