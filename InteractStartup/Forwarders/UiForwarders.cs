using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders the Pro user interface calls in place of the members they stand for.
    // Each one calls that member of its first argument (or the static member it names).

    /// <summary>FontHelper.CreateFont(style, size)</summary>
    internal static class SingletonHolder077
    {
        public static Font Invoke(FontHelper helper, FontStyle style, float size)
        {
            return helper.CreateFont(style, size);
        }

        public static Font Invoke(FontHelper helper, FontStyle style, FontSize size)
        {
            return helper.CreateFont(style, size);
        }

        public static Font cf826aee1cfcd3bc4dd484ad24f974eae(FontHelper helper, FontStyle style, float size)
        {
            return helper.CreateFont(style, size);
        }
    }

    /// <summary>ThemeSupport.Text: the colour of ordinary text</summary>
    internal static class InstanceHolder1163
    {
        public static Color Invoke()
        {
            return ThemeSupport.Text;
        }

        public static Color c6f729e9985d9d9ea1be576161f28a9db()
        {
            return ThemeSupport.Text;
        }
    }

    /// <summary>ThemeSupport.FaintText: the colour of captions beside values</summary>
    internal static class SingletonHolder057
    {
        public static Color c6f729e9985d9d9ea1be576161f28a9db()
        {
            return ThemeSupport.FaintText;
        }

        public static Color Get()
        {
            return ThemeSupport.FaintText;
        }
    }

    /// <summary>ThemeSupport.WindowBackground</summary>
    internal static class StaticHolder001
    {
        public static Color Invoke()
        {
            return ThemeSupport.WindowBackground;
        }
    }

    /// <summary>ThemeSupport.WindowBackground, the back colour of the contact edit form</summary>
    internal static class StaticHolder042
    {
        public static Color Get()
        {
            return ThemeSupport.WindowBackground;
        }
    }

    /// <summary>ThemeSupport.ChildWindowToolPanel, the back colour of a tool panel's inner panel</summary>
    internal static class SingletonHolder0165
    {
        public static Color Get()
        {
            return ThemeSupport.ChildWindowToolPanel;
        }
    }

    /// <summary>ThemeSupport.ControlsPanel, the back colour of a tool panel</summary>
    internal static class PanelColors
    {
        public static Color Get()
        {
            return ThemeSupport.ControlsPanel;
        }
    }

    /// <summary>new MetroUIButtonX()</summary>
    internal static class Falcon2
    {
        public static MetroUIButtonX Create()
        {
            return new MetroUIButtonX();
        }
    }

    /// <summary>new ClickableLabel()</summary>
    internal static class Sentinel47
    {
        public static ClickableLabel Create()
        {
            return new ClickableLabel();
        }
    }

    /// <summary>new SettingsSeparator()</summary>
    internal static class Marker045
    {
        public static SettingsSeparator Create()
        {
            return new SettingsSeparator();
        }
    }

    /// <summary>label.TextAlignment = alignment</summary>
    internal static class HorizontalAlignmentSetter
    {
        public static void Apply(ClickableLabel label, StringAlignment alignment)
        {
            label.TextAlignment = alignment;
        }
    }

    /// <summary>label.TextLineAlignment = alignment</summary>
    internal static class SingletonHolder0164
    {
        public static void Apply(ClickableLabel label, StringAlignment alignment)
        {
            label.TextLineAlignment = alignment;
        }
    }

    /// <summary>separator.LineLeftPad = pad</summary>
    internal static class SingletonHolder056
    {
        public static void Apply(SettingsSeparator separator, int pad)
        {
            separator.LineLeftPad = pad;
        }
    }

    /// <summary>separator.LineRightPad = pad</summary>
    internal static class SingletonHolder039
    {
        public static void Apply(SettingsSeparator separator, int pad)
        {
            separator.LineRightPad = pad;
        }
    }

    /// <summary>new Plexiglass(parent): the line drawn over the settings panel's parent</summary>
    internal static class SettingsSeparatorsAndLines
    {
        public static Plexiglass Create(Control parent)
        {
            return new Plexiglass(parent);
        }
    }

    /// <summary>entry.EntryName = name</summary>
    internal static class Marker075
    {
        public static void cf826aee1cfcd3bc4dd484ad24f974eae(StatusEntry entry, string name)
        {
            entry.EntryName = name;
        }
    }

    /// <summary>control.Invoke(action): runs the action on the control's thread and waits</summary>
    internal static class UiInvoker
    {
        public static void Invoke(Control control, Action action)
        {
            control.Invoke(action);
        }
    }

    /// <summary>control.BeginInvokeIfRequired(action): queues the action on the UI thread (also before the control has a window)</summary>
    internal static class UiDispatcher
    {
        public static void Invoke(Control control, Action action)
        {
            Fensatix.Interact.UI.Invoke.InvokeExtensions.BeginInvokeIfRequired(control, action);
        }
    }

    /// <summary>string.Empty</summary>
    internal static class Marker011
    {
        public static string GetValue()
        {
            return string.Empty;
        }
    }

    /// <summary>UIStrings.Context_Delete</summary>
    internal static class SingletonHolder0755
    {
        public static string GetValue()
        {
            return UIStrings.Context_Delete;
        }
    }

    /// <summary>UIStrings.Toolbar_ParkedByMe, the title of the personal parked calls button</summary>
    internal static class Nimbus2
    {
        public static string Get()
        {
            return UIStrings.Toolbar_ParkedByMe;
        }
    }

    /// <summary>UIStrings.Toolbar_AllParked, the title of the group parked calls button</summary>
    internal static class SecondaryTooltipText
    {
        public static string Get()
        {
            return UIStrings.Toolbar_AllParked;
        }
    }

    /// <summary>FeatureUsageTracker.Instance</summary>
    internal static class TreeNodeControl
    {
        public static Fensatix.Interact.Utility.FeatureUsageTracker Get()
        {
            return Fensatix.Interact.Utility.FeatureUsageTracker.Instance;
        }

        public static Fensatix.Interact.Utility.FeatureUsageTracker Call()
        {
            return Fensatix.Interact.Utility.FeatureUsageTracker.Instance;
        }

        public static Fensatix.Interact.Utility.FeatureUsageTracker Invoke()
        {
            return Fensatix.Interact.Utility.FeatureUsageTracker.Instance;
        }
    }

    /// <summary>tracker.LogFeatureUse(feature)</summary>
    internal static class HeatherMarker
    {
        public static void Invoke(Fensatix.Interact.Utility.FeatureUsageTracker tracker, string feature)
        {
            tracker.LogFeatureUse(feature);
        }

        public static void Call(Fensatix.Interact.Utility.FeatureUsageTracker tracker, string feature)
        {
            tracker.LogFeatureUse(feature);
        }
    }

    /// <summary>timer.Dispose()</summary>
    internal static class Inlet
    {
        public static void Invoke(Fensatix.Interact.Utility.ThreadingTimerWrapper timer)
        {
            timer.Dispose();
        }
    }

    /// <summary>raiser.Raise()</summary>
    internal static class Sentinel71
    {
        public static void cf826aee1cfcd3bc4dd484ad24f974eae(Fensatix.Interact.Utility.DelayedEventRaiser raiser)
        {
            raiser.Raise();
        }
    }

    /// <summary>trace.TraceWarning(message)</summary>
    internal static class InstanceHolder58
    {
        public static void Log(Fensatix.Utility.Trace trace, string message)
        {
            trace.TraceWarning(message);
        }

        public static void Invoke(Fensatix.Utility.Trace trace, string message)
        {
            trace.TraceVerbose(message);
        }
    }

    /// <summary>trace.TraceError(exception)</summary>
    internal static class ErrorLog
    {
        public static void Log(Fensatix.Utility.Trace trace, Exception exception)
        {
            trace.TraceError(exception);
        }

        public static void Log(Fensatix.Utility.Trace trace, string message)
        {
            trace.TraceError(message);
        }
    }

    /// <summary>trace.TraceVerbose(message)</summary>
    internal static class InstanceHolder0496
    {
        public static void Invoke(Fensatix.Utility.Trace trace, string message)
        {
            trace.TraceVerbose(message);
        }
    }

    /// <summary>trace.TraceInformation(message, args)</summary>
    internal static class InstanceHolder38
    {
        public static void Invoke(Fensatix.Utility.Trace trace, string message, object[] args)
        {
            trace.TraceInformation(message, args);
        }
    }

    /// <summary>phone.Answer()</summary>
    internal static class SingletonHolder123
    {
        public static void Invoke(Fensatix.Interact.Phone.Phone phone)
        {
            phone.Answer();
        }
    }

    /// <summary>phone.CurrentCall</summary>
    internal static class StaticHolder0382
    {
        public static Fensatix.Interact.Phone.Call Invoke(Fensatix.Interact.Phone.Phone phone)
        {
            return phone.CurrentCall;
        }
    }

    /// <summary>call.OnHold</summary>
    internal static class Vertex
    {
        public static bool Invoke(Fensatix.Interact.Phone.Call call)
        {
            return call.OnHold;
        }
    }

    /// <summary>phone.Hold(call, privateHold)</summary>
    internal static class CallTransferAction
    {
        public static void Invoke(Fensatix.Interact.Phone.Phone phone, Fensatix.Interact.Phone.Call call, bool privateHold)
        {
            phone.Hold(call, privateHold);
        }
    }

    /// <summary>configuration.HoldKeys, the keys of the shortcut that puts the focused call on hold</summary>
    internal static class Sentinel0732
    {
        public static Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet Invoke(
            Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement configuration)
        {
            return configuration.HoldKeys;
        }
    }

    /// <summary>configuration.AnswerKeys, the keys of the answer shortcut</summary>
    internal static class SingletonHolder1112
    {
        public static Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet Invoke(
            Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement configuration)
        {
            return configuration.AnswerKeys;
        }
    }

    /// <summary>trace.TraceVerbose(message), trace.TraceError(exception)</summary>
    internal static class StaticHolder0932
    {
        public static void Invoke(Fensatix.Utility.Trace trace, string message)
        {
            trace.TraceVerbose(message);
        }

        public static void Call(Fensatix.Utility.Trace trace, Exception exception)
        {
            trace.TraceError(exception);
        }
    }

    /// <summary>node.DataInitialized = initialized</summary>
    internal static class SingletonHolder1285
    {
        public static void Call(Fensatix.Interact.Data.StatusNode node, bool initialized)
        {
            NonPublicMember.Set(typeof(Fensatix.Interact.Data.StatusNode), node, "DataInitialized", initialized);
        }
    }

    /// <summary>
    /// The texts of the Sync upgrade form, looked up by the ids the form uses
    /// </summary>
    internal static class QuickBase
    {
        /// <summary>Formats of the form's message: the message is shown as it is</summary>
        public static readonly string[] Links = { "{0}" };

        public static string Get(string id)
        {
            switch (id)
            {
                case "ide7GsZFkAXoKtxN9i1": return UIStrings.Sync_UpgradeSyncMessage;
                case "uJWrnVTV6WfTKUytyUl": return UIStrings.Sync_UpgradeNow;
                case "W1mL4a3c6lffIA03TBx": return UIStrings.Sync_DontUpgradeSync;
                case "xTqbrXOUmgM7HXFcM4f": return UIStrings.Sync_UpgradeSyncTitle;
                default: throw new ArgumentException("Unknown text id " + id, "id");
            }
        }
    }

    /// <summary>hook.RegisterHotKey(modifier, key)</summary>
    internal static class Keystone
    {
        public static void Invoke(Fensatix.Interact.Utility.KeyboardHook hook, Fensatix.Interact.Utility.ModifierKeys modifier, Keys key)
        {
            hook.RegisterHotKey(modifier, key);
        }
    }

    /// <summary>hook.KeyPressed += handler</summary>
    internal static class HookEventBinder
    {
        public static void Invoke(Fensatix.Interact.Utility.KeyboardHook hook, EventHandler<Fensatix.Interact.Utility.KeyPressedEventArgs> handler)
        {
            hook.KeyPressed += handler;
        }
    }

    /// <summary>hook.KeyPressed -= handler</summary>
    internal static class Emblem
    {
        public static void Invoke(Fensatix.Interact.Utility.KeyboardHook hook, EventHandler<Fensatix.Interact.Utility.KeyPressedEventArgs> handler)
        {
            hook.KeyPressed -= handler;
        }
    }

    /// <summary>hook.Dispose()</summary>
    internal static class Marker046
    {
        public static void Invoke(Fensatix.Interact.Utility.KeyboardHook hook)
        {
            hook.Dispose();
        }
    }
}
