namespace Fensatix.Interact.Data
{
    public partial class Configuration
    {
        /// <summary>
        /// Loads the configuration file.  When it is missing or cannot be read, the backup file is tried,
        /// and when that fails too a default configuration file is written and loaded.
        /// </summary>
        /// <returns>true if a configuration file was loaded</returns>
        private bool LoadConfigFileWithRecovery()
        {
            string configFile = ConfigFileFullPath;
            bool bFileExists = FileExists(configFile);

            if (bFileExists && LoadConfigFile(configFile))
            {
                return true;
            }

            if (bFileExists)
            {
                Trace.TraceError(string.Format("Unable to read configuration file {0}, trying its backup.", configFile));
            }
            else
            {
                Trace.TraceInformation(string.Format("No configuration file {0}, trying its backup.", configFile));
            }

            return LoadConfigFileTryCatch(bFileExists);
        }
    }
}
