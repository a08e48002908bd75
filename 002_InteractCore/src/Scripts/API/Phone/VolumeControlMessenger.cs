using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Phone
{
  /// <summary>
  /// Carries volume, audio path and softphone device selection between the phone and the volume controls of the UI
  /// </summary>
  public interface VolumeControlMessenger
  {
    event EventHandler Show;
    event EventHandler Hide;
    event EventHandler DataUpdateFromPhone;
    event EventHandler Shown;
    event EventHandler Hidden;
    event EventHandler VolumeChangedByPhone;
    event EventHandler AudioPathChangedByPhone;
    event EventHandler<AudioDevice> VolumeChangedByInteract;
    event EventHandler<AudioDevice> AudioPathChangedByInteract;
    event EventHandler<WispDeviceType> WispSelectionChangedByInteract;

    bool IsShown { get; }
    IReadOnlyDictionary<AudioDevice, AudioDeviceData> Volumes { get; }
    IReadOnlyDictionary<WispDeviceType, WispDeviceList> WispDevices { get; }
    AudioDevice DefaultDevice { get; }

    void RaiseShow();
    void RaiseShown();
    void RaiseHide();
    void RaiseHidden();
    void ChangeVolumeFromPhone(AudioDevice device, int volume, AudioDevice defaultDevice);
    void ChangeVolumeFromInteract(AudioDevice device, int volume);
    void ChangeWispSelectionFromInteract(WispDeviceType deviceType, string selection);
    void SetDataFromPhone(List<AudioEventJson> eventData, AudioDevice defaultDevice);
    void SetWispDeviceListFromPhone(Dictionary<WispDeviceType, WispDeviceList> wispDevices);
    void SetAudioPathFromInteract(AudioDevice defaultDevice);
    void SetAudioPathFromPhone(AudioDevice defaultDevice);
  }

  /// <summary>
  /// The softphone's names of its device kinds (devType of a device list)
  /// </summary>
  public static class WispDeviceTypeNames
  {
    public const string Headset = "Headset";
    public const string OnBoardSpeaker = "OnBoardSpeaker";
    public const string HandsetSpeaker = "HandsetSpeaker";
  }
}
