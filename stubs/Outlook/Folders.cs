// Stand-in for Microsoft.Office.Interop.Outlook: folders and their item collections. A folder keeps its items in memory
// and tells every Items collection that has listeners when an item is added, changed (saved again) or removed.
// Items.Restrict understands "[Property] op 'value'" clauses joined by AND (op: = <> < <= > >=); Items.Sort sorts by one
// property. Recurring appointments are held as single items (IncludeRecurrences does not expand occurrences).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    internal sealed class FolderClass : MAPIFolder
    {
        private readonly OutlookSession _session;
        private readonly FolderClass _parent;
        private readonly List<FolderClass> _subFolders = new List<FolderClass>();
        private readonly List<OutlookItem> _contents = new List<OutlookItem>();
        private readonly List<ItemsClass> _listeners = new List<ItemsClass>();

        internal FolderClass(OutlookSession session, FolderClass parent, string name, OlItemType defaultItemType)
        {
            _session = session;
            _parent = parent;
            Name = name;
            DefaultItemType = defaultItemType;
            EntryID = OutlookSession.NewId();
        }

        public string Name { get; }

        public OlItemType DefaultItemType { get; }

        public string EntryID { get; }

        public string StoreID
        {
            get { return _session.StoreID; }
        }

        public string FolderPath
        {
            get { return (_parent == null ? "\\\\" : _parent.FolderPath + "\\") + Name; }
        }

        public string FullFolderPath
        {
            get { return FolderPath; }
        }

        public Folders Folders
        {
            get { return new FoldersClass(SubFolders); }
        }

        /// <summary>A new collection (with its own GetFirst/GetNext position) on each call, as Outlook gives.</summary>
        public Items Items
        {
            get { return new ItemsClass(this, null); }
        }

        public void Display()
        {
            _session.Explorers.Open(this);
        }

        internal FolderClass AddFolder(string name, OlItemType defaultItemType)
        {
            var folder = new FolderClass(_session, this, name, defaultItemType);
            lock (_subFolders)
                _subFolders.Add(folder);
            return folder;
        }

        internal IList<FolderClass> SubFolders()
        {
            lock (_subFolders)
                return _subFolders.ToList();
        }

        internal IList<OutlookItem> Contents()
        {
            lock (_contents)
                return _contents.ToList();
        }

        /// <summary>Stores an item: a new one raises ItemAdd, one already held raises ItemChange.</summary>
        internal void Store(OutlookItem item)
        {
            bool added;
            lock (_contents)
            {
                added = !_contents.Contains(item);
                if (added)
                    _contents.Add(item);
            }
            foreach (var view in Listeners())
            {
                if (added)
                    view.RaiseItemAdd(item);
                else
                    view.RaiseItemChange(item);
            }
        }

        internal void Remove(OutlookItem item)
        {
            lock (_contents)
            {
                if (!_contents.Remove(item))
                    return;
            }
            foreach (var view in Listeners())
                view.RaiseItemRemove();
        }

        internal void Listen(ItemsClass view)
        {
            lock (_listeners)
            {
                if (!_listeners.Contains(view))
                    _listeners.Add(view);
            }
        }

        internal void Unlisten(ItemsClass view)
        {
            lock (_listeners)
                _listeners.Remove(view);
        }

        private IList<ItemsClass> Listeners()
        {
            lock (_listeners)
                return _listeners.ToList();
        }
    }

    internal sealed class FoldersClass : Folders
    {
        private readonly Func<IList<FolderClass>> _folders;
        private IList<FolderClass> _cursor;
        private int _position;

        internal FoldersClass(Func<IList<FolderClass>> folders)
        {
            _folders = folders;
        }

        public int Count
        {
            get { return _folders().Count; }
        }

        public MAPIFolder this[object Index]
        {
            get
            {
                var folders = _folders();
                var name = Index as string;
                if (name != null)
                    return folders.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                return folders[ItemsClass.ToPosition(Index, folders.Count)];
            }
        }

        public MAPIFolder GetFirst()
        {
            _cursor = _folders();
            _position = 0;
            return GetNext();
        }

        public MAPIFolder GetNext()
        {
            if (_cursor == null)
                return GetFirst();
            return _position < _cursor.Count ? _cursor[_position++] : null;
        }
    }

    internal sealed class ItemsClass : Items
    {
        private readonly FolderClass _folder;
        private readonly string _filter;
        private string _sortProperty;
        private bool _sortDescending;
        private IList<OutlookItem> _cursor;
        private int _position;
        private ItemsEvents_ItemAddEventHandler _itemAdd;
        private ItemsEvents_ItemChangeEventHandler _itemChange;
        private ItemsEvents_ItemRemoveEventHandler _itemRemove;

        internal ItemsClass(FolderClass folder, string filter)
        {
            _folder = folder;
            _filter = filter;
        }

        public event ItemsEvents_ItemAddEventHandler ItemAdd
        {
            add { _itemAdd += value; _folder.Listen(this); }
            remove { _itemAdd -= value; StopListening(); }
        }

        public event ItemsEvents_ItemChangeEventHandler ItemChange
        {
            add { _itemChange += value; _folder.Listen(this); }
            remove { _itemChange -= value; StopListening(); }
        }

        public event ItemsEvents_ItemRemoveEventHandler ItemRemove
        {
            add { _itemRemove += value; _folder.Listen(this); }
            remove { _itemRemove -= value; StopListening(); }
        }

        public bool IncludeRecurrences { get; set; }

        public int Count
        {
            get { return View().Count; }
        }

        public object this[object Index]
        {
            get
            {
                var items = View();
                return items[ToPosition(Index, items.Count)];
            }
        }

        public object GetFirst()
        {
            _cursor = View();
            _position = 0;
            return GetNext();
        }

        public object GetNext()
        {
            if (_cursor == null)
                return GetFirst();
            return _position < _cursor.Count ? _cursor[_position++] : null;
        }

        public Items Restrict(string Filter)
        {
            var restricted = new ItemsClass(_folder, _filter == null ? Filter : "(" + _filter + ") AND (" + Filter + ")");
            restricted._sortProperty = _sortProperty;
            restricted._sortDescending = _sortDescending;
            return restricted;
        }

        public void Sort(string Property, object Descending = null)
        {
            _sortProperty = Property.Trim().Trim('[', ']');
            _sortDescending = Descending is bool && (bool)Descending;
        }

        internal void RaiseItemAdd(OutlookItem item)
        {
            if (Matches(item))
                _itemAdd?.Invoke(item);
        }

        internal void RaiseItemChange(OutlookItem item)
        {
            if (Matches(item))
                _itemChange?.Invoke(item);
        }

        internal void RaiseItemRemove()
        {
            _itemRemove?.Invoke();
        }

        /// <summary>Turns a one-based index into a list position, as Outlook collections count from 1.</summary>
        internal static int ToPosition(object index, int count)
        {
            int position = Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (position < 1 || position > count)
                throw new IndexOutOfRangeException("Array index out of bounds: " + position + " of " + count + ".");
            return position - 1;
        }

        private IList<OutlookItem> View()
        {
            var items = _folder.Contents().Where(Matches);
            if (_sortProperty != null)
            {
                items = _sortDescending
                    ? items.OrderByDescending(i => ItemFilter.ValueOf(i, _sortProperty))
                    : items.OrderBy(i => ItemFilter.ValueOf(i, _sortProperty));
            }
            return items.ToList();
        }

        private void StopListening()
        {
            if (_itemAdd == null && _itemChange == null && _itemRemove == null)
                _folder.Unlisten(this);
        }

        private bool Matches(OutlookItem item)
        {
            return _filter == null || ItemFilter.Matches(item, _filter);
        }
    }

    /// <summary>Evaluates the Restrict filters: "[Property] op 'value'" clauses joined by AND.</summary>
    internal static class ItemFilter
    {
        private static readonly Regex Clause = new Regex(@"^\(*\s*\[(?<name>[^\]]+)\]\s*(?<op><>|<=|>=|=|<|>)\s*(?<value>'[^']*'|""[^""]*""|[^\s)]+)\s*\)*$");

        internal static bool Matches(OutlookItem item, string filter)
        {
            foreach (var part in Regex.Split(filter, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                var clause = Clause.Match(part.Trim());
                if (!clause.Success)
                    throw new ArgumentException("Cannot parse the condition \"" + part + "\".");
                var actual = ValueOf(item, clause.Groups["name"].Value);
                if (actual == null)
                    return false;
                int order = Compare(actual, clause.Groups["value"].Value.Trim('\'', '"'));
                switch (clause.Groups["op"].Value)
                {
                    case "=": if (order != 0) return false; break;
                    case "<>": if (order == 0) return false; break;
                    case "<": if (order >= 0) return false; break;
                    case "<=": if (order > 0) return false; break;
                    case ">": if (order <= 0) return false; break;
                    default: if (order < 0) return false; break;
                }
            }
            return true;
        }

        internal static IComparable ValueOf(OutlookItem item, string property)
        {
            var info = item.GetType().GetProperty(property);
            return info == null ? null : info.GetValue(item, null) as IComparable;
        }

        private static int Compare(IComparable actual, string text)
        {
            if (actual is string)
                return string.Compare((string)actual, text, StringComparison.OrdinalIgnoreCase);
            if (actual is DateTime)
            {
                DateTime when;
                if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out when))
                    when = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                return ((DateTime)actual).CompareTo(when);
            }
            if (actual is Enum)
                return Convert.ToInt64(actual).CompareTo(long.Parse(text, CultureInfo.InvariantCulture));
            return actual.CompareTo(Convert.ChangeType(text, actual.GetType(), CultureInfo.InvariantCulture));
        }
    }
}
