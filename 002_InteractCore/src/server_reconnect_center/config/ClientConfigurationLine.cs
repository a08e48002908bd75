namespace Fensatix.Interact.Server
{
	/// <summary>
	/// Tokens framing the configuration block the server sends in answer to the config request:
	///   ACK0|\n
	///   Key|Value\r\n   (one line per ServerConfigEnums name)
	///   ACK_OK
	/// A line whose key is ACK0 carries the admin key secret.
	/// </summary>
	internal static class ClientConfigurationLine
	{
		internal const string ServerAck0 = "ACK0";
		internal const string ServerAckOK = "ACK_OK";
	}

	public partial class ServerConfigData
	{
		/// <summary>
		/// The block was read: it is valid when it held at least one configuration line
		/// </summary>
		private void OnParseComplete()
		{
			Valid = Count > 0;
		}
	}
}
