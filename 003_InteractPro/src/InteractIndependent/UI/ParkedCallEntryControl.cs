/*
 * Shows one parked call as a row with the caller's name, number and avatar, where it is parked, a
 * running duration and a retrieve button. The constructor builds the children and fonts, then
 * shows the entry's orbit. ShowOrbit stores the orbit's parking time and subscribes once to a
 * shared one-second counter, whose ticks refresh the duration on the UI thread. The three
 * LabelRenderer labels are not child controls but are drawn in OnPaint, so any change to them
 * needs Invalidate. StopTicking, also run from Dispose, unsubscribes from the counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Fensatix.Interact.Utility;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
	public class ParkedCallEntryControl : DraggablePanel
	{
    private ParkedCallEntry parkedCallEntry;
    private readonly TimeSpan TIMERDELTA = new TimeSpan(0, 0, 1);
    /// <summary>
    /// Holds the parking time rather than the last refresh, and OrbitDuration measures from it
    /// against DateTime.UtcNow.
    /// </summary>
    private DateTime lastUpdateTime = DateTime.UtcNow;
    /// <summary>
    /// Stops a second ShowOrbit call from subscribing TickHandler again, which would refresh the
    /// label twice per tick.
    /// </summary>
    private bool appendedGlobalCounter = false;
    private readonly List<LabelRenderer> Labels = new List<LabelRenderer>();

    public ParkedCallEntryControl(ParkedCallEntry entry)
    {
      parkedCallEntry = entry;
      InitializeComponent();
      SetFonts();
      // Must follow InitializeComponent, because ShowOrbit writes to the controls it creates.
      ShowOrbit(CurrentOrbit);
    }

    /// <summary>
    /// For example, parked at 10:00:00 and now 10:01:05 gives 1 minute 5 seconds.
    /// </summary>
    private TimeSpan OrbitDuration => DateTime.UtcNow.Subtract(lastUpdateTime);

    protected Color LabelRed = ThemeSupport.FensatixRed;

    /// <summary>
    /// The handler gets the button as sender, and its Tag holds the orbit set in ShowOrbit.
    /// </summary>
    public event EventHandler RetrieveClick
    {
      add { retrieveButton.Click += value; }
      remove { retrieveButton.Click -= value; }
    }

    internal ParkingOrbit CurrentOrbit => parkedCallEntry.ParkingOrbit;

    internal void ShowOrbit(ParkingOrbit orbit)
    {
      callerNameLabel.Text = orbit.DisplayName;
      callerNumLabel  .Text = orbit.DisplayNumber;
      contactAvatar   .Image = orbit.DisplayAvatar ?? Properties.Resources.unknown_222x256;

      parkedOnLabel.ForeColor = LabelRed;

      // A null or empty extension shows only the position, otherwise both the position and the
      // extension.
      if (string.IsNullOrEmpty(orbit.Extension))
        parkedOnLabel.Text = string.Format(Resources.Strings.Conferencing_ParkedOn, orbit.PositionID);
      else
        parkedOnLabel.Text = string.Format(Resources.Strings.Conferencing_ParkedBy, orbit.PositionID, orbit.Extension);

      Tag = orbit;
      retrieveButton.Tag = orbit;
      UpdateTimer(orbit.ParkingTime);
      Invalidate();
    }

    private void SetFonts()
    {
      var fontHelper = FontHelper.Instance;

      callerNameLabel.Font = fontHelper.GetFont(FontStyle.Bold, 12);

      parkedOnLabel.Font = callerNumLabel.Font = fontHelper.GetFont(FontStyle.Bold, 8);

      REMLabel.Font = retrieveButton.Font = fontHelper.GetFont(FontStyle.Bold, 8);

      contactAvatar.Image = Properties.Resources.unknown_222x256;

      retrieveButton.Text = Resources.Strings.Conferencing_RetrieveParkedCall;
    }

    private void UpdateTimer(DateTime parkingTime)
    {
      try
      {
        lastUpdateTime = parkingTime;
        SetDurationText(OrbitDuration);

        if (appendedGlobalCounter)
          return;

        GlobalOneSecondCounter.Instance.Tick += TickHandler;
        appendedGlobalCounter = true;
      }
      catch(Exception ex)
      {
      }
    }

    private void TickHandler(object sender, EventArgs e)
    {
      UpdateParkedTimer();
    }

    internal void StopTicking()
    {
      // Removing a handler that is not subscribed does nothing, so this can run again from
      // Dispose.
      GlobalOneSecondCounter.Instance.Tick -= TickHandler;
      REMLabel.Visible = false;
      appendedGlobalCounter = false;
    }

    private void UpdateParkedTimer()
    {
      if (IsDisposed)
        return;

      SetDurationText(OrbitDuration);
    }

    internal void SetDurationText(TimeSpan span)
    {
      try
      {
        // Ticks may come from another thread, so the label is written through BeginInvoke, and the
        // catch absorbs a failure when no handle exists.
        BeginInvoke(new Action(() =>
      {
        if (REMLabel == null)
          return;

        REMLabel.Text = Time.FormatDuration(span);
      }));
      }
      catch(Exception ex)
      {
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // Paints the labels in the Labels list over the panel, since they were never added to
      // Controls.
      ControlRendererWrapper.RenderAll(e.Graphics, Labels);
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        StopTicking();

        if(components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.parkedOnLabel = new LabelRenderer();
      this.callerNameLabel = new LabelRenderer();
      this.callerNumLabel = new LabelRenderer();
      this.REMLabel = new PassThroughLabel();
      this.contactAvatar = new PictureBox();
      this.retrieveButton = new MetroUIButtonX();

      this.SuspendLayout();
      this.Size = new System.Drawing.Size(380, 72);   // the entry as laid out below: the children keep their places when it is sized

      // contact avatar
      this.contactAvatar.Anchor = (AnchorStyles.Bottom | AnchorStyles.Top) | AnchorStyles.Left;
      this.contactAvatar.Location = new System.Drawing.Point(1, 1);
      this.contactAvatar.Name = "contactAvatar";
      this.contactAvatar.Size = new System.Drawing.Size(75, 75);
      this.contactAvatar.SizeMode = PictureBoxSizeMode.Zoom;
      this.contactAvatar.TabIndex = 20;
      this.contactAvatar.TabStop = false;

      // parkedOnLabel
      this.parkedOnLabel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Top) | AnchorStyles.Left) | AnchorStyles.Right;
      this.parkedOnLabel.BackColor = Color.Transparent;
      this.parkedOnLabel.ForeColor = Color.Black;
      this.parkedOnLabel.Location = new System.Drawing.Point(82, 47);
      this.parkedOnLabel.Size = new System.Drawing.Size(96, 16);
      this.parkedOnLabel.AutoSize = true;
      this.parkedOnLabel.TabIndex = 33;
      this.parkedOnLabel.Text = "";

      // callerNameLabel
      this.callerNameLabel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Top) | AnchorStyles.Left) | AnchorStyles.Right;
      this.callerNameLabel.AutoEllipsis = true;
      this.callerNameLabel.BackColor = Color.Transparent;
      this.callerNameLabel.ForeColor = ThemeSupport.InteractWhiteText;
      this.callerNameLabel.Location = new System.Drawing.Point(82, 2);
      this.callerNameLabel.Name = "callerNameLabel";
      this.callerNameLabel.Size = new System.Drawing.Size(91, 39);
      this.callerNameLabel.TabIndex = 29;
      this.callerNameLabel.Text = "";

      // callerNumLabel
      this.callerNumLabel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Top) | AnchorStyles.Left) | AnchorStyles.Right;
      this.callerNumLabel.AutoEllipsis = true;
      this.callerNumLabel.BackColor = Color.Transparent;
      this.callerNumLabel.ForeColor = ThemeSupport.InteractWhiteText;
      this.callerNumLabel.Location = new System.Drawing.Point(82, 33);
      this.callerNumLabel.Name = "callerNumLabel";
      this.callerNumLabel.Size = new System.Drawing.Size(95, 16);
      this.callerNumLabel.TabIndex = 30;
      this.callerNumLabel.Text = "";

      // REMLabel
      this.REMLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Top) | AnchorStyles.Right;
      this.REMLabel.BackColor = Color.Transparent;
      this.REMLabel.ForeColor = ThemeSupport.InteractWhiteText;
      this.REMLabel.Location = new System.Drawing.Point(287, 56);
      this.REMLabel.Name = "REMLabel";
      this.REMLabel.Size = new System.Drawing.Size(86, 16);
      this.REMLabel.TabIndex = 32;
      this.REMLabel.Text = "Parked";

      // retrieveButton
      this.retrieveButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Top) | AnchorStyles.Right;
      this.retrieveButton.Location = new System.Drawing.Point(287, 3);
      this.retrieveButton.Name = "retrieveButton";
      this.retrieveButton.ForeColor = ThemeSupport.InteractWhiteText;
      this.retrieveButton.Size = new System.Drawing.Size(this.REMLabel.Width, 43);   // above the duration
      this.retrieveButton.TabIndex = 34;

      // ParkedCallEntryControl
      this.CanvasColor = SystemColors.Control;
      this.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.Labels.Add(parkedOnLabel);
      this.Labels.Add(callerNameLabel);
      this.Labels.Add(callerNumLabel);

      this.Controls.Add(this.REMLabel);
      this.Controls.Add(this.contactAvatar);
      this.Controls.Add(this.retrieveButton);
      this.Location = new System.Drawing.Point(9, 5);
      this.Name = "ParkedCallEntryControl";
      this.Style.BackColor1.Color = ThemeSupport.InteractCallBG;
      this.Style.BackColor2.Color = Color.Empty;
      this.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.Style.BorderColor.Color = ThemeSupport.InteractInteractiveListEntryDarkGray;
      this.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
      this.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
      this.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
      this.TabIndex = 18;

      this.ResumeLayout(false);
    }

    protected override void OnResize(EventArgs e)
    {
      // Ends both labels 5 px left of the duration label, e.g. 287 − 82 − 5 gives 200 px.
      this.callerNameLabel.Width = this.REMLabel.Left - this.callerNameLabel.Left - 5;
      this.parkedOnLabel.Width = this.REMLabel.Left - this.parkedOnLabel.Left - 5;

      base.OnResize(e);
    }

    public void HighlightSearchMatches(IReadOnlyList<SearchResultInfo> matches)
    {
      foreach (var label in new[] { parkedOnLabel, callerNameLabel, callerNumLabel })
      {
        var invalidate = false;

        foreach (var match in matches)
          if (label.Text.Contains(match.Item))
          {
            // Old results are cleared only on a label's first match, so further matches for it
            // accumulate.
            if (!invalidate)
              label.ClearSearchResults();
            label.AddSearchResult(match.SearchItem);
            invalidate = true;
            Invalidate();
          }

        // With no match, stale highlights are dropped and a repaint is requested only if some
        // existed.
        if (!invalidate)
          if (label.SearchResults.Any())
          {
            label.ClearSearchResults();
            Invalidate();
          }
      }
    }

    public void ClearSearchMatches()
    {
      foreach (var label in new[] { parkedOnLabel, callerNameLabel, callerNumLabel })
        if (label.SearchResults.Any())
        {
          label.ClearSearchResults();
          Invalidate();
        }
    }

    #region Controls

    protected LabelRenderer parkedOnLabel;
    protected LabelRenderer callerNameLabel;
    protected LabelRenderer callerNumLabel;
    protected MetroUIButtonX retrieveButton;
    protected PictureBox contactAvatar;
    PassThroughLabel REMLabel;
    IContainer components;

    #endregion
  }
}
