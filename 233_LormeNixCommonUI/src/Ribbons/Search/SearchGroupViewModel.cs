/*
 * Backs the ribbon's search group. It keeps a list of the current user's saved quick searches,
 * headed by a placeholder entry, and remembers the chosen search per shell in the user settings.
 * It then either opens the quick search dialog or runs the chosen search. Two argument objects,
 * one for opening and one for executing, are built once. They are kept in step with the typed
 * input and the selected search, so each command only hands its own object to QuickSearch. When a
 * run returns exactly one row, QuickSearch opens that entity directly through the event
 * aggregator; otherwise it passes the arguments to the quick search dialog.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Wrappers;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
namespace LormeNix.Common.UI.Ribbons.Search
{
    public class SearchGroupViewModel : EmptyViewModel
    {
        /// <summary>
        /// Always starts with a placeholder item whose Id is Guid.Empty, followed by the user's
        /// saved searches sorted by name. The refresh and restore logic tell the placeholder apart
        /// by that empty Id.
        /// </summary>
        private ObservableCollection<QueryHelper> _savedQuickSearchIdsAndNames;
        private QueryHelper _selectedSavedQuickSearchIdAndName;
        private readonly DelegateCommand _openQuickSearchCommand;
        private readonly DelegateCommand _executeQuickSearchCommand;
        private readonly ICommand _selectedSavedQuickSearchChangedCommand;
        private ApplicationUserSettings _userSettings;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdminSyncManager _syncManager;
        /// <summary>
        /// Mutable argument objects that are reused on every command run; QueryInputText and the
        /// selection handler write into both, so the open and execute paths never drift apart.
        /// </summary>
        private readonly QuickSearchViewModelInitializeArguments _openInitArgs;
        private readonly QuickSearchViewModelInitializeArguments _executeInitArgs;
        private readonly Guid _shellId;
        /// <summary>
        /// Query manager fetched once from the mapper when the view model is created; every load,
        /// refresh and search execution goes through it.
        /// </summary>
        private readonly QueryManagerBC _qmbc = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();

        /// <summary>
        /// Key into LastSelectedSavedQuickSearchIds; it keeps its initial value when no shell is
        /// found for the id, so such view models share one stored selection.
        /// </summary>
        private string _shellName = string.Empty;

        private string _queryInputText;

        public SearchGroupViewModel(ICommonDialogService commonDialogService, IEventAggregator eventAggregator, IAdminSyncManager syncManager, ApplicationUserSettings userSettings, Guid shellId)
        {
            _userSettings = userSettings;
            _commonDialogService = commonDialogService;
            _eventAggregator = eventAggregator;
            _syncManager = syncManager;
            _shellId = shellId;

            IShellView shell = ShellManager.GetShellById(shellId);
            if (shell != null)
            {
                _shellName = shell.ShellName;
            }

            // The two argument objects differ only in the third constructor argument, where the
            // execute variant passes true.
            _openInitArgs = new QuickSearchViewModelInitializeArguments(null, null, false, userSettings, null, null, null);
            _executeInitArgs = new QuickSearchViewModelInitializeArguments(null, null, true, userSettings, null, null, null);

            _openQuickSearchCommand = new DelegateCommand(() => QuickSearch(_openInitArgs));
            // Execute stays disabled until a saved search is selected; the
            // SelectedSavedQuickSearchIdAndName setter re-queries this condition, so the button
            // enables as soon as a selection is made.
            _executeQuickSearchCommand = new DelegateCommand(() => QuickSearch(_executeInitArgs), () => SelectedSavedQuickSearchIdAndName != null);
            _selectedSavedQuickSearchChangedCommand = new DelegateCommand<object>(OnSelectedSavedQuickSearchChanged);

            // Must run before the restore below, which searches the freshly built list.
            InitializeSavedQuickSearches();

            if (_userSettings != null)
            {
                Guid searchId;
                // If the stored id for this shell no longer exists, FirstOrDefault yields null and
                // nothing is selected, which leaves the execute command disabled.
                if (_userSettings.LastSelectedSavedQuickSearchIds != null && _userSettings.LastSelectedSavedQuickSearchIds.TryGetValue(_shellName, out searchId))
                {
                    SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames.FirstOrDefault(q => q.Id == searchId);
                }
            }
            else
            {
                // Without settings, the first real search is picked and the placeholder is
                // skipped; with no saved searches the result is null.
                SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames.FirstOrDefault(q => q.Id != Guid.Empty);
            }
        }

        public ObservableCollection<QueryHelper> SavedQuickSearchIdsAndNames
        {
            get { return _savedQuickSearchIdsAndNames; }
        }

        public QueryHelper SelectedSavedQuickSearchIdAndName
        {
            get { return _selectedSavedQuickSearchIdAndName; }
            set
            {
                Set(ref _selectedSavedQuickSearchIdAndName, value);
                _executeQuickSearchCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand OpenQuickSearchCommand
        {
            get
            {
                return _openQuickSearchCommand;
            }
        }

        public ICommand ExecuteQuickSearchCommand
        {
            get
            {
                return _executeQuickSearchCommand;
            }
        }
        public ICommand SelectedSavedQuickSearchChangedCommand
        {
            get
            {
                return _selectedSavedQuickSearchChangedCommand;
            }
        }
        
        public string QueryInputText
        {
            get { return _queryInputText; }
            set
            {
                // Set reports true only on an actual change, so the argument objects are rewritten
                // only then, and both receive the stored value.
                if (Set(ref _queryInputText, value))
                {

                    _openInitArgs.QueryInput = QueryInputText;
                    _executeInitArgs.QueryInput = QueryInputText;
                }
            }
        }

        /// <summary>
        /// Refreshes the combo box with the most recent list of saved quick searches.
        ///     Will go through the list of previsouly cached entries and collect any updated names.
        ///     Deleted entries are removed, new entries added.
        ///     The previously active selected if it exists will be placed at the top of the list.
        /// </summary>
        public void RefreshSavedQuickSearches()
        {
            Query currentQuery = null;

            // Grab the most up to date version of the query
            if (_selectedSavedQuickSearchIdAndName != null)
            {
                currentQuery = _qmbc.Get(_selectedSavedQuickSearchIdAndName.Id);
            }

            if (currentQuery != null)
            {
                // Update the selected saved quick search name
                _selectedSavedQuickSearchIdAndName.Name = currentQuery.Name;

                // Remove all but the currntly selected search
                foreach (var item in new List<QueryHelper>(_savedQuickSearchIdsAndNames))
                {
                    // Only the placeholder (Guid.Empty) and the selected item survive, so the list
                    // shrinks to those two and the bound selection object is never removed from
                    // under the combo box.
                    if (item.Id != Guid.Empty &&
                        item.Id != _selectedSavedQuickSearchIdAndName.Id)
                    {
                        _savedQuickSearchIdsAndNames.Remove(item);
                    }
                }

                // Iterate over the queries to find new entries
                var unsortedQueries = _qmbc.GetAllSearchQueryIdsAndNames(LogonAPI.Instance.CurrentlyLoggedInUserId).OrderBy(q => q.Name).ToList();

                // FindIndex gives -1 when the selected search is missing from the fresh list;
                // every index is then greater than -1, so all items are appended after the
                // selection.
                var indexOfOldElement = unsortedQueries.FindIndex(q => q.Id == _selectedSavedQuickSearchIdAndName.Id);

                // Items sorted before the selection are inserted at index + 1, just after the
                // placeholder, and later items are appended. Example: the list holds placeholder
                // and B, and the fresh list is A, B, D, so indexOfOldElement is 1. A goes to
                // position 1, B is skipped, and D is appended, giving placeholder, A, B, D.
                for (int index = 0; index < unsortedQueries.Count; index++)
                {
                    var item = unsortedQueries[index];
                    if (index < indexOfOldElement)
                    {
                        _savedQuickSearchIdsAndNames.Insert(index + 1, item);
                    }
                    else if (index > indexOfOldElement)
                    {
                        _savedQuickSearchIdsAndNames.Add(item);
                    }
                }
            }
            else
            {
                // The query was removed or never selected, recollect them all
                InitializeSavedQuickSearches();
            }
        }

        private void InitializeSavedQuickSearches()
        {
            // Replaces the collection instance instead of clearing it, so the property-changed
            // notification at the end is needed for bindings to pick up the new list.
            _savedQuickSearchIdsAndNames = new ObservableCollection<QueryHelper>();
            _savedQuickSearchIdsAndNames.Add(new QueryHelper(Guid.Empty, Resource.SearchGroup_ListItem_SavedSearches));

            var unsortedSavedQueryNames = _qmbc.GetAllSearchQueryIdsAndNames(LogonAPI.Instance.CurrentlyLoggedInUserId).OrderBy(q => q.Name);

            _savedQuickSearchIdsAndNames.AddRange(unsortedSavedQueryNames);

            OnPropertyChanged(() => SavedQuickSearchIdsAndNames);
        }

        private void OnSelectedSavedQuickSearchChanged(object parameter)
        {
            // Update the initializing arguments to keep them in sync with which quick search is selected
            if (parameter is QueryHelper)
            {
                QueryHelper helper = (QueryHelper)parameter;

                _openInitArgs.SelectedQueryId = helper.Id;
                _executeInitArgs.SelectedQueryId = helper.Id;

                if (_userSettings != null)
                {
                    if (_userSettings.LastSelectedSavedQuickSearchIds == null)
                    {
                        _userSettings.LastSelectedSavedQuickSearchIds = new LormeNix.Foundation.Utilities.Collections.XMLSerializableDictionary<string, Guid>();
                    }

                    // For a shell with no entry, FirstOrDefault over the dictionary returns a
                    // default pair with a null Key and a Guid.Empty Value; the Key check below
                    // relies on that to choose between overwrite and add.
                    var lastSelection = _userSettings.LastSelectedSavedQuickSearchIds.FirstOrDefault(kvp => kvp.Key == _shellName);

                    // Compares against the selected property rather than the command parameter, so
                    // this assumes the binding has already updated the selection. Example: with no
                    // entry yet and the placeholder selected, both sides are Guid.Empty, so
                    // nothing is stored.
                    if (lastSelection.Value != _selectedSavedQuickSearchIdAndName.Id)
                    {
                        //Overwrites the saved id
                        if (lastSelection.Key != null)
                        {
                            _userSettings.LastSelectedSavedQuickSearchIds[lastSelection.Key] = _selectedSavedQuickSearchIdAndName.Id;
                        }
                        else // adds the shell name
                        {
                            _userSettings.LastSelectedSavedQuickSearchIds.Add(_shellName, _selectedSavedQuickSearchIdAndName.Id);
                        }
                    }
                }
            }
        }

        private void QuickSearch(QuickSearchViewModelInitializeArguments initializeArguments)
        {
            // Copies the current settings object into the arguments on each run, so the dialog and
            // the new-window flag read it.
            if (_userSettings != null)
            {
                initializeArguments.UserSettings = _userSettings;
            }

            Query currentQuery = null;

            if (initializeArguments.PerformSearch)
            {
                // Only perform a search if the module is selected.
                if (initializeArguments.SelectedQueryId != null)
                {
                    currentQuery = _qmbc.Get(initializeArguments.SelectedQueryId.Value);
                    _qmbc.RefreshQuery(currentQuery, _syncManager);

                    if (currentQuery != null)
                    {
                        try
                        {
                            ParseXmlOutParameters parseXmlOutParameters;
                            // The stored query content is XML. It becomes a packet, the packet
                            // rebuilds XML with the typed input passed in, and that XML is parsed
                            // against the business object metadata into the query text that runs.
                            // The out parameters carry column details, including the enum columns
                            // used below.
                            QueryPacket queryPacket = MetadataParser.GetPacketFromXML(currentQuery.Content);
                            string query = MetadataParser.ParseXML(queryPacket.BuildXML(false, initializeArguments.QueryInput), currentQuery.BusinessObjectMetadata, true, out parseXmlOutParameters);
                            initializeArguments.SearchResults = _qmbc.ExecuteSearchAndProcessResults(query, parseXmlOutParameters);
                            initializeArguments.QueryPacket = queryPacket;

                            if (initializeArguments.SearchResults.Rows.Count == 1)
                            {
                                // If there is only one record and the query has an enum column convert the int from the database to the enum display name.
                                initializeArguments.SearchResults = QueryBuilderService.ConvertEnumData(initializeArguments.SearchResults, parseXmlOutParameters.EnumColumnsList);
                            }
                        }
                        catch (System.Xml.XmlException)
                        {
                            // A malformed stored query ends the command here without opening the
                            // dialog.
                            MessageBoxEx.ShowErrorMessage(Resource.QuickSearch_InvalidSearch);
                            return;
                        }
                        catch
                        {
                            // Other failures show the same message but continue below, with
                            // no SearchResults.
                            MessageBoxEx.ShowErrorMessage(Resource.QuickSearch_InvalidSearch);
                            initializeArguments.SearchResults = null;
                        }
                    }
                }
            }

            // Exactly one row skips the dialog and opens that entity; null results, zero rows or
            // several rows go to the dialog instead.
            if (initializeArguments.SearchResults != null && initializeArguments.SearchResults.Rows.Count == 1)
            {
                EntityKey entityKey = DataTableUtilities.GetEntityKey(initializeArguments.SearchResults.Rows[0]);
                if (entityKey != null)
                {
                    // The entity key's unique id and numeric id travel as a pair; the last
                    // argument is true only when settings exist and ask for a new window.
                    _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(entityKey.UniqueId, entityKey.Id), entityKey.TypeName, Guid.Empty, initializeArguments.UserSettings != null && initializeArguments.UserSettings.OpenSearchInNewWindow));
                }
            }
            else
            {
                _commonDialogService.ShowQuickSearchDialog(initializeArguments, _shellId);
            }
        }
    }
}
