namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The call as the Lync and Outlook synchronization sees it
    /// </summary>
    public partial class CallImpl
    {
        public string AppearanceIndex => Appearance;

        public object GetPbxCallId() => ID;
    }
}
