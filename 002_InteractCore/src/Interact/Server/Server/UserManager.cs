/*
 * Keeps a single shared index that links BLF IDs to handsets and to the users who hold them, built
 * from the server's user list, handset list and hotdesk configuration. InitializeUsers clears and
 * rebuilds both maps, first from each handset's owner and then from hotdesk entries, which may
 * move handsets to other users. HandsetStatusUpdates acts only on handsets already in
 * BlfHandsetMap, so it does nothing useful before initialization. A status that reports a new
 * extension for a known handset reassigns it through hotDeskHandsetUpdate, which raises
 * HandsetHotDesk. HandsetLock guards handset lookups and status application, and UserLock guards
 * reassignment between users.
 */
using Fensatix.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
    public class UserManager : SysUserContactIndex
    {
        /// <summary>
        /// Filled on the first read of AppCenterFlag and never re-read afterwards, so a later
        /// change to the server feature is not seen.
        /// </summary>
        private bool? cachedAppCenterFlag = null;
        /// <summary>
        /// Created when the type initializes; the constructor is protected, so a subclass, for
        /// example one overriding GetServer, can build its own instance.
        /// </summary>
        public static readonly UserManager Instance = new UserManager();

        private object HandsetLock { get; set; }
        private object UserLock { get; set; }
        /// <summary>
        /// Holds an entry only for handsets that currently have a user, keyed by the handset's BLF
        /// ID.
        /// </summary>
        private Dictionary<BLFID, User> BlfUsersMap { get; set; }
        /// <summary>
        /// Holds only BLF-supported handsets; when two handsets share an ID, the first one added
        /// stays.
        /// </summary>
        private Dictionary<BLFID, Handset> BlfHandsetMap { get; set; }

        public List<User> Users { get; set; }

        /// <summary>
        /// Raised after every hotdesk reassignment, including when no new owner was found.
        /// </summary>
        public event EventHandler<Handset> HandsetHotDesk;

        private bool AppCenterFlag
        {
            get
            {
                if (cachedAppCenterFlag == null)
                {
                    cachedAppCenterFlag = FensatixServerImpl.Instance.FeatureAllowed(ServerFeature.InteractAppCenter);
                }

                return cachedAppCenterFlag.Value;
            }
        }

        protected UserManager() : base()
        {
            HandsetLock = new object();
            UserLock = new object();
            BlfUsersMap = new Dictionary<BLFID, User>();
            BlfHandsetMap = new Dictionary<BLFID, Handset>();
        }

        /// <summary>
        /// Refreshes every mapped user, then resets every handset; only a handset whose Reset
        /// reports true, and that has a user in the map, is passed to that user. No lock is taken
        /// here.
        /// </summary>
        public void Reset()
        {
            foreach (var user in BlfUsersMap.Values)
            {
                user.RefreshState();
            }

            foreach (var handset in BlfHandsetMap.Values)
            {
                if (handset.Reset() && BlfUsersMap.ContainsKey(handset.ID))
                {
                    BlfUsersMap[handset.ID].HandleOwnedHandset(handset);
                }
            }
        }

        /// <summary>
        /// Users is replaced before the maps are cleared. If the server returns no users, no maps
        /// are built, and hotdesk entries are then skipped because BlfUsersMap is empty.
        /// </summary>
        public void InitializeUsers()
        {
            // Get objects and metadata that drive interact
            var server = GetServer();
            Users = server.Users;
            var handsets = server.GetHandsets();


            BlfHandsetMap.Clear();
            BlfUsersMap.Clear();

            // Set up handset maps that tie BLFID's to users and handsets
            if (Users != null)
            {
                PopulateHandsetMaps(handsets);
            }

            // Resolve hotdesk BLFs
            var hotdeskInfo = server.Config.GetObjects(ServerConfigEnums.ServerObjectQueryHDConfig);
            if (BlfUsersMap.Count > 0 && hotdeskInfo != null)
            {
                PopulateHotdesk(hotdeskInfo);
            }
        }

        private void PopulateHandsetMaps(List<Handset> handsetList)
        {
            if (handsetList != null)
            {
                foreach (Handset handset in handsetList)
                {
                    if (handset != null)
                    {
                        // Handsets without BLF support are left out of both maps.
                        if (handset.BlfSupported)
                        {
                            if (!BlfHandsetMap.ContainsKey(handset.ID))
                            {
                                BlfHandsetMap.Add(handset.ID, handset);
                            }
                            else
                            {
                                // A duplicate ID only logs a warning. The owner lookup below still
                                // runs, so the later handset can be marked Assigned and attached
                                // to its user while the map keeps the earlier entries.
                                Trace.Instance.TraceWarning(string.Format(Const.SKS_Duplicate_BLF_Found, handset.ID));
                            }

                            // Matches the owner by UID, reading Name on each user.
                            User user = Users.Find((c) => c.Name.Uid == handset.Owner);
                            if (user != null)
                            {
                                handset.Assigned = true;
                                user.SetHandsetOwner(handset);
                                if (!BlfUsersMap.ContainsKey(handset.ID))
                                {
                                    BlfUsersMap.Add(handset.ID, user);
                                }
                                else
                                {
                                    Trace.Instance.TraceWarning(string.Format(Const.SKS_Duplicate_BLF_Found, handset.ID));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void PopulateHotdesk(object[] hotdeskInfo)
        {
            foreach(var obj in hotdeskInfo)
            {
                // A null entry passes the cast and is logged below; an entry of another type
                // throws InvalidCastException.
                var info = (HDHandset)obj;
                if (info == null || !BlfHandsetMap.ContainsKey(info.ID))
                {
                    Trace.Instance.TraceWarning($"Null object or BLFID '{info?.ID}' not found in BlfHandsetMap");
                    continue;
                }

                Handset handset = BlfHandsetMap[info.ID];

                // The current holder is detached first, so the handset does not stay attached to
                // two users.
                if (BlfUsersMap.ContainsKey(info.ID))
                {
                    RemoveUserHandset(BlfUsersMap[info.ID], handset);
                }

                // When no user has this extension, the previous holder has already been detached
                // and the handset is left with no entry in BlfUsersMap.
                var user = Users?.Find((c) => c.Extension == info.Extension );
                if (user != null)
                {
                    SetUserHandset(handset, user);
                }
                else
                {
                    Trace.Instance.TraceWarning($"Handset {info.Extension} with BLFID '{info.ID}' is missing an assigned extension");
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply a different server.
        /// </summary>
        protected virtual FensatixServer GetServer()
        {
            return FensatixServerImpl.Instance;
        }

        /// <summary>
        /// Only the map lookup runs under HandsetLock; the hotdesk handling below runs outside it.
        /// </summary>
        public void HandsetStatusUpdates(Object sender, BLFStatusEventArgs e)
        {
            foreach (var node in e.Nodes)
            {
                var handsetVal = (HandsetStatusNode)node;
                Handset localHandset = null;

                lock (HandsetLock)
                {
                    // If the map contains the blf id
                    if (BlfHandsetMap.ContainsKey(handsetVal.ID))
                    {
                        localHandset = BlfHandsetMap[handsetVal.ID];
                    }
                }
                Trace.Instance.TraceVerbose($"Received BLF BLFID:{handsetVal.ID}, Ext: {handsetVal.ExtensionStr}, HandsetExt: {localHandset?.Extension}");
                if (localHandset != null)
                {
                    // Extension for Handset changed so it is a Hotdesk
                    if (!string.IsNullOrEmpty(handsetVal.ExtensionStr) && !string.IsNullOrEmpty(localHandset.Extension) && (handsetVal.ExtensionStr != localHandset.Extension))
                    {
                        SetHandsetAndUserState(handsetVal, localHandset);
                        hotDeskHandsetUpdate(localHandset, handsetVal.ExtensionStr);
                        continue;
                    }

                    // If the handset is assigned, then just tell the rest of the system about it.
                    if (localHandset.Assigned)
                    {
                        SetHandsetAndUserState(handsetVal, localHandset);
                        continue;
                    }

                    // Check for work around
                    if (!string.IsNullOrEmpty(handsetVal.ExtensionStr) && Int32.Parse(handsetVal.ExtensionStr) >= Const.SKS_HOTDESK_NOT_PLACED)
                    {
                        SetHandsetAndUserState(handsetVal, localHandset);
                        bool retVal = hotDeskHandsetUpdate(localHandset, handsetVal.ExtensionStr);
                        continue;
                    }

                    Trace.Instance.TraceVerbose($"Not assigned, not hotdesk: {localHandset.ID}: {localHandset.Extension}");
                }
            }
        }

        private void SetHandsetAndUserState(StatusNode status, Handset localHandset)
        {
            // While the app-center feature is allowed, statuses are not applied here at all.
            if (AppCenterFlag) return;

            lock (HandsetLock)
            {
                // The owning user is told only when ApplyStatus reports a change.
                if (localHandset.ApplyStatus(status))
                {
                    if (BlfUsersMap.ContainsKey(localHandset.ID))
                    {
                        BlfUsersMap[localHandset.ID].HandleOwnedHandset(localHandset);
                    }
                }
            }
        }

        public bool IsSystemContact(string number)
        {
            // Throws if Users is null or if a user's Extension is null; IsFromFensatix checks
            // Users before calling this.
            return Users.Exists((c) => c.Extension.Equals(number));
        }

        /// <summary>
        /// True when the other party of the call is a user of this phone system.
        /// </summary>
        public bool IsFromFensatix(Phone.Call call)
        {
            return call != null && !string.IsNullOrEmpty(call.CIDNum) && Users != null && IsSystemContact(call.CIDNum);
        }

        /// <summary>
        /// Returns without doing anything.
        /// </summary>
        public void Shutdown()
        {
            return;
        }

        public User FindUser(User tempUser)
        {
            // Throws if Users or tempUser is null; returns the first user whose extension matches.
            return Users.Find((c) => c.Extension.Equals(tempUser.Extension));
        }

        protected override IEnumerable<User> GetContacts()
        {
            return this.Users;
        }

        /// <summary>
        /// Detaches the handset from the user whose UID matches handset.Owner. It then picks a new
        /// owner: an extension below SKS_MIN_SYSTEM_CONTACT reverts to OriginalOwner (or none), and
        /// any other extension goes to the user with that extension. Int32.Parse throws on
        /// non-numeric text. The result is always true, because the handset is dereferenced first.
        /// </summary>
        public bool hotDeskHandsetUpdate(Handset handset, string extension)
        {
            User previousOwner = Users.Find((c) => c.Name.Uid.Equals(handset.Owner));
            RemoveUserHandset(previousOwner, handset);

            User originalOwner;
            if (Int32.Parse(extension) < Const.SKS_MIN_SYSTEM_CONTACT)
            {
                string ownerUid = handset.OriginalOwner;
                Trace.Instance.TraceVerbose($"Handset:{handset.ID} removed from Interact, no remaining available extensions, Owner: {ownerUid}");

                originalOwner = !string.IsNullOrEmpty(ownerUid) ? Users.Find((c) => c.Name.Uid.Equals(ownerUid)) : null;
            }
            else
            {
                // If the new extension for the placed handset is a Contact
                originalOwner = Users.Find((c) => c.Extension.Equals(extension));

                // Because ?? binds more loosely than +, this yields SystemName, or else "" +
                // extension; the value is only used in the trace below.
                string ext = originalOwner?.SystemName ?? "" + extension;

                Trace.Instance.TraceVerbose($"Hotdesk(discovery timing work around) Placed Handset, looking for system name for extension ID: {handset.ID} Name: {ext}");
            }

            bool retVal = SetUserHandset(handset, originalOwner);
            HandsetHotDesk?.Invoke(this, handset);
            return retVal;
        }

        /// <summary>
        /// Does nothing if either argument is null. The map entry for the handset's ID is removed
        /// whether or not it pointed to this user.
        /// </summary>
        private void RemoveUserHandset(User user, Handset handset)
        {
            if (user != null)
            {
                if (handset != null)
                {
                    lock (UserLock)
                    {
                        user.DetachHandset(handset);
                        if (BlfUsersMap.ContainsKey(handset.ID))
                        {
                            BlfUsersMap.Remove(handset.ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// AssignUser runs even for a null user, which clears the handset's map entry. False is
        /// returned only for a null handset.
        /// </summary>
        private bool SetUserHandset(Handset handset, User user)
        {
            bool retVal = false;
            if (handset != null)
            {
                lock (UserLock)
                {
                    handset.AssignUser(user);
                    if (user != null)
                    {
                        user.SetHandsetOwner(handset);
                        // The indexer overwrites any existing entry, so reassigning a handset ID
                        // does not throw the way Add would.
                        BlfUsersMap[handset.ID] = user;
                    }
                    else
                    {
                        if (BlfUsersMap.ContainsKey(handset.ID))
                        {
                            BlfUsersMap.Remove(handset.ID);
                        }
                    }
                    retVal = true;
                }
            }
            return retVal;
        }

    }
}
