using System;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// An RPC request to the phone system server failed (no reply or an error reply).
    /// </summary>
    public class RpcFailedException : Exception
    {
        public RpcFailedException(string message) : base(message)
        {
        }

        public RpcFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
