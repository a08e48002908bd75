using Fensatix.Interact.Data;
using Fensatix.Interact.Server.RPC.Contacts;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Carries the login for a run of RPC requests and keeps count of refused credentials:
    /// the first refusal is Unauthorized, a second one in the same run is Terminal
    /// (the login can not be used any more).
    /// </summary>
    public abstract class AuthenticationErrorHandler
    {
        private readonly object countLock = new object();
        private int refusals;

        protected AuthenticationErrorHandler()
        {
        }

        /// <summary>
        /// The login the requests of this run use
        /// </summary>
        public ServerLoginInfo Credentials { get; set; }

        /// <summary>
        /// Result of the last request of this run
        /// </summary>
        public InvokeResult LastResult { get; private set; }

        /// <summary>
        /// Send a contacts request with this run's login
        /// </summary>
        public InvokeResult InvokeCommand<TResult>(ContactsRpcRequest<TResult> request)
        {
            if (request == null || Credentials == null)
                return LastResult = InvokeResult.NotInitialized;
            return LastResult = request.Invoke(Credentials, this);
        }

        /// <summary>
        /// The server refused the credentials of request
        /// </summary>
        internal InvokeResult Refused(RPCServerRequest request)
        {
            lock (countLock)
            {
                refusals++;
                LastResult = refusals > 1 ? InvokeResult.Terminal : InvokeResult.Unauthorized;
                return LastResult;
            }
        }

        /// <summary>
        /// The server accepted the credentials
        /// </summary>
        internal void Accepted(RPCServerRequest request)
        {
            lock (countLock)
            {
                refusals = 0;
                LastResult = InvokeResult.Success;
            }
        }
    }
}
