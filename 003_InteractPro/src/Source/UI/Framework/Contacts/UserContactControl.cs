/*
 * A Windows Forms contact tile that shows another user's state through background and highlight
 * colors, label colors, a favorite marker, an avatar image set and a ringing animation. State
 * changes come in through OnUserStateChanged or SetStateAndPresence. A non-ringing state stops the
 * animator and goes to SetDisplay, which applies colors through SetBackground and then calls
 * SetNonBackground. SetNonBackground in turn sets the avatar tile and highlight triangle, the
 * label colors, the presence image group and the favorite marker. Nearly every choice depends on
 * the theming flag and on the proxy's DnD flag, so one state can render differently in the two
 * modes. The static colors are shared by all instances and hold the default empty Color until
 * outside code assigns them.
 */
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Represents a Contact Control used to monitor a User connected to the current User through a Buddy group, the Shared Favorites, or the System.
    /// </summary>
    /// <remarks>
    /// Maintains a connection to the given User, providing a consistent pane used to monitor the User's status and provide return calling capability.
    /// </remarks>
    public class UserContactControl : SystemContactControl, IRingableContact
    {
        /// <summary>
        /// Picks which of the four image variants SchedulePresenceRefresh assigns for a presence;
        /// it is chosen once per refresh, before the presence name is matched.
        /// </summary>
        private enum AvatarImageKind
        {
            Calling,
            Dnd,
            Normal,
            BlackAndWhite
        }

        /// <summary>
        /// Shared by every instance; each image is loaded from FensatixImages on its first read
        /// through the properties below, and the cached one is reused after that.
        /// </summary>
        private static Image? _fensatixPersonAvatar, _fensatixPersonImage, _fensatixCircledPersonImage;

        private static Image FensatixPersonAvatar => _fensatixPersonAvatar ??= FensatixImages.LargePersonAvatar;

        private static Image FensatixPersonImage => _fensatixPersonImage ??= FensatixImages.LargePersonImage;

        private static Image FensatixCircledPersonImage => _fensatixCircledPersonImage ??= FensatixImages.LargeCircledPersonImage;

        private UserContactControlProxy? _userContactControlProxy;
        /// <summary>
        /// Created once per control in the constructor; OnUserStateChanged starts it only for the
        /// Ringing state and stops it for every other state.
        /// </summary>
        private readonly RingingAnimator _ringingAnimator;

        /// <summary>
        /// Starts as VistaBackcolor and changes only in SetBackground: themed mode stores the state
        /// color, and unthemed mode stores VistaBackcolor again.
        /// </summary>
        private Color contactBackgroundColor = VistaBackcolor;
        /// <summary>
        /// Also read back by SetText for the Unknown state, so an Unknown update keeps whatever
        /// label color was applied last.
        /// </summary>
        private Color labelsForeColor = ThemeSupport.ContactLabelColor;

        public UserContactControl(UserContactControlProxy contactControlProxy) : base(contactControlProxy)
        {
            // While the base constructor runs, this typed property is still null; IsDnd returns
            // false in that case instead of throwing.
            UserContactControlProxy = contactControlProxy;

            // The animator takes this control as its target, so it can only be built inside the
            // constructor.
            _ringingAnimator = new RingingAnimator(this);
            
            RefreshContent();
        }

        /// <summary>
        /// Write-only; the value goes straight to the animator's RingingMode and is not stored
        /// here.
        /// </summary>
        public RingAnimationType RingAnimationType
        {
            set
            {
                _ringingAnimator.RingingMode = value;
            }
        }

        /// <summary>
        /// Internal alias that forwards to RingAnimationType.
        /// </summary>
        internal RingAnimationType NotificationMode
        {
            set { RingAnimationType = value; }
        }

        /// <summary>
        /// Gets the current <see cref="UserPresence"/> of the <see cref="UserContactControlProxy"/>.
        /// </summary>
        private UserPresence CurrentUserPresence => UserContactControlProxy.Presence;

        /// <summary>
        /// Gets a value indicating whether or not they're currently being called.
        /// </summary>
        public bool IsRinging => UserContactControlProxy.IsRinging;

        private UserContactControlProxy? UserContactControlProxy { get => _userContactControlProxy; set => _userContactControlProxy = value; }

        /// <summary>
        /// Gets a value that indicates whether the User represented by the <see cref="UserContactControlProxy"/> is in Do Not Disturb, or <code>false</code> if there is no <see cref="UserContactControlProxy"/>.
        /// </summary>
        private bool IsDnd
        {
            get
            {
                UserContactControlProxy? userContactControlProxy = UserContactControlProxy;

                // A missing proxy yields false rather than an exception, so color and image
                // choices treat it as not in DnD.
                return userContactControlProxy?.IsDnd ?? false;
            }
        }

        /// <summary>
        /// Gets the number used to dial this Contact Control's User.
        /// </summary>
        public override ReadonlyContactPhoneNumberData DialNumber => UserContactControlProxy.Contact.Number.ToPhoneNumberData();

        /// <summary>
        /// Static, so one assignment affects every UserContactControl; the getter is private, so
        /// only this class reads it, in GetBackColor and SetIdleBackground.
        /// </summary>
        private static Color IdleBackgroundColor = new Color();
        public static Color IdleBackground
        {
            private get
            {
                return IdleBackgroundColor;
            }
            set
            {
                IdleBackgroundColor = value;
            }
        }

        /// <summary>
        /// Shared DnD background that GetBackColor returns for non-idle DnD contacts.
        /// </summary>
        private static Color DndBackgroundColor = new Color();
        public static Color DndBackground
        {
            private get
            {
                return DndBackgroundColor;
            }
            set
            {
                DndBackgroundColor = value;
            }
        }

        /// <summary>
        /// Shared DnD highlight that GetHighlightColor returns for non-idle DnD contacts.
        /// </summary>
        private static Color HighlightedDndBackgroundColor = new Color();
        public static Color HighlightDndBackground
        {
            private get
            {
                return HighlightedDndBackgroundColor;
            }
            set
            {
                HighlightedDndBackgroundColor = value;
            }
        }

        /// <summary>
        /// Fallback picture used when the proxy reports a default image. With theming on, Idle or
        /// Offline gives the plain person image and DnD gives the circled one. Anything else, and
        /// every case with theming off, gives the person avatar: for example, unthemed and Idle
        /// fails both theming checks and returns FensatixPersonAvatar.
        /// </summary>
        private Image AvatarImage
        {
            get
            {
                if (ThemeSupport.FensatixThemingEnabled && ContactControlProxy.UserState is UserState.Idle or UserState.Offline)
                    return FensatixPersonImage;

                return ThemeSupport.FensatixThemingEnabled && IsDnd
                    ? FensatixCircledPersonImage
                    : FensatixPersonAvatar;
            }
        }

        /// <summary>
        /// Sets whether or not the User Contact's avatar shows a notification.
        /// </summary>
        public bool NotificationEnabled
        {
            set
            {
                // The avatar only stores the flag; Invalidate makes the change visible.
                ContactAvatar.IsNotified = value;

                Invalidate();
            }
        }

        /// <summary>
        /// Gets the background color for this Contact Control.
        /// </summary>
        protected override Color ContactBackground => contactBackgroundColor;

        /// <summary>
        /// Gets the color used for the Contact's name <see cref="Label"/>'s ForeColor.
        /// </summary>
        protected override Color LabelsForeColor => labelsForeColor;

        /// <summary>
        /// Provides the visual representation of the given User State.
        /// </summary>
        public void SetDisplay(UserState state)
        {
            // Example: for Idle, the background is IdleBackground, the alternate color is
            // Color.Empty and the highlight is ThemeSupport.IdleHighlight.
            SetBackground(GetBackColor(state), Color.Empty, GetHighlightColor(state));
            // The same state is passed twice, so the theming choice inside SetNonBackground does
            // not change the outcome here.
            SetNonBackground(state, state);
        }

        /// <summary>
        /// Idle and Offline win over DnD; any other state uses the DnD color only while the proxy
        /// reports DnD, and otherwise the theme default.
        /// </summary>
        private Color GetBackColor(UserState state)
        {
            return state switch
            {
                UserState.Idle or UserState.Offline => IdleBackground,
                _ => IsDnd ? DndBackground : ThemeSupport.DefaultContactColor
            };
        }

        /// <summary>
        /// Mirrors GetBackColor but gives the highlight-panel color; a non-idle, non-DnD contact
        /// gets the theme default color here as well.
        /// </summary>
        private Color GetHighlightColor(UserState state)
        {
            return state switch
            {
                UserState.Idle or UserState.Offline => ThemeSupport.IdleHighlight,
                _ => IsDnd ? HighlightDndBackground : ThemeSupport.DefaultContactColor
            };
        }

        public void SetNonBackground(UserState highVisState, UserState lowVisState)
        {
            // Themed mode uses highVisState and unthemed mode uses lowVisState; the rest of the
            // method works only with the chosen state.
            UserState state = ThemeSupport.FensatixThemingEnabled ? highVisState : lowVisState;

            SetBackgroundColors(state);

            SetText(state);

            // Uses the proxy's current presence, while SetStateAndPresence passes a presence of
            // its own.
            SchedulePresenceRefresh(CurrentUserPresence, state);
            // Re-evaluated with the same chosen state, so the favorite marker follows the colors
            // set above.
            RefreshFavorite(state);
            Invalidate();
        }

        protected override void SetAvatarImage()
        {
            // A custom image from the proxy always wins; AvatarImage is used only when the proxy
            // flags its image as the default.
            ContactAvatar.Image = ContactControlProxy.IsDefaultImage
                ? AvatarImage
                : ContactControlProxy.Image;

            Invalidate();
        }

        /// <summary>
        /// Sets the Contact Control's background colors based upon the given state parameters.
        /// </summary>
        /// <param name="state">The current state of the person represented by this Contact Control.</param>
        private void SetBackgroundColors(UserState state)
        {
            // Idle and Offline are checked before DnD, so an idle contact in DnD gets the idle
            // colors.
            if (state is UserState.Idle or UserState.Offline)
            {
                SetIdleBackground();
                SetIdleHighlight();
            }
            else if (IsDnd)
            {
                // DnD keeps the normal avatar tile and differs only in the highlight triangle.
                ResetBackground();
                SetDndHighlight();
            }
            else
            {
                ResetBackground();
                ResetHighlight();
            }
        }

        /// <summary>
        /// Sets the Contact Control's Avatar tile to the corresponding color if the Idle state is applied.
        /// </summary>
        private void SetIdleBackground()
        {
            // Themed mode uses the shared IdleHighlight for the tile; unthemed mode uses the
            // static IdleBackground, which stays empty until assigned.
            ContactAvatar.TileColor = ThemeSupport.FensatixThemingEnabled ? ThemeSupport.IdleHighlight : IdleBackground;
            Invalidate();
        }

        /// <summary>
        /// Sets the Contact Control's Highlight Panel color to the corresponding color if the Idle state is applied.
        /// </summary>
        private void SetIdleHighlight() => highlightPanel.TriangleColor = ThemeSupport.FensatixThemingEnabled ? ThemeSupport.DiamondGray : ThemeSupport.FensatixHighlightRed;

        /// <summary>
        /// Sets the Contact Control's Highlight Panel color to the corresponding color if the User is in Do Not Disturb.
        /// </summary>
        private void SetDndHighlight() => highlightPanel.TriangleColor = ThemeSupport.FensatixThemingEnabled ? ThemeSupport.DiamondGray : ThemeSupport.FensatixRed;

        /// <summary>
        /// Used by both the DnD branch and the normal branch of SetBackgroundColors.
        /// </summary>
        private void ResetBackground() => ContactAvatar.TileColor = ThemeSupport.FensatixRed;

        /// <summary>
        /// Returns the highlight triangle to its normal color; only the non-idle, non-DnD branch
        /// calls it.
        /// </summary>
        private void ResetHighlight() => highlightPanel.TriangleColor = ThemeSupport.FensatixRed;

        /// <summary>
        /// Sets whether or not this contact control should have its favorite indicator displayed.
        /// </summary>
        protected internal override void DisplayFavorite() => RefreshFavorite(ContactControlProxy.UserState);

        /// <summary>
        /// The favorite flag and DnD are read again on each call, and the work goes through
        /// SafeExecute like the other display updates.
        /// </summary>
        private void RefreshFavorite(UserState state) => SafeExecute(() => SetFavoriteDisplay(ContactControlProxy.IsFavorite, state, IsDnd));

        /// <summary>
        /// Sets the state and color scheme of this contact control.
        /// </summary>
        /// <param name="color1">The first background color to use.</param>
        /// <param name="state">The state of the contact control to apply.</param>
        public void SetBackground(System.Drawing.Color color1, UserState state) => SetBackground(color1, System.Drawing.Color.Empty, GetHighlightColor(state));

        /// <summary>
        /// Does the work for both SetBackground entry points; color2 and highlightColor matter only
        /// in themed mode.
        /// </summary>
        private void SetBackground(System.Drawing.Color color1, System.Drawing.Color color2, System.Drawing.Color highlightColor)
        {
            if (ThemeSupport.FensatixThemingEnabled)
            {
                // If Fensatix Theming is enabled, use the applied color to represent the Contact Control's structure
                BackColor = color1;
                // The alternate color is written only here, so unthemed mode leaves the previous
                // AlternateBackColor in place.
                AlternateBackColor = color2;
                contactBackgroundColor = color1;
                // Themed mode gives the highlight panel its own color; in the unthemed branch the
                // panel gets color1 instead, and highlightColor has no effect.
                highlightPanel.BackColor = highlightColor;
            }
            else
            {
                // Otherwise, Contact Control will resume original theming and use the color only to display the state
                highlightPanel.BackColor = color1;
                BackColor = VistaBackcolor;
                // Kept equal to BackColor so that the ContactBackground override reports the color
                // actually shown.
                contactBackgroundColor = VistaBackcolor;
            }

            // Both branches repaint once after all the properties are set.
            Invalidate();
        }

        protected override void SetText(UserState state)
        {
            // Used for Idle and Offline labels; the DnD labels use contactColor from the next
            // line.
            Color numberColor = ThemeSupport.FensatixThemingEnabled ? ThemeSupport.FensatixGray : ThemeSupport.VistaLightText;
            Color contactColor = ThemeSupport.FensatixThemingEnabled ? ThemeSupport.FensatixLightGray : ThemeSupport.VistaLightGray;

            // Example: themed, Busy and DnD gives FensatixLightGray; the same contact without DnD
            // gives ContactLabelColor. Unknown returns the stored field, so the labels do not
            // change.
            Color foreColor = state switch
            {
                UserState.Unknown => this.labelsForeColor,
                UserState.Idle or UserState.Offline => numberColor,
                _ => IsDnd ? contactColor : ThemeSupport.ContactLabelColor
            };

            // One chained assignment gives both labels and the field the same color, so
            // LabelsForeColor stays in step with what is drawn.
            labelsForeColor = _contactLabel.ForeColor = _numberLabel.ForeColor = foreColor;

            Invalidate();
        }

        internal void SetStateAndPresence(UserState state, UserPresence userPresence)
        {
            // The state update runs first, then a second image refresh with the caller's presence,
            // so the image set ends up based on that presence rather than the proxy's.
            OnUserStateChanged(state);
            SchedulePresenceRefresh(userPresence, state);
        }

        internal void SchedulePresenceRefresh(UserPresence userPresence, UserState state)
        {
            SafeExecute(() =>
            {
                // Only Buddy and OnCall count as call-enabled for choosing the image.
                bool callEnabled = state is UserState.Buddy or UserState.OnCall;
                bool busy = state == UserState.Busy;
                bool themed = ThemeSupport.FensatixThemingEnabled;

                // Order of checks: themed and call-enabled gives Calling, then unthemed DnD gives
                // Dnd, then not busy and not DnD gives Normal, and everything else gives
                // BlackAndWhite. Example: themed, Busy, no DnD skips the first two checks and
                // fails Normal, so it gets BlackAndWhite. Themed, Buddy, DnD gets Calling, because
                // the first check ignores DnD.
                AvatarImageKind kind = themed && callEnabled
                    ? AvatarImageKind.Calling
                    : !themed && IsDnd
                        ? AvatarImageKind.Dnd
                        : !busy && !IsDnd
                            ? AvatarImageKind.Normal
                            : AvatarImageKind.BlackAndWhite;

                // The presence is compared by its ToString name against strings from the embedded
                // table, in the order below; the first match wins.
                string presenceName = userPresence.ToString();

                if (presenceName == EmbeddedStringTable.ReadString(1389401))
                {
                    // This presence clears the image group entirely instead of choosing one of the
                    // four variants.
                    AvatarImages = null;
                }
                else if (presenceName == EmbeddedStringTable.ReadString(1389420))
                {
                    // Each group carries the large, medium and small versions of the same variant.
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargeJpegCallingImage, Medium = FensatixImages.MediumJpegCallingImage, Small = FensatixImages.SmallJpegCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargeJpegDndImage, Medium = FensatixImages.MediumJpegDndImage, Small = FensatixImages.SmallJpegDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargeJpegImage, Medium = FensatixImages.MediumJpegImage, Small = FensatixImages.SmallJpegImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargeJpegBlackAndWhiteImage, Medium = FensatixImages.MediumJpegBlackAndWhiteImage, Small = FensatixImages.SmallJpegBlackAndWhiteImage }
                    };
                }
                else if (presenceName == EmbeddedStringTable.ReadString(1389445))
                {
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargePcbCallingImage, Medium = FensatixImages.MediumPcbCallingImage, Small = FensatixImages.SmallPcbCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargePcbDndImage, Medium = FensatixImages.MediumPcbDndImage, Small = FensatixImages.SmallPcbDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargePcbImage, Medium = FensatixImages.MediumPcbImage, Small = FensatixImages.SmallPcbImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargePcbBlackAndWhiteImage, Medium = FensatixImages.MediumPcbBlackAndWhiteImage, Small = FensatixImages.SmallPcbBlackAndWhiteImage }
                    };
                }
                else if (presenceName == EmbeddedStringTable.ReadString(1389468))
                {
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargeMdbCallingImage, Medium = FensatixImages.MediumMdbCallingImage, Small = FensatixImages.SmallMdbCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargeMdbDndImage, Medium = FensatixImages.MediumMdbDndImage, Small = FensatixImages.SmallMdbDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargeMdbImage, Medium = FensatixImages.MediumMdbImage, Small = FensatixImages.SmallMdbImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargeMdbBlackAndWhiteImage, Medium = FensatixImages.MediumMdbBlackAndWhiteImage, Small = FensatixImages.SmallMdbBlackAndWhiteImage }
                    };
                }
                else if (presenceName == EmbeddedStringTable.ReadString(1389501))
                {
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargeCsvCallingImage, Medium = FensatixImages.MediumCsvCallingImage, Small = FensatixImages.SmallCsvCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargeCsvDndImage, Medium = FensatixImages.MediumCsvDndImage, Small = FensatixImages.SmallCsvDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargeCsvImage, Medium = FensatixImages.MediumCsvImage, Small = FensatixImages.SmallCsvImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargeCsvBlackAndWhiteImage, Medium = FensatixImages.MediumCsvBlackAndWhiteImage, Small = FensatixImages.SmallCsvBlackAndWhiteImage }
                    };
                }
                else if (presenceName == EmbeddedStringTable.ReadString(1387527))
                {
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargeWabCallingImage, Medium = FensatixImages.MediumWabCallingImage, Small = FensatixImages.SmallWabCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargeWabDndImage, Medium = FensatixImages.MediumWabDndImage, Small = FensatixImages.SmallWabDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargeWabImage, Medium = FensatixImages.MediumWabImage, Small = FensatixImages.SmallWabImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargeWabBlackAndWhiteImage, Medium = FensatixImages.MediumWabBlackAndWhiteImage, Small = FensatixImages.SmallWabBlackAndWhiteImage }
                    };
                }
                else if (presenceName == EmbeddedStringTable.ReadString(1389392))
                {
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargePabCallingImage, Medium = FensatixImages.MediumPabCallingImage, Small = FensatixImages.SmallPabCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargePabDndImage, Medium = FensatixImages.MediumPabDndImage, Small = FensatixImages.SmallPabDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargePabImage, Medium = FensatixImages.MediumPabImage, Small = FensatixImages.SmallPabImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargePabBlackAndWhiteImage, Medium = FensatixImages.MediumPabBlackAndWhiteImage, Small = FensatixImages.SmallPabBlackAndWhiteImage }
                    };
                }
                else
                {
                    // Any presence name that matches none of the table strings falls through to
                    // the default person images.
                    AvatarImages = kind switch
                    {
                        AvatarImageKind.Calling => new ContactControl.ImageGroup() { Large = FensatixImages.LargeDefaultPersonCallingImage, Medium = FensatixImages.MediumDefaultPersonCallingImage, Small = FensatixImages.SmallDefaultPersonCallingImage },
                        AvatarImageKind.Dnd => new ContactControl.ImageGroup() { Large = FensatixImages.LargeDefaultPersonDndImage, Medium = FensatixImages.MediumDefaultPersonDndImage, Small = FensatixImages.SmallDefaultPersonDndImage },
                        AvatarImageKind.Normal => new ContactControl.ImageGroup() { Large = FensatixImages.LargeDefaultPersonImage, Medium = FensatixImages.MediumDefaultPersonImage, Small = FensatixImages.SmallDefaultPersonImage },
                        _ => new ContactControl.ImageGroup() { Large = FensatixImages.LargeDefaultPersonBlackAndWhiteImage, Medium = FensatixImages.MediumDefaultPersonBlackAndWhiteImage, Small = FensatixImages.SmallDefaultPersonBlackAndWhiteImage }
                    };
                }

                // Repaints once after the image group is replaced, whichever branch ran.
                Invalidate();
            });
        }

        internal override void OnUserStateChanged(UserState state)
        {
            SafeExecute(() =>
            {
                // Every state except Ringing stops the animation and redraws through SetDisplay;
                // Ringing only starts the animator and leaves colors and text as they were.
                if (state != UserState.Ringing)
                {
                    _ringingAnimator.Stop();
                    SetDisplay(state);
                    return;
                }

                _ringingAnimator.Start();
            });
        }

        public override ContactControl Repurpose(ContactControlProxy contactControlProxy)
        {
            // The cast throws if the proxy is not a UserContactControlProxy. The typed field is
            // updated before the base call runs, so later reads of IsDnd and Presence use the new
            // contact.
            UserContactControlProxy = (UserContactControlProxy)contactControlProxy;

            return base.Repurpose(contactControlProxy);
        }
    }
}
