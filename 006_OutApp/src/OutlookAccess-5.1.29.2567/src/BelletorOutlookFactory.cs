/*
 * Finds, loads and caches a single factory from an implementation assembly. GetInstance tries the
 * directory from IPCHelper first, then the executing assembly's directory. In each directory it
 * tries OutlookAccess32.dll, OutlookAccess64.dll and then OutlookAccess.dll, and accepts an
 * implementation only once reading Outlook's Version through it succeeds. If every attempt fails,
 * the base class is cached instead, and its virtual create methods only log a warning and return
 * null.
 */
using IPCInterface;
using System;
using System.IO;
using System.Reflection;

namespace OutlookAccess
{
    public class BelletorOutlookFactory
    {
        /// <summary>
        /// Once assigned, this instance is returned by every later call, including the fallback. If
        /// an AccountMismatchException escapes, it stays null and the next call probes again.
        /// </summary>
        static BelletorOutlookFactory _instance;
        /// <summary>
        /// The constructor is protected so only GetInstance or the loaded subclass creates
        /// instances.
        /// </summary>
        protected BelletorOutlookFactory()
        {
        }

        /// <summary>
        /// application is an existing Outlook object to check against. When it is null, the factory
        /// opens and closes its own test application.
        /// </summary>
        public static BelletorOutlookFactory GetInstance(Object application = null)
        {
            if (_instance != null)
                return _instance;

            OutlookAccessLogger.Instance.Verbose?.Invoke("Checking COM classes in registry.");

            var appDir = IPCHelper.GetOutlookAccessPath();
            OutlookAccessLogger.Instance.Verbose?.Invoke("Trying " + appDir);
            _instance = getFactoryInDir(application, appDir);
            if (_instance != null)
                return _instance;
        

            string executingAssembly = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            OutlookAccessLogger.Instance.Verbose?.Invoke("Trying " + executingAssembly);
            // The base instance makes the result non-null, but every create method on it returns
            // null.
            _instance = getFactoryInDir(application, executingAssembly) ?? new BelletorOutlookFactory();
            return _instance;

    }

    private static BelletorOutlookFactory getFactoryInDir(Object application, string appDir)
    {
      // The first non-null result wins. In a directory holding only OutlookAccess64.dll, the 32
      // load throws, is caught and logged, and returns null, so the 64 attempt runs next.
      return getFactoryInDir(application, appDir, "32") ??
          getFactoryInDir(application, appDir, "64") ??
          getFactoryInDir(application, appDir, string.Empty);
    }

    private static BelletorOutlookFactory getFactoryInDir(Object application, string appDir, string postfix)
    {
      // A null directory from the lookup skips the whole directory without logging.
      if (appDir == null)
        return null;
      try
      {
                OutlookAccessLogger.Instance.Verbose?.Invoke("Loading outlook access library " + postfix);
                var outlookAccessLib = Assembly.LoadFrom(Path.Combine(appDir, "OutlookAccess" + postfix + ".dll"));
                // If the type is absent, GetType returns null, CreateInstance throws, and the
                // catch turns that into null.
                var factoryImpl = (BelletorOutlookFactory)Activator.CreateInstance(outlookAccessLib.GetType("OutlookAccess.BelletorOutlookFactoryImpl"));
                if (application == null)
        {
                    // Reading Version is the check that Outlook is reachable. The test application
                    // is disposed as soon as the check is done.
                    using (var oAccess = factoryImpl.CreateApplication())
                    {
                    if (oAccess == null)
                    {
                        OutlookAccessLogger.Instance.Warn?.Invoke("Could not open Outlook (Is Outlook Profile Selected?)");
                        return null;
          }
                    var version = oAccess.Version;
                    OutlookAccessLogger.Instance.Verbose?.Invoke("Outlook version: " + version);
                    }
                }
        else
        {
                    var version = factoryImpl.CreateApplicationFromObject(application).Version;
                    OutlookAccessLogger.Instance.Verbose?.Invoke("Outlook version: " + version);
                }

                return factoryImpl;
            }
            catch (Exception e)
      {
                OutlookAccessLogger.Instance.Warn?.Invoke(e.ToString());
                // Only this message text turns a failure into AccountMismatchException, which
                // propagates out of GetInstance. Every other failure returns null so the next
                // candidate is tried.
                if (e.Message.Contains("The Remote Procedure Call failed and did not execute"))
                    throw new AccountMismatchException();
                return null;
            }
    }

    /// <summary>
    /// These defaults serve the fallback instance. The loaded implementation overrides them.
    /// </summary>
    public virtual BelletorOutlookApplication CreateApplication()
    {
            OutlookAccessLogger.Instance.Warn?.Invoke("Can not create Outlook Access Application");
            return null;
        }

        public virtual BelletorOutlookApplication CreateApplicationFromObject(Object app)
        {
      OutlookAccessLogger.Instance.Warn?.Invoke("Can not create Outlook Access Application");
      return null;
    }

    public virtual BelletorOutlookAppointmentItem CreateAppointmentItemFromObject(Object item)
    {
      OutlookAccessLogger.Instance.Warn?.Invoke("Can not create Outlook Access Application");
      return null;
    }

    public virtual BelletorOutlookFolder CreateFolderFromObject(Object folder)
    {
            OutlookAccessLogger.Instance.Warn?.Invoke("Can not create Outlook Access Application");
      return null;
    }

    public virtual BelletorOutlookSelection CreateSelectionFromObject(Object selection)
    {
      OutlookAccessLogger.Instance.Warn?.Invoke("Can not create Outlook Access Application");
      return null;
    }
  }
}
