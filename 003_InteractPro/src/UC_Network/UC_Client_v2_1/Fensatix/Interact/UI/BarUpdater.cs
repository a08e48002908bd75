/*
 * Reconciles a saved bar-layout XML string against a default layout, then rewrites attributes on
 * the bars it keeps. UpdateLayout is the entry point. LoadXml parses the saved layout and checks
 * seven fixed bar names. A bar mentioned only in the saved text is removed, and a bar mentioned
 * only in the default is copied in from a freshly parsed default. UpdateXml finds and optionally
 * detaches a bar within a scope picked by BarSearchMode, and InsertIntoDoc or InsertGroupIntoDoc
 * place a found element depending on whether it is a bar or a bar container. UpdateActiveCalls
 * then walks the merged tree and normalizes those seven bars before the XML is turned back into a
 * string.
 */
using System;
using System.Xml;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The layout methods read no instance state, so each UpdateLayout call depends only on the two
    /// strings passed in.
    /// </summary>
    public class BarUpdater
    {
        /// <summary>
        /// Picks the part of the layout UpdateXml scans. Any covers both dock containers and
        /// docksite bar containers, and Docked and Floating cover only bars directly under a dock
        /// container. Every other value (Direct, Wrapped, Hidden, Pinned) falls to the default
        /// branch, which scans docksites whose Left attribute is -1 or -2.
        /// </summary>
        private enum BarSearchMode
        {
            Any = 0,
            Direct = 1,
            Wrapped = 2,
            Docked = 3,
            Floating = 4,
            Hidden = 5,
            Pinned = 6
        }
        /// <summary>
        /// Element and attribute names are matched exactly against the layout XML; bar names are
        /// compared with the name attribute after it is lowercased, so the bar-name constants must
        /// stay lowercase to match.
        /// </summary>
        private const string LayoutElement = "dotnetbarlayout";
        private const string DocumentsElement = "documents";
        private const string DockSiteElement = "docksite";
        private const string BarContainerElement = "barcontainer";
        private const string DockingSideStr = "dockingside";
        private const string DockContainerElement = "dockcontainer";
        private const string CanDockLeftAttribute = "candockleft";
        private const string CanDockRightAttribute = "candockright";
        private const string LeftStr = "Left";
        private const string RightStr = "Right";
        private const string BarsElement = "bars";
        private const string BarElement = "bar";
        private const string NameAttribute = "name";
        private const string TextAttribute = "text";
        private const string AutoHideAttribute = "autohide";
        private const string BackColorAttribute = "backcolor";
        private const string ActiveCallsBarStr = "activecallsbar";
        private const string CallHistoryBarStr = "callhistorybar";
        private const string CurrentCallsBarStr = "currentcallsbar";
        private const string DialPadBarStr = "dialpadbar";
        private const string OutsideLinesBarStr = "outsidelinesbar";
        private const string ParkedCallsBarStr = "parkedcallsbar";
        private const string StatusBarStr = "statusbar";
        private const string AgentsBarStr = "agentsbar";
        public const string MessagesBarStr = "messagesbar_v2";
        private const string BarTextAttribute = "text";
        private XmlElement activeBarElement;
        public BarUpdater()
		{
			
		}

        public XmlElement ActiveBarElement
        {
            get
            {
                return activeBarElement;
            }
            set
            {
                activeBarElement = value;
            }
        }

        /// <summary>
        /// Returns null when the saved layout is null or empty, without looking at the default;
        /// otherwise returns the merged and normalized layout. The saved string must be well-formed
        /// XML or XmlDocument.LoadXml throws XmlException. The default is parsed only when a bar
        /// has to be added, but it must be non-null because its text is searched with Contains.
        /// </summary>
        public string UpdateLayout(string savedLayoutDefinition, string defaultLayoutDefinition)
        {
            string xml = null;

            if (!string.IsNullOrEmpty(savedLayoutDefinition))
            {
                // Merging runs before normalization, so bars copied in from the default are
                // normalized by UpdateActiveCalls as well.
                XmlDocument doc = LoadXml(savedLayoutDefinition, defaultLayoutDefinition);
                UpdateActiveCalls(ref doc);
                xml = doc.OuterXml;
            }

            return xml;
        }
 
        /// <summary>
        /// Does nothing unless the root is named dotnetbarlayout. The foreach casts each child node
        /// of the root to XmlElement, so a non-element child such as a comment would throw
        /// InvalidCastException.
        /// </summary>
        private void UpdateActiveCalls(ref XmlDocument doc)
        {
            XmlElement mainElement = doc.DocumentElement;
            if (mainElement != null && mainElement.Name == LayoutElement)
            {
                foreach (XmlElement e in mainElement.ChildNodes)
                {
                    UpdateWindows(e);
                }
            }
        }

        /// <summary>
        /// Recursive walk: documents, docksite and barcontainer elements are only descended into.
        /// Dockingside and dockcontainer elements have their direct bar children rewritten, and any
        /// other name is ignored along with its subtree. Recursion stops at dockingside and
        /// dockcontainer, so bars nested deeper under them are not visited.
        /// </summary>
        private void UpdateWindows(XmlElement e)
        {
            switch (e.Name)
            {
                case DocumentsElement:
                case DockSiteElement:
                case BarContainerElement:
                    foreach (XmlElement xe in e.ChildNodes)
                    {
                        UpdateWindows(xe);
                    }

                    break;
                case DockingSideStr:
                case DockContainerElement:
                    UpdateDockingSite(e);
                    break;
            }
        }

        /// <summary>
        /// Only direct children named bar whose lowercased name is one of the seven reconciled bars
        /// are changed; other children are left alone. A missing name attribute reads as an empty
        /// string and matches no case.
        /// </summary>
        private void UpdateDockingSite(XmlElement dhElement)
        {
            foreach (XmlElement e in dhElement.ChildNodes)
            {
                if (e.Name == BarElement)
                {
                    string barname = e.GetAttribute(NameAttribute).ToLowerInvariant();
                    switch (barname)
                    {
                        case ActiveCallsBarStr: 
                        case CallHistoryBarStr: 
                        case CurrentCallsBarStr:
                        case DialPadBarStr: 
                        case OutsideLinesBarStr: 
                        case ParkedCallsBarStr: 
                        case StatusBarStr:
							// XmlConvert writes these as "false" and "0", so every matching bar
							// ends up with autohide="false" and backcolor="0" whether or not it
							// had them; text and parent are then removed when present.
							e.SetAttribute(AutoHideAttribute, XmlConvert.ToString(false));
							e.SetAttribute(BackColorAttribute, XmlConvert.ToString(0));

							if (e.HasAttribute(TextAttribute))
							{
								e.RemoveAttribute(TextAttribute);
							}

							if (e.HasAttribute("parent"))
							{
								e.RemoveAttribute("parent");
							}
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Presence is decided by a plain, case-sensitive substring search of the raw XML text, not
        /// by parsing. A name appearing anywhere, even inside another attribute value, counts as
        /// present, while an upper-case spelling does not. For each bar: present in both or in
        /// neither, nothing happens; only in saved, it is removed; only in default, it is copied
        /// in. The seven bars are handled in a fixed order, each against doc as the previous steps
        /// left it.
        /// </summary>
        private XmlDocument LoadXml(string savedLayoutDefinition, string defaultLayoutDefinition)
        {
            bool sFlag = savedLayoutDefinition.Contains(ActiveCallsBarStr);
            bool dFlag = defaultLayoutDefinition.Contains(ActiveCallsBarStr);
            bool sFlag2 = savedLayoutDefinition.Contains(CallHistoryBarStr);
            bool dFlag2 = defaultLayoutDefinition.Contains(CallHistoryBarStr);
            bool sFlag3 = savedLayoutDefinition.Contains(CurrentCallsBarStr);
            bool dFlag3 = defaultLayoutDefinition.Contains(CurrentCallsBarStr);
            bool sFlag4 = savedLayoutDefinition.Contains(DialPadBarStr);
            bool dFlag4 = defaultLayoutDefinition.Contains(DialPadBarStr);
            bool sFlag5 = savedLayoutDefinition.Contains(OutsideLinesBarStr);
            bool dFlag5 = defaultLayoutDefinition.Contains(OutsideLinesBarStr);
            bool sFlag6 = savedLayoutDefinition.Contains(ParkedCallsBarStr);
            bool dFlag6 = defaultLayoutDefinition.Contains(ParkedCallsBarStr);
            bool sFlag7 = savedLayoutDefinition.Contains(StatusBarStr);
            bool dFlag7 = defaultLayoutDefinition.Contains(StatusBarStr);

            // Only the saved layout is parsed up front; it is the document that gets changed and
            // returned.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(savedLayoutDefinition);

            XmlDocument newXDoc;
            XmlElement defElement;
            string name;
            // Example: the saved text contains activecallsbar and the default does not, so the bar
            // is detached from doc using the Any scope; in the reverse case the default is
            // searched with the same scope.
            if (sFlag && !dFlag)
            {
                // remove this bar [activecalls]
                UpdateXml(doc, ActiveCallsBarStr, BarSearchMode.Any, true);
            }
            else if (!sFlag && dFlag)
            {
                // add this bar [activecalls]
                newXDoc = new XmlDocument();
                // The default is parsed again for every bar that needs adding, so the attribute
                // InsertIntoDoc sets on one looked-up element never carries into another lookup.
                newXDoc.LoadXml(defaultLayoutDefinition);
                // Search only, no removal. A null result, meaning the bar is outside the scanned
                // scope, means nothing is added even though the default text mentions it.
                defElement = UpdateXml(newXDoc, ActiveCallsBarStr, BarSearchMode.Any);
                if (defElement != null)
                {
                    // UpdateXml returns either the bar itself, when found directly under a dock
                    // container, or its enclosing barcontainer, when found under a docksite, so
                    // the element name decides which insert routine runs.
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
						InsertIntoDoc(doc, defElement);
                    }
					else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }
            // Direct takes UpdateXml's default branch, so call history is only found in docksites
            // whose Left is -1 or -2.
            if (sFlag2 && !dFlag2)
            {
                // remove this bar [callhistory]
                UpdateXml(doc, CallHistoryBarStr, BarSearchMode.Direct, true);
            }
            else if (!sFlag2 && dFlag2)
            {
                // add this bar [callhistory]
                newXDoc = new XmlDocument();
                newXDoc.LoadXml(defaultLayoutDefinition);
                defElement = UpdateXml(newXDoc, CallHistoryBarStr, BarSearchMode.Direct);
                if (defElement != null)
                {
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
                        InsertIntoDoc(doc, defElement);
                    }
                    else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }
            // Wrapped also takes the default branch and scans the same docksites as Direct.
            if (sFlag3 && !dFlag3)
            {
                // remove this bar [currentcalls]
                UpdateXml(doc, CurrentCallsBarStr, BarSearchMode.Wrapped, true);
            }
            else if (!sFlag3 && dFlag3)
            {
                // add this bar [currentcalls]
                newXDoc = new XmlDocument();
                newXDoc.LoadXml(defaultLayoutDefinition);
                defElement = UpdateXml(newXDoc, CurrentCallsBarStr, BarSearchMode.Wrapped);
                if (defElement != null)
                {
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
                        InsertIntoDoc(doc, defElement);
                    }
                    else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }
            // Docked scans only bars directly under a dock container, so a dial pad placed inside
            // a docksite is neither removed nor added.
            if (sFlag4 && !dFlag4)
            {
                // remove this bar [dialpad]
                UpdateXml(doc, DialPadBarStr, BarSearchMode.Docked, true);
            }
            else if (!sFlag4 && dFlag4)
            {
                // add this bar [dialpad]
                newXDoc = new XmlDocument();
                newXDoc.LoadXml(defaultLayoutDefinition);
                defElement = UpdateXml(newXDoc, DialPadBarStr, BarSearchMode.Docked);
                if (defElement != null)
                {
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
                        InsertIntoDoc(doc, defElement);
                    }
                    else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }
            // Floating scans exactly like Docked.
            if (sFlag5 && !dFlag5)
            {
                // remove this bar [outsidelines]
                UpdateXml(doc, OutsideLinesBarStr, BarSearchMode.Floating, true);
            }
            else if (!sFlag5 && dFlag5)
            {
                // add this bar [outsidelines]
                newXDoc = new XmlDocument();
                newXDoc.LoadXml(defaultLayoutDefinition);
                defElement = UpdateXml(newXDoc, OutsideLinesBarStr, BarSearchMode.Floating);
                if (defElement != null)
                {
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
                        InsertIntoDoc(doc, defElement);
                    }
                    else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }
            // Hidden takes the default branch like Direct.
            if (sFlag6 && !dFlag6)
            {
                // remove this bar [parkedcalls]
                UpdateXml(doc, ParkedCallsBarStr, BarSearchMode.Hidden, true);
            }
            else if (!sFlag6 && dFlag6)
            {
                // add this bar [parkedcalls]
                newXDoc = new XmlDocument();
                newXDoc.LoadXml(defaultLayoutDefinition);
                defElement = UpdateXml(newXDoc, ParkedCallsBarStr, BarSearchMode.Hidden);
                if (defElement != null)
                {
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
                        InsertIntoDoc(doc, defElement);
                    }
                    else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }
            // Pinned takes the default branch, so the element returned is the barcontainer. That
            // container stays in doc; only its child holding the status bar is detached.
            // RemoveAttribute then drops autohide from the container that remains.
            if (sFlag7 && !dFlag7)
            {
                // remove this bar [status]
                defElement = UpdateXml(doc, StatusBarStr, BarSearchMode.Pinned, true);
                if (defElement != null)
                {
                    defElement.RemoveAttribute("autohide");
                }
            }
            else if (!sFlag7 && dFlag7)
            {
                // add this bar [status]
                newXDoc = new XmlDocument();
                newXDoc.LoadXml(defaultLayoutDefinition);
                defElement = UpdateXml(newXDoc, StatusBarStr, BarSearchMode.Pinned);
                if (defElement != null)
                {
                    name = defElement.Name;
                    if (name == BarElement)
                    {
                        // This is one of our standard bars so add it to ready for moving or not into a group
                        InsertIntoDoc(doc, defElement);
                    }
                    else if (name == BarContainerElement)
                    {
                        InsertGroupIntoDoc(doc, defElement);
                    }
                }
            }

            return doc;
        }
        
        /// <summary>
        /// Finds the first bar whose lowercased name equals barname inside the scope picked by
        /// baredit, optionally detaching it, and returns the element found or null. Root children
        /// are tried in document order. The return differs by branch: under a dock container it is
        /// the bar itself, under a docksite it is the barcontainer two levels above the bar.
        /// </summary>
        private XmlElement UpdateXml(XmlDocument mainDoc, string barname, BarSearchMode baredit, bool remove = false)
        {
            XmlElement ret = null;

            XmlElement mainElement = mainDoc.DocumentElement;
            // DocumentElement is dereferenced without a null check, so the document must have a
            // root; a root not named dotnetbarlayout gives null.
            if (mainElement.Name == LayoutElement)
            {
                foreach (XmlElement e in mainElement.ChildNodes)
                {
                    switch (baredit)
                    {
                        case BarSearchMode.Any:
                            if (e.Name == DockContainerElement)
                            {
                                foreach (XmlElement xe in e.ChildNodes)
                                {
                                    if (xe.Name == BarElement)
                                    {
                                        if (xe.GetAttribute(NameAttribute).ToLowerInvariant() == barname)
                                        {
                                            ret = xe;
                                            if (remove)
                                            {
                                                // The break right after RemoveChild stops
                                                // enumerating the node list just modified. The
                                                // detached bar is still returned, and the caller can
                                                // read or change it.
                                                e.RemoveChild(xe);
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                            else if (e.Name == DockSiteElement)
                            {
                                foreach (XmlElement xe in e.ChildNodes)
                                {
                                    if (xe.Name == BarContainerElement)
                                    {
                                        foreach (XmlElement xe2 in xe.ChildNodes)
                                        {
                                            // Bars sit two levels below the barcontainer: xe2 is
                                            // an intermediate child and xe3 the bar. A match
                                            // returns the barcontainer xe, and removal drops the
                                            // whole xe2, including any other bars it holds.
                                            foreach (XmlElement xe3 in xe2.ChildNodes)
                                            {
                                                if (xe3.Name == BarElement)
                                                {
                                                    if (xe3.GetAttribute(NameAttribute).ToLowerInvariant() == barname)
                                                    {
                                                        ret = xe;
                                                        if (remove)
                                                        {
                                                            xe.RemoveChild(xe2);
                                                        }

                                                        break;
                                                    }
                                                }
                                            }
                                            // Each enclosing loop checks ret and breaks, so a hit
                                            // unwinds every nested foreach before a modified node
                                            // list is enumerated further.
                                            if (ret != null)
                                            {
                                                break;
                                            }
                                        }
                                        if (ret != null)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            break;

                        case BarSearchMode.Docked:
                        case BarSearchMode.Floating:
                            if (e.Name == DockContainerElement)
                            {
                                foreach (XmlElement xe in e.ChildNodes)
                                {
                                    if (xe.Name == BarElement)
                                    {
                                        if (xe.GetAttribute(NameAttribute).ToLowerInvariant() == barname)
                                        {
                                            ret = xe;
                                            if (remove)
                                            {
                                                e.RemoveChild(xe);
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            if (e.Name == DockSiteElement)
                            {
                                // The attribute is read as "Left" with that capitalization. A
                                // docksite with Left="-1" or "-2" is scanned; one with Left="0" or
                                // no Left attribute is skipped.
                                if (e.GetAttribute(LeftStr) == "-1" || e.GetAttribute(LeftStr) == "-2")
                                {
                                    foreach (XmlElement xe in e.ChildNodes)
                                    {
                                        if (xe.Name == BarContainerElement)
                                        {
                                            foreach (XmlElement xe2 in xe.ChildNodes)
                                            {
                                                foreach (XmlElement xe3 in xe2.ChildNodes)
                                                {
                                                    if (xe3.Name == BarElement)
                                                    {
                                                        if (xe3.GetAttribute(NameAttribute).ToLowerInvariant() == barname)
                                                        {
                                                            ret = xe;
                                                            if (remove)
                                                            {
                                                                xe.RemoveChild(xe2);
                                                            }

                                                            break;
                                                        }
                                                    }
                                                }
                                                if (ret != null)
                                                {
                                                    break;
                                                }
                                            }
                                            if (ret != null)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    // Leaving the root loop on the first hit means a bar that appears in several
                    // places is found or removed only once per call.
                    if (ret != null)
                    {
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Appends a copy of sourceElement to the first dockcontainer child of the root. If the
        /// root has none, or is not named dotnetbarlayout, nothing is inserted and the caller is
        /// not told.
        /// </summary>
        private void InsertIntoDoc(XmlDocument mainDoc, XmlElement sourceElement)
        {
            XmlElement mainElement = mainDoc.DocumentElement;
            if (mainElement.Name == LayoutElement)
            {
                foreach (XmlElement e in mainElement.ChildNodes)
                {
                    if (e.Name == DockContainerElement)
                    {
                        // This sets dockingside="Right" on the element in the default document
                        // itself before copying, so the inserted copy carries it too.
                        sourceElement.SetAttribute(DockingSideStr, RightStr);
                        XmlDocument newDoc = new XmlDocument();
                        // The element is serialized and reparsed into its own document, then
                        // ImportNode makes a deep copy owned by mainDoc, because a node owned by a
                        // different XmlDocument cannot be appended directly.
                        newDoc.LoadXml(sourceElement.OuterXml);
                        XmlNode newNode = mainDoc.ImportNode(newDoc.DocumentElement, true);
                        e.AppendChild(newNode);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Places a barcontainer from the default into the first dockingside child of the root
        /// whose Left is -1 or -2. If that element has children, the element children of
        /// sourceElement are appended to its first barcontainer child. If it has children but no
        /// barcontainer, the scan moves on to the next dockingside element. If it has no children,
        /// a copy of the whole container is appended. When nothing qualifies, nothing is inserted.
        /// </summary>
        private void InsertGroupIntoDoc(XmlDocument mainDoc, XmlElement sourceElement)
        {
            bool added = false;

            XmlElement mainElement = mainDoc.DocumentElement;
            if (mainElement.Name == LayoutElement)
            {
                foreach (XmlElement e in mainElement.ChildNodes)
                {
                    if (e.Name == DockingSideStr)
                    {
                        if (e.GetAttribute(LeftStr) == "-1" || e.GetAttribute(LeftStr) == "-2")
                        {
                            if (e.ChildNodes.Count > 0)
                            {
                                foreach (XmlElement xe in e.ChildNodes)
                                {
                                    if (xe.Name == BarContainerElement)
                                    {
                                        // Every element child of the source container is copied,
                                        // so all groups it holds come across, not only the one
                                        // holding the looked-up bar; text and comment children are
                                        // skipped by the type check.
                                        foreach (XmlNode child in sourceElement.ChildNodes)
                                        {
                                            if (child is XmlElement)
                                            {
                                                xe.AppendChild(mainDoc.ImportNode(child, true));
                                            }
                                        }
                                        added = true;
                                        break;
                                    }
                                }
                                // Stops the scan of dockingside elements once the merge has
                                // happened.
                                if (added) break;
                            }
                            else
                            {
                                // Same serialize, reparse and import copy as InsertIntoDoc, but
                                // here the barcontainer element itself is kept as the appended
                                // node.
                                XmlDocument newDoc = new XmlDocument();
                                newDoc.LoadXml(sourceElement.OuterXml);
                                XmlNode newNode = mainDoc.ImportNode(newDoc.DocumentElement, true);
                                XmlNode addedNode = e.AppendChild(newNode);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
