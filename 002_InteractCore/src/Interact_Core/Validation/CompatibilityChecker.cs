/*
 * Keeps a compatibility matrix of tool versions, persisted as XML through the shared
 * Configuration, and uses it to check this application and its licensed extensions against the
 * server version. The constructor loads the saved matrix, or builds and saves defaults when none
 * is usable. Compatibility and upgrade checks record upgrade candidates in upgradeList and
 * NewestVersion. CheckForUpgrades then pulls a fresh table from the server, merges it into the
 * matrix, and asks the server for details of the chosen upgrade. This stores Credentials,
 * Advertising and UpdateUrl. ResetNewestVersion must be called before CheckForUpgrades will
 * contact the server again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

using Fensatix.Interact.Data;
using Fensatix.Interact.Portal;
using Fensatix.Utility;

namespace Fensatix.Interact.Validation
{
    public class CompatibilityChecker
    {
        public const string Interact = "Fensatix Interact";
        private const string CompatibilityFilename = "Compatibility.xml";

        private string compatibilityPath { get { return Path.Combine(applicationDataPath, CompatibilityFilename); } }
        private readonly string applicationDataPath = ApplicationHelper.LocalApplicationDataPath;

        /// <summary>
        /// Maps an upper-cased license name to the item name used in the matrix, so lookups through
        /// GetExtensionName ignore letter case.
        /// </summary>
        private readonly Dictionary<string, string> ExtensionGUIDs = new Dictionary<string, string>()
        {
            { "INTERACT", Interact },
            { "WORXCALL", GUIDs.Worxcall }
        };

        private CompatibilityMatrix Matrix { get; set; }

        internal Version ServerVersion { get; set; }

        internal string MAC { get; set; }

        internal string InteractGuid { get; set; }

        private Version InteractVersion { get; set; }

        private Configuration Config { get; set; }

        internal Version NewestVersion { get; set; }

        /// <summary>
        /// Upgrade candidates gathered by UpdateItemStatus. Entries are only appended, each with a
        /// strictly higher version than the one before, until ResetNewestVersion clears the list.
        /// </summary>
        private List<UpgradeRequestData> upgradeList { get; set; }

        internal Credentials Credentials { get; private set; }

        internal string Advertising { get; private set; }
        internal string UpdateUrl { get; private set; }

        public event EventHandler<string> AdvertisingChanged;

        internal CompatibilityChecker()
        {
            InteractVersion = ApplicationHelper.ApplicationVersion;
            Config = Configuration.Instance;
            upgradeList = new List<UpgradeRequestData>();

            Initialize();
        }

        private void Initialize()
        {
            LoadMatrix();

            // A matrix that fails to deserialize, or one with no tools, is replaced by defaults.
            // The defaults are saved at once so the next start finds a usable matrix.
            if (Matrix == null || Matrix.HasNoTools())
            {
                CreateDefaultMatrix();

                SaveMatrix();
            }
        }

        internal void SaveMatrix()
        {
            SaveCompatibilityMatrix();
        }

        /// <summary>
        /// When a matrix already exists, the incoming one is merged in, and it is saved only when
        /// MergeFrom reports a change. With no current matrix, the incoming one is adopted and
        /// saved. A null argument changes nothing.
        /// </summary>
        internal void UpdateMatrix(CompatibilityMatrix matrix)
        {
            if (Matrix != null)
            {
                if (matrix != null)
                {
                    if (Matrix.MergeFrom(matrix))
                    {
                        SaveMatrix();
                    }
                }
            }
            else if (matrix != null)
            {
                Matrix = matrix;
                SaveMatrix();
            }
        }

        /// <summary>
        /// Expects ServerVersion to be set first. As a side effect it may record this application
        /// as an upgrade candidate.
        /// </summary>
        internal Results CheckCompatibility()
        {
            var results = Matrix.CheckCompatibility(Interact, InteractVersion, ServerVersion);

            bool isNewer = UpdateItemStatus(Interact, InteractGuid);

            return results;
        }

        internal Results CheckCompatibility(LicenseIdentifier identifier)
        {
            // Unknown license names map to null, because TryGetValue yields the default value on a
            // miss.
            string name = GetExtensionName(identifier.Name);
            var results = Matrix.CheckCompatibility(name, InteractVersion, ServerVersion);

            bool isNewer = UpdateItemStatus(name, identifier.GUID);

            return results;
        }

        /// <summary>
        /// Records an item only when its newest newer version beats the best seen so far. Example:
        /// running 2.1 with NewestVersion null, a matrix entry of 2.3 is added, since
        /// Version.CompareTo(null) is positive. A later item offering 2.2 compares below 2.3 and is
        /// not added.
        /// </summary>
        private bool UpdateItemStatus(string itemName, string guid)
        {
            bool result = false;

            var newVersion = Matrix.FindNewestNewerVersion(itemName, InteractVersion);
            if (newVersion != null)
            {
                if ((newVersion.CompareTo(NewestVersion) > 0))
                {
                    NewestVersion = new Version(newVersion.ToString());

                    Matrix.FindVersionInfo(itemName, newVersion);

                    var details = new UpgradeRequestData(itemName, guid, null, NewestVersion);
                    upgradeList.Add(details);

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// The server is only contacted while NewestVersion is null. Once a candidate exists,
        /// result stays false and the method returns false until ResetNewestVersion is called.
        /// </summary>
        internal bool CheckForUpgrades(List<LicenseIdentifier> identifiers)
        {
            bool result = false;

            Results results = new Results();

            if (NewestVersion == null)
            {
                result = RequestCompatibility().Success;

                if (result)
                {
                    // The application is checked before the extensions, so it always gets the
                    // first chance to set NewestVersion.
                    bool isNewer = UpdateItemStatus(Interact, InteractGuid);

                    foreach (LicenseIdentifier identifier in identifiers)
                    {
                        bool upgrade = UpdateItemStatus(GetExtensionName(identifier.Name), identifier.GUID);
                    }
                }
            }

            if (result)
            {
                if (upgradeList.Count > 0)
                {
                    result = GetNewestDetails(upgradeList).Success;
                }
            }

            // True only when the compatibility request succeeded, the details request succeeded,
            // and at least one candidate exists.
            return (result && (upgradeList.Count > 0));
        }

        internal void ResetNewestVersion()
        {
            NewestVersion = null;
            upgradeList.Clear();
        }

        /// <summary>
        /// Advertising is updated and AdvertisingChanged is raised whenever the transport returns
        /// OK, even if the server reports failure. The matrix is merged only on server success.
        /// </summary>
        private Results RequestCompatibility()
        {
            var traceInstance = Trace.Instance;
            Results results = new Results();

            CompatibilityRequest compatibilityRequest = new CompatibilityRequest();

            compatibilityRequest.Version = InteractVersion.ToString();

            ErrorCode errorCode = compatibilityRequest.Invoke(null);
            if (errorCode == ErrorCode.OK)
            {
                var jsonResult = compatibilityRequest.Results;

                if (jsonResult.Success)
                {
                    VersionCompatibility[] vCompat = jsonResult.CompatibilityTable;

                    UpdateMatrix(new CompatibilityMatrix(vCompat));
                }
                else
                {
                    results.ErrorCode = ErrorCode.CompatibilityRequestFailure;
                }

                Advertising = jsonResult.Advertising;

                AdvertisingChanged?.Invoke(this, Advertising);
            }
            else
            {
                results.ErrorCode = ErrorCode.CompatibilityRequestFailure;
            }

            return results;
        }

        /// <summary>
        /// Sends every collected candidate along with the client and server versions. It accepts
        /// the first returned upgrade only if its version equals that of the first entry in
        /// upgradeList.
        /// </summary>
        private Results GetNewestDetails(List<UpgradeRequestData> upgradeRequests)
        {
            Results results = new Results();

            UpgradeListRequest upgradeListRequest = new UpgradeListRequest();

            upgradeListRequest.Version = InteractVersion.ToString();
            upgradeListRequest.MAC = MAC;
            upgradeListRequest.ServerVersion = ServerVersion;

            upgradeListRequest.Upgrades = upgradeRequests;

            ErrorCode errorCode = upgradeListRequest.Invoke(null);
            if (errorCode == ErrorCode.OK)
            {
                var jsonResult = upgradeListRequest.Results;

                if (jsonResult.Success)
                {
                    if (jsonResult.AvailableUpgrades.Length > 0)
                    {
                        //Update Response should only have one upgrade in the list
                        var upgradeResult = jsonResult.AvailableUpgrades[0];

                        if (upgradeResult.Success)
                        {
                            Version upgradeVersion = Version.Parse(upgradeResult.Version);
                            // UpgradeVersion is held as a string, so it is parsed here before the
                            // comparison.
                            Version requestedVersion = Version.Parse(upgradeList[0].UpgradeVersion);

                            //Make sure the upgrade that the server is returning is the one requested.
                            if (upgradeVersion.CompareTo(requestedVersion) == 0)
                            {
                                Credentials = upgradeResult.PortalCredentials;

                                // Called here mainly so that UpdateUrl gets set from the manifest.
                                var nextFensatixVersion = GetMinimumManifestFensatixVersion(upgradeResult.Manifest);
                            }
                            else
                            {
                                results.ErrorCode = ErrorCode.UpdateVersionMismatchError;
                            }
                        }
                        else
                        {
                            results.ErrorCode = ErrorCode.UpdateResultNotSuccess;
                        }
                    }
                    else
                    {
                        results.ErrorCode = ErrorCode.UpgradeListRequestFailure;
                    }
                }
                else
                {
                    results.ErrorCode = ErrorCode.UpgradeListRequestFailure;
                }
            }
            else
            {
                results.ErrorCode = ErrorCode.UpgradeListRequestFailure;
            }

            return results;
        }

        /// <summary>
        /// Expects a root element named items. It reads the optional child elements version and
        /// updateUrl, and returns null when there is no version element.
        /// </summary>
        private Version GetMinimumManifestFensatixVersion(string manifest)
        {
            Version version = null;

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities while
            // loading.
            doc.XmlResolver = null;
            doc.LoadXml(manifest);

            XmlNode rootNode = doc.SelectSingleNode("items");
            XmlNode node = rootNode.SelectSingleNode("version");
            if (node != null)
            {
                version = Version.Parse(node.InnerText);
            }

            node = rootNode.SelectSingleNode("updateUrl");
            if (node != null)
            {
                UpdateUrl = node.InnerText;
            }

            return version;
        }

        private void LoadMatrix()
        {
            // Cleared first so that a missing or unreadable saved matrix leaves Matrix null, which
            // Initialize treats as a cue to build defaults.
            Matrix = null;
            if (Config.Compatibility != null)
            {
                StringReader xmlReader = null;

                try
                {
                    var ser = new XmlSerializer(typeof(Validation.CompatibilityMatrix));
                    xmlReader = new StringReader(Config.Compatibility);
                    Matrix = (CompatibilityMatrix)ser.Deserialize(xmlReader);
                }
                catch (Exception)
                {
                    //Do nothing.  Defaults will be built later
                }
                finally
                {
                    xmlReader.Close();
                    xmlReader = null;
                }
            }
        }

        private void SaveCompatibilityMatrix()
        {
            if (Matrix != null)
            {
                var ser = new XmlSerializer(typeof(Validation.CompatibilityMatrix));

                XmlSerializerNamespaces NamesSpaces = new XmlSerializerNamespaces();

                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd namespace declarations to the root.
                NamesSpaces.Add("", "");

                using (var strmWriter = new StringWriter())
                {
                    using (XmlWriter wr = XmlWriter.Create(strmWriter))
                    {
                        ser.Serialize(wr, Matrix, NamesSpaces);
                    }

                    var xmlString = strmWriter.ToString();
                    Config.SaveCompatibility(xmlString);
                }
            }
        }

        private void CreateDefaultMatrix()
        {
            Matrix = new CompatibilityMatrix();
            Matrix.LoadDefaults();
        }

        /// <summary>
        /// The name is upper-cased before lookup, so "worxcall" and "WorxCall" both match the
        /// WORXCALL key.
        /// </summary>
        private string GetExtensionName(string padName)
        {
            string extensionName = string.Empty;
            bool ok = ExtensionGUIDs.TryGetValue(padName.ToUpper(), out extensionName);

            return extensionName;
        }
    }
}
