using System;
using System.Runtime.CompilerServices;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// What the user tiles read off a system user, and how they follow its state, presence and do-not-disturb changes.
    /// </summary>
    public static class UserContactExtensions
    {
        /// <summary>
        /// The handlers a tile has hooked to a user's events, and when the user's state last changed.
        /// </summary>
        private class UserHooks
        {
            public StateEventHandler State;
            public DndEventHandler Dnd;
            public bool NotifyOnPark;
            public DateTime StateTime = DateTime.UtcNow;
        }

        private static readonly ConditionalWeakTable<User, UserHooks> Hooks = new ConditionalWeakTable<User, UserHooks>();

        private static UserHooks HooksOf(User user)
        {
            return Hooks.GetValue(user, u =>
            {
                var hooks = new UserHooks();
                u.StateUpdate += (sender, e) => hooks.StateTime = DateTime.UtcNow;
                return hooks;
            });
        }

        extension(User user)
        {
            /// <summary>
            /// The user's extension number.
            /// </summary>
            public string ExtensionID => user.Extension;

            /// <summary>
            /// The user's phone state.
            /// </summary>
            public UserState CurrentState => user.State;

            /// <summary>
            /// When the user's phone state last changed (since the tile first looked).
            /// </summary>
            public DateTime CurrentStateTime => HooksOf(user).StateTime;

            /// <summary>
            /// A message can be sent to the user's voicemail only if the user has one.
            /// </summary>
            public bool SupportsVmXferCmd => user.VoiceMailEnabled;

            /// <summary>
            /// Whether this client is told when a call is parked for the user.
            /// </summary>
            public bool NotifyOnPark
            {
                get => HooksOf(user).NotifyOnPark;
                set => HooksOf(user).NotifyOnPark = value;
            }

            /// <summary>
            /// The handlers of the user's state changes; setting it re-hooks them to the user's state events.
            /// </summary>
            public StateEventHandler Statechange
            {
                get => HooksOf(user).State;
                set
                {
                    UserHooks hooks = HooksOf(user);
                    if (hooks.State != null)
                    {
                        user.StateUpdate -= hooks.State;
                    }
                    hooks.State = value;
                    if (value != null)
                    {
                        user.StateUpdate += value;
                    }
                }
            }

            /// <summary>
            /// The handlers of the user's do-not-disturb changes; setting it re-hooks them to the user's events.
            /// </summary>
            public DndEventHandler Dnd
            {
                get => HooksOf(user).Dnd;
                set
                {
                    UserHooks hooks = HooksOf(user);
                    if (hooks.Dnd != null)
                    {
                        user.DNDUpdate -= hooks.Dnd;
                    }
                    hooks.Dnd = value;
                    if (value != null)
                    {
                        user.DNDUpdate += value;
                    }
                }
            }
        }

        /// <summary>
        /// The user's presence.
        /// </summary>
        public static UserPresence GetPresence(this User user)
        {
            return user.Presence;
        }

        /// <summary>
        /// The user's do-not-disturb setting.
        /// </summary>
        public static DndState GetDnd(this User user)
        {
            return new DndState(user.StateMgr != null && user.StateMgr.DND);
        }

        /// <summary>
        /// Takes the name, number and voicemail setting of the contact.
        /// </summary>
        public static void Modify(this User user, ReadonlyContactData contact)
        {
            user.UpdateFromContact(contact);
        }

        extension(UserPresence)
        {
            /// <summary>
            /// Hooks the handler to the presence changes of the system user whose presence this is.
            /// </summary>
            public static UserPresence operator +(UserPresence presence, PresenceEventHandler handler)
            {
                User owner = OwnerOf(presence);
                if (owner != null)
                {
                    owner.PresenceUpdate += handler;
                }
                return presence;
            }

            /// <summary>
            /// Unhooks the handler from the presence changes of the system user whose presence this is.
            /// </summary>
            public static UserPresence operator -(UserPresence presence, PresenceEventHandler handler)
            {
                User owner = OwnerOf(presence);
                if (owner != null)
                {
                    owner.PresenceUpdate -= handler;
                }
                return presence;
            }
        }

        /// <summary>
        /// The system user whose presence this is (only the system's users get presence updates).
        /// </summary>
        private static User OwnerOf(UserPresence presence)
        {
            return presence == null || Server.UserManager.Instance.Users == null
                ? null
                : Server.UserManager.Instance.Users.Find(u => ReferenceEquals(u.Presence, presence));
        }

        extension(PresenceEventArgs e)
        {
            /// <summary>
            /// The new presence of the user.
            /// </summary>
            public UserPresence Presence => e.User?.Presence;
        }

        extension(DNDEventArgs e)
        {
            /// <summary>
            /// Whether do-not-disturb is on.
            /// </summary>
            public bool Enabled => e.DND;
        }

        extension(NotificationConfigurationElement config)
        {
            /// <summary>
            /// How ringing tiles are animated.
            /// </summary>
            public RingAnimationType Mode => config.RingAnimationType;
        }

        /// <summary>
        /// The number as the phone-number data a tile dials.
        /// </summary>
        public static ReadonlyContactPhoneNumberData ToPhoneNumberData(this string number)
        {
            return new SystemContactControlProxy.SystemPhoneNumberData(number);
        }

        extension(ReadonlyContactData contact)
        {
            /// <summary>
            /// The number the contact is dialled on.
            /// </summary>
            public string Number => contact.DefaultNumber?.PhoneNumber ?? contact.FirstATMPhoneNumber()?.PhoneNumber ?? string.Empty;
        }
    }

    /// <summary>
    /// A user's do-not-disturb setting.
    /// </summary>
    public class DndState
    {
        public DndState(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; }
    }
}

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Names of contacts as the legacy (server) contact list builds them.
    /// </summary>
    public static class LegacyExtensions
    {
        public static UserName UserName(ReadonlyContactData contact)
        {
            return contact.UserNameFromContact();
        }
    }
}

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// The connection to the phone-system server and the data it keeps.
    /// </summary>
    public class ConnectionManager
    {
        public static readonly ConnectionManager Instance = new ConnectionManager();

        /// <summary>
        /// The server's configuration lists.
        /// </summary>
        public DataContext DataServer { get; } = new DataContext();
    }

    /// <summary>
    /// The lists the phone-system server's configuration keeps.
    /// </summary>
    public class DataContext
    {
        /// <summary>
        /// The objects of the list the server's configuration keeps under the key (the users list from the user manager).
        /// </summary>
        public System.Collections.IEnumerable GetList(ServerConfigEnums key)
        {
            if (key == ServerConfigEnums.Users)
            {
                return UserManager.Instance.Users ?? new System.Collections.Generic.List<Data.User>();
            }
            return FensatixServer.Instance?.Config?.GetObjects(key) ?? new object[0];
        }
    }
}
