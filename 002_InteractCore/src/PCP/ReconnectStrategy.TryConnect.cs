using System;

namespace Fensatix.Interact.Phone.PCP {
    public partial class ReconnectStrategy {
        // steps tried in one go before giving up until the next retry
        private const int MaxStepsPerTry = 8;

        /// <summary>
        /// Run the connect steps from where the last try stopped. A failed step leads straight to its next step;
        /// a finished step ends this try (its next step is where the following try starts, on a thread
        /// of its own when the step asks for one). Returns the connection when one is up.
        /// </summary>
        public PCPConnection TryConnect() {
            IReconnectStep step = m_pConnectionStrategy ?? new InitialConnectStep();
            for ( int tries = 0; step != null && tries < MaxStepsPerTry; tries++ ) {
                ReconnectResult result = step.Attempt( m_connectionInfoProvider, m_factory );
                step = result.Next;
                if ( result.Success ) {
                    m_pConnectionStrategy = step ?? new InitialConnectStep();
                    bool connected = result.Connection != null && result.Connection.IsConnected;
                    if ( result.SpawnThread && step != null ) {
                        RunOnThread( ReconnectWorker );
                    } else if ( !connected && !(result.Connection != null && result.Connection.IsPhoneAlreadyInUse) ) {
                        m_retryConnection?.Invoke( this, EventArgs.Empty );
                    }
                    return result.Connection;
                }
            }
            m_pConnectionStrategy = step ?? new InitialConnectStep();
            m_retryConnection?.Invoke( this, EventArgs.Empty );
            return null;
        }
    }
}
