using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;
using IPCInterface;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The settings of the Outlook appointments section, each with its value, a way to change it and a
    /// notification when it changed.
    /// </summary>
    public class AppointmentSyncSettings
    {
        private readonly SyncConfigurationElement element;

        private AppointmentSyncSettings(SyncConfigurationElement element)
        {
            this.element = element;
            SyncEvents = new Setting<bool>(element, () => element.SyncEvents, value => element.SyncEvents = value);
            SyncCalendarEvents = new Setting<bool>(element, () => element.SyncCalendarEvents, value => element.SyncCalendarEvents = value);
            SyncAutoAttendantEvents = new Setting<bool>(element, () => element.SyncAutoAttendantEvents, value => element.SyncAutoAttendantEvents = value);
            SyncPresence = new Setting<OutlookPresenceSetting>(element, () => element.DefaultOutlookPresence, value => element.DefaultOutlookPresence = value);
        }

        public static implicit operator AppointmentSyncSettings(SyncConfigurationElement element)
        {
            return element == null ? null : new AppointmentSyncSettings(element);
        }

        /// <summary>Whether appointments set the presence at all</summary>
        public Setting<bool> SyncEvents { get; private set; }

        public Setting<bool> SyncCalendarEvents { get; private set; }

        public Setting<bool> SyncAutoAttendantEvents { get; private set; }

        /// <summary>The presence an out-of-office appointment sets</summary>
        public Setting<OutlookPresenceSetting> SyncPresence { get; private set; }

        public class Setting<T>
        {
            private readonly SyncConfigurationElement element;
            private readonly Func<T> get;
            private readonly Action<T> set;

            internal Setting(SyncConfigurationElement element, Func<T> get, Action<T> set)
            {
                this.element = element;
                this.get = get;
                this.set = set;
            }

            public T Get()
            {
                return get();
            }

            public void Set(T value)
            {
                set(value);
            }

            /// <summary>Calls the handler whenever a setting of the element changed</summary>
            public void Changed(EventHandler handler)
            {
                element.PropertyChanged += handler;
            }
        }
    }

    public partial class SyncAppointments
    {
        public SyncConfigurationElement Config
        {
            set { SetControlsFromConfigurationElement(value); }
        }

        public bool CheckState
        {
            get { return chkEnabled.Checked; }
            set { SetEnabled(value); }
        }

        private static void Reposition(ExpandableSettingsSection section, int height)
        {
            section.SetHeight(height);
        }

        /// <summary>The out-of-office presence can be chosen only while appointments are synchronized</summary>
        private void UpdateOutOfOfficeOutlookPresence()
        {
            this.InvokeIfNecessary(() =>
            {
                cboShowAs.Enabled = lblOutOfOffice.Enabled = chkEnabled.Checked;
                chkCalendarEvent.Enabled = chkAutoAttendant.Enabled = chkEnabled.Checked;
            });
        }
    }
}
