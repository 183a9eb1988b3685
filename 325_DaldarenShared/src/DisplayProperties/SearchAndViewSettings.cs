using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;

// The search-and-view window's saved settings (a program setting): its saved filters, the custom
// groups the user made, the filter chosen for each kind of view, and the group views each main
// window keeps beside it. Written from part 020's search-and-view window (SnVControl, SearchAndView,
// ModelDataGroupKey), which reads and writes them.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The model data groups a search-and-view tab shows: one core group (no name), or a custom
    /// group of several under the user's name for it.
    /// </summary>
    [Serializable]
    public class SearchAndViewGroupDefinition
    {
        public SearchAndViewGroupDefinition()
        {
            MultiGroups = new ModelDataGroup[0];
        }

        /// <summary>A core group's definition: the one group, no name.</summary>
        public SearchAndViewGroupDefinition(ModelDataGroup coreGroup)
        {
            MultiGroups = new[] { coreGroup };
            Name = null;
        }

        /// <summary>A custom group's definition: its groups and name.</summary>
        public SearchAndViewGroupDefinition(ModelDataGroup[] groups, string name)
        {
            MultiGroups = groups != null ? (ModelDataGroup[])groups.Clone() : new ModelDataGroup[0];
            Name = name;
        }

        public ModelDataGroup[] MultiGroups { get; set; }

        /// <summary>The custom group's name; null for a core group.</summary>
        public string Name { get; set; }

        /// <summary>Whether the tab's grouped rows open expanded.</summary>
        public bool AutoExpandGroupRows { get; set; }

        public bool IsCustomGroup
        {
            get { return Name != null; }
        }
    }

    /// <summary>
    /// How one group's tab is laid out under a filter: shown or not, and its grid's saved layout
    /// (null: none saved).
    /// </summary>
    [Serializable]
    public class SearchAndViewGroupSettings
    {
        public SearchAndViewGroupSettings()
        {
        }

        public SearchAndViewGroupSettings(SearchAndViewGroupDefinition groupDefinition)
        {
            GroupDefinition = groupDefinition;
        }

        public SearchAndViewGroupDefinition GroupDefinition { get; set; }

        public bool Visible { get; set; }

        /// <summary>Whether the layout was saved with all the grid's options (restored so).</summary>
        public bool OptionsLayoutStoreAllOptions { get; set; }

        public byte[] GridLayout { get; set; }
    }

    /// <summary>
    /// A saved arrangement of the search-and-view tabs: their order (the list's), visibility and
    /// layouts, and the tab that was selected.
    /// </summary>
    [Serializable]
    public class SearchAndViewFilter
    {
        public SearchAndViewFilter()
            : this(string.Empty)
        {
        }

        public SearchAndViewFilter(string filterName)
        {
            FilterName = filterName;
            Groups = new List<SearchAndViewGroupSettings>();
            CurrentTabName = string.Empty;
        }

        public string FilterName { get; set; }

        /// <summary>Whether the filter was the one in use when the settings were saved.</summary>
        public bool Active { get; set; }

        /// <summary>The text of the tab selected under the filter.</summary>
        public string CurrentTabName { get; set; }

        public List<SearchAndViewGroupSettings> Groups { get; set; }
    }

    /// <summary>
    /// The filter chosen for a kind of view (the key names the view type).
    /// </summary>
    [Serializable]
    public class SearchAndViewFilterSelection
    {
        public SearchAndViewFilterSelection()
        {
        }

        public SearchAndViewFilterSelection(SearchAndViewFilter filter, string viewTypeKey)
        {
            Filter = filter;
            ViewTypeKey = viewTypeKey;
        }

        public SearchAndViewFilter Filter { get; set; }

        public string ViewTypeKey { get; set; }
    }

    /// <summary>
    /// The group views kept beside each main window, by the window's ID (its type name, and the
    /// peripheral view's name for a peripheral window), in the order they were added.
    /// </summary>
    [Serializable]
    public class SearchAndViewSupplementalViews
    {
        private readonly Dictionary<string, List<SearchAndViewGroupSettings>> _views =
            new Dictionary<string, List<SearchAndViewGroupSettings>>();

        public bool ContainsKey(string id)
        {
            return id != null && _views.ContainsKey(id);
        }

        /// <summary>The window's group views; none for a window without any.</summary>
        public IEnumerable<SearchAndViewGroupSettings> GetValues(string id)
        {
            List<SearchAndViewGroupSettings> list;
            if (id != null && _views.TryGetValue(id, out list))
                return list.ToArray();
            return Enumerable.Empty<SearchAndViewGroupSettings>();
        }

        public void Add(string id, SearchAndViewGroupSettings settings)
        {
            List<SearchAndViewGroupSettings> list;
            if (!_views.TryGetValue(id, out list))
            {
                list = new List<SearchAndViewGroupSettings>();
                _views.Add(id, list);
            }
            list.Add(settings);
        }

        public void AddRange(string id, IEnumerable<SearchAndViewGroupSettings> settings)
        {
            foreach (SearchAndViewGroupSettings item in settings)
                Add(id, item);
        }

        /// <summary>Drops all of the window's group views.</summary>
        public bool Remove(string id)
        {
            return id != null && _views.Remove(id);
        }
    }

    /// <summary>
    /// The search-and-view program setting.
    /// </summary>
    [Serializable]
    public class SearchAndViewSettings : PropertiesBase
    {
        public List<SearchAndViewFilter> Filters { get; set; }

        public List<SearchAndViewGroupDefinition> CustomGroups { get; set; }

        public List<SearchAndViewFilterSelection> ActiveViewSelections { get; set; }

        public SearchAndViewSupplementalViews SupplementalViews { get; set; }

        public override void InitializeDefaultValues()
        {
            // A first start: no saved filters or custom groups, no choices per view, no group views.
            Filters = new List<SearchAndViewFilter>();
            CustomGroups = new List<SearchAndViewGroupDefinition>();
            ActiveViewSelections = new List<SearchAndViewFilterSelection>();
            SupplementalViews = new SearchAndViewSupplementalViews();
        }
    }
}
