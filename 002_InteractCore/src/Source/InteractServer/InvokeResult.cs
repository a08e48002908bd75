namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Result of sending an RPC request to the server. The request classes use several names
    /// for success and for a plain failure; those stand for the same value.
    /// </summary>
    public enum InvokeResult
    {
        Success = 0,
        Ok = Success,
        SUCCESS = Success,
        InvokeSuccess = Success,
        INVOKE_SUCCEEDED = Success,

        Failure = 1,
        Failed = Failure,
        invokeFail = Failure,
        RESULT_COMMANDFAILED = Failure,

        /// <summary>
        /// Credentials refused (HTTP 401 after the digest answer)
        /// </summary>
        Unauthorized = 2,
        /// <summary>
        /// Authentication can not go on (refused again after re-authenticating)
        /// </summary>
        Terminal = 3,
        PasswordChangeRequired = 4,
        Wipe = 5,
        SERVER_CONNECTION_FAIL = 6,
        TempUnavailable = 7,
        BAD_PARAMETERS = 8,
        NotInitialized = 9,
        InitializationError = 10,
        Aborted = 11,
        unknownError = 12
    }
}
