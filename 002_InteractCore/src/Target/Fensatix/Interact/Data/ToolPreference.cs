using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// A container for tool preference information
    /// </summary>
    [XmlType(TypeName = "Tool")]
    public class ToolPreference
    {
        /// <summary>
        /// These names are matched case-sensitively against DisplayFilter in the DisplayFilters
        /// getter. Each one picks a fixed on/off pattern for the four filter types.
        /// </summary>
        private const string constAll = "All";
        private const string constSystem = "System";
        private const string constDirectory = "Directory";
        private const string constContacts = "Contacts";
        private const string constFavorites = "Favorites";


        private string _name;
        [XmlAttribute]
        public string Name { get { return _name; } set { _name = value; } }

        private DisplayOrder _displayOrder;
        [XmlAttribute]
        public DisplayOrder DisplayOrder { get { return _displayOrder; } set { _displayOrder = value; } }

        private DisplayVisibility _displayVisibility;
        /// <summary>
        /// Determines if this tool shows up as a dockable window 
        /// in the main window and if it shows up as a floating window
        /// </summary>
        [XmlAttribute]
        public DisplayVisibility DisplayVisibility { get { return _displayVisibility; } set { _displayVisibility = value; } }

        private SearchType _searchType;
        [XmlAttribute]
        public SearchType SearchType { get { return _searchType; } set { _searchType = value; } }

        private SearchPref _searchPref;
        [XmlAttribute]
        public SearchPref SearchPref { get { return _searchPref; } set { _searchPref = value; } }

        private DensityLevel _zoomLevel;
        [XmlAttribute]
        public DensityLevel ZoomLevel { get { return _zoomLevel; } set { _zoomLevel = value; } }

        private bool _dontPromptForUserImage;
        [XmlAttribute]
        public bool DontPromptForUserImage { get { return _dontPromptForUserImage; } set { _dontPromptForUserImage = value; } }

        private string _displayFilter;
        /// <summary>
        /// Contains the name of the display filter.
        /// This is how the display filter is stored in the preferences file.
        /// </summary>
        [XmlAttribute]
        public string DisplayFilter { get { return _displayFilter; } set { _displayFilter = value; } }
        
        /// <summary>
        /// The four legacy flags are only read when DisplayFilter is null or empty. A non-empty
        /// name takes precedence over them.
        /// </summary>
        private bool _directoryDisplayFilter;
        /// <summary>
        /// Legacy support for the directory display filter (TurboDial)
        /// </summary>
        [XmlAttribute]
        public bool DirectoryDisplayFilter { get { return _directoryDisplayFilter; } set { _directoryDisplayFilter = value; } }

        private bool _systemDisplayFilter;
        /// <summary>
        /// Legacy support for the system display filter (TurboDial)
        /// </summary>
        [XmlAttribute]
        public bool SystemDisplayFilter { get { return _systemDisplayFilter; } set { _systemDisplayFilter = value; } }

        private bool _personalDisplayFilter;
        /// <summary>
        /// Legacy support for the personal display filter (TurboDial)
        /// </summary>
        [XmlAttribute]
        public bool PersonalDisplayFilter { get { return _personalDisplayFilter; } set { _personalDisplayFilter = value; } }

        private bool _favoritesDisplayFilter;
        /// <summary>
        /// Legacy support for the favorites display filter (TurboDial)
        /// </summary>
        [XmlAttribute]
        public bool FavoritesDisplayFilter { get { return _favoritesDisplayFilter; } set { _favoritesDisplayFilter = value; } }

        /// <summary>
        /// Returns a dictionary of all display filters and if they are enabled or disabled
        /// </summary>
        [XmlIgnore]
        public Dictionary<DisplayFilterType, bool> DisplayFilters
        {
            // The dictionary is rebuilt from DisplayFilter and the four flags on every read.
            // Changing the returned instance is never written back, so use SetDisplayFilters to
            // persist a change.
            get
            {
                _displayFilters = new Dictionary<DisplayFilterType, bool>();

                // An empty name means the state lives in the legacy flags. SetDisplayFilters
                // always leaves the preference in this form.
                if (string.IsNullOrEmpty(DisplayFilter))
                {
                    // Check if this is still a TurboDial preference
                    _displayFilters.Add(DisplayFilterType.Directory, DirectoryDisplayFilter);
                    _displayFilters.Add(DisplayFilterType.System, SystemDisplayFilter);
                    _displayFilters.Add(DisplayFilterType.Personal, PersonalDisplayFilter);
                    _displayFilters.Add(DisplayFilterType.Favorites, FavoritesDisplayFilter);
                }
                else
                {
                    // Both "All" and "Contacts" turn every filter on. "Directory" turns off only
                    // System, and "System" leaves only System on.
                    switch (DisplayFilter)
                    {
                        // Check if we should default to everything on
                        case constAll:
                        case constContacts:
                            _displayFilters.Add(DisplayFilterType.Directory, true);
                            _displayFilters.Add(DisplayFilterType.System, true);
                            _displayFilters.Add(DisplayFilterType.Personal, true);
                            _displayFilters.Add(DisplayFilterType.Favorites, true);
                            break;
                        // Check if we should default to system off
                        case constDirectory:
                            _displayFilters.Add(DisplayFilterType.Directory, true);
                            _displayFilters.Add(DisplayFilterType.System, false);
                            _displayFilters.Add(DisplayFilterType.Personal, true);
                            _displayFilters.Add(DisplayFilterType.Favorites, true);
                            break;
                        // Check if we should default to system only
                        case constSystem:
                            _displayFilters.Add(DisplayFilterType.Directory, false);
                            _displayFilters.Add(DisplayFilterType.System, true);
                            _displayFilters.Add(DisplayFilterType.Personal, false);
                            _displayFilters.Add(DisplayFilterType.Favorites, false);
                            break;
                        // Any other name turns on at most the one filter whose name it equals. For
                        // example, "Favorites" gives only Favorites true, and an unknown name
                        // gives all four false.
                        default:
                            _displayFilters.Add(DisplayFilterType.Directory, DisplayFilter.Equals(constDirectory));
                            _displayFilters.Add(DisplayFilterType.System, DisplayFilter.Equals(constSystem));
                            _displayFilters.Add(DisplayFilterType.Personal, DisplayFilter.Equals(constContacts));
                            _displayFilters.Add(DisplayFilterType.Favorites, DisplayFilter.Equals(constFavorites));
                            break;
                    }
                }

                // The result always holds exactly the four keys Directory, System, Personal and
                // Favorites.
                return _displayFilters;
            }
        }

        private ParkedCallsFilterType _parkDisplayFilter;
        /// <summary>
        /// Setting to determine how to filter park & page calls in 
        /// the park and page tool
        /// </summary>
        [XmlAttribute]
        public ParkedCallsFilterType ParkDisplayFilter { get { return _parkDisplayFilter; } set { _parkDisplayFilter = value; } }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read a Tool element back.
        /// </summary>
        public ToolPreference() { }

        public ToolPreference(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A simple constructor to create a new tool preference
        /// with all the field that all tools use
        /// </summary>
        /// <param name="name"></param>
        /// <param name="order"></param>
        /// <param name="type"></param>
        /// <param name="pref"></param>
        public ToolPreference(string name, DisplayOrder order, SearchType type, SearchPref pref) : this(name)
        {
            DisplayOrder = order;
            SearchType = type;
            SearchPref = pref;
        }

        /// <summary>
        /// A complex constructor to create a new tool preference
        /// including the visibility flag
        /// </summary>
        /// <param name="name"></param>
        /// <param name="order"></param>
        /// <param name="visibility"></param>
        /// <param name="type"></param>
        /// <param name="pref"></param>
        public ToolPreference(string name, DisplayOrder order, DisplayVisibility visibility, SearchType type, SearchPref pref) : this(name, order, type, pref)
        {
            DisplayVisibility = visibility;
        }

        /// <summary>
        /// Used for parked calls and display filters
        /// </summary>
        /// <param name="name"></param>
        /// <param name="filterType"></param>
        public ToolPreference(string name, ParkedCallsFilterType filterType) : this(name)
        {
            ParkDisplayFilter = filterType;
        }

        /// <summary>
        /// Clears the display filter name and stores the filters
        /// from the dictionary in the legacy flags.
        /// </summary>
        /// <param name="newFilters"></param>
        public void SetDisplayFilters(IReadOnlyDictionary<DisplayFilterType, bool> newFilters)
        {
            // The name must be cleared so that the getter falls back to the flags written below.
            // Without this, a leftover name would hide them.
            DisplayFilter = null;
            // newFilters must contain all four keys. A missing key makes the indexer throw after
            // DisplayFilter is already cleared, so the earlier flags are updated and the later
            // ones keep their old values.
            DirectoryDisplayFilter = newFilters[DisplayFilterType.Directory];
            SystemDisplayFilter = newFilters[DisplayFilterType.System];
            PersonalDisplayFilter = newFilters[DisplayFilterType.Personal];
            FavoritesDisplayFilter = newFilters[DisplayFilterType.Favorites];
        }

        [XmlIgnore]
        private Dictionary<DisplayFilterType, bool> _displayFilters;
        /// <summary>
        /// This follows the same rule as the public overload: the name is cleared so that the four
        /// flags become the stored state.
        /// </summary>
        private void SetDisplayFilters(bool directory, bool system, bool personal, bool favorites)
        {
            DisplayFilter = null;
            DirectoryDisplayFilter = directory;
            SystemDisplayFilter = system;
            PersonalDisplayFilter = personal;
            FavoritesDisplayFilter = favorites;
        }
    }
}
