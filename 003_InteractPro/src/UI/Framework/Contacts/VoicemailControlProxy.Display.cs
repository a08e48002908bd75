using System.Collections.Generic;
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// The voicemail tile's contact (the caller who left the message), its size and its mouse handlers.
    /// </summary>
    public abstract partial class VoicemailControlProxy
    {
        private const int SmallImageSize = 16;

        /// <summary>
        /// The fonts of the tooltips.
        /// </summary>
        protected static class Utility
        {
            public static class FontFamily
            {
                /// <summary>
                /// The name of the font family the whole application is shown in.
                /// </summary>
                public static string ApplicationWide => ((System.Drawing.FontFamily)FontHelper.Instance).Name;
            }
        }

        private readonly ContactMouseEvents mouseEvents;
        private InboundVoicemail contactDataVoicemail;
        private ReadonlyContactData contactData;

        /// <summary>
        /// Constructs a voicemail tile.
        /// </summary>
        /// <param name="mouseEvents">The mouse handlers of the main form.</param>
        /// <param name="controlName">The name of the control, or null.</param>
        /// <param name="height">The height of the tile, or null for the height of its zoom level.</param>
        protected VoicemailControlProxy(ContactMouseEvents mouseEvents, string controlName, int? height)
            : base(0, CalculateHeight(DensityLevel.Relaxed, false, height))
        {
            this.mouseEvents = mouseEvents;
            ControlName = controlName;
            if (mouseEvents != null)
            {
                MouseClick += (sender, e) => this.mouseEvents.SpecialMouseClickHandler?.Invoke(sender, e);
                MouseDown += (sender, e) => this.mouseEvents.SpecialMouseDownHandler?.Invoke(sender, e);
                MouseEnter += (sender, e) => this.mouseEvents.SpecialMouseEnter?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// The caller who left the message, as a contact (name and callback number).
        /// </summary>
        protected ReadonlyContactData ContactData
        {
            get
            {
                InboundVoicemail vm = InboundVoicemail;
                if (contactData == null || !ReferenceEquals(contactDataVoicemail, vm))
                {
                    contactDataVoicemail = vm;
                    contactData = CreateContactData(vm);
                }
                return contactData;
            }
        }

        private static ReadonlyContactData CreateContactData(InboundVoicemail vm)
        {
            var numbers = new List<ReadonlyContactPhoneNumberData>();
            if (!string.IsNullOrEmpty(vm?.CallbackNumber))
            {
                numbers.Add(new Singletons.PhoneNumberData(vm.CallbackNumber, string.Empty));
            }

            PersonalContactData contact = PersonalContactData.CreateLocallyOwnedContact("voicemail-" + (vm?.Id ?? 0), numbers);
            string name = vm?.CallerName ?? string.Empty;
            int split = name.Trim().LastIndexOf(' ');
            contact.Name = split < 0
                ? new UserName(contact.SourceGuid, name.Trim(), string.Empty, string.Empty)
                : new UserName(contact.SourceGuid, name.Trim().Substring(0, split), string.Empty, name.Trim().Substring(split + 1));
            contact.DefaultNumber = numbers.Count > 0 ? numbers[0] : null;
            return contact;
        }

        /// <summary>
        /// The message the tile shows.
        /// </summary>
        protected VoicemailId ContactId => new VoicemailId(InboundVoicemail);

        /// <summary>
        /// The number of the caller.
        /// </summary>
        protected string Number => DefaultNumber?.PhoneNumber ?? InboundVoicemail?.CallbackNumber;

        /// <summary>
        /// True once the tile's control exists.
        /// </summary>
        private bool IsControlCreated => voicemailControl != null;

        /// <summary>
        /// True if the tile is big enough to show the caller's name and picture itself.
        /// </summary>
        private bool NamesInControl => !IsSingleLine;

        /// <summary>
        /// The zoom parameters the tile is laid out with.
        /// </summary>
        protected new SimulatedFlowLayoutPanel.ZoomLevelParameters ZoomLevelParameters => new SimulatedFlowLayoutPanel.ZoomLevelParameters
        {
            DensityLevel = DensityLevel,
            ContactLines = NumLines,
            ContactLine1FontSize = Line1FontSize,
            ContactLine2FontSize = Line2FontSize
        };

        /// <summary>
        /// What a click on the play button asks for.
        /// </summary>
        public enum VoicemailAction
        {
            Play,
            Stop
        }

        /// <summary>
        /// Play while the message is being fetched or played, else stop.
        /// </summary>
        public VoicemailAction Action =>
            CurrentPlaybackState == VmPlaybackState.Downloading || CurrentPlaybackState == VmPlaybackState.Playing
                ? VoicemailAction.Play
                : VoicemailAction.Stop;

        /// <summary>
        /// The zoom level the voicemail tiles were last laid out for.
        /// </summary>
        protected static DensityLevel Density { get; private set; } = DensityLevel.Normal;

        /// <summary>
        /// Lays the tile's control out again for the zoom level.
        /// </summary>
        private void SetDensityLayout()
        {
            Density = DensityLevel;
            voicemailControl?.ResetControl();
        }

        /// <summary>
        /// Sizes the tile to the height, if one is given.
        /// </summary>
        protected void SetControlSize(int? height)
        {
            if (height.HasValue)
            {
                SetInformationContainerSize(height.Value);
            }
        }

        /// <summary>
        /// The playback state of the message; setting it redraws the play button.
        /// </summary>
        protected VmPlaybackState PlaybackState
        {
            get { return CurrentPlaybackState; }
            set
            {
                CurrentPlaybackState = value;
                voicemailControl?.UpdatePlaybackImage();
            }
        }

        /// <summary>
        /// The caller who left the message.
        /// </summary>
        protected ReadonlyContactData Contact => ContactData;

        /// <summary>
        /// The control of the tile (made if it does not exist yet).
        /// </summary>
        public VoicemailControl Control => (VoicemailControl)GetControl();

        /// <summary>
        /// Shows the picture (the ghost image if there is none).
        /// </summary>
        protected void SetPicture(Image image)
        {
            SetImage(image);
            if (image != null)
            {
                SmallImage = CreateSmallImage();
                UsingGhostImage = false;
            }
        }

        /// <summary>
        /// The number as the lists show it.
        /// </summary>
        protected static string DisplayNumber(ReadonlyContactPhoneNumberData number)
        {
            return PhoneNumberHelper.FormatPhoneNumberForDisplay(number?.PhoneNumber) ?? string.Empty;
        }

        /// <summary>
        /// The first line of the tile.
        /// </summary>
        protected LabelText NameControl => new LabelText(() => ContactLabelText, value => ContactLabelText = value);

        /// <summary>
        /// The second line of the tile.
        /// </summary>
        protected LabelText NumberControl => new LabelText(() => NumberLabelText, value => NumberLabelText = value);

        /// <summary>
        /// A line of the tile, read and written as text.
        /// </summary>
        protected sealed class LabelText
        {
            private readonly System.Func<string> get;
            private readonly System.Action<string> set;

            public LabelText(System.Func<string> get, System.Action<string> set)
            {
                this.get = get;
                this.set = set;
            }

            public string Text
            {
                get { return get(); }
                set { set(value); }
            }
        }

        /// <summary>
        /// Sizes the tile (and its control) to the height.
        /// </summary>
        private void SetInformationContainerSize(int height)
        {
            Height = height;
        }

        /// <summary>
        /// The caller's picture at the small size.
        /// </summary>
        private Image CreateSmallImage()
        {
            return LargeImage == null ? SmallGhostImage : new Bitmap(LargeImage, new Size(SmallImageSize, SmallImageSize));
        }

        /// <summary>
        /// A voicemail message as the tile identifies it.
        /// </summary>
        protected sealed class VoicemailId
        {
            private readonly InboundVoicemail vm;

            public VoicemailId(InboundVoicemail vm)
            {
                this.vm = vm;
            }

            public long Value => vm?.Id ?? 0;

            /// <summary>
            /// Marks the message new (not yet heard) or seen.
            /// </summary>
            public void SetNewness(bool isNew)
            {
                if (vm != null)
                {
                    vm.IsRead = !isNew;
                }
            }
        }
    }

    /// <summary>
    /// What the voicemail tiles read off a call and a contact.
    /// </summary>
    public static class VoicemailDisplayExtensions
    {
        public static bool IsOutboundCall(this Call call)
        {
            return call != null && call.Outbound;
        }

        extension(Call call)
        {
            /// <summary>
            /// The number at the other end of the call.
            /// </summary>
            public string Number => call.CIDNum;

            /// <summary>
            /// The system user at the other end of the call, or null.
            /// </summary>
            public UserName OriginationUserName =>
                UserManager.Instance.Users?.Find(user => user.Extension == call.CIDNum)?.Name;
        }

        extension(ReadonlyContactData contact)
        {
            /// <summary>
            /// Whether the contact's name is shown first name first; setting it sets the order.
            /// </summary>
            public bool NameOrderFirstLastFormat
            {
                get => !((contact as PersonalContactData)?.Name?.LastNameFirst ?? false);
                set => contact.UpdateNameOrder(!value);
            }
        }
    }

    /// <summary>
    /// Keyboard shortcuts the voicemail list offers.
    /// </summary>
    public class KeyboardShortcutsForm
    {
        /// <summary>
        /// The named shortcuts.
        /// </summary>
        public enum Named
        {
            MissedCall
        }

        public static readonly KeyboardShortcutsForm GoInstance = new KeyboardShortcutsForm();

        /// <summary>
        /// Whether the shortcut that opens the voicemail editing is offered.
        /// </summary>
        public bool ShowVoicemailEdit { get; set; } = true;
    }

    /// <summary>
    /// Which list a named keyboard shortcut acts on: the last list that pulled it in.
    /// </summary>
    public class LayoutHelper
    {
        public static readonly LayoutHelper Instance = new LayoutHelper();

        private readonly Dictionary<KeyboardShortcutsForm.Named, System.Func<bool>> focus = new Dictionary<KeyboardShortcutsForm.Named, System.Func<bool>>();

        /// <summary>
        /// Makes the shortcut act on the caller while the condition holds (replacing an earlier caller if asked).
        /// </summary>
        public void PullInFocus(KeyboardShortcutsForm.Named shortcut, System.Func<bool> enabled, bool replace)
        {
            lock (focus)
            {
                if (replace || !focus.ContainsKey(shortcut))
                {
                    focus[shortcut] = enabled;
                }
            }
        }

        /// <summary>
        /// Whether the shortcut is in focus and enabled.
        /// </summary>
        public bool IsInFocus(KeyboardShortcutsForm.Named shortcut)
        {
            lock (focus)
            {
                return focus.TryGetValue(shortcut, out System.Func<bool> enabled) && enabled();
            }
        }
    }
}
