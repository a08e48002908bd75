using System;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Common interface for parking data
    /// </summary>
    public interface ParkedEntity
    {
        String ParkingOrbitExtension { get; }
        string ParkingOrbitMultisiteId { get; }
    }
}
