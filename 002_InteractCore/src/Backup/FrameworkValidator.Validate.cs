using System.ComponentModel;
using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.Validation
{
  public partial class FrameworkValidator
  {
    private const int ConnectedPercent = 30;
    private const int LicensedPercent = 60;
    private const int CompatiblePercent = 90;

    /// <summary>
    /// Runs the logon phases on the background worker: server connection, licence check and compatibility.
    /// The worker's result is the progress of the phase that failed, or of the whole logon with
    /// Success (or UpdateAvailable when a newer version was found that this user may install).
    /// </summary>
    /// <param name="sender">The BackgroundWorker</param>
    /// <param name="e">The worker's arguments</param>
    public void Validate(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker worker = sender as BackgroundWorker;

      lock ( lockObject )
      {
        ProgressIndicator progress = new ProgressIndicator(CurrentPhase.Logon);
        Report(worker, 0, progress);

        progress = serverConnectPhase(progress);
        if ( Stopped(worker, e, progress) )
          return;
        Report(worker, ConnectedPercent, progress);

        progress = LicenseCheckPhase();
        if ( Stopped(worker, e, progress) )
          return;
        Report(worker, LicensedPercent, progress);

        progress = CompatibilityPhase();
        if ( Stopped(worker, e, progress) )
          return;
        Report(worker, CompatiblePercent, progress);

        progress.Phase = CurrentPhase.Validation;
        progress.Code = LogonResult();
        e.Result = progress;
      }
    }

    /// <summary>
    /// The logon's result once every phase passed: UpdateAvailable when a newer version was found and this user may
    /// install it. A user who may not is started, and the update poller shows him the version in the tray.
    /// </summary>
    internal ErrorCode LogonResult()
    {
      bool newerVersion = NewestVersionAvail != null && NewestVersionAvail > ApplicationHelper.ApplicationVersion;
      return newerVersion && Updater.AllowUserUpdate ? ErrorCode.UpdateAvailable : ErrorCode.Success;
    }

    private static void Report(BackgroundWorker worker, int percent, ProgressIndicator progress)
    {
      if ( worker != null && worker.WorkerReportsProgress )
      {
        worker.ReportProgress(percent, progress);
      }
    }

    private static bool Stopped(BackgroundWorker worker, DoWorkEventArgs e, ProgressIndicator progress)
    {
      if ( worker != null && worker.CancellationPending )
      {
        e.Cancel = true;
        return true;
      }

      if ( !progress.Results.Success )
      {
        Fensatix.Utility.Trace.Instance.TraceWarning(string.Format("Logon stopped in phase {0}: {1}", progress.Phase, progress.Code));
        e.Result = progress;
        return true;
      }

      return false;
    }
  }
}
