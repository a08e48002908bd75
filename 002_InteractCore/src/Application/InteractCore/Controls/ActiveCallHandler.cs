namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Handler of a change in whether active calls are shown.
	/// </summary>
	public delegate void ActiveCallHandler(object sender, ActiveCallEventArgs e);
}
