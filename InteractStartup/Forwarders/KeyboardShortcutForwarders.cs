using System;
using Fensatix.Interact.Data;

namespace Singletons
{
    // Static forwarders of the keyboard shortcut controller: its configuration events, shortcut sets and phone calls.

    /// <summary>configuration.StartMonitoring += handler</summary>
    internal static class ShortcutEnabledBinder
    {
        public static void Invoke(KeyboardAndMouseConfigurationElement configuration, EventHandler handler)
        {
            configuration.StartMonitoring += handler;
        }
    }

    /// <summary>configuration.StopMonitoring += handler</summary>
    internal static class SingletonHolder0334
    {
        public static void Invoke(KeyboardAndMouseConfigurationElement configuration, EventHandler handler)
        {
            configuration.StopMonitoring += handler;
        }
    }

    /// <summary>configuration.ChangesApplied += handler</summary>
    internal static class InstanceHolder1214
    {
        public static void Invoke(KeyboardAndMouseConfigurationElement configuration, EventHandler handler)
        {
            configuration.ChangesApplied += handler;
        }
    }

    /// <summary>configuration.EndKeys</summary>
    internal static class SelfHolder107
    {
        public static KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet Invoke(
            KeyboardAndMouseConfigurationElement configuration)
        {
            return configuration.EndKeys;
        }
    }

    /// <summary>phone.ActiveCallCount &gt; 1: more than one call is active</summary>
    internal static class Marker017
    {
        public static bool Invoke(Fensatix.Interact.Phone.Phone phone)
        {
            return phone.ActiveCallCount > 1;
        }
    }

    /// <summary>phone.Release(): the phone's current call is hung up</summary>
    internal static class InstanceHolder0522
    {
        public static void Invoke(Fensatix.Interact.Phone.Phone phone)
        {
            phone.Release();
        }
    }
}
