/*
 * Tracks a queue agent's per-queue state. Two 16-bit masks record which queues the agent services
 * and which it is logged on to, and a lock-guarded dictionary holds one AgentStateTracker per
 * queue index. The Add methods seed trackers and mask bits from the initial agent snapshot. Update
 * then applies each later status node: it replaces the masks, raises ServiceUpdate when the
 * servicing mask changes, and raises StateUpdate for each tracker that changed. Queue indexes map
 * to bits through index & 0x0F, so index 3 is bit 0x0008 and index 19 also lands on bit 3.
 */
using System;
using System.Collections.Generic;
using Analytics;

namespace Fensatix.Interact.Data
{
    public partial class QueueAgent : Agent
    {
        public event AgentUpdateHandler StateUpdate;
        public event AgentUpdateHandler ServiceUpdate;

        public const int MaxQueues = 16;

        public string Name => DisplayName;

        /// <summary>
        /// Guards every read and write of _stateTrackers; the two masks are also set outside it.
        /// </summary>
        private readonly object _lock = new object();
        private Dictionary<int, AgentStateTracker> _stateTrackers;

        /// <summary>
        /// Bit n set means the agent is logged on to queue n; each matching status node replaces
        /// this mask wholesale.
        /// </summary>
        protected ushort LoggedOnQueueMask { get; set; }
        /// <summary>
        /// Bit n set means the agent services queue n.
        /// </summary>
        protected ushort ServicingQueueMask { get; set; }

        public QueueAgent(InitialQueueAgent initAgent)
            : base(initAgent)
        {
            BuildStateTrackers();
            InitializeStateTrackers(initAgent);
        }

        public bool Update(AgentStatusNode statusNode)
        {
            bool updated = false;

            if (statusNode.Extension == Extension)
            {
                updated = UpdateOnStatusAndLoggedQueue(statusNode);
            }

            // The bitwise | rather than || makes UpdateOnQueueStatus run even when the servicing
            // mask has already changed, so the per-queue trackers are never skipped.
            return UpdateOnQueueStatus(statusNode) | updated;
        }

        internal void AddLoggedOnQueue( InitialQueueAgent initAgent, int queueIndex )
        {
            // adjust the output from the Initial Agent request to account
            // for the individual queues that have not been initialized.
            lock( _lock )
            {
                // A repeated index keeps its existing tracker, but the initial state is still
                // applied to that tracker below.
                if( !_stateTrackers.ContainsKey( queueIndex ) )
                {
                    _stateTrackers.Add( queueIndex, AgentStateTracker.Create( queueIndex ) );
                }
            }
            AdjustStatusFromInitialAgent(initAgent, queueIndex);

            // The logged-on bit is set only when the queue is already in the servicing mask, so
            // calling AddServicingQueue first for an index lets this record the login.
            if( IsBitSet( queueIndex ) )
            {
                LoggedOnQueueMask |= (ushort)(1 << ( queueIndex & 0x0F ));
            }
        }
        internal void AddServicingQueue(InitialQueueAgent initAgent, int queueIndex)
        {
            // adjust the output from the Initial Agent request to account
            // for the individual queues that have not been initialized.
            lock( _lock )
            {
                if (!_stateTrackers.ContainsKey(queueIndex))
                {
                    _stateTrackers.Add(queueIndex, AgentStateTracker.Create(queueIndex));
                }
            }
            AdjustStatusFromInitialAgent(initAgent, queueIndex);
            ServicingQueueMask |= (ushort)(1 << (queueIndex & 0x0F));

            // Here readiness in the initial state decides whether the queue also counts as logged
            // on, rather than a prior servicing bit.
            if( initAgent.State != null && initAgent.State.IsReady )
            {
                LoggedOnQueueMask |= (ushort)(1 << (queueIndex & 0x0F));
            }
        }
        internal void RaiseStateUpdateForAll()
        {
            lock( _lock )
            {
                foreach( int index in _stateTrackers.Keys )
                {
                    SpawnStateUpdateEvent(index);
                }
            }
        }
        internal void ResetQueues()
        {
            // Only the servicing mask is cleared; the logged-on mask stays, each tracker resets
            // its own queue state, and a StateUpdate is raised for each queue.
            ServicingQueueMask = ( 0x00 );

            lock( _lock )
            {
                foreach( int index in _stateTrackers.Keys )
                {
                    _stateTrackers[ index ].ResetQueueState();
                    SpawnStateUpdateEvent( index );
                }
            }
        }
        internal void RemoveQueue(int queueIndex)
        {
            lock( _lock )
            {
                if( _stateTrackers.ContainsKey( queueIndex ) )
                {
                    _stateTrackers.Remove( queueIndex );
                    // For index 3 this is ~0x0008, so both masks keep every bit except bit 3;
                    // nothing changes if the index had no tracker.
                    ushort mask = (ushort)~(1 << (queueIndex & 0x0F));
                    LoggedOnQueueMask = (ushort)( LoggedOnQueueMask & mask);
                    ServicingQueueMask = (ushort)( ServicingQueueMask & mask );
                }
            }
        }

        private bool IsBitSet(int queueIndex)
        {
            return ( ServicingQueueMask & ( 1 << ( queueIndex & 0x0F ) ) ) != 0;
        }

        public bool IsLoggedIn(int queueIndex)
        {
            return ( LoggedOnQueueMask & ( 1 << ( queueIndex & 0x0F ) ) ) != 0;
        }

        private bool UpdateOnQueueStatus(AgentStatusNode statusNode)
        {
            bool updated = false;
            if (statusNode.Extension != Extension)
            {
                return false;
            }
            // The node's logged-on mask replaces the local one before the loop, so IsLoggedIn
            // below reads the new values.
            LoggedOnQueueMask = statusNode.LoggedOnQueueMask;

            lock( _lock )
            {
                foreach( KeyValuePair<int, AgentStateTracker> entry in _stateTrackers )
                {
                    // Both calls run for every tracker, and a change from either one raises a
                    // single StateUpdate for that queue.
                    bool changed = entry.Value.TrySetServicing( IsLoggedIn( entry.Key ) );
                    changed |= entry.Value.UpdateState( statusNode );
                    if( changed )
                    {
                        SpawnStateUpdateEvent( entry.Key );
                        updated = true;
                    }
                }
            }

            return updated;
        }

        private void BuildStateTrackers()
        {
            lock( _lock )
            {
                _stateTrackers = new Dictionary<int, AgentStateTracker>();
            }
        }
        private void InitializeStateTrackers(InitialQueueAgent agent)
        {
            // A negative ActiveQueueIndex leaves the servicing mask at zero; otherwise the mask
            // holds exactly one bit.
            if (agent.ActiveQueueIndex >= 0)
            {
                ServicingQueueMask = (ushort)( 0x01 << ( agent.ActiveQueueIndex & 0x0F ) );
            }
        }

        private void AdjustStatusFromInitialAgent(InitialQueueAgent x, int index)
        {
            lock (_lock)
            {
                // Indexes without a tracker are ignored, which is why the Add methods create the
                // tracker first.
                if (_stateTrackers.TryGetValue(index, out AgentStateTracker tracker))
                {
                    tracker.ApplyState( x.State, x.LastStateChange );
                }
            }
        }

        private void SpawnServiceUpdateEvent()
        {
            AgentUpdateInfo info = new AgentUpdateInfo();

            if( ServiceUpdate != null )
            {
                // -1 is passed in place of a queue index because this event concerns the whole
                // servicing mask.
                info.SetQueueID( this, -1 );
                ServiceUpdate( this, info );
            }
        }

        private bool UpdateOnStatusAndLoggedQueue( AgentStatusNode statusNode )
        {
            bool updated = false;

            // ServiceUpdate fires only when the servicing mask actually changes.
            if( statusNode.ServicingQueueMask != ServicingQueueMask )
            {
                ServicingQueueMask = statusNode.ServicingQueueMask;
                SpawnServiceUpdateEvent();

                updated = true;
            }

            return updated;
        }

        public string GetActiveQueuesString(int index)
        {
            string result = string.Empty;

            // Returns empty unless queue index is serviced; otherwise it lists every serviced
            // queue, e.g. mask 0x0005 gives the names of queues 0 and 2 joined with ", ".
            if( ServicingQueueMask != 0 )
            {
                if( IsBitSet( index ) )
                {
                    string[] array = GetQueueStringNames( ServicingQueueMask );

                    for( int i = 0; i < array.Length; i += 1 )
                    {
                        string name = array[ i ];
                        if( !string.IsNullOrEmpty( result ) )
                        {
                            result += ", ";
                        }
                        result += name;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Shared by all agents and keyed by bit position 0 to 15; every bit set in a servicing
        /// mask must have an entry, or GetQueueStringNames throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, string> QueueNames = new Dictionary<int, string>();
        private string[] GetQueueStringNames(ushort servicingMask)
        {
            List<string> names = new List<string>();

            ushort mask = 0x01;
            // Walks the bits from low to high, so names come out in ascending queue order.
            for( int i = 0; i < 16; i += 1 )
            {
                if( ( servicingMask & mask ) != 0 )
                {
                    names.Add( QueueNames[ i ] );
                }
                mask = (ushort)( mask << 1 );
            }

            return names.ToArray();
        }

        public AgentStateTracker GetAgentStateTracker( int index )
        {
            lock( _lock )
            {
                // Returns null for an unknown index instead of throwing.
                return _stateTrackers.TryGetValue( index, out AgentStateTracker tracker ) ? tracker : null;
            }
        }

        private void SpawnStateUpdateEvent(int index)
        {
            AgentUpdateInfo info = new AgentUpdateInfo();

            // With no subscribers, nothing is raised.
            if (StateUpdate != null)
            {
                info.SetQueueID(this, index);
                StateUpdate(this, info);
            }
        }
    }
}
