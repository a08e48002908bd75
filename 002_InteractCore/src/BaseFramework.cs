/*
 * Launches, reuses and stops an external softphone process for a Windows Forms client, and holds a
 * few server-communication and cleanup helpers. LaunchSoftphone runs a fixed chain of checks
 * (softphone license, login host, installation, upgrade, executable). It then takes the address,
 * local address and parameters from the server's SIP batch, writes the parameters to a kill.txt
 * file, chooses a numeric port, trims old crash reports and builds a positional argument string.
 * StartSoftphoneProcess either hands back a running softphone or starts a new one with redirected
 * output, and the ErrorCode it sets by ref becomes LaunchSoftphone's result. The remaining methods
 * log network interfaces, test the server connection with a version request, keep the last valid
 * WISP message and dispose designer components.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Fensatix.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.Utility;
using Fensatix.Interact.UI.Framework;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.UI
{
    public partial class BaseFramework : BrandedForm, Fensatix.Interact.Data.RpcContext
    {
        #region Windows Softphone support

        /// <summary>
        /// Returns an ErrorCode and sets port to the number passed as the last softphone argument;
        /// port is 0 on every early return before a port is chosen. Any exception is logged and
        /// swallowed, so the caller gets whatever launchResult held at that moment, which is
        /// Internal_error unless StartSoftphoneProcess had already set it.
        /// </summary>
        private ErrorCode LaunchSoftphone(bool forceRestart, out int port)
        {
            // Stays Internal_error for the license and host failures, which return it unchanged;
            // the other early exits return their own codes.
            ErrorCode launchResult = ErrorCode.Internal_error;
            port = 0;

            Trace.Instance.TraceInformation("StartWindowsSoftphone: forceRestart = {0}", forceRestart);

            try
            {
                ServerLicense asl = FensatixServerImpl.Instance.SoftphoneLicense;

                // this test is the most important
                // there is no point in starting a softphone instance if there
                // is not a valid license
                if (asl == null)
                {
                    Trace.Instance.TraceInformation("*************************Softphone license is not enabled on the Fensatix**********************");
                    return launchResult;
                }

                // The host only has to be non-empty here; the address actually passed to the
                // softphone is replaced by sip.addr further down.
                string host = LoginInfo.Host;

                if (String.IsNullOrEmpty(host))
                {
                    Trace.Instance.TraceCritical("StartWindowsSoftphone: host is not set");
                    return launchResult;
                }

                // check for installation
                string softphoneLocation = GetInstalledSoftphoneVersion();
                // The base GetInstalledSoftphoneVersion returns null, so unless a subclass
                // overrides it every launch ends here with Failed_to_find_softphone_installation.
                if (String.IsNullOrEmpty(softphoneLocation))
                {
                    Trace.Instance.TraceCritical("StartWindowsSoftphone: No installation from: " + softphoneLocation + Environment.NewLine);
                    return ErrorCode.Failed_to_find_softphone_installation;
                }

                // A subclass reporting that an upgrade is needed stops the launch with
                // Failed_to_close_softphone; the base version returns false.
                if (GetSoftphoneNeedsUpgrade())
                {
                    Trace.Instance.TraceCritical("Softphone needs to be upgraded.  Continuing...");
                    return ErrorCode.Failed_to_close_softphone;
                }

                string softphoneExe = ProcessUtil.GetSoftphoneExecutable();
                if (!File.Exists(softphoneExe))
                {
                    Trace.Instance.TraceCritical("StartWindowsSoftphone: External softphone executable does not exist: " + softphoneExe);
                    return ErrorCode.Failed_to_find_softphone_executable;
                }

                // should remain constant for entire session
                string logFileRoot = MD5.ChecksumString(LoginInfo.User).ToUpper();
                // Keeps the first 8 characters of the upper-cased checksum of the user name, so
                // the same user gets the same log name each session; a checksum shorter than 8
                // characters would make Substring throw into the outer catch.
                string logFile = logFileRoot.Substring(0, 8);

                // For a host process named, say, Interact, this yields Interact_softphone.
                string processName = Process.GetCurrentProcess().ProcessName + "_softphone";

                string logDir = ApplicationHelper.LogsDirectoryPath;

                // see if log directory exists
                Directory.CreateDirectory(logDir);

                string FensatixLibLog = "Softphone";	// ticket 35855 - log library errors to softphone log
                string logFilePath = Path.Combine(logDir, FensatixLibLog);
                // Wrapped in quotes because it is one token in a space-separated argument string
                // and the logs path may contain spaces.
                string libLogFile = "\"" + logFilePath + "\"";

                string parameters = asl?.Parameters;
                // The SIP batch supplies the address, local address and parameters used below; a
                // null result or a false SipResult aborts with AMDS_Query_Failure.
                BatchTesterSip.BatchResultSip sip = FensatixServerImpl.Instance.StartSipBatch(GetUseFensatixAlt());

                if (sip == null || !sip.SipResult)
                {
                    // Connot even talk to Fensatix... ERROR and get out
                    Trace.Instance.TraceError("StartWindowsSoftphone: SIP Batch failed");
                    return ErrorCode.AMDS_Query_Failure;
                }

                string portBlf = sip.portBlf;
                // A batch that ran but did not fully succeed still lets the launch continue; only
                // the logged port string gets BatchTesterSip.BlockedPorts appended.
                if (!sip.success)
                {
                    Trace.Instance.TraceWarning("StartWindowsSoftphone: Batch test found blocked port");
                    portBlf += BatchTesterSip.BlockedPorts;
                }
                Trace.Instance.TraceInformation("StartWindowsSoftphone: adr={0}, port={1}, portBlf={2}",
                    new object[] { sip.addr, sip.port, portBlf });

                // From here on the SIP batch values take the place of the login host and the
                // license parameters.
                host = sip.addr;
                string ipAddress = sip.LocalAddress;
                parameters = sip.parameters;

                string tempDir = Path.Combine(ApplicationHelper.ApplicationDataPath, "softphoneData");
                Directory.CreateDirectory(tempDir);
                string quotedTempDir = "\"" + tempDir + "\"";
                string tempFile = Path.Combine(tempDir, "kill.txt");
                // The parameters are written to softphoneData\kill.txt under the application data
                // path; if CopyFileWithDirectory reports false the launch stops before any process
                // is touched.
                if (!CopyFileWithDirectory(parameters, tempFile))
                {
                    Trace.Instance.TraceWarning(String.Format("StartWindowsSoftphone: Failed to write to {0}. Aborting soft phone start", tempFile));
                    return ErrorCode.Failed_to_close_softphone;
                }

                Process softphoneProcess = ProcessUtil.GetSoftphoneProcess();
                // With forceRestart the running softphone is killed and a new port is picked;
                // without it, port takes the shared queue count, and a stored 0 falls through to
                // GetPreferredPort as if no process existed.
                if (softphoneProcess != null)
                {
                    // There is a softphone running already
                    if (forceRestart)
                    {
                        // we want a fresh instance so kill the existing one
                        StopWindowsSoftphone();
                    }
                    else
                    {
                        port = SharedPrefs.Instance.GetInt(SharedPrefs.SOFTPHONE_START_QUEUE_COUNT, 0);

                        Trace.Instance.TraceVerbose(String.Format("StartWindowsSoftphone: valid softphone process exists. queued count = {0}", port));
                    }
                }

                // Example: no running softphone and GetPreferredPort returns 3, so port is 3 and
                // the argument string ends with " 3"; a result of 0 or less aborts with
                // Softphone_process_cap_exceeded.
                if (port == 0)
                {
                    port = GetPreferredPort();

                    Trace.Instance.TraceVerbose(String.Format("StartWindowsSoftphone: process count = {0}", port));
                }

                if (port <= 0)
                {
                    Trace.Instance.TraceError(String.Format("LAUNCH ABORTED: maximum Softphone processes an instance {0} may launch has been exceeded", ErrorCode.Softphone_process_cap_exceeded));
                    return ErrorCode.Softphone_process_cap_exceeded;
                }

                Trace.Instance.TraceVerbose(String.Format("StartWindowsSoftphone: launch queued; queue count = {0}", port));

                //Clean up old crash logs

                TrimCrashReports(logDir);

                // Nine values are joined by single spaces in this order: host, server port,
                // encrypt flag, log name, process name, quoted library log path, quoted data
                // directory, local IP and port. Only the two paths are quoted, so a space inside
                // any other value would split it into two arguments and shift every later one.
                string arguments = host;
                arguments += " " + Convert.ToString(FensatixLibLoader.Instance.ServerPort);
                arguments += " " + Convert.ToString(FensatixLibLoader.Instance.Encrypt);

                arguments = arguments + " " + logFile;
                arguments = arguments + " " + processName;
                arguments = arguments + " " + libLogFile;
                arguments = arguments + " " + quotedTempDir;

                arguments = arguments + " " + ipAddress;

                arguments = arguments + " " + port;

                string softphoneWorkingDirectory = ProcessUtil.GetSoftphoneWorkingDirectory();

                // forceRestart is passed again so a running softphone is reused only when no
                // restart was asked for; waitForCompletion is false, which gives the new process
                // no window.
                softphoneProcess = StartSoftphoneProcess(ProcessUtil.SOFTPHONE_PROCESS_NAME, softphoneExe, softphoneWorkingDirectory, arguments, false, forceRestart, ref launchResult);
                if (softphoneProcess == null)
                {
                    Trace.Instance.TraceInformation("StartWindowsSoftphone: no softphone process");
                }
                else if (launchResult != ErrorCode.Console_success)
                {
                    Trace.Instance.TraceInformation("StartWindowsSoftphone:  softphone process failed: {0}", launchResult);
                }
                else
                {
                    Trace.Instance.TraceInformation("StartWindowsSoftphone: Launching softphone process: {0}", softphoneProcess.Id);
                    Trace.Instance.TraceInformation("StartWindowsSoftphone: HasExited is: {0}", softphoneProcess.HasExited);
                    // An exit right after starting means the softphone quit at once; ExitCode is
                    // read only to log it and may throw, which is why it has its own try.
                    if (softphoneProcess.HasExited)
                    {
                        try
                        {
                            Trace.Instance.TraceInformation("StartWindowsSoftphone: Exit code: {0}", softphoneProcess.ExitCode);
                        }
                        catch (Exception ex)
                        {
                            Trace.Instance.TraceWarning("StartWindowsSoftphone: Error getting process exit code:  " + ex.Message);
                            // Sometimes HasExited can return inconsistent results so ignore errors
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.Instance.TraceWarning("StartWindowsSoftphone: Exception: " + exception.Message);
            }

            return launchResult;
        }

        /// <summary>
        /// Hook for subclasses to return the installation location; a null or empty result makes
        /// LaunchSoftphone stop with Failed_to_find_softphone_installation.
        /// </summary>
        protected virtual string GetInstalledSoftphoneVersion()
        {
            return null;
        }

        /// <summary>
        /// Hook for subclasses; returning true makes LaunchSoftphone stop before the executable
        /// check.
        /// </summary>
        protected virtual bool GetSoftphoneNeedsUpgrade()
        {
            return false;
        }
        #region crash handling

        /// <summary>
        /// Keeps the newest SoftphoneCrashesToRetain .txt reports under
        /// logPath\Crash\Fensatix.Interact and deletes the rest; a missing folder returns at once,
        /// and errors are logged rather than thrown.
        /// </summary>
        public static void TrimCrashReports(string logPath)
        {
            // remove all but the most recent X crashes
            string crashdir = Path.Combine(Path.Combine(logPath, "Crash"), "Fensatix.Interact");
            if (!Directory.Exists(crashdir))
            {
                return;
            }
            DirectoryInfo crashPath = new DirectoryInfo(crashdir);
            try
            {
                FileInfo[] files = crashPath.GetFiles("*.txt");
                // Sorts oldest first by creation time, so the deletion loop, which walks up from
                // index 0, removes the oldest reports.
                Array.Sort(files, delegate(FileInfo a, FileInfo b) { return a.CreationTime.CompareTo(b.CreationTime); });
                int num_retain = SoftphoneCrashesToRetain;
                // Example: 12 reports with 10 to retain gives 2 deletions, files[0] and files[1];
                // with 5 reports Math.Max keeps the count at 0.
                int num_to_delete = Math.Max(0, files.Length - num_retain);
                for (int i = 0; i < num_to_delete; ++i)
                {
                    FileInfo fileInfo = files[i];
                    string filename = fileInfo.Name;
                    // A file that cannot be deleted is logged and skipped, so the remaining old
                    // reports are still trimmed.
                    try
                    {
                        Trace.Instance.TraceInformation("TrimCrashReports: deleting {0}, date {1}", filename, fileInfo.CreationTime);
                        fileInfo.Delete();
                    }
                    catch (Exception e)
                    {
                        Trace.Instance.TraceWarning("TrimCrashReports: failed to delete crash report " + filename + ": " + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.Instance.TraceWarning("TrimCrashReports: failed to trim crash reports: " + e.Message);
            }
        }

        #endregion crash handling

        /// <summary>
        /// Static so it can be called without a form instance; the killing itself is done by
        /// ProcessUtil.KillSoftphone.
        /// </summary>
        public static void StopWindowsSoftphone()
        {
            Trace.Instance.TraceInformation("StopWindowsSoftphone", new object[0]);
            ProcessUtil.KillSoftphone();
        }

        /// <summary>
        /// Returns the running softphone with Existing_Process when one exists and force is false;
        /// otherwise starts processPath and returns the new Process. It returns null with
        /// Failed_to_find_softphone_executable if the file is missing, or with Internal_error if
        /// Start throws. processName is used only for logging.
        /// </summary>
        private Process StartSoftphoneProcess(string processName, string processPath, string workingDirectory, string arguments, bool waitForCompletion, bool force, ref ErrorCode result)
        {
            Process process = null;
            result = ErrorCode.Console_success;

            // see if the process already exists
            Process existingProcess = ProcessUtil.GetSoftphoneProcess();

            Trace.Instance.TraceInformation("ext *** Softphone existing: {0}  Force restart: {1}", existingProcess, force);

            if (existingProcess != null && force)
            {
                Trace.Instance.TraceInformation("ext *** Existing full process name", new object[0]);
            }

            // Reuse happens only without force; with force a new process is started even if
            // GetSoftphoneProcess still finds one.
            if (existingProcess != null && !force)
            {
                Trace.Instance.TraceInformation("ext *** Using existing external process {0}", processName);
                process = existingProcess;
                result = ErrorCode.Existing_Process;
            }
            else
            {
                if (!File.Exists(processPath))
                {
                    Trace.Instance.TraceCritical("ext *** External process does not exist: " + processPath);
                    result = ErrorCode.Failed_to_find_softphone_executable;
                    return process;
                }

                process = new Process();
                // UseShellExecute must be false for RedirectStandardOutput to work; CreateNoWindow
                // is the inverse of waitForCompletion, so the false passed by LaunchSoftphone
                // hides the window.
                process.StartInfo = new ProcessStartInfo()
                {
                    FileName = processPath,
                    Arguments = arguments ?? String.Empty,
                    WorkingDirectory = workingDirectory,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Normal,
                    CreateNoWindow = !waitForCompletion,
                    RedirectStandardOutput = true,
                };

                Trace.Instance.TraceInformation("ext *** Starting new process: {0} {1}", processPath, arguments ?? String.Empty);
                try
                {
                    // The output handler is attached before Start, and BeginOutputReadLine is
                    // called only after Start returns true, since asynchronous reading needs a
                    // started process; each output line then goes to OnProcessOutput.
                    process.EnableRaisingEvents = true;
                    process.OutputDataReceived += OnProcessOutput;
                    bool ret = process.Start();
                    if (ret)
                    {
                        process.BeginOutputReadLine();
                        result = ErrorCode.Console_success;
                    }
                    else
                    {
                        Trace.Instance.TraceWarning("ext *** Starting new process: " + processPath + " returned False");
                    }
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceCritical("ext *** Failed to start process " + processPath);
                    Trace.Instance.TraceCritical("ext *** exception: " + ex.Message);
                    process = null;
                    result = ErrorCode.Internal_error;
                }
            }

            return process;
        }

        #endregion Windows Softphone support

        #region Server Communications Methods

        /// <summary>
        /// Parses the raw text into a WispMessage; an invalid message is dropped without logging,
        /// while a valid one is logged and replaces lastWispMessage.
        /// </summary>
        private void HandleWispMessage(string message)
        {
            WispMessage wispMessage = new WispMessage(message);
            if (!wispMessage.Valid)
            {
                return;
            }
            Trace.Instance.TraceInformation(message ?? "");
            lastWispMessage = wispMessage;
        }

        /// <summary>
        /// Sends an AMDS version request for the current LoginInfo with quick-fail turned off and
        /// reports true only for InvokeSuccess; every other InvokeResult, logged below, counts as
        /// no connection.
        /// </summary>
        protected bool TestConnectionToServer()
        {
            Trace.Instance.TraceVerbose("TestConnectionToServer: testing AMDS connection");
            AMDSVersionRequest versionRequest = new AMDSVersionRequest();
            versionRequest.SetQuickFail(false);
            InvokeResult invokeCode = versionRequest.Invoke(LoginInfo,null);

            Trace.Instance.TraceVerbose(String.Format("AMDS return code: {0}", invokeCode));

            return invokeCode == InvokeResult.InvokeSuccess;
        }


        /// <summary>
        /// Matches the NetworkChange.NetworkAvailabilityChanged handler signature; it only logs the
        /// new availability and the interface list and changes no connection state.
        /// </summary>
        private void OnNetworkAvailabilityChanged(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs args)
        {
            Trace.Instance.TraceVerbose(string.Format("NetworkAvailabilityChanged: availalable = {0}", args.IsAvailable));
            LogNetworkInterfaces();
        }

        /// <summary>
        /// Logs the description, type and operational status of each adapter; a null or empty list
        /// logs nothing, and an exception from the query is traced at verbose level instead of
        /// propagating.
        /// </summary>
        private static void LogNetworkInterfaces()
        {
            try
            {
                var interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                if ((interfaces == null) || (interfaces.Length < 1))
                    return;
                foreach (var n in interfaces)
                {
                    Trace.Instance.TraceInformation(string.Format("Interface {0} type {1} status {2}", n.Description, n.NetworkInterfaceType, n.OperationalStatus));
                }
            }
            catch (Exception eee)
            {
                Trace.Instance.TraceVerbose("Problem getting network interface list: " + eee.Message + Environment.NewLine);
            }
        }

        #endregion Server Communications Methods

        #region cleanup
        /// <summary>
        /// Designer dispose pattern: components are released only when disposing is true, meaning a
        /// call from Dispose rather than a finalizer, and the base form is disposed in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }


}
