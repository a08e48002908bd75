using System.Collections.Generic;
using System.Drawing;
using Fensatix.Interact.Logic;

namespace Fensatix.Interact.UI
{
  public partial class ThPtyCommand {
    /// <summary>
    /// Shows the note (and its warning sign) that the number is added at the end when the command has no macro.
    /// </summary>
    private void updateMacroText() {
      var command = txtMacroText.Text ?? string.Empty;
      var noMacros = command.Trim().Length > 0 && ThirdpartyExecutor.ContainsNoMacros(command);
      lblMacroText.Visible = noMacros;
      pictureBoxMacroWarning.Visible = noMacros;
      adjustMacroOptions();
    }

    /// <summary>
    /// The section needs this height to show its content down to the macro options.
    /// </summary>
    private void OnMinHeightChanged(int minHeight) {
      FullHeight = minHeight;
    }
  }

  /// <summary>
  /// Colours of the third-party command section, after the active theme.
  /// </summary>
  internal static class theme {
    internal static class ConverterHelper {
      public static ColorResource ControlBackColor => new ColorResource(ThemeSupport.OptionsTabPane);
      public static ColorResource ControlForeColor => new ColorResource(ThemeSupport.Text);
      public static ColorResource ButtonBackColor => new ColorResource(ThemeSupport.TextBoxBackground);
      public static ColorResource LoginButtonForeColor => new ColorResource(ThemeSupport.TextBoxText);
    }
  }
}

namespace Fensatix.Interact.UI
{
  /// <summary>
  /// What the third-party command dialog offers to insert.
  /// </summary>
  public static class ThPtyDlgHelper {
    /// <summary>The macros a command can contain, in the order the list shows them.</summary>
    public static IEnumerable<string> MacroParameters => ThirdpartyExecutor.MacroList;
  }
}
