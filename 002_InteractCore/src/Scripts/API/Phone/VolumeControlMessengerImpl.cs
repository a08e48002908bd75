/*
 * Carries volume, audio-path and WISP device state between the phone side and the UI side, with
 * all of it guarded by one lock. Each Change or Set method updates the state inside the lock and
 * then raises its event outside the lock. It returns early, with no event, when the value has not
 * changed. A volume change from the phone can pop the control up through Show and arms a repeating
 * timer that raises Hide; RaiseHidden stops that timer and clears the shown flags. Readers get
 * copied dictionaries, so they never enumerate the live ones.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Phone
{
  public class VolumeControlMessengerImpl : VolumeControlMessenger
  {
    /// <summary>
    /// Close delay in milliseconds: 3 * 1000 = 3000, so Hide fires three seconds after the last
    /// phone volume change.
    /// </summary>
    private const int MaxInterval = 3 * 1000;

    private readonly ThreadingTimerWrapper closeTimer;

    /// <summary>
    /// True only while the control was opened by a phone volume change; it is set in
    /// ChangeVolumeFromPhone and cleared in RaiseHidden.
    /// </summary>
    private bool shownByPhone;

    //Snapshot of phone thinks audio path should be
    //A thread safe copy of this will be sent to the UI
    private AudioDevice audioDevice;

    //Volume level
    //UI polls this, this is not a push notification
    readonly Dictionary<AudioDevice, AudioDeviceData> audioDevices = new Dictionary<AudioDevice, AudioDeviceData>
    {
      { AudioDevice.Display, new AudioDeviceData() },
      { AudioDevice.DisplayHeadset, new AudioDeviceData() },
      { AudioDevice.Common, new AudioDeviceData() },
      { AudioDevice.CommonHeadset, new AudioDeviceData() },
      { AudioDevice.WispData, new AudioDeviceData() },
      { AudioDevice.WispVoice, new AudioDeviceData() },
      { AudioDevice.Notifications, new AudioDeviceData() }
    };

    /// <summary>
    /// Not readonly because SetWispDeviceListFromPhone replaces the whole dictionary.
    /// </summary>
    Dictionary<WispDeviceType, WispDeviceList> wispDevices = new Dictionary<WispDeviceType, WispDeviceList>
    {
      { WispDeviceType.MultimediaOut, new WispDeviceList()},
      { WispDeviceType.MultimediaIn, new WispDeviceList()},
      { WispDeviceType.VoiceIn, new WispDeviceList()}
    };

    private readonly object myLock = new object();

    public VolumeControlMessengerImpl()
    {
      // The Infinite due time keeps the timer idle until RestartCloseTimer arms it. Once armed, it
      // raises Hide every MaxInterval until RaiseHidden stops it.
      closeTimer = new ThreadingTimerWrapper(CloseTimerHandler, null, System.Threading.Timeout.Infinite, MaxInterval, "VolumeControlClose");
    }

    public event EventHandler Show;
    public event EventHandler Hide;
    public event EventHandler DataUpdateFromPhone;
    public event EventHandler Shown;
    public event EventHandler Hidden;
    public event EventHandler VolumeChangedByPhone;
    public event EventHandler AudioPathChangedByPhone;
    public event EventHandler<AudioDevice> VolumeChangedByInteract;
    public event EventHandler<AudioDevice> AudioPathChangedByInteract;
    public event EventHandler<WispDeviceType> WispSelectionChangedByInteract;

    private bool isShown;
    public bool IsShown
    {
      get
      {
        return isShown;
      }
      private set
      {
        isShown = value;
      }
    }

    public IReadOnlyDictionary<AudioDevice, AudioDeviceData> Volumes
    {
      get
      {
        lock (myLock)
        {
          // A new dictionary is returned so UI polling can enumerate it while phone updates
          // replace entries in the original.
          return new Dictionary<AudioDevice, AudioDeviceData>(audioDevices);
        }
      }
    }

    public IReadOnlyDictionary<WispDeviceType, WispDeviceList> WispDevices
    {
      get
      {
        lock (myLock)
        {
          return new Dictionary<WispDeviceType, WispDeviceList>(wispDevices);
        }
      }
    }

    public AudioDevice DefaultDevice
    {
      get
      {
        lock (myLock)
        {
          return audioDevice;
        }
      }
    }

    //Phone sending events
    public void RaiseShow()
    {
      var local = Show;

      if (local != null)
        local(this, EventArgs.Empty);
    }

    public void RaiseShown()
    {
      var local = Shown;

      if (local != null)
        local(this, EventArgs.Empty);

      // IsShown becomes true only after the Shown subscribers have run.
      IsShown = true;
    }

    private void CloseTimerHandler(object state)
    {
      RaiseHide();
    }

    public void RaiseHide()
    {
      var local = Hide;

      if (local != null)
        local(this, EventArgs.Empty);
    }

    public void RaiseHidden()
    {
      var local = Hidden;

      if (local != null)
        local(this, EventArgs.Empty);

      // Both due time and period are set to Infinite, so the repeating Hide stops.
      closeTimer.Change(Timeout.Infinite, Timeout.Infinite);
      IsShown = false;
      shownByPhone = false;
    }

    //Phone receiving events
    public void ChangeVolumeFromPhone(AudioDevice device, int volume, AudioDevice defaultDevice)
    {
      lock (myLock)
      {
        // The indexer throws for a device missing from the table, such as AudioDevice.None unless
        // it was added.
        var data = audioDevices[device];

        // An unchanged volume returns before anything else, so defaultDevice is ignored and the
        // close timer is not restarted.
        if (data.Volume == volume)
          return;

        //New device data
        audioDevices[device] = new AudioDeviceData(data.Enabled, volume, data.Min, data.Max);

        // None leaves the current audio path as it is.
        if (defaultDevice != AudioDevice.None)
          audioDevice = defaultDevice;
      }

      var local = VolumeChangedByPhone;

      if (local != null)
        local(this, EventArgs.Empty);

      //Also show when the volume changes
      if (shownByPhone)
        RestartCloseTimer();

      else
        //IsShown may still be false, even if window is started to show
        if (!IsShown)
        {
          // The flag is set before Show is raised, so later changes made while the window is still
          // opening only restart the timer instead of raising Show again.
          shownByPhone = true;

          RaiseShow();

          RestartCloseTimer();
        }
    }

    private void RestartCloseTimer()
    {
      // Each call pushes the next Hide 3000 ms past now.
      closeTimer.Change(MaxInterval, MaxInterval);
    }

    //UI sending events
    public void ChangeVolumeFromInteract(AudioDevice device, int volume)
    {
      lock (myLock)
      {
        var data = audioDevices[device];

        if (data.Volume == volume)
          return;

        //New device data
        audioDevices[device] = new AudioDeviceData(data.Enabled, volume, data.Min, data.Max);
      }

      var local = VolumeChangedByInteract;

      if (local != null)
        local(this, device);
    }

    public void ChangeWispSelectionFromInteract(WispDeviceType deviceType, string selection)
    {
      // Null or empty selections are ignored and raise nothing.
      if (String.IsNullOrEmpty(selection))
        return;

      lock (myLock)
      {
        var deviceList = wispDevices[deviceType];

        // String.Compare here is case-sensitive and culture-sensitive; an equal selection returns
        // without an event.
        if (String.Compare(deviceList.Selected, selection) == 0)
          return;

        deviceList.Selected = selection;
      }

      var local = WispSelectionChangedByInteract;

      if (local != null)
        local(this, deviceType);
    }

    //UI receiving events
    public void SetDataFromPhone(List<AudioEventJson> eventData, AudioDevice defaultDevice)
    {
      lock (myLock)
      {
        // Listed devices are overwritten or added, and devices not listed keep their old data.
        // Unlike ChangeVolumeFromPhone, this path never shows the control or touches the timer.
        foreach (var e in eventData)
          audioDevices[e.DeviceId] = new AudioDeviceData(e.DevicePresent, e.Level, e.MinLevel, e.MaxLevel);

        if (defaultDevice != AudioDevice.None)
          audioDevice = defaultDevice;
      }

      var local = DataUpdateFromPhone;

      if (local != null)
        local(this, EventArgs.Empty);
    }

    public void SetWispDeviceListFromPhone(Dictionary<WispDeviceType, WispDeviceList> wispDevices)
    {
      lock (myLock)
      {
        // The caller's dictionary is copied, so adding or removing keys in it later does not
        // change this one.
        this.wispDevices = new Dictionary<WispDeviceType, WispDeviceList>(wispDevices);
      }

      var local = DataUpdateFromPhone;

      if (local != null)
        local(this, EventArgs.Empty);
    }

    public void SetAudioPathFromInteract(AudioDevice defaultDevice)
    {
      lock (myLock)
      {
        // Setting the device that is already current raises nothing; SetAudioPathFromPhone behaves
        // the same way.
        if (audioDevice == defaultDevice)
          return;

        audioDevice = defaultDevice;
      }

      var local = AudioPathChangedByInteract;

      if (local != null)
        local(this, defaultDevice);
    }

    public void SetAudioPathFromPhone(AudioDevice defaultDevice)
    {
      lock (myLock)
      {
        if (audioDevice == defaultDevice)
          return;

        // Unlike ChangeVolumeFromPhone, AudioDevice.None is accepted here as a path.
        audioDevice = defaultDevice;
      }

      var local = AudioPathChangedByPhone;

      if (local != null)
        local(this, EventArgs.Empty);
    }
  }
}
