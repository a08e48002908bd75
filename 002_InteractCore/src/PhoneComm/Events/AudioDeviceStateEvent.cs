/*
 * Wraps an audio-device state event built from a hashtable of tags: the device whose volume
 * changed, the volume, the default audio path, whether the headset is busy, and two JSON strings.
 * processTag matches four consecutive tag types by their offset from a table base and two more by
 * exact comparison. Properties whose tags never arrive keep their defaults: zero, false or null.
 */
using System.Collections;
using App;

using Fensatix.Interact.Phone;

namespace App
{
  class AudioDeviceStateEvent : PCPEvent
  {
    private AudioDevice volumeChangeDevice;
    private int volume;
    private AudioDevice defaultAudioPath;
    private bool headsetBusy;
    private string devicePresenceJson;
    private string wispDevicesJson;

    public AudioDeviceStateEvent (Hashtable tags) : base ((PhoneEvent) ConstantTable.Get (37845), tags, ConstantTable.Get (37849))
    { }

    public AudioDevice VolumeChangeDevice
    {
      get
      {
        return volumeChangeDevice;
      }

      private set
      {
        volumeChangeDevice = value;
      }
    }

    public int Volume
    {
      get
      {
        return volume;
      }

      private set
      {
        volume = value;
      }
    }

    public AudioDevice DefaultAudioPath
    {
      get
      {
        return defaultAudioPath;
      }

      private set
      {
        defaultAudioPath = value;
      }
    }

    public bool HeadsetBusy
    {
      get
      {
        return headsetBusy;
      }

      private set
      {
        headsetBusy = value;
      }
    }

    public string DevicePresenceJson
    {
      get
      {
        return devicePresenceJson;
      }

      private set
      {
        devicePresenceJson = value;
      }
    }

    public string WispDevicesJson
    {
      get
      {
        return wispDevicesJson;
      }

      private set
      {
        wispDevicesJson = value;
      }
    }

    protected override bool isValidEvent (PhoneEvent phoneEvent)
    {
      return ConstantTable.Get (37821) != 0;
    }

    protected override bool ValidData
    {
      get
      {
        return ConstantTable.Get (37825) != 0;
      }
    }

    protected override void processTag (PCPTag tag)
    {
      // Kept in a local because the default branch compares the raw type again.
      int type = (int) tag.Type;

      switch (type - ConstantTable.Get (37829))
      {
        case 0:
          // The unsigned value is cast straight to AudioDevice without checking that it names a
          // defined member.
          VolumeChangeDevice = (AudioDevice) tag.UInt;
          break;
        case 1:
          // In an unchecked context a value above int.MaxValue wraps to a negative volume.
          Volume = (int) tag.UInt;
          break;
        case 2:
          DefaultAudioPath = (AudioDevice) tag.UInt;
          break;
        case 3:
          // Busy only when the value is strictly greater than the table threshold; equal counts as
          // not busy.
          HeadsetBusy = tag.UInt > (uint) ConstantTable.Get (37841);
          break;
        default:
          // The two JSON tag types lie outside the contiguous range, so they are matched by exact
          // value; any other type is ignored.
          if (type == ConstantTable.Get (37833))
            DevicePresenceJson = tag.String;
          else if (type == ConstantTable.Get (37837))
            WispDevicesJson = tag.String;
          break;
      }
    }
  }
}
