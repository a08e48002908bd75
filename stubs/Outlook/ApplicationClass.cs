// Stand-in for Microsoft.Office.Interop.Outlook: a plain in-process Outlook. Every ApplicationClass attaches to the one
// Outlook of the process (as COM activation attaches to the running Outlook): one store "Personal Folders" holding the
// default Calendar and Contacts folders, a main explorer on the calendar, and the windows opened since. Items live in
// memory only; quitting closes the windows but keeps the store, so a new ApplicationClass finds the same items.
// While it runs there is a process named OUTLOOK, as there is for a real Outlook (programs look for it by that name);
// it ends when Outlook quits or this process ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public class ApplicationClass : Application
    {
        private readonly OutlookSession _session = OutlookSession.Current;

        public ApplicationClass()
        {
            _session.Start();
        }

        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit
        {
            add { _session.QuitEvent += value; }
            remove { _session.QuitEvent -= value; }
        }

        public string Version
        {
            get { return typeof(ApplicationClass).Assembly.GetName().Version.ToString(); }
        }

        public NameSpace Session
        {
            get { return _session.NameSpace; }
        }

        public Explorers Explorers
        {
            get { return _session.Explorers; }
        }

        public Inspectors Inspectors
        {
            get { return _session.Inspectors; }
        }

        public NameSpace GetNamespace(string Type)
        {
            if (!string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase))
                throw new COMException("The only namespace Outlook supports is \"MAPI\", not \"" + Type + "\".");
            return _session.NameSpace;
        }

        public Explorer ActiveExplorer()
        {
            return _session.ActiveWindow<Explorer>();
        }

        public Inspector ActiveInspector()
        {
            return _session.ActiveWindow<Inspector>();
        }

        public object ActiveWindow()
        {
            return OleWindow.For(_session.ActiveWindow<object>());
        }

        public object CreateItem(OlItemType ItemType)
        {
            switch (ItemType)
            {
                case OlItemType.olAppointmentItem:
                    return new AppointmentItemClass(_session, _session.Calendar);
                case OlItemType.olContactItem:
                    return new ContactItemClass(_session, _session.Contacts);
                default:
                    throw new COMException("This Outlook holds only appointment and contact items, not " + ItemType + ".");
            }
        }

        public void Quit()
        {
            _session.Shutdown();
        }
    }

    /// <summary>The running Outlook of this process: its store, its windows and its application-wide events.</summary>
    internal sealed class OutlookSession
    {
        internal static readonly OutlookSession Current = new OutlookSession();

        private readonly List<object> _windowOrder = new List<object>();

        private OutlookSession()
        {
            StoreID = NewId();
            Root = new FolderClass(this, null, "Personal Folders", OlItemType.olMailItem);
            Calendar = Root.AddFolder("Calendar", OlItemType.olAppointmentItem);
            Contacts = Root.AddFolder("Contacts", OlItemType.olContactItem);
            NameSpace = new NameSpaceClass(this);
            Explorers = new ExplorersClass(this);
            Inspectors = new InspectorsClass(this);
        }

        internal event ApplicationEvents_11_QuitEventHandler QuitEvent;

        internal string StoreID { get; }

        internal FolderClass Root { get; }

        internal FolderClass Calendar { get; }

        internal FolderClass Contacts { get; }

        internal NameSpaceClass NameSpace { get; }

        internal ExplorersClass Explorers { get; }

        internal InspectorsClass Inspectors { get; }

        internal bool Running { get; private set; }

        internal bool LoggedOn { get; set; }

        internal string Version
        {
            get { return typeof(OutlookSession).Assembly.GetName().Version.ToString(); }
        }

        internal static string NewId()
        {
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        internal void Start()
        {
            lock (_windowOrder)
            {
                if (Running)
                    return;
                Running = true;
                _process = StartProcess();
            }
            Explorers.Open(Calendar);
        }

        private Process _process;

        /// <summary>The OUTLOOK process: a waiter so named that ends with this process (none where there is no tail to wait).</summary>
        private static Process StartProcess()
        {
            const string waiter = "/usr/bin/tail";
            if (!File.Exists(waiter))
                return null;
            string folder = Path.Combine(Path.GetTempPath(), "outlook-stand-in");
            string file = Path.Combine(folder, "OUTLOOK");
            try
            {
                if (!File.Exists(file))
                {
                    string copy = Path.Combine(folder, NewId());
                    Directory.CreateDirectory(folder);
                    File.Copy(waiter, copy);
                    try { File.Move(copy, file); } catch (IOException) { File.Delete(copy); }
                }
                return Process.Start(new ProcessStartInfo(file, "--pid=" + Process.GetCurrentProcess().Id + " -f /dev/null") { UseShellExecute = false });
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal void Shutdown()
        {
            foreach (var inspector in Inspectors.Snapshot())
                inspector.Close(OlInspectorClose.olDiscard);
            foreach (var explorer in Explorers.Snapshot())
                explorer.Close();
            QuitEvent?.Invoke();
            lock (_windowOrder)
            {
                Running = false;
                LoggedOn = false;
                if (_process != null)
                {
                    try { _process.Kill(); } catch (Exception) { }
                    _process.WaitForExit(5000);
                    _process.Dispose();
                    _process = null;
                }
            }
        }

        /// <summary>Brings a window (explorer or inspector) to the front.</summary>
        internal void Activate(object window)
        {
            lock (_windowOrder)
            {
                _windowOrder.Remove(window);
                _windowOrder.Add(window);
            }
        }

        internal void Forget(object window)
        {
            lock (_windowOrder)
                _windowOrder.Remove(window);
        }

        /// <summary>The front-most open window of the given kind, or null.</summary>
        internal T ActiveWindow<T>() where T : class
        {
            lock (_windowOrder)
                return _windowOrder.OfType<T>().LastOrDefault();
        }

        internal IEnumerable<FolderClass> AllFolders()
        {
            var pending = new Stack<FolderClass>();
            pending.Push(Root);
            while (pending.Count > 0)
            {
                var folder = pending.Pop();
                yield return folder;
                foreach (var child in folder.SubFolders())
                    pending.Push(child);
            }
        }
    }

    internal sealed class NameSpaceClass : NameSpace
    {
        private readonly OutlookSession _session;

        internal NameSpaceClass(OutlookSession session)
        {
            _session = session;
        }

        public Folders Folders
        {
            get { return new FoldersClass(() => new List<FolderClass> { _session.Root }); }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            switch (FolderType)
            {
                case OlDefaultFolders.olFolderCalendar:
                    return _session.Calendar;
                case OlDefaultFolders.olFolderContacts:
                    return _session.Contacts;
                default:
                    throw new COMException("This Outlook has no default folder " + FolderType + ".");
            }
        }

        public void Logon(object Profile, object Password, object ShowDialog, object NewSession)
        {
            // Outlook runs in this process already: logging on joins its single profile.
            _session.LoggedOn = true;
        }

        public void Logoff()
        {
            _session.LoggedOn = false;
        }

        public object GetItemFromID(string EntryIDItem, object EntryIDStore)
        {
            CheckStore(EntryIDStore);
            foreach (var folder in _session.AllFolders())
            {
                var item = folder.Contents().FirstOrDefault(i => i.EntryID == EntryIDItem);
                if (item != null)
                    return item;
            }
            throw new COMException("The operation failed. An object could not be found.");
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore)
        {
            CheckStore(EntryIDStore);
            var folder = _session.AllFolders().FirstOrDefault(f => f.EntryID == EntryIDFolder);
            if (folder == null)
                throw new COMException("The operation failed. An object could not be found.");
            return folder;
        }

        public AddressEntry GetAddressEntryFromID(object ID)
        {
            var contact = _session.Contacts.Contents().OfType<ContactItemClass>().FirstOrDefault(c => c.EntryID == (ID as string));
            if (contact == null)
                throw new COMException("The operation failed. An object could not be found.");
            return new AddressEntryClass(contact);
        }

        private void CheckStore(object storeId)
        {
            var id = storeId as string;
            if (!string.IsNullOrEmpty(id) && id != _session.StoreID)
                throw new COMException("The operation failed. The store could not be found.");
        }
    }
}
