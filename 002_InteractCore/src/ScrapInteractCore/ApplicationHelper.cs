/*
 * Supplies application folder paths and version information from static properties. Most paths are
 * computed on first read and cached in private static fields, so later reads return the same
 * string even if the environment changes. The three data paths combine a special folder with the
 * same two name segments from Strings. UserDocumentsPath, DefaultSampleDirectory and
 * LogsDirectoryPath all derive from LocalApplicationDataPath, not from separate locations.
 * SoftwareVersion is a plain settable value, independent of ApplicationVersion.
 */
namespace Fensatix.Utility {
using App;

public static class ApplicationHelper
{
  private static global::System.String applicationPathValue;

  private static global::System.String dataPathValue;

  private static global::System.String roamingDataPathValue;

  private static global::System.String commonDataPathValue;

  private static global::System.String userDocumentsPathValue;

  /// <summary>
  /// Holds whatever a caller assigns, and stays null until something sets it.
  /// </summary>
  private static global::System.String softwareVersion;

  private static global::System.String applicationPath {
    get {
      return global::Fensatix.Utility.ApplicationHelper.applicationPathValue;
    }
    set {
      global::Fensatix.Utility.ApplicationHelper.applicationPathValue = value;
    }
  }

  private static global::System.String dataPath {
    get {
      return global::Fensatix.Utility.ApplicationHelper.dataPathValue;
    }
    set {
      global::Fensatix.Utility.ApplicationHelper.dataPathValue = value;
    }
  }

  private static global::System.String roamingDataPath {
    get {
      return global::Fensatix.Utility.ApplicationHelper.roamingDataPathValue;
    }
    set {
      global::Fensatix.Utility.ApplicationHelper.roamingDataPathValue = value;
    }
  }

  private static global::System.String commonDataPath {
    get {
      return global::Fensatix.Utility.ApplicationHelper.commonDataPathValue;
    }
    set {
      global::Fensatix.Utility.ApplicationHelper.commonDataPathValue = value;
    }
  }

  private static global::System.String userDocumentsPath {
    get {
      return global::Fensatix.Utility.ApplicationHelper.userDocumentsPathValue;
    }
    set {
      global::Fensatix.Utility.ApplicationHelper.userDocumentsPathValue = value;
    }
  }

  public static global::System.String SoftwareVersion {
    get {
      return global::Fensatix.Utility.ApplicationHelper.softwareVersion;
    }
    set {
      global::Fensatix.Utility.ApplicationHelper.softwareVersion = value;
    }
  }

  public static char Separator {
    get {
      return global::System.IO.Path.DirectorySeparatorChar;
    }
  }

  /// <summary>
  /// Read from the assembly containing this class on every access, not cached.
  /// </summary>
  public static global::System.Version ApplicationVersion {
    get {
      return global::System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
    }
  }

  /// <summary>
  /// Not cached itself, but it relies on the cached LocalApplicationDataPath, so it always points
  /// to a subfolder of that path.
  /// </summary>
  public static string LogsDirectoryPath {
    get {
      return global::System.IO.Path.Combine(global::Fensatix.Utility.ApplicationHelper.LocalApplicationDataPath, global::App.Strings.ReadString(123));
    }
  }

  public static string ApplicationPath {
    get {
      // Null means not yet computed, so the assembly lookup runs only once per process.
      if (global::Fensatix.Utility.ApplicationHelper.applicationPath == null) {
        global::Fensatix.Utility.ApplicationHelper.applicationPath = global::System.IO.Path.GetDirectoryName(global::System.Reflection.Assembly.GetExecutingAssembly().Location);
        // On every platform except the one matching the ConstantTable value, the directory is
        // passed through Uri.LocalPath. This normalizes it to a local file-system path.
        if ((int) global::System.Environment.OSVersion.Platform != global::App.ConstantTable.ReadInt(36)) {
          global::Fensatix.Utility.ApplicationHelper.applicationPath = new global::System.Uri(global::Fensatix.Utility.ApplicationHelper.applicationPath).LocalPath;
        }
      }
      return global::Fensatix.Utility.ApplicationHelper.applicationPath;
    }
  }

  public static string ApplicationDataPath {
    get {
      if (global::Fensatix.Utility.ApplicationHelper.roamingDataPath == null) {
        // The roaming, local and common paths differ only in the SpecialFolder value cast from
        // ConstantTable. All three share the same two trailing segments.
        global::Fensatix.Utility.ApplicationHelper.roamingDataPath = global::System.IO.Path.Combine(global::System.Environment.GetFolderPath((global::System.Environment.SpecialFolder) global::App.ConstantTable.ReadInt(40)), global::App.Strings.ReadString(132), global::App.Strings.ReadString(147));
      }
      return global::Fensatix.Utility.ApplicationHelper.roamingDataPath;
    }
  }

  public static string LocalApplicationDataPath {
    get {
      if (global::Fensatix.Utility.ApplicationHelper.dataPath == null) {
        // dataPath caches the local application data path, and UserDocumentsPath and
        // DefaultSampleDirectory also return it.
        global::Fensatix.Utility.ApplicationHelper.dataPath = global::System.IO.Path.Combine(global::System.Environment.GetFolderPath((global::System.Environment.SpecialFolder) global::App.ConstantTable.ReadInt(44)), global::App.Strings.ReadString(132), global::App.Strings.ReadString(147));
      }
      return global::Fensatix.Utility.ApplicationHelper.dataPath;
    }
  }

  public static string CommonDataPath {
    get {
      if (global::Fensatix.Utility.ApplicationHelper.commonDataPath == null) {
        global::Fensatix.Utility.ApplicationHelper.commonDataPath = global::System.IO.Path.Combine(global::System.Environment.GetFolderPath((global::System.Environment.SpecialFolder) global::App.ConstantTable.ReadInt(48)), global::App.Strings.ReadString(132), global::App.Strings.ReadString(147));
      }
      return global::Fensatix.Utility.ApplicationHelper.commonDataPath;
    }
  }

  public static string UserDocumentsPath {
    get {
      // Returns the local application data path; the userDocumentsPath field is not read here.
      return ApplicationHelper.LocalApplicationDataPath;
    }
  }

  public static string DefaultSampleDirectory {
    get {
      // Same value as UserDocumentsPath, and therefore the local application data path.
      return ApplicationHelper.UserDocumentsPath;
    }
  }
}
}
