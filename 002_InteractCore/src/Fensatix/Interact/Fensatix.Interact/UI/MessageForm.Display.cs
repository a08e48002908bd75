using System.Windows.Forms;
using Fensatix.Interact.Validation;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
    public partial class MessageForm
    {
        /// <summary>
        /// Shows the message with the buttons of the display type.  A progress message is shown without
        /// blocking and returns None; every other type waits for the user's answer.
        /// </summary>
        /// <param name="displayType">The buttons to show</param>
        /// <param name="state">The message</param>
        /// <param name="parent">Form to center on; the main form when null</param>
        /// <returns>OK or Yes when the user went on, Cancel (or No for a yes/no question) when not</returns>
        public DialogResult Display(DisplayType displayType, StatusState state, Form parent = null)
        {
            return this.InvokeIfRequired(() =>
            {
                if(displayType == DisplayType.Progress)
                {
                    ShowWithoutInvoke(parent ?? UIInvoker.Instance.MainForm, displayType, state);
                    isProgressIndicator = true;
                    return DialogResult.None;
                }

                DialogResult result = ShowDialog(displayType, state, parent);
                if(result == DialogResult.Abort || (result == DialogResult.No && displayType != DisplayType.YesNo))
                {
                    result = DialogResult.Cancel;
                }
                return result;
            });
        }
    }
}
