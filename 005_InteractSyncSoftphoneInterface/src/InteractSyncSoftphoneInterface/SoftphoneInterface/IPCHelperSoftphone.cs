namespace IPCInterface
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Security.AccessControl;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    using Microsoft.Win32;

    /// <summary>
    /// A static class that wraps IPC expectations about the Softphone and provides support for exceptions and parameters.
    /// </summary>
    public static class IPCHelperSoftphone
    {
        /// <summary>A delegate that will be set to allow more detailed diagnostic logging.</summary>
        public static Action<string> MessageLogger;

        /// <summary>The version of the softphone to be checked for upgrades.
        /// <para/>This string should also be updated in the wix file.</summary>
        public const string RequiredSoftphoneInstallRevision = "5.0.5.0000";

        /// <summary>Paremeter name for Registry location of Softphone IPC revision.</summary>
        const string SoftphoneApiRevisionParameterName = "SoftphoneApiRevision";

        /// <summary>Parameter name of the Softphone version.</summary>
        const string SoftphoneVersionParameterName = "Version";

        /// <summary>Flag whether Interact Client is installed.</summary>
        public const string InteractInstalled = "interactInstalled";

        const string ExceptionParameterName = "exception";

        const string ExceptionTypeParameterName = "exceptionType";

        const string ExceptionTextParameterName = "exceptionText";

        /// <summary>Flag for requesting the Client be brought to front.</summary>
        public const string ShowMainWindowParameter = "showMainWindow";

        const string SoftphoneDataDirectoryName = @"Fensatix\Interact Softphone";

        /// <summary>Gets the name of the registry key for Windows Softphone information.</summary>
        public static string HklmInteractSoftphoneKeyName
        {
            get
            {
                var registryWowKey = Environment.Is64BitOperatingSystem ? "WOW6432Node" : string.Empty;
                return Path.Combine("HKEY_LOCAL_MACHINE\\SOFTWARE", registryWowKey, "Fensatix\\Interact Softphone");
            }
        }

        /// <summary>Gets the revision of the Softphone recorded under <see cref="HklmInteractSoftphoneKeyName"/>.</summary>
        public static string SoftphoneRegistryPath => GetSoftphoneInstallRevision();

        static string CommonProgramDataPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
        }

        static string SoftphoneDataDirectoryPath => Path.Combine(CommonProgramDataPath, SoftphoneDataDirectoryName);

        /// <summary>A unique configuration for file parsing of standard .NET arguments.</summary>
        /// <param name="args">A collection of command line arguments in string form.</param>
        /// <returns>A dictionary of validly parsed named arguments.</returns>
        public static Dictionary<string, string> ArgsToDictionary(IEnumerable<string> args)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            var pattern = new Regex("^/(?<key>[a-z0-9]+):?\"?(?<value>[-\\\\a-z0-9]*)\"?$");
            var matches = args.Select(
                    argument => pattern.Match(argument)).Where(m => m.Success);
            foreach (var arg in matches)
            {
                parameters[arg.Result("${key}")] = arg.Result("${value}");
            }

            return parameters;
        }

        /// <summary>Gets the "Interact not running" human readable error message localized for the machine.</summary>
        public static string CantConnectMessage => Softphone.Messages.InteractNotRunning;

        static int SessionIdOrDefault()
        {
            try
            {
                return Process.GetCurrentProcess().SessionId;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>Gets the version of the Softphone that was installed prior to the Wix upgrade sequence starting.</summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "We are returning this value")]
        public static string GetInstalledSoftphoneVersion()
        {
            var version = GetApiPointerFile(SoftphoneVersionParameterName);
            if (!string.IsNullOrEmpty(version))
            {
                return version;
            }

            return (string)Microsoft.Win32.Registry.GetValue(
                HklmInteractSoftphoneKeyName,
                SoftphoneVersionParameterName,
                string.Empty);
        }

        /// <summary>For files that are meant to be read by all local users, but only write to Admin.</summary>
        [SuppressMessage("Microsoft.Security", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Pointer file not existing is okay")]
        static string GetApiPointerFile(string parameterName)
        {
            try
            {
                var path = Path.Combine(SoftphoneDataDirectoryPath, parameterName);
                var messageLogger = MessageLogger;
                messageLogger?.Invoke("Softphone data path: " + path);
                return File.ReadLines(path).FirstOrDefault();
            }
            catch
            {
                // do nothing, isn't present
                return null;
            }
        }

        /// <summary>Gets the actual revision number of the Fensatix Interact Softphone installed.</summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "We are returning this value")]
        public static string GetSoftphoneInstallRevision()
        {
            var softphoneRevisionValue = Microsoft.Win32.Registry.GetValue(
                HklmInteractSoftphoneKeyName,
                SoftphoneApiRevisionParameterName,
                0);

            if (softphoneRevisionValue is string)
            {
                return (string)softphoneRevisionValue;
            }
            
            return "0.0.0.0";
        }

        static string SoftphoneInstallRevisionString => GetSoftphoneInstallRevision();

        /// <summary>Gets a value indicating whether we need to send the installer for an update to the Softphone.</summary>
        public static bool SoftphoneNeedsUpgrade
        {
            get
            {
                var actualVersion = new Version(SoftphoneInstallRevisionString);
                var requiredVersion = new Version(RequiredSoftphoneInstallRevision);

                var softphoneUpgradeNeeded = actualVersion < requiredVersion;

                var messageLogger = MessageLogger;
                if (messageLogger == null)
                {
                    return softphoneUpgradeNeeded;
                }

                messageLogger(
                    "Installed softphone version is " + SoftphoneInstallRevisionString + ".");
                return softphoneUpgradeNeeded;
            }
        }

        /// <summary>Adds a exception to a dictionary of parameters.</summary>
        /// <param name="parameters">A dictionary to add the exception to these parameters.</param>
        /// <param name="exception">A generic exception to be sent to this client.</param>
        /// <returns>The dictionary of parameters passed in, serialized.</returns>
        public static Dictionary<string, string> AddException(Dictionary<string, string> parameters, Exception exception)
        {
            var exceptionText = SerializeException(exception);
            if (!string.IsNullOrEmpty(exceptionText))
            {
                parameters[ExceptionParameterName] = exceptionText;
                parameters[ExceptionTypeParameterName] = exception.GetType().FullName;
            }
            else if (exception != null)
            {
                // Exceptions that could not be serialized are sent as text
                parameters[ExceptionTextParameterName] = exception.ToString();
            }

            return parameters;
        }

        [SuppressMessage("Microsoft.Security", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Still return something that toString will work on")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Can't dispose StringWriter before we read it")]
        static string SerializeException(Exception exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(exception.GetType());
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, exception);
                    return writer.ToString();
                }
            }
            catch (Exception)
            {
                // sort of fine, probably can't serialize it
                return string.Empty;
            }
        }

        /// <summary>Gets an exception that was sent across the IPC pipeline.</summary>
        /// <param name="parameters">Parameters sent over IPC.</param>
        /// <returns>An exception that might have been thrown in a remote process.</returns>
        public static object GetException(IDictionary<string, string> parameters)
        {
            if (parameters.ContainsKey(ExceptionTextParameterName))
            {
                return parameters[ExceptionTextParameterName];
            }
            
            if (!parameters.ContainsKey(ExceptionParameterName) || !parameters.ContainsKey(ExceptionTypeParameterName))
            {
                return null;
            }

            try
            {
                return DeserializeException(parameters[ExceptionParameterName], Type.GetType(parameters[ExceptionTypeParameterName]));
            }
            catch (Exception)
            {
                return null;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Disposed by caller.")]
        static Exception DeserializeException(string serializedException, Type type)
        {
            if (type == null || !typeof(Exception).IsAssignableFrom(type))
            {
                return null;
            }

            using (StringReader reader = new StringReader(serializedException))
            {
                return (Exception)new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
