using System;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// State of a park orbit.
    /// </summary>
    public enum ParkStatus
    {
        Idle,
        Parked
    }

    /// <summary>
    /// Status of a park orbit node: whether a call is parked there and who parked it for whom.
    /// </summary>
    public class ParkStatusNode : StatusNode
    {
        public ParkStatusNode(BLFID id) : base(id)
        {
            Orbit = new ParkingOrbit(id);
        }

        public ParkStatusNode(byte[] data) : base(data)
        {
        }

        /// <summary>
        /// The orbit with the parked call's details.
        /// </summary>
        public ParkingOrbit Orbit { get; private set; }

        /// <summary>
        /// The orbit of this node, carrying the node's BLF state before and after its last change.
        /// </summary>
        public ParkingOrbit BLFStatusNode
        {
            get
            {
                if (Orbit == null)
                {
                    Orbit = new ParkingOrbit(ID);
                }
                if (Orbit.CurrentState != Status)
                {
                    Orbit.OldState = Orbit.CurrentState;
                    Orbit.CurrentState = Status;
                }
                return Orbit;
            }
        }

        /// <summary>
        /// Parked when the node's BLF state says so.
        /// </summary>
        public new ParkStatus State
        {
            get { return base.State == BLFState.Parked ? ParkStatus.Parked : ParkStatus.Idle; }
        }

        public override bool update(StatusNode node)
        {
            bool changed = base.update(node);
            var park = node as ParkStatusNode;
            if (park != null && park.Orbit != null && !ReferenceEquals(park.Orbit, Orbit))
            {
                Orbit = park.Orbit;
                changed = true;
            }
            return changed;
        }

        protected override void copy(StatusNode node)
        {
            var park = node as ParkStatusNode;
            if (park != null)
            {
                Orbit = park.Orbit;
            }
            base.copy(node);
        }

        protected override BLFTag parseTag(byte id, byte[] tagData)
        {
            if (Orbit == null)
            {
                Orbit = new ParkingOrbit(ID);
            }

            switch ((BLFStatusTagID)id)
            {
                case BLFStatusTagID.CidNum:
                    Orbit.CidNumber = generateString(tagData);
                    return null;
                case BLFStatusTagID.CidName:
                    Orbit.CidName = generateString(tagData);
                    return null;
                case BLFStatusTagID.ParkedBy:
                    Orbit.ParkedBy = new BLFNode(generateString(tagData));
                    return null;
                case BLFStatusTagID.ParkedTime:
                    if (tagData.Length == 4)
                    {
                        Orbit.Time = DateTimeOffset.FromUnixTimeSeconds(generateUint(tagData, 0)).LocalDateTime;
                    }
                    return null;
                case BLFStatusTagID.ParkedForExt:
                    Orbit.ParkedForExtension = generateString(tagData);
                    return null;
                case BLFStatusTagID.MultiSiteId:
                    Orbit.ParkingOrbitMultisiteId = generateString(tagData);
                    return null;
                default:
                    return base.parseTag(id, tagData);
            }
        }
    }

    /// <summary>
    /// Status node of a programmable feature key.
    /// </summary>
    public class PfkStatusNode : StatusNode
    {
        /// <summary>
        /// BLF states of a feature key's light.
        /// </summary>
        public static class PFK_STATE
        {
            public const BLFState OFF = BLFState.Idle;
            public const BLFState ON = BLFState.Active;
        }

        public PfkStatusNode(BLFID id) : base(id)
        {
        }

        public PfkStatusNode(StatusNode node) : base(node)
        {
        }

        /// <summary>
        /// True while the key is lit.
        /// </summary>
        public bool IsOn
        {
            get { return State == PFK_STATE.ON; }
        }
    }
}
