using System;
using System.Linq;
using System.Windows.Forms;
using ThirdpartyConfigurationCommand = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand;
using ThirdpartyCommandType = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyCommandType;

namespace Fensatix.Interact.UI
{
    public partial class ThPtyMacroOptions
    {
        /// <summary>Room below the options for the maximum message length line.</summary>
        private int MaxMessageSectionHeight
        {
            get { return chkMaxMessageLength.Visible ? chkMaxMessageLength.Height + 8 : 8; }
        }

        private void SetPanelContentHeight(int height)
        {
            // the options shown below the one measured (the phone number options lie under the quotes option) stay in view
            int lowest = panelMain.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Bottom).DefaultIfEmpty(0).Max();
            FullHeight = Math.Max(height, panelContent.Top + panelMain.Top + lowest + 8);
        }

        /// <summary>Calls the handler whenever an option of the command changes.</summary>
        public void AddMacroOptionsChangeHandler(ThPtyRule.DataChangedHandler handler)
        {
            CommandChanged += handler;
        }

        /// <summary>Shows the options of the command.</summary>
        public void SetCommand(ThirdpartyConfigurationCommand config)
        {
            SetControlsFromConfigurationElement(config);
        }

        /// <summary>
        /// The kind of the command: the options it supports show.
        /// </summary>
        public ThirdpartyCommandType CommandType
        {
            get { return _cellularConfigurationCommand?.CommandType ?? ThirdpartyCommandType.UriCommand; }
            set
            {
                if (_cellularConfigurationCommand == null)
                {
                    return;
                }
                _cellularConfigurationCommand.CommandType = value;
                SetControlsFromConfigurationElement(_cellularConfigurationCommand);
                TogglePhoneNumberOptions();
            }
        }
    }
}
