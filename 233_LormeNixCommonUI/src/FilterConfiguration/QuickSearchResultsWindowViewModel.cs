/*
 * A view model behind the quick search results window. It lists the current user's saved searches,
 * runs the chosen one with the typed text, shows the resulting DataTable, and lets the user open a
 * row as an entity or preview its structure image. The constructor loads the saved searches and
 * builds the commands. Initialize then copies the packet, results, texts and user settings from
 * its arguments and picks the primary data source. Opening a row publishes OpenEntityEvent to the
 * associated shell and may request that this window close. One lazily created image window is
 * shared by the preview methods, and Cleanup writes the new-window choice back to the stored user
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Events;
using LormeNix.Common.SyncService;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// ViewModel for QuickSearchResultsWindow.
    /// </summary>
    public class QuickSearchResultsWindowViewModel : DeletableBaseViewModel, ICleanupable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonDialogService _commonDialogService;
        /// <summary>
        /// Shell that opened entities are sent to, passed in every OpenEntityEventArgs; _shellId is
        /// only exposed through ShellId.
        /// </summary>
        private readonly Guid _associatedShellId;
        private readonly Guid _shellId;
        private readonly IAdminSyncManager _syncManager;
        /// <summary>
        /// View over all business object metadata, filtered by feature suppression settings; its
        /// first visible item is the fallback data source in Initialize.
        /// </summary>
        private readonly ListCollectionView _primaryDataSource;
        private readonly ObservableCollection<DataRowView> _selectedRows;
        /// <summary>
        /// Built in the constructor from the user settings; the QueryInputText setter copies each
        /// new text into its QueryInput.
        /// </summary>
        private readonly QuickSearchViewModelInitializeArguments _executeInitArgs;
        /// <summary>
        /// Query manager used to list saved searches, load a query, refresh it and run the search.
        /// </summary>
        private readonly QueryManagerBC _qmbc;

        private readonly DelegateCommand<DataRowView> _openSelectedSearchResultCommand;
        private readonly DelegateCommand<DataRowView> _selectionChangedCommand;
        private readonly DelegateCommand<long?> _displayPreviewImageCommand;

        private readonly DelegateCommand _searchCommand;
        private readonly DelegateCommand _closeCommand;
        private QuickSearchViewModelInitializeArguments _quickSearchViewModelInitializeArguments;
        private ApplicationUserSettings _userSettings;
        private string _openInNewWindowText;
        private string _keepSearchResultsOpenText;
        private BusinessObjectMetadata _selectedPrimaryDataSource;

        private QueryHelper _selectedSavedQuickSearchIdAndName;
        private Query _clonedSelectedSavedQuickSearch;

        private bool _openResultInNewWindow;
        /// <summary>
        /// Null whenever no preview is open. DisplayPreviewImage creates it, and the window's
        /// Closed handler sets it back to null.
        /// </summary>
        private IImageWindow _imageWindow;
        private QuickSearchWindowMode _windowOperationMode;
        private string _messageWhenCloseCallerDialog;
        /// <summary>
        /// Set once the user confirms in OpenSingleSearchResultAndCloseCallerDialog mode and never
        /// reset, so it stays true for later opens in the same instance.
        /// </summary>
        private bool _closeCallerDialog;
        private QueryPacket _queryPacket;
        private DataTable _quickSearchResults;
        private bool _isCustomizationBehaviorEnabled;
        /// <summary>
        /// This initial collection is replaced by InitializeSavedQuickSearches during construction.
        /// </summary>
        private ObservableCollection<QueryHelper> _savedQuickSearchIdsAndNames = new ObservableCollection<QueryHelper>();
        private string _queryInputText;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickSearchResultsWindowViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">An <see cref="IEventAggregator"/>.</param>
        /// <param name="syncManager">An <see cref="IAdminSyncManager"/>.</param>
        /// <param name="commonDialogService"><see cref="ICommonDialogService"/> .</param>
        /// <param name="shellId">Id of the window.</param>
        /// <param name="associatedShellId">Associated window Id.</param>
        /// <param name="userSettings">user settings.</param>
        /// <param name="dependencies">Grouping of required dependencies</param>
        public QuickSearchResultsWindowViewModel(
            IEventAggregator eventAggregator,
            IAdminSyncManager syncManager,
            ICommonDialogService commonDialogService,
            Guid shellId,
            Guid associatedShellId,
            ApplicationUserSettings userSettings,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            this._qmbc = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
            this._eventAggregator = eventAggregator;
            this._commonDialogService = commonDialogService;
            this._shellId = shellId;
            this._associatedShellId = associatedShellId;
            this._syncManager = syncManager;
            this._primaryDataSource = MetadataHelper.GetAllBusinessObjectMetadata();
            // The filter hides business object types switched off by feature suppression; because
            // GetItemAt works on the filtered view, Initialize falls back to the first visible
            // type.
            this._primaryDataSource.Filter = new FeatureSuppressionSettingsHelper().FilterBusinessObjectTypes;
            this._selectedRows = new ObservableCollection<DataRowView>();
            this._isCustomizationBehaviorEnabled = true;
            this._userSettings = userSettings;

            // Only the user settings and the flag are supplied here; the packet, results and query
            // fields start out null.
            _executeInitArgs = new QuickSearchViewModelInitializeArguments(null, null, true, userSettings, null, null, null);
            // Must run after _qmbc is assigned above, because it loads the saved searches through
            // that manager.
            InitializeSavedQuickSearches();

            this._openSelectedSearchResultCommand = new DelegateCommand<DataRowView>(this.OpenSelectedSearchResult);
            this._selectionChangedCommand = new DelegateCommand<DataRowView>(this.SelectionChanged);
            this._displayPreviewImageCommand = new DelegateCommand<long?>(this.DisplayPreviewImage);

            this._searchCommand = new DelegateCommand(this.Search);
            this._closeCommand = new DelegateCommand(this.OnRequestClose);
        }

        #region dependencies injected though ViewExpressMediator

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="quickSearchViewModelInitializeArguments">The initialize arguments.</param>
        /// <param name="windowOperationMode">Gets the window operation mode.</param>
        /// <param name="messageWhenCloseCallerDialog">Tooltip message when close caller dialog.</param>
        public void Initialize(QuickSearchViewModelInitializeArguments quickSearchViewModelInitializeArguments, QuickSearchWindowMode windowOperationMode, string messageWhenCloseCallerDialog = "")
        {
            // The mode is stored before delegating, so OpenSelectedSearchResult later knows
            // whether to ask for confirmation; the message is the text of that confirmation.
            this.WindowOperationMode = windowOperationMode;
            _messageWhenCloseCallerDialog = messageWhenCloseCallerDialog;
            Initialize(quickSearchViewModelInitializeArguments);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the window title.
        /// </summary>
        /// <value>The window title.</value>
        public string WindowTitle
        {
            get
            {
                return Resource.QuickSearch_WindowTitle;
            }
        }

        /// <summary>
        /// Gets the shell id.
        /// </summary>
        /// <value>The shell id.</value>
        public Guid ShellId
        {
            get
            {
                return _shellId;
            }
        }
        
        public ApplicationUserSettings UserSettings
        {
            get
            {
                return _userSettings;
            }
            set
            {
                // Only when the settings reference changes to a non-null object is the checkbox
                // seeded from the stored OpenSearchInNewWindow; assigning null leaves
                // OpenResultInNewWindow as it was.
                if (SetObject(ref _userSettings, value, "UserSettings"))
                {
                    if (_userSettings != null)
                    {
                        this.OpenResultInNewWindow = _userSettings.OpenSearchInNewWindow;
                    }
                }
            }
        }

        public bool OpenResultInNewWindow
        {
            get
            {
                return _openResultInNewWindow;
            }
            set
            {
                this.Set(ref _openResultInNewWindow, value, "OpenResultInNewWindow");
            }
        }

        public string KeepSearchResultsOpenText
        {
            get
            {
                return _keepSearchResultsOpenText;
            }
            private set
            {
                this.Set(ref _keepSearchResultsOpenText, value, "KeepSearchResultsOpenText");
            }
        }

        public BusinessObjectMetadata SelectedPrimaryDataSource
        {
            get
            {
                return this._selectedPrimaryDataSource;
            }
            set
            {
                SetObject(ref this._selectedPrimaryDataSource, value, "SelectedPrimaryDataSource");
            }
        }

        public QuickSearchWindowMode WindowOperationMode
        {
            get
            {
                return _windowOperationMode;
            }
            private set
            {
                this.SetProperty(ref _windowOperationMode, value, "WindowOperationMode");
            }
        }

        public bool KeepSearchResultsOpen
        {
            get
            {
                // Reads and writes go straight to the settings object and raise no change
                // notification. With no settings, reads return false and writes are dropped.
                return _userSettings != null ? _userSettings.KeepSearchResultsOpen : false;
            }
            set
            {
                if (_userSettings != null)
                {
                    _userSettings.KeepSearchResultsOpen = value;
                }
            }
        }
        /// <summary>
        /// Gets the open in new window text.
        /// </summary>
        /// <value>The open in new window text.</value>
        public string OpenInNewWindowText
        {
            get
            {
                return _openInNewWindowText;
            }
            private set
            {
                this.Set(ref _openInNewWindowText, value, "OpenInNewWindowText");
            }
        }

        public QueryPacket QueryPacket
        {
            get
            {
                return _queryPacket;
            }
            private set
            {
                this.Set(ref _queryPacket, value, "QueryPacket");
            }
        }

        public DataTable QuickSearchResults
        {
            get { return _quickSearchResults; }
            private set
            {
                SetObject(ref _quickSearchResults, value, "QuickSearchResults");
            }
        }

        public ObservableCollection<QueryHelper> SavedQuickSearchIdsAndNames
        {
            get
            {
                return this._savedQuickSearchIdsAndNames;
            }
        }

        public QueryHelper SelectedSavedQuickSearchIdAndName
        {
            get
            {
                return _selectedSavedQuickSearchIdAndName;
            }
            set
            {
                // Reference comparison; Initialize writes the backing field directly, so a
                // selection restored there raises no notification.
                if (value != _selectedSavedQuickSearchIdAndName)
                {
                    _selectedSavedQuickSearchIdAndName = value;
                    this.OnPropertyChanged(() => SelectedSavedQuickSearchIdAndName);
                }
            }
        }

        public Query ClonedSelectedSavedQuickSearch
        {
            get
            {
                return this._clonedSelectedSavedQuickSearch;
            }
            private set
            {
                if (this._clonedSelectedSavedQuickSearch != value)
                {
                    _clonedSelectedSavedQuickSearch = value;
                    this.OnPropertyChanged(() => ClonedSelectedSavedQuickSearch);
                }
            }
        }
        
        public ObservableCollection<DataRowView> SelectedRows 
        {
            get
            {
                return _selectedRows;
            }
        }

        public bool IsCustomizationBehaviorEnabled
        {
            get
            {
                return _isCustomizationBehaviorEnabled;
            }
            set
            {
                Set(ref _isCustomizationBehaviorEnabled, value, "IsCustomizationBehaviorEnabled");
            }
        }

        public string QueryInputText
        {
            get
            {
                return _queryInputText;
            }
            set
            {
                if (Set(ref _queryInputText, value, "QueryInputText"))
                {
                    _executeInitArgs.QueryInput = QueryInputText;
                }
            }
        }

        public ICommand OpenSelectedSearchResultCommand
        {
            get
            {
                return _openSelectedSearchResultCommand;
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand;
            }
        }

        public ICommand DisplayPreviewImageCommand
        {
            get
            {
                return _displayPreviewImageCommand;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// A null argument is ignored entirely, and the view model keeps its previous state.
        /// </summary>
        public void Initialize(QuickSearchViewModelInitializeArguments quickSearchViewModelInitializeArguments)
        {
            if (quickSearchViewModelInitializeArguments != null)
            {
                _quickSearchViewModelInitializeArguments = quickSearchViewModelInitializeArguments;

                // Goes through the property rather than the field, so OpenResultInNewWindow is
                // seeded from the stored settings.
                UserSettings = _quickSearchViewModelInitializeArguments.UserSettings;

                if (_quickSearchViewModelInitializeArguments.SelectedQueryId != null)
                {
                    Guid queryUniqueId = _quickSearchViewModelInitializeArguments.SelectedQueryId.GetValueOrDefault();
                    // FirstOrDefault yields null when the id is not in the loaded list, which
                    // leaves nothing selected.
                    _selectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames.FirstOrDefault(s => s.Id == queryUniqueId);
                }

                this.Mode = LormeNix.Foundation.UI.ViewModel.Mode.View;
                QueryPacket = _quickSearchViewModelInitializeArguments.QueryPacket;
                QuickSearchResults = _quickSearchViewModelInitializeArguments.SearchResults;
                this.OpenInNewWindowText = _quickSearchViewModelInitializeArguments.OpenResultInNewWindowText;
                this.KeepSearchResultsOpenText = _quickSearchViewModelInitializeArguments.KeepSearchResultsOpenText;

                Query query = null;
                if (_quickSearchViewModelInitializeArguments.SelectedQueryId != null)
                {
                    // Loaded only to learn the query's data source; if the lookup yields null, the
                    // fallback below is used.
                    query = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().Get(_quickSearchViewModelInitializeArguments.SelectedQueryId.Value);
                }

                // The fallback needs at least one business object type to pass the feature
                // suppression filter, since GetItemAt(0) on an empty view throws.
                this.SelectedPrimaryDataSource = query != null ? query.BusinessObjectMetadata : (BusinessObjectMetadata)this._primaryDataSource.GetItemAt(0);
            }
        }

        #endregion

        #region ICleanupable Members

        public void Cleanup()
        {
            // Settings are saved before the preview window is closed; both are skipped internally
            // when there is nothing to act on.
            SaveUserSettings();
            CloseImageWindow();
        }

        #endregion

        private void InitializeSavedQuickSearches()
        {
            _savedQuickSearchIdsAndNames = new ObservableCollection<QueryHelper>();
            // The first entry is a heading item with Guid.Empty, followed by the user's saved
            // queries sorted by name.
            _savedQuickSearchIdsAndNames.Add(new QueryHelper(Guid.Empty, Resource.SearchGroup_ListItem_SavedSearches));
            _savedQuickSearchIdsAndNames.AddRange(_qmbc.GetAllSearchQueryIdsAndNames(LogonAPI.Instance.CurrentlyLoggedInUserId).OrderBy(q => q.Name));
            // The collection instance is replaced rather than cleared, so bindings must be told to
            // read SavedQuickSearchIdsAndNames again.
            OnPropertyChanged(() => SavedQuickSearchIdsAndNames);
        }

        private void SaveUserSettings()
        {
            if (_userSettings != null)
            {
                // The serializer is matched to the runtime type of the settings object, which may
                // be a subclass of ApplicationUserSettings.
                XmlSerializer xmlSerializer = XmlSerializerCache.Get(typeof(ApplicationUserSettings), _userSettings.GetType());
                // The stored settings are reloaded so that only OpenSearchInNewWindow is changed
                // from this window. The reloaded object then replaces _userSettings, so any
                // in-memory values on the old object are not written.
                _userSettings = UserSettingsManagerBC.Get(_userSettings.ApplicationUserSettingsId, xmlSerializer) as ApplicationUserSettings;
                // In single project window mode, opening in a new window is always stored as
                // false, whatever the checkbox shows.
                if (_userSettings.SingleProjectWindow)
                {
                    _userSettings.OpenSearchInNewWindow = false;
                }
                else
                {
                    _userSettings.OpenSearchInNewWindow = OpenResultInNewWindow;
                }
                // UserSettings now returns the reloaded object, so the same id is written back.
                UserSettingsManagerBC.Update(UserSettings.ApplicationUserSettingsId, _userSettings, xmlSerializer);
            }
        }

        private void OpenSelectedSearchResult(DataRowView selectedRow)
        {
            // In this mode the caller's dialog will be closed, so the user must first confirm;
            // Cancel or No returns before anything is opened.
            if (WindowOperationMode == QuickSearchWindowMode.OpenSingleSearchResultAndCloseCallerDialog)
            {
                Foundation.UI.Controls.MessageBoxEx.ResultValue result = Foundation.UI.Controls.MessageBoxEx.ShowConfirmationMessage(_messageWhenCloseCallerDialog);
                if (result == Foundation.UI.Controls.MessageBoxEx.ResultValue.Cancel ||
                    result == Foundation.UI.Controls.MessageBoxEx.ResultValue.No)
                {
                    return;
                }

                _closeCallerDialog = true;
            }

            // A null key means the row carries no entity key; then nothing is published.
            BusinessManagers.FilterConfiguration.EntityKey key = DataTableUtilities.GetEntityKey(selectedRow.Row, null);
            if (key != null)
            {
                // The preview is closed before the entity is opened.
                CloseImageWindow();

                // The event carries the entity's unique id and database id, its type name, the
                // target shell and the new-window choice.
                _eventAggregator.GetEvent<OpenEntityEvent>().Publish(
                    new OpenEntityEventArgs(new KeyValuePair<Guid, long>(key.UniqueId, key.Id), key.TypeName, _associatedShellId, OpenResultInNewWindow, false));
            }

            // For example, in close-caller mode with a confirmed row that has no key, the window
            // still closes. In normal mode the same row leaves it open. KeepSearchResultsOpen
            // overrides both cases.
            if (_closeCallerDialog || key != null)
            {
                if (!KeepSearchResultsOpen)
                {
                    this.OnRequestClose(true);
                }
            }

        }

        private void SelectionChanged(DataRowView selectedRow)
        {
            // Only updates a preview that is already open; changing the selection never opens one.
            if (_imageWindow != null && selectedRow != null)
            {
                // The structure column is found by the property metadata id attached to each
                // column, not by the column name.
                DataColumn strModelIdColumn = selectedRow.Row.Table.Columns.Cast<DataColumn>().FirstOrDefault(dc => DataTableUtilities.GetPropertyMetadata(dc).Id == Metadata.StructureBusinessPropertyModelId);

                if (strModelIdColumn != null)
                {
                    // Field<long?> gives null for a DBNull cell, and that null is passed on as the
                    // structure id.
                    DisplayPreviewImage(selectedRow.Row.Field<long?>(strModelIdColumn));
                }
            }
        }

        private void DisplayPreviewImage(long? structureDbId)
        {
            if (_imageWindow == null)
            {
                // Created lazily on first use. The Closed handler clears the field, so the next
                // preview creates a fresh window instead of reusing a closed one.
                _imageWindow = _commonDialogService.CreateImageWindow();
                _imageWindow.Closed += (object sender, EventArgs args) => { _imageWindow = null; };
                _imageWindow.Show();
            }

            // Reaches the preview control through ImageWindow, which only forwards a changed
            // value.
            _imageWindow.StructureDbId = structureDbId;
         
        }

        private void CloseImageWindow()
        {
            if (_imageWindow != null)
            {
                // The field is not cleared here; the Closed handler attached in
                // DisplayPreviewImage does that.
                _imageWindow.Close();
            }
        }

        private void Search()
        {
            Query query = null;
            // With no saved search selected, Search does nothing.
            if (SelectedSavedQuickSearchIdAndName != null)
            {
                query = this._qmbc.Get(SelectedSavedQuickSearchIdAndName.Id);

                // The refresh runs before the null check and outside the try block, so exceptions
                // from Get or RefreshQuery are not caught here.
                _qmbc.RefreshQuery(query, _syncManager);

                if (query != null)
                {
                    try
                    {
                        // The stored query XML is turned back into a packet, and the packet is
                        // rebuilt with QueryInputText before parsing for the query's data source.
                        QueryPacket queryPacket = MetadataParser.GetPacketFromXML(query.Content);
                        ParseXmlOutParameters parseXmlOutParameters;
                        string xml = MetadataParser.ParseXML(queryPacket.BuildXML(false, QueryInputText), query.BusinessObjectMetadata, true, out parseXmlOutParameters, true);

                        // Set new primary datasource if query data source has changed
                        if (query.BusinessObjectMetadata != SelectedPrimaryDataSource)
                        {
                            // Keeps the shown data source in step with the executed query when a
                            // saved search targets a different business object type.
                            this.SelectedPrimaryDataSource = query.BusinessObjectMetadata; 
                        }

                        QueryPacket = queryPacket;
                        // The packet is published before the results, and both replace whatever
                        // Initialize supplied.
                        QuickSearchResults = _qmbc.ExecuteSearchAndProcessResults(xml, parseXmlOutParameters); 

                        if (QuickSearchResults.Rows.Count == 1)
                        {
                            // Enum columns are converted only when there is exactly one row; with
                            // zero or several rows the table is shown as returned.
                            QueryBuilderService.ConvertEnumData(QuickSearchResults, parseXmlOutParameters.EnumColumnsList);
                        }
                    }
                    catch (XmlException)
                    {
                        // Malformed XML and any other failure during parsing or execution end in
                        // the same invalid-search message, and the previous results stay in place.
                        MessageBoxEx.ShowErrorMessage(Resource.QuickSearch_InvalidSearch);
                    }
                    catch (Exception)
                    {
                        MessageBoxEx.ShowErrorMessage(Resource.QuickSearch_InvalidSearch);
                    }
                }
            }
        }

    }
}
