using System;
using System.Collections.Generic;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Matches contact data with the contact tiles (proxies) that show it, and gives a tile new data.
    /// A tile is known by the source id of its contact.
    /// </summary>
    public static class ContactAppearenceHelper
    {
        /// <summary>
        /// The kinds of contact tile.
        /// </summary>
        public enum ContactTypeHelper
        {
            Personal,
            Outlook,
            LightWeightOutlook,
            Server,
            System
        }

        private static readonly object SyncRoot = new object();
        private static readonly Dictionary<string, WeakReference> Tiles = new Dictionary<string, WeakReference>(StringComparer.Ordinal);

        /// <summary>Whether a tile already shows this contact.</summary>
        public static bool CheckControlExists(ReadonlyContactData contact)
        {
            return FindControl(contact) != null;
        }

        /// <summary>The tile that shows this contact, or null.</summary>
        public static ContactControlProxy FindControl(ReadonlyContactData contact)
        {
            string key = KeyOf(contact);
            lock (SyncRoot)
            {
                WeakReference tile;
                return key != null && Tiles.TryGetValue(key, out tile) ? tile.Target as ContactControlProxy : null;
            }
        }

        /// <summary>Whether the tile shows this contact; a user's tile shows the user's own contact record too (its source id is the user name).</summary>
        public static bool ControlMatchesContactData(ContactControlProxy tile, ReadonlyContactData contact)
        {
            string key = KeyOf(contact);
            return key != null && tile != null && (string.Equals(KeyOf(tile.Contact), key, StringComparison.Ordinal) || key == tile.User?.SystemName);
        }

        /// <summary>Gives the tile the contact's data and remembers it as the tile of this contact.</summary>
        public static void AssignContactData(ContactControlProxy tile, ReadonlyContactData contact, bool invokeUpdate)
        {
            tile.ModifyFromContact(contact, invokeUpdate);
            Register(tile, contact);
        }

        /// <summary>Remembers a new tile as the tile of this contact.</summary>
        public static void Register(ContactControlProxy tile, ReadonlyContactData contact)
        {
            string key = KeyOf(contact);
            if (key == null || tile == null)
            {
                return;
            }

            lock (SyncRoot)
            {
                Tiles[key] = new WeakReference(tile);
            }
        }

        private static string KeyOf(ReadonlyContactData contact)
        {
            if (contact == null)
            {
                return null;
            }

            return !string.IsNullOrEmpty(contact.SourceGuid) ? contact.SourceGuid : contact.ServerUid;
        }
    }
}
