
namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Animation type during a ring.
    /// </summary>
    /// <remarks>Explicit values to legacy <see cref="XmlConfig.RING_ANIMATION_*"/> values, for consistency with
    /// <see cref="ContactsConfiguration"/>.  Configured as an XsdSimpleType to
    /// simplify serialization and deserialization to/from the database.</remarks>
    public enum RingAnimationType
    {
        None = 0,
        Flash = 1,
        Pulse = 2,
        // when the Pro notification settings animate: on a call, on an escalating call, in do-not-disturb
        OnCall = 3,
        Escalating = 4,
        DoNotDisturb = 5
    }
}
