using System.Windows.Forms;
using Fensatix.Interact.Validation;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Shows the input errors of a form's controls.
    /// </summary>
    public interface IErrorHandler
    {
        /// <summary>
        /// Sets (or, for a formatter that is no error, clears) the error of a control.
        /// </summary>
        void SetError(Control control, ErrorStringFormatter error);
    }
}
