/*
 * Wraps the Outlook Application object for the rest of the library. Each getter or method asks
 * Outlook for the object again and builds a new wrapper around it, or returns null when Outlook
 * gives null, so nothing is cached between calls. ActiveWindow and CreateItem hand back raw
 * objects instead. The Quit event is raised through OnQuit.
 */
using System;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    class BelletorOutlookApplicationImpl : BelletorOutlookApplication
    {
        /// <summary>
        /// Every member reads Outlook through this wrapper's Object.
        /// </summary>
        private readonly BelletorOutlook<Application> _application;

        public string Version => _application.Object.Version;

        /// <summary>
        /// A fresh wrapper is built on every read, so two reads give two distinct wrapper objects.
        /// </summary>
        public BelletorOutlookExplorers Explorers
        {
            get
            {
                var explorers = _application.Object.Explorers;
                return explorers != null ? new BelletorOutlookExplorersImpl(explorers) : null;
            }
        }

        public BelletorOutlookInspectors Inspectors
        {
            get
            {
                var inspectors = _application.Object.Inspectors;
                return inspectors != null ? new BelletorOutlookInspectorsImpl(inspectors) : null;
            }
        }

        public BelletorOutlookNameSpace Session
        {
            get
            {
                var session = _application.Object.Session;
                return session != null ? new BelletorOutlookNameSpaceImpl(session) : null;
            }
        }

        public event EventHandler Quit;

        /// <summary>
        /// Raises Quit with this wrapper as the sender and empty event arguments.
        /// </summary>
        private void OnQuit()
        {
            Quit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passes the namespace type string to Outlook unchanged and wraps the result, or returns
        /// null.
        /// </summary>
        public BelletorOutlookNameSpace GetNamespace(string type)
        {
            var ns = _application.Object.GetNamespace(type);
            return ns != null ? new BelletorOutlookNameSpaceImpl(ns) : null;
        }

        public BelletorOutlookExplorer ActiveExplorer()
        {
            var explorer = _application.Object.ActiveExplorer();
            return explorer != null ? new BelletorOutlookExplorerImpl(explorer) : null;
        }

        public BelletorOutlookInspector ActiveInspector()
        {
            var inspector = _application.Object.ActiveInspector();
            return inspector != null ? new BelletorOutlookInspectorImpl(inspector) : null;
        }

        /// <summary>
        /// Unlike the other accessors, the window comes back as a plain object without a wrapper.
        /// </summary>
        public object ActiveWindow()
        {
            return _application.Object.ActiveWindow();
        }

        /// <summary>
        /// The library's item type is converted to Outlook's enum first, and the new item is
        /// returned as a raw object that the caller must cast.
        /// </summary>
        public object CreateItem(BelletorOutlookItemType itemType)
        {
            var item = _application.Object.CreateItem(BelletorOutlookEnumMappers.ConvertItemType(itemType));
            return item;
        }
    }
}
