namespace Fensatix.Interact.UI
{
    public partial class CallHistoryEntryControl
    {
        /// <summary>
        /// The number of the history entry's call, as it is dialled again.
        /// </summary>
        public string PhoneNumber
        {
            get { return cCallEntry == null ? string.Empty : cCallEntry.PrimaryNumber; }
        }
    }
}
