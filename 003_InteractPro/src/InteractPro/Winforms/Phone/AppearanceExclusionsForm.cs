using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Appearance = Fensatix.Interact.Phone.Appearance;

namespace Fensatix.Interact.UI
{
  /// <summary>
  /// Asks which appearances a third-party rule skips, in the <see cref="ThPtyAppearancesForm"/>.
  /// </summary>
  public static class AppearanceExclusionsForm
  {
    /// <summary>
    /// Shows the appearances of the choice; returns the new exclusions, or the old ones when cancelled.
    /// </summary>
    public static HashSet<string> Prompt(AppearanceChoice choice, Form owner, HashSet<string> exclusions)
    {
      exclusions = exclusions ?? new HashSet<string>();
      using (var form = new ThPtyAppearancesForm(choice.PhoneConfig, choice.RuleName))
      {
        return form.GetExclusions(owner, exclusions);
      }
    }
  }

  /// <summary>
  /// The appearances a rule can skip: the phone's appearances, offered for one rule.
  /// </summary>
  public sealed class AppearanceChoice
  {
    public AppearanceChoice(PfkAndAppearanceConfiguration phoneConfig, string ruleName)
    {
      PhoneConfig = phoneConfig;
      RuleName = ruleName ?? string.Empty;
    }

    public PfkAndAppearanceConfiguration PhoneConfig { get; }

    public string RuleName { get; }
  }

  /// <summary>
  /// The phone's appearances as the third-party rules offer them.
  /// </summary>
  public static class ThPtyAppearanceConfiguration
  {
    public static List<Appearance> GetAppearances(this PfkAndAppearanceConfiguration config, AppearanceType type)
    {
      return config == null ? new List<Appearance>() : config.GetAppearancesOfType(type);
    }

    public static AppearanceChoice GetAppearancesForPresenceSetName(this PfkAndAppearanceConfiguration config, string ruleName)
    {
      return new AppearanceChoice(config, ruleName);
    }
  }

  /// <summary>
  /// Colours of the third-party troubleshooting section, after the active theme.
  /// </summary>
  internal static class ThemeChange
  {
    public static Color BackgroundColor => ThemeSupport.OptionsTabPane;
  }

  /// <summary>
  /// Texts of the third-party rule sections.
  /// </summary>
  internal static class InteractMain
  {
    public static string L10n(string key)
    {
      return strings.GetString(key);
    }
  }
}

namespace Fensatix.Interact.Themes
{
  /// <summary>
  /// Colours of the third-party rule sections, after the active theme.
  /// </summary>
  internal static class ColorReferenceAdapter
  {
    public static Color BackgroundColor => Fensatix.Interact.UI.ThemeSupport.OptionsTabPane;

    public static Color TextColor => Fensatix.Interact.UI.ThemeSupport.CheckBoxLabelText;
  }
}

// Namespaces that the third-party files name in using directives but whose types they do not use.
namespace Fensatix.Interact.Core.Config { }
