/*
 * Drives a dialog in which the user picks a saved archive/purge query, runs it to fill a source
 * grid of jobs, moves jobs between that grid and a to-process grid, and then confirms an archive,
 * a purge or both. The constructor loads the current user's queries and restores the last
 * selection from user settings. Running the query (UpdateSourceJobsList to GetDataSource) replaces
 * both DataTables, and GenerateColumns rebuilds the grid columns through the view. Every state
 * change ends in UpdateCommands, so button enablement follows row counts, selections, the mode
 * flags and PreparingToProcessJobs. Processing only turns the listed rows into order transaction
 * ids, stores them with the mode flags in ArchivePurgeJobsProcessInformation and requests a close
 * with true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Grid;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services;

using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>Defines a view model for an <see cref="ArchivePurgeJobsWindow"/> instance.</summary>
    public sealed class ArchivePurgeJobsWindowViewModel : EmptyViewModel, ICleanupable, IDisposable
    {
        #region Fields
        /// <summary>
        /// Output of the dialog: ProcessJobsAndClose fills its flags and transaction ids, and the
        /// ArchivePurgeJobsProcessInformation property exposes it after the window closes.
        /// </summary>
        private readonly ArchivePurgeJobsProcessInformation _archivePurgeJobsProcessInformation = new ArchivePurgeJobsProcessInformation();
        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsDialogService _projectsDialogService;
        /// <summary>
        /// Backing list for _allQueriesView; it is refilled in place after the settings dialog so
        /// the sorted view and its bindings stay attached to the same collection.
        /// </summary>
        private readonly ObservableCollection<QueryModel> _allQueries = new ObservableCollection<QueryModel>();
        private readonly QueryPropertiesTemplateHelper _queryPropertiesTemplateHelper;
        /// <summary>
        /// The view is called back to clean up, to rebuild grid columns and to export the
        /// to-process rows; its Dispatcher is also used, so it must be a FrameworkElement.
        /// </summary>
        private readonly IArchivePurgeJobsWindow _archivePurgeJobsView;
        private readonly ManagementUserSettings _managementUserSettings;

        private readonly DelegateCommand _selectAllSourceJobsCommand;
        private readonly DelegateCommand _deselectAllSourceJobsCommand;
        private readonly DelegateCommand _selectAllJobsToProcessCommand;
        private readonly DelegateCommand _deselectAllJobsToProcessCommand;
        private readonly DelegateCommand _clearJobsToProcessCommand;
        private readonly DelegateCommand _addJobsToProcessCommand;
        private readonly DelegateCommand _removeJobsToProcessCommand;
        private readonly DelegateCommand _updateSourceJobsListCommand;
        private readonly DelegateCommand _selectedSourceJobsChangedCommand;
        private readonly DelegateCommand _selectedJobsToProcessChangedCommand;
        private readonly DelegateCommand _jobsToProcessSaveToFileCommand;
        private readonly DelegateCommand _processJobsCommand;
        private readonly DelegateCommand _manageQueriesAndSettingsCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand<CancelEventArgs> _xButtonClickedCommand;

        private readonly QueryManagerBC _queryManagerBC;
        private readonly QueryModelManagerBC _queryModelManagerBC;

        private readonly ListCollectionView _allQueriesView;
        /// <summary>
        /// Both permission flags are read once in the constructor and do not change while the
        /// dialog is open.
        /// </summary>
        private readonly bool _userHasArchivePermission;
        private readonly bool _userHasPurgePermission;

        private QueryModel _selectedQuery;

        /// <summary>
        /// Columns whose query property is not marked as selected; they are kept here so
        /// SetNonDisplayedColumnVisibility can hide them and remove them from the column chooser.
        /// </summary>
        private List<GridColumn> _nonDisplayedSourceJobsColumns = new List<GridColumn>();
        private List<GridColumn> _nonDisplayedJobsToProcessColumns = new List<GridColumn>();

        private bool _isArchiving;
        private bool _isPurging;

        /// <summary>
        /// The source table and the to-process table share one schema, because the second is made
        /// with Clone of the first; rows move between them with ImportRow.
        /// </summary>
        private DataTable _sourceJobsDataSource;
        private DataTable _jobsToProcessDataSource;
        /// <summary>
        /// Property list from the last successful query run; it is kept only so Dispose can clear
        /// it.
        /// </summary>
        private IList<BusinessPropertyMetadata> _selectedProperties;
        private ObservableCollection<DataRowView> _selectedSourceJobRows = new ObservableCollection<DataRowView>();
        private ObservableCollection<DataRowView> _selectedJobsToProcessRows = new ObservableCollection<DataRowView>();
        /// <summary>
        /// While true, closing, the X button and the settings dialog are disabled.
        /// </summary>
        private bool _preparingToProcessJobs;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Commands are created before SelectedQuery is assigned, because the SelectedQuery setter
        /// calls UpdateCommands and would otherwise reach null command fields.
        /// </summary>
        public ArchivePurgeJobsWindowViewModel(
            ICommonDialogService commonDialogService,
            IProjectsDialogService projectsDialogService,
            IArchivePurgeJobsWindow archivePurgeJobsView,
            QueryPropertiesTemplateHelper queryPropertiesTemplateHelper,
            ManagementUserSettings managementUserSettings)
        {
            _commonDialogService = commonDialogService;
            _projectsDialogService = projectsDialogService;
            _archivePurgeJobsView = archivePurgeJobsView;
            _queryPropertiesTemplateHelper = queryPropertiesTemplateHelper;
            _managementUserSettings = managementUserSettings;
            _queryManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
            _queryModelManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>();

            // Set up all the commands.
            _selectAllSourceJobsCommand = new DelegateCommand(SelectAllSourceJobs, CanSelectAllSourceJobs);
            // Each command gets a Can method; UpdateCommands re-queries all of them, so any new
            // command must also be added there to track state changes.
            _deselectAllSourceJobsCommand = new DelegateCommand(DeselectAllSourceJobs, CanDeselectAllSourceJobs);

            _selectAllJobsToProcessCommand = new DelegateCommand(SelectAllJobsToProcess, CanSelectAllJobsToProcess);
            _deselectAllJobsToProcessCommand = new DelegateCommand(DeselectAllJobsToProcess, CanDeselectAllJobsToProcess);

            _clearJobsToProcessCommand = new DelegateCommand(ClearJobsToProcess, CanClearJobsToProcess);
            _addJobsToProcessCommand = new DelegateCommand(AddJobsToProcess, CanAddJobsToProcess);
            _removeJobsToProcessCommand = new DelegateCommand(RemoveJobsToProcess, CanRemoveJobsToProcess);

            _updateSourceJobsListCommand = new DelegateCommand(UpdateSourceJobsList, CanUpdateSourceJobsList);

            // These two have no Can method; the view invokes them when a grid selection changes so
            // that the add, remove and select buttons are re-evaluated.
            _selectedSourceJobsChangedCommand = new DelegateCommand(SelectedSourceJobsChanged);
            _selectedJobsToProcessChangedCommand = new DelegateCommand(SelectedJobsToProcessChanged);

            _jobsToProcessSaveToFileCommand = new DelegateCommand(SaveJobsToProcessToFile, CanSaveJobsToProcessToFile);

            _manageQueriesAndSettingsCommand = new DelegateCommand(OnManageQueriesAndSettings, CanManageQueriesAndSettings);

            _processJobsCommand = new DelegateCommand(ProcessJobsAndClose, CanProcessJobs);
            _closeCommand = new DelegateCommand(OnCloseClicked, CanClose);
            _xButtonClickedCommand = new DelegateCommand<CancelEventArgs>(OnXButtonClicked, CanClickXButton);

            // Get the security levels this user has for archiving/purging.
            _userHasArchivePermission = SecurityLogicAPI
                .GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveAndPurgeJobs)
                .HasFlag(Privilege.RU);
            // Purge rights are checked separately from archive rights; a user may hold one without
            // the other.
            _userHasPurgePermission = SecurityLogicAPI
                .GetCurrentUserPrivilege(ProjectManagementPermission.PurgeJobs)
                .HasFlag(Privilege.RU);

            // Get all the queries.
            foreach (var query in _queryModelManagerBC.GetModelsByUser(
                LogonAPI.Instance.CurrentlyLoggedInUserId,
                FilterType.ArchivePurgeJobs))
            {
                // Only queries of filter type ArchivePurgeJobs owned by the logged-in user are
                // offered.
                _allQueries.Add(query);
            }

            // Sorting by Name in the view leaves _allQueries in load order; the ListCollectionView
            // keeps the sort when the collection is refilled.
            _allQueriesView = new ListCollectionView(_allQueries);
            _allQueriesView.SortDescriptions.Add(new SortDescription(nameof(QueryModel.Name), ListSortDirection.Ascending));

            // Get the selection for the last time this window was open.
            var selectedQueryId = _managementUserSettings.LastSelectedArchivePurgeQueryId;
            // Restores the selection saved by Cleanup. If the saved id is no longer among the
            // loaded queries, FirstOrDefault yields null, the value does not change, and the
            // setter does nothing. When a query is found, the setter runs with both tables still
            // null, so GenerateColumns only resets the grids to empty columns.
            SelectedQuery = selectedQueryId == null
                ? null
                : _allQueries.FirstOrDefault(q => q.Id == _managementUserSettings.LastSelectedArchivePurgeQueryId);
        }
        #endregion Constructors

        #region Properties
        public ArchivePurgeJobsProcessInformation ArchivePurgeJobsProcessInformation => _archivePurgeJobsProcessInformation;

        /// <summary>
        /// Gets the window's title.
        /// </summary>
        public string WindowTitle => Resource.PurgeJobs_ArchivePurgeTitle;

        /// <summary>
        /// Gets a value indicating whether the user has the archiving security level.
        /// </summary>
        public bool UserHasArchivePermission => _userHasArchivePermission;

        /// <summary>
        /// Get or sets whether the jobs are to be archived.
        /// </summary>
        public bool IsArchiving
        {
            get
            {
                return _isArchiving;
            }
            set
            {
                // Set returns false when the value is unchanged, so commands are refreshed only on
                // a real change; CanProcessJobs depends on this flag.
                var changed = Set(ref _isArchiving, value);
                if (changed)
                {
                    UpdateCommands();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user has the purging security level.
        /// </summary>
        public bool UserHasPurgePermission => _userHasPurgePermission;

        /// <summary>
        /// Get or sets whether the jobs are to be purged.
        /// </summary>
        public bool IsPurging
        {
            get
            {
                return _isPurging;
            }
            set
            {
                // Same as IsArchiving: changing the purge flag can enable or disable processing.
                var changed = Set(ref _isPurging, value);
                if (changed)
                {
                    UpdateCommands();
                }
            }
        }

        /// <summary>Gets the view for containing all the queries tied to archiving/purging.</summary>
        public ListCollectionView AllQueriesView => _allQueriesView;

        /// <summary>
        /// Gets or sets the currently selected query.
        /// </summary>
        public QueryModel SelectedQuery
        {
            get
            {
                return _selectedQuery;
            }
            set
            {
                // A new query makes the loaded jobs meaningless, so both tables are disposed and
                // cleared. GenerateColumns runs with SourceJobsView already null, which empties
                // both grids' columns until the user loads the source list again. These clear
                // calls raise no property change for the two table properties.
                var changed = Set(ref _selectedQuery, value);
                if (changed)
                {
                    ClearSourceJobsDataSource();
                    ClearJobsToProcessDataSource();
                    GenerateColumns(SourceJobsView);
                    UpdateCommands();
                }
            }
        }

        /// <summary>Gets the command for the Select All in source jobs.</summary>
        public ICommand SelectAllSourceJobsCommand => _selectAllSourceJobsCommand;

        /// <summary>Gets the command for the DeSelect All in source jobs.</summary>
        public ICommand DeselectAllSourceJobsCommand => _deselectAllSourceJobsCommand;

        /// <summary>Gets the command for the Select All in jobs to archive/purge.</summary>
        public ICommand SelectAllJobsToProcessCommand => _selectAllJobsToProcessCommand;

        /// <summary>Gets the command for the DeSelect All in jobs to archive/purge.</summary>
        public ICommand DeselectAllJobsToProcessCommand => _deselectAllJobsToProcessCommand;

        /// <summary>Gets the command for the clear all in jobs to archive/purge.</summary>
        public ICommand ClearJobsToProcessCommand => _clearJobsToProcessCommand;

        /// <summary>Gets the command for loading the source jobs of the selected query.</summary>
        public ICommand UpdateSourceJobsListCommand => _updateSourceJobsListCommand;

        public ICommand SelectedSourceJobsChangedCommand => _selectedSourceJobsChangedCommand;

        public ICommand SelectedJobsToProcessChangedCommand => _selectedJobsToProcessChangedCommand;

        /// <summary>Gets the command for the add button to add a job to the job archive/purge list.</summary>
        public ICommand AddJobsToProcessCommand => _addJobsToProcessCommand;

        /// <summary>Gets the command for the remove button to remove a job from the job archive/purge list.</summary>
        public ICommand RemoveJobsToProcessCommand => _removeJobsToProcessCommand;

        /// <summary>Gets the command for the save to file button to save the data from the archive/purge list.</summary>
        public ICommand JobsToProcessSaveToFileCommand => _jobsToProcessSaveToFileCommand;

        /// <summary>Gets the command for the button to manage queries and settings.</summary>
        public ICommand ManageQueriesAndSettingsCommand => _manageQueriesAndSettingsCommand;

        /// <summary>Gets the command for the button to process the jobs and close the window.</summary>
        public ICommand ProcessJobsCommand => _processJobsCommand;

        /// <summary>Gets the command for the button to close the window.</summary>
        public ICommand CloseCommand => _closeCommand;

        /// <summary>Gets the command for the button to close the window.</summary>
        public ICommand XButtonClickedCommand => _xButtonClickedCommand;

        /// <summary>Gets the data source to populate the source jobs list.</summary>
        public DataTable SourceJobsView
        {
            // Getter of the table bound to the source grid; null until a query has been run
            // successfully.
            get
            {
                return _sourceJobsDataSource;
            }
            private set
            {
                // The reference check stops a reassignment of the same table from disposing the
                // very table being stored. Any other new value, including null, first disposes the
                // old table through ClearSourceJobsDataSource.
                if (!ReferenceEquals(_sourceJobsDataSource, value))
                {
                    ClearSourceJobsDataSource();
                    _sourceJobsDataSource = value;
                    OnPropertyChanged(() => SourceJobsView);

                    UpdateCommands();
                }
            }
        }

        /// <summary>
        /// The setter may swap in a new collection; every method here reads the field, so it works
        /// on the current one. The setter does not refresh commands;
        /// SelectedSourceJobsChangedCommand does that.
        /// </summary>
        public ObservableCollection<DataRowView> SelectedSourceJobRows
        {
            get
            {
                return _selectedSourceJobRows;
            }
            set
            {
                Set(ref _selectedSourceJobRows, value);
            }
        }

        /// <summary>Gets the data source to populate the jobs to archive/purge list.</summary>
        public DataTable JobsToProcessView
        {
            get
            {
                return _jobsToProcessDataSource;
            }
            private set
            {
                // Same rule as SourceJobsView: a different table disposes the old one first, so
                // reloading the source list also drops every job that had been moved into the
                // to-process list.
                if (!ReferenceEquals(_jobsToProcessDataSource, value))
                {
                    ClearJobsToProcessDataSource();
                    _jobsToProcessDataSource = value;
                    OnPropertyChanged(() => JobsToProcessView);

                    UpdateCommands();
                }
            }
        }

        public ObservableCollection<DataRowView> SelectedJobsToProcessRows
        {
            get
            {
                return _selectedJobsToProcessRows;
            }
            set
            {
                Set(ref _selectedJobsToProcessRows, value);
            }
        }

        /// <summary>
        /// Unlike the other setters, commands are refreshed even when the value is unchanged.
        /// </summary>
        public bool PreparingToProcessJobs
        {
            get
            {
                return _preparingToProcessJobs;
            }
            set
            {
                Set(ref _preparingToProcessJobs, value);
                UpdateCommands();
            }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Cleanup before closing.
        /// </summary>
        public void Cleanup()
        {
            // Stores the query id, or null when none is chosen, so the next constructor can
            // restore the selection. This runs on both the process path and the Close-button path.
            _managementUserSettings.LastSelectedArchivePurgeQueryId = _selectedQuery?.Id;
            _archivePurgeJobsView.Cleanup();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Loading needs a selected query; GetDataSourceRecords reads its Content without a null
        /// check.
        /// </summary>
        private bool CanUpdateSourceJobsList() => _selectedQuery != null;

        /// <summary>
        /// The load is queued on the view's dispatcher at Background priority, so it runs after
        /// pending UI work instead of inside the command call. The cast requires the view to be a
        /// FrameworkElement.
        /// </summary>
        private void UpdateSourceJobsList()
        {
            (_archivePurgeJobsView as FrameworkElement).Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => GetDataSource()));
        }

        /// <summary>
        /// Re-evaluates the CanExecute of every command except the two selection-changed commands,
        /// which have no condition.
        /// </summary>
        private void UpdateCommands()
        {
            _selectAllSourceJobsCommand.RaiseCanExecuteChanged();
            _deselectAllSourceJobsCommand.RaiseCanExecuteChanged();

            _selectAllJobsToProcessCommand.RaiseCanExecuteChanged();
            _deselectAllJobsToProcessCommand.RaiseCanExecuteChanged();

            _clearJobsToProcessCommand.RaiseCanExecuteChanged();
            _addJobsToProcessCommand.RaiseCanExecuteChanged();
            _removeJobsToProcessCommand.RaiseCanExecuteChanged();

            _updateSourceJobsListCommand.RaiseCanExecuteChanged();

            _jobsToProcessSaveToFileCommand.RaiseCanExecuteChanged();

            _manageQueriesAndSettingsCommand.RaiseCanExecuteChanged();

            _processJobsCommand.RaiseCanExecuteChanged();
            _closeCommand.RaiseCanExecuteChanged();
            _xButtonClickedCommand.RaiseCanExecuteChanged();
        }

        private bool CanSelectAllSourceJobs() => HasAnySourceJobs();

        /// <summary>
        /// Clearing first prevents duplicate entries; each DataRowView in the table's DefaultView
        /// is then added, so any sort or filter on that view limits what is selected.
        /// </summary>
        private void SelectAllSourceJobs()
        {
            _selectedSourceJobRows.Clear();

            if (_sourceJobsDataSource != null)
            {
                foreach (var row in _sourceJobsDataSource.DefaultView)
                {
                    _selectedSourceJobRows.Add(row as DataRowView);
                }
            }

            // Raised for the whole collection so the grid's bound selection is refreshed after the
            // bulk change.
            OnPropertyChanged(() => SelectedSourceJobRows);
        }

        private bool CanDeselectAllSourceJobs() => HasSelectedSourceJobs();

        private void DeselectAllSourceJobs()
        {
            _selectedSourceJobRows.Clear();
            OnPropertyChanged(() => SelectedSourceJobRows);
        }

        private bool CanSelectAllJobsToProcess() => HasAnyJobsToProcess();

        /// <summary>
        /// Mirror of SelectAllSourceJobs for the to-process table.
        /// </summary>
        private void SelectAllJobsToProcess()
        {
            _selectedJobsToProcessRows.Clear();

            if (_jobsToProcessDataSource != null)
            {
                foreach (var row in _jobsToProcessDataSource.DefaultView)
                {
                    _selectedJobsToProcessRows.Add(row as DataRowView);
                }
            }

            OnPropertyChanged(() => SelectedJobsToProcessRows);
        }

        private bool CanDeselectAllJobsToProcess() => HasSelectedJobsToProcess();

        private void DeselectAllJobsToProcess()
        {
            _selectedJobsToProcessRows.Clear();
            OnPropertyChanged(() => SelectedJobsToProcessRows);
        }

        private bool CanClearJobsToProcess() => HasAnyJobsToProcess();

        /// <summary>
        /// Selecting all and then removing moves every job back into the source list; nothing is
        /// discarded.
        /// </summary>
        private void ClearJobsToProcess()
        {
            SelectAllJobsToProcess();
            RemoveJobsToProcess();
        }

        private bool CanAddJobsToProcess() => HasSelectedSourceJobs();

        /// <summary>
        /// Each row is copied into the to-process table before it is removed from the source table.
        /// ImportRow keeps the values and row state, and works because both tables share the schema
        /// made by Clone. Example: with three rows selected, the loop handles index 2, then 1, then
        /// 0, and the source table loses those three rows.
        /// </summary>
        private void AddJobsToProcess()
        {
            for (int i = _selectedSourceJobRows.Count - 1; i >= 0; i--)
            {
                var dataRowView = _selectedSourceJobRows[i];
                _jobsToProcessDataSource.ImportRow(dataRowView.Row);
                _sourceJobsDataSource.Rows.Remove(dataRowView.Row);
            }

            // Both selections are cleared because their DataRowViews may refer to rows that have
            // just left their table.
            _selectedSourceJobRows.Clear();
            _selectedJobsToProcessRows.Clear();

            // Notifications for both tables and both selections are raised so both grids and the
            // command states are refreshed.
            OnPropertyChanged(() => SourceJobsView);
            OnPropertyChanged(() => JobsToProcessView);
            OnPropertyChanged(() => SelectedSourceJobRows);
            OnPropertyChanged(() => SelectedJobsToProcessRows);
        }

        private bool CanRemoveJobsToProcess() => HasSelectedJobsToProcess();

        /// <summary>
        /// Mirror of AddJobsToProcess: selected to-process rows are copied back into the source
        /// table, then removed from the to-process table.
        /// </summary>
        private void RemoveJobsToProcess()
        {
            for (int i = _selectedJobsToProcessRows.Count - 1; i >= 0; i--)
            {
                var dataRowView = _selectedJobsToProcessRows[i];
                _sourceJobsDataSource.ImportRow(dataRowView.Row);
                _jobsToProcessDataSource.Rows.Remove(dataRowView.Row);
            }

            _selectedJobsToProcessRows.Clear();
            _selectedSourceJobRows.Clear();

            OnPropertyChanged(() => SourceJobsView);
            OnPropertyChanged(() => JobsToProcessView);
            OnPropertyChanged(() => SelectedSourceJobRows);
            OnPropertyChanged(() => SelectedJobsToProcessRows);
        }

        private bool CanSaveJobsToProcessToFile() => HasAnyJobsToProcess();

        private void SaveJobsToProcessToFile()
        {
            // The save dialog returns a nullable bool, so only an explicit true writes the file.
            // The lines come from the view, so the file reflects what the to-process grid supplies
            // rather than the raw table.
            if (_commonDialogService.ShowSaveFileDialog(Resource.FileFilter_CSVFiles, out string fileName, null, null, Resource.PurgeJobs_SaveDataTitle) == true)
            {
                var dataAsStrings = _archivePurgeJobsView.GetDataFromJobsToProcess();
                FileSystemLogger.File.WriteAllLines(fileName, dataAsStrings);
            }
        }

        /// <summary>
        /// The null-conditional chain yields null when no table is loaded, and null &gt; 0 is
        /// false, so the result is false before any load.
        /// </summary>
        private bool HasAnySourceJobs() => _sourceJobsDataSource?.Rows?.Count > 0;
        private bool HasAnyJobsToProcess() => _jobsToProcessDataSource?.Rows?.Count > 0;
        private bool HasSelectedSourceJobs() => _selectedSourceJobRows.Any();
        private bool HasSelectedJobsToProcess() => _selectedJobsToProcessRows.Any();

        private void SelectedSourceJobsChanged() => UpdateCommands();

        private void SelectedJobsToProcessChanged() => UpdateCommands();

        /// <summary>
        /// The settings dialog stays unavailable while jobs are being prepared for processing.
        /// </summary>
        private bool CanManageQueriesAndSettings() => !PreparingToProcessJobs;

        /// <summary>
        /// Remembers the selected query id before the settings dialog runs, because that dialog may
        /// add, change or delete queries.
        /// </summary>
        private void OnManageQueriesAndSettings()
        {
            var currentSelectionId = _selectedQuery?.Id;
            _projectsDialogService.ShowArchivePurgeSettingsDialog();       

            // Repopulate the combobox since the window will have made changes.
            _allQueries.Clear();
            // Reloads the same user and filter-type list as the constructor.
            foreach (var query in _queryModelManagerBC.GetModelsByUser(
                LogonAPI.Instance.CurrentlyLoggedInUserId,
                FilterType.ArchivePurgeJobs))
            {
                _allQueries.Add(query);
            }

            // Return the selection.
            if (currentSelectionId != null)
            {
                // If the remembered query was deleted, FirstOrDefault returns null and the
                // selection is cleared. When the setter sees a different value, the loaded tables
                // are dropped and the grid columns are reset.
                SelectedQuery = _allQueries.FirstOrDefault(qm => qm.Id == (Guid)currentSelectionId);
            }

            // Update the UI to reflect potential changes made in the other window.
            UpdateCommands();
        }

        /// <summary>
        /// Processing needs at least one mode flag and at least one job in the to-process table.
        /// </summary>
        private bool CanProcessJobs() => (_isArchiving || _isPurging) && HasAnyJobsToProcess();

        private void ProcessJobsAndClose()
        {
            // Only purging asks for confirmation; an archive-only run goes straight on. Answering
            // no returns before any state changes.
            if (_isPurging)
            {
                bool continueProcess = _commonDialogService.ShowWarningMessageWithYesNo(Resource.PurgeJobs_PurgeWarning_PurgeWillDeleteData, Resource.PurgeJobs_PurgeWarning_ContinueQuestion);
                if (!continueProcess)
                {
                    return;
                }
            }

            // Disables Close, the X button and the settings command while transaction ids are
            // gathered.
            PreparingToProcessJobs = true;
            // Clears the to-process selection before the rows are read.
            DeselectAllJobsToProcess();

            // Both flags are copied as they stand, so archive and purge can be requested together.
            _archivePurgeJobsProcessInformation.IsPurging = _isPurging;
            _archivePurgeJobsProcessInformation.IsArchiving = _isArchiving;

            var structureDbIdsToArchive = new List<long>();
            // The entity key of each row in the to-process DefaultView supplies an Id; these
            // structure ids are then mapped to order transaction ids in one call.
            foreach (DataRowView row in _jobsToProcessDataSource.DefaultView)
            {
                var jobEntityKey = DataTableUtilities.GetEntityKey(row.Row);
                structureDbIdsToArchive.Add(jobEntityKey.Id);
            }

            // The transaction ids are appended to the existing list of the process information
            // object.
            _archivePurgeJobsProcessInformation.TransactionIdsToProcess.AddRange(
                 ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                 .GetOrderTransactionIdsByStructureDbIds(structureDbIdsToArchive));

            // The flag is reset before closing, so the command states are correct again if the
            // window remains after the close request.
            PreparingToProcessJobs = false;
            // Cleanup saves the selected query id and cleans up the view before the window is
            // asked to close with a result of true.
            Cleanup();
            OnRequestClose(true);
        }

        private bool CanClose() => !PreparingToProcessJobs;

        private void OnCloseClicked()
        {
            // Closing goes ahead without a prompt when the to-process list is empty; otherwise
            // only a Yes answer allows it.
            bool close = true;

            if (HasAnyJobsToProcess())
            {
                if (ConfirmCloseWithUnprocessedJobs() != MessageBoxEx.ResultValue.Yes)
                {
                    close = false;
                }
            }

            if (close)
            {
                Cleanup();
                OnRequestClose(false);
            }
        }

        private bool CanClickXButton(CancelEventArgs args) => !PreparingToProcessJobs;

        /// <summary>
        /// Only decides whether the window's own close goes ahead: any answer other than Yes sets
        /// Cancel. It does not call Cleanup itself.
        /// </summary>
        private void OnXButtonClicked(CancelEventArgs e)
        {
            if (HasAnyJobsToProcess())
            {
                if (ConfirmCloseWithUnprocessedJobs() != MessageBoxEx.ResultValue.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Shared by the Close button and the X button so both ask the same question.
        /// </summary>
        private MessageBoxEx.ResultValue ConfirmCloseWithUnprocessedJobs()
        {
            return _commonDialogService.ShowConfirmationMessage(
                Resource.PurgeJobs_ConfirmCloseWithJobsReadyToProcess, Resource.PurgeJobs_ArchivePurgeTitle);
        }
        #endregion Private Methods

        #region Data Source Methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing branch does work; both tables are disposed and set to null, and the
        /// collections are emptied.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _archivePurgeJobsView.Cleanup();
                _nonDisplayedSourceJobsColumns.Clear();
                _nonDisplayedJobsToProcessColumns.Clear();
                _selectedProperties?.Clear();
                _selectedSourceJobRows.Clear();
                _selectedJobsToProcessRows.Clear();

                ClearSourceJobsDataSource();
                ClearJobsToProcessDataSource();
            }
        }

        /// <summary>
        /// Tears down the source table completely. The selection is cleared first, because its
        /// DataRowViews belong to this table, and the non-displayed column list is cleared as it
        /// refers to columns built for it. Constraints are removed before the rows. No property
        /// change is raised here; callers such as the SourceJobsView setter raise it.
        /// </summary>
        private void ClearSourceJobsDataSource()
        {
            if (_sourceJobsDataSource != null)
            {
                _selectedSourceJobRows.Clear();
                _nonDisplayedSourceJobsColumns.Clear();

                _sourceJobsDataSource.Constraints.Clear();
                _sourceJobsDataSource.Clear();

                // Clear the extended properties for each column (they store a custom PropertyInfo) to avoid memory leaks
                foreach (DataColumn column in _sourceJobsDataSource.Columns)
                {
                    // Setting the key to null drops the stored value while the column object is
                    // still reachable.
                    column.ExtendedProperties[DataColumnPropertyInfo.ExtendedPropertyKey] = null;

                    // dispose each column
                    column.Dispose();
                }
                // After the columns are emptied, the table is disposed and the field set to null,
                // so later null checks treat the list as not loaded.
                _sourceJobsDataSource.Columns.Clear();
                _sourceJobsDataSource.Dispose();

                _sourceJobsDataSource = null;
            }
        }

        /// <summary>
        /// Same teardown as ClearSourceJobsDataSource, applied to the to-process table and its
        /// selection and hidden-column list.
        /// </summary>
        private void ClearJobsToProcessDataSource()
        {
            if (_jobsToProcessDataSource != null)
            {
                _selectedJobsToProcessRows.Clear();
                _nonDisplayedJobsToProcessColumns.Clear();

                _jobsToProcessDataSource.Constraints.Clear();
                _jobsToProcessDataSource.Clear();

                // Clear the extended properties for each column (they store a custom PropertyInfo) to avoid memory leaks
                foreach (DataColumn column in _jobsToProcessDataSource.Columns)
                {
                    column.ExtendedProperties[DataColumnPropertyInfo.ExtendedPropertyKey] = null;

                    // dispose each column
                    column.Dispose();
                }
                _jobsToProcessDataSource.Columns.Clear();
                _jobsToProcessDataSource.Dispose();

                _jobsToProcessDataSource = null;
            }
        }

        /// <summary>
        /// Runs on the dispatcher after UpdateSourceJobsList; loading the tables comes first
        /// because GenerateColumns builds columns from the loaded source table.
        /// </summary>
        private IList<BusinessPropertyMetadata> GetDataSource()
        {
            _selectedProperties = GetDataSourceRecords();

            GenerateColumns(SourceJobsView);

            return _selectedProperties;
        }

        private IList<BusinessPropertyMetadata> GetDataSourceRecords()
        {
            try
            {
                // A query without Content yields no tables, and both grids are emptied.
                if (_selectedQuery.Content != null)
                {
                    ParseXmlOutParameters parseXmlOutParameters;
                    // AlternateContent is used when it has non-whitespace text; otherwise the
                    // query's Content is parsed. Filter properties and business unit are included,
                    // and strict filter checking is on.
                    var finalSelectStatement = MetadataParser.ParseXML((!string.IsNullOrWhiteSpace(_selectedQuery.AlternateContent) ? _selectedQuery.AlternateContent : _selectedQuery.Content),
                    _selectedQuery.BusinessObjectMetadata,
                    processFilterProperties: true,
                    parseXmlOutParameters: out parseXmlOutParameters,
                    includeBusinessUnit: true,
                    secondaryFilterClause: null,
                    userFavorites: false,
                    strictFilterCheck: true);

                    // Add a comment about the query being used so the user can understand generic SQL errors.
                    var queryNameForComment = _selectedQuery.Name?.Replace('\r', ' ').Replace('\n', ' ');
                    // Carriage returns and line feeds in the name become spaces because a SQL --
                    // comment ends at the line break; with a raw newline, the rest of the name
                    // would be read as SQL. The trailing \n then ends the comment before the real
                    // statement.
                    finalSelectStatement =
                        $"--******************* Archive/Purge Jobs Query Name: {queryNameForComment} *******************\n" +
                        finalSelectStatement;

                    // Without out parameters from the parser, no search is run and both tables are
                    // cleared.
                    if (parseXmlOutParameters != null)
                    {
                        SourceJobsView = _queryManagerBC.ExecuteSearchAndProcessResults(
                            finalSelectStatement,
                            parseXmlOutParameters);
                        // Clone copies only the schema, so the to-process list starts empty with
                        // the same columns as the source table, which ImportRow needs.
                        JobsToProcessView = SourceJobsView.Clone();
                        return parseXmlOutParameters.SelectedProperties;
                    }
                    SourceJobsView = null;
                    JobsToProcessView = null;
                    return null;
                }
                SourceJobsView = null;
                JobsToProcessView = null;
                return null;
            }
            catch (Exception ex)
            {
                // Any failure while parsing or searching leaves both lists empty and shows the
                // exception message in an error box.
                SourceJobsView = null;
                JobsToProcessView = null;
                System.Windows.MessageBox.Show(ex.Message, Resource.PurgeJobs_ArchivePurgeTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Builds two separate column sets for the same table, one for each grid, so no column
        /// object is shared between grids. When dataTable is null, the view still receives two
        /// empty lists, which clears both grids.
        /// </summary>
        private void GenerateColumns(DataTable dataTable)
        {
            var dataTableColumns = new List<GridColumn>();
            var dataTableColumnsForJobsToProcess = new List<GridColumn>();

            _nonDisplayedSourceJobsColumns.Clear();
            _nonDisplayedJobsToProcessColumns.Clear();

            if (dataTable != null)
            {
                // The selected query must be set whenever a table is present, since its Content is
                // parsed here to match data columns to query properties.
                var queryProperties =
                    MetadataParser.GetPacketFromXML(_selectedQuery.Content, false, null)
                    .QueryProperties;

                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    // A data column gets grid columns only when its metadata is not hidden and
                    // matches a query property by business or proxy property; other columns stay
                    // in the table without a grid column.
                    var dataProperty = DataTableUtilities.GetPropertyMetadata(dataColumn);
                    var queryProperty = queryProperties.FirstOrDefault(
                        x =>
                        x.BusinessProperty == dataProperty ||
                        x.ProxyProperty == dataProperty);

                    if (!dataProperty.Hide && queryProperty != null)
                    {
                        // Date-only columns are truncated in the table's rows, so values show
                        // without time. Example: 14:30 on a given day is stored back as midnight
                        // of that day. Rows later imported into the to-process table carry the
                        // truncated value.
                        if (dataColumn.DataType == typeof(DateTime) && !dataProperty.IsTime && !dataProperty.IsUDFTime)
                        {
                            // Handle DateTime columns; no need for expensive formatting if not time data type
                            foreach (DataRow row in dataTable.Rows)
                            {
                                var dateValue = row.Field<DateTime?>(dataColumn);
                                if (dateValue.HasValue)
                                {
                                    row[dataColumn] = dateValue.Value.Date;
                                }
                            }
                        }

                        // Two column objects are created from the same metadata, one per grid.
                        var queryColumn = _queryPropertiesTemplateHelper.CreateColumn(dataProperty, dataColumn);
                        dataTableColumns.Add(queryColumn);

                        var secondColumn = _queryPropertiesTemplateHelper.CreateColumn(dataProperty, dataColumn);
                        dataTableColumnsForJobsToProcess.Add(secondColumn);

                        // Columns for query properties that are not selected are built anyway and
                        // recorded, so they can be hidden instead of left out.
                        if (!queryProperty.IsSelected)
                        {
                            _nonDisplayedSourceJobsColumns.Add(queryColumn);
                            _nonDisplayedJobsToProcessColumns.Add(secondColumn);
                        }
                    }
                }

                // Add any custom calculated values last so they are displayed at the end of the grid.
                foreach (var calculatedValue in _selectedQuery.CalculatedValues
                    .Where(cv => cv.IsSelected)
                    .OrderBy(cv => cv.ItemOrderInQuery))
                {
                    // Selected calculated values are placed by ItemOrderInQuery: -1 or an index at
                    // or past the current count appends. Example: with 4 columns, order 2 inserts
                    // at index 2 and shifts the rest right, while order 7 appends. Processing in
                    // ascending order keeps earlier insertions in place for later ones.
                    var queryColumn = QueryPropertiesTemplateHelper.CreateColumn(calculatedValue);
                    if (calculatedValue.ItemOrderInQuery == -1 || calculatedValue.ItemOrderInQuery >= dataTableColumns.Count)
                    {
                        dataTableColumns.Add(queryColumn);
                    }
                    else
                    {
                        dataTableColumns.Insert(calculatedValue.ItemOrderInQuery, queryColumn);
                    }

                    // The same placement is repeated on the second list, whose count can match the
                    // first since both receive the same columns.
                    var secondColumn = QueryPropertiesTemplateHelper.CreateColumn(calculatedValue);
                    if (calculatedValue.ItemOrderInQuery == -1 || calculatedValue.ItemOrderInQuery >= dataTableColumnsForJobsToProcess.Count)
                    {
                        dataTableColumnsForJobsToProcess.Add(secondColumn);
                    }
                    else
                    {
                        dataTableColumnsForJobsToProcess.Insert(calculatedValue.ItemOrderInQuery, secondColumn);
                    }
                }

                // Make all columns visible
                foreach (var dataColumn in dataTableColumns)
                {
                    // Every column starts visible; the columns recorded as not displayed are
                    // hidden again after this loop.
                    dataColumn.Visible = true;

                    // Remove things that would directly alter the SQL query, but keep the others
                    // Leaving the conditional formatting can be useful for when values do not match
                    dataColumn.AllowConditionalFormattingMenu = false;
                    dataColumn.AllowUnboundExpressionEditor = false;
                }
                foreach (var dataColumn in dataTableColumnsForJobsToProcess)
                {
                    // Same settings for the to-process grid's columns, so both grids offer the
                    // same column features.
                    dataColumn.Visible = true;

                    // Remove things that would directly alter the SQL query, but keep the others
                    // Leaving the conditional formatting can be useful for when values do not match
                    dataColumn.AllowConditionalFormattingMenu = false;
                    dataColumn.AllowUnboundExpressionEditor = false;
                }

                // Runs after the loops that make all columns visible, so those loops do not
                // override it.
                SetNonDisplayedColumnVisibility(false);
            }

            // Have the view handle the application of the columns, in case the UI needs to do anything
            _archivePurgeJobsView.ResetGridColumns(dataTableColumns, dataTableColumnsForJobsToProcess);
        }

        /// <summary>
        /// Sets visibility and column chooser availability together for the non-displayed columns
        /// of both grids; with false, those columns cannot be brought back through the chooser.
        /// </summary>
        private void SetNonDisplayedColumnVisibility(bool visible)
        {
            foreach (var gridcolumn in _nonDisplayedSourceJobsColumns)
            {
                gridcolumn.Visible = visible;
                gridcolumn.ShowInColumnChooser = visible;
            }
            foreach (var gridcolumn in _nonDisplayedJobsToProcessColumns)
            {
                gridcolumn.Visible = visible;
                gridcolumn.ShowInColumnChooser = visible;
            }
        }
        #endregion Data Source Methods
    }
}
