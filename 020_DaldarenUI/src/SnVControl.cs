/*
 * Hosts a tab control in which each tab page holds one SnVGroupControl grid for a
 * ModelDataGroupKey, and keeps those grids in step with a loaded SearchAndViewPresenter, the
 * stored filters in SearchAndViewSettings and a search box. Applying a named filter reorders the
 * tabs, shows or hides them and restores each grid's saved layout; dragging, hiding a tab or
 * changing a layout only renames the selection to the Custom filter. A static dictionary remembers
 * the chosen filter for each active view type, and SaveLastActiveUserFilter writes it back to
 * settings. Nested BeginUpdate/EndUpdate calls share one counter, so redraws of the tab control
 * and all group controls, docked ones included, happen once when the outermost call ends.
 * Initialize must run before the filter methods can act; a view-type change that arrives earlier
 * is parked and replayed by the first LoadPresenter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DevComponents.DotNetBar;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.DevEx.Structure.EventArgs;
using LormeNix.DisplayProperties;
using LormeNix.Materials.Common;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces.SearchAndView;
using ViewableData = Daldaren.ServiceInterfaces.SearchAndView.SearchAndViewPresenter.ViewableData;

namespace Daldaren.UI
{
	/// <summary>
	/// Built in two phases: the constructor only creates the header buttons and the search popup,
	/// while the tab pages and their grids appear when Initialize runs and again whenever
	/// ReloadCustomGroupControls rebuilds the custom groups.
	/// </summary>
	public class SnVControl : UserControl
	{
	    /// <summary>
	    /// Static, so every instance shares it. It maps a view-type ID from
	    /// SearchAndView.GenerateFilterTypeID to the filter last chosen for that view type, and it
	    /// is filled from settings only by the first Initialize that finds it null.
	    /// </summary>
	    private static Dictionary<string, SearchAndViewFilter> _selectedViewTypeFilters;

        private readonly SearchAndView _parent;
        /// <summary>
        /// Set by the first LoadPresenter so the system snapshot is taken, and any parked view-type
        /// activation is replayed, only once per instance.
        /// </summary>
        private bool _initializedViewFilters = false;
	    /// <summary>
	    /// Snapshot of the tab order, visibility and grid layouts taken when a presenter is first
	    /// loaded. It stays null until then, and ReloadCustomGroupControls keeps its group list in
	    /// step once it exists.
	    /// </summary>
	    private SearchAndViewFilter _systemViewFilter = null;
        /// <summary>
        /// View type handed to SetFilterForActiveViewType before Initialize completed; the first
        /// LoadPresenter replays it and then clears it.
        /// </summary>
        private string _pendingViewFilterActivationType = null;
	    /// <summary>
	    /// Column whose header menu was opened most recently; GetDisplayedData exports its Tag as
	    /// the column settings.
	    /// </summary>
	    private LormeNixDevExGridColumn _selectedColumn = null;
	    private string _selectedFilterName;
        /// <summary>
        /// Holds the name used to look up the active filter and also mirrors it onto the filter
        /// header button.
        /// </summary>
        private string SelectedFilterName
        {
            get { return _selectedFilterName; }
            set
            {
                // A null or empty value is stored, but the button keeps its previous caption, so
                // the button only ever shows real filter names.
                _selectedFilterName = value;
                if (!string.IsNullOrEmpty(_selectedFilterName))
                {
                    _filterButton.Caption = _selectedFilterName;
                }
            }
        }

        /// <summary>
        /// True after any user edit of tabs or layouts, because SwitchToCustomFilter only sets this
        /// name; the custom state itself is captured later, when it is needed.
        /// </summary>
        private bool IsCustomFilterActive
        {
            get { return SelectedFilterName == FilterName_Custom; }
        }

	    /// <summary>
	    /// Compared by localized display text, the same text that is used as the menu caption and
	    /// as the system snapshot's FilterName.
	    /// </summary>
	    private bool IsSystemFilterActive
        {
            get { return SelectedFilterName == FilterName_System; }
        }

	    /// <summary>
	    /// Both names are resolved once, when the type is first used, and then act as reserved
	    /// filter names throughout the class.
	    /// </summary>
	    private static readonly string FilterName_System = Strings.Text(Strings.ID.AllModelDataFilterName);
        private static readonly string FilterName_Custom = Strings.Text(Strings.ID.CustomFilterName);

    #region Search Members

        /// <summary>
        /// Container for the search text box and its clear button; it is positioned under the
        /// header buttons when the search button is clicked.
        /// </summary>
        private Panel _searchPopupPanel;
        private TextBox _txtSearch;
        private Button _clearSearchButton;
        
        private LormeNixDevExCustomHeaderButton _filterButton;
        private LormeNixDevExCustomHeaderButton _searchButton;

    #endregion

    #region Explorer functions

        //these vars keep the mouse from moving the item in DXGrid if no mouse drag occurs
        private Rectangle _rectDragBoxFromMouseDown = new Rectangle();
        /// <summary>
        /// Holds the mouse point while a tab drag is running and is reset to empty once DoDragDrop
        /// returns.
        /// </summary>
        private Point _dragOffset = Point.Empty;
        /// <summary>
        /// Reused for every right-click; its items are cleared and rebuilt each time.
        /// </summary>
        private ContextMenuStrip _contextMenuStrip;

    #endregion

        #region Properties

        /// <summary>
        /// Only set at the end of Initialize; SaveLastActiveUserFilter and
        /// SetFilterForActiveViewType check it.
        /// </summary>
        private bool _initialized = false;

        // Caching the map here is much quicker than iterating on the grids to rebuild this table on demand.
        private Dictionary<ModelDataGroupKey, bool> _groupVisibilityMap = null;

        // Super Quick cache to cache for the GroupControls that are in use at the moment.
        private Dictionary<ModelDataGroupKey, SnVGroupControl> _groupCntrlMap = new Dictionary<ModelDataGroupKey, SnVGroupControl>();

        /// <summary>
        /// Backing field for ViewPresenter; it is null before LoadPresenter and again after
        /// UnloadPresenter.
        /// </summary>
        private SearchAndViewPresenter _presenter;

        // This functionality allows us to "merge" deletes caused by Viewers listening to ModelData events.
        // 
        // It is not pretty and the future should we incorporate BindingLists to the Grids we can get rid of this functionality.
        // 
        // It does however work.

        private UpdateData _updateData;

	    #endregion

	    /// <summary>
	    /// The parent view is stored first because GetAllGroupControls, which later runs during
	    /// BeginUpdate, asks it for the supplemental views.
	    /// </summary>
	    public SnVControl(SearchAndView parentView)
        {
            _parent = parentView;

            // Must run first, because it creates _tabControl, which every following step uses.
            InitializeComponent();

            _contextMenuStrip = new ContextMenuStrip();

            // Paired with the decrement in Dispose, so the static counter tracks live instances.
            InstanceCount++;

            _searchButton = new LormeNixDevExCustomHeaderButton();
            _searchButton.Kind = LormeNixDevExButtonPredefines.Search;
            _searchButton.Image = Daldaren.Shared.ImageArchiveCustom.GetCommonImage("ui.zoomwindow.ico");

            _filterButton = new LormeNixDevExCustomHeaderButton();
            // SelectedFilterName is still null here; the caption gets real text the first time a
            // filter with a name is applied.
            _filterButton.Caption = SelectedFilterName;
            _filterButton.Kind = LormeNixDevExButtonPredefines.DropDown;
            _filterButton.ImageLocation = LormeNixDevExImageLocation.MiddleRight;

            // Added in this order, so the filter drop-down sits before the search button in the
            // header.
            _tabControl.CustomHeaderButtons.Add(_filterButton);
            _tabControl.CustomHeaderButtons.Add(_searchButton);

            _tabControl.CustomHeaderButtonClick += TabControl_CustomHeaderButtonClick;
            _tabControl.CustomSelectedPageChanged += TabControl_SelectedPageChanged;

            #region Search Implementation
            
            // Read once at construction, so the popup size follows the header height at that
            // moment. Example: a height of 20 gives an 80x20 text box, a 20x20 clear button at
            // x=80 and a 100x20 panel.
            var _buttonBounds = _tabControl.ButtonsBounds;       // get the custom header buttons bound (bounding box)

            _txtSearch = new TextBox();
            _txtSearch.AutoSize = true;
            _txtSearch.Location = new Point(0, 0);
            _txtSearch.Size = new Size(100 - _buttonBounds.Height, _buttonBounds.Height);
            // Capping the maximum at the initial size stops AutoSize from widening the box past
            // the room left for the clear button.
            _txtSearch.MaximumSize = _txtSearch.Size;
            _txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _txtSearch.TextChanged += txtSearch_TextChanged;

            _clearSearchButton = new Button();
            _clearSearchButton.AutoSize = true;
            // Placed directly to the right of the text box, so the two together fill the panel's
            // width.
            _clearSearchButton.Location = new Point(_txtSearch.Width, 0);
            // Starts disabled; ApplySearch enables it whenever text is present, and its enabled
            // state also tells ApplySearch that a search result is currently applied.
            _clearSearchButton.Enabled = false;
            _clearSearchButton.Size = new Size(_txtSearch.Size.Height, _txtSearch.Size.Height);
            _clearSearchButton.MinimumSize = _clearSearchButton.Size;
            _clearSearchButton.MaximumSize = _clearSearchButton.Size;
            _clearSearchButton.Image = Daldaren.Shared.ImageArchiveCustom.GetCommonImage("general.delete.ico");
            // Emptying the text raises TextChanged, which runs ApplySearch and restores the tabs
            // that the search had hidden.
            _clearSearchButton.Click += delegate { ClearSearch(); };

            _searchPopupPanel = new Panel();
            _searchPopupPanel.SuspendLayout();
            _searchPopupPanel.Visible = false;
            _searchPopupPanel.Size = new Size(_txtSearch.Width + _clearSearchButton.Width, _txtSearch.Height);
            // Hides the popup as soon as focus moves out of it.
            _searchPopupPanel.Leave += (o, a) => { _searchPopupPanel.Visible = false; };
            _searchPopupPanel.Controls.Add(_txtSearch);
            _searchPopupPanel.Controls.Add(_clearSearchButton);
            _searchPopupPanel.ResumeLayout();
            // Added to this control rather than to the tab control, so it can float over the tab
            // header once it is brought to the front.
            this.Controls.Add(_searchPopupPanel);
            
            #endregion
        }

        /// <summary>
        /// This is used by other pieces in SearchAndView when a new type has come in
        /// so we can go through all the GroupControls and apply filtering if necessary.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<ModelDataGroup> CurrentDisplayedGroups()
        {
            // Returns the group types of the selected tab followed by those of every supplemental
            // view. The same type can appear more than once, and the result is empty when no tab
            // is selected and no views exist.
            IEnumerable<ModelDataGroup> grouping = Enumerable.Empty<ModelDataGroup>();

            if (_tabControl.SelectedTabPage != null)
            {
                // Every tab page's control Tag holds its ModelDataGroupKey, set in
                // InitializeGroupControl; all page-to-group lookups in this class rely on it.
                var key = (ModelDataGroupKey)_tabControl.SelectedTabPage.Control.Tag;
                grouping = grouping.Concat(key.GroupTypes);
            }
            foreach (var view in ParentView.GetAllSupplimentalViews())
            {
                grouping = grouping.Concat(view.GroupKey.GroupTypes);
            }
            return grouping;
        }

        #region Display Filter

        /// <summary>
        /// Header button clicks: the search button opens the search popup and the filter button
        /// opens the filter menu.
        /// </summary>
        private void TabControl_CustomHeaderButtonClick(object sender, LormeNixDevExCustomHeaderButtonEventArgs e)
        {
            // Check to see if the caller is the Search Button.
            if (e.Button == _searchButton)
            {
                // Falls back to the bottom of the client area when the event does not come from
                // the tab control itself.
                int y = ClientRectangle.Bottom;
                
                if(sender is LormeNixDevExXtraTabControl) { y = (sender as LormeNixDevExXtraTabControl).ButtonsBounds.Bottom; }
                // Right-aligned under the header. Example: a client right edge of 835 and a panel
                // 100 wide put the popup at x=735.
                var location_pt = new Point(ClientRectangle.Right - _searchPopupPanel.Size.Width, y);

                _searchPopupPanel.Location = location_pt;
                _searchPopupPanel.Visible = true;
                // BringToFront is needed because the tab control is docked to fill and would
                // otherwise cover the panel.
                _searchPopupPanel.BringToFront();
                _txtSearch.Focus();
            }
            else if (e.Button.IsEqual(_filterButton))
            {
                CreateFilterPopupMenu(e.Button);
            }
        }

        /// <summary>
        /// Refreshes the data of a newly shown tab. It does nothing before a presenter is loaded.
        /// </summary>
        private void TabControl_SelectedPageChanged(object sender, LormeNixDevExTabPageChangedEventArgs e)
        {
            if (e.Page != null && _presenter != null)
            {
                ModelDataGroupKey groupKey = (ModelDataGroupKey)e.Page.Control.Tag;

                //Notify the presenter
                var presArgs = new ModelDataPageChangedEventArgs(e.Page.Text, groupKey.GroupTypes, _presenter.GetType());
                // The presenter can answer by setting flags on PresenterRequests, which are read
                // right after this call.
                _presenter.OnModelPageChanged(presArgs);

                //Let the presenter request some changes.
                ViewPresenterRequests presRequestedUpdates = presArgs.PresenterRequests;

                // The presenter is always told about the page change, but the grid refresh is
                // skipped while a batch update is open.
                if (!_updateData.Updating)
                {
                    //we are no longer updating so update the view
                    var currTabCntrl = _groupCntrlMap[groupKey];

                    //Updating the tab control is so fast we can just do the update.
                    currTabCntrl.BeginUpdate();

                    // Let the presenter respond
                    if (presRequestedUpdates.RequestFlush) _presenter.Flush();
                    // Order matters: an optional flush and update come first, then this group's
                    // data is reloaded, all inside the grid's own update before EndUpdate(true)
                    // redraws it.
                    if (presRequestedUpdates.RequestUpdate) _presenter.Update(true);

                    _presenter.UpdateGroupData(groupKey.GroupTypes);
                    currTabCntrl.EndUpdate(true);
                }
            }
        }

	    /// <summary>
	    /// Builds the filter menu. The Custom entry appears only while it is active, then the
	    /// stored filters in settings order, then the System entry, then a separate entry for
	    /// managing filters. The current filter gets a check image.
	    /// </summary>
	    private void CreateFilterPopupMenu(LormeNixDevExCustomHeaderButton filterButton)
	    {
	        var popupMenu = new LormeNixDevExDXPopupMenu();
	        LormeNixDevExDXMenuItem menuItemToCheck = null;
	        // Every filter item applies the filter named by its own caption, so menu text and
	        // filter names must match exactly.
	        EventHandler filterItemEvent = (o, a) => {ApplyFilter(((LormeNixDevExDXMenuItem)o).Caption);};

            //This extra item in the menu is the Custom saveState filter for the view
            if (IsCustomFilterActive)
            {
	            menuItemToCheck = new LormeNixDevExDXMenuItem(FilterName_Custom, filterItemEvent);
                popupMenu.Items.Add(menuItemToCheck);
            }

            var settingsFilters = Program.Services.GetProgramSetting<SearchAndViewSettings>().Filters;
	        foreach (var f in settingsFilters)
	        {
	            popupMenu.Items.Add(new LormeNixDevExDXMenuItem(f.FilterName, filterItemEvent));
	            if (f.FilterName == SelectedFilterName)
	            {
	                // The item just added is the last one in the menu, so its index is Count - 1.
	                menuItemToCheck = popupMenu.Items.ItemAtIndex(popupMenu.Items.Count - 1);
	            }
	        }

            popupMenu.Items.Add(new LormeNixDevExDXMenuItem(FilterName_System, filterItemEvent));

	        // Checked after the loop, so while the system filter is active its entry wins over any
	        // stored filter with the same name.
	        if (IsSystemFilterActive)
	        {
                menuItemToCheck = popupMenu.Items.ItemAtIndex(popupMenu.Items.Count - 1);
	        }
            // Stays null when the selection matches no entry, for example before any filter has
            // been applied, so then nothing is checked.
            if(menuItemToCheck != null)
            {
                menuItemToCheck.Image = ImageArchiveCustom.GetCommonImage("overlay.BlueCheck.ico");
            }
            popupMenu.Items.Add(new LormeNixDevExDXMenuItem(Strings.Text(Strings.ID.ConfigureFilters), ButtonManageFilters_Click)
            {
                BeginGroup = true,
                Image = ImageArchiveCustom.GetCommonImage("general.integratedEngineering.ico")
            });

	        // The menu opens at the bottom-left corner of the filter button.
	        var buttonBounds = _tabControl.GetButtonBounds(filterButton);
	        var p = new Point(buttonBounds.X, buttonBounds.Bottom);
	        LormeNixDevExMenuManagerHelper.ShowMenu(popupMenu, LormeNixDevExUserLookAndFeel.Default, this, p);
	    }

	    #endregion //Display Filter

        private SearchAndView ParentView
        {
            get { return _parent; }
        }

        /// <summary>
        /// Flag indicating whether the instance has been initialized.
        /// </summary>
        internal bool Initialized
        {
            get
            {
                return _initialized; 
            }
        }

        /// <summary>
        /// Built lazily on first read from the keys in _groupCntrlMap at that moment, with every
        /// group visible. After that, code that adds or removes group controls must update it only
        /// when it already exists, as ReloadCustomGroupControls does.
        /// </summary>
        private Dictionary<ModelDataGroupKey, bool> GroupVisibilityMap
        {
            get
            {
                if (_groupVisibilityMap == null)
                {
                    _groupVisibilityMap = new Dictionary<ModelDataGroupKey, bool>();

                    foreach (var ctrl in _groupCntrlMap.Keys)
                    {
                        _groupVisibilityMap[ctrl] = true;
                    }
                }
                return _groupVisibilityMap;
            }
        }

        /// <summary>
        /// Connects the grid's context menu and the row and cell colouring to this control; this is
        /// called for every group control that gets a tab.
        /// </summary>
        private void AddHandlers(SnVGroupControl ctrl)
        {
            LormeNixDevExGridView gridView = ctrl.GridView;

            gridView.CustomPopupMenuShowing += gridView_PopupMenuShowing;
            gridView.CustomRowCellStyle += gridView_RowCellStyle;
            gridView.CustomRowStyle += grid_RowStyle;
        }

        /// <summary>
        /// Creates a tab for each available core group, then the custom groups from settings, then
        /// seeds the shared per-view-type filter dictionary. Search is cleared last and the
        /// instance is marked initialized.
        /// </summary>
        internal void Initialize()
        {
            BeginUpdate();

            // Good ol' generic method for iterating on the collection of GroupControl classes.
            // The groupControl classes encapsulate the columns and data processing for a type of
            // Model Data.
            foreach (var groupType in SearchAndViewPresenter.AvailableGroups)
            {
                var groupControl = new SnVGroupControl(groupType, ParentView, false);
                // Each new control opens its own update. The EndUpdate below closes it, because at
                // a count of zero EndUpdate calls EndUpdate on every control in _groupCntrlMap.
                groupControl.BeginUpdate();
                
                AddHandlers(groupControl);
                InitializeGroupControl(groupControl, ParentView);
            }

	        EndUpdate();

            var settings = Program.Services.GetProgramSetting<SearchAndViewSettings>();

            // Runs after the core loop, so the custom tabs are added after the core tabs.
            ReloadCustomGroupControls(settings.CustomGroups);
            // Only the first instance to get here loads the saved view selections; later instances
            // share what is already in the static dictionary.
            if (_selectedViewTypeFilters == null)
            {
                _selectedViewTypeFilters = new Dictionary<string, SearchAndViewFilter>();
                foreach(var selection in settings.ActiveViewSelections)
                {
                    // Uses Add, so two saved selections with the same ViewTypeKey would throw
                    // here.
                    _selectedViewTypeFilters.Add(selection.ViewTypeKey, selection.Filter);
                }
            }

            // With an empty box and the clear button disabled, the resulting ApplySearch returns
            // at once.
            ClearSearch();

            _initialized = true;
        }

        /// <summary>
        /// Wraps a group control in a new tab page and registers it. The page Tag and the map entry
        /// both use the same key, which keeps the page and map lookups consistent.
        /// </summary>
        private void InitializeGroupControl(SnVGroupControl groupControl, SearchAndView parentView)
	    {
	        // Layout edits made in the grid reach GridLayoutChanged, which switches the selection
	        // to Custom unless a batch update is open.
	        groupControl.LayoutChanged += GridLayoutChanged;
            var tabPage = new LormeNixDevExXtraTabPage();
            tabPage.Text = groupControl.GroupKey.GroupName;
	        if (groupControl.GroupKey.IsCoreGroup)
	        {
	            tabPage.Image = groupControl.GroupKey.CoreGroupType.GetImage();
	        }
	        else
	        {
                tabPage.Image = ImageArchiveCustom.GetCommonImage("CombinedTabs.ico");
	        }
	        tabPage.Control.Controls.Add(groupControl);
            tabPage.Control.Tag = groupControl.GroupKey;
            _tabControl.TabPages.Add(tabPage);
            // Add throws on a duplicate key, so callers must make sure the key is not already
            // present, as the ContainsKey check in ReloadCustomGroupControls does.
            _groupCntrlMap.Add(groupControl.GroupKey, groupControl);
        }

        /// <summary>
        /// This is to be called when a filter setting was changed to basically reset the custom group controls.
        /// </summary>
        private void ReloadCustomGroupControls(List<SearchAndViewGroupDefinition> customGroupDefinitions)
        {
            BeginUpdate();

            HashSet<ModelDataGroupKey> removedGroupDefinitions = new HashSet<ModelDataGroupKey>();
            foreach (ModelDataGroupKey cntlrGroupKey in _groupCntrlMap.Keys)
            {
                if (cntlrGroupKey.IsCustomGroup)
                {
                    removedGroupDefinitions.Add(cntlrGroupKey);
                }
            }

            foreach (SearchAndViewGroupDefinition group in customGroupDefinitions)
            {
                // The key built from the definition must compare equal to the existing key for an
                // unchanged group, otherwise the group would be removed and created again.
                ModelDataGroupKey groupKey = new ModelDataGroupKey(group);
                if (!_groupCntrlMap.ContainsKey(groupKey))
                {
                    //add new group
                    groupKey.AutoExpandGroupRows = group.AutoExpandGroupRows;

                    var groupControl = new SnVGroupControl(groupKey, ParentView, false);
                    // This open update is closed by the EndUpdate at the end of this method once
                    // the outer count reaches zero.
                    groupControl.BeginUpdate();
                    AddHandlers(groupControl);
                    InitializeGroupControl(groupControl, ParentView);
                    // Only needed once the lazy map exists; otherwise the first read of
                    // GroupVisibilityMap will pick up the new key.
                    if (_groupVisibilityMap != null) _groupVisibilityMap.Add(groupKey, true);

                    // Controls created after a presenter is loaded must be given it here, because
                    // LoadPresenter only reached the controls that existed then.
                    if (ViewPresenter != null) groupControl.LoadPresenter(ViewPresenter);

                    groupKey.AutoExpandGroupRows = group.AutoExpandGroupRows;
                    groupControl.GridView.OptionsBehavior.AutoExpandAllGroups = group.AutoExpandGroupRows;

                    // Keeps the system snapshot able to show the new group as a visible tab with
                    // its starting layout.
                    if (_systemViewFilter != null)
                    {
                        SearchAndViewGroupSettings groupSettings = new SearchAndViewGroupSettings(group);
                        groupSettings.GridLayout = groupControl.SaveGridState();
                        groupSettings.OptionsLayoutStoreAllOptions = true;
                        groupSettings.Visible = true;
                        _systemViewFilter.Groups.Add(groupSettings);
                    }
                }
                else
                {
                    //this group already exists and is in use in the filters.
                    //refresh the auto expand property.
                    removedGroupDefinitions.Remove(groupKey);

                    SnVGroupControl groupControl;
                    _groupCntrlMap.TryGetValue(groupKey, out groupControl);
                    if (groupControl != null)
                    {
                        groupKey.AutoExpandGroupRows = group.AutoExpandGroupRows;
                        groupControl.GridView.OptionsBehavior.AutoExpandAllGroups = group.AutoExpandGroupRows;

                        if (_systemViewFilter != null)
                        {
                            // The old snapshot entry is removed and a fresh one added at the end,
                            // so this group moves to the last tab position of the system filter.
                            int index = _systemViewFilter.Groups.FindIndex(groupSettings =>
                                groupKey.Equals(new ModelDataGroupKey(groupSettings.GroupDefinition)));
                            
                            _systemViewFilter.Groups.RemoveAt(index);
                            
                            SearchAndViewGroupSettings groupSettings = new SearchAndViewGroupSettings(group);
                            groupSettings.GridLayout = groupControl.SaveGridState();
                            groupSettings.OptionsLayoutStoreAllOptions = true;
                            groupSettings.Visible = true;
                            _systemViewFilter.Groups.Add(groupSettings);
                        }
                    }
                }
            }

            if (removedGroupDefinitions.Count > 0)
            {
                // Walks backwards so that RemoveAt does not shift pages that have not been checked
                // yet.
                for (int indx = _tabControl.TabPages.Count - 1; indx >= 0; indx--)
                {
                    ModelDataGroupKey currKey = (ModelDataGroupKey)_tabControl.TabPages.GetPageAtIndex(indx).Control.Tag;
                    if (removedGroupDefinitions.Contains(currKey))
                    {
                        _tabControl.TabPages.RemoveAt(indx);
                        SnVGroupControl groupControl = _groupCntrlMap[currKey];
                        _groupCntrlMap.Remove(currKey);

                        // The removed control is detached from the presenter so it no longer takes
                        // part in presenter updates.
                        if (ViewPresenter != null) groupControl.UnloadPresenter();
                        if (_groupVisibilityMap != null) _groupVisibilityMap.Remove(currKey);

                        // Like the add and update paths above, the snapshot is only kept in step
                        // once it exists.
                        if (_systemViewFilter != null)
                        {
                            int index = _systemViewFilter.Groups.FindIndex(groupSettings =>
                                    currKey.Equals(new ModelDataGroupKey(groupSettings.GroupDefinition)));
                            _systemViewFilter.Groups.RemoveAt(index);
                        }
                    }
                }
            }

            EndUpdate();
        }

	    /// <summary>
	    /// Takes the system snapshot once: only when a presenter is loaded and no snapshot exists
	    /// yet.
	    /// </summary>
	    private void SaveSystemViewFilterState()
	    {
            if (ViewPresenter != null && _systemViewFilter == null)
            {
                _systemViewFilter = new SearchAndViewFilter(FilterName_System);
                UpdateActiveFilterState(_systemViewFilter);
            }
	    }

	    /// <summary>
	    /// Resolves a name to a filter. The System name gives the snapshot, which can be null
	    /// before a presenter loads; a name found in settings gives that filter; any other name,
	    /// including Custom, gives the first stored filter, or the snapshot when none are stored.
	    /// </summary>
	    private SearchAndViewFilter GetFilterFromName(string filterName)
	    {
            SearchAndViewFilter filter = _systemViewFilter;

            if (filterName != FilterName_System)
            {
                var searchAndViewSettings = Program.Services.GetProgramSetting<SearchAndViewSettings>();

                filter = searchAndViewSettings.Filters.Find((f) => f.FilterName == filterName);
                if (filter == null)
                {
                    //grab first filter in filters
                    filter = searchAndViewSettings.Filters.FirstOrDefault();
                    if (filter == null)
                    {
                        filter = _systemViewFilter;
                    }
                }
            }

            return filter;
        }

        /// <summary>
        /// Applies a filter chosen by name and, unless it is Custom, records it for the current
        /// view type.
        /// </summary>
        private void ApplyFilter(string filterName)
        {
            SearchAndViewFilter filter = GetFilterFromName(filterName);
            if (filterName != FilterName_Custom && _parent.MainFrm.ActiveViewRouter != null)
            {
                // The key for the shared dictionary comes from the active view router's details,
                // so the same view type gets the same filter back later.
                string viewTypeKey = SearchAndView.GenerateFilterTypeID(_parent.MainFrm.ActiveViewRouter.CreateViewDetails());
                _selectedViewTypeFilters[viewTypeKey] = filter;
            }
            ApplyFilter(filter);
        }

        /// <summary>
        /// Makes the tabs match a filter inside one batch update: order, visibility, layouts and
        /// the tab to select. A null filter only opens and closes an update.
        /// </summary>
        private void ApplyFilter(SearchAndViewFilter filter)
        {
            BeginUpdate();
            if (filter != null)
            {
                SelectedFilterName = filter.FilterName;

                // The lazy GroupVisibilityMap is read here, so it is built on first use.
                HashSet<ModelDataGroupKey> missingClassesFromSettings = new HashSet<ModelDataGroupKey>(GroupVisibilityMap.Keys);

                // Walks backwards and moves each page to index 0, so the tabs end up in the order
                // of filter.Groups. Example: Groups [G0,G1,G2] gives G2, then G1 in front of it,
                // then G0 in front, which is G0,G1,G2.
                for (int i = filter.Groups.Count - 1; i >= 0; i--)
                {
                    SearchAndViewGroupSettings group = filter.Groups[i];
                    var currKey = new ModelDataGroupKey(@group.GroupDefinition);

                    // Entries for groups that no longer have a tab, such as a removed custom
                    // group, are skipped.
                    LormeNixDevExXtraTabPage page = GetTabPageForGroup(currKey);
                    if (page != null)
                    {
                        _tabControl.TabPages.Move(0, page);
                        missingClassesFromSettings.Remove(currKey);
                        UpdateGroupVisibility(currKey, group.Visible);

                        if (page.PageVisible)
                        {
                            if (page.Text.Equals(filter.CurrentTabName))
                            {
                                // The selection is only recorded here; EndUpdate applies it when
                                // the outermost update closes.
                                _updateData.SelectedTabPage = page;
                            }
                            // Layouts are restored only for visible pages; hidden pages keep
                            // whatever layout their grid already has.
                            if (group.GridLayout != null)
                            {
                                SnVGroupControl cntrl = _groupCntrlMap[currKey];
                                if (cntrl != null)
                                {
                                    cntrl.RestoreGridState(group.GridLayout, group.OptionsLayoutStoreAllOptions);
                                }
                            }
                        }
                    }
                }

                // Any group that has a tab but no entry in the filter is hidden.
                if (missingClassesFromSettings.Count > 0)
                {
                    foreach (ModelDataGroupKey groupKey in missingClassesFromSettings)
                    {
                        var tabPage = GetTabPageForGroup(groupKey);
                        UpdateGroupVisibility(groupKey, false);
                    }
                }

                // Clearing the search afterwards makes ApplySearch show again every visible group
                // that a search had hidden.
                ClearSearch();
            }
            EndUpdate();
        }

	    /// <summary>
	    /// Only renames the selection; the actual custom tab state is captured later by
	    /// SetFilterForActiveViewType when the view type changes.
	    /// </summary>
	    private void SwitchToCustomFilter()
	    {
	        SelectedFilterName = FilterName_Custom;
        }

	    /// <summary>
	    /// Overwrites the filter's Groups with one entry per tab page in current tab order, hidden
	    /// pages included. Grid layouts are saved only for visible pages, and core groups are
	    /// stored by core type while others are stored by their type list and name.
	    /// </summary>
	    private void UpdateActiveFilterState(SearchAndViewFilter activeFilter)
	    {
            activeFilter.Groups = new List<SearchAndViewGroupSettings>();
            foreach (LormeNixDevExXtraTabPage page in _tabControl.TabPages)
            {
                ModelDataGroupKey key = (ModelDataGroupKey) page.Control.Tag;
                var settings = new SearchAndViewGroupSettings(key.IsCoreGroup ? new SearchAndViewGroupDefinition(key.CoreGroupType) : new SearchAndViewGroupDefinition(key.GroupTypes, key.GroupName));
                // The indexer throws for a key that is missing, so every tab page's key must be in
                // the visibility map; the lazy build covers every group control that exists at
                // that time.
                settings.Visible = GroupVisibilityMap[key];

                if (settings.Visible)
                {
                    SnVGroupControl cntrl = this._groupCntrlMap[key];
                    if (cntrl != null)
                    {
                        settings.GridLayout = cntrl.SaveGridState();
                        settings.OptionsLayoutStoreAllOptions = true;
                    }
                }
                activeFilter.Groups.Add(settings);
            }
        }

	    /// <summary>
	    /// Does nothing before Initialize. Otherwise it marks as active only the stored filter
	    /// whose name equals the current selection, so none is active while Custom or System is
	    /// selected. It then rewrites the saved view selections from the shared dictionary and
	    /// stores the settings.
	    /// </summary>
	    internal void SaveLastActiveUserFilter()
        {
            if (!this._initialized) return;
            var installSettings = Program.Services.GetProgramSetting<SearchAndViewSettings>();

            var filterName = SelectedFilterName;
            for (int i = 0; i < installSettings.Filters.Count; i++)
            {
                installSettings.Filters[i].Active = installSettings.Filters[i].FilterName == filterName;
            }

            installSettings.ActiveViewSelections.Clear();
            foreach (string viewType in _selectedViewTypeFilters.Keys)
            {
                installSettings.ActiveViewSelections.Add(new SearchAndViewFilterSelection(_selectedViewTypeFilters[viewType], viewType));
            }
            Program.Services.SetProgramSetting<SearchAndViewSettings>(installSettings);
        }

        /// <summary>
        /// Saves the current filter for the view type being left and applies the filter remembered
        /// for the new one. Before Initialize only the new type is parked and the previous one is
        /// ignored.
        /// </summary>
        internal void SetFilterForActiveViewType(string prevViewType, string currViewType)
        {
            if(!this.Initialized)
            {
                this._pendingViewFilterActivationType = currViewType;
                return;
            }
            SearchAndViewFilter filter = this.GetFilterFromName(_selectedFilterName);
            SearchAndViewFilter customFilter;
            // A custom state exists only as the live tabs, so it is captured into a new filter
            // object, which is then remembered for the previous view type.
            if(IsCustomFilterActive)
            {
                customFilter = new SearchAndViewFilter(FilterName_Custom);
                this.UpdateActiveFilterState(customFilter);
                filter = customFilter;
            }

            if (!string.IsNullOrEmpty(prevViewType))
            {
                // Recorded on the filter object that is stored for the previous view type; an
                // empty string when no tab is selected.
                filter.CurrentTabName = _tabControl.SelectedTabPage != null
                    ? _tabControl.SelectedTabPage.Text
                    : "";
                _selectedViewTypeFilters[prevViewType] = filter;
            }

            SearchAndViewFilter newFilter;
            // When nothing is remembered for the new view type, the current tabs are left as they
            // are.
            if (!string.IsNullOrEmpty(currViewType) && _selectedViewTypeFilters.TryGetValue(currViewType, out newFilter))
            {
                this.ApplyFilter(newFilter);
            }
        }
        
        /// <summary>
        /// Linear search by key equality through the page Tags; returns null when no page carries
        /// the key.
        /// </summary>
        private LormeNixDevExXtraTabPage GetTabPageForGroup(ModelDataGroupKey groupKey)
        {
            LormeNixDevExXtraTabPage ret = null;
            foreach (LormeNixDevExXtraTabPage page in _tabControl.TabPages)
            {
                var currKey = (ModelDataGroupKey) page.Control.Tag;
                if (groupKey.Equals(currKey))
                {
                    ret = page;
                    break;
                }
            }
            return ret;
        }
        
        /// <summary>
        /// True when any group key containing the type is marked visible. The loop stops at the
        /// first visible match, so a type that is hidden in one key and visible in another still
        /// counts as visible.
        /// </summary>
        private bool IsCoreGroupTypeVisible(ModelDataGroup groupType)
        {
            bool visible = false;

            foreach (ModelDataGroupKey groupKey in GroupVisibilityMap.Keys)
            {
                if (groupKey.ContainsGroupType(groupType))
                    visible = GroupVisibilityMap[groupKey];

                if (visible)
                    break;
            }

            return visible;
        }

	    /// <summary>
	    /// Load the SearchAndViewPresenter to the current GroupControl
	    /// </summary>
	    /// <param name="presenter"></param>
	    internal void LoadPresenter(SearchAndViewPresenter presenter)
        {
            if (presenter == ViewPresenter) return;

            BeginUpdate();

            ViewPresenter = presenter;

            // Now fly through the hash to assing the ViewPresenter to each writer object.
            // This is a quick way of iterating on our Grid Writers
            foreach (SnVGroupControl groupControl in GetAllGroupControls())
            {
                groupControl.LoadPresenter(ViewPresenter);
            }
            if (!_initializedViewFilters)
            {
                _initializedViewFilters = true;
                // The snapshot is taken before the parked filter is applied, so the System filter
                // reflects the default tab state rather than the restored one.
                SaveSystemViewFilterState();

                if (!string.IsNullOrEmpty(_pendingViewFilterActivationType))
                {
                    this.SetFilterForActiveViewType(null, _pendingViewFilterActivationType);
                    _pendingViewFilterActivationType = null;
                }
            }

            ClearSearch();

            EndUpdate();
        }

        /// <summary>
        /// Unload the presenter from the group controls.
        /// </summary>
        internal void UnloadPresenter()
        {
            BeginUpdate();
            _txtSearch.Text = string.Empty;
            ApplySearch();

            foreach (SnVGroupControl groupControl in GetAllGroupControls())
            {
                groupControl.UnloadPresenter();
            }
            ViewPresenter = null;

            EndUpdate();
        }

        private SearchAndViewPresenter ViewPresenter
        {
            get
            {
                return _presenter;
            }

            set
            {
                _presenter = value;
            }
        }

        /// <summary>
        /// Tab-hosted controls followed by the parent's supplemental views. Batch updates and
        /// presenter loading both go through this, so docked views are included.
        /// </summary>
        private IEnumerable<SnVGroupControl> GetAllGroupControls()
        {
            return _groupCntrlMap.Values.Concat(ParentView.GetAllSupplimentalViews());
        }

        /// <summary>
        /// Initializes the updating mechanism. Used when the presenter is changing entire of the model data.
        /// 
        /// We don't want the control to do updating on every call to the ModelData.Add()
        /// </summary>
        internal void BeginUpdate()
        {
            // _updateData is a struct field changed in place; reading it through a copy would lose
            // the count.
            if (_updateData.Count == 0)
            {
                _updateData.Updating = true;
                _tabControl.BeginUpdate();
                foreach (SnVGroupControl groupControl in GetAllGroupControls())
                {
                    groupControl.BeginUpdate();
                }
            }

            _updateData.Count++;
        }

        /// <summary>
        /// Ends updating, notifies the groupcontrol that there was updated data.
        /// </summary>
        internal void EndUpdate()
        {
            _updateData.Count--;    // EndUpdate should always have a matching BeginUpdate

            if (_updateData.Count == 0)
            {
                _tabControl.EndUpdate();

                foreach (SnVGroupControl groupControl in GetAllGroupControls())
                {
                    groupControl.EndUpdate(refreshSelections: false);
                }

                if (_updateData.SelectedTabPage != null)
                {
                    // The tab is selected before Updating is cleared, so handlers that check
                    // Updating still treat this selection as part of the batch.
                    _tabControl.SelectedTabPage = _updateData.SelectedTabPage;
                    _updateData.SelectedTabPage = null;
                }

                _updateData.Updating = false;
            }
        }

        #region Search Methods

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            ApplySearch();
        }

        private bool EmptySearchCriteria
        {
            get { return string.IsNullOrEmpty(_txtSearch.Text); }
        }

        /// <summary>
        /// Empty whenever the box has no text, so ApplySearch never passes null to the group
        /// controls.
        /// </summary>
        private string SearchText
        {
            get
            {
                return !EmptySearchCriteria ? _txtSearch.Text : string.Empty;
            }
        }

        /// <summary>
        /// Filters each visible group by the search text, reloading its data from the presenter
        /// first, and hides tabs with no matches. An empty box shows those tabs again. Groups
        /// hidden through the visibility map are never touched.
        /// </summary>
        private void ApplySearch()
        {
            // Returns early only when there is no text and no search is currently applied; the
            // clear button's enabled state is the marker for the latter.
            if (EmptySearchCriteria && !_clearSearchButton.Enabled) return;

            //clear active view
            //reload view piece by piece with respect to search criteria
            foreach (ModelDataGroupKey groupKey in _groupCntrlMap.Keys)
            {
                if (GroupVisibilityMap[groupKey])
                {
                    var page = GetTabPageForGroup(groupKey);
                    // Group data is refreshed only when a presenter is loaded.
                    if (ViewPresenter != null) ViewPresenter.UpdateGroupData(groupKey.GroupTypes);
                    var cntrl = _groupCntrlMap[groupKey];
                    var numMatches = cntrl.ApplySearchCriteria(SearchText);
                    if (EmptySearchCriteria)
                    {
                        page.PageVisible = true;
                    }
                    else
                    {
                        // Example: searching "ab" leaves a tab visible with 3 matches and hides
                        // one with 0; clearing the box makes both visible again.
                        page.PageVisible = numMatches > 0;
                    }
                }
            }
            // Setting this after the loop records whether a search is now applied, which the early
            // return above relies on.
            _clearSearchButton.Enabled = !EmptySearchCriteria;
        }

        private void ClearSearch()
        {
            _txtSearch.Text = string.Empty;
        }
        #endregion

	    /// <summary>
	    /// Builds a box of the system drag size centred on the point. Example: a 4x4 drag size at
	    /// (100,50) gives a box at (98,48) that is 4x4; the mouse must leave it before a drag
	    /// starts.
	    /// </summary>
	    private void CalcRectDragBox(int x, int y)
	    {
	        var defaultDragSize = SystemInformation.DragSize;
	        _rectDragBoxFromMouseDown = new Rectangle(new Point(x - defaultDragSize.Width/2, y - defaultDragSize.Height/2), defaultDragSize);
	    }

	    /// <summary>
	    /// Returns the position of the page in the tab order by equality, or -1 when it is not
	    /// there.
	    /// </summary>
	    private int FindIndex(LormeNixDevExXtraTabPage page)
	    {
	        for (int i = 0; i < _tabControl.TabPages.Count; ++i)
	        {
	            if (_tabControl.TabPages.GetPageAtIndex(i).Equals(page))
	            {
	                return i;
	            }
	        }
	        return -1;
	    }
        
		/// <summary>
		/// Changes the tab's visibility and the map entry together. The group must have a tab page,
		/// because the result of GetTabPageForGroup is used without a null check.
		/// </summary>
		private void UpdateGroupVisibility(ModelDataGroupKey groupKey, bool visible)
        {
            var page = GetTabPageForGroup(groupKey);
            page.PageVisible = visible;
            GroupVisibilityMap[groupKey] = visible;
        }
        
        /// <summary>
        /// Update the Appearance of the app object
        /// </summary>
        /// <param name="appObject"></param>
        /// <param name="colorInfo"></param>
        private void UpdateAppearance(LormeNixDevExAppearanceObject appObject, BaseSnVGridColorInfo colorInfo)
        {
            if ((colorInfo.Application & BaseSnVGridColorInfo.SnVGridApplication.BackColor) != 0)
                appObject.BackColor = colorInfo.GridBackColor;
            if ((colorInfo.Application & BaseSnVGridColorInfo.SnVGridApplication.BackColor2) != 0)
                appObject.BackColor2 = colorInfo.GridBackSecondColor;
            if ((colorInfo.Application & BaseSnVGridColorInfo.SnVGridApplication.ForeColor) != 0)
                appObject.ForeColor = colorInfo.GridForeColor;
        }

        /// <summary>
        /// Create the SnView popup commands for the column menu.
        /// Column commands are checkboxes and will use the targeted grid's column name in the label of the check.
        /// 
        /// Split commands add to the check and will have one menu with a check for true and the submenu with a check for false
        /// 
        /// Example: Show vs Show Stagger
        /// 
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="column"></param>
        /// <param name="snvCommands"></param>
        private void CreateColumnCommands(LormeNixDevExGridViewColumnMenu menu, LormeNixDevExGridColumn column, List<SearchAndViewCommand> snvCommands)
        {
            int prevOrderMajor = -1;
            foreach (var command in snvCommands)
            {
                if (command.Visible && command.Location == SearchAndViewCommand.SearchAndViewLocation.ColumnMenu)
                {
                    LormeNixDevExDXMenuCheckItem checkItem = null;
                    if (command.Type == SearchAndViewCommand.SearchAndViewCommandType.Boolean)
                    {
                        checkItem = CreateColumnCheckItem(command, column);
                    }
                    if (checkItem != null)
                    {
                        if (prevOrderMajor != command.OrderMajor)
                        {
                            checkItem.BeginGroup = true;
                            prevOrderMajor = command.OrderMajor;
                        }
                        menu.Items.Add(checkItem);
                    }
                }
            }
        }

        /// <summary>
        /// The label is built from the command name, the selected tab's text and the column
        /// caption, so a tab must be selected. The Tag carries the command for OnCommandClicked.
        /// </summary>
        private LormeNixDevExDXMenuCheckItem CreateColumnCheckItem(SearchAndViewCommand command, LormeNixDevExGridColumn column)
        {
            return new LormeNixDevExDXMenuCheckItem(SearchAndViewCommand.ResolveCommandName(command.SNVCommandName, _tabControl.SelectedTabPage.Text, column.Caption),
                                       command.Checked, RuntimeResourceManager.GetImage(command.CommandIconName, Size.Empty), OnCommandClicked) {Tag = command};
        }

        /// <summary>
        /// Collects the visible columns and rows of each visible tab, keyed for the presenter. The
        /// selected tab goes under SelectedData, which is null when it is hidden or none is
        /// selected; the others go under UnSelectedData, and ColumnSettings is added only after a
        /// column menu has been opened.
        /// </summary>
        internal Dictionary<ViewableData, object> GetDisplayedData()
        {
            List<SnVTabDisplayInfo> unSelectedTabData = new List<SnVTabDisplayInfo>();
            SnVTabDisplayInfo selectedTabData = null;

            //build up all tabs' info
            foreach (LormeNixDevExXtraTabPage visibleTab in _tabControl.TabPages)
            {
                if (visibleTab.PageVisible)
                {
                    SnVGroupControl cntrl = null;
                    // Uses the first SnVGroupControl found among the page's child controls; a page
                    // without one is skipped.
                    foreach (var child in visibleTab.Control.Controls)
                    {
                        cntrl = child as SnVGroupControl;
                        if (cntrl != null)
                            break;
                    }
                    if (cntrl != null)
                    {
                        //create settings for maintaining data order
                        List<ColumnSetting> columns = new List<ColumnSetting>();
                        foreach (LormeNixDevExGridColumn col in cntrl.GridView.Columns)
                        {
                            if (col.Visible)
                            {
                                // The Tag is read as a ColumnSetting, so a column whose Tag is not
                                // one adds a null entry.
                                columns.Add(col.Tag as ColumnSetting);
                            }
                        }

                        var rows = new List<ModelData>();
                        var dataSourceList = cntrl.Grid.DataSource as System.Collections.IList;
                        if (dataSourceList != null)
                        {
                            for (int i = 0; i < dataSourceList.Count; ++i)
                            {
                                ModelData row = dataSourceList[i] as ModelData;
                                // Rows whose data-source index gives no non-negative row handle in
                                // the view are left out, so only rows the grid still has are
                                // exported.
                                if (row != null && cntrl.GridView.GetRowHandle(i) >= 0)
                                {
                                    rows.Add(row);
                                }
                            }
                        }
                        
                        SnVTabDisplayInfo tabData = new SnVTabDisplayInfo(visibleTab.Text, (visibleTab.Control.Tag as ModelDataGroupKey).GroupTypes, columns, rows);
                        if (visibleTab == _tabControl.SelectedTabPage)
                        {
                            selectedTabData = tabData;
                        }
                        else
                        {
                            unSelectedTabData.Add(tabData);
                        }
                    }
                }
            }

            Dictionary<ViewableData, object> data = new Dictionary<ViewableData, object>();
            data.Add(ViewableData.UnSelectedData, unSelectedTabData);
            data.Add(ViewableData.SelectedData, selectedTabData);
            if(_selectedColumn != null)
            {
                data.Add(ViewableData.ColumnSettings, _selectedColumn.Tag);
            }
            return data;
        }

        /// <summary>
        /// Builds a group control for a docked view: its layout is restored inside its own update,
        /// and selections are refreshed only if a presenter is attached. The control is not added
        /// to _groupCntrlMap.
        /// </summary>
        internal SnVGroupControl CreateSupplimentalView(ModelDataGroupKey groupKey, byte[] gridLayout)
        {
            var groupControl = new SnVGroupControl(groupKey, ParentView, true);
            groupControl.BeginUpdate();
            groupControl.RestoreGridState(gridLayout, true);
            groupControl.GridView.OptionsBehavior.AutoExpandAllGroups = groupKey.AutoExpandGroupRows;
            if (ViewPresenter != null)
            {
                groupControl.LoadPresenter(ViewPresenter);
            }
            groupControl.EndUpdate(refreshSelections: ViewPresenter != null);
            return groupControl;
        }

	    /// <summary>
	    /// While a tab is dragged over another tab header, the two pages trade places. The dragged
	    /// page is then selected and the selection switches to Custom. Anywhere else the drop is
	    /// refused.
	    /// </summary>
	    private void TabControl_DragOver(object sender, DragEventArgs e)
	    {
	        LormeNixDevExXtraTabHitInfo hitInfo = _tabControl.CalcHitInfo(_tabControl.PointToClient(new Point(e.X, e.Y)));
	        if (hitInfo.Page != null)
	        {
	            LormeNixDevExXtraTabPage curTab = hitInfo.Page;
                if (e.Data.GetDataPresent(typeof(LormeNixDevExXtraTabPage)))
	            {
	                e.Effect = DragDropEffects.Move;

	                LormeNixDevExXtraTabPage oldOwner = (LormeNixDevExXtraTabPage) e.Data.GetData(typeof(LormeNixDevExXtraTabPage));
	                int curIndex = FindIndex(oldOwner);
	                int newIndex = FindIndex(curTab);

	                if (curIndex != newIndex)
	                {
                        //swap things around....
	                    LormeNixDevExXtraTabPage temp = _tabControl.TabPages.GetPageAtIndex(curIndex);
	                    LormeNixDevExXtraTabPage temp2 = _tabControl.TabPages.GetPageAtIndex(newIndex);
	                    // Two moves give a swap. Example: pages a,b,c,d while dragging d over b:
	                    // moving d to index 1 gives a,d,b,c, then moving b to index 3 gives
	                    // a,d,c,b.
	                    _tabControl.TabPages.Move(newIndex, temp);
	                    _tabControl.TabPages.Move(curIndex, temp2);

	                    _tabControl.SelectedTabPage = temp;

	                    SwitchToCustomFilter();
	                }
	            }
	        }
	        else
	        {
	            e.Effect = DragDropEffects.None;
	        }
	    }

	    /// <summary>
	    /// Every press resets the main frame's idle state and starts a fresh drag box around the
	    /// press point.
	    /// </summary>
	    private void TabControl_MouseDown(object sender, MouseEventArgs e)
	    {
	        ParentView.MainFrm.ResetIdle();
	        CalcRectDragBox(e.X, e.Y);
	    }

	    /// <summary>
	    /// A drag starts only with the left button down, once the pointer has left the box set at
	    /// the press.
	    /// </summary>
	    private void TabControl_MouseMove(object sender, MouseEventArgs e)
	    {
	        if (e.Button == MouseButtons.Left)
	        {
	            if (!(_rectDragBoxFromMouseDown.Equals(Rectangle.Empty)) & !_rectDragBoxFromMouseDown.Contains(e.X, e.Y))
	            {
	                _dragOffset = new Point(e.X, e.Y);
	                Invalidate();
	                // DoDragDrop does not return until the drag ends, so the offset and the redraw
	                // around it cover the whole drag, and the box is then recentred at the current
	                // point.
	                DoDragDrop(_tabControl.SelectedTabPage, DragDropEffects.Move);
	                CalcRectDragBox(e.X, e.Y);
	                _dragOffset = Point.Empty;
	                Invalidate();
	            }
	        }
	    }

	    /// <summary>
	    /// A right click rebuilds the context menu. Hide is offered only on a page header, and the
	    /// pop-out entry only over a page, carrying that page's group control in its Tag. A middle
	    /// click on a header hides that group at once.
	    /// </summary>
	    private void TabControl_MouseUp(object sender, MouseEventArgs e)
	    {
	        if (e.Button == MouseButtons.Right)
	        {
                _contextMenuStrip.Items.Clear();
	            LormeNixDevExXtraTabControl tabCntrl = sender as LormeNixDevExXtraTabControl;
                Point menuPoint = Control.MousePosition;
                // MousePosition is in screen coordinates, so it is converted to the tab control's
                // client coordinates before the hit test.
                LormeNixDevExXtraTabHitInfo info = tabCntrl.CalcHitInfo(tabCntrl.PointToClient(menuPoint));

                if (info.HitTest == LormeNixDevExXtraTabHitTest.PageHeader) //hide the selected tab
	            {
	                _contextMenuStrip.Items.Add(Strings.Text(Strings.ID.SnVGroup_HideGroup))
	                    .Click += HideSelectedGroup;
	            }
	            _contextMenuStrip.Items.Add(Strings.Text(Strings.ID.SearchAndView_GroupView)).Click += DisplayGroupChooser;
                _contextMenuStrip.Items.Add(Strings.Text(Strings.ID.SearchAndView_Propertys)).Click += SnVPropertiesManager_Click;

                if (info.Page != null)
	            {
                    _contextMenuStrip.Items.Add(new ToolStripSeparator());
                    ToolStripItem menuItem = _contextMenuStrip.Items.Add(Strings.Text(Strings.ID.SearchAndView_GroupViewPopout));
	                menuItem.Image = RuntimeResourceManager.GetImage("dockableView.ico", Size.Empty);
	                menuItem.Tag = _groupCntrlMap[(ModelDataGroupKey) info.Page.Control.Tag];
	                menuItem.Click += CreateDockableView_Click;
                }

                _contextMenuStrip.Show(menuPoint);
	        }
	        else if (e.Button == MouseButtons.Middle)
	        {
	            Point menuPoint = Control.MousePosition;
	            // Here the event's own location is used, which is already relative to the control
	            // that raised it.
	            LormeNixDevExXtraTabHitInfo info = _tabControl.CalcHitInfo(e.Location);

                if (info.HitTest == LormeNixDevExXtraTabHitTest.PageHeader) //hide the selected tab
	            {
	                ModelDataGroupKey key = (ModelDataGroupKey) info.Page.Control.Tag;
	                UpdateGroupVisibility(key, false);
	                SwitchToCustomFilter();
	            }
	        }
	    }

	    /// <summary>
	    /// Opens a docked copy of the group. A new supplemental view is created from the source
	    /// grid's saved layout when no container exists or the existing one is empty; a missing
	    /// container gets a default 500x500 dockable window at the cursor. An existing container is
	    /// shown and selected.
	    /// </summary>
	    private void CreateDockableView_Click(object sender, EventArgs e)
	    {
            SnVGroupControl groupControl = (SnVGroupControl) ((ToolStripItem)sender).Tag;
	        // A new key is made from the group's key rather than using that key itself.
	        ModelDataGroupKey groupKey = new ModelDataGroupKey(groupControl.GroupKey);
	        string controlName = SnVGroupControl.CreateControlName(groupKey);
            DockContainerItem dockableContainer = ParentView.MainFrm.CommandUI.FindBarItem<DockContainerItem>(controlName);
            if (dockableContainer == null || dockableContainer.Control == null)
            {
                SnVGroupControl cntrl = CreateSupplimentalView(groupKey, groupControl.SaveGridState());
                if (dockableContainer == null)
                {
                    //NOTE: for when SAV is generalized around Daldaren can try to make this work, right now
                    //ParentView has too many dependencies
                    ParentView.MainFrm.VisibilityManager.Register(cntrl);
                    ParentView.MainFrm.CommandUI.MakeDefaultDockableWindow(cntrl, null,
                        500, 500, Cursor.Position);
                }
                else
                {
                    dockableContainer.Control = cntrl;
                }
            }

	        if (dockableContainer != null)
	        {
	            BarUtilities.SetDockContainerVisible(dockableContainer, true);
	            dockableContainer.Selected = true;
	        }
        }

	    /// <summary>
	    /// Remembers the tab being selected on the active stored filter, but not during batch
	    /// updates and not while Custom is active.
	    /// </summary>
	    private void TabControl_Selecting(object sender, LormeNixDevExTabPageCancelEventArgs e)
	    {
	        if (!_updateData.Updating && !IsCustomFilterActive)
	        {
	            var filter = GetFilterFromName(_selectedFilterName);
	            if (e.Page != null && filter != null)
	            {
	                filter.CurrentTabName = e.Page.Text;
	            }
	        }
	    }

        /// <summary>
        /// Only user layout edits count: layouts restored by ApplyFilter happen inside a batch
        /// update and leave the selection alone.
        /// </summary>
        private void GridLayoutChanged(object sender, System.EventArgs e)
        {
            if (!_updateData.Updating)
            {
                SwitchToCustomFilter();
            }
        }

	    private void HideSelectedGroup(object sender, EventArgs e)
	    {
            // Reached only from the menu entry that is added for a header hit, which is why a
            // selected page is assumed to exist.
            var groupKey = (ModelDataGroupKey) _tabControl.SelectedTabPage.Control.Tag;
            UpdateGroupVisibility(groupKey, false);
            SwitchToCustomFilter();
        }

        ///<summary>
        /// Makes the row with the given id visible in the selected group and in every tab's group.
        /// </summary>
        internal void MakeRowVisible(Guid rowID)
        {
            if (_tabControl != null)
            {
                if (_tabControl.SelectedTabPage != null)
                {
                    ModelDataGroupKey groupKey = (ModelDataGroupKey)_tabControl.SelectedTabPage.Control.Tag;
                    _groupCntrlMap[groupKey].MakeRowVisible(rowID);
                }

                for (int indx = _tabControl.TabPages.Count - 1; indx >= 0; indx--)
                {
                    ModelDataGroupKey groupKey = (ModelDataGroupKey)_tabControl.TabPages.GetPageAtIndex(indx).Control.Tag;

                    _groupCntrlMap[groupKey].MakeRowVisible(rowID);
                }

            }
        }
	   
		/// <summary>
		/// On OK, applies the dialog's choice for each group and switches to Custom. Whatever the
		/// result, the presenter data is then refreshed in one batch and the search is reapplied so
		/// the shown tabs match.
		/// </summary>
		private void DisplayGroupChooser(object sender, EventArgs e)
        {
            var chooser = new GroupChooserDialog(GroupVisibilityMap);
            if (chooser.ShowDialog(this) == DialogResult.OK)
            {
                foreach (ModelDataGroupKey groupKey in _groupCntrlMap.Keys)
                {
                    UpdateGroupVisibility(groupKey, chooser.GetGroupVisibility(groupKey));
                }
                SwitchToCustomFilter();
            }

            if (ViewPresenter != null)
            {
                BeginUpdate();
                ViewPresenter.Update(false);
                EndUpdate();
            }
            this.ApplySearch();
        }

        /// <summary>
        /// Opens the properties dialog with the core groups sorted by name, the custom groups from
        /// settings, the open docked views and the stored filters. On OK it applies custom groups,
        /// then docked views, then filters, in that order.
        /// </summary>
        private void SnVPropertiesManager_Click(object sender, EventArgs e)
	    {
	        var snvSettings = Program.Services.GetProgramSetting<SearchAndViewSettings>();

            var fixedGroups = GroupVisibilityMap.Keys.Where(g => g.IsCoreGroup).OrderBy(g => g.GroupName).ToArray();
	        var customGroups = snvSettings.CustomGroups.ConvertAll(
                g => new ModelDataGroupKey(g)).ToArray();

            var activeSupplimentalGroups = ParentView.GetAllSupplimentalViews().Select(v => v.GroupKey).OrderBy(g => g.GroupName).ToArray();

            var filterSettings = snvSettings.Filters.ToArray();

            string propertiesTitleText = Strings.Text(Strings.ID.SearchAndView_Propertys);
            var containerPropWrapper =
                new DisplaySnVDialogContainer(fixedGroups, customGroups, activeSupplimentalGroups, filterSettings);

            var mainGridStyle = new PropertyGridComplexListStyle(propertiesTitleText, containerPropWrapper, string.Empty);

            mainGridStyle.DynamicStyle_HideRootNode = true;  

            // Preselects the container's entry at index 1 in the dialog's tree.
            mainGridStyle.ItemSelectedInTree = (DisplayPropertiesBase)containerPropWrapper[1];

            var command = new CommandStep();
            command.ModalGridStyle = mainGridStyle;

            LormeNix.UI.Grids.PropertyGridControl propertyGrid;
            Form form;
            ParentView.MainFrm.PrepareDialog(command, true, out propertyGrid, out form);

            var dlg = new PropertyGridForm(propertyGrid);
            dlg.Initialize(command.ModalGridStyle);

            dlg.Visible = false;
            if (dlg.ShowDialogEx(ParentView) == DialogResult.OK)
            {
                SnVPropManager_CustomGroupsApplyChanges(containerPropWrapper.CustomGroupContainer);
                SnVPropManager_DockableViewsApplyChanges(containerPropWrapper.DockableViewContainer);
                SnVPropManager_FilterContianerApplyChanges(containerPropWrapper.FilterContainer);
	        }
	    }

        /// <summary>
        /// Rebuilds the custom group definitions from the dialog, rewrites the matching entries in
        /// every stored filter, saves the settings and then reloads the custom tabs.
        /// </summary>
        private void SnVPropManager_CustomGroupsApplyChanges(DisplaySnVCustomGroupContainer customGroupContainer)
        {
            var snvSettings = Program.Services.GetProgramSetting<SearchAndViewSettings>();

            var coreGroupKeys = GroupVisibilityMap.Keys.Where(g => g.IsCoreGroup).OrderBy(g => g.GroupName).ToArray();

            List<ModelDataGroup> groups = new List<ModelDataGroup>();

            foreach (ModelDataGroupKey modelKey in coreGroupKeys)
            {
                groups.Add(modelKey.CoreGroupType);
            }

            var settingsCustomGroups = new List<SearchAndViewGroupDefinition>();

            foreach (DisplaySnVCustomGroupProperties cgetProps in customGroupContainer)
            {
                if (cgetProps.PropertyState != DisplayPropertiesState.Deleted)
                {
                    ModelDataGroup[] selectedGroups;
                    // A custom group with no selected types falls back to all core groups.
                    if (cgetProps.SelectedGroups.Any())
                    {
                        selectedGroups = cgetProps.SelectedGroups.ToArray();
                    }
                    else
                    {
                        selectedGroups = groups.ToArray();
                    }
                    SearchAndViewGroupDefinition newGroup = new SearchAndViewGroupDefinition(selectedGroups, cgetProps.Name);
                    newGroup.AutoExpandGroupRows = cgetProps.AutoExpandGroups;

                    settingsCustomGroups.Add(newGroup);
                }
            }
            snvSettings.CustomGroups = settingsCustomGroups;

            string prevSelectedFilterName = this.SelectedFilterName;
            foreach (SearchAndViewFilter filter in snvSettings.Filters)
            {
                // Walks backwards so that removing and reinserting at g leaves the entries not yet
                // visited in place.
                for (int g = filter.Groups.Count - 1; g >= 0; g--)
                {
                    if (filter.Groups[g].GroupDefinition.IsCustomGroup)
                    {
                        foreach (DisplaySnVCustomGroupProperties cgetProps in customGroupContainer)
                        {
                            // Matches by the old group name, and only for groups that existed
                            // before the dialog opened.
                            if (cgetProps.PropertyState != DisplayPropertiesState.New &&
                                 cgetProps.GroupKey.GroupName == filter.Groups[g].GroupDefinition.Name)
                            {
                                var oldFilterSettings = filter.Groups[g];
                                filter.Groups.RemoveAt(g);
                                SearchAndViewGroupDefinition newDefinition;
                                if (cgetProps.SelectedGroups.Any())
                                {
                                    newDefinition = new SearchAndViewGroupDefinition(cgetProps.SelectedGroups.ToArray(),
                                        cgetProps.Name);
                                }
                                else
                                {
                                    newDefinition = new SearchAndViewGroupDefinition(groups.ToArray(), cgetProps.Name);
                                }
                                SnVGroupControl cntlr;
                                if (!_groupCntrlMap.TryGetValue(cgetProps.GroupKey, out cntlr))
                                {
                                    break;
                                }
                                newDefinition.AutoExpandGroupRows = cgetProps.AutoExpandGroups;
                                cntlr.GridView.OptionsBehavior.AutoExpandAllGroups = newDefinition.AutoExpandGroupRows;
                                SearchAndViewGroupSettings newFilterSettings = new SearchAndViewGroupSettings(newDefinition);
                                // The replacement keeps the old visibility and store-all option
                                // but takes its layout from the grid as it is now.
                                newFilterSettings.Visible = oldFilterSettings.Visible;
                                newFilterSettings.OptionsLayoutStoreAllOptions = oldFilterSettings.OptionsLayoutStoreAllOptions;
                                newFilterSettings.GridLayout = cntlr.SaveGridState();
                                filter.Groups.Insert(g, newFilterSettings);
                                break;
                            }
                        }
                    }
                }
            }
            // Writes the earlier name back through the property, so the filter button's caption
            // shows it again.
            SelectedFilterName = prevSelectedFilterName;

            Program.Services.SetProgramSetting<SearchAndViewSettings>(snvSettings);

            ReloadCustomGroupControls(snvSettings.CustomGroups);
        }

        /// <summary>
        /// Applies the dialog's docked-view changes: deleted views are hidden and unregistered, new
        /// ones are created and shown, modified ones are renamed. The parent then saves the
        /// supplemental view state.
        /// </summary>
        private void SnVPropManager_DockableViewsApplyChanges(DisplaySnVDockableViewContainer dockableViewContainer)
        {
            //clear deleted windows
            var deletedContainerProps = dockableViewContainer.Where(d => d.PropertyState == DisplayPropertiesState.Deleted);

            if (deletedContainerProps.Any())
            {
                //find existing dockableContainerWindow
                foreach (DisplaySnVDockableViewProperties dsp in deletedContainerProps)
                {
                    //NOTE: for when SAV is generalized around Daldaren can try to make this work, right now
                    //ParentView has too many dependencies
                    foreach (SnVGroupControl cntlr in ParentView.GetAllSupplimentalViews().ToArray())
                    {
                        if (cntlr.GroupKey == dsp.GroupKey)
                        {
                            DockContainerItem dockableContainer = ParentView.MainFrm.CommandUI.FindBarItem<DockContainerItem>(SnVGroupControl.CreateControlName(cntlr.GroupKey));
                            // A view whose container can no longer be found is left registered.
                            if (dockableContainer == null) break;
                            BarUtilities.SetDockContainerVisible(dockableContainer, false);
                            dockableContainer.Selected = false;
                            ParentView.MainFrm.VisibilityManager.UnRegister(cntlr);
                            break;
                        }
                    }
                }
            }

            //add new ones
            foreach (DisplaySnVDockableViewProperties dsp in dockableViewContainer.Where(d => d.PropertyState == DisplayPropertiesState.New))
            {
                var snvKey = dsp.GroupKey;
                string winName = dsp.Name;

                var groupKey = new ModelDataGroupKey(snvKey.GroupTypes, winName);
                groupKey.AutoExpandGroupRows = dsp.AutoExpandGroups;
                SnVGroupControl groupControl;
                _groupCntrlMap.TryGetValue(groupKey, out groupControl);
                // When no tab control exists for the key, a temporary one is created only to
                // supply a saved grid layout; afterwards it is taken out of the map, detached and
                // disposed.
                bool createdGroupControl = groupControl == null;
                if (groupControl == null)
                {
                    groupControl = new SnVGroupControl(groupKey, ParentView, false);
                    groupControl.BeginUpdate();
                    AddHandlers(groupControl);
                    groupControl.LayoutChanged += this.GridLayoutChanged;
                    _groupCntrlMap.Add(groupControl.GroupKey, groupControl);
                    if (ViewPresenter != null) groupControl.LoadPresenter(ViewPresenter);
                }
                DockContainerItem dockableContainer = 
                    ParentView.MainFrm.CommandUI.FindBarItem<DockContainerItem>(winName);
                if (dockableContainer == null || dockableContainer.Control == null)
                {
                    SnVGroupControl cntrl = CreateSupplimentalView(groupKey, groupControl.SaveGridState());
                    if (dockableContainer == null)
                    {
                        ParentView.MainFrm.VisibilityManager.Register(cntrl);
                        ParentView.MainFrm.CommandUI.MakeDefaultDockableWindow(cntrl, null,
                            500, 500, Cursor.Position);
                    }
                    else
                    {
                        dockableContainer.Control = cntrl;
                    }
                }
                if (createdGroupControl)
                {
                    _groupCntrlMap.Remove(groupKey);
                    if (ViewPresenter != null) groupControl.UnloadPresenter();
                    groupControl.Dispose();
                }
                if (dockableContainer != null)
                {
                    BarUtilities.SetDockContainerVisible(dockableContainer, true);
                    dockableContainer.Selected = true;
                }
            }

            //update prop names
            foreach (DisplaySnVDockableViewProperties dsp in
                dockableViewContainer.Where(d => d.PropertyState == DisplayPropertiesState.Modified))
            {
                var snvKey = dsp.GroupKey;
                string winName = dsp.Name;

                var cmdCtrlNameKey = SnVGroupControl.CreateControlName(snvKey);
                DockContainerItem dockableContainer = ParentView.MainFrm.CommandUI.FindBarItem<DockContainerItem>(cmdCtrlNameKey);
                if (dockableContainer != null)
                {
                    var groupKey = new ModelDataGroupKey(snvKey.GroupTypes, winName);
                    groupKey.AutoExpandGroupRows = dsp.AutoExpandGroups;
                    // The old text is read before UpdateGroupKey changes it, so the command can be
                    // renamed from the old name to the new one.
                    string name = dockableContainer.Control.Text;
                    ((SnVGroupControl) dockableContainer.Control).UpdateGroupKey(groupKey);
                    ParentView.MainFrm.VisibilityManager.UpdateCommandName(name, dockableContainer.Control.Text);
                }
            }
            ParentView.SaveCurrentSupplimentalViewState();
        }

        /// <summary>
        /// Rebuilds the stored filter list in the dialog's order, keeping only filters still listed
        /// and giving each its new name. Example: stored A,B,C with dialog entries C renamed D and
        /// A gives D,A, and B is dropped.
        /// </summary>
        private void SnVPropManager_FilterContianerApplyChanges(DisplaySnVFilterContainer filterContainer)
        {
            var snvSettings = Program.Services.GetProgramSetting<SearchAndViewSettings>();
            var oldFilters = new List<SearchAndViewFilter>(snvSettings.Filters);
            List<SearchAndViewFilter> newFilterList = new List<SearchAndViewFilter>();
            foreach (DisplaySnVFilterProperties filProps in filterContainer)
            {
                for (int i = oldFilters.Count - 1; i >= 0; i--)
                {
                    if (filProps.Filter.FilterName == oldFilters[i].FilterName)
                    {
                        // The rename is made on the existing object, so view-type entries that
                        // hold that object already carry the new name.
                        oldFilters[i].FilterName = filProps.Name;
                        newFilterList.Add(oldFilters[i]);
                        oldFilters.RemoveAt(i);
                        break;
                    }
                }
            }
            snvSettings.Filters = newFilterList;
            foreach (var filter in snvSettings.Filters)
            {
                // Points each view-type entry whose filter name matches at the filter object kept
                // in the new list.
                foreach (string viewType in _selectedViewTypeFilters.Where(kvp => kvp.Value.FilterName == filter.FilterName).Select(kvp => kvp.Key).ToArray())
                {
                    _selectedViewTypeFilters[viewType] = filter;
                }
            }
            if (string.IsNullOrWhiteSpace(SelectedFilterName))
            {
                var firstFilter = snvSettings.Filters.FirstOrDefault(f => f.Active);
                // With no current selection and no filter marked active, the system filter is used.
                ApplyFilter(firstFilter != null ? firstFilter.FilterName : FilterName_System);
            }
            else if (!IsCustomFilterActive)
            {
                // The current name is reapplied; if it is no longer in the list, GetFilterFromName
                // falls back to the first stored filter.
                ApplyFilter(SelectedFilterName);
            }

            Program.Services.SetProgramSetting<SearchAndViewSettings>(snvSettings);
        }

        /// <summary>
        /// Lists the stored filters for editing, leaving out the trace filter unless
        /// SecurityChecker.IsSystemTrace. On OK, applies the edits to freshly read settings, saves
        /// them and applies the active filter, or the current one if none is active.
        /// </summary>
        private void ButtonManageFilters_Click(object sender, System.EventArgs e)
	    {
	        FilterEditDialog filterEditDialog = new FilterEditDialog(Strings.Text(Strings.ID.SearchAndView_FilterEdit),
	            Strings.Text(Strings.ID.SearchAndView_FilterList), null);
            var settings = Program.Services.GetProgramSetting<SearchAndViewSettings>();
            for (int i = 0; i < settings.Filters.Count; i++)
	        {
	            if (SecurityChecker.IsSystemTrace || settings.Filters[i].FilterName != Strings.Text(Strings.ID.SearchAndView_TraceFilter))
	            {
	                filterEditDialog.FilterListItems.Add(new FilterEditDialog.FilterListItem(settings.Filters[i].FilterName));
	            }
	        }
            
            if (filterEditDialog.ShowDialog() == DialogResult.OK)
	        {
	            SearchAndViewSettings newSettings = Program.Services.GetProgramSetting<SearchAndViewSettings>();
	            ApplyModifiedFilterSettings(newSettings, filterEditDialog.FilterListItems);
	            Program.Services.SetProgramSetting<SearchAndViewSettings>(newSettings);
	            
	            SearchAndViewFilter activeFilter = newSettings.Filters.FirstOrDefault(f => f.Active);
	            if(activeFilter == null)
	            {
	                ApplyFilter(SelectedFilterName);
	            }
	            else
	            {
	                ApplyFilter(activeFilter.FilterName);
	            }
	        }
	    }

	    /// <summary>
	    /// Applies the dialog edits to settings. Every filter is first made inactive, then marked
	    /// active if selected; Replaced filters take the current tab state and Deleted ones are
	    /// removed. Leftover New items become new filters, and the view-type entries are pointed at
	    /// these settings' objects.
	    /// </summary>
	    private void ApplyModifiedFilterSettings(SearchAndViewSettings settings, List<FilterEditDialog.FilterListItem> filterEdits)
	    {
	        Dictionary<string, FilterEditDialog.FilterListItem> editMap = new Dictionary<string, FilterEditDialog.FilterListItem>();
            foreach (FilterEditDialog.FilterListItem editItem in filterEdits)
	        {
                // Keyed by display text, so two items with the same text would throw here.
                editMap.Add(editItem.DisplayText, editItem);
	        }
	        // Walks backwards so that RemoveAt on a deleted filter does not skip the next one. A
	        // filter that was not listed, such as a hidden trace filter, only loses its Active
	        // flag.
	        for (int i = settings.Filters.Count - 1; i >= 0; --i)
	        {
	            settings.Filters[i].Active = false;
	            string settingsFilterName = settings.Filters[i].FilterName;
	            FilterEditDialog.FilterListItem editItem = null;
	            if (editMap.TryGetValue(settingsFilterName, out editItem))
                {
                    if (editItem.Selected)
                    {
                        settings.Filters[i].Active = true;
                    }
	                switch (editItem.State)
	                {
	                    case FilterEditDialog.FilterItemState.Replaced:
                            UpdateActiveFilterState(settings.Filters[i]);
	                        break;
                        case FilterEditDialog.FilterItemState.Deleted:
                            settings.Filters.RemoveAt(i);
	                        break;
	                }
	                // Each matched item is removed, so only items with no stored filter are left
	                // for the New pass below.
	                editMap.Remove(settingsFilterName);
	            }
	        }
            foreach (FilterEditDialog.FilterListItem editItem in editMap.Values)
            {
                if (editItem.State == FilterEditDialog.FilterItemState.New)
                {
                    SearchAndViewFilter filter = new SearchAndViewFilter(editItem.DisplayText);
                    UpdateActiveFilterState(filter);
                    filter.Active = editItem.Selected;
                    settings.Filters.Add(filter);
                }
            }
            foreach (var filter in settings.Filters)
            {
                foreach (string viewType in _selectedViewTypeFilters.Where(kvp => kvp.Value.FilterName == filter.FilterName).Select(kvp => kvp.Key).ToArray())
                {
                    _selectedViewTypeFilters[viewType] = filter;
                }
            }
	    }

	    /// <summary>
	    /// Orders two filters by name using the current culture's string comparison.
	    /// </summary>
	    private int CompareSearchViewFilters(SearchAndViewFilter left, SearchAndViewFilter right)
	    {
	        return string.Compare(left.FilterName, right.FilterName, StringComparison.CurrentCulture);
	    }

        #region Grid Callback Events

        /// <summary>
        /// Skips negative handles, which are not data rows. It uses the first row colour entry
        /// whose EntityID equals the row's ID; colours come from the parent's current presenter.
        /// </summary>
        private void grid_RowStyle(object sender, LormeNixDevExRowStyleEventArgs e)
        {
	        if (e.RowHandle < 0)
	            return;

            var gridView = sender as LormeNixDevExGridView;
            if (gridView != null)
            {
                if (_parent.CurrentPresenter.GridColors.Count > 0 )
                {
                    var rowObject = gridView.GetRow(e.RowHandle) as ModelData;
                    if(rowObject != null)
                    {
                        foreach (RowSnVGridColorInfo gridColorInfo in _parent.CurrentPresenter.GridColors.FindAll(
                            (baseColor) => baseColor is RowSnVGridColorInfo))
                        {
                            if (rowObject.ID == gridColorInfo.EntityID)
                            {
                                UpdateAppearance(e.Appearance, gridColorInfo);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Column colour entries are checked first and win over per-cell entries. Example: a column
        /// entry for "Name" and a cell entry for the same column and row give the column colour.
        /// </summary>
        private void gridView_RowCellStyle(object sender, LormeNixDevExRowCellStyleEventArgs e)
        {
            if (e.RowHandle < 0)
                return;

            var gridView = sender as LormeNixDevExGridView;
            if (gridView != null)
            {
                if (_parent.CurrentPresenter.GridColors.Count > 0 )
                {
                    foreach (ColumnSnVGridColorInfo gridColorInfo in _parent.CurrentPresenter.GridColors.FindAll(
                        (baseColor) => baseColor is ColumnSnVGridColorInfo))
                    {
                        if (e.Column.Caption == gridColorInfo.ColumnName)
                        {
                            UpdateAppearance(e.Appearance, gridColorInfo);
                            return;
                        }
                    }

                    var rowObject = gridView.GetRow(e.RowHandle) as ModelData;
                    if(rowObject != null)
                    {
                        foreach (CellSnVGridColorInfo gridColorInfo in _parent.CurrentPresenter.GridColors.FindAll(
                            (baseColor) => baseColor is CellSnVGridColorInfo))
                        {
                            if (rowObject.ID == gridColorInfo.EntityID && e.Column.Caption == gridColorInfo.ColumnName)
                            {
                                UpdateAppearance(e.Appearance, gridColorInfo);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only column header menus are extended: the clicked column is remembered, and every
        /// SearchAndViewCommand of the main frame is sorted and added as check items.
        /// </summary>
        private void gridView_PopupMenuShowing(object sender, LormeNixDevExPopupMenuShowingEventArgs e)
        {
            if (e.MenuType == LormeNixDevExGridMenuType.Column)
            {
                LormeNixDevExGridViewColumnMenu columnMenu = e.ColumnMenu;

                if (columnMenu != null && columnMenu != null)
                {
                    //build the column menu
                    LormeNixDevExGridColumn column = e.ColumnMenu.Column;

                    if (column != null)
                    {
                        _selectedColumn = column;

                        var commands = new List<SearchAndViewCommand>();

                        if (_parent.MainFrm != null)
                        {

                            foreach (Command command in _parent.MainFrm.UICommands().AllCommands)
                            {
                                SearchAndViewCommand snvCommand = command as SearchAndViewCommand;
                                if (snvCommand != null)
                                {
                                    commands.Add(snvCommand);
                                }
                            }
                        }

                        // Orders by OrderMajor, then OrderMinor. Example: (1,2),(1,1),(0,5)
                        // becomes (0,5),(1,1),(1,2), which gives CreateColumnCommands one
                        // separator per major group.
                        commands.Sort(delegate(SearchAndViewCommand a, SearchAndViewCommand b)
                                {
                                    if (a.OrderMajor.CompareTo(b.OrderMajor) != 0)
                                    {
                                        return a.OrderMajor.CompareTo(b.OrderMajor);
                                    }
                                    return a.OrderMinor.CompareTo(b.OrderMinor);
                                });

                        CreateColumnCommands(columnMenu, column, commands);

                    }
                }
            }
        }

        /// <summary>
        /// If the clicked item reads as checked, its command is run; otherwise the current command
        /// is aborted. Either way an idle buffer update is requested for the parent.
        /// </summary>
        private void OnCommandClicked(object sender, EventArgs e)
        {
            LormeNixDevExDXMenuCheckItem clickedItem = sender as LormeNixDevExDXMenuCheckItem;
            SearchAndViewCommand command = clickedItem.Tag as SearchAndViewCommand;

            if (command == null)
                return;

            if (clickedItem.Checked)
            {
                _parent.MainFrm.DoCommand(command.CommandID);
            }
            else
            {
                _parent.MainFrm.AbortCurrentCommand();
            }
            _parent.MainFrm.RequestAppIdleBufferUpdate(_parent);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	    protected override void Dispose(bool disposing)
	    {
	        // Decremented on every Dispose call, matching the increment in the constructor.
	        --InstanceCount;
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private LormeNixDevExXtraTabControl _tabControl;
        private ToolTip _toolTip;
        /// <summary>
        /// Static, so it counts instances across the whole process.
        /// </summary>
        private static int InstanceCount = 0;

	    /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tabControl = new LormeNix.DevEx.Structure.LormeNixDevExXtraTabControl();
            this._toolTip = new ToolTip(this.components);
            this._tabControl.BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this._tabControl.Control.AllowDrop = true;
            this._tabControl.AppearancePage.Header.ForeColor = Color.Black;
            this._tabControl.AppearancePage.Header.Options.UseForeColor = true;
            this._tabControl.Control.Dock = DockStyle.Fill;
            this._tabControl.Control.Location = new Point(0, 0);
            this._tabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this._tabControl.PaintStyleName = "PropertyView";
            this._tabControl.Control.Name = "tabControl";
            this._tabControl.ShowHeaderFocus = LormeNixDevExDefaultBoolean.True;
            this._tabControl.Control.Size = new Size(835, 297);
            this._tabControl.TabIndex = 1;
            this._tabControl.DragOver += TabControl_DragOver;
            this._tabControl.MouseDown += TabControl_MouseDown;
            this._tabControl.MouseMove += TabControl_MouseMove;
            this._tabControl.MouseUp += TabControl_MouseUp;
            this._tabControl.CustomSelecting += TabControl_Selecting;
            // 
            // SearchAndViewControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tabControl.Control);
            this.Name = "SnVControl";
            this.Size = new Size(835, 329);
            this._toolTip.SetToolTip(this, "Save or Add Filter");
            this._tabControl.EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        /// <summary>
        /// State shared by BeginUpdate and EndUpdate: Count is the nesting depth, Updating is true
        /// while it is above zero, and SelectedTabPage is a tab selection deferred until the
        /// outermost EndUpdate. The default value means no update is open.
        /// </summary>
        private struct UpdateData
        {
            public bool Updating;
            public LormeNixDevExXtraTabPage SelectedTabPage;
            public int Count;
        }
		#endregion
	}
}
