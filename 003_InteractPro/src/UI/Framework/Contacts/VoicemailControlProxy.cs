/*
 * Represents one voicemail entry in a scrolling contact list and creates or releases a
 * VoicemailControl on request from the base item. Most property setters store the value in a field
 * and push it to the control only while one exists. When a new control is created, the stored
 * label text is copied onto it, and on disposal the control goes back to the shared static Cache
 * for reuse. Playback is a small state machine: each toggle updates the control's image and raises
 * Updated and VoicemailActionClicked. Tooltip HTML, drop targets and search highlights are also
 * kept here and forwarded to the host control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Fensatix.Interact.Controls;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using DataContext = Fensatix.Interact.Server.DataContext;
using Timer = System.Windows.Forms.Timer;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public abstract partial class VoicemailControlProxy : ClickPanelScrollPanelItem, DropTargetContainer, ContactCallOperationTarget
    {
        #region Private Constants

        private const int ToolTipSetDelay = 1000;
        protected const string ToolTipLineBreak = "<br />";
        protected const string ToolTipEndFont = "</font>";
        protected const string ToolTipBold = "<b>";
        protected const string ToolTipEndBold = "</b>";
        #endregion

        #region Public abstract members

        protected abstract Image SmallGhostImage { get; }

        protected abstract Image LargeGhostImage { get; }

        public abstract InboundVoicemail InboundVoicemail { get; }

        #endregion

        #region Protected abstract members

        protected abstract VoicemailControl GetVoicemailControl();

        public abstract void ModifyFromContact(InboundVoicemail contact, bool syncUserPreferences);

        #endregion

        #region Private members

        private ContactDropTargets dropTargets;
        private SuperTooltip toolTip;
        /// <summary>
        /// Opening font tag using the application-wide font family; OnToolTipOpening closes it with
        /// ToolTipEndFont around the whole tooltip body.
        /// </summary>
        protected static readonly string ToolTipFont = "<font face=\"" + Utility.FontFamily.ApplicationWide + "\">";
        /// <summary>
        /// Item heights chosen by CalculateHeight for each density level.
        /// </summary>
        private const int SingleLineItemSize = 27;
        private const int SmallItemSize = 40;
        private const int DefaultItemSize = 50;
        private const int LargeItemSize = 65;
        /// <summary>
        /// Shared by every proxy, so a control released by one item can be handed to another item
        /// of the same control type.
        /// </summary>
        protected static readonly VoicemailControlCache Cache = new VoicemailControlCache();
        /// <summary>
        /// Static, so SetHighlightWidth changes the value seen by every proxy at once.
        /// </summary>
        private static int HighlightWidthValue;
        private VoicemailControl voicemailControl;
        private ReadonlyContactPhoneNumberData defaultPhoneNumber;
        /// <summary>
        /// Matches numeric character references such as "&amp;#39;" so HtmlEncode can turn them
        /// back into plain characters after encoding.
        /// </summary>
        private static readonly Regex HtmlDecodeRegex = new Regex(@"(&#[0-9A-Fa-f]+?;)");
        /// <summary>
        /// Holds a copy of the last matches passed to HighlightSearchMatches; ClearSearchMatches
        /// empties it.
        /// </summary>
        private List<SearchResultInfo> _searchResultInfo;
        #endregion

        #region Control properties

        /// <summary>
        /// Set from inside the assembly but readable only within this class.
        /// </summary>
        internal SuperTooltip ToolTip
        {
            private get => toolTip;
            set => toolTip = value;
        }

        /// <summary>
        /// Builds the bold, encoded name, a line break, then ToolTipExtraInfo, which overrides must
        /// return already encoded because it is appended as is.
        /// </summary>
        protected virtual string ToolTipFirstLines
        {
            get
            {
                StringBuilder str = new StringBuilder();
                str.Append(ToolTipBold);
                str.Append(HtmlEncode(FullNameForToolTip));
                str.Append(ToolTipEndBold);
                str.Append(VoicemailControlProxy.ToolTipLineBreak);
                str.Append(ToolTipExtraInfo);

                return str.ToString();
            }
        }

        protected virtual string FullNameForToolTip
        {
            get
            {
                return ContactData.FullName;
            }
        }

        protected virtual string ToolTipExtraInfo
        {
            get
            {
                // Encoded so characters in the number are shown as text rather than read as
                // tooltip markup.
                return HtmlEncode(DisplayedNumber);
            }
        }

        public static int HighlightWidth
        {
            get => HighlightWidthValue;
            set => HighlightWidthValue = value;
        }

        internal VoicemailControl VoicemailHost => voicemailControl;

        public Control DropTargetContainerControl => VoicemailHost;

        /// <summary>
        /// May be null; DisplayedNumber and SortKey cope with that, while Numbers dereferences it
        /// directly and so needs it set.
        /// </summary>
        public virtual ReadonlyContactPhoneNumberData DefaultNumber
        {
            get => defaultPhoneNumber;
            set => defaultPhoneNumber = value;
        }

        public virtual List<string> Numbers => new List<string> { DefaultNumber.PhoneNumber };

        public bool SystemParkable => false;

        public bool ParkableToSelf => false;

        public string FirstName => ContactData.FirstName;

        public virtual string LastName => ContactData.LastName;

        public string MiddleName => ContactData.MiddleName;

        public string Prefix => ContactData.Prefix;

        public string Suffix => ContactData.Suffix;

        public string Nickname => ContactData.Nickname;

        /// <summary>
        /// Wraps DefaultNumber as is, so the list holds a single null entry when no default number
        /// is set.
        /// </summary>
        internal virtual List<ReadonlyContactPhoneNumberData> NumberData => new List<ReadonlyContactPhoneNumberData> { DefaultNumber };

        public virtual string Organization => string.Empty;

        public virtual string DisplayedNumber => DefaultNumber?.PhoneNumber ?? "Unknown";

        public virtual bool IsRinging
        {
            get { return false; }
        }

        public bool IsSingleLine
        {
            get { return DensityLevel == DensityLevel.SingleLine; }
        }

        public VmPlaybackState CurrentPlaybackState { get; set; }
        internal UserName UserName { get; set; }

        #endregion

        #region Lifetime Events

        internal event EventHandler<VoicemailControlProxy> Updated;

        public bool UsingGhostImage { get; private set; }

        internal virtual bool IsPlayable => false;

        #region Control Events

        public string ControlName { private get; set; }

        public event EventHandler SizeChanged;

        private bool resizing;
        /// <summary>
        /// Unchanged values are ignored, and the value reaches the control only after it has been
        /// created.
        /// </summary>
        public override bool Resizing
        {
            get
            {
                return resizing;
            }
            set
            {
                if (value == resizing)
                    return;
                resizing = value;
                if (!IsControlCreated)
                    return;
                voicemailControl.Resizing = value;
            }
        }

        /// <summary>
        /// First_Last sorts by last name, Extension by the default number (null when none is set),
        /// Initials by the number label, and every other order by first name.
        /// </summary>
        public override string SortKey
        {
            get
            {
                var currentNameOrder = DisplayOrder;
                switch (currentNameOrder)
                {
                    case DisplayOrder.First_Last:
                        return ContactData.LastName;
                    case DisplayOrder.Extension:
                        return DefaultNumber?.PhoneNumber;
                    case DisplayOrder.Initials:
                        return NumberLabelText;
                    default:
                        return ContactData.FirstName;
                }
            }
        }

        private string contactLabelText;
        /// <summary>
        /// The field outlives the control, so CreateNewControl can reapply the text to a newly
        /// created or reused control.
        /// </summary>
        protected string ContactLabelText
        {
            get { return contactLabelText; }
            set
            {
                contactLabelText = value;
                if (voicemailControl != null)
                    voicemailControl.ContactLabelText = value;
            }
        }

        private string numberLabelText;
        public string NumberLabelText
        {
            get { return numberLabelText; }
            protected set
            {
                numberLabelText = value;
                if (voicemailControl != null)
                    voicemailControl.NumberLabelText = value;
            }
        }

        /// <summary>
        /// Unlike the label text, State is not reapplied in CreateNewControl; a new control gets it
        /// only on the next assignment.
        /// </summary>
        private UserState state;
        public virtual UserState State
        {
            get { return state; }
            set
            {
                state = value;
                if (voicemailControl != null)
                    voicemailControl.State = value;
            }
        }

        private DisplayOrder displayOrder;
        public DisplayOrder DisplayOrder
        {
            protected get { return displayOrder; }
            set { displayOrder = value; }
        }

        private Image smallImage;
        public Image SmallImage
        {
            get { return smallImage; }
            private set { smallImage = value; }
        }

        private Image largeImage;
        public Image LargeImage
        {
            get { return largeImage; }
            private set { largeImage = value; }
        }

        /// <summary>
        /// Always the shared null image object; pictures for this item live in SmallImage and
        /// LargeImage instead.
        /// </summary>
        public CommonContactImageFormat Image => NullContactImageData.Instance;

        public virtual User User => null;

        public virtual SystemExt Extension => null;

        public virtual bool CanEdit => false;

        public virtual bool IsLoggedInUser => false;

        public virtual bool SupportsVmXferCmd => false;

        public virtual bool IsBluetoothCallAllowed => false;

        public virtual bool IsIntercomAllowed => false;

        public virtual bool IsSpeedDial => false;

        private bool showLines;
        /// <summary>
        /// Forwarded only to an existing control and not reapplied when a new control is created.
        /// </summary>
        public bool ShowLines
        {
            get { return showLines; }
            set
            {
                showLines = value;
                if (voicemailControl != null)
                    voicemailControl.ShowLines = showLines;
            }
        }
        public virtual bool Parkable => false;

        public virtual bool NotifyOnPark => false;

        /// <summary>
        /// An explicit height wins; otherwise Large gives 65, SingleLine gives 27, and every other
        /// level gives 50 with a company name or 40 without. For example,
        /// CalculateHeight(DensityLevel.Large, height: 30) returns 30.
        /// </summary>
        protected static int CalculateHeight(DensityLevel densityLevel, bool hasCompanyName = false, int? height = null)
        {
            if (height.HasValue)
                return height.Value;

            switch (densityLevel)
            {
                case DensityLevel.Large:
                    return LargeItemSize;
                case DensityLevel.SingleLine:
                    return SingleLineItemSize;
            }
            if (!hasCompanyName)
                return SmallItemSize;

            return DefaultItemSize;
        }
        #endregion
        #endregion

        #region Public Static members

        /// <summary>
        /// SingleLine uses a width of 503 and every other density uses 520.
        /// </summary>
        public static void SetHighlightWidth(DensityLevel densityLevel)
        {
            switch (densityLevel)
            {
                case DensityLevel.SingleLine:
                    HighlightWidth = 503;
                    break;
                default:
                    HighlightWidth = 520;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Layout is switched before sizing. No company name is passed, so densities other than
        /// Large and SingleLine get the 40 height.
        /// </summary>
        protected override void OnZoomLevelParametersChanged()
        {
            SetDensityLayout();
            SetInformationContainerSize(CalculateHeight(ZoomLevelParameters.DensityLevel));
        }

        #region Lifetime Events Callbacks

        private void OnSizeChanged(object sender, EventArgs e)
        {
            SizeChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// The large picture is added only when names are not already shown in the control.
        /// </summary>
        internal virtual void OnToolTipOpening(SuperTooltipEventArgs e)
        {
            e.TooltipInfo.BodyText = ToolTipFont + ToolTipFirstLines + ToolTipEndFont;
            if (!NamesInControl)
                e.TooltipInfo.BodyImage = LargeImage;
        }

        /// <summary>
        /// A null call is allowed. An outbound call to a number other than this item's Number is
        /// allowed only when another user name started it; all other calls are allowed.
        /// </summary>
        public bool AllowsTransfer(Call call)
        {
            if (call == null)
                return true;
            if (call.IsOutboundCall() && call.Number != Number)
                return call.OriginationUserName != UserName;
            return true;
        }

        internal virtual void ResetControl()
        {
            voicemailControl?.ResetControl();
        }

        /// <summary>
        /// The subclass supplies the control. Its label text is refreshed from the stored fields,
        /// and the SizeChanged subscription is removed again in DisposeControlInternal.
        /// </summary>
        protected override Control CreateNewControl()
        {
            voicemailControl = GetVoicemailControl();
            voicemailControl.ContactLabelText = contactLabelText;
            voicemailControl.NumberLabelText = numberLabelText;
            voicemailControl.SizeChanged += OnSizeChanged;
            return voicemailControl;
        }

        /// <summary>
        /// Unsubscribes before pooling so a reused control cannot raise SizeChanged into this
        /// proxy. Clearing the field then makes later setters update only their stored values.
        /// </summary>
        protected override void DisposeControlInternal()
        {
            voicemailControl.SizeChanged -= OnSizeChanged;
            Cache.MakeControlAvailable(voicemailControl);
            voicemailControl = null;
        }

        /// <summary>
        /// Also sets the contact data's first-last flag, which is true only for
        /// DisplayOrder.First_Last.
        /// </summary>
        public virtual void UpdateNameOrder(DisplayOrder order)
        {
            DisplayOrder = order;
            ContactData.NameOrderFirstLastFormat = order == DisplayOrder.First_Last;
        }

        /// <summary>
        /// Also run after every playback state change. It pulls keyboard-shortcut focus and then
        /// raises Updated with this proxy as both sender and argument.
        /// </summary>
        private void OnControlCreated()
        {
            LayoutHelper.Instance.PullInFocus(KeyboardShortcutsForm.Named.MissedCall, () => KeyboardShortcutsForm.GoInstance.ShowVoicemailEdit, true);

            Updated?.Invoke(this, this);
        }
        #endregion

        #region VM Private

        public event VoicemailActionClickedHandler VoicemailActionClicked;

        /// <summary>
        /// Ignored while Downloading. Playing becomes Stopped, and any other state becomes
        /// Downloading, so the initial Playing value is always overwritten. The handler runs after
        /// the state is set and can read CurrentPlaybackState; the delegate is copied to a local so
        /// the check and the call use the same instance.
        /// </summary>
        internal void TogglePlayback()
        {
            if (CurrentPlaybackState == VmPlaybackState.Downloading)
                return;
            var state = VmPlaybackState.Playing;
            if (CurrentPlaybackState == VmPlaybackState.Playing)
                state = VmPlaybackState.Stopped;
            else
                state = VmPlaybackState.Downloading;

            SetPlaybackState(state);
            var e = VoicemailActionClicked;
            if (e == null)
                return;
            e(this);
        }

        internal void StopPlayback()
        {
            SetPlaybackState(VmPlaybackState.Stopped);
        }

        /// <summary>
        /// Reads ContactId.Value for the trace message, so ContactId must be set before playback
        /// changes.
        /// </summary>
        private void SetPlaybackState(VmPlaybackState state)
        {
            CurrentPlaybackState = state;
            Trace.Instance.DebugMessage(string.Format("vmId:{0} setPlaybackState:{1}", ContactId.Value, CurrentPlaybackState));
            voicemailControl?.UpdatePlaybackImage();
            OnControlCreated();
        }
        #endregion

        #region Dynamic Membership
        /// <summary>
        /// The dot is refreshed only when a control exists; the stored newness is updated either
        /// way.
        /// </summary>
        public void SetNewness(bool b)
        {
            ContactId.SetNewness(b);
            voicemailControl?.UpdateNotSeenDot();
        }

        internal virtual void OnDefaultNumberChanged(ReadonlyContactPhoneNumberData number)
        {
        }

        public virtual void SetDefaultNumber(ReadonlyContactPhoneNumberData number)
        {
        }

        /// <summary>
        /// A non-null image replaces only LargeImage, leaving SmallImage and UsingGhostImage as
        /// they were; null switches both images to the ghost pictures.
        /// </summary>
        public void SetImage(Image image)
        {
            if (image != null)
            {
                LargeImage = image;
                return;
            }

            ClearImage();
        }

        /// <summary>
        /// Null or empty bytes, or bytes that ImageConverter cannot turn into a Bitmap, fall back
        /// to the ghost images. A conversion failure is also written to the trace.
        /// </summary>
        public void SetImage(byte[] bytes)
        {
            if (bytes != null && bytes.Length > 0)
            {
                try
                {
                    LargeImage = (Bitmap)new ImageConverter().ConvertFrom(bytes);
                    SmallImage = CreateSmallImage();
                    UsingGhostImage = false;
                }
                catch (Exception exception)
                {
                    ClearImage();
                    Trace.Instance.Detail(exception);
                }
                return;
            }

            ClearImage();
        }

        /// <summary>
        /// Restores both ghost pictures and flags that a placeholder is shown.
        /// </summary>
        private void ClearImage()
        {
            LargeImage = LargeGhostImage;
            SmallImage = SmallGhostImage;
            UsingGhostImage = true;
        }
        #endregion

        #region Private static members

        /// <summary>
        /// Encodes the text, then decodes any numeric references back to characters, so "O'Brien"
        /// becomes "O&amp;#39;Brien" and then "O'Brien" again while "&lt;" stays "&amp;lt;".
        /// </summary>
        protected string HtmlEncode(string str) => HtmlDecodeRegex.Replace(WebUtility.HtmlEncode(str), match => WebUtility.HtmlDecode(match.Value));

        #endregion

        #region DropTargetContainer implementation

        public virtual void ToggleNotifyOnPark()
        {
        }

        /// <summary>
        /// The targets are stored even when no control exists and are forwarded only to a current
        /// host.
        /// </summary>
        public void AddDropTargets(ContactDropTargets targets)
        {
            dropTargets = targets;
            VoicemailHost?.SetDropTargets(dropTargets);
        }

        /// <summary>
        /// A mismatch is only logged; the stored targets are cleared and the host's targets removed
        /// in every case.
        /// </summary>
        public void RemoveDropTargets(ContactDropTargets targets)
        {
            if (dropTargets != targets)
            {
                Trace.Instance.Detail("ERROR: VoicemailControl RemoveDropTargets, but existing target did not match existing!");
            }
            dropTargets = null;
            VoicemailHost?.RemoveDropTargets();
        }

        /// <summary>
        /// These drag calls do nothing while no host control exists.
        /// </summary>
        public void DoDragOver(DragEventArgs dragEventArgs)
        {
            VoicemailHost?.DoDragOver(dragEventArgs);
        }

        public void DoDragEnter(DragEventArgs dragEventArgs)
        {
            VoicemailHost?.DoDragEnter(dragEventArgs);
        }

        public void DoDragLeave()
        {
            VoicemailHost?.DoDragLeave();
        }
        #endregion

        #region Search Highlighting
        /// <summary>
        /// The copy is kept here, while the original list is what gets passed to the host control.
        /// </summary>
        public void HighlightSearchMatches(IReadOnlyList<SearchResultInfo> matches)
        {
            _searchResultInfo = matches.ToList();
            var control = VoicemailHost;
            control?.SetHighlightInformation(matches);
        }

        public void ClearSearchMatches()
        {
            _searchResultInfo?.Clear();
            VoicemailHost?.ClearSearchMatches();
        }
        #endregion

        #region Singleton cache
        /// <summary>
        /// Pools released controls in lists keyed by their exact runtime type; all access goes
        /// through one lock because any proxy may call in.
        /// </summary>
        public class VoicemailControlCache : IDisposable
        {
            private readonly Dictionary<Type, List<VoicemailControl>> dict =
                new Dictionary<Type, List<VoicemailControl>>();
            private readonly object lockObj = new object();

            public VoicemailControlCache()
            {
            }

            /// <summary>
            /// Returns null when no control of type T is pooled. It prefers the control whose
            /// ControlId equals the hint, otherwise the most recently returned one, removes it from
            /// the pool and rebinds it to the proxy through Init. With ids [3, 7] pooled, hint 7 or
            /// hint 9 both take the control with id 7. The "as" cast yields null if Init returns
            /// another type.
            /// </summary>
            public T GetAvailableControl<T>(VoicemailControlProxy voicemailControlProxy, int controlIdHint)
                where T : VoicemailControl
            {
                lock (lockObj)
                {
                    Type type = typeof(T);
                    if (!(dict.ContainsKey(type)))
                        return null;

                    if (dict[type].Count == 0)
                        return null;

                    var matchControl = dict[type].FirstOrDefault(cachedVoiceMailControl =>
                        cachedVoiceMailControl.ControlId == controlIdHint);
                    if (matchControl == null)
                    {
                        matchControl = dict[type].Last();
                    }
                    var control = matchControl;
                    dict[type].Remove(control);

                    return control.Init(voicemailControlProxy) as T;
                }
            }

            /// <summary>
            /// Filed under GetType(), so a derived control is found only by a request for that
            /// exact type.
            /// </summary>
            public void MakeControlAvailable(VoicemailControl control)
            {
                lock (lockObj)
                {
                    Type type = control.GetType();
                    if (!dict.ContainsKey(type))
                        dict.Add(type, new List<VoicemailControl>());

                    dict[type].Add(control);
                }
            }

            /// <summary>
            /// Disposes only the pooled controls; controls currently held by proxies are not
            /// touched.
            /// </summary>
            public void Dispose()
            {
                lock (lockObj)
                {
                    foreach (var item in dict.Values.SelectMany(voicemailControls => voicemailControls))
                    {
                        item.Dispose();
                    }
                    dict.Clear();
                }
            }
        }

        #endregion

        /// <summary>
        /// TogglePlayback cycles through Downloading, Stopped and Playing; the control's playback
        /// image is refreshed from the current value.
        /// </summary>
        public enum VmPlaybackState
        {
            Downloading,
            Stopped,
            Playing,
            Unplayed,
            Played
        }

        /// <summary>
        /// The sender is the proxy whose playback was toggled.
        /// </summary>
        public delegate void VoicemailActionClickedHandler(object sender);
    }
}
