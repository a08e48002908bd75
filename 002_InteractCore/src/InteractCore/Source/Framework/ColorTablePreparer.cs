/*
 * Themes a DotNetBar Office2007Renderer by writing ThemeSupport colors into the renderer's
 * Office2007ColorTable in place. SetupColorTableEntries is the entry point. It works through the
 * table region by region: softkeys, legacy dock colors, menus and check boxes, scroll bar and
 * slider, combo box, keyed button styles and tooltips. Where a property is assigned in more than
 * one place, the last assignment in the method is the value that stays. The scroll bar table is
 * built fresh by MakeScrollbarColorTable and swapped in whole, while the other regions edit
 * objects the table already holds. CopyButtonItemColorTable and CopyLinearGradientColorTable are
 * separate public helpers that copy button state tables with single-color gradients, and
 * SetupColorTableEntries does not call them.
 */
using System.Drawing;
using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI.Framework
   {
   /// <summary>
   /// Holds no fields; each member works only on the arguments it is given and on ThemeSupport
   /// values.
   /// </summary>
   public static class ColorTablePreparer
      {
      /// <summary>
      /// Takes the renderer whose ColorTable is edited in place and returns nothing, so the only
      /// result is the changed table; a null renderer throws NullReferenceException on the first
      /// line.
      /// </summary>
      public static void SetupColorTableEntries(Office2007Renderer renderer)
         {
         // ct refers to the renderer's own table, so every write below changes the live table
         // rather than a copy of it.
         Office2007ColorTable ct = renderer.ColorTable;
         // The menu side strip and its border both get the Empty table instead of a gradient.
         ct.Menu.Side = LinearGradientColorTable.Empty;
         ct.Menu.SideBorder = LinearGradientColorTable.Empty;

         //Slider 
         ct.Slider.IncreaseButtonPart = new Office2007SliderPartColorTable { Default = new Office2007SliderStateColorTable() };
         ct.Slider.DecreaseButtonPart = new Office2007SliderPartColorTable { Default = new Office2007SliderStateColorTable() };


         #region Softkeys

         //Softkeys

	      ct.ButtonItemColors["SoftKey"].Default.Background = new LinearGradientColorTable(ThemeSupport.BaseShade0);
	      ct.ButtonItemColors["SoftKey"].Default.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade2);
	      ct.ButtonItemColors["SoftKey"].Default.OuterBorderWidth = 1;
	      // The chained assignment stores the one Empty table in all three properties: inner
	      // border, top highlight and bottom highlight.
	      ct.ButtonItemColors["SoftKey"].Default.InnerBorder = ct.ButtonItemColors["SoftKey"].Default.TopBackgroundHighlight = ct.ButtonItemColors["SoftKey"].Default.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
	      ct.ButtonItemColors["SoftKey"].Default.Text = ThemeSupport.Text;
	      // A pressed softkey gets outer border width 2 against the default width of 1 set above;
	      // the mouse-over state below also uses 2.
	      ct.ButtonItemColors["SoftKey"].Pressed.OuterBorderWidth = 2;
	      ct.ButtonItemColors["SoftKey"].Pressed.Text = ThemeSupport.Text;
	      ct.ButtonItemColors["SoftKey"].Pressed.InnerBorder = LinearGradientColorTable.Empty;
	      // Background and TopBackground receive the same LinearGradientColorTable instance, so a
	      // later change made through one property would also show through the other.
	      ct.ButtonItemColors["SoftKey"].Pressed.TopBackground = ct.ButtonItemColors["SoftKey"].Pressed.Background = new LinearGradientColorTable(ThemeSupport.BaseShade2);
	      // Expanded state mouseover
	      ct.ButtonItemColors["SoftKey"].Expanded.Background = new LinearGradientColorTable(ThemeSupport.FensatixBlue);



	      ct.ButtonItemColors["SoftKey"].Expanded.InnerBorder = LinearGradientColorTable.Empty;
	      ct.ButtonItemColors["SoftKey"].Expanded.OuterBorderWidth = 1;
	      ct.ButtonItemColors["SoftKey"].Expanded.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade2);
	      ct.ButtonItemColors["SoftKey"].Expanded.Text = ThemeSupport.WhiteText;
	      // MouseOver state
	      ct.ButtonItemColors["SoftKey"].MouseOver.TopBackground = ct.ButtonItemColors["SoftKey"].MouseOver.Background = new LinearGradientColorTable(ThemeSupport.MouseOverButton);
	      ct.ButtonItemColors["SoftKey"].MouseOver.ExpandLight = ThemeSupport.FensatixBlue;
	      ct.ButtonItemColors["SoftKey"].MouseOver.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade2);
	      ct.ButtonItemColors["SoftKey"].MouseOver.OuterBorderWidth = 2;
	      ct.ButtonItemColors["SoftKey"].MouseOver.Text = ThemeSupport.Text;
	      // Disabled
	      ct.ButtonItemColors["SoftKey"].Disabled.OuterBorder = new LinearGradientColorTable(ThemeSupport.DisabledButtonBorder);
	      ct.ButtonItemColors["SoftKey"].Disabled.OuterBorderWidth = 1;
	      ct.ButtonItemColors["SoftKey"].Disabled.Background = new LinearGradientColorTable(ThemeSupport.DisabledButton);

	      // Column headers of ListViewEx controls take their background and text from the grid
	      // colors in ThemeSupport.
	      ct.ListViewEx.ColumnBackground = new LinearGradientColorTable(ThemeSupport.GridColumnBackground);
	      ct.ListViewEx.ColumnForeColor = ThemeSupport.GridColumnText;

	      // Tab Back.
	      ct.LegacyColors.ItemDisabledText = ThemeSupport.BaseShade5;

	      ct.LegacyColors.BarDockedBorder = Color.Empty;
	      ct.LegacyColors.BarBackground = ThemeSupport.WindowBackground;
	      ct.LegacyColors.BarBackground2 = ThemeSupport.WindowBackground;
	      ct.LegacyColors.BarDockedBorder = Color.Empty;
	      ct.LegacyColors.BarFloatingBorder = Color.Empty;
	      // Active and inactive captions get the same background and text through chained
	      // assignment, so no difference between the two states is set here.
	      ct.LegacyColors.BarCaptionBackground = ct.LegacyColors.BarCaptionInactiveBackground = ThemeSupport.TrimShade2;
	      ct.LegacyColors.BarCaptionText = ct.LegacyColors.BarCaptionInactiveText = ThemeSupport.WhiteText;
	      ct.LegacyColors.AutoHidePanelBackground = ThemeSupport.DockPanel;
	      // Both gradient ends of the auto-hide tab get one color, and the selected tab two lines
	      // below is set the same way.
	      ct.LegacyColors.AutoHideTabBackground = ct.LegacyColors.AutoHideTabBackground2 = ThemeSupport.DockButtonBackground;
	      ct.LegacyColors.AutoHideTabBorder = ThemeSupport.DockButtonBorder;
	      ct.LegacyColors.AutoHideTabText = ThemeSupport.DockButtonText;
	      ct.LegacyColors.AutoHideSelectedTabBackground = ct.LegacyColors.AutoHideSelectedTabBackground2 = ThemeSupport.BaseShade1;
	      ct.LegacyColors.AutoHideSelectedTabBorder = ThemeSupport.BaseShade3;
	      ct.LegacyColors.AutoHideSelectedTabText = ThemeSupport.TrimShade2;
	      ct.LegacyColors.DockSiteBackColor = ThemeSupport.WindowBorder;

	      ct.LegacyColors.ItemPressedBackground = ThemeSupport.TextBoxBackground;
	      ct.LegacyColors.ItemPressedBorder = ThemeSupport.TextBoxBackground;
	      ct.LegacyColors.ItemDisabledText = ThemeSupport.DisabledButtonText;
         #endregion
         #region Menu Colors

         // menuColors refers to the entry stored under Helpers.MenuColorKey, so the writes below
         // change that stored entry directly.
         Office2007ButtonItemColorTable menuColors = ct.ButtonItemColors[Helpers.MenuColorKey];
         menuColors.Default.Background = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         menuColors.Default.Text = ThemeSupport.ImportantText;
         menuColors.Expanded.Background = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         menuColors.Expanded.ExpandLight = ThemeSupport.FensatixBlue;
         // Expanded, Pressed and MouseOver menu states all drop both borders and share
         // ImportantText, so only their background and ExpandLight are set apart from Default.
         menuColors.Expanded.InnerBorder = menuColors.Expanded.OuterBorder = LinearGradientColorTable.Empty;
         menuColors.Expanded.Text = ThemeSupport.ImportantText;
         menuColors.Pressed.Background = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         menuColors.Pressed.InnerBorder = menuColors.Pressed.OuterBorder = LinearGradientColorTable.Empty;
         menuColors.Pressed.Text = ThemeSupport.ImportantText;
         menuColors.MouseOver.Background = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         menuColors.MouseOver.ExpandLight = ThemeSupport.FensatixBlue;
         menuColors.MouseOver.InnerBorder = LinearGradientColorTable.Empty;
         menuColors.MouseOver.OuterBorder = LinearGradientColorTable.Empty;
         menuColors.MouseOver.Text = ThemeSupport.ImportantText;

         ct.Menu.Background = new LinearGradientColorTable(ThemeSupport.BaseShade0);

         // Default, mouse-over and pressed check box items share one text color through chained
         // assignment; the disabled text is set separately at the end of the region.
         ct.CheckBoxItem.Default.Text = ct.CheckBoxItem.MouseOver.Text = ct.CheckBoxItem.Pressed.Text = ThemeSupport.ImportantText;

         ct.CheckBoxItem.Default.CheckSign = new LinearGradientColorTable(ThemeSupport.FensatixBlue);
		      // Background and inner background share one instance here, and the pressed,
		      // mouse-over and disabled states below pair them the same way.
		      ct.CheckBoxItem.Default.CheckBackground = ct.CheckBoxItem.Default.CheckInnerBackground = new LinearGradientColorTable(ThemeSupport.BaseShade0);

         ct.CheckBoxItem.Default.CheckInnerBorder = ThemeSupport.BaseShade0;
         // The check border is the same color for Default, MouseOver and Pressed; only Disabled
         // leaves it unset here.
         ct.CheckBoxItem.Default.CheckBorder = ct.CheckBoxItem.MouseOver.CheckBorder = ct.CheckBoxItem.Pressed.CheckBorder = ThemeSupport.FensatixBlue;

         ct.CheckBoxItem.MouseOver.CheckInnerBorder = ct.CheckBoxItem.Pressed.CheckInnerBorder = ThemeSupport.BaseShade4;

         ct.CheckBoxItem.MouseOver.CheckBackground = new LinearGradientColorTable(ThemeSupport.MediumBlue);
		      ct.CheckBoxItem.Pressed.CheckBackground = ct.CheckBoxItem.Pressed.CheckInnerBackground = new LinearGradientColorTable(ThemeSupport.BaseShade4);
          ct.CheckBoxItem.MouseOver.CheckBackground = ct.CheckBoxItem.MouseOver.CheckInnerBackground = new LinearGradientColorTable(ThemeSupport.BaseShade1);

         // Pressed and mouse-over check signs share one table instance built from the highlight
         // color.
         ct.CheckBoxItem.Pressed.CheckSign = ct.CheckBoxItem.MouseOver.CheckSign = new LinearGradientColorTable(ThemeSupport.FensatixHighlightBlue);

         ct.CheckBoxItem.Disabled.CheckBackground = ct.CheckBoxItem.Disabled.CheckInnerBackground = new LinearGradientColorTable(ThemeSupport.BaseShade0);
		      ct.CheckBoxItem.Disabled.CheckInnerBorder = ThemeSupport.BaseShade1;
		      ct.CheckBoxItem.Disabled.CheckSign = new LinearGradientColorTable(ThemeSupport.BaseShade3);
         ct.CheckBoxItem.Disabled.Text = ThemeSupport.DisabledCheckBoxItemText;

         #endregion
         #region ScrollBar

         // The scroll bar table is replaced as a whole rather than edited, so any scroll bar
         // settings the renderer's table held before are dropped.
         ct.ScrollBar = MakeScrollbarColorTable();
         // These slider writes go to the part tables created at the top of the method. Every
         // Default, MouseOver and Pressed value for the increase and decrease buttons is
         // BaseShade0, for fore color, background and border alike.
         ct.Slider.DecreaseButtonPart.Default.PartForeColor = ThemeSupport.BaseShade0;
         ct.Slider.DecreaseButtonPart.Default.PartBackground = new GradientColorTable(ThemeSupport.BaseShade0);
         ct.Slider.DecreaseButtonPart.Default.PartBorderColor = ThemeSupport.BaseShade0;

         ct.Slider.IncreaseButtonPart.Default.PartForeColor = ThemeSupport.BaseShade0;
         ct.Slider.IncreaseButtonPart.Default.PartBackground = new GradientColorTable(ThemeSupport.BaseShade0);
         ct.Slider.IncreaseButtonPart.Default.PartBorderColor = ThemeSupport.BaseShade0;

         // Track line colors are set both on the track part and on the slider's own state table
         // for Default, MouseOver and Pressed, keeping the two in step; Disabled gets only
         // slider-level values.
         ct.Slider.TrackPart.Default.PartBackground = new GradientColorTable(ThemeSupport.FensatixBlue);
         ct.Slider.TrackPart.Default.PartBorderColor = ThemeSupport.FensatixBlue;
         ct.Slider.TrackPart.Default.TrackLineColor = ThemeSupport.BaseShade3;
         ct.Slider.TrackPart.Default.TrackLineLightColor = ThemeSupport.FensatixBlue;
         ct.Slider.Default.TrackLineColor = ThemeSupport.BaseShade3;
         ct.Slider.Default.TrackLineLightColor = ThemeSupport.FensatixBlue;

         ct.Slider.DecreaseButtonPart.MouseOver.PartForeColor = ThemeSupport.BaseShade0;
         ct.Slider.DecreaseButtonPart.MouseOver.PartBackground = new GradientColorTable(ThemeSupport.BaseShade0);
         ct.Slider.DecreaseButtonPart.MouseOver.PartBorderColor = ThemeSupport.BaseShade0;

         ct.Slider.IncreaseButtonPart.MouseOver.PartForeColor = ThemeSupport.BaseShade0;
         ct.Slider.IncreaseButtonPart.MouseOver.PartBackground = new GradientColorTable(ThemeSupport.BaseShade0);
         ct.Slider.IncreaseButtonPart.MouseOver.PartBorderColor = ThemeSupport.BaseShade0;

         ct.Slider.TrackPart.MouseOver.PartBackground = new GradientColorTable(ThemeSupport.SelectedMouseOverBlue);
         ct.Slider.TrackPart.MouseOver.PartBorderColor = ThemeSupport.TrimShade1;
         ct.Slider.TrackPart.MouseOver.TrackLineColor = ThemeSupport.BaseShade4;
         ct.Slider.TrackPart.MouseOver.TrackLineLightColor = ThemeSupport.SelectedMouseOverBlue;
         ct.Slider.MouseOver.TrackLineColor = ThemeSupport.BaseShade4;
         ct.Slider.MouseOver.TrackLineLightColor = ThemeSupport.SelectedMouseOverBlue;

         ct.Slider.DecreaseButtonPart.Pressed.PartForeColor = ThemeSupport.BaseShade0;
         ct.Slider.DecreaseButtonPart.Pressed.PartBackground = new GradientColorTable(ThemeSupport.BaseShade0);
         ct.Slider.DecreaseButtonPart.Pressed.PartBorderColor = ThemeSupport.BaseShade0;

         ct.Slider.IncreaseButtonPart.Pressed.PartForeColor = ThemeSupport.BaseShade0;
         ct.Slider.IncreaseButtonPart.Pressed.PartBackground = new GradientColorTable(ThemeSupport.BaseShade0);
         ct.Slider.IncreaseButtonPart.Pressed.PartBorderColor = ThemeSupport.BaseShade0;

         ct.Slider.TrackPart.Pressed.PartBackground = new GradientColorTable(ThemeSupport.SelectedPressedBlue);
         ct.Slider.TrackPart.Pressed.PartBorderColor = ThemeSupport.SelectedPressedBlue;
         ct.Slider.TrackPart.Pressed.TrackLineColor = ThemeSupport.BaseShade4;
         ct.Slider.TrackPart.Pressed.TrackLineLightColor = ThemeSupport.SelectedPressedBlue;
         ct.Slider.Pressed.TrackLineColor = ThemeSupport.BaseShade4;
         ct.Slider.Pressed.TrackLineLightColor = ThemeSupport.SelectedPressedBlue;

         ct.Slider.Disabled.PartForeColor = ThemeSupport.BaseShade3;
         ct.Slider.Disabled.TrackLineColor = ThemeSupport.BaseShade4;
         ct.Slider.Disabled.TrackLineLightColor = ThemeSupport.BaseShade3;
         ct.Slider.Disabled.PartBackground = new GradientColorTable(ThemeSupport.BaseShade3);

         #endregion
         #region ComboBox

         // combo refers into ct, so edits through it land in the renderer's combo box table.
         Office2007ComboBoxColorTable combo = ct.ComboBox;
         // DefaultStandalone and Default get identical values, so a combo box is colored the same
         // in either mode. Both expand borders are Empty in every state set in this region.
         combo.DefaultStandalone.ExpandText = ThemeSupport.TrimShade1;
         combo.DefaultStandalone.Background = ThemeSupport.BaseShade0;
         combo.DefaultStandalone.ExpandBackground = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         combo.DefaultStandalone.Border = ThemeSupport.TrimShade1;
         combo.DefaultStandalone.ExpandBorderOuter = LinearGradientColorTable.Empty;
         combo.DefaultStandalone.ExpandBorderInner = LinearGradientColorTable.Empty;

         combo.Default.ExpandText = ThemeSupport.TrimShade1;
         combo.Default.Background = ThemeSupport.BaseShade0;
         combo.Default.ExpandBackground = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         combo.Default.Border = ThemeSupport.TrimShade1;
         combo.Default.ExpandBorderOuter = LinearGradientColorTable.Empty;
         combo.Default.ExpandBorderInner = LinearGradientColorTable.Empty;

         combo.Disabled.ExpandText = ThemeSupport.DisabledButtonText;
         combo.Disabled.Background = ThemeSupport.DisabledButton;
         combo.Disabled.ExpandBackground = new LinearGradientColorTable(ThemeSupport.DisabledButton);
         combo.Disabled.Border = ThemeSupport.DisabledButtonBorder;
         combo.Disabled.ExpandBorderOuter = LinearGradientColorTable.Empty;
         combo.Disabled.ExpandBorderInner = LinearGradientColorTable.Empty;

         // MouseOver differs from Default only in its expand text and expand background; the box
         // background stays BaseShade0 and the border stays TrimShade1.
         combo.MouseOver.ExpandText = ThemeSupport.BaseShade8;
         combo.MouseOver.Background = ThemeSupport.BaseShade0;
         combo.MouseOver.ExpandBackground = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         combo.MouseOver.Border = ThemeSupport.TrimShade1;
         combo.MouseOver.ExpandBorderOuter = LinearGradientColorTable.Empty;
         combo.MouseOver.ExpandBorderInner = LinearGradientColorTable.Empty;


         // Apart from Disabled, DroppedDown is the only state here that changes the box background
         // itself, moving it to BaseShade1.
         combo.DroppedDown.ExpandText = ThemeSupport.BaseShade8;
         combo.DroppedDown.Background = ThemeSupport.BaseShade1;
         combo.DroppedDown.ExpandBackground = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         combo.DroppedDown.Border = ThemeSupport.TrimShade1;
         combo.DroppedDown.ExpandBorderOuter = LinearGradientColorTable.Empty;
         combo.DroppedDown.ExpandBorderInner = LinearGradientColorTable.Empty;

         #endregion
         #region "Button" (tab ish)
         // SubItems

         Office2007ButtonItemColorTable buttonItemColors = ct.ButtonItemColors["Button"];
         // Default, MouseOver and Checked of the "Button" entry all use FaintText and Empty
         // borders, so only the background tells these states apart.
         buttonItemColors.Default.Background = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         buttonItemColors.Default.Text = ThemeSupport.FaintText;
         buttonItemColors.Default.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Default.OuterBorder = LinearGradientColorTable.Empty;

         buttonItemColors.MouseOver.Background = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         buttonItemColors.MouseOver.Text = ThemeSupport.FaintText;
         buttonItemColors.MouseOver.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.MouseOver.OuterBorder = LinearGradientColorTable.Empty;

         //item.Item: Selected
         buttonItemColors.Checked.Background = new LinearGradientColorTable(ThemeSupport.FensatixBlue);
         buttonItemColors.Checked.Text = ThemeSupport.FaintText;
         buttonItemColors.Checked.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Checked.OuterBorder = LinearGradientColorTable.Empty;



         #endregion
         #region "Button_BackTab" menu style

         // buttonItemColors now points at a second entry, keyed by Helpers.buttonItemKey; from
         // here on the earlier "Button" entry is no longer reached through this variable.
         buttonItemColors = ct.ButtonItemColors[Helpers.buttonItemKey];
         buttonItemColors.Default.Background = new LinearGradientColorTable(ThemeSupport.BaseShade1);
         buttonItemColors.Default.Text = ThemeSupport.ImportantText;

         buttonItemColors.Checked.Background = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         buttonItemColors.Checked.InnerBorder = buttonItemColors.Checked.OuterBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Checked.Text = ThemeSupport.ImportantText;

         // MouseOver shows HighlightedText, unlike the ImportantText used by Default and Checked.
         buttonItemColors.MouseOver.Background = new LinearGradientColorTable(ThemeSupport.FensatixBlue);
         buttonItemColors.MouseOver.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.MouseOver.OuterBorder = LinearGradientColorTable.Empty;
         buttonItemColors.MouseOver.Text = ThemeSupport.HighlightedText;

         // Disabled is swapped for a new state table instead of being edited. Disabled properties
         // not written on the next lines keep whatever the new table's constructor gives them, not
         // the values the entry held before.
         buttonItemColors.Disabled = new Office2007ButtonItemStateColorTable();
         buttonItemColors.Disabled.Background = new LinearGradientColorTable(ThemeSupport.DisabledButton);
         buttonItemColors.Disabled.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Disabled.OuterBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Disabled.Text = ThemeSupport.DisabledButtonText;
         #endregion
         #region "Line appearnace button" softkey

         // The variable moves to a third entry, keyed by Helpers.lineAppearanceButtonItemKey; each
         // state set for it keeps a BaseShade5 outer border.
         buttonItemColors = ct.ButtonItemColors[Helpers.lineAppearanceButtonItemKey];
         buttonItemColors.Default.Background = new LinearGradientColorTable(ThemeSupport.BlfDndColor);
         buttonItemColors.Default.Text = ThemeSupport.BaseShade8;
         buttonItemColors.Default.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Default.OuterBorder = new LinearGradientColorTable(ThemeSupport.BaseShade5);

         buttonItemColors.MouseOver.Background = new LinearGradientColorTable(ThemeSupport.BlfDndHighlightColor);
         buttonItemColors.MouseOver.Text = ThemeSupport.BaseShade8;
         buttonItemColors.MouseOver.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.MouseOver.OuterBorder = new LinearGradientColorTable(ThemeSupport.BaseShade5);

         buttonItemColors.Checked.Background = new LinearGradientColorTable(ThemeSupport.FensatixBlue);
         buttonItemColors.Checked.Text = ThemeSupport.FaintText;
         buttonItemColors.Checked.InnerBorder = LinearGradientColorTable.Empty;
         buttonItemColors.Checked.OuterBorder = new LinearGradientColorTable(ThemeSupport.BaseShade5);
         #endregion
         #region Super Tooltips
         ct.SuperTooltip.BackgroundColors = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         ct.SuperTooltip.TextColor = ThemeSupport.Text;
         #endregion
         #region button defaults
         // These softkey lines run after all the earlier softkey setup, so any property they touch
         // ends with the value written here.
         ct.ButtonItemColors["SoftKey"].MouseOver.InnerBorder = LinearGradientColorTable.Empty;
	      ct.ButtonItemColors["SoftKey"].MouseOver.BottomBackgroundHighlight = null;
	      ct.ButtonItemColors["SoftKey"].Pressed.InnerBorder = ct.ButtonItemColors["SoftKey"].Pressed.OuterBorder = ct.ButtonItemColors["SoftKey"].Disabled.InnerBorder = LinearGradientColorTable.Empty;

         ct.LegacyColors.AutoHideTabBackgroundGradientAngle = 180;
         // Transparent hot background and border give legacy items no visible hover fill or frame.
         ct.LegacyColors.ItemHotBackground = Color.Transparent;
         ct.LegacyColors.ItemHotBorder = Color.Transparent;
         #endregion



         #region SuperTooltip
         // This region comes last in the method, so the tooltip colors it writes are the ones that
         // remain in the table.
         ct.SuperTooltip.BackgroundColors = new LinearGradientColorTable(ThemeSupport.BaseShade0);
         ct.SuperTooltip.TextColor = ThemeSupport.ImportantText;
         #endregion
         }

      /// <summary>
      /// Builds a new scroll bar table rather than editing the renderer's, and the caller stores
      /// the result in ct.ScrollBar. Default must be filled first, because MouseOver,
      /// MouseOverControl, Pressed and Disabled then reuse Default's Background and
      /// ThumbSignBackground objects. Those states therefore share two instances with Default and
      /// differ only in TrackSignBackground.
      /// </summary>
      private static Office2007ScrollBarColorTable MakeScrollbarColorTable()
         {
         Office2007ScrollBarColorTable scrollBar = new Office2007ScrollBarColorTable();
         // Default
         Office2007ScrollBarStateColorTable sbStateColorTable = scrollBar.Default;
         sbStateColorTable.Background = new LinearGradientColorTable(ThemeSupport.ScrollbarBackground);
         sbStateColorTable.Border = LinearGradientColorTable.Empty;
         sbStateColorTable.ThumbSignBackground = new LinearGradientColorTable(ThemeSupport.ScrollbarThumb);
         // Clear empties the existing object in place instead of assigning a new one.
         sbStateColorTable.TrackBackground.Clear();//TrackBackground mast be empty or null
         sbStateColorTable.TrackInnerBorder = LinearGradientColorTable.Empty;
         sbStateColorTable.TrackOuterBorder = LinearGradientColorTable.Empty;
         // TrackSignBackground is the only per-state color here. Mouse-over and MouseOverControl
         // use the mouse-over shade, Pressed uses the pressed shade, and Disabled gets an
         // uncolored table.
         sbStateColorTable.TrackSignBackground = new LinearGradientColorTable(ThemeSupport.ScrollbarThumb);

         // MouseOver 
         Office2007ScrollBarStateColorTable sbStateColorTable2 = scrollBar.MouseOver;
         // Assigning Default's objects shares them rather than copying, so a later edit to
         // Default's Background would also change this state and the ones below.
         sbStateColorTable2.Background = scrollBar.Default.Background;
         sbStateColorTable2.Border = LinearGradientColorTable.Empty;
         sbStateColorTable2.ThumbSignBackground = scrollBar.Default.ThumbSignBackground;
         sbStateColorTable2.TrackSignBackground = new LinearGradientColorTable(ThemeSupport.ScrollbarThumbMouseOver);

         // MouseOverControl
         Office2007ScrollBarStateColorTable sbStateColorTable3 = scrollBar.MouseOverControl;
         sbStateColorTable3.Background = scrollBar.Default.Background;
         sbStateColorTable3.Border = LinearGradientColorTable.Empty;
         sbStateColorTable3.ThumbSignBackground = scrollBar.Default.ThumbSignBackground;
         sbStateColorTable3.TrackSignBackground = new LinearGradientColorTable(ThemeSupport.ScrollbarThumbMouseOver);

         // Pressed
         Office2007ScrollBarStateColorTable sbStateColorTable4 = scrollBar.Pressed;
         sbStateColorTable4.Background = scrollBar.Default.Background;
         sbStateColorTable4.Border = LinearGradientColorTable.Empty;
         sbStateColorTable4.ThumbSignBackground = scrollBar.Default.ThumbSignBackground;
         sbStateColorTable4.TrackSignBackground = new LinearGradientColorTable(ThemeSupport.ScrollbarThumbPressed);

         // Disabled
         Office2007ScrollBarStateColorTable sbStateColorTable5 = scrollBar.Disabled;
         sbStateColorTable5.Background = scrollBar.Default.Background;
         sbStateColorTable5.Border = LinearGradientColorTable.Empty;
         sbStateColorTable5.ThumbSignBackground = scrollBar.Default.ThumbSignBackground;
         // Disabled gets a table from the parameterless constructor, with no color given here.
         sbStateColorTable5.TrackSignBackground = new LinearGradientColorTable();
         return scrollBar;
         }


      /// <summary>
      /// Returns null for null input. Otherwise it builds a new state table where gradient
      /// properties go through CopyLinearGradientColorTable and so keep only their start color, and
      /// ExpandBackground, ExpandLight and Text are assigned directly from the source.
      /// BottomBackgroundHighlight, OuterBorder and OuterBorderWidth are fixed to Empty, Empty and
      /// 1 whatever the source held, and properties not named in the initializer get the new
      /// table's defaults.
      /// </summary>
      public static Office2007ButtonItemStateColorTable CopyButtonItemColorTable(Office2007ButtonItemStateColorTable origColorTable)
	      {
	      if (origColorTable == null)
            return null;
	      return new Office2007ButtonItemStateColorTable
	         {
	         Background = CopyLinearGradientColorTable(origColorTable.Background),
            BottomBackground = CopyLinearGradientColorTable(origColorTable.BottomBackground),
		      BottomBackgroundHighlight = LinearGradientColorTable.Empty,
		      ExpandBackground = origColorTable.ExpandBackground,
		      ExpandLight = origColorTable.ExpandLight,
		      InnerBorder = CopyLinearGradientColorTable(origColorTable.InnerBorder),
		      OuterBorder = LinearGradientColorTable.Empty,
		      OuterBorderWidth = 1,
		      SplitBorder = CopyLinearGradientColorTable(origColorTable.SplitBorder),
		      SplitBorderLight = CopyLinearGradientColorTable(origColorTable.SplitBorderLight),
		      Text = origColorTable.Text,
		      TopBackground = CopyLinearGradientColorTable(origColorTable.TopBackground),
		      TopBackgroundHighlight = CopyLinearGradientColorTable(origColorTable.TopBackgroundHighlight)
	         };
	      }

      /// <summary>
      /// A non-empty table comes back as a new table built from its Start color alone, so any End
      /// color or angle of the source is not carried. A null or Empty table is returned as the same
      /// reference. Example: a Red-to-Blue table yields a new table built only from Red, while
      /// LinearGradientColorTable.Empty yields Empty itself.
      /// </summary>
      public static LinearGradientColorTable CopyLinearGradientColorTable(LinearGradientColorTable table)
	      {
         // Avoid null reference exceptions with single color tables
         //    (ie, if the border colors are Color.Empty)
         if (!LinearGradientColorTableEmpty(table))
		      return new LinearGradientColorTable(table.Start);
	      return table;
	      }

      /// <summary>
      /// Treats null as empty, so the caller never reads Start from a null table. A non-null table
      /// counts as empty only when it compares equal to LinearGradientColorTable.Empty with ==.
      /// </summary>
      private static bool LinearGradientColorTableEmpty(LinearGradientColorTable linearGradientColorTable)
	      {
         if (linearGradientColorTable != null)
            return linearGradientColorTable == LinearGradientColorTable.Empty;
	      return true;
	      }
      }

   }
