
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The main program's resources, as the user interface names them.
    /// </summary>
    public class Resources : Fensatix.Interact.Properties.Resources
    {
        /// <summary>
        /// The status a message form shows for the state and error code, with the text (when not empty) as its detail.
        /// </summary>
        public static Validation.StatusState Merge(string text, Validation.State state, Data.ErrorCode code)
        {
            var status = new Validation.StatusState(state, code);
            if (!string.IsNullOrEmpty(text))
                status.Details = new Validation.StateDetails(Validation.StatusDetailType.MsgString, text);
            return status;
        }
    }
}
