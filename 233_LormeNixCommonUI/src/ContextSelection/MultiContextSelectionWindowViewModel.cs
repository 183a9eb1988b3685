/*
 * Drives a dialog in which the user picks a set of business entities of one context object type.
 * Saved searches and the user's chosen navigational filters run a query whose rows fill an
 * "available" grid; the user then moves rows into a "selected" grid. Each grid is backed by a list
 * of ContextEntity keys, and every move re-queries both lists through a
 * SelectedQueryResultsProvider, so the lists, not the grids, hold the state. Initialize must run
 * after construction and before any command, because it sets the quick-search arguments and query
 * packets that the handlers use. After OK, SelectedEntityIds, and in one mode PrintItemQuantities,
 * carry the result.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace LormeNix.Common.UI.ContextSelection
{
    /// <summary>
    /// View model bound to an IMultiContextSelectionWindow. The window supplies grid column
    /// metadata, selected row indexes and selected ids, and receives column updates and row
    /// selections back.
    /// </summary>
    public class MultiContextSelectionWindowViewModel : EmptyViewModel, ViewModel.IViewAware<IMultiContextSelectionWindow>
    {
        private readonly IMultiContextSelectionWindow _view;
        /// <summary>
        /// Set in Initialize. It decides whether the last filter is remembered, and whether the
        /// available grid is limited to the secondary context ids.
        /// </summary>
        private ContextSelectionBehaviour _behaviourMode;

        private readonly ICommonDialogService _commonDialogService;
        private readonly Guid _userId;
        private readonly BaseEntity _user;
        /// <summary>
        /// Passed to the view when it computes the available grid's columns. While it is true,
        /// MergeSearchQueryPacketsAndUpdateGridColumns stops adding columns taken from the incoming
        /// search packet.
        /// </summary>
        private bool _columnsChanged = false;
        /// <summary>
        /// Updated whenever a saved search becomes current. A filter only updates it when
        /// _saveFilterSearch is true.
        /// </summary>
        private Guid? _lastSearchId = null;

        private readonly string _windowTitle;
        private readonly BusinessObjectMetadata _originalContextObject;
        private readonly string _originalContextObjectName;
        private ContextSelectionSearchMode _searchMode;
        /// <summary>
        /// Keys of the rows in the available grid. The grid is rebuilt from this list on every
        /// refresh, and PopulateSearchResults replaces its contents with the keys of the rows it
        /// kept.
        /// </summary>
        private readonly List<ContextEntity> _availableEntityIds = new List<ContextEntity>();
        /// <summary>
        /// Keys of the rows in the selected grid. This list is also what the caller reads as the
        /// dialog's result.
        /// </summary>
        private readonly List<ContextEntity> _selectedEntityIds = new List<ContextEntity>();
        /// <summary>
        /// When false, the selected grid is bypassed. Adding selected rows does nothing, and OK
        /// takes the available grid's current selection as the result.
        /// </summary>
        private bool _showOutputQueue = true;
        private readonly ObservableCollection<DataRow> _availableSearchResults = new ObservableCollection<DataRow>();
        private readonly ObservableCollection<DataRow> _selectedSearchResults = new ObservableCollection<DataRow>();
        private ObservableCollection<QueryHelper> _allSearches;
        private ListCollectionView _savedSearches;
        private QueryHelper _selectedSearch;
        private ListCollectionView _savedFilters;
        private QueryModel _selectedFilter;
        private QuickSearchViewModelInitializeArguments _quickSearchInitializationArguments;
        private readonly DelegateCommand _openSearchesCommand;
        private readonly DelegateCommand _executeSearchCommand;
        private readonly DelegateCommand _selectedFilterChangedCommand;
        private readonly DelegateCommand _selectedSearchChangedCommand;
        private readonly DelegateCommand<string> _searchInputChangedCommand;
        private readonly DelegateCommand _addAllSearchResultsCommand;
        private readonly DelegateCommand _addSelectedSearchResultsCommand;
        private readonly DelegateCommand _removeAllSearchResultsCommand;
        private readonly DelegateCommand _removeSelectedSearchResultsCommand;
        private readonly DelegateCommand _availableSearchResultsSelectionChangedCommand;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        /// <summary>
        /// Column properties for the available grid. They are rewritten each time results are
        /// merged into the grid.
        /// </summary>
        private QueryPacket _availableSearchQueryPacket;
        /// <summary>
        /// Column properties for the selected grid.
        /// </summary>
        private QueryPacket _selectedSearchQueryPacket;

        /// <summary>
        /// Gates the error message boxes. The refresh methods turn it off while they rebuild a
        /// grid, so internal re-queries stay silent.
        /// </summary>
        private bool _informUserAboutNoSearchResults;

        /// <summary>
        /// In ReportingSecondaryContext mode, only rows whose long Id is in this sequence may enter
        /// the available grid.
        /// </summary>
        private IEnumerable<long> _secondaryContextIds = new List<long>();
        /// <summary>
        /// Filled only by OnOK, and only when the print quantity column applies and the output
        /// queue is shown.
        /// </summary>
        private IList<KeyValuePair<long, int>> _printItemQuantities;
        private bool _isPrintQuantityColumnApplicable;
        /// <summary>
        /// True for the three behaviours that restore the last filter by id and record a chosen
        /// filter as the last search.
        /// </summary>
        private bool _saveFilterSearch;

        /// <summary>
        /// Resolves the logged-on user once and wires every command. The window title uses the
        /// "known" format for the nine listed business object types and the "unknown" format for
        /// any other type, or when no object is given.
        /// </summary>
        public MultiContextSelectionWindowViewModel(IMultiContextSelectionWindow view, ICommonDialogService commonDialogService, BusinessObjectMetadata originalContextObject)
        {
            _view = view;
            _commonDialogService = commonDialogService;
            _originalContextObject = originalContextObject;

            _userId = LogonAPI.Instance.CurrentlyLoggedInUserId;
            _user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, Infrastructure.SecurityFramework.Entity.User>().Get(_userId);

            _openSearchesCommand = new DelegateCommand(OpenSearches);
            _executeSearchCommand = new DelegateCommand(ExecuteSearch);
            _selectedFilterChangedCommand = new DelegateCommand(OnSelectedFilterChanged);
            _selectedSearchChangedCommand = new DelegateCommand(OnSelectedSearchChanged);
            _searchInputChangedCommand = new DelegateCommand<string>(OnSearchInputChanged);
            _addAllSearchResultsCommand = new DelegateCommand(AddAllSearchResults);
            _addSelectedSearchResultsCommand = new DelegateCommand(AddSelectedSearchResults);
            _removeAllSearchResultsCommand = new DelegateCommand(RemoveAllSearchResults);
            _removeSelectedSearchResultsCommand = new DelegateCommand(RemoveSelectedSearchResults);
            _availableSearchResultsSelectionChangedCommand = new DelegateCommand(AvailableSearchResultsSelectionChanged);
            // OK can execute only while HasSelectedSearchResults is true. WPF re-checks this only
            // when RaiseCanExecuteChanged is called, which happens in
            // PopulateSelectedSearchResults and AvailableSearchResultsSelectionChanged.
            _okCommand = new DelegateCommand(OnOK, HasSelectedSearchResults);
            _cancelCommand = new DelegateCommand(Cancel);

            var converter = new Converters.BONameToResourceStringConverter();
            // The converter turns the metadata into a display name. A null or blank result falls
            // back to the generic unknown-type name below.
            _originalContextObjectName = (string)converter.Convert(_originalContextObject, typeof(string), null, CultureInfo.CurrentCulture);

            if (string.IsNullOrWhiteSpace(_originalContextObjectName))
                _originalContextObjectName = Resource.MultiContextSelection_UnknownObjectTypeName;

            if (_originalContextObject != null && (
                _originalContextObject.Id == Metadata.BusinessObjectOrderTransaction ||
                _originalContextObject.Id == Metadata.BusinessObjectStructure ||
                _originalContextObject.Id == Metadata.BusinessObjectItem ||
                _originalContextObject.Id == Metadata.BusinessObjectInvoiceGroup ||
                _originalContextObject.Id == Metadata.BusinessObjectDeliveryGroup ||
                _originalContextObject.Id == Metadata.BusinessObjectProject ||
                _originalContextObject.Id == Metadata.BusinessObjectProductionGroup ||
                _originalContextObject.Id == Metadata.BusinessObjectSupplierGroup ||
                _originalContextObject.Id == Metadata.BusinessObjectTrip))
            {
                _windowTitle = string.Format(Resource.MultiContextSelectionTitle_SelectKnownFormat, _originalContextObjectName);
            }
            else
            {
                _windowTitle = string.Format(Resource.MultiContextSelectionTitle_SelectUnknownFormat, _originalContextObjectName);
            }
        }

        public BusinessObjectMetadata OriginalContextObject => _originalContextObject;

        public IMultiContextSelectionWindow View => _view;

        public string WindowTitle => _windowTitle;

        public ContextSelectionSearchMode SearchMode
        {
            get { return _searchMode; }
            set { Set(ref _searchMode, value); }
        }

        public ListCollectionView SavedSearches
        {
            get { return _savedSearches; }
            set { Set(ref _savedSearches, value); }
        }

        public QueryHelper SelectedSearch
        {
            get { return _selectedSearch; }
            set { Set(ref _selectedSearch, value); }
        }

        public ListCollectionView SavedFilters
        {
            get { return _savedFilters; }
            set { Set(ref _savedFilters, value); }
        }

        public QueryModel SelectedFilter
        {
            get { return _selectedFilter; }
            set { Set(ref _selectedFilter, value); }
        }

        public ObservableCollection<DataRow> AvailableSearchResults => _availableSearchResults;

        public ObservableCollection<DataRow> SelectedSearchResults => _selectedSearchResults;

        /// <summary>
        /// Read by the caller after the dialog closes. Cancel empties it.
        /// </summary>
        public IEnumerable<ContextEntity> SelectedEntityIds => _selectedEntityIds;

        public IList<KeyValuePair<long, int>> PrintItemQuantities => _printItemQuantities;

        public bool IsPrintQuantityColumnApplicable => _isPrintQuantityColumnApplicable;

        /// <summary>
        /// True only in ReportingSecondaryContext mode.
        /// </summary>
        public bool IsSelectingReportingSecondaryContext => _behaviourMode == ContextSelectionBehaviour.ReportingSecondaryContext;

        public bool ShowOutputQueue
        {
            get { return _showOutputQueue; }
            set { Set(ref _showOutputQueue, value); }
        }

        public Guid? LastSearchId => _lastSearchId;

        public ICommand OpenSearchesCommand => _openSearchesCommand;

        public ICommand ExecuteSearchCommand => _executeSearchCommand;

        public ICommand SelectedFilterChangedCommand => _selectedFilterChangedCommand;

        public ICommand SelectedSearchChangedCommand => _selectedSearchChangedCommand;

        public ICommand SearchInputChangedCommand => _searchInputChangedCommand;

        public ICommand AddAllSearchResultsCommand => _addAllSearchResultsCommand;

        public ICommand AddSelectedSearchResultsCommand => _addSelectedSearchResultsCommand;

        public ICommand RemoveAllSearchResultsCommand => _removeAllSearchResultsCommand;

        public ICommand RemoveSelectedSearchResultsCommand => _removeSelectedSearchResultsCommand;

        public ICommand AvailableSearchResultsSelectionChangedCommand => _availableSearchResultsSelectionChangedCommand;

        public ICommand OkCommand => _okCommand;

        public ICommand CancelCommand => _cancelCommand;

        /// <summary>
        /// Loads the saved searches and filters, restores the previous selection from lastSearchId,
        /// builds the default column packets and creates the grid columns. In
        /// ReportingSecondaryContext mode it also seeds the available list. It finishes by running
        /// the restored filter, if there is one.
        /// </summary>
        public void Initialize(
            QuickSearchViewModelInitializeArguments quickSearchArguments,
            Guid? lastSearchId,
            ContextSelectionBehaviour behaviourMode,
            IEnumerable<long> secondaryContextIds,
            List<KeyValuePair<CommonBusinessObjectType?, string>> bOTypeContextIds = null)
        {
            _behaviourMode = behaviourMode;
            // Only these three behaviours restore a filter and switch the mode to Search on start.
            _saveFilterSearch = _behaviourMode == ContextSelectionBehaviour.CopyStructureToExistingOT || 
                _behaviourMode == ContextSelectionBehaviour.CopyOTToExistingProject ||
                _behaviourMode == ContextSelectionBehaviour.SuiteDialogService;
            _quickSearchInitializationArguments = quickSearchArguments;
            // Every saved search the user can see, shown in the list sorted by Name.
            _allSearches = new ObservableCollection<QueryHelper>(ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().GetAllSearchQueryIdsAndNames(_userId));
            SavedSearches = new ListCollectionView(_allSearches);
            SavedSearches.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            var chosenFilters = ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>().GetChosenFiltersForUser(_user).Select(x => x.QueryModel).ToList();
            SavedFilters = new ListCollectionView(chosenFilters);
            // Filters are shown in the user's navigational filter item order, not by name.
            SavedFilters.SortDescriptions.Add(new SortDescription("SelectedNavigationalFilter.ItemOrder", ListSortDirection.Ascending));

            _searchMode = ContextSelectionSearchMode.Filter;
            QueryModel selectedFilter = null;
            // The search matching lastSearchId is selected in every behaviour. Example: with
            // _saveFilterSearch true and lastSearchId equal to a saved search's Id, the mode
            // becomes Search and no filter is selected; if it instead equals a chosen filter's Id,
            // the mode stays Filter with that filter selected.
            var selectedSearch = _allSearches.FirstOrDefault(q => q.Id == lastSearchId);
            if (_saveFilterSearch) {
                if (selectedSearch != null) {
                    _searchMode = ContextSelectionSearchMode.Search;
                } else {
                    selectedFilter = chosenFilters.FirstOrDefault(f => f.Id == lastSearchId);
                }
            }
            SelectedSearch = selectedSearch;
            SelectedFilter = selectedFilter;
            SavedSearches.MoveCurrentTo(SelectedSearch);
            // Copies the list's current item back into SelectedSearch, and passes its id to the
            // quick-search arguments and _lastSearchId. With no match, SelectedQueryId becomes
            // null.
            OnSelectedSearchChanged();
            SavedFilters.MoveCurrentTo(SelectedFilter);
            // Set before the packets are built, so the filter search at the end of Initialize can
            // report failures and empty results.
            _informUserAboutNoSearchResults = true;
            _availableSearchQueryPacket = new QueryPacket();
            _selectedSearchQueryPacket = new QueryPacket();
            _availableSearchQueryPacket.QueryProperties.Clear();
            // Both packets start from the default column properties for the context object. The
            // available grid and the selected grid use different defaults.
            QueryManagerBC.CreateDefaultMultiContextSearchQueryProperties(_availableSearchQueryPacket, _originalContextObject);
            _selectedSearchQueryPacket.QueryProperties.Clear();
            QueryManagerBC.CreateDefaultMultiContextSearchSelectedItemQueryProperties(_selectedSearchQueryPacket, _originalContextObject);

            CommonBusinessObjectType? commonBusinessObjectType = null;
            // The metadata name is parsed as a CommonBusinessObjectType. If the parse fails, the
            // type stays null, which turns off both the print quantity column and the
            // secondary-context seeding below.
            if (Enum.TryParse(_originalContextObject.Name, out CommonBusinessObjectType b))
            {
                commonBusinessObjectType = b;
            }

            // The print quantity column appears only when items are chosen as a reporting
            // secondary context.
            _isPrintQuantityColumnApplicable = behaviourMode == ContextSelectionBehaviour.ReportingSecondaryContext &&
                commonBusinessObjectType == CommonBusinessObjectType.Item;

            View.CreateAvailableSearchResultsGridColumns(_originalContextObject, _availableSearchQueryPacket.QueryProperties);
            View.CreateSelectedSearchResultsGridColumns(_originalContextObject, _selectedSearchQueryPacket.QueryProperties);

            // Seeds the available list with placeholder entities whose UniqueId is Guid.Empty.
            // Entries come from bOTypeContextIds (entries with a null key are skipped, and each
            // value is parsed as a long) or, failing that, from secondaryContextIds with the
            // parsed type. The refresh then resolves them into rows; CanAddRow accepts them
            // through its Guid.Empty rule.
            if (behaviourMode == ContextSelectionBehaviour.ReportingSecondaryContext &&
                commonBusinessObjectType != null)
            {
                if (secondaryContextIds != null && secondaryContextIds.Any())
                {
                    _secondaryContextIds = secondaryContextIds;
                }
                else {
                    _secondaryContextIds = new List<long>(); //this prevents an exception later on
                }

                if (bOTypeContextIds != null)
                {
                    foreach (var contextType in bOTypeContextIds)
                    {
                        if (contextType.Key != null)
                        {
                            _availableEntityIds.Add(new ContextEntity(Guid.Empty, long.Parse(contextType.Value), (CommonBusinessObjectType)contextType.Key));
                        }
                    }
                }
                else
                {
                    foreach (var id in _secondaryContextIds)
                    {
                        _availableEntityIds.Add(new ContextEntity(Guid.Empty, id, (CommonBusinessObjectType)commonBusinessObjectType));
                    }
                }
                RefreshAvailableSearchResults();
            }

            // Runs the restored filter at once, so the grid opens already filled.
            if (SearchMode == ContextSelectionSearchMode.Filter && SelectedFilter != null)
            {
                ExecuteSearchByQuery(SelectedFilter, null);
            }
        }

        /// <summary>
        /// Rebuilds the available grid from _availableEntityIds, with message boxes off. The
        /// columnsChanged flag stays in _columnsChanged and affects later merges until it is reset.
        /// </summary>
        public void RefreshAvailableSearchResults(bool columnsChanged = false)
        {
            // Stays stored after this call, so later merges still see the flag until OpenSearches
            // or another refresh resets it.
            _columnsChanged = columnsChanged;
            _informUserAboutNoSearchResults = false;
            var availableQueryResultsProvider = new SelectedQueryResultsProvider(_originalContextObject, _availableEntityIds);
            PopulateAvailableSearchResults(_availableSearchQueryPacket, availableQueryResultsProvider);
            _informUserAboutNoSearchResults = true;
        }

        /// <summary>
        /// Rebuilds the selected grid from _selectedEntityIds, with message boxes off.
        /// </summary>
        public void RefreshSelectedSearchResults()
        {
            _informUserAboutNoSearchResults = false;
            var selectedQueryResultsProvider = new SelectedQueryResultsProvider(_originalContextObject, _selectedEntityIds);
            PopulateSelectedSearchResults(_selectedSearchQueryPacket, selectedQueryResultsProvider);
            _informUserAboutNoSearchResults = true;
        }
        /// <summary>
        /// Reloads the saved search names. If the current search no longer loads, the selection is
        /// cleared and the whole list is reloaded. Otherwise the same QueryHelper instance is kept
        /// and renamed, and every other entry is replaced, so MoveCurrentTo can still find it in
        /// the new view.
        /// </summary>
        public void RefreshSavedSearchesList()
        {
            var queryManager = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
            var updatedSearch = SelectedSearch == null ? null : queryManager.Get(SelectedSearch.Id);
            if (updatedSearch == null)
            {
                SelectedSearch = null;
                _allSearches = new ObservableCollection<QueryHelper>(queryManager.GetAllSearchQueryIdsAndNames(_userId));
            }
            else
            {
                SelectedSearch.Name = updatedSearch.Name;
                // Iterates a copy because items are removed from _allSearches inside the loop.
                foreach (var q in new List<QueryHelper>(_allSearches).Where(q => q.Id != SelectedSearch.Id))
                {
                    _allSearches.Remove(q);
                }

                foreach (var q in queryManager.GetAllSearchQueryIdsAndNames(_userId).Where(q => q.Id != SelectedSearch.Id))
                {
                    _allSearches.Add(q);
                }
            }

            // A new view is created, so its sort order is added again and the current item is
            // restored.
            SavedSearches = new ListCollectionView(_allSearches);
            SavedSearches.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            SavedSearches.MoveCurrentTo(SelectedSearch);
            OnSelectedSearchChanged();
        }

        /// <summary>
        /// Runs the chosen filter at once, with no extra input. A null filter reaches
        /// ExecuteSearchByQuery with no query, which clears the available grid.
        /// </summary>
        private void OnSelectedFilterChanged()
        {
            SelectedFilter = SavedFilters.CurrentItem as QueryModel;

            if (SelectedFilter != null && _saveFilterSearch)
                _lastSearchId = SelectedFilter.Id;

            ExecuteSearchByQuery(SelectedFilter, null);
        }

        private void OnSelectedSearchChanged()
        {
            SelectedSearch = SavedSearches.CurrentItem as QueryHelper;
            // The assignment inside the conditional updates _lastSearchId only when a search is
            // selected; clearing the selection leaves the old value.
            _quickSearchInitializationArguments.SelectedQueryId = SelectedSearch != null ? (_lastSearchId = SelectedSearch.Id) : (Guid?)null;
        }

        private void OnSearchInputChanged(string searchInputText)
        {
            // A null input is ignored, so the previous search text is kept.
            if (searchInputText != null)
            {
                _quickSearchInitializationArguments.QueryInput = searchInputText;
            }
        }

        /// <summary>
        /// Opens the quick-search dialog. When it returns a value and a saved search, that search
        /// is selected and the list is refreshed. Only a true result also replaces the available
        /// grid with the packet and provider that the dialog returned.
        /// </summary>
        private void OpenSearches()
        {
            QueryHelper selectedSavedQuickSearchIdAndName;
            ISelectedQueryResultsProvider selectedQueryResultsProvider;
            QueryPacket resultQueryPacket;
            var result = _commonDialogService.ShowQuickSearchDialog(_quickSearchInitializationArguments, out selectedSavedQuickSearchIdAndName, out resultQueryPacket, out selectedQueryResultsProvider);

            if (result.HasValue && selectedSavedQuickSearchIdAndName != null)
            {
                SelectedSearch = _allSearches.FirstOrDefault(q => q.Id == selectedSavedQuickSearchIdAndName.Id);
                SavedSearches.MoveCurrentTo(SelectedSearch);
                OnSelectedSearchChanged();
                RefreshSavedSearchesList();
                if (result.Value)
                {
                    // Reset so that the columns from the returned packet are merged into the grid.
                    _columnsChanged = false;
                    PopulateAvailableSearchResults(resultQueryPacket, selectedQueryResultsProvider);
                }
            }
        }

        /// <summary>
        /// Runs the saved search that quick search currently points to, combined with the typed
        /// input. With no saved search id, the query is null and the available grid is cleared.
        /// </summary>
        private void ExecuteSearch()
        {
            Query query = null;
            if (_quickSearchInitializationArguments.SelectedQueryId.HasValue)
            {
                query = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().Get(_quickSearchInitializationArguments.SelectedQueryId.Value);
            }
            ExecuteSearchByQuery(query, _quickSearchInitializationArguments.QueryInput);
        }

        /// <summary>
        /// Runs a stored query. Its XML content becomes a packet, the packet is rebuilt as XML with
        /// the extra input, and that XML is parsed against the query's own business object before
        /// it is executed. A failure at any step, including a null set of parse outputs, leaves
        /// resultTable null. That case then goes through the empty-result handling below as well.
        /// </summary>
        private void ExecuteSearchByQuery(Query query, string additionalQueryInput)
        {
            DataTable resultTable = null;
            QueryPacket queryPacketFromSearch = null;

            if (query != null)
            {
                try
                {
                    queryPacketFromSearch = MetadataParser.GetPacketFromXML(query.Content);
                    var queryXml = queryPacketFromSearch.BuildXML(false, additionalQueryInput);
                    var parsedXml = MetadataParser.ParseXML(queryXml, query.BusinessObjectMetadata, true, out var parseXmlOutParameters);
                    
                    if (parseXmlOutParameters == null)
                    {
                        throw new Exception(Resource.InvalidOutput);
                    }

                    resultTable = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(parsedXml, parseXmlOutParameters);
                    resultTable = QueryBuilderService.ConvertEnumData(resultTable, parseXmlOutParameters.EnumColumnsList);
                }
                catch
                {
                    resultTable = null;
                    if (_informUserAboutNoSearchResults)
                    {
                        LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Resource.MetaDataParser_BadQuery);
                    }
                }
            }

            // An empty or failed search empties both the available grid and its key list.
            if (resultTable == null || resultTable.Rows.Count == 0)
            {
                _availableSearchResults.Clear();
                _availableEntityIds.Clear();
                if (_informUserAboutNoSearchResults)
                {
                    LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Resource.MultiContextSelection_NoSearchResults);
                }
            }
            else
            {
                // The provider carries the query's business object, which may differ from the
                // context object. CanAddRow compares the two aliases to choose how rows are
                // matched.
                var searchQueryResultsProvider = new SelectedQueryResultsProvider(query.BusinessObjectMetadata, resultTable);
                PopulateAvailableSearchResults(queryPacketFromSearch, searchQueryResultsProvider);
            }
        }

        /// <summary>
        /// Clears the available grid, then adds the rows that PopulateSearchResults kept. The
        /// shared merge step also updates _availableEntityIds.
        /// </summary>
        private void PopulateAvailableSearchResults(QueryPacket queryPacketFromSearch, ISelectedQueryResultsProvider queryResultsProvider)
        {
            _availableSearchResults.Clear();
            var newRows = PopulateSearchResults(
                isPopulatingAvailableSearchResults: true, 
                originalQueryPacket: _availableSearchQueryPacket, 
                queryPacketFromSearch: queryPacketFromSearch, 
                queryResultsProvider: queryResultsProvider,
                searchResultsEntityIds: _availableEntityIds);
            foreach (var newRow in newRows)
            {
                _availableSearchResults.Add(newRow);
            }
        }

        private void PopulateSelectedSearchResults(QueryPacket queryPacketFromSearch, ISelectedQueryResultsProvider queryResultsProvider)
        {
            _selectedSearchResults.Clear();
            var newRows = PopulateSearchResults(
                isPopulatingAvailableSearchResults: false, 
                originalQueryPacket: _selectedSearchQueryPacket, 
                queryPacketFromSearch: queryPacketFromSearch, 
                queryResultsProvider: queryResultsProvider,
                searchResultsEntityIds: _selectedEntityIds);
            foreach (var newRow in newRows)
            {
                _selectedSearchResults.Add(newRow);
            }
            // OK depends on how many rows are selected, so WPF must re-check it after every
            // rebuild.
            _okCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Merges the grid's columns, then has MetadataParser build rows for the context object
        /// from the provider. Rows that fail CanAddRow are dropped. The target key list is then
        /// replaced with the keys of the kept rows, whose type comes from each key's TypeName. With
        /// no rows, the key list is emptied.
        /// </summary>
        private IEnumerable<DataRow> PopulateSearchResults(bool isPopulatingAvailableSearchResults, QueryPacket originalQueryPacket, QueryPacket queryPacketFromSearch, ISelectedQueryResultsProvider queryResultsProvider, IList<ContextEntity> searchResultsEntityIds)
        {
            var newRows = new List<DataRow>();
            MergeSearchQueryPacketsAndUpdateGridColumns(isPopulatingAvailableSearchResults, originalQueryPacket, queryPacketFromSearch);
            var resultTable = MetadataParser.CreateMultiContextSearchResults(_originalContextObject, originalQueryPacket.QueryProperties, queryResultsProvider, out var parseXmlOutParameters);
            if (resultTable == null || resultTable.Rows.Count == 0)
            {
                searchResultsEntityIds.Clear();
                // Only the available grid reports that nothing matched the context type; the
                // selected grid stays silent.
                if (_informUserAboutNoSearchResults && isPopulatingAvailableSearchResults)
                {
                    LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(string.Format(Resource.MultiContextSelection_NoValidSearchResultsForContext, _originalContextObjectName));
                }
            }
            else
            {
                resultTable = QueryBuilderService.ConvertEnumData(resultTable, parseXmlOutParameters.EnumColumnsList);
                foreach (DataRow row in resultTable.Rows)
                {
                    // newRows is passed so CanAddRow can drop duplicates of rows it already kept.
                    if (CanAddRow(row, isPopulatingAvailableSearchResults, queryResultsProvider, newRows))
                    {
                        newRows.Add(row);
                    }
                }
                searchResultsEntityIds.Clear();
                foreach (var entityKey in newRows.Select(r => DataTableUtilities.GetEntityKey(r)))
                {
                    searchResultsEntityIds.Add(new ContextEntity(entityKey.UniqueId, entityKey.Id, (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), entityKey.TypeName)));
                }
            }

            return newRows;
        }

        /// <summary>
        /// Decides whether a row may be shown. A row with no entity key is never shown. When the
        /// provider's data source is a different object than the context, rows are deduplicated by
        /// their long Id. When it is the same object, a row must match a provider entity by
        /// UniqueId, or, in reporting mode, any provider entry with an empty id lets every row
        /// through.
        /// </summary>
        private bool CanAddRow(DataRow row, bool isPopulatingAvailableSearchResults, ISelectedQueryResultsProvider queryResultsProvider, List<DataRow> existingResults)
        {
            var entityKey = DataTableUtilities.GetEntityKey(row);
            var canAdd = false;
            if (entityKey != null)
            {
                if (queryResultsProvider.DataSource.Alias != _originalContextObject.Alias)
                {
                    if (!existingResults.Any(x => DataTableUtilities.GetEntityKey(x).Id == entityKey.Id))
                    {
                        // Reporting mode, available grid: the row's Id must be among the secondary
                        // context ids and its UniqueId must not already be selected. Example: with
                        // secondary ids {5, 7}, a row with Id 7 and UniqueId G is rejected once G
                        // is in _selectedEntityIds, so a selected row never reappears as
                        // available.
                        if (_behaviourMode == ContextSelectionBehaviour.ReportingSecondaryContext && isPopulatingAvailableSearchResults)
                            canAdd = _secondaryContextIds.Any(s => s == entityKey.Id)
                                  && (_selectedEntityIds == null || !_selectedEntityIds.Any(e => e.Id == entityKey.UniqueId));
                        else
                            canAdd = true;
                    }
                }
                else
                {
                    if (queryResultsProvider.SelectedQueryResultEntityIdInfo.Any(ce => ce.Id == entityKey.UniqueId) ||
                        queryResultsProvider.SelectedQueryResultEntityIdInfo.Any(ce => ce.Id == Guid.Empty) && _behaviourMode == ContextSelectionBehaviour.ReportingSecondaryContext)
                    {
                        if (_behaviourMode == ContextSelectionBehaviour.ReportingSecondaryContext && isPopulatingAvailableSearchResults)
                            canAdd = _secondaryContextIds.Any(s => s == entityKey.Id)
                                  && (_selectedEntityIds == null || !_selectedEntityIds.Any(e => e.Id == entityKey.UniqueId));
                        else
                            canAdd = true;
                    }
                }
            }
            return canAdd;
        }

        /// <summary>
        /// Sets the target packet's properties to the view's column list, when the view returns
        /// one. It then appends every property from the incoming packet that is not already there,
        /// matched by property Id and name, unless columns were changed. Finally it pushes the
        /// result to the matching grid.
        /// </summary>
        private void MergeSearchQueryPacketsAndUpdateGridColumns(bool isPopulatingAvailableSearchResults, QueryPacket originalQueryPacket, QueryPacket queryPacketToMerge)
        {
            // Copied first because RefreshAvailableSearchResults passes
            // _availableSearchQueryPacket as both packets; without the copy, the Clear below would
            // also empty the list being merged.
            var possibleNewQpProps = new ObservableCollection<QueryProperty>(queryPacketToMerge.QueryProperties);

            IList<BusinessPropertyMetadata> columnPropertyMetadata;
            if (isPopulatingAvailableSearchResults)
            {
                columnPropertyMetadata = View.GetAvailableSearchResultsGridColumnProperties(queryPacketToMerge, _columnsChanged);
            }
            else
            {
                columnPropertyMetadata = View.GetSelectedSearchResultsGridColumnProperties(queryPacketToMerge);
            }

            if (columnPropertyMetadata.Count > 0)
            {
                originalQueryPacket.QueryProperties.Clear();
                foreach (var bpm in columnPropertyMetadata)
                {
                    originalQueryPacket.QueryProperties.Add(new QueryProperty(bpm, true));
                }
            }

            foreach (var possibleNewQp in possibleNewQpProps)
            {
                var possibleExistingQp = originalQueryPacket.QueryProperties.FirstOrDefault(qp => qp.BusinessProperty.Id == possibleNewQp.BusinessProperty.Id && (qp.BusinessProperty as BusinessPropertyMetadata)?.Name == (possibleNewQp.BusinessProperty as BusinessPropertyMetadata)?.Name);
                if (possibleExistingQp == null)
                {
                    if (!_columnsChanged)
                    {
                        originalQueryPacket.QueryProperties.Add(new QueryProperty(possibleNewQp.BusinessProperty, true));
                    }
                }
            }

            if (isPopulatingAvailableSearchResults)
            {
                View.UpdateAvailableSearchResultsGridColumns(originalQueryPacket.QueryProperties);
            }
            else
            {
                View.UpdateSelectedSearchResultsGridColumns(originalQueryPacket.QueryProperties);
            }
        }

        /// <summary>
        /// Moves every available row to the selected list. The row index just past the rows that
        /// were already selected is then highlighted in the selected grid, and the available grid
        /// is left with no selection.
        /// </summary>
        private void AddAllSearchResults()
        {
            var rowToSetSelected = _selectedSearchResults.Count;
            MoveSearchResults(View.GetAvailableSearchResultsAllIds(), _availableEntityIds, _selectedEntityIds);
            // Passes true, so the available grid keeps the view's current columns instead of
            // adding columns from the search.
            RefreshAvailableSearchResults(true);
            RefreshSelectedSearchResults();
            View.SetAvailableSearchResultsSelectedRow(-1);
            View.SetSelectedSearchResultsSelectedRow(rowToSetSelected);
        }

        /// <summary>
        /// Does nothing while the output queue is hidden, because then the available grid's
        /// selection is itself the result.
        /// </summary>
        private void AddSelectedSearchResults()
        {
            if (_showOutputQueue == false)
            {
                return;
            }
            // The first selected row's index is read before the move, so the same position is
            // reselected after the available grid shrinks.
            var rowToSetSelected = View.GetAvailableSearchResultsFirstSelectedRow();
            MoveSearchResults(View.GetAvailableSearchResultsSelectedIds(), _availableEntityIds, _selectedEntityIds);
            RefreshAvailableSearchResults();
            RefreshSelectedSearchResults();
            View.SetAvailableSearchResultsSelectedRow(rowToSetSelected);
        }

        private void RemoveAllSearchResults()
        {
            var rowToSetSelected = AvailableSearchResults.Count;//since the available table will already be populated by the time this happens, we want to give it the last row
            MoveSearchResults(View.GetSelectedSearchResultsAllIds(), _selectedEntityIds, _availableEntityIds);
            RefreshAvailableSearchResults();
            RefreshSelectedSearchResults();
            View.SetAvailableSearchResultsSelectedRow(rowToSetSelected);
            View.SetSelectedSearchResultsSelectedRow(-1);
        }

        /// <summary>
        /// Moves the highlighted selected rows back to the available list, then reselects the same
        /// row index in the selected grid.
        /// </summary>
        private void RemoveSelectedSearchResults()
        {
            var rowToSetSelected = View.GetSelectedSearchResultsFirstSelectedRow();
            MoveSearchResults(View.GetSelectedSearchResultsSelectedIds(), _selectedEntityIds, _availableEntityIds);
            RefreshAvailableSearchResults();
            RefreshSelectedSearchResults();
            View.SetSelectedSearchResultsSelectedRow(rowToSetSelected);
        }

        /// <summary>
        /// Moves each entity whose UniqueId is a key in idsToMove from one list to the other. An id
        /// already in the target list is skipped unless the match there has an empty id. First
        /// throws if the id is in neither list. Example: moving key G when only the source holds G
        /// adds G to the target and removes it from the source.
        /// </summary>
        private void MoveSearchResults(IList<KeyValuePair<Guid, long?>> idsToMove, IList<ContextEntity> from, IList<ContextEntity> to)
        {
            if (idsToMove == null)
                return;
            foreach (var guidToMove in idsToMove)
            {
                var toRetrun = to.FirstOrDefault(g => g.Id == guidToMove.Key);
                if (toRetrun == null || toRetrun.Id == Guid.Empty)
                {
                    toRetrun = from.First(g => g.Id == guidToMove.Key);
                    to.Add(toRetrun);
                    from.Remove(toRetrun);
                }
            }
        }

        /// <summary>
        /// The OK state tracks the available grid's selection only while the output queue is
        /// hidden.
        /// </summary>
        private void AvailableSearchResultsSelectionChanged()
        {
            if (!_showOutputQueue)
            {
                _okCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// With the output queue shown, OK needs at least one selected row. With it hidden, OK
        /// needs at least one highlighted row in the available grid.
        /// </summary>
        private bool HasSelectedSearchResults()
        {
            if (_showOutputQueue)
            {
                return SelectedSearchResults.Count > 0;
            }
            return !(View.GetAvailableSearchResultsFirstSelectedRow() == -1);
        }

        /// <summary>
        /// Captures the print quantities when they apply. With the output queue hidden, it rebuilds
        /// the result from the highlighted available rows; First throws if one of them has no entry
        /// in _availableEntityIds. The window then closes with a positive result.
        /// </summary>
        private void OnOK()
        {
            if (_isPrintQuantityColumnApplicable && _showOutputQueue)
            {
                _printItemQuantities = View.GetPrintItemQuantities();
            }
            if (!_showOutputQueue)
            {
                _selectedEntityIds.Clear();
                foreach (var guidToSelect in View.GetAvailableSearchResultsSelectedIds())
                {
                    var toRetrun = _availableEntityIds.First(g => g.Id == guidToSelect.Key);
                    _selectedEntityIds.Add(toRetrun);
                }
            }
            OnRequestClose(true);
        }

        /// <summary>
        /// Empties the selection so the caller sees no entities after a cancel.
        /// </summary>
        private void Cancel()
        {
            _selectedEntityIds.Clear();
            OnRequestClose(false);
        }
    }
}
