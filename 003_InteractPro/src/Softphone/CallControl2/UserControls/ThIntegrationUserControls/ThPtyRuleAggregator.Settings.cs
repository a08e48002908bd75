using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
  public partial class ThPtyRuleAggregator
  {
    /// <summary>
    /// The element the rules are edited in (a copy of the settings' element).
    /// </summary>
    public void SetDataItem(ThirdpartyConfigurationElement config)
    {
      _config = config;
    }

    /// <summary>
    /// Shows the rules of the settings' element; the handler hears of every change made to them.
    /// </summary>
    public void GetDataItem(ThirdpartyConfigurationElement source, DataChangedHandler changed)
    {
      if (changed != null)
      {
        DataChanged -= changed;
        DataChanged += changed;
      }
      LoadDefaults(source);
    }

    /// <summary>
    /// Shows the rules of the element as they are saved.
    /// </summary>
    public void LoadDefaults(ThirdpartyConfigurationElement source)
    {
      if (source == null)
      {
        return;
      }
      if (_config == null)
      {
        _config = (ThirdpartyConfigurationElement)source.Clone();
      }
      else
      {
        _config.Commands = source.Commands;
      }
      if (_scroller == null)
      {
        _scroller = FindMouseWheelScroller();
      }
      SetControlsFromConfigurationElement(_config, _ourConfiguration);
    }

    /// <summary>
    /// True when at least one rule runs a command on a call, so the troubleshooting section applies.
    /// </summary>
    public bool Automatic
    {
      get
      {
        return _config != null && _config.Commands.Any(command => !string.IsNullOrWhiteSpace(command.CommandToExecute)
          && (command.ExecuteOnInbound || command.ExecuteOnOutbound));
      }
    }

    /// <summary>
    /// The phone's appearances, offered for the rules' exclusions.
    /// </summary>
    public void SetPhoneConfig(PfkAndAppearanceConfiguration phoneConfig)
    {
      _ourConfiguration = phoneConfig;
    }

    public void SaveExpandedState(Dictionary<string, bool> expandedSections)
    {
      SaveExpandedSectionState(expandedSections);
    }

    public void RestoreExpandedState(Dictionary<string, bool> expandedSections)
    {
      RestoreExpandedSectionState(expandedSections);
    }

    private ConfigMouseWheelScroller FindMouseWheelScroller()
    {
      for (Control parent = Parent; parent != null; parent = parent.Parent)
      {
        var panel = parent as ConfigurationPanel;
        if (panel != null)
        {
          return panel.GetMouseWheelScroller();
        }
      }
      return null;
    }
  }
}
