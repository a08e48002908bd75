using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using IPCInterface;
using GlobalResources = OutlookPresenceSyncAddIn.Properties.Resources;

namespace OutlookAddins
{
    /// <summary>
    /// What the add-in shows for each presence setting (label, image, descriptions), the settings offered for
    /// selection, and the add-in's settings. The default setting is shown as the presence it currently stands for.
    /// </summary>
    public static class PresenceInfoMapper
    {
        private static readonly Dictionary<OutlookPresenceSetting, PresenceInfo> Infos = new Dictionary<OutlookPresenceSetting, PresenceInfo>
        {
            { OutlookPresenceSetting.Unmodified, new PresenceInfo("Unmodified", "Leave my presence alone", "During this appointment your Fensatix presence is not changed.") },
            { OutlookPresenceSetting.SameStatus, new PresenceInfo("Same as Show As", "Follow the appointment's Show As", "During this appointment your Fensatix presence follows the appointment's Show As status.") },
            { OutlookPresenceSetting.InOffice, new PresenceInfo("In Office", "In office", "During this appointment your Fensatix presence is In Office.") },
            { OutlookPresenceSetting.AtAMeeting, new PresenceInfo("At a Meeting", "At a meeting", "During this appointment your Fensatix presence is At a Meeting.") },
            { OutlookPresenceSetting.OnVacation, new PresenceInfo("On Vacation", "On vacation", "During this appointment your Fensatix presence is On Vacation.") },
            { OutlookPresenceSetting.OnBusinessTrip, new PresenceInfo("On Business Trip", "On a business trip", "During this appointment your Fensatix presence is On Business Trip.") },
            { OutlookPresenceSetting.AtHome, new PresenceInfo("At Home", "At home", "During this appointment your Fensatix presence is At Home.") },
            { OutlookPresenceSetting.Away, new PresenceInfo("Away", "Away", "During this appointment your Fensatix presence is Away.") },
            { OutlookPresenceSetting.Busy, new PresenceInfo("Busy", "Busy", "During this appointment your Fensatix presence is Busy.") }
        };

        /// <summary>
        /// The add-in's settings.
        /// </summary>
        public static PresenceSettings PresenceSettingsInstance { get; } = new PresenceSettings();

        /// <summary>
        /// The settings offered in galleries and menus, in order; the default setting follows them.
        /// </summary>
        public static IList<OutlookPresenceSetting> SettingSelections { get; } = new ReadOnlyCollection<OutlookPresenceSetting>(new[]
        {
            OutlookPresenceSetting.Unmodified,
            OutlookPresenceSetting.SameStatus,
            OutlookPresenceSetting.InOffice,
            OutlookPresenceSetting.AtAMeeting,
            OutlookPresenceSetting.OnVacation,
            OutlookPresenceSetting.OnBusinessTrip,
            OutlookPresenceSetting.AtHome,
            OutlookPresenceSetting.Away,
            OutlookPresenceSetting.Busy
        });

        /// <summary>
        /// The gallery index of the default setting's item, which comes after <see cref="SettingSelections"/>.
        /// </summary>
        public static int DefaultPresenceSettingSelectionIndex => SettingSelections.Count;

        /// <summary>
        /// The selectable setting the default setting currently stands for.
        /// </summary>
        public static OutlookPresenceSetting DefaultSettingTarget
        {
            get
            {
                OutlookPresenceSetting setting = PresenceSettingsInstance.DefaultPresenceSetting.GetValue();
                return SettingSelections.Contains(setting) ? setting : OutlookPresenceSetting.InOffice;
            }
        }

        public static string LabelForSetting(OutlookPresenceSetting setting)
        {
            return setting == OutlookPresenceSetting.DefaultSetting
                ? $"Default ({InfoFor(DefaultSettingTarget).Label})"
                : InfoFor(setting).Label;
        }

        public static string ShortDescriptionForSetting(OutlookPresenceSetting setting)
        {
            return setting == OutlookPresenceSetting.DefaultSetting
                ? $"Default presence: {InfoFor(DefaultSettingTarget).ShortDescription}"
                : InfoFor(setting).ShortDescription;
        }

        public static string LongDescriptionForSetting(OutlookPresenceSetting setting)
        {
            return setting == OutlookPresenceSetting.DefaultSetting
                ? $"Uses the default presence from the settings. {InfoFor(DefaultSettingTarget).LongDescription}"
                : InfoFor(setting).LongDescription;
        }

        public static Image ImageForSetting(OutlookPresenceSetting setting)
        {
            return GlobalResources.presence_32;
        }

        /// <summary>
        /// The index of the setting's image in an image list filled with the images of <see cref="SettingSelections"/>.
        /// </summary>
        public static int ImageIndexForSetting(OutlookPresenceSetting setting)
        {
            return SettingSelections.IndexOf(setting == OutlookPresenceSetting.DefaultSetting ? DefaultSettingTarget : setting);
        }

        private static PresenceInfo InfoFor(OutlookPresenceSetting setting)
        {
            return Infos.TryGetValue(setting, out PresenceInfo info) ? info : new PresenceInfo(setting.ToString(), setting.ToString(), setting.ToString());
        }

        private class PresenceInfo
        {
            public PresenceInfo(string label, string shortDescription, string longDescription)
            {
                Label = label;
                ShortDescription = shortDescription;
                LongDescription = longDescription;
            }

            public string Label { get; }

            public string ShortDescription { get; }

            public string LongDescription { get; }
        }
    }
}
