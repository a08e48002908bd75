/*
 * Runs SIP BLF probes against one or more hosts in parallel and returns the first successful
 * result, or the best failed one if none succeeds. StartServerBatch resets the shared probe list
 * and cancel flag, then blocks on StartBatch. StartBatch parses two regCode values from the
 * parameter string, builds one "host|port|localPort" payload per unique host and starts RunTest
 * for each. Each RunTest registers its SipBlfProbe in _liveList under the lock, so CancelBatch can
 * mark every live probe cancelled once a winner appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Fensatix.Utility;
using App;

namespace Fensatix.Interact.Server
{
    public class BatchTesterSip
    {
        /// <summary>
        /// Incremented once per StartServerBatch call and used only to tag trace lines of that
        /// batch.
        /// </summary>
        private int _batchId;
        private readonly string _serverAddressConfigured;
        private string _parameters;
        private readonly List<string> _hostList;
        private readonly string _blfPort;
        public const string BlockedPorts = " (blocked)";
        /// <summary>
        /// Serves as the lock for itself and for _batchCancelled, so a probe added after
        /// cancellation still sees the flag.
        /// </summary>
        private List<SipBlfProbe> _liveList = new List<SipBlfProbe>();
        private bool _batchCancelled;

        public BatchTesterSip(string serverAddress, string _parameters, List<string> hostList, string blfPort)
        {
            _serverAddressConfigured = serverAddress;
            this._parameters = _parameters;
            _hostList = hostList;
            _blfPort = blfPort;
        }

        public BatchResultSip StartServerBatch()
        {
            int id = _batchId++;
            Trace.Instance.TraceInformation(String.Format("StartServerBatch Start Batch: {0}...", id));
            // Both resets happen under one lock so a CancelBatch from the previous run cannot
            // interleave with them.
            lock (_liveList)
            {
                _liveList.Clear();
                _batchCancelled = false;
            }
            // Blocks the caller until every probe finishes, or until the first success returns
            // early.
            Task<BatchResultSip> task = StartBatch(id);
            task.Wait();
            Trace.Instance.TraceInformation(String.Format("StartServerBatch End Batch: {0}...", id));
            return task.Result;
        }

        private bool ResultIsPass(BatchResultSip result)
        {
            if (string.IsNullOrEmpty(_serverAddressConfigured))
            {
                return true;
            }
            if (!result.success)
            {
                return false;
            }
            if (string.Equals(_serverAddressConfigured, result.addr))
            {
                return true;
            }
            result.parameters = result.parameters.Replace(_serverAddressConfigured, result.addr);
            return true;
        }

        private async Task<BatchResultSip> StartBatch(int batchId)
        {
            // Needs chal, lid and two regCode keys in that order. The greedy .* before the first
            // regCode makes regCode1 the next-to-last regCode and regCode2 the last; with
            // "chal=a&lid=b&regCode=5060&regCode=5070", regCode1 is 5060 and regCode2 is 5070.
            Match match = Regex.Match(_parameters, @"chal=(?<chal>[^&]*).*lid=(?<lid>[^&]*).*regCode=(?<regCode1>[^&]*).*regCode=(?<regCode2>[^&]*)");

            if (!match.Success)
            {
                Trace.Instance.TraceWarning($"Payload Invalid [{batchId}]");
                return null;
            }

            string regCode1 = match.Groups["regCode1"].Value;
            string regCode2 = match.Groups["regCode2"].Value;

            if (string.IsNullOrEmpty(regCode1) || string.IsNullOrEmpty(regCode2))
            {
                Trace.Instance.TraceWarning($"Payload regCode Invalid [{batchId}]");
                return null;
            }

            List<string> hosts = new List<string>();

            // With the host list "h1","h1","h2", only two payloads remain, "h1|5070|5060" and
            // "h2|5070|5060". regCode2 becomes the remote port and regCode1 the local port in
            // RunTest.
            if (_hostList != null)
            {
                foreach (string host in _hostList)
                {
                    AddUniqueHost(hosts, $"{host}|{regCode2}|{regCode1}");
                }
            }
            else
            {
                AddUniqueHost(hosts, $"{_serverAddressConfigured}|{regCode2}|{regCode1}");
            }

            // ToList starts every RunTest at once; the lazy Select alone would start nothing until
            // enumerated.
            IEnumerable<Task<BatchResultSip>> runningBatch = hosts.Select(host => RunTest(batchId, host));
            List<Task<BatchResultSip>> runningTasks = runningBatch.ToList();

            BatchResultSip mostActive = null;

            try
            {
                // Removing each finished task stops WhenAny from returning the same task again.
                while (runningTasks.Count > 0)
                {
                    var completed = await Task.WhenAny(runningTasks);
                    runningTasks.Remove(completed);
                    // Awaiting the finished task rethrows its exception, which the catch below
                    // turns into a null result.
                    BatchResultSip localTask = await completed;
                    if (localTask.success)
                    {
                        CancelBatch();
                        return localTask;
                    }
                    // Keeps the first failure seen, replaced only by a later one whose SipResult
                    // is true while the kept one's is false.
                    if (mostActive == null || (localTask.SipResult && !mostActive.SipResult))
                    {
                        mostActive = localTask;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.Instance.TraceError($"Failed during batched run [batch: {batchId}]" + e.Message);
                Trace.Instance.TraceError(e);
                return null;
            }

            // Null when no host produced a payload, since the loop never ran.
            return mostActive;
        }

        /// <summary>
        /// Sets the flag as well as cancelling current probes, so probes RunTest registers later
        /// start out cancelled.
        /// </summary>
        public void CancelBatch()
        {
            lock (_liveList)
            {
                _batchCancelled = true;
                foreach (SipBlfProbe live in _liveList)
                {
                    live.Cancelled = true;
                }
            }
        }

        /// <summary>
        /// Removes empty and repeated payloads so no host is probed twice in one batch.
        /// </summary>
        private static void AddUniqueHost(List<string> hosts, string host)
        {
            if (string.IsNullOrEmpty(host)) { return; }
            if (hosts.Contains(host)) { return; }
            if ("null".Equals(host)) { return; }

            hosts.Add(host);
        }

        private async Task<BatchResultSip> RunTest(int batchId, string payload)
        {
            return await Task.Run(() =>
            {
                Trace.Instance.TraceInformation(string.Format("Starting Test Run [{0}:{1}]", batchId, payload));
                BatchResultSip result = new BatchResultSip();
                // A result returned at this point or the next check keeps success false, so
                // StartBatch treats it as a failure.
                if (string.IsNullOrEmpty(payload)) { return result; }

                string[] parts = payload.Split('|');
                if (parts == null || parts.Length < 3) { return result; }

                result.addr = parts[0];
                result.port = parts[1];
                result.LocalPort = parts[2];
                result.parameters = this._parameters;
                result.portBlf = this._blfPort;

                SipBlfProbe r = new SipBlfProbe(result.addr, result.port, result.portBlf, result.LocalPort);
                // Checking the flag and adding the probe under one lock means a probe is either
                // cancelled here or reached by CancelBatch's loop.
                lock (_liveList)
                {
                    if (_batchCancelled)
                    {
                        r.Cancelled = true;
                    }
                    _liveList.Add(r);
                }
                // Runs synchronously on the pool thread that Task.Run supplied.
                result.success = r.Run();
                result.LocalAddress = r.LocalAddress;
                result.SipResult = r.SipResult;
                string reason = String.Format("ServerAddr:{0}:{1}",
                    result.SipResult, result.success);
                // A cancelled probe still returns its result; only the trace reason changes.
                if (r.Cancelled)
                {
                    reason = "Cancelled";
                }

                Trace.Instance.TraceInformation(string.Format("Finished Test Run [{0}:{1}:{2}]", batchId, payload, reason));
                return result;
            });
        }

        /// <summary>
        /// Carries one probe's outcome. success picks the winning result, and SipResult ranks
        /// failed ones.
        /// </summary>
        public class BatchResultSip
        {
            public bool success;

            public string addr;
            public string port;
            internal string LocalPort;
            public string parameters;
            public string portBlf;
            private string _LocalAddress;
            private bool _SipResult;

            public string LocalAddress
            {
                get
                {
                    return _LocalAddress;
                }
                internal set
                {
                    _LocalAddress = value;
                }
            }

            public bool SipResult
            {
                get
                {
                    return _SipResult;
                }
                internal set
                {
                    _SipResult = value;
                }
            }
        }
    }
}
