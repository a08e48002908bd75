/*
 * Holds a per-tool table of supported versions, with the server version range each one needs, and
 * answers compatibility queries against it. The table round-trips through XmlSerializer: nested
 * Tool and VersionInfo objects keep their versions as strings in XML and as parsed System.Version
 * values in memory. It is filled from a VersionCompatibility array, from built-in defaults, or by
 * merging another matrix into it. Merging changes Tool and VersionInfo objects in place and stamps
 * LastUpdated only when something changed; lookups match tools by exact name and versions by
 * value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Fensatix.Interact.Portal;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Validation
{
    [Serializable]
    [XmlType("Compatibility")]
    public class CompatibilityMatrix
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the root object when
        /// deserializing.
        /// </summary>
        public CompatibilityMatrix() : base()
        {
        }

        /// <summary>
        /// Wraps each VersionCompatibility entry in a Tool, keeping their order; with a null array,
        /// Tools stays null and LastUpdated keeps its default value.
        /// </summary>
        internal CompatibilityMatrix(VersionCompatibility[] compatibilities) : this()
        {
            if (compatibilities != null)
            {
                Tools = new Tool[compatibilities.Length];
                for (int i = 0; i < compatibilities.Length; ++i)
                {
                    Tools[i] = new Tool(compatibilities[i]);
                }

                //Now that we have filled in our tool array, set the date when the data is valid
                LastUpdated = DateTime.UtcNow;
            }

            return;
        }

        /// <summary>
        /// Written as an xs:dateTime attribute; every code path that sets it here stores a UTC
        /// time.
        /// </summary>
        [XmlAttribute(DataType = "dateTime")]
        public DateTime LastUpdated { get; set; }
        [XmlAttribute]
        public string Advertising { get; set; }
        /// <summary>
        /// Without a wrapper element, each array item becomes its own repeated Tool element
        /// directly under the Compatibility element.
        /// </summary>
        [XmlElement("Tool")]
        public Tool[] Tools { get; set; }

        /// <summary>
        /// A null array and an empty array both count as having no tools, so callers need not tell
        /// them apart.
        /// </summary>
        internal bool HasNoTools()
        {
            if (Tools != null)
                return Tools.Length == 0;
            else
                return true;
        }

        /// <summary>
        /// Replaces the whole tool list with two tools named by string resources, each given one
        /// version entry with a server minimum and no server maximum.
        /// </summary>
        internal void LoadDefaults()
        {
            string[] tools = new string[]
          {
            App.Strings.ReadString(1700),
            App.Strings.ReadString(1848),
          }
          ;

            // The single default version given to every default tool.
            string vStr = "5.1.0.0";

            // The lowest server version the default entry accepts; with no ServerMax, no upper
            // limit applies.
            string serverMin = "8.0.0.0";

            // Holds two composite-format placeholders, {0} and {1}; nothing in this class fills
            // them in.
            this.Advertising = @"You are using an early release of Fensatix Interact {0}.
 
Interact {0} is compatible with Fensatix OS release {1} or later.";

            this.LastUpdated = DateTime.UtcNow;
            Tool[] toolArray = new Tool[tools.Length];

            int numTools = 0;
            // One version per tool, so the entry goes in slot numVersions - 1, which is 0.
            int numVersions = 1;
            foreach (string toolName in tools)
            {
                Tool tool = new Tool(toolName);
                tool.Versions = new VersionInfo[numVersions];

                VersionInfo pInfo = new VersionInfo();
                pInfo.Version = Version.Parse(vStr);
                pInfo.ServerMin = Version.Parse(serverMin);
                tool.Versions[numVersions - 1] = pInfo;

                toolArray[numTools++] = tool;
            } // foreach( string toolName in tools )

            this.Tools = toolArray;

            return;
        }

        /// <summary>
        /// Folds another matrix into this one and returns true if anything changed. An incoming
        /// matrix with no tools only prunes this matrix's own versions. Otherwise each incoming
        /// tool either merges into the same-named tool here or is appended to the end.
        /// </summary>
        internal bool MergeFrom(CompatibilityMatrix cm)
        {
            bool updated = false;

            // Get the new matrix
            List<Tool> newTools = new List<Tool>();
            if (this.Tools != null)
            {
                // The list is new, but its Tool objects are the ones in this.Tools, so merging
                // into a found tool changes this matrix directly.
                newTools = new List<Tool>(this.Tools);
            }

            // If the incoming matrix holds no tool definitions, just drop the unsupported versions...
            if (cm != null && cm.HasNoTools())
            {
                foreach (Tool toolOrig in newTools)
                {
                    // |= keeps the flag set once any tool has reported a change.
                    updated |= toolOrig.RemoveDuplicateVersions();
                } // foreach ( Tools tool in newTools )
            } // if( cm != null && cm.HasNoTools() )
            else
            {
                // Get the old matrix
                List<Tool> newToolTemp = new List<Tool>();
                // A null cm skips the HasNoTools branch and lands here, where this guard leaves
                // nothing to merge, so the method returns false and LastUpdated stays as it was.
                if (cm != null && cm.Tools != null)
                {
                    foreach (Tool toolCM in cm.Tools)
                    {
                        // string.Equals is ordinal and case-sensitive, so names that differ only
                        // by case count as different tools.
                        Tool found = newTools.Find(delegate(Tool t) { return t.Name.Equals(toolCM.Name); });

                        // Tool not found, just add it to the new matrix
                        if (found == null)
                        {
                            // The incoming Tool object is appended by reference, not copied.
                            newToolTemp.Add(toolCM);
                            updated |= true;
                        }
                        else
                        {
                            updated |= found.MergeFrom(toolCM);
                        }
                    } // foreach ( Tools tool in newTools )
                } // if( cm != null && cm.Tools != null )


                if (newToolTemp.Count > 0)
                {
                    // Existing tools come first and new ones follow in incoming order; for
                    // example, 2 existing tools plus 1 new tool give a 3-slot array with the new
                    // tool at index 2.
                    Tool[] newArray = new Tool[newTools.Count + newToolTemp.Count];
                    newTools.CopyTo(newArray, 0);
                    newToolTemp.CopyTo(newArray, newTools.Count);
                    this.Tools = newArray;
                    updated = true;
                } // if (newToolTemp.Count > 0)
            }

            if (updated)
            {
                // The timestamp moves only when the content changed, so a no-op merge keeps the
                // earlier date.
                this.LastUpdated = DateTime.UtcNow;
            }

            return updated;
        } // internal bool MergeFrom(CompatibilityMatrix cm)

        /// <summary>
        /// Returns a Results whose ErrorCode is set only on failure. An unknown tool, or a tool
        /// with no versions, returns Results as newly constructed. An exact version match is
        /// checked first; failing that, the newest listed version below the requested one is used.
        /// </summary>
        internal Results CheckCompatibility(string toolName, Version toolVersion, Version serverVersion)
        {
            Results results = new Results();

            // Get the new matrix
            List<Tool> newTools = new List<Tool>(this.Tools);

            // Find the tool.
            Tool foundTool = newTools.Find(delegate(Tool t) { return t.Name.Equals(toolName); });

            if (foundTool != null)
            {
                // For Tools with no versions, return always succeed
                if (foundTool.Versions.Length > 0)
                {
                    List<VersionInfo> Versions = new List<VersionInfo>(foundTool.Versions);

                    // Find the specific tool version
                    VersionInfo specificVersion = Versions.Find(delegate(VersionInfo t) { return t.Version == toolVersion; });

                    if (specificVersion != null)
                    {
                        // Version.CompareTo ranks any instance above null, so an entry with no
                        // ServerMin passes this check.
                        if (serverVersion.CompareTo(specificVersion.ServerMin) >= 0)
                        {
                            // If the max is defined, and the serverVersion is greater than the serverMax
                            // return failure with a serverMaximumFailure ErrorCode
                            if (specificVersion.ServerMax != null)
                            {
                                if (serverVersion.CompareTo(specificVersion.ServerMax) > 0)
                                {
                                    results.ErrorCode = ErrorCode.serverMaximumFailure;
                                }
                            }
                        }
                        else
                        {
                            results.ErrorCode = ErrorCode.serverMinimumFailure;
                        }
                    } // if( specificVersion != null )
                    else
                    {
                        // Fall back to the versions older than the requested tool version...
                        List<VersionInfo> generalVersions = Versions.FindAll(delegate(VersionInfo t) { return t.Version.CompareTo(toolVersion) < 0; });

                        if (generalVersions.Count > 0)
                        {
                            // Use the newest of the older versions...
                            generalVersions.Sort(delegate(VersionInfo vi1, VersionInfo vi2) { return vi1.Version.CompareTo(vi2.Version); });
                            VersionInfo generalInfo = (VersionInfo)generalVersions[generalVersions.Count - 1];

                            if (serverVersion.CompareTo(generalInfo.ServerMin) >= 0)
                            {
                                // If the max is defined, and the serverVersion is greater than the serverMax
                                // return failure with a serverMaximumFailure ErrorCode
                                if (generalInfo.ServerMax != null)
                                {
                                    if (serverVersion.CompareTo(generalInfo.ServerMax) > 0)
                                    {
                                        results.ErrorCode = ErrorCode.serverMaximumFailure;
                                    }
                                }
                            } // if ( serverVersion.CompareTo(generalInfo.ServerMin) >= 0)
                            else
                            {
                                results.ErrorCode = ErrorCode.serverMinimumFailure;
                            }
                        } // if( generalVersions.Count > 0 )
                        else
                        {
                            // Only reached when every listed version is equal to or newer than the
                            // request, such as a request for 4.0 against 5.0, 5.1 and 6.0.
                            results.ErrorCode = ErrorCode.invalidToolVersion;
                        }
                    } // else generic version match
                }
            } // if (foundTool != null)

            return results;
        } // internal Results CheckCompatibility(string toolName, Version toolVersion, Version serverVersion)

        /// <summary>
        /// Returns the entry whose version equals toolVersion by value, or null when the tool is
        /// unknown, has no versions, or lists no such version; there is no fallback to older
        /// versions here.
        /// </summary>
        internal VersionInfo FindVersionInfo(string toolName, Version toolVersion)
        {
            // Get the new matrix
            List<Tool> tools = new List<Tool>(this.Tools);
            VersionInfo vinfo = null;
            // Find the tool.
            Tool foundTool = tools.Find(delegate(Tool t) { return t.Name.Equals(toolName); });

            if (foundTool != null)
            {
                // For Tools with no versions, return always succeed
                if (foundTool.Versions.Length > 0)
                {
                    List<VersionInfo> Versions = new List<VersionInfo>(foundTool.Versions);

                    // Find the specific tool version
                    VersionInfo specificVersion = Versions.Find(delegate(VersionInfo t) { return t.Version.CompareTo(toolVersion) == 0; });
                    vinfo = specificVersion;
                }
            } // if (foundTool != null)


            return vinfo;
        }

        /// <summary>
        /// Returns the highest listed version strictly above the given one, or null if none exists.
        /// With 5.0, 5.1 and 6.0 listed, asking from 5.0 gives 6.0 and asking from 6.0 gives null.
        /// </summary>
        internal Version FindNewestNewerVersion(string toolName, Version version)
        {
            Version vinfo = null;
            // Get the new matrix
            List<Tool> tools = new List<Tool>(this.Tools);
            // Find the tool.
            Tool foundTool = tools.Find(delegate(Tool t) { return t.Name.Equals(toolName); });

            if (foundTool != null)
            {
                // For Tools with no versions, return always succeed
                if (foundTool.Versions.Length > 0)
                {
                    List<VersionInfo> Versions = new List<VersionInfo>(foundTool.Versions).FindAll(delegate(VersionInfo t) { return t.Version.CompareTo(version) > 0; });

                    if (Versions.Count > 0)
                    {
                        // Comparing vi2 to vi1 sorts in descending order, so index 0 holds the
                        // newest version.
                        Versions.Sort(delegate(VersionInfo vi1, VersionInfo vi2) { return vi2.Version.CompareTo(vi1.Version); });
                        vinfo = Versions[0].Version;
                    }
                }
            } // if (foundTool != null)


            return vinfo;
        }

        /// <summary>
        /// One named tool with its own advertising text and the versions known for it.
        /// </summary>
        public class Tool
        {
            string name;
            string advert;
            VersionInfo[] versions;

            public Tool()
            {
            }

            internal Tool(string toolName)
            {
                this.Name = toolName;
            }

            /// <summary>
            /// Copies name and advertising, and converts each incoming version entry, keeping the
            /// same order.
            /// </summary>
            internal Tool(VersionCompatibility pctm)
            {
                Name = pctm.Name;
                Advertising = pctm.Advertising;

                int len = pctm.Versions.Length;
                Versions = new VersionInfo[len];
                for (int i = 0; i < len; ++i)
                {
                    Versions[i] = new VersionInfo(pctm.Versions[i]);
                }
            }

            [XmlAttribute]
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            [XmlAttribute]
            public string Advertising
            {
                get { return advert; }
                set { advert = value; }
            }

            [XmlElement("Version")]
            public VersionInfo[] Versions
            {
                get { return versions; }
                set { versions = value; }
            }

            /// <summary>
            /// Merges versions first, then takes the incoming advertising text whenever it differs,
            /// even if the incoming text is null.
            /// </summary>
            internal bool MergeFrom(Tool newTool)
            {
                bool updated = Update(newTool.Versions);

                if (Advertising != newTool.Advertising)
                {
                    Advertising = newTool.Advertising;
                    updated = true;
                }

                return updated;
            }

            internal bool RemoveDuplicateVersions()
            {
                bool updated = false;
                // Get the current versions
                List<VersionInfo> currentVersions = new List<VersionInfo>(this.Versions);

                List<VersionInfo> newTools = currentVersions.FindAll(delegate(VersionInfo t) { return t.Version.CompareTo(Fensatix.Utility.ApplicationHelper.ApplicationVersion) > 0; });

                // Remove any VersionInfo's included in the new list...
                foreach (VersionInfo vi in newTools)
                {
                    // Each candidate removes the first entry with an equal version, so two equal
                    // entries above the limit are both removed, one per loop pass.
                    int pos = currentVersions.FindIndex(delegate(VersionInfo t) { return t.Version.CompareTo(vi.Version) == 0; });
                    if (pos >= 0)
                    {
                        currentVersions.RemoveAt(pos);
                        updated = true;
                    }
                } // foreach( VersionInfo vi in newTools ) {

                // Replace the new Array if updated is true
                if (updated)
                {
                    // The array is replaced only after a removal, so an untouched tool keeps its
                    // original array.
                    VersionInfo[] newArray = new VersionInfo[currentVersions.Count];
                    currentVersions.CopyTo(newArray, 0);
                    this.Versions = newArray;
                }

                return updated;
            } // internal bool RemoveDuplicateVersions()

            /// <summary>
            /// Prunes first, then merges each incoming entry into the existing entry with the same
            /// version, or queues it to be appended. Incoming entries are not pruned, so a version
            /// removed above can be added back here.
            /// </summary>
            bool Update(VersionInfo[] cmVersions)
            {
                bool updated = false;

                // Get the old matrix
                List<VersionInfo> newVersionTemp = new List<VersionInfo>();
                updated = RemoveDuplicateVersions();

                // This is read after pruning, so matches are looked up only among the versions
                // that remain.
                List<VersionInfo> currentVersions = new List<VersionInfo>(this.Versions);

                foreach (VersionInfo vi in cmVersions)
                {
                    // Find a match for the specified version.
                    VersionInfo found = currentVersions.Find(delegate(VersionInfo t) { return t.Version.CompareTo(vi.Version) == 0; });

                    if (found == null)
                    {
                        newVersionTemp.Add(vi);
                        updated = true;
                    }
                    else
                    {
                        // found is an element of this.Versions, so its merge changes the stored
                        // entry in place.
                        updated |= found.MergeFrom(vi);
                    }
                } // foreach( VersionInfo vi in cmVersions )

                // Get the old matrix
                if (updated)
                {
                    // Rebuilt whenever anything changed, even when only in-place merges happened;
                    // existing entries keep their order and new ones are appended.
                    VersionInfo[] newArray = new VersionInfo[currentVersions.Count + newVersionTemp.Count];
                    currentVersions.CopyTo(newArray, 0);

                    if (newVersionTemp.Count > 0)
                    {
                        newVersionTemp.CopyTo(newArray, currentVersions.Count);
                    }

                    this.Versions = newArray;
                    updated = true;
                } // if( updated )

                return updated;
            } // bool Update(VersionInfo[] cmVersions)
        } // public class Tool

        /// <summary>
        /// One tool version with the server range it supports; its string properties are the XML
        /// form of the parsed Version properties.
        /// </summary>
        public class VersionInfo
        {
            string advert;

            internal VersionInfo()
            {
            }

            internal VersionInfo(CompatibleVersion pctm)
            {
                VersionStr = pctm.Version;
                Advertising = pctm.Advertising;
                ServerMinStr = pctm.ServerMin;
                ServerMaxStr = pctm.ServerMax;
            }

            [XmlAttribute]
            public string Advertising
            {
                get { return advert; }
                set { advert = value; }
            }

            [XmlAttribute(AttributeName = "ServerMin")]
            public string ServerMinStr
            {
                get
                {
                    // A null Version maps to a null string, so XmlSerializer leaves the attribute
                    // out.
                    return (ServerMin != null) ? ServerMin.ToString() : null;
                }
                set
                {
                    // Parsing happens on assignment, so a malformed string throws from
                    // Version.Parse during deserialization or construction.
                    ServerMin = (value != null) ? Version.Parse(value) : null;
                }
            }

            [XmlIgnore]
            internal Version ServerMin { get; set; }

            [XmlAttribute(AttributeName = "ServerMax")]
            public string ServerMaxStr
            {
                get
                {
                    return (ServerMax != null) ? ServerMax.ToString() : null;
                }
                set
                {
                    ServerMax = (value != null) ? Version.Parse(value) : null;
                }
            }

            [XmlIgnore]
            internal Version ServerMax { get; set; }

            /// <summary>
            /// Stored as the element's text content rather than as an attribute.
            /// </summary>
            [XmlText]
            public string VersionStr
            {
                get
                {
                    return (Version != null) ? Version.ToString() : null;
                }
                set
                {
                    Version = (value != null) ? Version.Parse(value) : null;
                }
            }

            [XmlIgnore]
            internal Version Version { get; set; }

            /// <summary>
            /// Takes the incoming server range and reports whether it differed. ServerMin is
            /// replaced whenever it compares unequal. For ServerMax: if both are null nothing
            /// changes; if only the incoming value is set it is taken; if both are set the incoming
            /// one is assigned and counts as a change only if it differs; if only the existing
            /// value is set it is cleared.
            /// </summary>
            internal bool MergeFrom(VersionInfo vi)
            {
                bool changed = false;

                if (vi.ServerMin.CompareTo(ServerMin) != 0)
                {
                    changed = true;
                    ServerMin = vi.ServerMin;
                }

                if (ServerMax == null)
                {
                    if (vi.ServerMax != null)
                    {
                        changed = true;
                        ServerMax = vi.ServerMax;
                    }
                }
                else if (vi.ServerMax != null)
                {
                    // Assigning an equal value is harmless, so the flag tracks only a real
                    // difference.
                    changed |= vi.ServerMax.CompareTo(ServerMax) != 0;
                    ServerMax = vi.ServerMax;
                }
                else
                {
                    changed = true;
                    ServerMax = null;
                }

                return changed;
            }
        } // public class VersionInfo
    }
}
