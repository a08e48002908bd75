using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The appearances and keys of the phone, as the welcome event describes them: either the
    /// legacy station appearance text or the PFK JSON. Each configuration class declares its
    /// own members of these names; this base reads them from the instance, and gives an empty
    /// set for the kinds a configuration does not have (e.g. no line appearances in legacy text).
    /// </summary>
    public class PfkAndAppearanceConfiguration
    {
        private T Declared<T>(string name, T none)
        {
            for (Type type = GetType(); type != null && type != typeof(PfkAndAppearanceConfiguration); type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && typeof(T).IsAssignableFrom(property.PropertyType))
                {
                    object value = property.GetValue(this, null);
                    return value == null ? none : (T)value;
                }
            }
            return none;
        }

        private MethodInfo DeclaredMethod(string name, Type[] parameters)
        {
            for (Type type = GetType(); type != null && type != typeof(PfkAndAppearanceConfiguration); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, parameters, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        public List<RingAppearance> Appearances
        {
            get { return Declared(nameof(Appearances), new List<RingAppearance>()); }
        }

        public CallAppearance DefaultAppearance
        {
            get { return Declared<CallAppearance>(nameof(DefaultAppearance), null); }
        }

        public CallAppearance IntercomAppearance
        {
            get { return Declared<CallAppearance>(nameof(IntercomAppearance), null); }
        }

        public BluetoothAppearance BluetoothAppearance
        {
            get { return Declared<BluetoothAppearance>(nameof(BluetoothAppearance), null); }
        }

        public List<LineAppearance> LineAppearances
        {
            get { return Declared(nameof(LineAppearances), new List<LineAppearance>()); }
        }

        public List<RingAppearance> QueueAppearances
        {
            get { return Declared(nameof(QueueAppearances), new List<RingAppearance>()); }
        }

        public List<RingAppearance> AcdAppearances
        {
            get { return Declared(nameof(AcdAppearances), new List<RingAppearance>()); }
        }

        public List<SuperviseAppearance> SuperviseAppearances
        {
            get { return Declared(nameof(SuperviseAppearances), new List<SuperviseAppearance>()); }
        }

        public List<QueueAlarm> QueueAlarms
        {
            get { return Declared(nameof(QueueAlarms), new List<QueueAlarm>()); }
        }

        public Version SoftwareVersion
        {
            get { return Declared(nameof(SoftwareVersion), new Version()); }
        }

        /// <summary>
        /// True when the configuration text was read whole (a configuration without a check of its own is valid)
        /// </summary>
        public bool Valid
        {
            get { return Declared(nameof(Valid), true); }
        }

        public bool IsUserAllowed(string extension)
        {
            MethodInfo method = DeclaredMethod(nameof(IsUserAllowed), new[] { typeof(string) });
            return method != null && (bool)method.Invoke(this, new object[] { extension });
        }

        /// <summary>
        /// Read a new welcome: legacy appearance text and PFK JSON
        /// </summary>
        public void Update(string legacyConfig, string pfkConfig)
        {
            MethodInfo method = DeclaredMethod(nameof(Update), new[] { typeof(string), typeof(string) });
            if (method != null)
                method.Invoke(this, new object[] { legacyConfig, pfkConfig });
        }

        public List<Appearance> GetAppearancesOfType(AppearanceType type)
        {
            MethodInfo method = DeclaredMethod(nameof(GetAppearancesOfType), new[] { typeof(AppearanceType) });
            return method == null ? new List<Appearance>() : (List<Appearance>)method.Invoke(this, new object[] { type });
        }
    }
}
