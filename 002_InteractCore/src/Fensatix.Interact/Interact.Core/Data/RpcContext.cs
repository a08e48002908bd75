namespace Fensatix.Interact.Data {
	/// <summary>
	/// Gives RPC requests the login of the current session
	/// </summary>
	public interface RpcContext {
		ServerLoginInfo LoginInfo { get; }
	}
}
