/*
 * Shows a scrollable panel of voicemail controls, newest first. Callers pass in a list of proxies,
 * change the display order or ask for a refresh, and each of these redraws. A redraw sorts the
 * proxies by creation ticks on the calling thread, then on the UI thread disposes the current
 * children and adds each proxy's control with shared styling and one shared tooltip. Before the
 * tooltip shows, it lets the hovered voicemail control handle the event. FindById searches the
 * last list passed in.
 */
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Singletons
{
  internal class VoicemailListPanel : FixedViewportScrollPanel
  {
    private DevComponents.DotNetBar.SuperTooltip ToolTip { get; set; }
    private DisplayOrder DisplayOrder { get; set; }
    private List<InboundVoicemailControlProxy> List { get; set; }

    public VoicemailListPanel()
    {
      FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      LayoutStrategy = LayoutStrategy.UseAll;
      VerticalScrollbarWidth = Localization.Default.UIScrollBarWidth;
      List = new List<InboundVoicemailControlProxy>();
      DisplayOrder = DisplayOrder.Default;
      BackColor = ThemeSupport.FensatixRed;
      initToolTip();
    }

    public void ResetScrollPosition()
    {
      ResetScroll(Fensatix.Interact.UI.ScrollPanel.ScrollbarPositionToken.Default);
    }

    #region Methods

    internal void SetVoicemails(List<InboundVoicemailControlProxy> data)
    {
      // The caller's list is kept by reference. FindById and the relayout check in ConfigurePanel
      // both read it.
      List = data;
      Draw();
    }

    internal void SetDisplayOrder(DisplayOrder displayOrder)
    {
      // Redraws only when the order actually changes, so a repeated call with the same value does
      // nothing.
      if (displayOrder != DisplayOrder)
      {
        DisplayOrder = displayOrder;
        Draw();
      }
    }

    internal void RequestRefresh()
    {
      Draw();
    }

    private void initToolTip()
    {
      ToolTip = new DevComponents.DotNetBar.SuperTooltip
      {
        DefaultFont = FontHelper.Instance.Font(FontTokens.NormalBold, ContentScale),
        TooltipDuration = 25000,
        HoverDelayMultiplier = 1,
        LicenseKey = LicenseProvider.DOTNETBAR_SUPERTOOLTIP_LICENSE_KEY,
        MaximumWidth = 250,
        MinimumTooltipSize = new System.Drawing.Size(120, 60)
      };
      ToolTip.BeforeTooltipDisplay += TT_BeforeTooltipDisplay;
    }

    private void TT_BeforeTooltipDisplay(object sender, DevComponents.DotNetBar.SuperTooltipEventArgs e)
    {
      if (sender is DevComponents.DotNetBar.SuperTooltip)
      {
        // Only a VoicemailControl gets to handle the tooltip; for any other source the handler
        // returns without acting.
        var control = e.Source as VoicemailControl;
        if (control == null)
          return;

        control.OnToolTipOpening(e);
      }
    }

    private void Draw()
    {
      // The sorted copy is made here, and the lambda captures that copy rather than List.
      var sortedList = SortList(List).ToList();
      MarshalToMainThread(() => ConfigurePanel(sortedList));
    }

    private System.Collections.Generic.IEnumerable<InboundVoicemailControlProxy> SortList(IEnumerable<InboundVoicemailControlProxy> data)
    {
      // Newest first: ticks 300, 100, 200 become 300, 200, 100. The sort is stable, so equal ticks
      // keep their input order.
      return data.OrderByDescending(proxy => proxy.Control.DateCreatedTicks).ToList();
    }

    private void ConfigurePanel(List<InboundVoicemailControlProxy> sortedList)
    {
      // Drawing is suspended around the dispose and re-add so the rebuild happens as one batch.
      PanelUtility.SuspendDrawing(this);
      ControlUtility.DisposeControls(this);

      foreach (var newItem in sortedList)
      {
        ControlUtility.ConfigureControl(newItem.Control, BackColor);
        ControlUtility.SetToolTip(newItem.Control, ToolTip);
        Controls.Add(newItem.Control);
      }

      // Relayout is requested only when List is non-empty. It checks List, not sortedList.
      PanelUtility.ResumeDrawing(this, reLayout: List.Count != 0);
    }

    protected override void initializeAttributes()
    { }

    /// <summary>
    /// The width of the vertical scrollbar.
    /// </summary>
    private int VerticalScrollbarWidth
    {
      set
      {
        // Either scrollbar part may be null, so each is sized only if it is present.
        if (vertBarPanel != null)
          vertBarPanel.Width = value;
        if (verticalScrollBar != null)
          verticalScrollBar.Width = value;
      }
    }

    /// <summary>
    /// The display's zoom, the tooltip font is scaled by.
    /// </summary>
    private static float ContentScale => Display.Zoom;

    /// <summary>
    /// Scrolls to the position.
    /// </summary>
    private void ResetScroll(ScrollbarPositionToken position)
    {
      restoreScrollbarPositionFromToken(position);
    }

    /// <summary>
    /// Runs the action on the UI thread (later, if called from another thread).
    /// </summary>
    private void MarshalToMainThread(System.Action action)
    {
      // Off the UI thread, BeginInvoke queues the action and returns at once, so Draw can return
      // before the panel is rebuilt.
      if (InvokeRequired)
        BeginInvoke(action);
      else
        action();
    }

    public override void SetColorTheme()
    {
      // A theme change scrolls back to the default position and then rebuilds every control.
      ResetScrollPosition();
      Draw();
    }

    internal InboundVoicemailControlProxy FindById(long id)
    {
      // Searches List in its unsorted order and returns the default when no control has the id.
      return List.FirstOrDefault(proxy => proxy.Control.Id == id);
    }

    #endregion
  }
}
