/*
 * Loads a server configuration by probing several candidate addresses for one login at once and
 * keeping the first useful answer. Candidates come from the cached record for the login host (LAN,
 * WAN, host, then the split address list) or else from the login host alone. Each probe runs a
 * blocking load on the thread pool and registers its request in the shared list, so AbortRequests
 * can stop outstanding probes once one result qualifies. LoadConfig clears that list, then blocks
 * on the async search.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace App
{
    internal class ServerConfigLoader
    {
        /// <summary>
        /// Shared across instances: each constructor takes the current value as its id, then
        /// advances it by a fixed step.
        /// </summary>
        static int nextLoaderId;
        int loaderId;
        ServerRecordCache recordCache;
        readonly bool logRpcContents;
        List<ServerConfigRequest> requests = new List<ServerConfigRequest>();

        public ServerConfigLoader(ServerRecordCache recordCache, bool logRpcContents)
        {
            var id = nextLoaderId;
            nextLoaderId += ConstantTable.GetValue(25237);
            this.loaderId = id;
            this.recordCache = recordCache;
            this.logRpcContents = logRpcContents;
        }

        public bool LogRpcContents
        {
            get { return this.logRpcContents; }
        }

        public LoadResult LoadConfig(ServerLoginInfo loginInfo)
        {
            Trace.Instance.TraceInformation(string.Format(Strings.ReadString(100740), this.loaderId), new object[ConstantTable.GetValue(25221)]);
            // Clearing first limits AbortRequests to the probes started by this load.
            this.requests.Clear();
            Task<LoadResult> task = this.LoadConfigAsync(loginInfo, this.loaderId);
            // Blocks the caller until the search ends; the result is null if a probe threw.
            task.Wait();
            Trace.Instance.TraceInformation(string.Format(Strings.ReadString(100791), this.loaderId), new object[ConstantTable.GetValue(25225)]);
            return task.Result;
        }

        async Task<LoadResult> LoadConfigAsync(ServerLoginInfo loginInfo, int loaderId)
        {
            ServerRecord record = this.recordCache.FindRecord(loginInfo.Host);
            List<string> addresses = new List<string>();
            if (record != null)
            {
                // The insertion order here becomes the order of the Addresses list handed back
                // with a winning result.
                AddUniqueAddress(addresses, record.LanAddrV4);
                AddUniqueAddress(addresses, record.WanAddrV4);
                AddUniqueAddress(addresses, record.Host);
                if (!string.IsNullOrEmpty(record.IpAddrList))
                {
                    string addressList = record.IpAddrList;
                    // Builds a one-character separator array from table values, then splits the
                    // stored list and adds each selected part through the same filter.
                    char[] separators = new char[ConstantTable.GetValue(51778)];
                    separators[ConstantTable.GetValue(51782)] = (char)ConstantTable.GetValue(51786);
                    string[] parts = addressList.Split(separators);
                    for (int i = ConstantTable.GetValue(51790); i < parts.Length; i += ConstantTable.GetValue(51794))
                    {
                        string part = parts[i];
                        AddUniqueAddress(addresses, part);
                    }
                }
            }
            else
            {
                AddUniqueAddress(addresses, loginInfo.Host);
            }

            IEnumerable<Task<LoadResult>> probes = from host in addresses
                                                   select this.ProbeHostAsync(loaderId, host, loginInfo);
            // The LINQ query is lazy; ToList starts every probe at the same time.
            List<Task<LoadResult>> pending = probes.ToList();
            LoadResult firstResult = null;
            try
            {
                while (pending.Count > ConstantTable.GetValue(51822))
                {
                    // WhenAny yields whichever probe completes first; removing it lets the next
                    // pass wait only on the rest.
                    var finished = await Task.WhenAny(pending);
                    pending.Remove(finished);
                    // Awaiting a finished task rethrows its exception, which the catch below turns
                    // into a null result.
                    LoadResult result = await finished;
                    // A result code different from the table value ends the search: remaining
                    // requests are aborted and the candidate list is attached. Otherwise the
                    // earliest finished result is kept as a fallback.
                    if ((int)result.Result != ConstantTable.GetValue(51818))
                    {
                        this.AbortRequests();
                        result.Addresses = addresses;
                        return result;
                    }
                    if (firstResult == null)
                    {
                        firstResult = result;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError(string.Concat(string.Format(Strings.ReadString(153520), loaderId), ex.Message));
                Trace.Instance.TraceError(ex);
                return null;
            }
            // Reached only when no probe qualified; the fallback has no Addresses filled in.
            return firstResult;
        }

        /// <summary>
        /// Aborts every registered request, including ones that have already finished.
        /// </summary>
        public void AbortRequests()
        {
            foreach (ServerConfigRequest request in this.requests)
            {
                request.Abort();
            }
        }

        /// <summary>
        /// Skips null or empty entries, exact duplicates and one fixed resource string. Adding "a"
        /// twice leaves a single "a".
        /// </summary>
        public static void AddUniqueAddress(List<string> addresses, string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return;
            }
            if (addresses.Contains(address))
            {
                return;
            }
            if (Strings.ReadString(100725).Equals(address))
            {
                return;
            }
            addresses.Add(address);
        }

        async Task<LoadResult> ProbeHostAsync(int loaderId, string host, ServerLoginInfo loginInfo)
        {
            // Task.Run moves the synchronous Load onto the thread pool so the probes overlap.
            LoadResult result = await Task.Run(() =>
            {
                Trace.Instance.TraceInformation(string.Format(Strings.ReadString(153559), loaderId, host), new object[ConstantTable.GetValue(51834)]);
                LoadResult probe = new LoadResult();
                probe.Config = new ServerConfig();
                probe.Config.scRequest.LogContents = this.LogRpcContents;
                probe.Config.scRequest.SetQuickFail(ConstantTable.GetValue(51838) != 0);
                // Registered before Load runs, so an abort can interrupt it while in flight.
                this.requests.Add(probe.Config.scRequest);
                // Cloning lets each probe set its own host without changing the caller's login or
                // the other probes' logins.
                probe.LoginInfo = loginInfo.Clone();
                probe.LoginInfo.Host = host;
                probe.Result = probe.Config.Load(probe.LoginInfo);
                // The status text is the result's string form, replaced by a fixed message when
                // the link status matches the table value.
                string status = string.Concat(probe.Result);
                if ((int)probe.Config.scRequest.LinkStatusValue == ConstantTable.GetValue(51842))
                {
                    status = Strings.ReadString(153428);
                }
                Trace.Instance.TraceInformation(string.Format(Strings.ReadString(153606), loaderId, host, status), new object[ConstantTable.GetValue(51846)]);
                return probe;
            });
            return result;
        }

        /// <summary>
        /// Carries one probe's outcome: the loaded config, the login it used (with the probed host)
        /// and the invoke result.
        /// </summary>
        internal class LoadResult
        {
            public ServerConfig Config;
            public ServerLoginInfo LoginInfo;
            public InvokeResult Result;
            public List<string> Addresses;
        }
    }
}
