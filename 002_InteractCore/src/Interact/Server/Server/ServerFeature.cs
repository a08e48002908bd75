namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Features a server can offer; the server lists those it has in the Features line of its configuration.
    /// </summary>
    public enum ServerFeature
    {
        AutoPark,
        ContactImage,
        Contacts2,
        DropCallMouseKeyboardShortcut,
        Dx80A,
        EnhancedContacts,
        High_Performance_Gateway_Api,
        INTERNATIONAL_DIRECTORY,
        InteractAppCenter,
        InteractSoftphone,
        InteractVortex,
        ParkDisplayFilter,
        ScheduleHours,
        Server_ParkingLots
    }
}
