using Fensatix.Interact.Validation;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Outcome of a server or validation step: an error code (NoError when it went well) and details for the user.
    /// </summary>
    public class Results
    {
        public Results()
        {
            ErrorCode = ErrorCode.NoError;
            Details = new StateDetails();
        }

        public Results(ErrorCode code) : this()
        {
            ErrorCode = code;
        }

        public ErrorCode ErrorCode { get; set; }

        public StateDetails Details { get; set; }

        /// <summary>
        /// True when the step went well
        /// </summary>
        public bool Success
        {
            get
            {
                return ErrorCode == ErrorCode.NoError || ErrorCode == ErrorCode.Success || ErrorCode == ErrorCode.UACOk
                    || ErrorCode == ErrorCode.OK || ErrorCode == ErrorCode.OpSuccess;
            }
        }

        public override string ToString()
        {
            return ErrorCode.ToString();
        }
    }
}
