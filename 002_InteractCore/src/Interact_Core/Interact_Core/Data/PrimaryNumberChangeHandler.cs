namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Interface for update of primary phone number
    /// </summary>
    public delegate void PrimaryNumberChangeHandler(object sender);
}
