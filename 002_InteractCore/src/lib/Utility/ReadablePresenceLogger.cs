/*
 * Keeps a human-readable presence history file with the newest entries first, plus a separate
 * expectation file for checking outcomes. Each public Log call formats the old and new values into
 * fixed-width columns and passes the line to LogLine. LogLine rereads the whole file, writes the
 * timestamped line, then copies back at most 2000 earlier lines. ExpectPresence takes the newest
 * completed presence line, compares the text in the new-value column with the expected names, and
 * prepends that line, marked with a tick or cross, to the expectation file.
 */
using Fensatix.Interact.Data;
using Fensatix.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Fensatix.Interact.Utility
{
  public static class ReadablePresenceLogger
  {
    #region Fields
    /// <summary>
    /// Custom has no entry here; GetPresenceText renders it as "DND", while ExpectPresence looks
    /// names up here directly.
    /// </summary>
    private static readonly Dictionary<Presence, string> PresenceText = new Dictionary<Interact.Data.Presence, string>
      {
        { Presence.Available, "Available" },
        { Presence.Away, "Away" },
        { Presence.Busy, "Busy" },
        { Presence.AllNightMeeting, "All Night Meeting" },
        { Presence.LunchBreak, "Lunch Break" },
        { Presence.EmergencyMeeting, "Emergency Meeting" },
        { Presence.MustLeave, "Must Leave" }
      };

    private const string LogLineFormat = "{0:yyyy-MM-dd HH:mm:ss}  {1}";
    /// <summary>
    /// The old value is right-aligned and the new value left-aligned in 17-character columns, so
    /// the new value always starts at the same offset, which ExpectPresence relies on.
    /// </summary>
    private const string ChangeLineFormat = "{0,17}  →  {1,-17}  —  {2}  {3}";
    private const string ChangeLineTimestampFormat = "                   @                     —  {0}";
    private const int MaxLineCount = 2000;

    /// <summary>
    /// These initializers run before the static constructor body, so both positions are set before
    /// the startup line is written.
    /// </summary>
    private static readonly int Column1Position = GetNewPresenceColumnPosition();
    private static readonly int Column2Position = GetCheckMarkPosition();

    private static readonly string LogsDirectoryPath;
    private static readonly string ReadableFilePath;
    private static readonly string ExpectationFilePath;
    private static readonly object LockObject;
    private static DateTime LastWriteTime;
    #endregion Fields

    #region Constructors
    static ReadablePresenceLogger()
    {
      LogsDirectoryPath = ApplicationHelper.LogsDirectoryPath;
      ReadableFilePath = Path.Combine(LogsDirectoryPath, "ReadablePresenceLog.txt");
      ExpectationFilePath = Path.Combine(LogsDirectoryPath, "ExpectedPresenceLog.txt");
      LockObject = new object();
      LastWriteTime = DateTime.UtcNow;
      LogLine("<  *******  STARTING  *******  >");
    }

    /// <summary>
    /// Finds where the new-value column starts by formatting a dummy line with a "~" marker.
    /// Timestamp width is fixed, so DateTime.MinValue gives the real offset: 19 timestamp
    /// characters + 2 spaces + 17 + 5 = 43.
    /// </summary>
    private static int GetNewPresenceColumnPosition()
    {
      var changeLine = string.Format(ChangeLineFormat, string.Empty, "~", string.Empty, string.Empty);
      return string.Format(format: LogLineFormat, arg0: DateTime.MinValue, arg1: changeLine).IndexOf("~", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The marker lands at index 21, just after the two spaces following the timestamp; minus 1
    /// gives 20, the second space, where ExpectPresence writes its mark.
    /// </summary>
    private static int GetCheckMarkPosition()
    {
      return string.Format(format: LogLineFormat, arg0: DateTime.MinValue, arg1: "~").IndexOf("~", StringComparison.OrdinalIgnoreCase) - 1;
    }
    #endregion Constructors

    #region Public Methods
    public static void LogRequestedPresenceChange(Presence oldPresence, Presence newPresence, string reason)
    {
      LogChange(oldText: GetPresenceText(oldPresence), newText: GetPresenceText(newPresence), type: "REQUESTED", reason: reason);
    }

    public static void LogActualPresenceChange(Presence oldPresence, Presence newPresence, string reason)
    {
      LogChange(oldText: GetPresenceText(oldPresence), newText: GetPresenceText(newPresence), type: "COMPLETED", reason: reason);
    }

    public static void LogRequestedDndChange(bool oldDnd, bool newDnd, string reason)
    {
      LogChange(oldText: GetDndText(oldDnd), newText: GetDndText(newDnd), type: "REQUESTED", reason: reason);
    }

    public static void LogActualDndChange(bool oldDnd, bool newDnd, string reason)
    {
      LogChange(oldText: GetDndText(oldDnd), newText: GetDndText(newDnd), type: "COMPLETED", reason: reason);
    }
    #endregion Public Methods

    #region Private Methods
    private static void LogChange(string oldText, string newText, string type, string reason)
    {
      LogLine(string.Format(ChangeLineFormat, oldText, newText, type, reason));
    }

    /// <summary>
    /// The file is rewritten whole with the new line on top, under the lock so concurrent callers
    /// don't drop each other's lines. A failure only traces a warning and leaves LastWriteTime
    /// unchanged.
    /// </summary>
    private static void LogLine(string line)
    {
      DateTime now = DateTime.Now;
      try
      {
        lock (LockObject)
        {
          // Read any pre-existing content to prepend.
          var previousContent = GetFileContents(ReadableFilePath);

          // Write to this log.
          var writer = new StreamWriter(path: ReadableFilePath, append: false);
          using (writer)
          {
            writer.WriteLine(format: LogLineFormat, arg0: now, arg1: line);

            // Copy over the pre-existing content.
            AppendToWriterFromContent(previousContent, writer);
          }

          // Stored in UTC and reported by LastFileWriteTime.
          LastWriteTime = DateTime.UtcNow;
        }
      }
      catch (Exception ex)
      {
        Fensatix.Utility.Trace.Instance.TraceWarning("Unable to access " + ReadableFilePath + ".  It may be opened in another application.  " + ex.Message);
      }
    }

    private static string GetFileContents(string filePath)
    {
      var result = string.Empty;
      // A missing file yields an empty string, which AppendToWriterFromContent turns into no
      // lines.
      if (File.Exists(filePath))
      {
        result = File.ReadAllText(filePath);
      }
      return result;
    }

    /// <summary>
    /// The count advances for every split entry, including whitespace-only ones that are skipped,
    /// so only entries among the first 2000 survive. With the new line that makes at most 2001
    /// lines.
    /// </summary>
    private static void AppendToWriterFromContent(string content, TextWriter textWriter)
    {
      var splitContent = content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
      var count = 0;
      for (var lineIndex = 0; lineIndex < splitContent.Length; lineIndex = lineIndex + 1)
      {
        var line = splitContent[lineIndex];
        if (count < MaxLineCount && !string.IsNullOrWhiteSpace(line))
        {
          textWriter.WriteLine(line);
        }
        count = count + 1;
      }
    }

    private static string GetDndText(bool dnd)
    {
      // Produces "DnD = True" or "DnD = False"; ExpectPresence skips lines containing "DnD".
      return "DnD = " + dnd.ToString() + "";
    }

    private static string GetPresenceText(Presence presence)
    {
      if (presence != Presence.Custom)
      {
        return PresenceText[presence];
      }

      return "DND";
    }

    public static string ReadFileContents()
    {
      // Holding the lock means a reader never sees a file that LogLine has only half rewritten.
      lock (LockObject)
      {
        return GetFileContents(ReadableFilePath);
      }
    }

    public static DateTime LastFileWriteTime()
    {
      return LastWriteTime;
    }

    public static bool ExpectPresence(List<Presence> presences)
    {
      // Splitting on each newline character leaves empty entries between CR and LF, which the
      // filter skips. Because the newest lines come first, this finds the latest completed
      // presence change. First throws if there is none.
      var head = GetFileContents(ReadableFilePath).Split(Environment.NewLine.ToCharArray())
                                                  .First(line => !line.Contains("REQUESTED") && line.Contains("COMPLETED") && !line.Contains("DnD"));
      // True when any expected name equals the same-length slice starting at Column1Position; for
      // example, "Away" matches a line whose new column reads "Away". Substring throws if the line
      // is too short.
      var match = presences.Select(presence => PresenceText[presence])
                           .ToList()
                           .Select(test => new { First = test, actual = head.Substring(Column1Position, test.Length) })
                           .Where(pair => pair.First == pair.actual)
                           .Select(pair => pair.First)
                           .Any();

      var arrow = new StringBuilder(head);
      var atPosition = Column2Position;
      arrow[atPosition] = match ? '✔' : '✘';
      LogExpectationLine(arrow.ToString());
      return match;
    }

    /// <summary>
    /// Uses the same newest-first rewrite and 2000-line cap as LogLine.
    /// </summary>
    private static void LogExpectationLine(string line)
    {
      var content = GetFileContents(ExpectationFilePath);
      var writer = new StreamWriter(path: ExpectationFilePath, append: false);
      using (writer)
      {
        writer.WriteLine(line);
        AppendToWriterFromContent(content, writer);
      }
    }

    public static void LogTestRunMessage(string message)
    {
      // Writes a timestamped banner that separates runs in the expectation file.
      string line = string.Format("================= {0} =================", message);
      LogExpectationLine(string.Format(format: LogLineFormat, arg0: DateTime.Now, arg1: line));
    }
    #endregion Private Methods
  }
}
