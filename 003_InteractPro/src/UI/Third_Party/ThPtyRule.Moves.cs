using System;
using static Fensatix.Interact.Data.ThirdpartyConfigurationElement;

namespace Fensatix.Interact.UI
{
    public partial class ThPtyRule
    {
        /// <summary>The rule's header shows the rule's name.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            SectionName = Text;
        }

        /// <summary>Move the rule one place up (to a lower process order).</summary>
        public event QueueChangedHandler Decrease
        {
            add { MoveUp += value; }
            remove { MoveUp -= value; }
        }

        /// <summary>Move the rule one place down (to a higher process order).</summary>
        public event QueueChangedHandler Increase
        {
            add { MoveDown += value; }
            remove { MoveDown -= value; }
        }

        /// <summary>Move the rule to the top.</summary>
        public event QueueChangedHandler Up
        {
            add { MoveToTop += value; }
            remove { MoveToTop -= value; }
        }

        /// <summary>Move the rule to the bottom.</summary>
        public event QueueChangedHandler Down
        {
            add { MoveToBottom += value; }
            remove { MoveToBottom -= value; }
        }

        /// <summary>Copy the rule.</summary>
        public event QueueChangedHandler Duplicate
        {
            add { Copy += value; }
            remove { Copy -= value; }
        }

        /// <summary>
        /// Shows the rule's command again, with the move buttons that fit its place among the rules.
        /// </summary>
        public void RefreshTimerSpecificRuleDuration(ThirdpartyConfigurationCommand commandConfig, Int32 numberOfCommands)
        {
            SetControlsFromConfigurationElement(commandConfig, numberOfCommands);
        }
    }
}
