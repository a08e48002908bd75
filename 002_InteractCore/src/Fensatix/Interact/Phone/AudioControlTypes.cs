namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// What the AudioControlData tag of an audio control command holds
    /// </summary>
    public enum AudioControlDataType : uint
    {
        Volume = 0
    }

    /// <summary>
    /// How a softphone device selection names the device
    /// </summary>
    public enum WispSelectionType : uint
    {
        Index = 0
    }

    /// <summary>
    /// Ring volumes (percent of full volume, as RingtonePlayer takes it)
    /// </summary>
    public enum RingVolume
    {
        Muted = 0,
        Full = 100
    }
}
