/*
 * Shows the current calls in a dockable bar that hosts a call display panel, and keeps the bar's
 * caption in step with the number of entries. Clicks on entries go to the phone only for calls
 * that pass the active focus-depth check. New calls arrive through NewCall, either directly or
 * from a converter that is created on first use and turns parked-call updates into calls; those
 * calls are also passed on to NewParkedCallNotification subscribers. Park updates are dropped
 * unless the server offers auto-park. Phone and ContactsMgr must be set before
 * ParkToCurrentConverter is first read, because the converter is built from their values at that
 * moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using static Fensatix.Interact.Phone.ReminderEvent;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Framework.CurrentCalls;

namespace Fensatix.Interact.UI
{
  public class CurrentCallsBar : BrandedBar
  {
    internal const string NotDefinedLabel = "Not Defined";

    private FrameworkCallDisplayMgr callProgressPanel;
    private FrameworkCallEntryControl _ActiveEntryControl;
    private bool canShow = false;
    private bool autoShown = false;
    private Phone.Phone phone;
    private ContactsMgr contactsMgr;
    private ParkToCurrentConverter parkToCurrentConverter;
    /// <summary>
    /// Null means the server has not been asked yet; the first read of canRetrieveParkedCalls fills
    /// it in and keeps it from then on.
    /// </summary>
    private bool? autoparkFs = null;
    /// <summary>
    /// Backing delegate for NewParkedCallNotification; it is raised from newCallReceived.
    /// </summary>
    private EventHandler<Call> newParkedCallNotification;

    public CurrentCallsBar()
    {
      SetupForm();
      SetupCaptionAndIcon();
      SetupBarAndItem();
      // Overrides the true that SetupForm sets, so this line must stay after SetupForm.
      CanCustomize = false;
      callProgressPanel.SpecialMouseEnter = targetCheck;
      callProgressPanel.Click += new MouseEventHandler(callEntryWidgetClick);
      callProgressPanel.EntryClick += new EventHandler(targetCheck);
      callProgressPanel.CursorChangeRequest += new CursorChangeHandler(setCursor);

      // The panel always reports no drop effect, so nothing can be dropped onto it.
      callProgressPanel.DragOver += delegate(Object o, DragEventArgs e) { e.Effect = DragDropEffects.None; };
      callProgressPanel.CallEntryCountChanged += new EventHandler<int>(callProgressPanel_CallEntryCountChanged);
    }

    void callProgressPanel_CallEntryCountChanged(object sender, int callEntryCount)
    {
      // InvokeIfRequired moves the caption update onto the control's thread when the event is
      // raised from another thread.
      Fensatix.Interact.Framework.Invoking.InvokeIfRequired(this, () =>
      {
        // A count of 0 shows the plain bar name; a count of 3 formats BarNameAppend with 3.
        var description = callEntryCount == 0 ? Resources.Labels.CurrentCallsBar.BarName : string.Format(Resources.Labels.CurrentCallsBar.BarNameAppend, callEntryCount);
        Text = description;
        panelDockContainerItem.Text = description;
      });
    }


    /// <summary>
    /// Subscriptions go straight to the panel's InternalCursorChangeRequest; the bar itself never
    /// raises this event.
    /// </summary>
    public event CursorChangeHandler CursorChangeRequest
    {
      add { callProgressPanel.InternalCursorChangeRequest += value; }
      remove { callProgressPanel.InternalCursorChangeRequest -= value; }
    }

    /// <summary>
    /// Only switches the cursor to Hand; nothing here switches it back.
    /// </summary>
    protected void targetCheck(object sender, EventArgs e)
    {
      if (Phone.IsCursorInCheckZone())
      {
        FrameworkCallEntryControl widget = sender as FrameworkCallEntryControl;
        if (widget != null)
        {
          if (Phone.IsForMyContact(widget.Call))
          {
            widget.Cursor = Cursors.Hand;
          }
        }
      }
    }
    private void callEntryWidgetClick(object sender, MouseEventArgs e)
    {
      // If the sender is not an entry control, this becomes null and the click does nothing else.
      ActiveEntryControl = (sender as FrameworkCallEntryControl);
      if (ActiveEntryControl != null)
      {
        var button = e.Button;
        // Middle and extra mouse buttons are ignored.
        if (button == MouseButtons.Left || button == MouseButtons.Right)
        {
          if (isWidgetTargetted(ActiveEntryControl))
          {
            if (Phone.FocusRetrieveDepth != Server.FocusRetrieveDepth.None)
            {
              Phone.SetCallCommandNotSafeToCall(ActiveEntryControl.Call, null);
            }
          }
        }
      }
    }

    private bool isWidgetTargetted (FrameworkCallEntryControl callEntryWidget)
    {
      return isWidgetTargetted(callEntryWidget, Phone.FocusRetrieveDepth);
    }

    /// <summary>
    /// Returns true for a null widget and for any depth not listed here. None gives false, Fensatix
    /// asks UserManager, and User asks the phone whether the call is for one of my contacts.
    /// </summary>
    private bool isWidgetTargetted (FrameworkCallEntryControl callEntryWidget, FocusRetrieveDepth depth)
    {
      bool active = true;
      if (callEntryWidget != null)
      {
        switch (depth)
        {
          case Server.FocusRetrieveDepth.None:
            active = false;
            break;
          case Server.FocusRetrieveDepth.Fensatix:
            active = UserManager.Instance.IsFromFensatix(callEntryWidget.Call);
            break;
          case Server.FocusRetrieveDepth.User:
            active = Phone.IsForMyContact(callEntryWidget.Call);
            break;
        }
      }
      return active;
    }

    /// <summary>
    /// Sets the cursor on both the bar and the panel so it stays the same across the whole bar
    /// surface.
    /// </summary>
    private void setCursor(object sender, Cursor cursor)
    {
      Cursor = cursor;
      callProgressPanel.Cursor = cursor;
    }

    private FrameworkCallEntryControl ActiveEntryControl
    {
      get { return _ActiveEntryControl; }
      set { _ActiveEntryControl = value; }
    }
    private void SetupForm()
    {
      callProgressPanel = new FrameworkCallDisplayMgr();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      SuspendLayout();
      panelDockContainer.SuspendLayout();
      callProgressPanel.Dock = DockStyle.Fill;
      callProgressPanel.Location = new Point(0, 0);
      callProgressPanel.Name = "callProgressPanel";
      callProgressPanel.Size = new System.Drawing.Size(205, 357);
      callProgressPanel.Style.Alignment = StringAlignment.Center;
      callProgressPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      callProgressPanel.Style.GradientAngle = 90;
      callProgressPanel.TabIndex = 2;
      callProgressPanel.ThemeAware = false;
      panelDockContainer.Controls.Add(callProgressPanel);
      // Index 0 puts the panel at the front of the z-order, so its Fill docking takes the space
      // the container's other children leave.
      panelDockContainer.Controls.SetChildIndex(callProgressPanel, 0);
      panelDockContainer.Location = new Point(0, 0);
      panelDockContainer.Name = "panelDockContainer1";
      panelDockContainer.Style.Alignment = StringAlignment.Center;
      panelDockContainer.Style.GradientAngle = 90;
      panelDockContainer.TabIndex = 0;
      panelDockContainerItem.Name = "panelDockContainerItem1";
      panelDockContainerItem.Text = "panelDockContainerItem1";
      // Uses the same 207 by 352 constants that InitialSize returns.
      panelDockContainerItem.MinimumSize = new System.Drawing.Size(INIT_WIDTH, INIT_HEIGHT);
      AccessibleDescription = "DotNetBar Bar (CurrentCallsBar)";
      AccessibleName = "CurrentCallsBar";
      AutoSyncBarCaption = false;
      CanCustomize = true;
      CanDockBottom = true;
      CanDockDocument = false;
      CanDockLeft = true;
      CanDockRight = true;
      CanDockTab = true;
      CanDockTop = true;
      CanHide = true;
      DockTabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
      Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      Name = "CurrentCallsBar";
      RoundCorners = false;
      SelectedDockTab = 0;
      Size = this.InitialSize;
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      ResumeLayout(false);
      panelDockContainer.ResumeLayout(false);
    }
    protected override Size InitialSize
    {
      get { return new Size(INIT_WIDTH, INIT_HEIGHT); }
    }

    private const int INIT_WIDTH = 207;
    private const int INIT_HEIGHT = 352;

    private void SetupCaptionAndIcon()
    {
      Text = Resources.Labels.CurrentCallsBar.BarName;
      panelDockContainerItem.Text = Resources.Labels.CurrentCallsBar.BarName;
      panelDockContainerItem.Icon = Resources.Icons.CurrentCalls;
    }

    private void SetupBarAndItem()
    {
      panelDockContainerItem.DefaultFloatingSize = new System.Drawing.Size(USERINFOBAR_DEFAULT_FLOAT_WIDTH, USERINFOBAR_DEFAULT_FLOAT_HEIGHT);
      Text = Resources.Labels.CurrentCallsBar.BarName;
    }

    /// <summary>
    /// Only acts when the bar is docked and auto-hidden. It then pins the bar open and keeps the
    /// auto-hide tab visible.
    /// </summary>
    internal void UpdateAutoHide()
    {
      if (DockSide != DevComponents.DotNetBar.eDockSide.None)
      {
        if (AutoHide)
        {
          AutoHide = false;
          IsDockTabSelected = false;
          AutoHideVisible = true;
        }
      }
    }

    public void Clear()
    {
      callProgressPanel.Clear();
    }

    /// <summary>
    /// Goes on only while the panel has no entries.
    /// </summary>
    public void CheckShow()
    {
      if (callProgressPanel.IsEmpty())
      {
        DoCheckShow();
      }
    }

    /// <summary>
    /// Control.Invoke runs ChangeAutoHidingOnOpen on the container's thread and waits for it, so
    /// the container's handle must already exist.
    /// </summary>
    private void DoCheckShow()
    {
      if (CanShow)
      {
        if (AutoHide)
        {
          panelDockContainer.Invoke(new Action(ChangeAutoHidingOnOpen));
        }
      }
    }

    public Phone.Phone Phone
    {
      get { return phone; }
      set { phone = value; }
    }

    public ContactsMgr ContactsMgr
    {
      get { return contactsMgr; }
      set { contactsMgr = value; }
    }

    public bool CanShow
    {
      get { return canShow; }
      set { canShow = value; }
    }

    public bool AutoShown
    {
      get { return autoShown; }
      set { autoShown = value; }
    }

    /// <summary>
    /// Runs the show check before the update, so an auto-hidden bar is pinned open when a call
    /// arrives.
    /// </summary>
    public void NewCall(object sender, Call call)
    {
      DoCheckShow();
      callProgressPanel.CallUpdate(call);
    }

    /// <summary>
    /// Returns without doing anything when the server has no auto-park feature.
    /// </summary>
    public void ParkUpdate(BLFStatusEventArgs e)
    {
      if (!canRetrieveParkedCalls) { return; }
      ParkToCurrentConverter.ParkUpdate(e);
    }

    public void OnParkReminderUpdate(ParkReminderList e)
    {
      if (!canRetrieveParkedCalls) { return; }
      ParkToCurrentConverter.OnParkReminderUpdate(e);
    }

    /// <summary>
    /// Unlike the two methods above, this is not gated by the auto-park check, and it builds the
    /// converter if none exists yet.
    /// </summary>
    public void RefreshParkedCalls()
    {
      ParkToCurrentConverter.RefreshParkedCalls();
    }

    private bool canRetrieveParkedCalls
    {
      get
      {
        // The feature is queried once; if availability changes afterwards, this property does not
        // see it.
        if (!autoparkFs.HasValue) { autoparkFs = UserManager.Instance.IsFeatureAvailable(ServerFeature.AutoPark); }
        return autoparkFs.Value;
      }
    }
    private void ChangeAutoHidingOnOpen()
    {
      AutoHide = false;
      IsDockTabSelected = false;
    }

    public event EventHandler<Call> NewParkedCallNotification
    {
      add { newParkedCallNotification += value; }
      remove { newParkedCallNotification -= value; }
    }

    /// <summary>
    /// Created on first read and hooked to newCallReceived then, so the converter's calls always
    /// reach this bar.
    /// </summary>
    public ParkToCurrentConverter ParkToCurrentConverter
    {
      get
      {
        if (parkToCurrentConverter == null)
        {
          parkToCurrentConverter = new ParkToCurrentConverter(phone, contactsMgr);
          parkToCurrentConverter.NewCall += newCallReceived;
        }
        return parkToCurrentConverter;
      }
    }

    /// <summary>
    /// NewCall runs through InvokeIfRequired so the panel is updated on the control's thread.
    /// Subscribers are notified on the caller's thread afterwards, and only when at least one is
    /// attached.
    /// </summary>
    private void newCallReceived(Object sender, Call call)
    {
      Fensatix.Interact.Framework.Invoking.InvokeIfRequired(this, () => NewCall(sender, call));
      if (newParkedCallNotification != null)
      {
        newParkedCallNotification(sender, call);
      }
    }
  }
}
