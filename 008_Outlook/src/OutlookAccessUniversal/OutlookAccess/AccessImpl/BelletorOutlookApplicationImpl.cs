/*
 * Presents the Outlook Application object through the BelletorOutlookApplication interface.
 * Namespaces, explorers, inspectors and the active explorer or inspector are fetched from COM on
 * each access and returned as a fresh wrapper, or null when Outlook returns null. Two reads of the
 * same property therefore give two distinct instances. ActiveWindow and CreateItem instead hand
 * back the raw interop object. Quit subscribers are notified through OnQuit, with this wrapper as
 * the sender.
 */
using System;
using OaOutlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal partial class BelletorOutlookApplicationImpl : BelletorOutlookApplication, IDisposable
    {
        private readonly BelletorOutlook<OaOutlook.Application> _application;

        public event EventHandler Quit;

        private void OnQuit()
        {
            // The delegate is copied to a local first, so a subscriber removed between the null
            // check and the call cannot lead to invoking null.
            var handler = Quit;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public string Version
        {
            get
            {
                return _application.Object.Version;

            }
        }

        /// <summary>
        /// type is passed to Outlook's GetNamespace unchanged; this method does no validation of
        /// its own.
        /// </summary>
        public BelletorOutlookNameSpace GetNamespace(string type)
        {
            var ns = _application.Object.GetNamespace(type);
            if (ns != null)
            {
                return new BelletorOutlookNameSpaceImpl(ns);
            }
            return null;
        }

        public BelletorOutlookExplorers Explorers
        {
            get
            {
                var exp = _application.Object.Explorers;
                if (exp != null)
                {
                    return new BelletorOutlookExplorersImpl(exp);
                }
                return null;
            }
        }

        public BelletorOutlookInspectors Inspectors
        {
            get
            {
                var insp = _application.Object.Inspectors;
                if (insp != null)
                {
                    return new BelletorOutlookInspectorsImpl(insp);
                }
                return null;
            }
        }

        public BelletorOutlookExplorer ActiveExplorer()
        {
            var expl = _application.Object.ActiveExplorer();
            if (expl != null)
            {
                return new BelletorOutlookExplorerImpl(expl);
            }
            return null;
        }

        public BelletorOutlookInspector ActiveInspector()
        {
            var insp = _application.Object.ActiveInspector();
            if (insp != null)
            {
                return new BelletorOutlookInspectorImpl(insp);
            }
            return null;
        }

        /// <summary>
        /// Returned untyped and unwrapped, so the caller must test the result against the interop
        /// Explorer or Inspector types.
        /// </summary>
        public object ActiveWindow()
        {
            return _application.Object.ActiveWindow();
        }

        /// <summary>
        /// Only the item type is converted; the new item comes back as a raw interop object, not in
        /// a wrapper like the other results here.
        /// </summary>
        public object CreateItem(BelletorOutlookItemType itemType)
        {
            return _application.Object.CreateItem(BelletorOutlookEnumMappers.ConvertItemType(itemType));
        }

        /// <summary>
        /// Wraps the session namespace the same way GetNamespace does, but without a type argument.
        /// </summary>
        public BelletorOutlookNameSpace Session
        {
            get
            {
                var ns = _application.Object.Session;
                if (ns != null)
                {
                    return new BelletorOutlookNameSpaceImpl(ns);
                }
                return null;
            }
        }
    }
}
