using System;
using System.Drawing;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using static Fensatix.Interact.Phone.EmergencyAlertEvent;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;
using App;
using Microsoft.WindowsAPICodePack.Taskbar;

namespace Fensatix.Interact.UI
{
 public partial class AlertForm : BrandedForm
 {
  private readonly AlertControlMessenger _messenger;
  private readonly BaseFramework _parentFramework;
  private SoundPlayer _soundPlayer = new SoundPlayer(SoundResources.intercom_ring_ogg_8000_5);
  private bool _bEnableAlertSounds = false;
  private readonly ThreadingTimerWrapper _blinkTimer;
  private EmergencyAlertInfo _currentAlert;
  private bool _bFormIsOnTop = false;
  private bool _bFormIsFlashing = false;

  /// <summary>
  /// Initializes a new instance of the <see cref="AlertForm"/> class.
  /// </summary>
  public AlertForm(AlertControlMessenger messenger, BaseFramework parent)
  {
   _messenger = messenger;
   _parentFramework = parent;
   _blinkTimer = new ThreadingTimerWrapper(OnTimerTick, null, Timeout.Infinite,
    Timeout.Infinite, Strings.ReadString(16400));
   InitializeComponent();
   InitializeAppearance();
   SetupEvents();
   ConnectAlertToPhone(null, false);
  }

  private void InitializeAppearance()
  {
   Font font = FontHelper.Instance.CreateFont(FontStyle.Regular, 9.25F);
   foreach (Label r in new Label[]
        {
         _labelLine3,
         _labelLocation,
         _labelEmergencyMessage,
         _labelLine2
        })
   {
    r.Font = font;
    r.ForeColor = ThemeSupport.Text;
   }
   BackColor = ThemeSupport.WindowBackground;
   Text = UIStrings.Alert_Title;
  }

  private void SetupEvents()
  {
   _messenger.AlertSentByPhone += UpdateAlertInfo;
  }

  private void onIndicatorContinueClicked(object sender, EventArgs e)
  {
   ShowForm();
  }

  protected override void OnFormClosing(FormClosingEventArgs e)
  {
   // A user close only hides the form so it can be shown again; other close reasons proceed.
   if (e.CloseReason == CloseReason.UserClosing)
   {
    e.Cancel = true;
    Hide();
   }
   base.OnFormClosing(e);
  }

  private void UpdateAlertInfo(object sender, EmergencyAlertInfo info)
  {
   ConnectAlertToPhone(info, true);
  }

  /// <summary>
  /// The most common use for this method is to set the text on this alert dialog to the current alert.
  /// This method can be called ouside of the UI Thread.
  /// </summary>
  /// <param name="alert">This is the alert we will connect the data to. Can be null</param>
  /// <param name="showWindow">Bool value that will show the Alert Window on top of other Windows.</param>
  private void ConnectAlertToPhone(EmergencyAlertInfo alert, bool showWindow)
  {
   _currentAlert = alert;
   // A null alert turns sounds off.
   _bEnableAlertSounds = alert?.AlertAudio == true;
   //combine all code which needs to operate on the main UI thread together
   this.BeginInvokeIfRequired(() =>
   {
    SetEmergencyAlertInfo();
   });
   //Show the window if requested
   if (showWindow)
    this.BeginInvokeIfRequired(ShowForm);
  }

  public void ShowForm()
  {
   _parentFramework.BeginInvokeIfRequired(ShowFormPrivate);
  }

  /// <summary>
  /// Handles Dismiss: hides the form and, only if an alert is set, clears it and reports its index.
  /// </summary>
  private void btnAckAlert_Click(object sender, EventArgs e)
  {
   var message = _currentAlert;
   Hide();

   if (message == null)
    return;

   // The index is read before ConnectAlertToPhone(null, false) clears _currentAlert.
   var alertIndex = message.PfIndex;
   ConnectAlertToPhone(null, false);

   _messenger.RaiseAlertClearedByInteract(alertIndex);
  }

  /// <summary>
  /// Handles Acknowledge: only silences, leaving the alert set and the form shown.
  /// </summary>
  private void OnSilenceAlertClicked(object sender, EventArgs e)
  {
   _bEnableAlertSounds = false;
   SetEmergencyAlertInfo();
  }

  private void SetFlashState(bool on)
  {
   // An unchanged state returns early, so the timer is not restarted mid-blink.
   if (_bFormIsFlashing == on)
    return;
   this._bFormIsFlashing = on;
   // Each 500 ms tick toggles the indicator, so one on/off cycle takes 1000 ms.
   int time = _bFormIsFlashing ? 500 : Timeout.Infinite;
   // Resetting this means the first tick after any Change always passes true to DoOnUI, which
   // clears the taskbar indicator.
   _bFormIsOnTop = false;
   _blinkTimer.Change(0, time);
  }

  private void OnTimerTick(Object obj)
  {
   _bFormIsOnTop = !_bFormIsOnTop;
   DoOnUI(_bFormIsOnTop);
  }

  private void DoOnUI(bool thisUIComplete)
  {
    this.InvokeIfRequired(() =>
    {
      try
      {
        // True clears the indicator and false shows a full Error bar; alternating them makes the
        // taskbar button blink.
        if (thisUIComplete)
        {
          TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, this.Handle);
          TaskbarManager.Instance.SetProgressValue(0, 100, this.Handle);
        }
        else
        {
          TaskbarManager.Instance.SetProgressValue(100, 100, this.Handle);
          TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Error, this.Handle);
        }
      }
      catch (PlatformNotSupportedException)
      {
        // Taskbar progress requires Windows 7 or later
      }
    });
  }

  /// <summary>
  /// Wired to VisibleChanged; acts only when the form becomes hidden.
  /// </summary>
  private void OnActivated(object sender, EventArgs e)
  {
   if (Visible)
    return;
   
   _bEnableAlertSounds = false;
   SetFlashState(false);
   PlayAlertSound(false);
  }
  
  protected override void Dispose(bool disposing)
  {
   if (disposing)
   {
    components?.Dispose();
   }
   base.Dispose(disposing);
  }
 }
}
