using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Daldaren.Interfaces;
using Daldaren.Shared;

// The search-and-view window's presenter (part 020's SearchAndView keeps one per job and its
// SnVControl binds each tab's grid to the presenter's lists). Written from those callers: the
// rows of each model data group come from the job's entities that cache model data
// (ICachedModelDataProvider), for the view and entity the window follows.
namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// A model data group's rows as a grid binds them.
    /// </summary>
    public class ModelDataGroupBindingList : BindingList<ModelData>, IModelDataGroupBindingList
    {
        public ModelDataGroupBindingList(ModelDataGroup groupType)
        {
            GroupType = groupType;
        }

        public ModelDataGroup GroupType { get; }
    }

    public partial class SearchAndViewPresenter : IViewPresenter
    {
        /// <summary>What the window shows, as it hands it to the presenter.</summary>
        public enum ViewableData
        {
            SelectedData,
            UnSelectedData,
            // Part 020's search-and-view: the settings of the column the user picked (the column's
            // tag), when one is picked.
            ColumnSettings
        }

        // The model data type whose properties make a group's columns.
        private static readonly Dictionary<ModelDataGroup, Type> _groupDataTypes = new Dictionary<ModelDataGroup, Type>
        {
            { ModelDataGroup.LinearFraming, typeof(ModelDataLinearFraming) },
            { ModelDataGroup.Material, typeof(ModelDataMaterial) },
            { ModelDataGroup.RoofTruss, typeof(ModelDataRoofTruss) },
            { ModelDataGroup.FloorTruss, typeof(ModelDataFloorTruss) },
            { ModelDataGroup.WallProperties, typeof(ModelDataWoodWall) },
            { ModelDataGroup.WallDesignGroup, typeof(ModelDataWallDesignGroup) },
            { ModelDataGroup.Component, typeof(ModelDataComponent) },
            { ModelDataGroup.Opening, typeof(ModelDataOpening) },
            { ModelDataGroup.CONNECTOR, typeof(ModelDataConnector) },
            { ModelDataGroup.CONNECTOR_ASSEMBLY, typeof(ModelDataAssembly) },
        };

        private readonly Func<Dictionary<ViewableData, object>> _getDisplayedData;
        private readonly Func<IEnumerable<ModelDataGroup>> _currentDisplayedGroups;
        private readonly Dictionary<ModelDataGroup, ModelDataGroupBindingList> _gridData = new Dictionary<ModelDataGroup, ModelDataGroupBindingList>();
        private readonly HashSet<ModelDataGroup> _staleGroups = new HashSet<ModelDataGroup>();
        private bool _jobChanged = true;
        private bool _skipUpdate;
        private ViewType _viewType;
        private Guid _viewedEntityID = Guid.Empty;

        /// <param name="getDisplayedData">What the window shows now (the selected tab's and the others').</param>
        /// <param name="currentDisplayedGroups">The groups the window shows now; only they are refreshed.</param>
        public SearchAndViewPresenter(Func<Dictionary<ViewableData, object>> getDisplayedData, Func<IEnumerable<ModelDataGroup>> currentDisplayedGroups)
        {
            _getDisplayedData = getDisplayedData;
            _currentDisplayedGroups = currentDisplayedGroups;
            GridColors = new List<BaseSnVGridColorInfo>();
        }

        /// <summary>The router of the job whose model data is shown (set when the router takes the presenter).</summary>
        public IViewRouter ViewRouter { get; set; }

        /// <summary>The router's update: the groups shown are read where they changed.</summary>
        void IViewPresenter.Update()
        {
            Update(false);
        }

        /// <summary>Display properties do not change what the grids list; the rows are read again on the next update.</summary>
        public void DisplayPropertiesUpdated(LormeNix.DisplayProperties.IDisplayProperties updatedProperties)
        {
            foreach (ModelDataGroup group in _gridData.Keys)
                _staleGroups.Add(group);
        }

        /// <summary>Colours the grids give rows, columns and cells.</summary>
        public List<BaseSnVGridColorInfo> GridColors { get; }

        /// <summary>Whether colours are asked for even while none are set (they follow the filters).</summary>
        public bool UtilzingGridColors { get; set; }

        /// <summary>Every model data group that has a known data type, and so its columns (each once, whatever names it has).</summary>
        public static IEnumerable<ModelDataGroup> AvailableGroups
        {
            get { return Enum.GetValues(typeof(ModelDataGroup)).Cast<ModelDataGroup>().Distinct().Where(_groupDataTypes.ContainsKey).ToList(); }
        }

        /// <summary>
        /// The columns of a group: one per public readable property of its model data type (none for
        /// a group whose type is not known), in declaration order or at the place its ColumnOrderHint
        /// gives, headed by the property's display name (LocDisplayName or DisplayName), edited as its
        /// ColumnEditAttribute says; properties marked not browsable, and those whose licence option
        /// (ModelDataLicense) is not held, are left out.
        /// </summary>
        public static IEnumerable<ColumnSetting> GenerateGridColumns(ModelDataGroup groupType)
        {
            Type dataType;
            if (!_groupDataTypes.TryGetValue(groupType, out dataType))
                return Enumerable.Empty<ColumnSetting>();
            return GenerateGridColumns(dataType);
        }

        /// <summary>
        /// The columns of rows of a type, as for a group's model data type (the bill of materials'
        /// grids take them for their own rows).
        /// </summary>
        public static IEnumerable<ColumnSetting> GenerateGridColumns(Type dataType)
        {
            int order = 0;
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(dataType);
            foreach (PropertyInfo property in dataType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                BrowsableAttribute browsable = property.GetCustomAttribute<BrowsableAttribute>(true);
                if (browsable != null && !browsable.Browsable)
                    continue;

                ModelDataLicenseAttribute license = property.GetCustomAttribute<ModelDataLicenseAttribute>(true);
                if (license != null && !license.IsLicensed)
                    continue;

                DisplayNameAttribute displayName = property.GetCustomAttribute<DisplayNameAttribute>(true);
                LormeNix.DisplayProperties.LocDisplayNameAttribute locDisplayName = property.GetCustomAttribute<LormeNix.DisplayProperties.LocDisplayNameAttribute>(true);
                ColumnOrderHintAttribute orderHint = property.GetCustomAttribute<ColumnOrderHintAttribute>(true);
                DescriptionAttribute description = property.GetCustomAttribute<DescriptionAttribute>(true);
                ColumnEditAttribute edit = property.GetCustomAttribute<ColumnEditAttribute>(true);

                string header = locDisplayName != null ? locDisplayName.Name : displayName?.DisplayName;
                ColumnSetting setting = new ColumnSetting(property.Name,
                    !string.IsNullOrEmpty(header) ? header : property.Name,
                    property.PropertyType);
                setting.Tooltip = description != null ? description.Description : string.Empty;
                setting.ColumnOrderHint = orderHint != null ? orderHint.Hint : order;
                order++;
                setting.PropertyDescriptor = descriptors[property.Name];
                if (edit != null && property.CanWrite)
                {
                    setting.EditorType = edit.Editor;
                    setting.ComboBoxValues = edit.ComboBoxValues;
                }
                yield return setting;
            }
        }

        /// <summary>
        /// The text a cell shows for a value that does not show itself well: a yes/no for a flag, the
        /// names for a list of values. False for any other value (the value's own text is shown).
        /// </summary>
        public static bool GetSpecialDisplayString(object value, ColumnSetting setting, out string displayString)
        {
            displayString = null;
            if (value is bool)
            {
                displayString = (bool)value ? "Yes" : "No";
                return true;
            }
            if (value is Guid)
            {
                displayString = (Guid)value == Guid.Empty ? string.Empty : value.ToString();
                return true;
            }
            if (!(value is string) && value is System.Collections.IEnumerable)
            {
                displayString = string.Join(", ", ((System.Collections.IEnumerable)value).Cast<object>().Where(o => o != null).Select(o => o.ToString()));
                return true;
            }
            return false;
        }

        /// <summary>The rows of the group (one list per group, kept while the presenter lives).</summary>
        public IModelDataGroupBindingList GetGridData(ModelDataGroup groupType)
        {
            ModelDataGroupBindingList list;
            if (!_gridData.TryGetValue(groupType, out list))
            {
                list = new ModelDataGroupBindingList(groupType);
                _gridData.Add(groupType, list);
                _staleGroups.Add(groupType);
            }
            return list;
        }

        /// <summary>The job was opened again or changed as a whole: everything is read afresh.</summary>
        public void JobHasChanged()
        {
            _jobChanged = true;
            Flush();
        }

        /// <summary>Empties every group's rows; the next update reads them again.</summary>
        public void Flush()
        {
            foreach (ModelDataGroupBindingList list in _gridData.Values)
            {
                list.Clear();
                _staleGroups.Add(list.GroupType);
            }
        }

        /// <summary>The window follows another view or entity: the rows are read for it.</summary>
        public void UpdateEntitySpecificInformation(ViewChangedEventArgs args)
        {
            if (args != null && args.CurrDetails != null)
            {
                _viewType = args.CurrDetails.ViewType;
                _viewedEntityID = args.CurrDetails.ObjectID;
            }
            foreach (ModelDataGroup group in _gridData.Keys)
                _staleGroups.Add(group);
        }

        /// <summary>While set, updates are passed over (the window is not shown).</summary>
        public void SkipUpdate(bool skip)
        {
            _skipUpdate = skip;
        }

        /// <summary>The window has redrawn after an update.</summary>
        public void FinishedUpdating()
        {
            _jobChanged = false;
            _skipUpdate = false;
        }

        /// <summary>
        /// Reads the rows of the groups shown: all of them when forced or after the job changed,
        /// else only those marked stale or whose providers say they changed.
        /// </summary>
        public void Update(bool force)
        {
            if (_skipUpdate && !force)
                return;
            IEnumerable<ModelDataGroup> shown = _currentDisplayedGroups != null ? _currentDisplayedGroups() : _gridData.Keys;
            UpdateGroups(shown.Distinct().ToArray(), force || _jobChanged);
        }

        /// <summary>Reads the rows of the groups afresh.</summary>
        public void UpdateGroupData(ModelDataGroup[] groupTypes)
        {
            if (groupTypes != null)
                UpdateGroups(groupTypes.Distinct().ToArray(), true);
        }

        /// <summary>The window's tab changed; the presenter asks for the tab's rows to be read if stale.</summary>
        public void OnModelPageChanged(ModelDataPageChangedEventArgs args)
        {
            if (args == null || args.GroupTypes == null)
                return;
            bool stale = args.GroupTypes.Any(g => _staleGroups.Contains(g) || !_gridData.ContainsKey(g));
            args.PresenterRequests.RequestUpdate = stale;
        }

        /// <summary>A filter was applied to a grid: the colours are worked out again on the next update.</summary>
        public void FilterApplied()
        {
            UtilzingGridColors = GridColors.Count > 0;
        }

        /// <summary>What the window shows now, as it reports it.</summary>
        public Dictionary<ViewableData, object> GetDisplayedData()
        {
            return _getDisplayedData != null ? _getDisplayedData() : new Dictionary<ViewableData, object>();
        }

        private void UpdateGroups(ModelDataGroup[] groups, bool all)
        {
            List<ICachedModelDataProvider> providers = GetProviders();
            bool providersChanged = providers.Any(p => p.RequiresUpdate());
            foreach (ModelDataGroup group in groups)
            {
                ModelDataGroupBindingList list = (ModelDataGroupBindingList)GetGridData(group);
                if (!all && !providersChanged && !_staleGroups.Contains(group))
                    continue;

                list.RaiseListChangedEvents = false;
                list.Clear();
                foreach (ICachedModelDataProvider provider in providers)
                {
                    IEnumerable<ModelDataGroup> supported = provider.GetCachedSupportedGroups(_viewType, _viewedEntityID);
                    if (supported == null || !supported.Contains(group))
                        continue;
                    IEnumerable<ModelData> rows = provider.GetCachedData(group);
                    if (rows == null)
                        continue;
                    foreach (ModelData row in rows)
                    {
                        if (row != null)
                            list.Add(row);
                    }
                }
                list.RaiseListChangedEvents = true;
                list.ResetBindings();
                _staleGroups.Remove(group);
            }
        }

        private List<ICachedModelDataProvider> GetProviders()
        {
            IJob job = ViewRouter != null ? ViewRouter.JobPortalEx()?.Job : null;
            if (job == null || job.Entities == null)
                return new List<ICachedModelDataProvider>();
            return job.Entities.GetAllEntitiesOfType(typeof(ICachedModelDataProvider), false).OfType<ICachedModelDataProvider>().ToList();
        }
    }

    /// <summary>What the presenter asks of the window after a tab change.</summary>
    public class ViewPresenterRequests
    {
        public bool RequestFlush { get; set; }

        public bool RequestUpdate { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    using System;
    using Daldaren.Shared;

    public partial class ModelDataPageChangedEventArgs
    {
        /// <summary>The tab moved to: its text, its groups and the presenter type that shows it.</summary>
        public ModelDataPageChangedEventArgs(string pageName, ModelDataGroup[] groupTypes, Type presenterType)
        {
            PageName = pageName;
            GroupTypes = groupTypes ?? new ModelDataGroup[0];
            PresenterType = presenterType;
            PresenterRequests = new ViewPresenterRequests();
        }

        public string PageName { get; }

        public ModelDataGroup[] GroupTypes { get; }

        public Type PresenterType { get; }

        /// <summary>What the presenter asks the window to do once the tab is shown.</summary>
        public ViewPresenterRequests PresenterRequests { get; }
    }
}
