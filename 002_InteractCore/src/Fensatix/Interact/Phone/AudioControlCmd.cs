using System;
using System.ComponentModel;
using Fensatix.Interact.IO;

namespace Fensatix.Interact.Phone
{
  /// <summary>
  /// Used to read and set volume levels of audio on the phone
  /// </summary>
  public class AudioControlCmd : PCPCommand
  {
    private readonly AudioControlActivity _activity;

    public AudioControlCmd(AudioControlActivity activity) : base(Command.AudioControl)
    {
      _activity = activity;
    }

    protected override bool isValidCommand(Command cmd)
    {
      return cmd == Command.AudioControl;
    }

    /// <summary>
    /// Gets or sets the audio device being monitored/changed
    /// </summary>
    public AudioDevice Device { private get; set; }
    /// <summary>
    /// Get or sets the volume level of the above device
    /// </summary>
    public int Volume { private get; set; }
    /// <summary>
    /// Get or sets the type of WISP self reported by the phone
    /// </summary>
    public WispDeviceType DeviceType { private get; set; }
    /// <summary>
    /// Gets or sets the selection index provided by the phone
    /// </summary>
    public int DeviceSelectionIndex { private get; set; }

    public override byte[] ToBytes()
    {
      switch (_activity)
      {
        case AudioControlActivity.RequestList:
          return ToBytes(RequestListTags);
        case AudioControlActivity.SetAudioPath:
          return ToBytes(SetAudioPathTags);
        case AudioControlActivity.SetVolume:
          return ToBytes(SetVolumeTags);
        case AudioControlActivity.WispSelection:
          return ToBytes(WispSelectionTags);
        default:
          throw new InvalidEnumArgumentException();
      }
    }

    private PCPTag[] RequestListTags
    {
      get
      {
        var tags = new PCPTag[1];
        tags[0] = new PCPTag(Tag.AudioActivity) { UInt = (uint)_activity };
        return tags;
      }
    }
    private PCPTag[] SetAudioPathTags
    {
      get
      {
        var tags = new PCPTag[2];
        tags[0] = new PCPTag(Tag.AudioActivity) { UInt = (uint)_activity };
        tags[1] = new PCPTag(Tag.AudioControlPath) { UInt = (uint)Device };
        return tags;
      }
    }
    private PCPTag[] SetVolumeTags
    {
      get
      {
        var tags = new PCPTag[4];
        tags[0] = new PCPTag(Tag.AudioActivity) { UInt = (uint)_activity };
        tags[1] = new PCPTag(Tag.AudioControlPath) { UInt = (uint)Device };
        tags[2] = new PCPTag(Tag.AudioControlDataType) { UInt = (uint)AudioControlDataType.Volume };
        tags[3] = new PCPTag(Tag.AudioControlData) { UInt = (uint)Volume };
        return tags;
      }
    }
    private PCPTag[] WispSelectionTags
    {
      get
      {
        var tags = new PCPTag[4];
        tags[0] = new PCPTag(Tag.AudioActivity) { UInt = (uint)_activity };
        tags[1] = new PCPTag(Tag.WispDeviceType) { UInt = (uint)DeviceType };
        tags[2] = new PCPTag(Tag.WispDeviceSelectionType) { UInt = (uint)WispSelectionType.Index };
        tags[3] = new PCPTag(Tag.WispDeviceSelection) { UInt = (uint)DeviceSelectionIndex };
        return tags;
      }
    }
  }
}
