// Stand-in for Microsoft.Office.Interop.Outlook: explorer and inspector windows (without any screen). A folder's Display()
// opens an explorer (NewExplorer), an item's Display() an inspector (NewInspector); AddToSelection/ClearSelection change an
// explorer's selection (SelectionChange), Close() closes a window (an explorer raises Close). The last opened or activated
// window is the active one. ActiveWindow() hands a window out as COM does, answering IOleWindow too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Microsoft.Office.Interop.Outlook
{
    internal sealed class ExplorersClass : Explorers
    {
        private readonly OutlookSession _session;
        private readonly List<ExplorerClass> _explorers = new List<ExplorerClass>();

        internal ExplorersClass(OutlookSession session)
        {
            _session = session;
        }

        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        public int Count
        {
            get { lock (_explorers) return _explorers.Count; }
        }

        public Explorer this[object Index]
        {
            get
            {
                lock (_explorers)
                    return _explorers[ItemsClass.ToPosition(Index, _explorers.Count)];
            }
        }

        internal ExplorerClass Open(FolderClass folder)
        {
            var explorer = new ExplorerClass(_session, folder);
            lock (_explorers)
                _explorers.Add(explorer);
            NewExplorer?.Invoke(explorer);
            _session.Activate(explorer);
            return explorer;
        }

        internal void Closed(ExplorerClass explorer)
        {
            lock (_explorers)
                _explorers.Remove(explorer);
            _session.Forget(explorer);
        }

        internal IList<ExplorerClass> Snapshot()
        {
            lock (_explorers)
                return _explorers.ToList();
        }

        /// <summary>Takes a deleted item out of every selection.</summary>
        internal void Deselect(object item)
        {
            foreach (var explorer in Snapshot())
                explorer.Deselect(item);
        }
    }

    internal sealed class ExplorerClass : Explorer
    {
        private readonly OutlookSession _session;
        private readonly FolderClass _folder;
        private readonly List<object> _selection = new List<object>();
        private ExplorerEvents_10_CloseEventHandler _close;

        internal ExplorerClass(OutlookSession session, FolderClass folder)
        {
            _session = session;
            _folder = folder;
        }

        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close
        {
            add { _close += value; }
            remove { _close -= value; }
        }

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        public MAPIFolder CurrentFolder
        {
            get { return _folder; }
        }

        public Selection Selection
        {
            get { lock (_selection) return new SelectionClass(_selection.ToList()); }
        }

        public void AddToSelection(object Item)
        {
            if (!_folder.Contents().Contains(Item))
                throw new System.ArgumentException("Only items of the folder an explorer shows can be selected in it.");
            lock (_selection)
            {
                if (_selection.Contains(Item))
                    return;
                _selection.Add(Item);
            }
            SelectionChange?.Invoke();
        }

        public void ClearSelection()
        {
            lock (_selection)
            {
                if (_selection.Count == 0)
                    return;
                _selection.Clear();
            }
            SelectionChange?.Invoke();
        }

        public void Activate()
        {
            _session.Activate(this);
        }

        public void Close()
        {
            _close?.Invoke();
            _session.Explorers.Closed(this);
        }

        internal void Deselect(object item)
        {
            lock (_selection)
            {
                if (!_selection.Remove(item))
                    return;
            }
            SelectionChange?.Invoke();
        }
    }

    internal sealed class InspectorsClass : Inspectors
    {
        private readonly OutlookSession _session;
        private readonly List<InspectorClass> _inspectors = new List<InspectorClass>();

        internal InspectorsClass(OutlookSession session)
        {
            _session = session;
        }

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public int Count
        {
            get { lock (_inspectors) return _inspectors.Count; }
        }

        public Inspector this[object Index]
        {
            get
            {
                lock (_inspectors)
                    return _inspectors[ItemsClass.ToPosition(Index, _inspectors.Count)];
            }
        }

        /// <summary>Shows an item: brings its open inspector to the front, or opens a new one.</summary>
        internal void Open(OutlookItem item)
        {
            InspectorClass inspector;
            lock (_inspectors)
                inspector = _inspectors.FirstOrDefault(i => i.CurrentItem == item);
            if (inspector == null)
            {
                inspector = new InspectorClass(_session, item);
                lock (_inspectors)
                    _inspectors.Add(inspector);
                NewInspector?.Invoke(inspector);
            }
            _session.Activate(inspector);
        }

        internal void Closed(InspectorClass inspector)
        {
            lock (_inspectors)
                _inspectors.Remove(inspector);
            _session.Forget(inspector);
        }

        internal IList<InspectorClass> Snapshot()
        {
            lock (_inspectors)
                return _inspectors.ToList();
        }

        internal void CloseOn(OutlookItem item)
        {
            foreach (var inspector in Snapshot().Where(i => i.CurrentItem == item))
                Closed(inspector);
        }
    }

    internal sealed class InspectorClass : Inspector
    {
        private readonly OutlookSession _session;
        private readonly OutlookItem _item;

        internal InspectorClass(OutlookSession session, OutlookItem item)
        {
            _session = session;
            _item = item;
        }

        public object CurrentItem
        {
            get { return _item; }
        }

        public void Activate()
        {
            _session.Activate(this);
        }

        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave)
                _item.Save();
            _session.Inspectors.Closed(this);
        }
    }

    internal sealed class SelectionClass : Selection
    {
        private readonly IList<object> _items;

        internal SelectionClass(IList<object> items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public object this[object Index]
        {
            get { return _items[ItemsClass.ToPosition(Index, _items.Count)]; }
        }
    }

    /// <summary>
    /// A window as Outlook hands it out through COM: besides its own interfaces it is an IOleWindow (any interface of
    /// IID 00000114-0000-0000-C000-000000000046), whose GetWindow gives the window's handle. These windows are shown on
    /// no screen, so the handle is none (zero).
    /// </summary>
    internal sealed class OleWindow : RealProxy, IRemotingTypeInfo
    {
        private static readonly Guid IidOleWindow = new Guid("00000114-0000-0000-C000-000000000046");
        private readonly object _window;

        private OleWindow(object window)
            : base(typeof(MarshalByRefObject))
        {
            _window = window;
        }

        internal static object For(object window)
        {
            return window == null ? null : new OleWindow(window).GetTransparentProxy();
        }

        public string TypeName
        {
            get { return _window.GetType().FullName; }
            set { }
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsInstanceOfType(_window) || (fromType.IsInterface && fromType.GUID == IidOleWindow);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            if (method.DeclaringType.GUID == IidOleWindow)
                return new ReturnMessage(null, method.Name == "GetWindow" ? new object[] { IntPtr.Zero } : call.Args, call.ArgCount, call.LogicalCallContext, call);
            try
            {
                var args = call.Args;
                var result = method.Invoke(_window, args);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }
}
