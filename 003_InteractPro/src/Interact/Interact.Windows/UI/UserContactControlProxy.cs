/*
 * Wraps one User shown in the contacts panel: it caches that user's presence, state and
 * do-not-disturb flag and forwards each change to a UserContactControl while one is bound. The
 * public constructor resolves the User with GetLiveUser, and Initialize subscribes to the user's
 * events and seeds the cached values; ModifyFromContact unsubscribes, updates the User and runs
 * Initialize again. GetContactControl reuses a control from the shared cache or creates one and
 * pushes the current values into it. DisposeControlInternal drops that reference, so later changes
 * only update the cached fields. Tooltips, notification settings, park notification and conference
 * picks also go through the same User.
 */
using System;
using System.Drawing;
using System.Linq;
using Fensatix.Interact.Common;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using static Fensatix.Interact.Data.Contacts.LegacyContactDatasourceImpl;
using Fensatix.Interact.Data.Delegates;
using Fensatix.Interact.DataSources;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.UI.Framework.Events;

namespace Fensatix.Interact.UI
{
    public class UserContactControlProxy : SystemContactControlProxy
    {
        private readonly NotificationConfigurationElement m_Config;

        //the person whos states we're monitoring
        internal User ContactUser { get; private set; }        
        
        /// <summary>
        /// Reset only by the State setter when the state actually changes; the tooltip reads it for
        /// the "Since" line.
        /// </summary>
        private DateTime StateStartTime { get; set; }

        /// <summary>
        /// Null whenever no control is bound, so every setter checks it before forwarding.
        /// </summary>
        private UserContactControl m_UserContactControl = null;

        private static readonly Image SMALL_GHOST_IMAGE = Images.UserState.add_mode_small;
        private static readonly Image LARGE_GHOST_IMAGE = Images.UserState.add_mode_large;
        protected override Image SmallGhostImage { get { return SMALL_GHOST_IMAGE; } }
        protected override Image LargeGhostImage { get { return LARGE_GHOST_IMAGE; } }

        public event EventHandler<User> BecomeAvailable;

        /// <summary>
        /// The setter hands the control the current State along with the new presence, so the
        /// control always gets both together.
        /// </summary>
        internal UserPresence Presence
        {
            get { return m_Presence; }
            private set
            {
                m_Presence = value;
                if (m_UserContactControl != null)
                    m_UserContactControl.SchedulePresenceRefresh(value, this.State);
            }
        }
        private UserPresence m_Presence;

        public override bool IsRinging { get { return this.State == UserState.Ringing; } }

        public override bool Parkable
        {
            get { return User.Parkable; }
        }

        public override bool NotifyOnPark
        {
            get { return User.NotifyOnPark; }
        }

        /// <summary>
        /// The chained constructor runs Initialize first, so Contact is still null and
        /// DefaultNumber unset while Initialize runs.
        /// </summary>
        public UserContactControlProxy(ContactMouseEvents mouseEvents, ReadonlyContactData contact, NotificationConfigurationElement config)
            : this(mouseEvents, GetLiveUser(contact), config)
        {
            m_Contact = contact;
            DefaultNumber = contact.DefaultNumber;
        }

        /// <summary>
        /// Starts as the enum value; after the first GetContactControl it holds the id of the
        /// control obtained, so later cache lookups ask for that same control.
        /// </summary>
        private int m_uccCacheId = (int)ControlCacheId.UserContactControlProxy;
        private UserContactControlProxy(ContactMouseEvents mouseEvents, User contactUser, NotificationConfigurationElement config)
            : base(mouseEvents)
        {
            m_Config = config;
            Initialize(contactUser);
            m_Config.SettingChanged += config_SettingChanged;
        }

        public override UserState State
        {
            get { return userstate; } 
            set
            {
                // An unchanged value returns here, so StateStartTime is not reset and
                // BecomeAvailable is not raised again for a repeated state.
                if (userstate == value) return;
                StateStartTime = DateTime.UtcNow;
                userstate = value;
                if (m_UserContactControl != null)
                    m_UserContactControl.OnUserStateChanged(value);
                
                // Raised on each change into Available, with the wrapped User as the argument.
                if (value == UserState.Available)
                {
                    if (BecomeAvailable != null)
                        BecomeAvailable(this, User);
                }
            }
        }

        internal bool IsDnd
        {
            get { return m_DND; }
            // No equality check: each assignment makes the control redraw with the current State.
            private set
            {
                m_DND = value;

                if (m_UserContactControl != null)
                    m_UserContactControl.OnUserStateChanged(this.State);
            }
        }
        private bool m_DND;

        public override User User
        {
            get { return ContactUser; }
        }

        public override Boolean IsLoggedInUser
        {
            // Queries the server's user list on every read, casting each entry to User; true if
            // any entry has this user's ExtensionID.
            get { return ConnectionManager.Instance.DataServer.GetList(ServerConfigEnums.Users).Cast<User>().Any(liveUserFilter); }
        }

        public override bool SupportsVmXferCmd
        {
            get { return User.SupportsVmXferCmd; }
        }

        protected override string ToolTipName
        {
            // Falls back to FullName when DisplayName is null or empty.
            get { return !String.IsNullOrEmpty(ContactUser.DisplayName) ? ContactUser.DisplayName : ContactUser.FullName; }
        }

        public override ReadonlyContactData Contact
        {
            get { return m_Contact; }
        }
        private readonly ReadonlyContactData m_Contact;

        public bool NotificationEnabled
        {
            get { return m_enabled; }
            set
            {
                // When the control is bound later, GetContactControl pushes this value into it.
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_UserContactControl != null)
                    m_UserContactControl.NotificationEnabled = value;
            }
        }
        private bool m_enabled;

        /// <summary>
        /// A LegacyContactData that carries a ContactUser yields that existing User, so its events
        /// reach this proxy. Otherwise a new User is built from the contact and its favorite flag
        /// is copied over. Casting through object lets the as conversion compile whatever the
        /// static types.
        /// </summary>
        private static User GetLiveUser(ReadonlyContactData contact)
        {
            LegacyContactData legacy = (object)contact as LegacyContactData;
            var user = legacy == null ? null : (legacy.ContactUser);
            if (user == null)
            {
                user = new User(contact);
                user.IsFavorite = contact.IsFavorite;
            }
            return user;
        }

        /// <summary>
        /// Builds the proxy straight from a User, so Contact stays null and DefaultNumber is never
        /// set.
        /// </summary>
        public static UserContactControlProxy CreateUserControlProxyWithoutContact_ForTestOnly(ContactMouseEvents mouseEvents, User user, NotificationConfigurationElement config)
        {
            return new UserContactControlProxy(mouseEvents, user, config);
        }
        /// <summary>
        /// ContactUser must be set first because the later steps read it. State is assigned last,
        /// so BecomeAvailable fires only after presence, label, favorite and DND are seeded.
        /// </summary>
        private void Initialize(User contactUser)
        {
            ContactUser = contactUser;
            ToolTipTicks = contactUser.CurrentStateTime;
            UserName = new UserName(contactUser.ExtensionID);
            AddUserEventHandlers();
            Presence = contactUser.GetPresence();
            SetContactLabelText();
            IsFavorite = GetIsFavorite();
            IsDnd = contactUser.GetDnd().Enabled;
            State = contactUser.CurrentState;
        }
        /// <summary>
        /// Each call adds another subscription, so ClearUserEventHandlers must run before this is
        /// called again, or every event would be handled twice.
        /// </summary>
        private void AddUserEventHandlers()
        {
            ContactUser.Presence  += user_PresenceChanged;
            ContactUser.Statechange += user_StatesChanged;
            ContactUser.Dnd += user_DNDChanged;
        }

        private void SetContactLabelText()
        {
            this.ContactLabelText = this.ContactUser.FullName;
        }

        /// <summary>
        /// The body is ToolTipFont, the name, an extension line and a presence line, closed with a
        /// font end tag. For an Online user 5 minutes 12 seconds into the state, the Since line
        /// reads "00:05:12" followed by the fractional seconds from TimeSpan.ToString.
        /// </summary>
        internal override void PopulateTooltip(DevComponents.DotNetBar.SuperTooltipEventArgs e)
        {
            string xtensionLine = "\r\nExt: " + this.ContactUserSipExtOrExt();
            if (this.State == UserState.Online)
            {
                xtensionLine += "\r\nSince: " + (DateTime.UtcNow.Subtract(this.StateStartTime)).ToString();
            }
            string presenceLine = "\r\nUser Presence: " + this.Presence;
            e.TooltipInfo.BodyText = ToolTipFont + this.ToolTipName + xtensionLine + presenceLine + "</font>";
            // Ghost entries get text only, with no body image.
            if (!this.IsGhost)
            {
                e.TooltipInfo.BodyImage = this.ToolTipImage;
            }
        }

        private String ContactUserSipExtOrExt()
        {
            return this.ContactUser.ExtensionID;
        }

        /// <summary>
        /// Applies the new Mode only while notifications are enabled and a control is bound.
        /// Otherwise the next GetContactControl applies it.
        /// </summary>
        void config_SettingChanged(object sender, EventArgs e)
        {
            if (!this.NotificationEnabled || this.m_UserContactControl == null)
                return;
            
            this.m_UserContactControl.NotificationMode = this.m_Config.Mode;
        }

        /// <summary>
        /// The label is re-set to FullName after the base class applies the order.
        /// </summary>
        public override void UpdateNameOrder(DisplayOrder order)
        {
            base.UpdateNameOrder(order);
            this.SetContactLabelText();
        }

        /// <summary>
        /// The User is updated in place and m_Contact is not replaced. Handlers are removed before
        /// Initialize so its resubscription does not double them. If the state is unchanged after
        /// the update, the State setter returns early and nothing is re-raised.
        /// </summary>
        public override void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences)
        {
            this.ContactName = LegacyExtensions.UserName(contact).FullName;
            this.User.Modify(contact);

            this.ClearUserEventHandlers();
            this.Initialize(User);

            this.RefreshContactControl();
        }

        protected override ContactControl GetContactControl()
        {
            // The cache is asked first with this proxy and the remembered id; a new control is
            // created only when none is available.
            UserContactControl control =
                (ContactControlProxy.Cache.GetAvailableControl<UserContactControl>(this, m_uccCacheId) ?? new UserContactControl(this));

            m_uccCacheId = control.ControlId;
            this.m_UserContactControl = control;

            // A control taken from the cache may still show earlier values, so state, presence,
            // notification mode and the enabled flag are all pushed before it is returned.
            this.m_UserContactControl.SetStateAndPresence(this.State, this.Presence);
            this.m_UserContactControl.NotificationMode = this.m_Config.Mode;
            this.m_UserContactControl.NotificationEnabled = this.m_enabled;

            return m_UserContactControl;
        }

        public override bool IsFavorite
        {
            get { return User.IsFavorite; }
            protected set { User.IsFavorite = value; }
        }

        /// <summary>
        /// Ignores null arguments, a null presence, or an event for a different User object. The
        /// value is re-read from the User rather than taken from the event.
        /// </summary>
        private void user_PresenceChanged(object sender, PresenceEventArgs e)
        {
            if (e != null && e.Presence != null)
            {
                if (e.User == this.User)
                {
                    this.Presence = e.User.GetPresence();
                }
            }
        }
        private void user_StatesChanged(object sender, StateEventArgs e)
        {
            if (e != null)
            {
                this.State = e.State;
            }
        }
        private void user_DNDChanged(object sender, DNDEventArgs e)
        {
            if (e != null)
            {
                this.IsDnd = e.Enabled;
            }
        }

        protected override void DisposeControlInternal()
        {
            base.DisposeControlInternal();
            // Cleared after base disposal so setters stop forwarding to the disposed control.
            this.m_UserContactControl = null;
        }

        private void ClearUserEventHandlers()
        {
            ContactUser.Presence -= user_PresenceChanged;
            ContactUser.Statechange -= user_StatesChanged;
            ContactUser.Dnd -= user_DNDChanged;
        }

        public override void ToggleNotifyOnPark()
        {
            // Works only when the User is a LegacyContactData; otherwise the toggle does nothing.
            LegacyContactData c = (object)this.User as LegacyContactData;
            if (c == null) return;
            // Writes the opposite of the User's current NotifyOnPark value.
            c.SetNotifyOnPark(this.NotifyOnPark == false);
        }

        /// <summary>
        /// A contact was picked to join the conference: the call (the phone's active call when null)
        /// goes on hold and the contact is called, the call marked to be conferenced with it.
        /// A system user is called at its extension, any other contact at its default number.
        /// </summary>
        internal void UserContactSelected(ContactGroup group, ReadonlyContactData contact, Phone.Call call)
        {
            if (contact == null)
                return;

            Phone.Phone phone = call != null ? call.Phone : PhoneOfDisplay();
            Phone.Call target = call ?? (phone == null ? null : phone.ActiveCall);
            // Stops when there is no phone, no call to conference, or no room for another
            // participant.
            if (phone == null || target == null || phone.MaxAdditionalConferenceParticipants <= 0)
                return;

            // For a System or User group contact, the extension of its resolved User is dialed.
            // For any other group, DefaultNumber's PhoneNumber is used, or null when the contact
            // has no default number.
            string number = (group == ContactGroup.System || group == ContactGroup.User)
                ? GetLiveUser(contact).ExtensionID
                : (contact.DefaultNumber == null ? null : contact.DefaultNumber.PhoneNumber);
            if (String.IsNullOrEmpty(number))
                return;

            // Holds the call before dialing so the new call becomes the active one; a call already
            // on hold is left as it is.
            if (!target.OnHold)
                phone.Hold(target);
            phone.Dial(number);
            // Marked after dialing, so the held call is flagged to be conferenced with the new
            // one.
            target.SetXferState(Phone.CallCmdIndex.ConferenceCmd);
        }

        //the phone of the contacts panel this contact is shown in
        private Phone.Phone PhoneOfDisplay()
        {
            // Walks up the parents from BoundControl to the first ContactsDisplayMgr. Returns null
            // when the proxy is unbound or not inside one.
            for (System.Windows.Forms.Control control = BoundControl; control != null; control = control.Parent)
            {
                ContactsDisplayMgr display = control as ContactsDisplayMgr;
                if (display != null)
                    return display.Phone;
            }
            return null;
        }

        /// <summary>
        /// Users match by equal ExtensionID, not by object identity.
        /// </summary>
        private bool liveUserFilter(User u)
        {
            return u.ExtensionID == this.User.ExtensionID;
        }
    }
}
