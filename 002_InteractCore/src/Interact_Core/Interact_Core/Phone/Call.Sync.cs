namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The call as the Lync and Outlook synchronization sees it
    /// </summary>
    public partial interface Call
    {
        /// <summary>
        /// The id of the appearance the call is on: the key of the phone's appearance table
        /// </summary>
        string AppearanceIndex { get; }

        /// <summary>
        /// The id the phone system gives the call
        /// </summary>
        object GetPbxCallId();
    }
}
