/*
 * Connects a PCP phone link by walking a chain of reconnect steps, each of which tries one kind of
 * connection and names the step to use next. Every step's Attempt asks the ConnectionInfoProvider
 * for an address and port, calls PcpConnectionFactory to connect directly or through the spoof
 * port, and wraps the outcome in a ReconnectResult. The strategy keeps the current step in
 * m_pConnectionStrategy, starting at InitialConnectStep. ReconnectWorker runs TryConnect and
 * raises ConnectionUpdate only when it yields a live connection. Both events attach and detach
 * handlers with lock-free compare-and-swap loops.
 */
using System;
using System.Net;
using System.Threading;
using Fensatix.Interact.Threading;

namespace Fensatix.Interact.Phone.PCP {
    #region Support types

    /// <summary>
    /// Immutable record of whether the spoof port may be used, plus the address and port to use it
    /// at; SpoofConnectStep and FallbackStep stop their spoof attempt when CanUseSpoofPort is
    /// false.
    /// </summary>
    public struct SpoofPortInfo {
        private readonly bool           m_canUseSpoofPort;
        private readonly IPAddress      m_ipAddress;
        private readonly int            m_port;

        public SpoofPortInfo( bool canUseSpoofPort, IPAddress ipAddress, int port ) {
            m_canUseSpoofPort = canUseSpoofPort;
            m_ipAddress = ipAddress;
            m_port = port;
        }

        public bool     CanUseSpoofPort { get { return m_canUseSpoofPort; } }
        public IPAddress IpAddress { get { return m_ipAddress; } }
        public int      Port { get { return m_port; } }
    }

    #endregion

    public partial class ReconnectStrategy {
        private readonly ConnectionInfoProvider         m_connectionInfoProvider;
        /// <summary>
        /// The step to attempt next; it is replaced as results name new steps, so it is the only
        /// state carried between reconnect attempts.
        /// </summary>
        private IReconnectStep                          m_pConnectionStrategy;
        private readonly PcpConnectionFactory           m_factory;
        private EventHandler                            m_retryConnection;
        private EventHandler<PCPConnection>             m_connectionUpdate;

        public ReconnectStrategy( ConnectionInfoProvider connectionInfoProvider, PcpConnectionFactory factory ) {
            m_connectionInfoProvider = connectionInfoProvider;
            m_factory = factory;
            m_pConnectionStrategy = new InitialConnectStep();
        }

        /// <summary>
        /// Builds a result marked successful with no next step, which ends the chain; the
        /// connection may be null, as SpoofConnectStep passes when spoofing is not allowed.
        /// </summary>
        private static ReconnectResult EndResult( PCPConnection pPcpConnection ) {
            return new ReconnectResult( true, null, pPcpConnection );
        }

        public event EventHandler RetryConnection {
            // Lock-free add: combine the handler into the list read a moment ago, then publish it
            // only if the field still holds that list. If another thread changed it meanwhile,
            // CompareExchange returns the newer list and the loop retries from it, so concurrent
            // adds are never lost.
            add { EventHandler handler = m_retryConnection, prevHandler;
                do {
                    prevHandler = handler;
                    EventHandler desired = (EventHandler)Delegate.Combine( prevHandler, value );
                    handler = Interlocked.CompareExchange( ref m_retryConnection, desired, prevHandler );
                } while( !ReferenceEquals( handler, prevHandler ) );
            }
            // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler that
            // is not attached leaves the list unchanged and the loop ends on its first pass.
            remove { EventHandler handler = m_retryConnection, prevHandler;
                do {
                    prevHandler = handler;
                    EventHandler desired = (EventHandler)Delegate.Remove( prevHandler, value );
                    handler = Interlocked.CompareExchange( ref m_retryConnection, desired, prevHandler );
                } while( !ReferenceEquals( handler, prevHandler ) );
            }
        }

        /// <summary>
        /// Raised by ReconnectWorker with each connection that came up; uses the same
        /// compare-and-swap handler list as RetryConnection.
        /// </summary>
        public event EventHandler<PCPConnection> ConnectionUpdate {
            add { EventHandler<PCPConnection> handler = m_connectionUpdate, prevHandler;
                do {
                    prevHandler = handler;
                    EventHandler<PCPConnection> desired = (EventHandler<PCPConnection>)Delegate.Combine( prevHandler, value );
                    handler = Interlocked.CompareExchange( ref m_connectionUpdate, desired, prevHandler );
                } while( !ReferenceEquals( handler, prevHandler ) );
            }
            remove { EventHandler<PCPConnection> handler = m_connectionUpdate, prevHandler;
                do {
                    prevHandler = handler;
                    EventHandler<PCPConnection> desired = (EventHandler<PCPConnection>)Delegate.Remove( prevHandler, value );
                    handler = Interlocked.CompareExchange( ref m_connectionUpdate, desired, prevHandler );
                } while( !ReferenceEquals( handler, prevHandler ) );
            }
        }

        /// <summary>
        /// Virtual so a subclass can change where the work runs; the default hands it to the
        /// thread-pool wrapper with a name tag.
        /// </summary>
        protected virtual void RunOnThread( WaitCallback task ) {
            ThreadPoolWrapper.QueueUserWorkItem( task, "ReconnectStrategy" );
        }

        /// <summary>
        /// Has the WaitCallback shape, so it can be queued through RunOnThread; the state argument
        /// is ignored.
        /// </summary>
        private void ReconnectWorker( object state ) {
            PCPConnection pPcpConnection = TryConnect();
            // A null connection or one that is not connected raises no event.
            if ( pPcpConnection == null || !pPcpConnection.IsConnected ) {
                return;
            }
            // Copying the delegate to a local first means a handler removed on another thread
            // after the null check cannot leave a null to be invoked.
            EventHandler<PCPConnection> handler = m_connectionUpdate;
            if ( handler != null ) {
                handler( this, pPcpConnection );
            }
        }

        /// <summary>
        /// Outcome of one step: whether it counts as success, the step to try next and the
        /// connection it produced or kept. SpawnThread is the only settable member, so steps can
        /// set it in an object initializer.
        /// </summary>
        private struct ReconnectResult {
            private readonly bool               m_success;
            private readonly IReconnectStep     m_pNext;
            private readonly PCPConnection      m_pPcpConnection;
            /// <summary>
            /// Not readonly so the SpawnThread setter can change it; the constructor starts it at
            /// false.
            /// </summary>
            private bool                        m_spawnThread;

            public ReconnectResult( bool success, IReconnectStep pNext, PCPConnection pPcpConnection ) {
                m_success = success;
                m_spawnThread = false;
                m_pNext = pNext;
                m_pPcpConnection = pPcpConnection;
            }

            public bool                     Success { get { return m_success; } }
            public IReconnectStep           Next { get { return m_pNext; } }
            public PCPConnection            Connection { get { return m_pPcpConnection; } }
            public bool                     SpawnThread { get { return m_spawnThread; } set { m_spawnThread = value; } }
        }

        private class InitialConnectStep : IReconnectStep {
            public InitialConnectStep() {
            }

            /// <summary>
            /// First attempt: direct connection to the provider's current address and port. A live
            /// connection moves on to DirectEndpointStep with the same endpoint; anything else goes
            /// to SpoofConnectStep, passing along whatever connection object the factory returned.
            /// </summary>
            public ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory ) {
                var ipEndPoint = new IPEndPoint( pConnectionInfoProvider.GetIpAddress(), pConnectionInfoProvider.GetPort() );

                Fensatix.Utility.Trace.Instance.TraceVerbose( String.Format( "Connecting to non-ssl at {0}:{1}", ipEndPoint.Address, ipEndPoint.Port ) );

                var pPcpConnection = pPcpConnectionFactory.TryConnectDirect( ipEndPoint.Address, ipEndPoint.Port );
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        return new ReconnectResult( true,
                            new DirectEndpointStep( ipEndPoint ),
                            pPcpConnection
                        );
                    }
                }

                return new ReconnectResult( false,
                    new SpoofConnectStep(),
                    pPcpConnection
                );
            }
        }

        private class DirectEndpointStep : IReconnectStep {
            /// <summary>
            /// Not readonly in practice: Attempt overwrites its Port, and the same IPEndPoint
            /// object is handed on to RefetchConnectStep.
            /// </summary>
            private IPEndPoint m_ipEndPoint;

            /// <summary>
            /// Used by FallbackStep when spoofing is unavailable, taking a fresh address and port
            /// from the provider.
            /// </summary>
            public DirectEndpointStep( ConnectionInfoProvider pConnectionInfoProvider ) {
                m_ipEndPoint = new IPEndPoint( pConnectionInfoProvider.GetIpAddress(), pConnectionInfoProvider.GetPort() );
            }

            public DirectEndpointStep( IPEndPoint ipEndPoint ) {
                m_ipEndPoint = ipEndPoint;
            }

            public ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory ) {
                // With a provider, the port is re-read before each attempt while the address stays
                // fixed; a null provider keeps the stored port.
                if ( pConnectionInfoProvider != null ) {
                    Fensatix.Utility.Trace.Instance.TraceVerbose( String.Format( "Discovering workable port.  Trying port {0}", pConnectionInfoProvider.GetPort() ) );
                    m_ipEndPoint.Port = pConnectionInfoProvider.GetPort();
                }
                Fensatix.Utility.Trace.Instance.TraceVerbose( String.Format( "Trying IP connection to {0}:{1}", m_ipEndPoint.Address, m_ipEndPoint.Port ) );
                PCPConnection pPcpConnection = pPcpConnectionFactory.TryConnectDirect( m_ipEndPoint.Address, m_ipEndPoint.Port );
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        // On success the step returns itself, so the next attempt retries the same
                        // endpoint.
                        return new ReconnectResult( true,
                            this,             // In case we need it 
                            pPcpConnection
                        );
                    }
                }

                // On failure the next step refetches connection info, remembering this endpoint so
                // it can tell whether the address changed.
                return new ReconnectResult( false,
                    new RefetchConnectStep( m_ipEndPoint ),
                    pPcpConnection
                );
            }
        }

        private class RefetchConnectStep : IReconnectStep {
            private readonly IPEndPoint   m_ipEndPoint;

            public RefetchConnectStep( IPEndPoint ipEndPoint ) {
                m_ipEndPoint = ipEndPoint;
            }

            /// <summary>
            /// Forces the provider to refetch its info, then connects directly to the fresh
            /// endpoint; success continues with DirectEndpointStep on that new endpoint.
            /// </summary>
            public ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory ) {
                pConnectionInfoProvider.RefetchConnectionInfo();

                var curIpEndPoint = new IPEndPoint( pConnectionInfoProvider.GetIpAddress(), pConnectionInfoProvider.GetPort() );
                Fensatix.Utility.Trace.Instance.TraceVerbose( String.Format( "CachedIpAddressConnectionReattempt - Trying fresh ip address: {0}:{1} after failure to non-ssl", curIpEndPoint.Address, curIpEndPoint.Port ) );

                var pPcpConnection = pPcpConnectionFactory.TryConnectDirect( curIpEndPoint.Address, curIpEndPoint.Port );
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        return new ReconnectResult( true,
                            new DirectEndpointStep( curIpEndPoint ),
                            pPcpConnection
                        );
                    }
                }

                // If the refetched address equals the old one, this step stays current and will
                // refetch again. Example: old and new address both the same host means another
                // refetch; a different address that also failed moves to FallbackStep.
                if ( curIpEndPoint.Address.Equals( m_ipEndPoint.Address ) ) {
                    return new ReconnectResult( false,
                        this,
                        pPcpConnection
                    );
                }

                return new ReconnectResult( false,
                    new FallbackStep(),
                    pPcpConnection
                );
            }
        }

        private class SpoofConnectStep : IReconnectStep {
            public SpoofConnectStep() {
            }

            /// <summary>
            /// Tried after the first direct attempt fails; when spoofing is not allowed the chain
            /// ends at once with a null connection.
            /// </summary>
            public ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory ) {
                SpoofPortInfo spoofPortInfo = pConnectionInfoProvider.GetSpoofPortInfo();
                if ( !spoofPortInfo.CanUseSpoofPort ) {
                    return EndResult( null );
                }

                Fensatix.Utility.Trace.Instance.TraceVerbose( String.Format( "Trying new ip address after failure to non-ssl: {0}:{1}", spoofPortInfo.IpAddress, spoofPortInfo.Port ) );

                PCPConnection pPcpConnection = pPcpConnectionFactory.TryConnectSpoof( spoofPortInfo.IpAddress, spoofPortInfo.Port );
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        // A live spoofed connection is kept by ExistingConnectionStep, which will
                        // later try to replace it with a direct one; SpawnThread is set only on
                        // these spoof successes.
                        return new ReconnectResult( true, new ExistingConnectionStep( pPcpConnection ), pPcpConnection ) {
                            SpawnThread = true,
                        };
                    }
                }

                // A failed spoof also ends the chain, returning the factory's connection object as
                // is.
                return EndResult( pPcpConnection );
            }
        }

        private class ExistingConnectionStep : IReconnectStep {
            private readonly PCPConnection    m_pcpConnection;

            public ExistingConnectionStep( PCPConnection pcpConnection ) {
                m_pcpConnection = pcpConnection;
            }

            /// <summary>
            /// Holds a spoofed connection and tries to swap it for a direct one to freshly fetched
            /// info. The factory's notify events decide what happens when the direct attempt fails.
            /// </summary>
            public ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory ) {
                bool notifyMatched = false;

                // The lambda writes the captured local, and each event overwrites it, so only the
                // last event's level counts.
                ConnectionEventHandler handleConnectEvents = ( pSender, pConnectEventArgs ) => {
                    notifyMatched = pConnectEventArgs.NotifyLevel == NotifyLevel.Success;
                };

                pConnectionInfoProvider.RefetchConnectionInfo();

                var ipEndPoint = new IPEndPoint( pConnectionInfoProvider.GetIpAddress(), pConnectionInfoProvider.GetPort() );

                Fensatix.Utility.Trace.Instance.TraceVerbose( String.Format( "Trying IP connection to {0}:{1}", ipEndPoint.Address, ipEndPoint.Port ) );

                PCPConnection pPcpConnection;
                try {
                    // Subscribed only around the first direct attempt; the finally unsubscribes
                    // even if TryConnectDirect throws, so the handler never stays attached to the
                    // shared factory.
                    pPcpConnectionFactory.ConnectionNotifyHandler += handleConnectEvents;
                    pPcpConnection = pPcpConnectionFactory.TryConnectDirect( ipEndPoint.Address, ipEndPoint.Port );
                } finally {
                    pPcpConnectionFactory.ConnectionNotifyHandler -= handleConnectEvents;
                }

                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        return new ReconnectResult( true,
                            new DirectEndpointStep( ipEndPoint ),
                            pPcpConnection
                        );
                    }
                }

                // Without a Success notification the spoofed connection is returned unchanged and
                // marked failed, with FallbackStep next.
                if ( !notifyMatched ) {
                    return new ReconnectResult( false,
                        new FallbackStep(),
                        m_pcpConnection
                    );
                }

                // The spoofed connection is dropped before the second direct attempt to the same
                // endpoint.
                m_pcpConnection.Disconnect( false );

                pPcpConnection = pPcpConnectionFactory.TryConnectDirect( ipEndPoint.Address, ipEndPoint.Port );
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        return new ReconnectResult( true,
                            new DirectEndpointStep( ipEndPoint ),
                            pPcpConnection
                        );
                    }
                }

                // Both direct attempts failed, so spoofing is redone at the dropped connection's
                // address and port; the result is marked successful whatever that call returns,
                // possibly null.
                pPcpConnection = pPcpConnectionFactory.TryConnectSpoof( m_pcpConnection.IPAddress, m_pcpConnection.Port );
                return new ReconnectResult( true,
                    new FallbackStep(),
                    pPcpConnection
                );
            }
        }

        private class FallbackStep : IReconnectStep {
            public FallbackStep() {
            }

            /// <summary>
            /// Every result here is marked successful. No spoof port means a direct step built from
            /// the provider and no connection.
            /// </summary>
            public ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory ) {
                SpoofPortInfo   spoofPortInfo = pConnectionInfoProvider.GetSpoofPortInfo();
                if ( !spoofPortInfo.CanUseSpoofPort ) {
                    return new ReconnectResult( true, new DirectEndpointStep( pConnectionInfoProvider ), null );
                }

                Fensatix.Utility.Trace.Instance.TraceVerbose( string.Format( "Trying new ip address after failure to non-ssl: {0}:{1}", spoofPortInfo.IpAddress, spoofPortInfo.Port ) );

                PCPConnection pPcpConnection = pPcpConnectionFactory.TryConnectSpoof( spoofPortInfo.IpAddress, spoofPortInfo.Port );
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsConnected ) {
                        // A live spoofed connection is handed to ExistingConnectionStep and
                        // flagged with SpawnThread, as in SpoofConnectStep.
                        return new ReconnectResult( true, new ExistingConnectionStep( pPcpConnection ), pPcpConnection ) {
                            SpawnThread = true,
                        };
                    }
                }

                // When the phone is already in use the chain ends with no next step, returning
                // that connection so its state can be read.
                if ( pPcpConnection != null ) {
                    if ( pPcpConnection.IsPhoneAlreadyInUse ) {
                        return new ReconnectResult( true, null, pPcpConnection );
                    }
                }

                // Any other failure keeps this step current with no connection, so the next
                // attempt tries spoofing again.
                return new ReconnectResult( true, this, null );
            }
        }

        /// <summary>
        /// Contract for every step: one connection attempt using the provider and factory,
        /// reporting the step to run next in the result.
        /// </summary>
        private interface IReconnectStep {
            ReconnectResult Attempt( ConnectionInfoProvider pConnectionInfoProvider, PcpConnectionFactory pPcpConnectionFactory );
        }
    }
}
