/*
 * Presents one inbound voicemail as a list entry: the caller's name on one line, and the voicemail
 * time plus its length on another. The constructor fixes the playback state, fills both texts and
 * sets the matched contact's picture. The two texts are rebuilt whenever the name order changes or
 * the control is reset. The on-screen control is taken from a shared cache, and m_ControlId
 * remembers which cached control this entry last used.
 */
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class InboundVoicemailControlProxy : VoicemailControlProxy
    {
        /// <summary>
        /// Starts at zero and is replaced by the id of each control returned from
        /// GetVoicemailControl, so the next call asks the cache for that same control.
        /// </summary>
        private int m_ControlId;
        private readonly InboundVoicemail m_Vm;

        public InboundVoicemailControlProxy(ContactMouseEvents mouseEvents, InboundVoicemail vm, bool isPlaying)
            : base(mouseEvents, null, ScaleDefinitions.GetScaleValueForZoom(Density, Display.Zoom))
        {
            m_Vm = vm;
            // Playing takes precedence over read: a voicemail that is both read and playing shows
            // as Playing, and an unread one that is not playing stays Unplayed.
            PlaybackState = VmPlaybackState.Unplayed;
            if (isPlaying)
            {
                PlaybackState = VmPlaybackState.Playing;
            }
            else if (vm.IsRead)
            {
                PlaybackState = VmPlaybackState.Played;
            }

            UpdateDisplayedText();
            SetPicture(CallHelper.GetMatchedContactInfo(vm)?.SmallImage);
        }

        #region Fields

        private static readonly Image StaticSmallGhostImage = global::Interact_Professional.Properties.Resources.ghost_16x16;
        private static readonly Image StaticLargeGhostImage = global::Interact_Professional.Properties.Resources.ghost48x48;

        #endregion

        protected override Image SmallGhostImage { get { return StaticSmallGhostImage; } }
        protected override Image LargeGhostImage { get { return StaticLargeGhostImage; } }

        internal override bool IsPlayable
        {
            get
            {
                var info = CallHelper.GetMatchedContactInfo(Contact);
                // With no matched contact the answer comes from the global LowIqMode setting;
                // otherwise only system contacts are playable.
                return info == null ? CommonSettings.LowIqMode : info.IsSystemContact;
            }
        }

        public override InboundVoicemail InboundVoicemail { get { return m_Vm; } }

        public InboundVoicemail Voicemail { get { return m_Vm; } }

        private string DisplayedName
        {
            get
            {
                var info = CallHelper.GetMatchedContactInfo(m_Vm);
                // A matched contact's name wins; the full-name helper is the fallback when there
                // is no match or the match has a null name.
                return info?.Name ?? InteracteGlobals.FullNameHelper.GetFullName(m_Vm);
            }
        }

        public override bool CanEdit
        {
            get { return CommonSettings.InboundVoicemailContactEditingEnabled; }
        }

        protected override string FullNameForToolTip
        {
            get { return DisplayedName; }
        }

        public override string DisplayedNumber
        {
            get { return DisplayedPhoneNumber; }
        }

        private string DisplayedPhoneNumber
        {
            get { return InteracteGlobals.FormatterHelper.GetDisplayName(m_Vm); }
        }

        private string m_PhoneNumberWithLabel(ReadonlyContactPhoneNumberData phoneNumber)
        {
            var number = DisplayNumber(phoneNumber);
            return string.Format(ContactPhoneNumberFormatter.NumberWithLabelFormat, number, DisplayLabel(InteracteGlobals.AddressBookManager.GetLabel(phoneNumber)));
        }

        private static string DisplayLabel(string label)
        {
            return label.ToLower();
        }

        public override void UpdateNameOrder(DisplayOrder order)
        {
            // The order is stored before the text is rebuilt, so UpdateDisplayedText picks up the
            // new order when it reads DisplayedName.
            InteracteGlobals.FullNameHelper.SetCustomerNameOrder(this, order);
            UpdateDisplayedText();
        }

        private void UpdateDisplayedText()
        {
            NameControl.Text = DisplayedName;
            // DurationSeconds is used as seconds after the Unix epoch in UTC and converted to
            // local time; for example, 86400 gives 2 January 1970 00:00 UTC, shown in the
            // machine's time zone.
            var fooDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            fooDate = fooDate.AddSeconds(m_Vm.DurationSeconds);
            var localTime = fooDate.ToLocalTime();
            var localTimeString = localTime.ToString(global::Interact_Professional.Properties.Resources.VoicemailTimeFormat);
            var duration = GetDuration(m_Vm.LengthMs);
            NumberControl.Text = localTimeString + global::Interact_Professional.Properties.Resources.space + duration + global::Interact_Professional.Properties.Resources.closeBracket;
        }

        private string GetDuration(long lenghthMs)
        {
            // Integer division drops the leftover milliseconds, so 65999 ms becomes 65 s and is
            // shown as 1 minute 5 seconds.
            var ts = System.TimeSpan.FromSeconds(lenghthMs/1000);
            // The hours format is used from one hour upward: 3725000 ms becomes 3725 s, which is
            // shown as 1 h 2 min 5 s.
            if (ts.Hours < 1)
            {
                return string.Format(global::Interact_Professional.Properties.Resources.VoicemailDuration_MinutesSeconds, ts.Minutes, ts.Seconds);
            }
            else
            {
                return string.Format(global::Interact_Professional.Properties.Resources.VoicemailDuration_HoursMinutesSeconds, ts.Hours, ts.Minutes, ts.Seconds);
            }
        }


        protected override void OnZoomLevelParametersChanged()
        {
            base.OnZoomLevelParametersChanged();

            // Uses the same scale lookup as the constructor, so the control is resized for the new
            // zoom.
            SetControlSize(ScaleDefinitions.GetScaleValueForZoom(Density, Display.Zoom));
        }

        protected override VoicemailControl GetVoicemailControl()
        {
            // A new control is created only when the cache has none available for this entry.
            var vm = Cache.GetAvailableControl<VoicemailControl>(this, m_ControlId) ?? new VoicemailControl(this);
            m_ControlId = vm.ControlId;
            return vm;
        }

        internal override void ResetControl()
        {
            // The text is rebuilt before the base reset runs.
            UpdateDisplayedText();
            base.ResetControl();
        }

        public override void ModifyFromContact(InboundVoicemail contact, bool syncUserPreferences)
        {
            // do nothing.
        }
    }
}
