/*
 * Settings section that mirrors an appointment-sync configuration in three checkboxes and a
 * presence combo box, keeping the two sides in step in both directions. User edits flow through
 * the control event handlers into the Set calls on the stored config, and config change callbacks
 * flow back through the Update methods into the controls. The config is supplied by
 * SetControlsFromConfigurationElement, and the handlers that write to it assume that call has
 * already happened. Presence values are shown by display name and converted through a single
 * name-to-setting table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Enums;
using Fensatix.Interact.Util;
using System.Linq;
using Fensatix.Interact.Os;
using IPCInterface;

namespace Fensatix.Interact.UI
{
    public partial class SyncAppointments : ExpandableSettingsSection
    {
        /// <summary>
        /// Stays null until the first SetControlsFromConfigurationElement call, and is never
        /// replaced after that. Every CheckedChanged and SelectedIndexChanged handler dereferences
        /// it.
        /// </summary>
        AppointmentSyncSettings synConfig;


        /// <summary>
        /// Display name to presence value table. It fills the combo box items in key enumeration
        /// order, is read forward when the user picks an entry, and is searched in reverse when the
        /// config changes. Each value appears under exactly one key.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, OutlookPresenceSetting> presenceSettings = new System.Collections.Generic.Dictionary<string, OutlookPresenceSetting>
        {
            {"Do Nothing",OutlookPresenceSetting.DoNothing},
            {"Be Right Back", OutlookPresenceSetting.BeRightBack},
            {"Busy", OutlookPresenceSetting.Busy},
            {"In a Conference", OutlookPresenceSetting.InAConference},
            {"Out of Office", OutlookPresenceSetting.OutOfOfice},
            {"Away", OutlookPresenceSetting.Away},
            {"Do Not Disturb", OutlookPresenceSetting.DoNotDisturb},
            {"Lunch Break", OutlookPresenceSetting.LunchBreak},
            {"Vacationing", OutlookPresenceSetting.Vacationing}
        };
        public SyncAppointments()
        {
            // Text and items are set before InitializeLayout hooks the change handlers, so none of
            // this setup reaches handlers that need synConfig.
            InitializeComponent();
            InitializeText();
            InitializeLayout();
        }

        protected override string SectionId => "syncAppointmentsAutoDetectSection";

        void InitializeText()
        {
            lblSectionName.Text = Localization.AutoDetectCallsTitle;
            lblOutOfOffice.Text = Localization.OutOfOffice;

            chkEnabled.Text = Localization.SyncCallStatus;
            chkCalendarEvent.Text = Localization.SyncCalendarEvents;
            chkAutoAttendant.Text = Localization.SyncAutoAttendantEvents;
            cboShowAs.Font = lblOutOfOffice.Font = lblSectionName.Font =
            chkCalendarEvent.Font = chkAutoAttendant.Font =
            FontHelper.Instance.GetFont(11.25f, FontStyle.Regular);
            chkEnabled.Font = FontHelper.Instance.GetFont(9.75f, FontStyle.Underline);


            cboShowAs.Items.Clear();
            cboShowAs.Items.AddRange(presenceSettings.Keys.Cast<object>().ToArray());

            UpdateOutOfOfficeOutlookPresenceComboBox();

            lblOutOfOffice.ForeColor = OutlookColorScheme.GrayOutText;
            lblSectionName.ForeColor = OutlookColorScheme.GrayOutText;
            chkEnabled.TextColor = chkAutoAttendant.TextColor = chkCalendarEvent.TextColor =
                OutlookColorScheme.GrayOutText;

            cboShowAs.ForeColor = OutlookColorScheme.WhiteTextToPairWithNavy;
            cboShowAs.BackColor = OutlookColorScheme.NavyHighlight;
            BackColor = OutlookColorScheme.NavyBackground;
            panel.LocationChanged += Panel_LocationChanged;
            // Called once by hand so the section is positioned before the panel first moves.
            Panel_LocationChanged(null, null);
        }

        void Panel_LocationChanged(object sender, EventArgs e)
        {
            // The offset passed is the content panel's top plus the outer panel's top, so it
            // follows any move of the outer panel.
            Reposition(this, panelContent.Top + panel.Top);
        }

        void InitializeLayout()
        {
            chkAutoAttendant.CheckedChanged += ChkApptAutoAttendant_CheckedChanged;
            chkEnabled.CheckedChanged += chkApptSync_CheckedChanged;
            chkCalendarEvent.CheckedChanged += chkApptCalendarEvent_CheckedChanged;
            cboShowAs.SelectedIndexChanged += ComboBox1_SelectedIndexChanged;
        }

        #region UI Access

        public void SetControlsFromConfigurationElement(SyncConfigurationElement config)
        {
            // Subscription happens only on the first call, so repeated calls add no duplicate
            // handlers. Later calls ignore their argument and refresh the controls from the first
            // config.
            if (synConfig == null)
            {
                synConfig = config;
                synConfig.SyncEvents.Changed(AutoDetectPresence_SyncChanged);
                synConfig.SyncCalendarEvents.Changed(SyncCalendarEvents_SyncCalendarEventsChanged);
                synConfig.SyncAutoAttendantEvents.Changed(SyncAutoAttendantEvents_SyncAutoAttendantPresence);
                synConfig.SyncPresence.Changed(SyncOutOfOfficeOutlookPresence_SyncOutOfOfficeOutlookPresenceChanged);
            }
            // Assigning Checked raises CheckedChanged when the value differs, and those handlers
            // write the same value back into synConfig.
            chkEnabled.Checked = synConfig.SyncEvents.Get();
            chkAutoAttendant.Checked = synConfig.SyncAutoAttendantEvents.Get();
            chkCalendarEvent.Checked = synConfig.SyncCalendarEvents.Get();
            UpdateOutOfOfficeOutlookPresenceComboBox();
            UpdateOutOfOfficeOutlookPresence();
        }

        void AutoDetectPresence_SyncChanged(object sender, EventArgs e)
        {
            UpdateOutlookValue();
        } 

        void SyncCalendarEvents_SyncCalendarEventsChanged(object sender, EventArgs e)
        {
            UpdateApptCalendarEvent();
        }

        void SyncAutoAttendantEvents_SyncAutoAttendantPresence(object sender, EventArgs e)
        {
            UpdateApptAutoAttendant();
        }

        void SyncOutOfOfficeOutlookPresence_SyncOutOfOfficeOutlookPresenceChanged(object sender, EventArgs e)
        {
            UpdateOutOfOfficeOutlookPresenceComboBox();
        }

        void UpdateOutlookValue()
        {
            Action mi = () => {
                chkEnabled.Checked = synConfig.SyncEvents.Get();
                UpdateOutOfOfficeOutlookPresence();
            };
            this.InvokeIfNecessary(mi);
        }

        void UpdateApptCalendarEvent()
        {
            Action mi = () =>
            {
                chkCalendarEvent.Checked = synConfig.SyncCalendarEvents.Get();
            };
            this.InvokeIfNecessary(mi);
        }

        void UpdateApptAutoAttendant()
        {
            Action mi = () =>
            {
                chkAutoAttendant.Checked = synConfig.SyncAutoAttendantEvents.Get();
            };
            this.InvokeIfNecessary(mi);
        }


        /// <summary>
        /// Reverse lookup. For example, OutlookPresenceSetting.Busy yields "Busy". Because each
        /// value has one key, First returns that key. A value absent from the table yields
        /// string.Empty.
        /// </summary>
        string GetNameFromOutlookPresenceSetting(OutlookPresenceSetting setting)
        {
            if (!presenceSettings.ContainsValue(setting)) return string.Empty;
            return presenceSettings.Keys.First(f => presenceSettings[f] == setting);
        }
        void UpdateOutOfOfficeOutlookPresenceComboBox()
        {
            Action mi = () =>
            {
                // This guard matters during construction, because InitializeText calls this method
                // before any config has been supplied.
                if (synConfig == null) return;
                // Shows the option whose name matches the display name.
                cboShowAs.Text = GetNameFromOutlookPresenceSetting(synConfig.SyncPresence.Get());
            };
            this.InvokeIfNecessary(mi);
        }
        #endregion

        #region Events
        /// <summary>
        /// Stores the new state first, then calls UpdateOutOfOfficeOutlookPresence so it runs
        /// against the updated value.
        /// </summary>
        void chkApptSync_CheckedChanged(object sender, EventArgs e)
        {
            synConfig.SyncEvents.Set(chkEnabled.Checked);
            UpdateOutOfOfficeOutlookPresence();
        }

        void ChkApptAutoAttendant_CheckedChanged(object sender, EventArgs e)
        {
            synConfig.SyncAutoAttendantEvents.Set(chkAutoAttendant.Checked);
        }

        void chkApptCalendarEvent_CheckedChanged(object sender, EventArgs e)
        {
            synConfig.SyncCalendarEvents.Set(chkCalendarEvent.Checked);
        }

        void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected text is mapped back to its presence value through the same table that
            // supplied the items.
            synConfig.SyncPresence.Set(presenceSettings[cboShowAs.Text]);
        }
        #endregion

        /// <summary>
        /// Changes the setting through the checkbox. When the value differs,
        /// chkApptSync_CheckedChanged writes it to synConfig.SyncEvents.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            chkEnabled.Checked = enabled;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only on an explicit dispose, not during
            // finalization.
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
