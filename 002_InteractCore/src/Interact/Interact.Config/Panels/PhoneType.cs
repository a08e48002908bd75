namespace Fensatix.Interact.UI {
    /// <summary>
    /// Kind of phone the settings and call displays are shown for.
    /// </summary>
    public enum PhoneType {
        Primary,
        Interact,
        CellPhone,
        OfficePhone,
        PHONE_TYPE_LINEMODE
    }
}
