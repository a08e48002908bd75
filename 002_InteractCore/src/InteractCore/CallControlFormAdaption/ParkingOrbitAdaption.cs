using Fensatix.Interact.Phone;
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// An object that wraps up information to be used in the online parking orbits. It replaces what used to just be
    /// the BLFID object
    /// </summary>
    public class ParkingOrbit:ParkedEntity
    {
        #region vars
        private string _strCidName;
        private string _strCidNumber;
        private BLFID _idFromThisNode;
        private string _strFromExtension;
        private DateTime _dtTimeParked;
        private BLFNode _nodeParkedFor;
        private Image _imgCallerPicture;
        private string _strParkedForExtension;
        private string _strParkedForName;
        private string _strMultisiteId = string.Empty;
        #endregion

        #region constructors
        public ParkingOrbit() { }

        /// <summary>
        /// Represents nothing but where the orbit is parked from
        /// </summary>
        /// <param name="id">The location the orbit is parked from</param>
        public ParkingOrbit(BLFID id)
        {
            ID = id;
        }

        /// <summary>
        /// node must not be null, since its ID is read before the body runs; ParkedBy is not set
        /// here.
        /// </summary>
        public ParkingOrbit(BLFNode node,
            string ext) : this(node.ID)
        {
            Extension = ext;
        }
        #endregion

        #region properties
        /// <summary>
        /// The name of the party calling into the system
        /// </summary>
        public string CidName
        {
            get { return _strCidName; }
            set
            {
                _strCidName = value;
            }
        }
        /// <summary>
        /// The number of the party calling into the system
        /// </summary>
        public string CidNumber
        {
            get { return _strCidNumber; }
            set
            {
                _strCidNumber = value;
            }
        }
        /// <summary>
        /// The BLF that represents the phone doing the parking
        /// </summary>
        public BLFID ID
        {
            get { return _idFromThisNode; }
            set { _idFromThisNode = value; }
        }
        /// <summary>
        /// The asterisk extension of the call that is being parked in the orbit
        /// </summary>
        public string Extension
        {
            get { return _strFromExtension; }
            set { _strFromExtension = value; }
        }
        /// <summary>
        /// The time that the orbit got parked at
        /// </summary>
        public DateTime Time
        {
            get { return _dtTimeParked; }
            set
            {
                _dtTimeParked = value;
            }
        }
        /// <summary>
        /// The phone that parked the orbit
        /// </summary>
        public BLFNode ParkedBy
        {
            get { return _nodeParkedFor; }
            set { _nodeParkedFor = value; }
        }
        /// <summary>
        /// The callerid Image
        /// </summary>
        public Image Image
        {
            get { return _imgCallerPicture; }
            set { _imgCallerPicture = value; }
        }

        public string ParkedForExtension
        {
            get { return _strParkedForExtension; }
            set
            {
                _strParkedForExtension = value;
            }
        }
        public string ParkedForName
        {
            get { return _strParkedForName; }
            set
            {
                _strParkedForName = value;
            }
        }
        /// <summary>
        /// Same value as ParkedForName; setting either one changes both.
        /// </summary>
        public string ParkedAtName
        {
            get { return ParkedForName; }
            set { ParkedForName = value; }
        }
        public event EventHandler InfoUpdated;
        /// <summary>
        /// Multisite id of the system creating this orbit event
        /// </summary>
        public string ParkingOrbitMultisiteId
        {
            get { return _strMultisiteId; }
            set { _strMultisiteId = value; }
        }
        /// <summary>
        /// Get the extension associated with the parking orbit typically provided by the PBX
        /// as the destination of an unpark or forwarding to orbit action.
        /// </summary>
        public string ParkingOrbitExtension
        {
            // Read-only view of Extension; set Extension to change it.
            get
            {
                return Extension;
            }
        }

        /// <summary>
        /// Unique ID to identify an orbit using BLFID and multisite id's
        /// </summary>
        public string UniqueId
        {
          get
            {
                // A null ID interpolates as nothing, so the id then starts with the hyphen and
                // still differs per multisite.
                return $"{ID}-{ParkingOrbitMultisiteId}";
            }
        }

        // what the parked-call list shows of the orbit
        public string DisplayName => string.IsNullOrEmpty(CidName) ? CidNumber : CidName;
        public string DisplayNumber => CidNumber;
        public Image DisplayAvatar => Image;
        /// <summary>
        /// A null ID gives an empty position rather than throwing, and Orbit reports the same
        /// value.
        /// </summary>
        public string PositionID => ID == null ? string.Empty : ID.ToString();
        public DateTime ParkingTime => Time;

        // the orbit as its park node's BLF status reports it
        public ParkingOrbit BLFId => this;
        public string CurrentExt => Extension;
        public string TargetExt => ParkedForExtension;
        public string Orbit => PositionID;
        public BLFState OldState { get; set; }
        public BLFState CurrentState { get; set; }
        public BLFState CallState => CurrentState;
        #endregion

        /// <summary>
        /// Only the parked-from ID, the parking phone and the target extension decide equality;
        /// caller ID, time, image and multisite id are ignored. This overload does not override
        /// object.Equals, and orbit must not be null because its ID is read first.
        /// </summary>
        public bool Equals(ParkingOrbit orbit)
        {
            // When either side has no ID, both must be null; this compares references, not BLFID
            // values.
            if(ID == null || orbit.ID == null) 
                if (ID != orbit.ID)
                    return false;

            if (ParkedBy == null || orbit.ParkedBy == null)
                if (ParkedBy != orbit.ParkedBy)
                    return false;

            // Plain string comparison, so a null and an empty target extension count as different.
            if (ParkedForExtension != orbit.ParkedForExtension)
                return false;

            // Both IDs are non-null or both null by now, and the same holds for ParkedBy.
            if (ID == null || ID.Equals(orbit.ID))
                if (ParkedBy == null)
                    return true;
                else 
                    return ParkedBy.Equals(orbit.ParkedBy);
            else
                return false;
        }

        /// <summary>
        /// Update the name and picture in the orbit
        /// </summary>
        /// <param name="info">The contact info to update with</param>
        /// <returns>Itself</returns>
        public ParkingOrbit UpdateCallInfo(MatchedContactInfo info)
        {
            // A null match leaves the orbit untouched and raises no InfoUpdated.
            if (info == null)
                return this;

            // Name and image are overwritten even when the match supplies null for them.
            CidName = info.Name;
            Image = info.SmallImage;

            // Raised only after both values are set, so handlers see a consistent name and
            // picture.
            InfoUpdated?.Invoke(this, EventArgs.Empty);
            return this;
        }

        /// <summary>
        /// Update the name of the destination party's phone
        /// </summary>
        /// <returns>Itself</returns>
        public ParkingOrbit UpdateDestinationInfo(MatchedContactInfo info)
        {
            if(info == null)
                return this;

            // The event fires after the name is stored, which also changes ParkedAtName.
            ParkedForName = info.Name;

            InfoUpdated?.Invoke(this, EventArgs.Empty);
            return this;
        }
    }
}
