using System;
using System.IO;
using System.Xml;

namespace Fensatix.Interact.Startup
{
    /// <summary>
    /// Where the application is installed, read from the AppStart.config file beside the program:
    /// <c>&lt;AppStart&gt;&lt;AppPath&gt;folder&lt;/AppPath&gt;&lt;/AppStart&gt;</c>. Without the file (or without an AppPath in it)
    /// the folder of the running program is used.
    /// </summary>
    public class AppStartConfig
    {
        public const string FileName = "AppStart.config";

        public string AppPath { get; set; }

        public static string GetDefaultPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
        }

        public static AppStartConfig Load(string path)
        {
            var config = new AppStartConfig { AppPath = AppDomain.CurrentDomain.BaseDirectory };
            if (!File.Exists(path))
            {
                return config;
            }

            try
            {
                var doc = new XmlDocument();
                doc.Load(path);
                XmlNode node = doc.SelectSingleNode("//AppPath");
                if (node != null && !string.IsNullOrWhiteSpace(node.InnerText))
                {
                    string appPath = node.InnerText.Trim();
                    config.AppPath = Path.IsPathRooted(appPath) ? appPath : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), appPath);
                }
            }
            catch (Exception ex)
            {
                Fensatix.Utility.Trace.Instance.TraceWarning("AppStartConfig: cannot read " + path + ": " + ex.Message);
            }
            return config;
        }
    }
}
