/*
 * Keeps one shared view of the phone system's call queues: a state per queue keyed by BLFID, one
 * agent object per extension, and a map from agent BLF IDs back to extensions. Initialize reads
 * the ACD status from the server to build the queues and their agents, and Reload later folds a
 * fresh ACD status into that state. Agent and queue BLF events and PFK updates then change the
 * states in place, and each change is raised through QueueUpdate. Alarm state is worked out from
 * the queues and sent to the Phone only when it flips. Reload does nothing until Initialize has
 * run, and Initialize reads Phone.QueueAlarms and CurrentUser.Extension, so both must be set
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.Server
{
    public sealed class QueueManager
    {
        /// <summary>
        /// The one shared instance; with the constructor private, every caller works on the same
        /// maps and agents.
        /// </summary>
        public static readonly QueueManager Instance = new QueueManager();
        private QueueManager()
        {
            // Being sorted by BLFID, the queue lists returned below come out in key order.
            queueManagementDictionaryMap = new SortedDictionary<BLFID, QueueManagementInfo>();
            QueueAgents = new Dictionary<string, QueueAgent>();
            AgentBLFToExtMap = new Dictionary<BLFID, string>();
        }
        #region Queue Event Notification
        /// <summary>
        /// Raised with this manager as sender and the queue that changed, through
        /// OnCallQueueStatusChange.
        /// </summary>
        public event QueueUpdateHandler QueueUpdate;
        #endregion
        #region Initialization Status
        /// <summary>
        /// Set only at the end of Initialize; Reload checks it.
        /// </summary>
        private bool Initialized
        {
            get;
            set;
        }
        #endregion
        #region Current User
        public User CurrentUser
        {
            get;
            set;
        }
        #endregion Current User
        #region Queue State
        /// <summary>
        /// Each read builds a new list from the map, so callers can keep or change it without
        /// touching the map.
        /// </summary>
        public List<QueueManagementInfo> VisibleQueues
        {
            get
            {
                return queueManagementDictionaryMap.Values.ToList().FindAll(q => q.IsVisible);
            }
        }
        public List<QueueManagementInfo> SupervisorQueues
        {
            get
            {
                return queueManagementDictionaryMap.Values.ToList().FindAll(q => q.IsSupervisorQueue);
            }
        }
        public List<QueueManagementInfo> AgentQueues
        {
            get
            {
                return queueManagementDictionaryMap.Values.ToList().FindAll(q => q.IsAgentQueue);
            }
        }
        /// <summary>
        /// Set by Initialize; QueueLogin searches it for the appearance whose BLFID matches a
        /// queue.
        /// </summary>
        public List<RingAppearance> QueueAppearances
        {
            get;
            set;
        }
        public List<RingAppearance> ACDAppearances
        {
            get;
            set;
        }
        private SortedDictionary<BLFID, QueueManagementInfo> queueManagementDictionaryMap
        {
            get;
            set;
        }
        /// <summary>
        /// Keyed by extension; an agent serving several queues is a single QueueAgent object added
        /// to each of those queues.
        /// </summary>
        private Dictionary<string, QueueAgent> QueueAgents
        {
            get;
            set;
        }
        /// <summary>
        /// Filled by AgentBlfUpdate when a node carries a known extension, so later nodes with only
        /// an ID can still reach their agent.
        /// </summary>
        private Dictionary<BLFID, string> AgentBLFToExtMap
        {
            get;
            set;
        }
        /// <summary>
        /// While false, HandleAlarmStateChange treats the queues as not alarming.
        /// </summary>
        private bool statusBarVisible;
        public Phone.Phone Phone
        {
            get;
            set;
        }
        /// <summary>
        /// Last alarm state sent to the phone; the phone is only called when the new state differs
        /// from this.
        /// </summary>
        private bool queueAlarming = false;
        #endregion
        public void SetStatusBarVisible(bool value)
        {
            statusBarVisible = value;
            // Showing or hiding the status bar changes whether any alarm counts, so the alarm
            // state is worked out again at once.
            HandleAlarmStateChange();
        }
        public void Reset()
        {
            // Agents and queue states stay in their maps; only each agent's own queue list is
            // reset.
            foreach (QueueAgent agent in QueueAgents.Values)
                agent.ResetQueues();
        }
        /// <summary>
        /// Refresh queue information from the server
        /// </summary>
        public void Reload()
        {
            if (Initialized)
            {
                FensatixServer sr = ServerManager.Instance.Server;
                AcdStatusRequest asr = new AcdStatusRequest();
                // SetQueueList reads asr.QueueInfo after Invoke returns, as filled in by the
                // authenticated request.
                sr.Invoke(delegate (AuthenticationErrorHandler aeh)
                {
                    InvokeResult ir = asr.Authenticate(sr.Credentials, aeh);
                }
                );
                SetQueueList(asr.QueueInfo);
            }
        }
        public void Initialize(List<RingAppearance> queueAppearanceList, List<RingAppearance> acdAppearanceList)
        {
            // Steps run in order: languages, appearances, ACD status, rebuild of the queue map,
            // alarm table, then the Initialized flag.
            FensatixServer sr = ServerManager.Instance.Server;
            object[] languages = sr.Config.GetObjects(ServerConfigEnums.Languages);
            this.QueueAppearances = queueAppearanceList;
            AcdStatusRequest asr = new AcdStatusRequest();
            sr.Invoke(delegate (AuthenticationErrorHandler aeh)
            {
                InvokeResult ir = asr.Authenticate(sr.Credentials, aeh);
            }
            );
            List<InitialQueueInfo> l = asr.QueueInfo;
            if (queueManagementDictionaryMap != null)
            {
                // Queue states are rebuilt from nothing, but QueueAgents is not cleared, so agents
                // already known are reused and get the queues added again.
                queueManagementDictionaryMap.Clear();
                AddNewQueuesToQueueStatusMap(l, languages, this.QueueAppearances);
            }
            this.ACDAppearances = acdAppearanceList;
            // Maps a PFK index to its alarm; QueuePfkUpdate uses it to find the queue behind an
            // alarm update.
            this.queueAlarms = this.Phone.QueueAlarms;
            Initialized = true;
        }
        internal void NotifyAllQueues()
        {
            // Every queue is raised before any agent, so views see the queues before their agents'
            // states.
            foreach (QueueManagementInfo queue in queueManagementDictionaryMap.Values)
                OnCallQueueStatusChange(queue);
            foreach (QueueAgent agent in QueueAgents.Values)
                agent.RaiseStateUpdateForAll();
        }
        /// <summary>
        /// Sends the current state of a queue and its agents to a newly shown agent list.
        /// </summary>
        public void AddQueueAndAgentEvents(object sender, int queueIndex)
        {
            // Matches on queue.Id, not on BLFID; sender is not used.
            foreach (QueueManagementInfo queue in queueManagementDictionaryMap.Values)
            {
                if (queue.Id != queueIndex)
                    continue;
                OnCallQueueStatusChange(queue);
                foreach (QueueAgent agent in queue.Agents)
                    agent.RaiseStateUpdateForAll();
            }
        }
        /// <summary>
        /// First pass creates the queue states, and second pass attaches agents, so a queue whose
        /// state could not be built gets no agents. With a repeated BLFID, the first entry's state
        /// is kept and the agents of both entries are attached to it.
        /// </summary>
        private void AddNewQueuesToQueueStatusMap(List<InitialQueueInfo> queueList, object[] languages, List<RingAppearance> queueAppearances)
        {
            QueueManagementInfo queueInfo;
            foreach (InitialQueueInfo info in queueList)
            {
                if (!queueManagementDictionaryMap.ContainsKey(info.BLFID))
                {
                    queueInfo = BuildNewQueueState(info, languages, CurrentUser.Extension);

                    if (queueInfo != null)
                    {
                        queueManagementDictionaryMap.Add(queueInfo.BLFID, queueInfo);
                    }
                }
                // QueueNames is static and only ever added to here, so the first name seen for an
                // ID stays.
                if (!Fensatix.Interact.Data.QueueAgent.QueueNames.ContainsKey(info.ID))
                {
                    Fensatix.Interact.Data.QueueAgent.QueueNames.Add(info.ID, info.Queue.Name);
                }
            }
            foreach (InitialQueueInfo info in queueList)
            {
                if (queueManagementDictionaryMap.ContainsKey(info.BLFID))
                {
                    queueInfo = queueManagementDictionaryMap[info.BLFID];
                    if (info.Agents != null)
                    {
                        if (info.Agents.Count() > 0)
                        {
                            foreach (InitialQueueAgent qa in info.Agents)
                            {
                                if (!QueueAgents.ContainsKey(qa.Extension))
                                {
                                    // The first queue that lists an extension creates its agent;
                                    // later queues add themselves to that same object.
                                    QueueAgents[qa.Extension] = new QueueAgent(qa);
                                }
                                QueueAgents[qa.Extension].AddLoggedOnQueue(qa, queueInfo.ID);
                                queueInfo.AddAgent(QueueAgents[qa.Extension]);
                            }
                        }
                    }
                    // Counted even when the queue has no agents, so the logged-in count is set for
                    // every queue built.
                    queueInfo.RecountAgentsLoggedIn();
                }
            }
        }
        /// <summary>
        /// For a known queue with agents, the state is rebuilt. For a known queue with an empty
        /// agent list, the queue is dropped when the user is an agent of it and it is not a
        /// supervisor queue. A null agent list leaves the queue as it is, and an unknown queue is
        /// added without agents. No QueueUpdate is raised here.
        /// </summary>
        private void SetQueueList(List<InitialQueueInfo> queueList)
        {
            object[] l = Server.ServerManager.Instance.Server.Config.GetObjects(ServerConfigEnums.Languages);

            QueueManagementInfo queueInfo = null;
            foreach (InitialQueueInfo info in queueList)
            {
                if (queueManagementDictionaryMap.ContainsKey(info.BLFID))
                {
                    if (info.Agents != null)
                    {
                        if (info.Agents.Count() > 0)
                        {
                            // Taken before RemoveAgentsFromQueue deletes the entry, so the
                            // waiting-call values survive the rebuild.
                            var known = queueManagementDictionaryMap[info.BLFID].Values;
                            RemoveAgentsFromQueue(info);

                            // If the builder returns null, the queue stays out of the map, though
                            // its agents below still get the queue ID.
                            queueInfo = BuildNewQueueState(info, l, CurrentUser.Extension);
                            if (queueInfo != null)
                            {
                                // the waiting calls come with the BLF status, not with the ACD status: keep them
                                queueInfo.Values = known;
                                queueManagementDictionaryMap.Add(queueInfo.BLFID, queueInfo);
                            }
                            foreach (InitialQueueAgent qa in info.Agents)
                            {
                                // A new agent is logged on to the queue; an agent already known
                                // has the queue added as one it services.
                                if (!QueueAgents.ContainsKey(qa.Extension))
                                {
                                    QueueAgents[qa.Extension] = new QueueAgent(qa);
                                    QueueAgents[qa.Extension].AddLoggedOnQueue(qa, info.ID);
                                }
                                else
                                {
                                    QueueAgents[qa.Extension].AddServicingQueue(qa, info.ID);
                                }

                                if (queueInfo != null)
                                {
                                    queueInfo.AddAgent(QueueAgents[qa.Extension]);
                                }
                            }
                            if (queueInfo != null)
                            {
                                queueInfo.RecountAgentsLoggedIn();
                            }
                        }
                        else
                        {
                            if (QueueAgents.ContainsKey(CurrentUser.Extension))
                            {
                                // IsSupervisor keeps the queue in place even when the user is no
                                // longer listed as its agent.
                                if (!queueManagementDictionaryMap[info.BLFID].IsSupervisor)
                                {
                                    QueueAgents[CurrentUser.Extension].RemoveQueue(info.ID);
                                    queueManagementDictionaryMap.Remove(info.BLFID);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Added without agents or a recount, unlike the initial load.
                    queueInfo = BuildNewQueueState(info, l, CurrentUser.Extension);
                    if (queueInfo != null)
                    {
                        queueManagementDictionaryMap.Add(queueInfo.BLFID, queueInfo);
                    }
                }
            }
            // Only agents are refreshed here; queue views learn of changes from later BLF or PFK
            // events.
            foreach (QueueAgent qa in QueueAgents.Values)
                qa.RaiseStateUpdateForAll();
        }
        /// <summary>
        /// Build the state of a queue from its initial information: the current user is an agent
        /// of the queue when its extension is among the queue's agents.
        /// </summary>
        private QueueManagementInfo BuildNewQueueState(InitialQueueInfo info, object[] languages, string extension)
        {
            // A queue without CallQueue is never built, and callers skip a null result.
            if (info == null || info.CallQueue == null)
                return null;
            bool isAgent = info.Agents != null && info.Agents.Any(agent => agent.Extension == extension);
            QueueManagementInfo queueInfo = new QueueManagementInfo(info, Phone != null && Phone.IsSoftphone);
            queueInfo.IsAgent = isAgent;
            // Example: the agents list holds extension "201" with a LoggedOut state and the user
            // is "201", so IsAgent is true and LoggedIn false. A null state also counts as not
            // logged in.
            queueInfo.LoggedIn = isAgent && info.Agents.Any(agent => agent.Extension == extension && agent.State != null && agent.State.RawState != AgentStateEnum.LoggedOut);
            return queueInfo;
        }
        private void RemoveAgentsFromQueue(InitialQueueInfo queueToRemove)
        {
            // The queue ID is taken from every agent, not only the agents listed for this queue,
            // and then the queue leaves the map.
            foreach (QueueAgent qa in QueueAgents.Values)
            {
                qa.RemoveQueue(queueToRemove.ID);
            }
            queueManagementDictionaryMap.Remove(queueToRemove.BLFID);
        }
        private void OnCallQueueStatusChange(QueueManagementInfo queue)
        {
            // With no subscribers, nothing is raised.
            if (QueueUpdate != null)
            {
                QueueUpdate(this, queue);
            }
        }
        #region BLF Events
        public void AgentBlfUpdate(object sender, BLFStatusEventArgs e)
        {
            if ((e != null) && (e.HasStatus))
            {
                // Only agent nodes with a non-null ID reach this loop (see GetAgents).
                foreach (AgentStatusNode node in GetAgents(e.Nodes))
                {
                    QueueAgent qAgent;
                    if (!String.IsNullOrEmpty(node.Extension))
                    {
                        // With a known extension, the agent is updated, its BLF ID is recorded and
                        // its queues are recounted and raised.
                        if (QueueAgents.TryGetValue(node.Extension, out qAgent))
                        {
                            if (qAgent != null)
                                qAgent.Update(node);
                            AgentBLFToExtMap[node.ID] = node.Extension;
                            UpdateAgentQueues(node);
                            continue;
                        }
                    }
                    string AgentExt;
                    // Nodes without a known extension fall back to the BLF ID mapping; this path
                    // updates the agent but raises no queue event.
                    if (AgentBLFToExtMap.TryGetValue(node.ID, out AgentExt))
                    {
                        // The null guard keeps a null key away from TryGetValue, which would
                        // throw.
                        if (QueueAgents.TryGetValue(AgentExt ?? string.Empty, out qAgent))
                        {
                            if (qAgent != null)
                                qAgent.Update(node);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The queues of an agent's node: their logged in agents, and whether the current user is logged in to them.
        /// </summary>
        private void UpdateAgentQueues(AgentStatusNode node)
        {
            foreach (QueueManagementInfo queue in queueManagementDictionaryMap.Values)
            {
                // Every queue listing this agent is recounted and raised, whether or not the node
                // is the current user.
                if (queue.Agents.Exists(agent => agent.Extension == node.Extension))
                {
                    if (CurrentUser != null && node.Extension == CurrentUser.Extension)
                    {
                        // The bit is the queue Id's low four bits. Example: Id 18 gives 18 & 0x0F
                        // = 2, so bit value 4 is tested, and mask 0b0101 means logged in. Ids that
                        // differ by 16 read the same bit.
                        queue.LoggedIn = (node.LoggedOnQueueMask & (1 << (queue.Id & 0x0F))) != 0;
                        // 0 when the node has no agent state or IsReady is false; otherwise
                        // BusyReason cast to int.
                        CurrentBusyReason = node.AgentState == null || !node.AgentState.IsReady ? 0 : (int)node.AgentState.BusyReason;
                    }
                    queue.RecountAgentsLoggedIn();
                    OnCallQueueStatusChange(queue);
                }
            }
        }
        private static IEnumerable<AgentStatusNode> GetAgents(IEnumerable<StatusNode> Nodes)
        {
            // Non-agent nodes become null through the cast and are dropped with nodes lacking an
            // ID. Evaluation is lazy, once per enumeration.
            return Nodes.Select(node => node as AgentStatusNode).Where(node => node != null && node.ID != null);
        }
        public void QueueBLFUpdate(object sender, BLFStatusEventArgs e)
        {
            if (e != null)
            {
                if (e.HasStatus)
                {
                    foreach(StatusNode node in e.Nodes)
                    {
                        if (node is QueueStatusNode)
                        {
                            QueueStatusNode qn = node as QueueStatusNode;
                            // The node's ID is the queue's BLFID key. Unknown or hidden queues are
                            // ignored, and an event is raised only when ApplyStatusNode reports a
                            // change.
                            if (queueManagementDictionaryMap.ContainsKey(qn.ID))
                            {
                                if (queueManagementDictionaryMap[qn.ID].IsVisible)
                                {
                                    QueueManagementInfo queue = queueManagementDictionaryMap[qn.ID];
                                    if (queue.ApplyStatusNode(qn))
                                    {
                                        OnCallQueueStatusChange(queue);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        public void QueuePfkUpdate(object sender, QueuePfkInfo queuePfkInfo)
        {
            if (queuePfkInfo == null)
            {
                return;
            }
            string queueBlfId = null;
            // A queue appearance gives the BLFID directly; otherwise an alarm update is matched
            // through the alarm table by its PF index.
            if (queuePfkInfo.QueueAppr != null)
            {
                queueBlfId = queuePfkInfo.QueueAppr.BLFID;
            }
            else if (queuePfkInfo.AlarmUpdate != null)
            {
                int id = queuePfkInfo.AlarmUpdate.PfIndex;
                if (queueAlarms.ContainsKey(id))
                {
                    queueBlfId = queueAlarms[id].BLFID;
                }
            }
            if (!string.IsNullOrEmpty(queueBlfId))
            {
                BLFID queueBfid = new BLFID(queueBlfId);
                if (queueManagementDictionaryMap.ContainsKey(queueBfid))
                {
                    QueueManagementInfo queue = queueManagementDictionaryMap[queueBfid];
                    // The event and the alarm check both run only when ApplyPfkInfo reports a
                    // change.
                    if (queue.ApplyPfkInfo(queuePfkInfo))
                    {
                        OnCallQueueStatusChange(queue);
                        HandleAlarmStateChange();
                    }
                }
            }
        }
        /// <summary>
        /// Filled from Phone.QueueAlarms in Initialize; keyed by PF index.
        /// </summary>
        private Dictionary<int, QueueAlarm> queueAlarms;
        #endregion
        #region Alarms
        public void HandleAlarmStateChange()
        {
            bool alarming = false;
            // Alarming needs a visible status bar and at least one queue with an alarm update, an
            // active alarm and a pending call; the first such queue ends the search.
            if (statusBarVisible)
            {
                foreach (QueueManagementInfo info in queueManagementDictionaryMap.Values)
                {
                    if (info.QueueAlarmUpdate != null)
                    {
                        if (info.ActiveAlarm)
                            if (info.HasPendingCall)
                            {
                                alarming = true;
                                break;
                            }
                    }
                }
            }
            if (alarming != queueAlarming)
            {
                // The new state is recorded even with no phone set, so it is not sent later unless
                // it flips again.
                queueAlarming = alarming;
                Phone.Phone p = this.Phone;
                if (p == null)
                    return;
                p.SetQueueStatusAlarming(queueAlarming);
            }
        }
        #endregion
        /// <summary>
        /// The busy reason of the current user's agent, as the server last sent it (0: none).
        /// </summary>
        public int CurrentBusyReason
        {
            // Set only in UpdateAgentQueues, from the current user's agent node.
            get; private set;
        }
        /// <summary>
        /// Log the user in to or out of a queue, on the queue's appearance.
        /// </summary>
        public void QueueLogin(QueueManagementInfo queueInfo, bool login)
        {
            // Each appearance's BLFID string is turned into a BLFID to compare with the queue's.
            // With no match, no appearances or no phone, nothing is sent.
            RingAppearance appearance = QueueAppearances?.Find(a => new BLFID(a.BLFID).Equals(queueInfo.BLFID));
            if (appearance != null && Phone != null)
                Phone.QueueLogin(appearance.ID, login);
        }
        public void AnswerQueue(QueueManagementInfo queueInfo)
        {
            // Shows the localized AnswerQueue message box before dialing the queue's extension.
            Language.BeginResolveMessageBox(ServerManager.Instance.MainWindow, Language.LocalizedStringMessageBox("QueueManager", MessageBoxEnums.AnswerQueue));
            Phone.Dial(queueInfo.Queue.Extension);
        }
    }
}
