/*
 * Draws a Metro-style button with its own Office 2007 renderer and lets callers recolor it by
 * assigning BackColor. The constructor runs SetAppearance, which builds a new renderer and color
 * table for this instance and fills in the Flat button states. It takes checkbox, menu and
 * orange-button colors from the global renderer when that is an Office 2007 one. Assigning
 * BackColor goes to setRendererButtonColor, which rewrites the Flat background entries of this
 * button's own table, so other buttons keep their colors.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar.Metro.ColorTables;
using System.Drawing;

namespace Fensatix.Interact.UI
{
  /// <summary>
  /// Button whose colors come only from its own renderer's color table, set up in the constructor
  /// and changed through BackColor.
  /// </summary>
  public class ColorChangingUIButtonX : MetroUIButtonX
  {
   public ColorChangingUIButtonX()
    {
        // Runs before anything else so that Renderer is set by the time BackColor is assigned; an
        // earlier assignment is ignored by the null check in setRendererButtonColor.
        SetAppearance();
        AntiAlias = true;
      }

      /// <summary>
      /// The setter never passes the value to the base, so the getter does not return the color
      /// last assigned here; the color only reaches the renderer's table.
      /// </summary>
      public override System.Drawing.Color BackColor { get { return base.BackColor; }
      set
      {
        setRendererButtonColor(value);
      }
    }

    private void SetAppearance()
    {
      Office2007Renderer render = new Office2007Renderer();

      // Custom render mode together with the assigned Renderer makes this button draw with its own
      // renderer.
      RenderMode = eRenderMode.Custom;
      Renderer = render;

      // A new table per instance, so later changes to it in setRendererButtonColor affect only
      // this button.
      Office2007ColorTable actual = new Office2007ColorTable();
      actual.LegacyColors.ItemDisabledText = ThemeSupport.DisableMediumDarkText;

      // Default Flat look: dark blue fill, a one-pixel medium-dark blue outer border, and no inner
      // border or highlights.
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.DarkFensatixBlue);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.OuterBorder =
          new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.MediumDarkFensatixBlue);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.OuterBorderWidth = 1;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.InnerBorder = actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.TopBackgroundHighlight =
       actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.Text = ThemeSupport.LightText;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Default.ExpandBackground = Color.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Disabled.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.ButtonMediumGray);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Disabled.InnerBorder = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.ButtonItemDisabledBorder);

      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Disabled.OuterBorderWidth = 1;

      // Checked state is a two-part gradient: the top runs from highlight to selected and the
      // bottom from selected to dark checked.
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.TopBackground.Start = ThemeSupport.ButtonTopHighlight;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.TopBackground.End = ThemeSupport.ButtonSelected;

      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.BottomBackground.Start = ThemeSupport.ButtonSelected;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.BottomBackground.End = ThemeSupport.DarkCheckedButton;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.BottomBackgroundHighlight = null;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.InnerBorder = LinearGradientColorTable.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.OuterBorder = LinearGradientColorTable.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Checked.Text = ThemeSupport.LightText;

      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Pressed.OuterBorder = new LinearGradientColorTable(ThemeSupport.ButtonTopHighlight);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Pressed.OuterBorderWidth = 1;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Pressed.InnerBorder = LinearGradientColorTable.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Pressed.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.DarkFensatixBlue);
      // Chained assignment gives both the Expanded and Pressed states light text.
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Expanded.Text = actual.ButtonItemColors[nameof(eButtonColor.Flat)].Pressed.Text = ThemeSupport.LightText;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Expanded.InnerBorder = LinearGradientColorTable.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Expanded.OuterBorderWidth = 1;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].Expanded.OuterBorder = new LinearGradientColorTable(ThemeSupport.ButtonTopHighlight);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].MouseOver.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.MediumFensatixBlue);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].MouseOver.InnerBorder = LinearGradientColorTable.Empty;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].MouseOver.OuterBorderWidth = 1;
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].MouseOver.OuterBorder = new LinearGradientColorTable(ThemeSupport.ButtonTopHighlight);
      actual.ButtonItemColors[nameof(eButtonColor.Flat)].MouseOver.Text = ThemeSupport.LightText;


      // When the app-wide renderer is Office 2007, checkboxes, menus and the orange button style
      // follow its table; otherwise the else branch sets fixed checkbox colors.
      if (GlobalManager.Renderer is Office2007Renderer mgrRender)
      {
        Office2007ColorTable current = mgrRender.ColorTable;
        //rendering for checkboxes
        actual.CheckBoxItem = current.CheckBoxItem;

        //rendering for menu items
        actual.Menu = current.Menu;

        //set button item colors to mirror manager defaults
        Office2007ButtonItemColorTable BIC = actual.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)];

        // Only these five states are taken from the global table; Checked keeps the value of the
        // new table.
        BIC.Default = current.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default;
        BIC.MouseOver = current.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver;
        BIC.Pressed = current.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed;
        BIC.Expanded = current.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Expanded;
        BIC.Disabled = current.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Disabled;

      }
      else
      {
        actual.CheckBoxItem.MouseOver.CheckBackground = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.MediumBlue);
        actual.CheckBoxItem.MouseOver.Text = actual.CheckBoxItem.Default.Text = ThemeSupport.LightText;
        actual.CheckBoxItem.Default.CheckSign = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.DarkBlue);
        actual.CheckBoxItem.Default.CheckBackground = actual.CheckBoxItem.Default.CheckInnerBackground = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.CheckItemInnerBackground);
        actual.CheckBoxItem.Default.CheckInnerBorder = ThemeSupport.CheckItemInnerBackground;
        actual.CheckBoxItem.Default.CheckBorder = actual.CheckBoxItem.MouseOver.CheckBorder = ThemeSupport.CheckItemMouseOverBorder;
        actual.CheckBoxItem.MouseOver.CheckInnerBorder = ThemeSupport.CheckItemMouseOverInnerBackground;
        actual.CheckBoxItem.MouseOver.CheckBackground = actual.CheckBoxItem.MouseOver.CheckInnerBackground = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(ThemeSupport.CheckItemMouseOverInnerBackground);
      }

      // The table is attached last, once every entry above has been filled in.
      render.ColorTable = actual;
    }
    private void setRendererButtonColor(System.Drawing.Color clr)
    {
      // Skips the recolor if no renderer has been set yet.
      if (Renderer != null)
      {
        System.Drawing.Color defBGClr = System.Drawing.Color.Empty;
        System.Drawing.Color mseOVRClr = System.Drawing.Color.Empty;
        System.Drawing.Color dsbldClr = System.Drawing.Color.Empty;

        // Color equality also compares known-color identity, so only Color.Green itself matches;
        // Color.FromArgb(0, 128, 0) falls through to the last branch.
        if (clr == Color.Green)
        {
          defBGClr = ThemeSupport.FensatixGreen;
          mseOVRClr = ThemeSupport.FensatixGreen;
          dsbldClr = ThemeSupport.FensatixGreen;
        }
        else if (clr == Color.Red)
        {
          defBGClr = ThemeSupport.FensatixRed;
          mseOVRClr = ThemeSupport.FensatixRed1;
          dsbldClr = ThemeSupport.DisabledRed;
        }
        else if (clr != Color.Yellow)
        {
          //any other color sets it back to the original color.
          defBGClr = ThemeSupport.DarkFensatixBlue;
          mseOVRClr = ThemeSupport.MediumFensatixBlue;
          // The disabled fill here is ButtonDarkGray, while SetAppearance set ButtonMediumGray.
          dsbldClr = ThemeSupport.ButtonDarkGray;
        }

        // The cast expects the Office2007Renderer set in SetAppearance; any other renderer type
        // throws InvalidCastException.
        Office2007ColorTable buttonColorTable = ((Office2007Renderer)Renderer).ColorTable;
        // For Color.Yellow no branch runs, so all three colors stay Color.Empty and every
        // background is set to a gradient of Color.Empty.
        buttonColorTable.ButtonItemColors[nameof(eButtonColor.Flat)].Default.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(defBGClr);
        // MouseOver, Pressed and Expanded share one gradient instance; Checked is not touched, so
        // a checked button keeps its blue gradient whatever the color.
        buttonColorTable.ButtonItemColors[nameof(eButtonColor.Flat)].MouseOver.Background = buttonColorTable.ButtonItemColors[nameof(eButtonColor.Flat)].Pressed.Background =
        buttonColorTable.ButtonItemColors[nameof(eButtonColor.Flat)].Expanded.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(mseOVRClr);
        // Example: assigning Color.Red gives FensatixRed by default, FensatixRed1 on hover, press
        // and expand, and DisabledRed when disabled.
        buttonColorTable.ButtonItemColors[nameof(eButtonColor.Flat)].Disabled.Background = new DevComponents.DotNetBar.Rendering.LinearGradientColorTable(dsbldClr);
      }
    }
  }
}
