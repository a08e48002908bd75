/*
 * Recording audio formats; G711PCMU is an alias of G711 (1).
 */
namespace Fensatix.Interact.Phone
{
    public enum AudioFormat
    {
        PCM = 0,
        G711,
        G711PCMU = G711
    }
}
