/*
 * Fetches the ACD queue status from the server and turns the reply into a list of queue records
 * with their agents. Authenticate calls Initialize, which sets the request URL and a fresh
 * QueueInfo list, then invokes the request under the GetAcdStatus key. generateObjects decodes the
 * reply bytes, reads the acdStatus value and hands it to generateACDStatus. That method reads one
 * record per pass, builds each queue with processACDSatus and adds it to QueueInfo. QueueInfo is
 * shared state that is filled while parsing, so Initialize must run before each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server {
    public class AcdStatusRequest : RPCServerRequest {
        private const string REQUEST = "/rpc/acd/acdStatus.rpc";
        private const string ACDSTATUS = "acdStatus";
        private const string GETACDSTATUSKEY = "GetAcdStatus";
        private const int REQUEST_TIMEOUT = 150000;
        private const int ROW_LENGTH = 1;           // one { } record per queue
        private const int FAILURE_COUNT = 0;        // no queue read means the request failed
        private const int WIDTH_OF_RECORD = 11;     // a queue record carries more keys than this
        protected override int Timeout {
            get { return REQUEST_TIMEOUT; }
        }
        private List<InitialQueueInfo> m_queueInfo = null;
        public List<InitialQueueInfo> QueueInfo {
            get { return m_queueInfo; }

            set { m_queueInfo = value; }
        }

        public AcdStatusRequest() {
        }

        public override bool Initialize(ServerLoginInfo serverInfo) {
            InvokeURL = REQUEST;
            if (QueueInfo != null) {
                QueueInfo = null;
            }
            // Each Initialize starts an empty list, so queues from an earlier request are not
            // kept.
            QueueInfo = new List<InitialQueueInfo>();
            return base.Initialize(serverInfo);
        }

        /// <summary>
        /// Requests the current ACD queue status from the Interact Server.
        /// </summary>
        /// <param name="serverInfo">The serverInfo to request the status from.</param> 
        internal InvokeResult Authenticate(ServerLoginInfo serverInfo, AuthenticationErrorHandler errorDelegate) {
            // BAD_PARAMETERS is returned if Initialize fails, and the request is then never sent.
            InvokeResult result = InvokeResult.BAD_PARAMETERS;

            if (Initialize(serverInfo)) {
                RequestKey = GETACDSTATUSKEY;
                result = Invoke(errorDelegate);
            }

            return result;
        }

        protected override bool generateObjects(byte[] bytes) {
            bool issuccess = false;

            // The reply is decoded as UTF-8 and then parsed as key/value pairs.
            string input = Encoding.UTF8.GetString(bytes);

            Dictionary<String, String> responseValues = FormParameters(ref input);

            if (responseValues != null && responseValues.ContainsKey(ACDSTATUS)) {
                // The reply is accepted only if it has exactly two entries, one of them acdStatus.
                // Any other shape leaves issuccess false.
                if (responseValues.Count == 2) {
                    String response = removeQuotes(responseValues[ACDSTATUS]);
                    issuccess = generateACDStatus(response);
                }
            }

            return issuccess;
        }

        private bool generateACDStatus(string statusData) {
            // getRecordCount sets how many passes are made, and each pass reads ROW_LENGTH (one)
            // record.
            int rows = getRecordCount(statusData);
            for (int currRow = 0; currRow < rows; currRow += ROW_LENGTH) {

                // statusData is passed by ref, so each call can move on through the string to the
                // next record. A null result is skipped and adds nothing.
                Dictionary<String, String> responseValues = FormParameters(ref statusData);
                if (responseValues != null) {
                    InitialQueueInfo queue = processACDSatus(responseValues);
                    QueueInfo.Add(queue);
                }
            }

            return QueueInfo.Count > FAILURE_COUNT;
        }


        private InitialQueueInfo processACDSatus(Dictionary<String, String> recordValues) {
            InitialQueueInfo queueinfo = null;
            if (recordValues != null) {
                // A record needs at least 12 entries (more than WIDTH_OF_RECORD, 11). With fewer,
                // the method returns null.
                if (recordValues.Count > WIDTH_OF_RECORD) {
                    InitialQueueAgent[] queueAgents = null;
                    queueinfo = new InitialQueueInfo();
                    string[] agentoids = generateStringArray(recordValues[Constants.AGENT_ID]);
                    // The agent fields are parallel lists that are indexed by each agent's
                    // position in the id list. The third id pairs with the third extension, name,
                    // specialty, state, state time and call count.
                    if (agentoids != null && agentoids.Length > 0) {
                        string[] agentextensions = generateStringArray(recordValues[Constants.AGENT_EXTENSION]);
                        string[] agentnames = generateStringArray(recordValues[Constants.AGENT_NAME]);
                        string[] agentspecs = generateStringArray(recordValues[Constants.AGENT_SPECIALTIES]);


                        int[] states = generateIntArray(recordValues[Constants.AGENT_STATE]);
                        long[] statetime = generateLongArray(recordValues[Constants.AGENT_STATE_TIME]);
                        short[] numcalls = generateShortArray(recordValues[Constants.AGENT_NUM_CALLS]);

                        queueAgents = new InitialQueueAgent[agentoids.Length];
                        for (int i = 0; i < agentoids.Length; i++) {
                            queueAgents[i] = InitialQueueAgent.createQueueAgent(agentoids[i], agentextensions[i], agentnames[i], agentspecs[i], parseAgentState((AgentStateEnum)states[i], BusyReasonEnum.NA), statetime[i], numcalls[i]);
                        }
                    }
                    else {
                        // A queue with no agents gets an empty array, not null.
                        queueAgents = new InitialQueueAgent[0];
                    }
                    // the queue's BLF node, from the call queues of the server configuration
                    CallQueue configured = FensatixServerImpl.Instance.Config?.GetObjects(ServerConfigEnums.CallQueues)?.OfType<CallQueue>()
                        .FirstOrDefault(q => q.Extension == recordValues[Constants.QUEUE_EXTENSION].Trim());
                    CallQueue queue = new CallQueue(Extension.Parse(recordValues[Constants.QUEUE_EXTENSION]), recordValues[Constants.QUEUE_NAME], configured?.BLF.ToString() ?? "", "");
                    QueueDistAlgo algorithm = QueueDistAlgo.createQueueDistAlgo(recordValues[Constants.QUEUE_ALGORITHM], recordValues[Constants.QUEUE_ALGORITHM_PARAMS], recordValues[Constants.QUEUE_EXTENSION]);
                    
                    // The queue id must parse as an int, or int.Parse throws.
                    queueinfo = InitialQueueInfo.createInitialQueueInfo(int.Parse(recordValues[Constants.QUEUE_ID]), algorithm, queue, queueAgents);
                }
            }
            return queueinfo;
        }

        private static AgentState parseAgentState(AgentStateEnum state, BusyReasonEnum reason) {
            return new AgentState(state, reason);
        }
    }
}
