using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using System.Windows.Input;
using System.ComponentModel;
using System.Data;
using LormeNix.Common.UI.Events;
using System.Collections.Generic;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using System.Windows.Interactivity;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using DevExpress.Xpf.Core;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System.Xml.Linq;
using LormeNix.Common.BusinessEntities.SecurityLogic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.SyncService;

namespace LormeNix.Common.UI.FilterConfiguration
{
  public class QuickSearchWindowViewModel : DeletableBaseViewModel, ISaveAsable, ICleanupable
  {
    private readonly ICommonDialogService _commonDialogService;
    private readonly IEventAggregator _eventAggregator;
    private readonly IAdminSyncManager _syncManager;
    private readonly Guid _shellId;
    private readonly Guid _associatedShellId;
    private readonly DelegateCommand _newCommand;
    private readonly DelegateCommand _saveAsCommand;
    private readonly DelegateCommand _searchNameChangedCommand;
    private readonly DelegateCommand _searchCommand;
    private readonly DelegateCommand<DataRowView> _openSelectedSearchResultCommand;
    private readonly DelegateCommand _closeCommand;
    private readonly DelegateCommand _okCommand;
    private readonly DelegateCommand _cancelCommand;
    private readonly DelegateCommand _saveQuickSearchCommand;
    private readonly DelegateCommand<long?> _displayPreviewImageCommand;
    private readonly DelegateCommand<DataRowView> _selectionChangedCommand;
    private readonly ObservableCollection<DataRowView> _selectedRows = new ObservableCollection<DataRowView>();
    private readonly ObservableCollection<QueryHelper> _savedQuickSearchIdsAndNames = new ObservableCollection<QueryHelper>();
    private readonly ListCollectionView _primaryDataSource;
    private readonly bool _canModify;
    private string _softLockingText;
    private QuickSearchViewModelInitializeArguments _quickSearchViewModelInitializeArguments;
    private bool _isInitializing;
    private BusinessObjectMetadata _selectedPrimaryDataSource;
    private QueryHelper _selectedSavedQuickSearchIdAndName;
    private Query _selectedSavedQuickSearch;
    private Query _clonedSelectedSavedQuickSearch;
    private DataTable _quickSearchResults;
    private QuickSearchWindowMode _windowOperationMode;
    private bool _isPrivateEnabled = true;
    private string _openInNewWindowText;
    private string _keepSearchResultsOpenText;
    private bool _openResultInNewWindow;
    private ApplicationUserSettings _userSettings;
    private bool _isNameFocused;
    private IImageWindow _imageWindow;
    private EntityLock _entityLock;
    private QueryPacket _queryPacket;
    private bool _showResultOnly;
    private bool _closeCallerDialog;
    private String _messageWhenCloseCallerDialog;
    private bool _isCustomizationBehaviorEnabled;
    
    /// <summary>
    /// Raised when the query properties need to be updated.
    /// </summary>
    public event EventHandler RequestQueryPropertiesUpdate;

    public QuickSearchWindowViewModel(IEventAggregator eventAggregator, IAdminSyncManager syncManager, ICommonDialogService commonDialogService, Guid shellId, Guid associatedShellId, SavableViewModelDependencies dependencies)
      : base(dependencies)
    {
      // Without the modify privilege the user can neither set the Private option nor save or
      // delete public searches.
      _canModify = LormeNix.Common.SecurityLogic.SecurityLogicAPI.GetCurrentUserPrivilege(LormeNix.Common.BusinessEntities.SecurityLogic.CommonPermission.CustomQueryPublicSearch).HasFlag(Privilege.Update);
      _isPrivateEnabled = _canModify;
      _commonDialogService = commonDialogService;
      _syncManager = syncManager;
      _eventAggregator = eventAggregator;
      _shellId = shellId;
      _associatedShellId = associatedShellId;

      #region DelegateCommands
      _newCommand = new DelegateCommand(New);
      _saveAsCommand = new DelegateCommand(SaveAs, () => _clonedSelectedSavedQuickSearch != null);
      _searchNameChangedCommand = new DelegateCommand(SearchNameChanged);
      _searchCommand = new DelegateCommand(Search);
      _openSelectedSearchResultCommand = new DelegateCommand<DataRowView>(OpenSelectedSearchResult);
      _closeCommand = new DelegateCommand(OnRequestClose);
      _okCommand = new DelegateCommand(() => OnRequestClose(true));
      _cancelCommand = new DelegateCommand(Cancel);
      _displayPreviewImageCommand = new DelegateCommand<long?>(DisplayPreviewImage);
      _selectionChangedCommand = new DelegateCommand<DataRowView>(SelectionChanged);
      // Saving needs either the modify privilege or a selected search that is not public, and in
      // both cases the base CanSave as well.
      _saveQuickSearchCommand = new DelegateCommand(() => Save(), () => (_canModify || _selectedSavedQuickSearch != null && !_selectedSavedQuickSearch.IsPublic) && CanSave());
      _windowOperationMode = QuickSearchWindowMode.OpenSingleSearchResult;
      #endregion

      _primaryDataSource = MetadataHelper.GetAllBusinessObjectMetadata();
      
      var featureSuppressionChecker = new FeatureSuppressionSettingsHelper();
      // Hides record types suppressed by the feature settings.
      _primaryDataSource.Filter = featureSuppressionChecker.FilterBusinessObjectTypes;

      _isCustomizationBehaviorEnabled = true;
    }

    #region Bindable Properties

    public bool CloseCallerDialog
    {
      get
      {
        return _closeCallerDialog;
      }
    }

    public ICommand SaveQuickSearchCommand => _saveQuickSearchCommand;

    public Guid ShellId => _shellId;

    /// <summary>
    /// Gets the entity lock.
    /// </summary>
    public EntityLock EntityLock
    {
      get
      {
        return _entityLock;
      }

      // A new lock gets the PropertyChanged handler. UnLock detaches it before setting the value
      // to null, so the handler is never left attached to a released lock.
      private set
      {
        if (value != _entityLock)
        {
          _entityLock = value;

          if (_entityLock != null)
          {
            _entityLock.PropertyChanged += OnEntityLockPropertyChanged;
          }

          OnEntityLockChanged();
          OnPropertyChanged(() => EntityLock);
        }
      }
    }

    /// <summary>
    /// Provides bindable property for Private Check box on query editor view.
    /// </summary>
    public bool IsPrivateEnabled
    {
      get { return _isPrivateEnabled; }
      private set
      {
        Set(ref _isPrivateEnabled, value);
      }
    }

    /// <summary>
    /// Provides a bindable property for the window title.
    /// </summary>
    public string WindowTitle
    {
      get
      {
        // Padding keeps the lock message separated from the title by a fixed-width gap.
        return Resource.QuickSearch_WindowTitle.PadRight(30) + _softLockingText;
      }
    }

    /// <summary>
    /// Provides a bindable property of list of business objects to search.
    /// </summary>
    public ListCollectionView PrimaryDataSource
    {
      get { return _primaryDataSource; }
    }

    /// <summary>
    /// Provides a bindable property for the selected business object to search.
    /// </summary>
    public BusinessObjectMetadata SelectedPrimaryDataSource
    {
      get
      {
        return _selectedPrimaryDataSource;
      }

      set
      {
        if (SetObject(ref _selectedPrimaryDataSource, value))
        {
          SelectedPrimaryDataSourceChanged();
        }
      }
    }

    /// <summary>
    /// Provides a bindable property for the list of saved quick searches
    /// </summary>
    public ObservableCollection<QueryHelper> SavedQuickSearchIdsAndNames
    {
      get
      {
        return _savedQuickSearchIdsAndNames;
      }
    }

    /// <summary>
    /// Provides a bindable property for the selected quick search
    /// </summary>
    public QueryHelper SelectedSavedQuickSearchIdAndName
    {
      get
      {
        return _selectedSavedQuickSearchIdAndName;
      }

      set
      {
        if (value != _selectedSavedQuickSearchIdAndName)
        {
          _selectedSavedQuickSearchIdAndName = value;
          SelectedSavedQuickSearchChanged();
          OnPropertyChanged(() => SelectedSavedQuickSearchIdAndName);
          _deleteCommand.RaiseCanExecuteChanged();
          _saveQuickSearchCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Provides a bindable property for the selected Query
    /// </summary>
    public Query SelectedSavedQuickSearch
    {
      get
      {
        return _selectedSavedQuickSearch;
      }
    }

    /// <summary>
    /// Provides a bindable property for cloned Query
    /// </summary>
    public Query ClonedSelectedSavedQuickSearch
    {
      get
      {
        return _clonedSelectedSavedQuickSearch;
      }

      private set
      {
        if (_clonedSelectedSavedQuickSearch != value)
        {
          _clonedSelectedSavedQuickSearch = value;
          // Private can be toggled only by users with the modify privilege, and only on their own
          // query. A null clone disables it.
          IsPrivateEnabled = _canModify && _clonedSelectedSavedQuickSearch != null && _clonedSelectedSavedQuickSearch.UserId.GetValueOrDefault().Equals(LogonAPI.Instance.CurrentlyLoggedInUserId);
          OnPropertyChanged(() => ClonedSelectedSavedQuickSearch);
          _saveAsCommand.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Provides a bindable property for the quick search results
    /// </summary>
    public DataTable QuickSearchResults
    {
      get
      {
        return _quickSearchResults;
      }

      private set
      {
        SetObject(ref _quickSearchResults, value);
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for new quick search
    /// </summary>
    public ICommand NewCommand
    {
      get
      {
        return _newCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for saving as quick searches
    /// </summary>
    public ICommand SaveAsCommand
    {
      get
      {
        return _saveAsCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for quick search name changed
    /// </summary>
    public ICommand SearchNameChangedCommand
    {
      get
      {
        return _searchNameChangedCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for quick search command
    /// </summary>
    public ICommand SearchCommand
    {
      get
      {
        return _searchCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for open selected search result command
    /// </summary>
    public ICommand OpenSelectedSearchResultCommand
    {
      get
      {
        return _openSelectedSearchResultCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for close command
    /// </summary>
    public ICommand CloseCommand
    {
      get
      {
        return _closeCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for ok command
    /// </summary>
    public ICommand OkCommand
    {
      get
      {
        return _okCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for cancel command
    /// </summary>
    public ICommand CancelCommand
    {
      get
      {
        return _cancelCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for display preview image command
    /// </summary>
    public ICommand DisplayPreviewImageCommand
    {
      get
      {
        return _displayPreviewImageCommand;
      }
    }

    /// <summary>
    /// Provides a bindable DelegateCommand for SelectionChanged command
    /// </summary>
    public ICommand SelectionChangedCommand
    {
      get
      {
        return _selectionChangedCommand;
      }
    }

    /// <summary>
    /// Provides a bindable property for the window operation mode
    /// </summary>
    public QuickSearchWindowMode WindowOperationMode
    {
      get
      {
        return _windowOperationMode;
      }

      private set
      {
        SetProperty(ref _windowOperationMode, value);
      }
    }
    
    /// <summary>
    /// Provides a bindable property for the query packet.
    /// </summary>
    public QueryPacket QueryPacket
    {
      get { return _queryPacket; }
      private set { Set(ref _queryPacket, value); }
    }

    /// <summary>
    /// Provides a bindable property for the perform search. 
    /// </summary>
    public bool PerformSearch
    {
      get
      {
        return _quickSearchViewModelInitializeArguments.PerformSearch;
      }
    }

    /// <summary>
    /// Provides a bindable property to open the search result in new window or current window. 
    /// </summary>
    public bool OpenResultInNewWindow
    {
      get
      {
        return _openResultInNewWindow;
      }

      set
      {
        Set(ref _openResultInNewWindow, value);
      }
    }

    /// <summary>
    /// Reads and writes go straight to the user settings. Without settings the value reads as false
    /// and writes are dropped.
    /// </summary>
    public bool KeepSearchResultsOpen
    {
      get
      {
        if (_userSettings == null)
        {
          return false;
        }

        return _userSettings.KeepSearchResultsOpen;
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
    /// Provides a bindable property to the text for open result in new window option. 
    /// </summary>
    public string OpenInNewWindowText
    {
      get
      {
        return _openInNewWindowText;
      }

      private set
      {
        Set(ref _openInNewWindowText, value);
      }
    }

    /// <summary>
    /// Provides a bindable property to the text for the keep search results open option.
    /// </summary>
    public string KeepSearchResultsOpenText
    {
      get
      {
        return _keepSearchResultsOpenText;
      }

      private set
      {
        Set(ref _keepSearchResultsOpenText, value);
      }
    }

    /// <summary>
    /// Gets or sets a value that indicates the current User Settings.
    /// </summary>
    public ApplicationUserSettings UserSettings
    {
      get
      {
        return _userSettings;
      }

      // Setting new settings copies their OpenSearchInNewWindow into OpenResultInNewWindow. A null
      // value leaves that option unchanged.
      set
      {
        if (SetObject(ref _userSettings, value))
        {
          if (_userSettings != null)
          {
            OpenResultInNewWindow = _userSettings.OpenSearchInNewWindow;
          }
        }
      }
    }

    public ICommonDialogService CommonDialogService
    {
      get { return _commonDialogService; }
    }

    public bool IsNameFocused
    {
      get
      {
        return _isNameFocused;
      }

      set
      {
        Set(ref _isNameFocused, value);
      }
    }

    public ObservableCollection<DataRowView> SelectedRows
    {
      get { return _selectedRows; }
    }

    /// <summary>
    /// Determines whether or not the Search Results ToggleButton and Properties TabControl are visible.
    /// Set during design mode to only show the search results view.
    /// </summary>
    public bool ShowResultOnly
    {
      get
      {
        return _showResultOnly;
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
        Set(ref _isCustomizationBehaviorEnabled, value);
      }
    }

    #endregion

    #region Public methods    
    /// <summary>
    /// Method for initializing from arguments that contain the preselected metadata, query, search result and query input for this view model
    /// </summary>
    /// <param name="quickSearchViewModelInitializeArguments">quickSearchViewModelInitializeArguments</param>
    public void Initialize(QuickSearchViewModelInitializeArguments quickSearchViewModelInitializeArguments)
    {
      // With a null argument nothing happens and the arguments field stays null, so PerformSearch
      // would then throw.
      if (quickSearchViewModelInitializeArguments != null)
      {
        _isInitializing = true;
        _quickSearchViewModelInitializeArguments = quickSearchViewModelInitializeArguments;
        UserSettings = _quickSearchViewModelInitializeArguments.UserSettings;
        Mode = Mode.Edit;
        OpenInNewWindowText = _quickSearchViewModelInitializeArguments.OpenResultInNewWindowText;
        KeepSearchResultsOpenText = _quickSearchViewModelInitializeArguments.KeepSearchResultsOpenText;

        // With no query id but a record type supplied, the window shows only the given results.
        // The backing field is set directly so SelectedPrimaryDataSourceChanged does not reload
        // the saved searches.
        if (!quickSearchViewModelInitializeArguments.SelectedQueryId.HasValue && quickSearchViewModelInitializeArguments.PrimaryDatasource != null)
        {
          _showResultOnly = true;
          QueryPacket = quickSearchViewModelInitializeArguments.QueryPacket;
          _selectedPrimaryDataSource = quickSearchViewModelInitializeArguments.PrimaryDatasource;
          QuickSearchResults = _quickSearchViewModelInitializeArguments.SearchResults;
        }
        else
        {
          Query primaryQuery = null;

          if (_quickSearchViewModelInitializeArguments.SelectedQueryId.HasValue)
          {
            primaryQuery = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().Get(_quickSearchViewModelInitializeArguments.SelectedQueryId.Value, null, safe: false);
          }

          if (primaryQuery != null)
          {
            SelectedPrimaryDataSource = primaryQuery.BusinessObjectMetadata;
          }
          else
          {
            // Falls back to the first record type in the view's current order. This requires the
            // view to contain at least one item.
            SelectedPrimaryDataSource = (BusinessObjectMetadata)_primaryDataSource.GetItemAt(0);
          }
        }
      }
    }
    /// <summary>
    /// To show Caller dialog on BandManage and Compare_to_bench_marks tool
    /// </summary>
    public void Initialize(QuickSearchViewModelInitializeArguments quickSearchViewModelInitializeArguments, QuickSearchWindowMode windowOperationMode, string messageWhenCloseCallerDialog = "", bool isCustomizationBehaviorEnabled = true)
    {
      // The mode and message have to be set before the core Initialize, which can already trigger
      // selection logic.
      WindowOperationMode = windowOperationMode;
      _messageWhenCloseCallerDialog = messageWhenCloseCallerDialog;
      Initialize(quickSearchViewModelInitializeArguments);
      // Assigns the backing field directly, so no change notification is raised for this value.
      _isCustomizationBehaviorEnabled = isCustomizationBehaviorEnabled;
    }
    #endregion

    #region ICleanupable Required Methods
    /// <summary>
    /// Order matters: the lock is released first, then the settings are saved, then the image
    /// window is closed.
    /// </summary>
    public void Cleanup()
    {
      UnLock();
      SaveUserSettings();
      CloseImageWindow();
    }
    #endregion

    #region ISaveAsable Required Methods

    /// <summary>
    /// Gets the SaveAs object.
    /// </summary>
    /// <returns>The SaveAs object (a cloned Query).</returns>
    public object GetSaveAsObject()
    {
      // The clone gets a fresh id and the current user as owner, so Save As never overwrites the
      // source.
      var query = (Query)((Query)GetModel()).Clone();
      query.Id = Guid.NewGuid();
      query.UserId = LogonAPI.Instance.CurrentlyLoggedInUserId;
      return query;
    }

    /// <summary>
    /// Refreshes the UI after a save as operation.
    /// </summary>
    /// <param name="model">the save as model</param>
    public void RefreshAfterSaveAs(object model)
    {
      var query = model as Query;

      // Any model that is not a Query is ignored.
      if (query != null)
      {
        var query_helper = new QueryHelper(query.Id, query.Name);
        _savedQuickSearchIdsAndNames.Add(query_helper);
        SelectedSavedQuickSearchIdAndName = query_helper;
      }
    }
    #endregion
    
    #region Protected Methods

    /// <summary>
    /// Evaluates if delete can be executed.
    /// </summary>
    /// <returns>True if delete can be executed, false otherwise.</returns>
    protected override bool CanDelete()
    {
      return (_canModify || _selectedSavedQuickSearch != null && !_selectedSavedQuickSearch.IsPublic) && base.CanDelete();
    }

    /// <summary>
    /// Gets the business object that applies to this view model
    /// </summary>
    /// <returns>The business object view model</returns>
    protected override object GetModel()
    {
      // Subscribers push their pending UI edits into the packet before its XML is built.
      RequestQueryPropertiesUpdate.RaiseEvent(this, EventArgs.Empty);

      if (_clonedSelectedSavedQuickSearch != null)
      {
        // Assumes the query packet is set whenever a clone exists, since the clone's content is
        // rebuilt from it.
        _clonedSelectedSavedQuickSearch.Content = _queryPacket.BuildXML(true);
      }

      return _clonedSelectedSavedQuickSearch;
    }


    /// <summary>
    /// Processes the results of performing a save operation.
    /// </summary>
    /// <param name="resultInfo">The result of the save operation.</param>
    protected override void PostSave(ResultInfo resultInfo)
    {
      // A successfully added search gets its edit lock here. Existing searches are locked when
      // they are selected.
      if (!resultInfo.HasError && Mode == Mode.AddNew)
      {
        Lock(this.SelectedSavedQuickSearch);
      }

      base.PostSave(resultInfo);
    }

    /// <summary>
    /// Processes the results of performing a delete operation.
    /// </summary>
    /// <param name="resultInfo">The result of the delete operation.</param>
    protected override void PostDelete(ResultInfo resultInfo)
    {
      if (!resultInfo.HasError)
      {
          RefreshAfterDelete();
      }

      base.PostDelete(resultInfo);
    }
    #endregion

    #region Private methods

    private void Lock(Query model)
    {
      EntityLock = LockHelper.LockEntity(model.Id, ShellId.ToString());
      Refresh();
    }

    /// <summary>
    /// The query is reloaded only while this instance holds the edit lock. If the query has
    /// disappeared after the reload, it was deleted by another client.
    /// </summary>
    private void Refresh()
    {
      if (EntityLock.IsEditLock)
      {
        QueryManagerBC searchManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
        searchManagerBC.RefreshQuery(this._selectedSavedQuickSearch, _syncManager);

        if (searchManagerBC.Get(_selectedSavedQuickSearch.Id, null, safe: false) == null)
        {
          // if it doesn't exist after refresh, deleted project search from another client
          RefreshAfterDelete();
        }
      }
    }

    /// <summary>
    /// Without an edit lock, the title shows who holds the lock. With the edit lock, or with no
    /// lock at all, the title text is cleared.
    /// </summary>
    private void DisplaySoftLockingMessage()
    {
      if (_entityLock != null && !_entityLock.IsEditLock)
      {
        _softLockingText = string.Format(Resource.QuickSearch_LockMessage, EntityLock.LockInfo);
      }
      else
      {
        _softLockingText = string.Empty;
      }

      this.OnPropertyChanged(() => this.WindowTitle);
    }

    private void UnLock()
    {
      if (_entityLock != null)
      {
        _entityLock.PropertyChanged -= OnEntityLockPropertyChanged;
        LockHelper.UnlockEntity(_entityLock);
        EntityLock = null;
      }
    }

    private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Reacts only to changes of LockResult, for example when the lock is granted later.
      if (e.PropertyName == "LockResult")
      {
        OnEntityLockChanged();
      }
    }

    private void OnEntityLockChanged()
    {
      if (_entityLock != null && _entityLock.IsEditLock)
      {
        Refresh();
      }

      DisplaySoftLockingMessage();
    }

    /// <summary>
    /// Removes the current entry and selects a neighbour. For a removed entry at index 3 the entry
    /// now at index 2 is selected; for index 0 the new first entry is selected. When the list
    /// becomes empty nothing is selected, so the previous selection object stays in place.
    /// </summary>
    private void RefreshAfterDelete()
    {
      // get and remove from the list the id of the deleted query
      var index = _savedQuickSearchIdsAndNames.IndexOf(_selectedSavedQuickSearchIdAndName);
      _savedQuickSearchIdsAndNames.Remove(_selectedSavedQuickSearchIdAndName);

      if (_savedQuickSearchIdsAndNames.Count > 0)
      {
        // Select next query 
        if (index == 0)
        {
          this.SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames[0];
        }
        else if (_savedQuickSearchIdsAndNames.Count > index - 1)
        {
          this.SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames[index - 1];
        }
      }
    }

    /// <summary>
    /// Reloads the saved searches of the chosen record type, sorted by name, and selects one.
    /// During initialization the requested query id is selected; if it is not in that list the
    /// first entry is selected instead.
    /// </summary>
    private void SelectedPrimaryDataSourceChanged()
    {
      // Load saved searches for the primary data source
      _savedQuickSearchIdsAndNames.Clear();
      var queryManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();

      var queries = queryManagerBC.GetSearchQueryIdsAndNamesByBusinessObjectMetadataId(_selectedPrimaryDataSource.Id, LogonAPI.Instance.CurrentlyLoggedInUserId).OrderBy(x => x.Name).ToList();

      foreach (var quickSearch in queries)
      {
        _savedQuickSearchIdsAndNames.Add(quickSearch);
      }

      if (_isInitializing)
      {
        // This was to handle the selection of the query that came from the binding arguments
        if (_quickSearchViewModelInitializeArguments.SelectedQueryId.HasValue)
        {
          SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames.SingleOrDefault(x => x.Id == _quickSearchViewModelInitializeArguments.SelectedQueryId) ?? _savedQuickSearchIdsAndNames.FirstOrDefault();
        }
        else
        {
          this.SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames.FirstOrDefault();
        }
      }
      else
      {
        this.SelectedSavedQuickSearchIdAndName = _savedQuickSearchIdsAndNames.FirstOrDefault();
      }
    }

    /// <summary>
    /// Runs whenever the selected entry changes. The lock, image window, results and clone
    /// belonging to the old search are released before the new one is loaded, so no lock outlives
    /// its search.
    /// </summary>
    private void SelectedSavedQuickSearchChanged()
    {
      QueryManagerBC searchManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();

      //To update the changes made to a project search i.e. (Save the project search on a different name)
      // but to not to save the changes to SavedProjectSearchIdsAndNames in MessageWindowViewModel
      if (_clonedSelectedSavedQuickSearch != null)
      {
        Query clonedForLatest = searchManagerBC.Get(_clonedSelectedSavedQuickSearch.Id, null, safe: false);
        var refreshedEntry = this._savedQuickSearchIdsAndNames.FirstOrDefault(qo => qo.Id == this._clonedSelectedSavedQuickSearch.Id);

        if (refreshedEntry != null)
        {
          if (clonedForLatest != null)
          {
            if (_clonedSelectedSavedQuickSearch.Name != clonedForLatest.Name)
            {
              refreshedEntry.Name = clonedForLatest.Name;
            }
          }
          else
          {
            _savedQuickSearchIdsAndNames.Remove(refreshedEntry);
          }
        }
      }

      // The lock on the previous search must be released before Lock below takes one on the new
      // search; the EntityLock setter does not detach the old lock itself.
      UnLock();
      CloseImageWindow();
      _selectedSavedQuickSearch = null;
      ClonedSelectedSavedQuickSearch = null;
      this.QuickSearchResults = null;

      if (_selectedSavedQuickSearchIdAndName != null)
      {
        var quickSearch = searchManagerBC.Get(_selectedSavedQuickSearchIdAndName.Id, null, safe: false);

        // An id that is not in the store means an entry created by New, so the view model switches
        // to Add mode and builds a fresh query with default properties.
        if (quickSearch != null)
        {
          _selectedSavedQuickSearch = quickSearch;

          searchManagerBC.RefreshQuery(_selectedSavedQuickSearch, _syncManager);

          // indicate that the name can be changed
          Mode = Mode.Edit;

          // try to get a lock on the project to edit
          Lock(_selectedSavedQuickSearch);
          
          // The list entry takes the stored name, because a refresh can change it.
          SelectedSavedQuickSearchIdAndName.Name = _selectedSavedQuickSearch.Name;
          // Edits go to a clone so the loaded query stays untouched until a save. GetModel returns
          // this clone.
          ClonedSelectedSavedQuickSearch = (Query)_selectedSavedQuickSearch.Clone();
          QueryPacket = MetadataParser.GetPacketFromXML(_clonedSelectedSavedQuickSearch.Content);

          // Only during initialization: the caller's QueryInput is copied into every variable
          // filter, and the precomputed results are shown instead of running the search again.
          if (_isInitializing && _quickSearchViewModelInitializeArguments.PerformSearch)
          {
            // We need to take the values from the quickSearchViewModelInitializeArguments.QueryInput
            // and pass it into the variable filter.  We need to wait until the query is selected
            // and the filters are visible to do this, so we can't do this in the Initialize() method.
            foreach (var queryFilter in _queryPacket.QueryFilters)
            {
              if (queryFilter.IsValueVariable)
              {
                queryFilter.Value = _quickSearchViewModelInitializeArguments.QueryInput;
              }
            }

            QuickSearchResults = _quickSearchViewModelInitializeArguments.SearchResults;
          }
        }
        else
        {
          Mode = Mode.AddNew;
          _selectedSavedQuickSearch = this.CreateNewQuickSearchWithDefaults();
          ClonedSelectedSavedQuickSearch = this._selectedSavedQuickSearch;
          QueryPacket = new QueryPacket();

          QueryManagerBC.CreateDefaultQueryProperties(_queryPacket, this._selectedPrimaryDataSource);

          IsNameFocused = true;
        }
      }
      else
      {
        Mode = Mode.Edit;
        QueryPacket = null;
      }
      
      // Cleared here so that later selections ignore the initialization arguments.
      _isInitializing = false;
    }

    /// <summary>
    /// Adds an entry with a new id and an empty name. Because that id is not in the store, the
    /// selection logic treats the entry as a new query.
    /// </summary>
    private void New()
    {
      var newSelectedSavedQuickSearchIdAndName = new QueryHelper(Guid.NewGuid(), string.Empty);
      _savedQuickSearchIdsAndNames.Add(newSelectedSavedQuickSearchIdAndName);
      SelectedSavedQuickSearchIdAndName = newSelectedSavedQuickSearchIdAndName;
      _saveQuickSearchCommand.RaiseCanExecuteChanged();
    }

    private Query CreateNewQuickSearchWithDefaults()
    {
      var quickSearch = new Query();
      quickSearch.Id = this._selectedSavedQuickSearchIdAndName.Id;
      quickSearch.BusinessObjectMetadata = this._selectedPrimaryDataSource;
      quickSearch.BusinessObjectMetadataId = this._selectedPrimaryDataSource.Id;
      quickSearch.FilterType = FilterType.Query;
      quickSearch.UserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

      // Searches created by users with the modify privilege start as public.
      if (_canModify)
      {
        quickSearch.IsPublic = true;
      }

      return quickSearch;
    }

    private void SaveAs()
    {
      _commonDialogService.ShowSaveAsDialog(this, _canModify, true);
    }

    private void SearchNameChanged()
    {
      this.SelectedSavedQuickSearchIdAndName.Name = this.ClonedSelectedSavedQuickSearch.Name;
    }

    /// <summary>
    /// Does nothing while no query packet is loaded. Any failure while running the search is
    /// reported as an invalid search instead of being thrown.
    /// </summary>
    private void Search()
    {
      if (_queryPacket != null)
      {
        CloseImageWindow();
        RequestQueryPropertiesUpdate.RaiseEvent(this, EventArgs.Empty);

        ParseXmlOutParameters outParameters;
        string quickSearch = MetadataParser.ParseXML(_queryPacket.BuildXML(false), _selectedPrimaryDataSource, true, out outParameters, queryResultsForPrimaryDisplay: true );

        try
        {
          QuickSearchResults = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(quickSearch, outParameters);
        }
        catch
        {
          MessageBoxEx.ShowErrorMessage(Resource.QuickSearch_InvalidSearch);
        }
      }
    }

    /// <summary>
    /// Opens the entity behind a result row. In OpenSingleSearchResultAndCloseCallerDialog mode the
    /// user must confirm first; answering No or Cancel leaves everything as it was, including
    /// CloseCallerDialog. The window closes afterwards unless KeepSearchResultsOpen is set.
    /// </summary>
    private void OpenSelectedSearchResult(DataRowView selectedRow)
    {
      if ( WindowOperationMode == QuickSearchWindowMode.OpenSingleSearchResultAndCloseCallerDialog)
      {
        var result = MessageBoxEx.ShowConfirmationMessage(_messageWhenCloseCallerDialog);

        if ( result == MessageBoxEx.ResultValue.No || result == MessageBoxEx.ResultValue.Cancel)
        {
          return;
        }

        _closeCallerDialog = true;
      }

      // The row must carry an entity key; rows without one publish nothing.
      EntityKey entityKey = DataTableUtilities.GetEntityKey(selectedRow.Row);

      if (entityKey != null)
      {
        CloseImageWindow();
        _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(entityKey.UniqueId, entityKey.Id), entityKey.TypeName, _associatedShellId, OpenResultInNewWindow));
      }

      // Closing is tied to either a confirmed caller-dialog close or an entity actually being
      // opened, so a row with no entity key in the plain mode leaves the window open.
      if (_closeCallerDialog || entityKey != null)
      {
        if (!KeepSearchResultsOpen)
        {
          OnRequestClose(true);
        }
      }
    }

    private void SelectionChanged(DataRowView selectedRow)
    {
      if (_imageWindow != null && selectedRow != null)
      {
        // A preview is shown only when the image window is already open and the results contain a
        // structure column.
        var imageColumn = selectedRow.Row.Table.Columns.Cast<DataColumn>().FirstOrDefault(dc => DataTableUtilities.GetPropertyMetadata(dc).Id == LormeNix.Common.BusinessEntities.Metadata.StructureBusinessPropertyModelId);

        if (imageColumn != null)
        {
          DisplayPreviewImage(selectedRow.Row.Field<long?>(imageColumn));
        }
      }
    }

    private void Cancel()
    {
      this.QuickSearchResults = null;
      OnRequestClose(false);
    }

    private void DisplayPreviewImage(long? structureDbId)
    {
      // Only one image window is created. Its Closed handler clears the field, so the next request
      // opens a new window.
      if (_imageWindow == null)
      {
        _imageWindow = _commonDialogService.CreateImageWindow();

        _imageWindow.Closed += (object sender, EventArgs args) =>
        {
          _imageWindow = null;
        };

        _imageWindow.Show();
      }

      _imageWindow.StructureDbId = structureDbId;
    }

    /// <summary>
    /// The settings are read again from the store before updating, so that only the window option
    /// is changed. In single-project-window mode opening in a new window is always stored as false.
    /// </summary>
    private void SaveUserSettings()
    {
      if (_userSettings != null)
      {
        var currentSerializer = XmlSerializerCache.Get(typeof(ApplicationUserSettings), _userSettings.GetType());
        _userSettings = UserSettingsManagerBC.Get(_userSettings.ApplicationUserSettingsId, currentSerializer) as ApplicationUserSettings;

        if (_userSettings.SingleProjectWindow)
        {
          _userSettings.OpenSearchInNewWindow = false;
        }
        else
        {
          _userSettings.OpenSearchInNewWindow = OpenResultInNewWindow;
        }

        UserSettingsManagerBC.Update(UserSettings.ApplicationUserSettingsId, _userSettings, currentSerializer);
      }
    }

    private void CloseImageWindow()
    {
      if (_imageWindow != null)
      {
        _imageWindow.Close();
      }
    }

    #endregion
  }
}
