using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;
using IPCInterface;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Helpers the sync settings sections call.
    /// </summary>
    public static class MethodExtensions
    {
        /// <summary>Sets the section's title</summary>
        public static void SetContent(ExpandableSettingsSection section, string title)
        {
            section.SectionName = title;
        }

        /// <summary>Runs the action on the control's thread</summary>
        public static void InvokeIfNecessary(this Control control, Action action)
        {
            control.InvokeIfRequired(action);
        }

        /// <summary>Shows the message and waits for the user's answer</summary>
        public static DialogResult ShowMessage(this MessageForm form, MessageForm.DisplayType displayType, Validation.StatusState state, Form parent)
        {
            return form.ShowDialog(displayType, state, parent);
        }
    }

    /// <summary>
    /// The messages of the settings' validation rules.
    /// </summary>
    public static class ValidationManager
    {
        /// <summary>The status a message form shows for a broken rule: its state and error code</summary>
        public static Validation.StatusState GetRewrittenValidationTextFromError(Validation.State state, ErrorCode code)
        {
            return Validation.ILocalization.GetString(state, code);
        }
    }
}
