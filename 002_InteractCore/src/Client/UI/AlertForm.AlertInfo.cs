using System;
using System.Globalization;

namespace Fensatix.Interact.UI
{
 public partial class AlertForm
 {
  private const long MillisecondTimestampThreshold = 100000000000L;
  private bool _bAlertSoundLooping;

  /// <summary>
  /// Shows the current emergency alert (or clears the form when there is none) and starts or stops
  /// the alert sound and the flashing to match.  Must run on the UI thread.
  /// </summary>
  private void SetEmergencyAlertInfo()
  {
   var alert = _currentAlert;
   bool hasAlert = alert != null;

   _labelEmergencyMessage.Text = hasAlert ? UIStrings.Alert_Title : string.Empty;
   _labelLocation.Text = hasAlert ? alert.HandsetDescription ?? string.Empty : string.Empty;
   _labelLine2.Text = hasAlert ? alert.HandsetPort ?? string.Empty : string.Empty;
   _labelLine3.Text = hasAlert ? ActivationTime(alert.TimeOfActivation) : string.Empty;

   _btnAckAlert.Enabled = hasAlert && _bEnableAlertSounds;

   PlayAlertSound(hasAlert && _bEnableAlertSounds);

   SetFlashState(hasAlert && !ContainsFocus);
  }

  /// <summary>
  /// Starts the alert sound's loop once, however often the alert is shown, and stops it.
  /// </summary>
  private void PlayAlertSound(bool on)
  {
   if (_bAlertSoundLooping == on)
    return;
   _bAlertSoundLooping = on;
   if (on)
    _soundPlayer.PlayLooping();
   else
    _soundPlayer.Stop();
  }

  /// <summary>
  /// The alert's lines sit on the brand strip in the theme's text color: the strip takes the window's background.
  /// </summary>
  public override void SetColorTheme()
  {
   base.SetColorTheme();
   brandingPanel.BackColor = ThemeSupport.WindowBackground;
  }

  private static string ActivationTime(long timeOfActivation)
  {
   if (timeOfActivation <= 0)
   {
    return string.Empty;
   }

   DateTimeOffset time = timeOfActivation >= MillisecondTimestampThreshold
    ? DateTimeOffset.FromUnixTimeMilliseconds(timeOfActivation)
    : DateTimeOffset.FromUnixTimeSeconds(timeOfActivation);
   return time.LocalDateTime.ToString("G", CultureInfo.CurrentCulture);
  }
 }
}
