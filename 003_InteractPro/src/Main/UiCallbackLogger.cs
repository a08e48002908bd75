using System;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
  /// <summary>
  /// Passes the messages of the contacts database to the application trace; informational
  /// messages only when <c>verbose</c>, errors always.
  /// </summary>
  public class UiCallbackLogger
  {
    private readonly Trace trace;
    private readonly bool verbose;

    public UiCallbackLogger(Trace trace, bool verbose)
    {
      this.trace = trace;
      this.verbose = verbose;
    }

    public void Info(string message)
    {
      if (verbose)
      {
        trace.TraceInformation("[ContactsDB] " + message);
      }
      else
      {
        trace.TraceVerbose("[ContactsDB] " + message);
      }
    }

    public void Error(string message, Exception ex)
    {
      trace.TraceError("[ContactsDB] " + message, ex);
    }
  }
}

namespace InteractDB.Logging
{
  /// <summary>
  /// Where the contacts database writes what it does.
  /// </summary>
  public class LogSink
  {
    private readonly Fensatix.Interact.Data.Contacts.UiCallbackLogger logger;

    public LogSink(Fensatix.Interact.Data.Contacts.UiCallbackLogger logger)
    {
      this.logger = logger;
    }

    public void Info(string message)
    {
      logger?.Info(message);
    }

    public void Error(string message, Exception ex)
    {
      logger?.Error(message, ex);
    }
  }
}
