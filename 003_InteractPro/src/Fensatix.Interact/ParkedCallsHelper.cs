using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Utility;
using static Fensatix.Interact.Data.BLFPacket;

namespace Fensatix.Interact.UI
{
    public sealed class ParkedCallsHelper
    {
        private readonly Data.Contacts.ContactsMgr _contactsMgr;
        private readonly Phone.Phone _phone;
        private string _mySystemExtensionStr;
        private bool? _High_Performance_Gateway_Api_Enabled;
        private PacketType _packetType;

        private bool HPG220ApiEnabled
        {
            get
            {
                _High_Performance_Gateway_Api_Enabled = _High_Performance_Gateway_Api_Enabled ??
                                                        Session.Instance.IsFeatureEnabled(ServerFeature.High_Performance_Gateway_Api);

                return _High_Performance_Gateway_Api_Enabled.Value;
            }
        }

        public ParkedCallsHelper(Phone.Phone phone, ContactsMgr contactsMgr)
        {
            _phone = phone;
            _contactsMgr = contactsMgr;
        }

        public PacketType PacketType
        {
            get { return _packetType; }
            set { _packetType = value; }
        }

        /// <summary>
        /// Executes the passed action for the ParkingOrbit of each park status node.
        /// </summary>
        /// <remarks>
        /// The action will receive the ParkingOrbit, as well as the BLFState of the park status node.
        /// </remarks>
        public void ProcessBlfStatusNodes(List<StatusNode> nodes, Action<ParkingOrbit, BLFState> actOnParkingOrbit)
        {
            foreach (var node in nodes)
            {
                Trace.Instance.WriteLine(string.Format("[ParkedCallsHelper]: Looking for {0} node in Status Node Packet ADTV {1}.  Node: {2}.", node.GetType(), PacketType, node.Status));
                var strmNode = node as ParkStatusNode;
                if (strmNode == null)
                    continue;

                if (PacketType == PacketType.ADTV && strmNode.Status != BLFState.CallActiveNoIcon)
                //Only call active status has the call state we want.
                    continue;

                var newBlfNode = strmNode.BLFStatusNode;
                Trace.Instance.WriteLine(String.Format("[ParkedCallsHelper]: Updating ParkedCall Current={0} Target={1} Orbit={2} BLFId={3} CallState={4} OldState={5}, NewState={6}", newBlfNode.CurrentExt, newBlfNode.TargetExt, newBlfNode.Orbit, (newBlfNode.BLFId != null ? newBlfNode.BLFId.ID : null), newBlfNode.CallState, newBlfNode.Extension, newBlfNode.OldState, newBlfNode.CurrentState));
                _phone.UpdateParkingOrbit(newBlfNode, r => actOnParkingOrbit(r, strmNode.Status));
                _phone.ClearParkingOrbit(newBlfNode, r => actOnParkingOrbit(r, strmNode.Status));
                actOnParkingOrbit(newBlfNode, strmNode.Status);
            }
        }

        public bool ShouldBeShownBasedOnParkedByMeFilter(ParkedCallEntry entry, ParkedCallsFilterType filterType)
        {
            if (filterType == ParkedCallsFilterType.ParkedByMe)
                return ParkedByMeFilter(entry);

            return true;
        }

        private bool ParkedByMeFilter(ParkedCallEntry entry)
        {
            return ParkedByMeFilter(entry.ParkingOrbit);
        }

        private bool ParkedByMeFilter(ParkingOrbit orbit)
        {
            return _phone.IsParkedByMe(orbit.BLFId.ParkedBy);
        }

        public bool ShouldBeShownBasedOnParkListFilterFromHpg(ParkedCallEntry entry)
        {
            return ShouldBeShownBasedOnParkListFilterFromHpg(entry.ParkingOrbit);
        }

        public bool ShouldBeShownBasedOnParkListFilterFromHpg(ParkingOrbit orbit)
        {
            // If any park list filter is set, only the calls the user is interested in are shown.
            if (Session.Instance.ParkListFilterMode != ParkListFilterMode.DefaultAllCalls)
            {
                if (!IsParkedForMe(orbit) && !ParkedByMeFilter(orbit))
                {
                    if (!IsParkedForInterestedMultiUserContact(orbit))
                        return IsSystemPark(orbit);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true if the call was parked by the current user.
        /// </summary>
        /// <remarks>
        /// Important. Before showing this call make sure you check for filtering by "Parked by me".
        /// Only show the call if the filtering is disabled by user or make sure that call returned true from <seealso cref="ParkedByMeFilter"/>
        /// </remarks>
        public bool IsParkedForMe(ParkedCallEntry entry)
        {
            return IsParkedForMe(entry.ParkingOrbit);
        }

        /// <summary>
        /// Returns true if the call was parked by the current user.
        /// </summary>
        /// <remarks>
        /// Important. Before showing this call make sure you check for filtering by "Parked by me".
        /// Only show the call if the filtering is disabled by user or make sure that call returned true from <seealso cref="ParkedByMeFilter"/>
        /// </remarks>
        public bool IsParkedForMe(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            return GetMySystemExtensionStr() == orbit.Extension;
        }

        public bool IsParkedForInterestedSystemExtension(ParkedCallEntry entry)
        {
            return IsParkedForInterestedSystemExtension(entry.ParkingOrbit);
        }

        public bool IsParkedForInterestedSystemExtension(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            return _contactsMgr != null && _contactsMgr.AreYouInterestedInEntityParkedFor(orbit.Extension);
        }

        public bool IsParkedForInterestedUserContact(ParkedCallEntry entry)
        {
            return IsParkedForInterestedUserContact(entry.ParkingOrbit);
        }

        public bool IsParkedForInterestedUserContact(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            return _contactsMgr != null && _contactsMgr.AreYouInterestedInCallsParkedFor(orbit.Extension);
        }

        /// <summary>
        /// Parked for interested multiuser contact.
        /// </summary>
        private bool IsParkedForInterestedMultiUserContact(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            return _phone.ParkListPersonachInfo.MultUserCallGrps.Contains(orbit.Extension);
        }

        public bool IsParkedForSystemExtension(ParkedCallEntry entry)
        {
            return IsParkedForSystemExtension(entry.ParkingOrbit);
        }

        public bool IsParkedForSystemExtension(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            return _contactsMgr != null && _contactsMgr.IsParkedForMySystem(orbit.Extension);
        }
        
        public bool IsParkedForUser(ParkedCallEntry entry)
        {
            return IsParkedForUser(entry.ParkingOrbit);
        }

        public bool IsParkedForUser(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            var contactsMgr = _contactsMgr;
            return contactsMgr != null && contactsMgr.IsParkedForUser(orbit.Extension);
        }

        /// <summary>
        /// Checks if the call is parked for system, not for specific user.
        /// </summary>
        /// <remarks>
        /// Uses additions to the HPG API 2.2
        /// </remarks>
        public bool IsSystemPark(ParkedCallEntry entry)
        {
            return IsSystemPark(entry.ParkingOrbit);
        }

        /// <summary>
        /// Checks if the call is parked for system, not for specific user.
        /// </summary>
        /// <remarks>
        /// Uses additions to the HPG API 2.2
        /// </remarks>
        public bool IsSystemPark(ParkingOrbit orbit)
        {
            if (!HPG220ApiEnabled)
                return false;

            return string.IsNullOrEmpty(orbit.Extension);
        }

        public bool UserWantsParkedCallNotification(ParkingOrbit orbit)
        {
            if (IsParkedForInterestedSystemExtension(orbit) || IsParkedForInterestedUserContact(orbit))
                return true;

            return false;
        }

        /// <summary>
        /// Returns my user information
        /// </summary>
        private string GetMySystemExtensionStr()
        {
            if (!string.IsNullOrEmpty(_mySystemExtensionStr))
                return _mySystemExtensionStr;

            _mySystemExtensionStr = GetUser()?.SystemPhone ?? string.Empty;
            return _mySystemExtensionStr;
        }

        private User GetUser()
        {
            return Session.Instance.ServerConfig
                .GetUsers(ServerConfigEnums.Users)
                .Cast<User>()
                .FirstOrDefault(u => !string.IsNullOrEmpty(u.SystemPhone));
        }
    }
}
