/*
 * Tracks the latest validation result for each control and shows the highest-priority error across
 * all controls in one text target. SetError stores a result unless the control already holds a
 * higher-priority error. It then passes the string to the ErrorProvider, if there is one, and
 * recomputes the shared text. Priority follows the order of the known password messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.UI;
using Fensatix.Interact.Validation;

namespace App
{
    internal class ErrorProviderHandler : IErrorHandler
    {
        private readonly ErrorProvider _errorProvider;
        private readonly ITextTarget _errorTarget;
        private readonly Dictionary<Control, ErrorStringFormatter> _errors = new Dictionary<Control, ErrorStringFormatter>();
        /// <summary>
        /// List order sets priority, and a lower index wins, so a mismatch outranks a too-short
        /// password.
        /// </summary>
        private readonly List<string> _knownErrors = new List<string>{UIStrings.Passwd_DontMatch,
                                                                       UIStrings.Passwd_OnlyAscii,
                                                                       UIStrings.Passwd_TooShort,
                                                                       UIStrings.Passwd_TooLong,
                                                                       UIStrings.Passwd_MissingLC,
                                                                       UIStrings.Passwd_MissingUC,
                                                                       UIStrings.Passwd_MissingNumbers,
                                                                       UIStrings.Passwd_MissingPunctuation,
                                                                       UIStrings.Passwd_MustSpecifyOld };

        public ErrorProviderHandler(ErrorProvider errorProvider, ITextTarget errorTarget)
        {
            _errorProvider = errorProvider;
            _errorTarget = errorTarget;
        }

        public void SetError(Control control, ErrorStringFormatter error)
        {
            if(shouldIgnoreError(control, error))
                return;
            
            _errors[control] = error;
            reportError(control, error.ErrorString);
            var errorsToReport = _errors.Values.Where(t => t.IsError).ToList();
            // When no stored result is an error, the target is cleared.
            _errorTarget.Text = errorsToReport.Any() ? getMostImportantError(errorsToReport) : string.Empty;
        }

        private string getMostImportantError(IEnumerable<ErrorStringFormatter> errors)
        {
            return errors.OrderBy(getKnownErrorIndex).First().ErrorString;
        }

        private int getKnownErrorIndex(ErrorStringFormatter error)
        {
            // Non-errors rank after every known message. A format not in the list gets -1 from
            // FindIndex, so it ranks ahead of all of them; for example, an unknown error beats
            // Passwd_DontMatch at index 0.
            if (error.NotError)
                return _knownErrors.Count;
            
            return _knownErrors.FindIndex(f => f == error.Format);
        }

        private bool shouldIgnoreError(Control control, ErrorStringFormatter error)
        {
            // A control with no stored result, and a new non-error result, are never ignored.
            // Example: a stored Passwd_TooShort (index 2) blocks a new Passwd_MissingLC (index 4),
            // while a result with an equal index replaces it.
            if(!_errors.ContainsKey(control))
                return false;

            if(error.NotError)
                return false;

            // ignore the new error if the control already holds a higher priority one
            return getKnownErrorIndex(_errors[control]) < getKnownErrorIndex(error);
        }

        private void reportError(Control control, string error)
        {
            if (_errorProvider == null)
                return;
            
            _errorProvider.SetError(control, error);
        }
    }
}
