/*
 * Shows release structures in an editable grid, along with the master plan and elevation each
 * release traces back to. A query layout is loaded from saved settings, or a default one is built;
 * then the query runs against structure metadata. UpdateDataSource adds master columns to the
 * result table, and GenerateColumns builds the grid columns from that table. InitializeReleaseGrid
 * runs the load on a worker thread and builds the columns on the UI thread. EditGrid changes the
 * layout, saves it and reloads. Edits go through a QueryChangeTracker that AcceptChanges commits,
 * and the pending-changes flag lives on the shared controller.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Projects
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using AuditTracking;
    using Common.BusinessEntities;
    using Common.BusinessEntities.FilterConfiguration;
    using Common.BusinessManagers.FilterConfiguration;
    using Common.Resources;
    using Common.SecurityLogic;
    using Common.UI;
    using Common.UI.Extensions;
    using Common.UI.FilterConfiguration;
    using Common.UI.Helpers;
    using Common.UI.Services;
    using Common.UI.ViewModel;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;
    using Events;
    using Foundation.UI.Controls;
    using Foundation.UI.ViewModel;
    using Foundation.Units.UI;
    using Foundation.Utilities.Threading;
    using Foundation.Validation;
    using Infrastructure.BC;
    using Infrastructure.Entity;
    using Infrastructure.ManagerBC;
    using Infrastructure.Resources;
    using ProjectManagement.BusinessEntities;
    using ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using ProjectManagement.BusinessEntities.SecurityLogic;
    using ProjectManagement.BusinessEntities.TrackingPoints;
    using ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using ProjectManagement.BusinessManagers.ProductItemStructures;
    using ProjectManagement.BusinessManagers.TrackingPoints;
    using ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints;
    using ProjectManagement.Resources;
    using Prism.Commands;
    using Prism.Events;
    using Services;
    using Services.ImportSync;
    using static Common.BusinessManagers.FilterConfiguration.DataTableUtilities;
    using Resource = Common.Resources.Resource;

    /// <summary>
    /// Abstract base for release grids. A derived class supplies the settings id of its saved
    /// layout, the filters applied before every query, and whether the linked-flag column is shown.
    /// </summary>
    public abstract class BaseTractReleasesViewModel : SavableBaseViewModel, ITractProject, ITractReleasesData
    {
        /// <summary>
        /// Rebuilt from scratch by each GenerateColumns call and exposed read-only through Columns.
        /// </summary>
        private readonly ObservableCollection<GridColumn> _columns = new ObservableCollection<GridColumn>();
        private readonly DelegateCommand _editGridCommand;
        private readonly DelegateCommand _unlinkCommand;
        private readonly DelegateCommand<DataRow> _navigateCommand;
        private readonly DelegateCommand<CommonBusinessObjectType?> _openAttachmentFolderCommand;
        private readonly DelegateCommand<long?> _displayPreviewImageCommand;
        /// <summary>
        /// Used by UpdateDataSource to find and load the order transaction that owns a master
        /// structure, and by Unlink to clone, lock and touch the transactions on both sides of a
        /// link.
        /// </summary>
        private readonly OrderTransactionManagerBC _otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        /// <summary>
        /// Follows structure links: file links when resolving masters, transaction links when
        /// filling the linked flag.
        /// </summary>
        private readonly TractQuoteManagerBC _tqmbc = ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();
        private readonly IEditableQueryResultsManager _resultsManager;
        private readonly QueryPropertiesTemplateHelper _helper;
        /// <summary>
        /// Read once at construction, so IsEditable and the edit-grid command reflect the Releases
        /// privilege the user had when the view model was created.
        /// </summary>
        private readonly Privilege _privilege;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsDialogService _projectsDialogService;

        private IProjectsController _controller;
        private IEventAggregator _eventAggregator;
        private ImportSyncService _importSyncService;
        /// <summary>
        /// Maps a release structure database id to its master structure. It is cleared and refilled
        /// on every reload, and also stops a release id from being resolved twice when several rows
        /// share it.
        /// </summary>
        private Dictionary<long, Structure> releaseIdMasters = new Dictionary<long, Structure>();
        private IImageWindow _imageWindow;
        private bool _isEditingCell = false;
        private DataTable _dataTable;
        /// <summary>
        /// Created in the constructor by LoadGridColumns and replaced only by EditGrid. It drives
        /// both the query statement and which result columns become grid columns.
        /// </summary>
        private QueryPacket _queryPacket;
        /// <summary>
        /// Assigned from outside through ChangeTracker; while it is null there is nothing to commit
        /// and no reload is blocked.
        /// </summary>
        private QueryChangeTracker _changeTracker;
        private DataRowView _selectedRow;
        /// <summary>
        /// Set by the view; AcceptChanges refuses to commit while this editor reports a validation
        /// error.
        /// </summary>
        private BaseEdit _activeEditor;
        private bool _isLoading;
        /// <summary>
        /// Database ids of every structure in the current project's order transactions.
        /// UpdateDataSource uses it to tell whether a file-linked parent is already the master.
        /// </summary>
        private List<long?> _masterStructureDbIds = new List<long?>();

        public BaseTractReleasesViewModel(
            SavableViewModelDependencies dependencies,
            IProjectsController controller,
            IEventAggregator eventAggregator,
            ImportSyncService importSyncService,
            QueryPropertiesTemplateHelper templateHelper,
            IEditableQueryResultsManager resultsManager,
            ICommonDialogService commonDialogService,
            IProjectsDialogService projectsDialogService)
            : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _importSyncService = importSyncService;
            _helper = templateHelper;
            _resultsManager = resultsManager;
            _commonDialogService = commonDialogService;
            _projectsDialogService = projectsDialogService;
            _privilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.Releases, null);

            _editGridCommand = new DelegateCommand(EditGrid, () => IsEditable);
            _unlinkCommand = new DelegateCommand(Unlink);
            _navigateCommand = new DelegateCommand<DataRow>(Navigate);
            _openAttachmentFolderCommand = new DelegateCommand<CommonBusinessObjectType?>(OpenAttachmentFolder);
            _displayPreviewImageCommand = new DelegateCommand<long?>(DisplayPreviewImage);

            // First() throws when the results manager has no handler of the given type, so the
            // manager must be configured with both tracking point handlers. Both get the same
            // date-mover review dialog.
            _resultsManager.GetColumnChangeHandlers().OfType<TrackingPointColumnChangedHandler>().First().SetOpenDateMoverReviewDialog(_projectsDialogService.OpenDateMoverReviewDialog);
            _resultsManager.GetColumnChangeHandlers().OfType<FlattenedTrackingPointColumnChangedHandler>().First().SetOpenDateMoverReviewDialog(_projectsDialogService.OpenDateMoverReviewDialog);

            // Runs in the constructor so a query packet always exists before InitializeReleaseGrid
            // or EditGrid. Because it calls the abstract GetQuerySettingsId, an override runs
            // before the derived constructor body and must not depend on fields set there.
            LoadGridColumns();
        }

        public QueryChangeTracker ChangeTracker
        {
            get { return _changeTracker; }
            set { _changeTracker = value; }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            private set { Set(ref _isLoading, value); }
        }

        public bool IsEditable 
        { 
            get 
            { 
                return _privilege.HasFlag(Privilege.Update); 
            } 
        }

        public BaseEdit ActiveEditor
        {
            get { return _activeEditor; }
            set { _activeEditor = value; }
        }

        /// <summary>
        /// Read twice in UpdateDataSource: once to decide whether to add the IsLinked column and
        /// again, per row, to decide whether to fill it.
        /// </summary>
        public abstract bool ShowIsLinkedColumn { get; }

        public DataTable DataTable
        {
            get { return _dataTable; }
            private set { Set(ref _dataTable, value); }
        }

        public IReadOnlyCollection<GridColumn> Columns 
        { 
            get { return _columns; } 
        }

        /// <summary>
        /// The current grid row. CanEdit, Unlink and OpenAttachmentFolder all act on it and assume
        /// it is set.
        /// </summary>
        public DataRowView SelectedRow 
        {
            get => _selectedRow;
            set
            {
                if (Set(ref _selectedRow, value))
                {
                    if (_selectedRow is DataRowView drv)
                    {
                        EntityKey key = drv.Row.GetEntityKey();
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the controller's current-level flag, so other views at the same level see
        /// and clear the same pending-changes state.
        /// </summary>
        public override bool HasChanges
        {
            get { return _controller.CurrentLevelHasChanges; }
            set { _controller.CurrentLevelHasChanges = value; }
        }

        public IEditableQueryResultsManager ResultsManager 
        {
            get { return _resultsManager; }
        }

        public bool IsEditingCell
        {
            get { return _isEditingCell; }
            set { Set(ref _isEditingCell, value); }
        }

        public ICommand EditGridCommand 
        { 
            get { return _editGridCommand; } 
        }

        public ICommand UnlinkCommand 
        { 
            get { return _unlinkCommand; } 
        }

        public ICommand NavigateCommand
        {
            get { return _navigateCommand; }
        }

        public ICommand OpenAttachmentFolderCommand 
        { 
            get { return _openAttachmentFolderCommand; } 
        }

        public ICommand DisplayPreviewImageCommand
        {
            get { return _displayPreviewImageCommand; }
        }
        /// <summary>
        /// Returns true only when there were tracked changes, the active editor was valid, and the
        /// commit left no row errors on the table. In every other case nothing is reloaded and
        /// HasChanges is left as it was.
        /// </summary>
        public bool AcceptChanges()
        {
            bool saved = false;
            if (_changeTracker?.HasChanges == true)
            {
                if (_activeEditor?.HasValidationError == true)
                {
                    return false;
                }

                try
                {
                    // The busy cursor is restored in the finally block even if Commit throws.
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    _changeTracker.Commit();
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }

                // Row errors left by the commit keep saved false and the changes flagged, so the
                // user can correct the cells. A reload then runs only if the tracker no longer
                // reports changes.
                if (!_dataTable.HasErrors)
                {
                    UpdateDataSource();
                    saved = true;
                    HasChanges = false;
                }
            }

            return saved;
        }

        public bool CanEdit(DataColumn column)
        {           
            // Returns false without a selection. With a selection, ChangeTracker must already be
            // assigned, because its Context is read.
            return SelectedRow != null && ResultsManager.CanEdit(ChangeTracker.Context, SelectedRow.Row, column);
        }

        /// <summary>
        /// Sets IsLoading at once, then applies the filters and runs the query on a thread-pool
        /// thread.
        /// </summary>
        public void InitializeReleaseGrid()
        {
            IsLoading = true;
            Task.Run(() =>
            {
                try
                {
                    ResetReleaseFilters(_queryPacket);
                    UpdateDataSource();
                }
                finally
                {
                    // The finally block hands off to the UI thread, so columns are regenerated and
                    // IsLoading is cleared even when the background load throws.
                    SmartDispatcher.Invoke(() =>
                    {
                        GenerateColumns();
                        // Raised again from the UI thread, because the DataTable setter may have
                        // run on the worker thread during UpdateDataSource.
                        OnPropertyChanged(nameof(DataTable));
                        OnPropertyChanged(nameof(SelectedRow));
                        IsLoading = false;
                    });
                }
            });
        }


        /// <summary>
        /// Key of the persisted grid layout; LoadGridColumns reads it and EditGrid writes it.
        /// </summary>
        protected abstract Guid GetQuerySettingsId();

        /// <summary>
        /// Applied to the packet before each query, both at initial load and after an EditGrid
        /// change.
        /// </summary>
        protected abstract void ResetReleaseFilters(QueryPacket queryPacket);

        /// <summary>
        /// Returns true when the caller may proceed. That happens with no pending changes, after
        /// Yes (saved through AcceptChanges) or after No (discarded through CancelChanges).
        /// </summary>
        internal bool CheckAndSaveChanges()
        {
            var shouldCancel = false;

            if (_changeTracker?.HasChanges == true)
            {
                // Changes have been made, ask the user what to do with them
                var query = MessageBoxEx.ShowQuestionMessage(Infrastructure.Resources.Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel);

                switch (query)
                {
                    // Save changes before new release selected
                    case MessageBoxEx.ResultValue.Yes:
                        this.AcceptChanges();
                        break;

                    // Discard changes before new release selected
                    case MessageBoxEx.ResultValue.No:
                        this.CancelChanges();
                        break;

                    // Cancel the operation and do not change the selection
                    case MessageBoxEx.ResultValue.Cancel:
                    // Closing the prompt without choosing counts the same as Cancel, so the caller
                    // keeps the current state.
                    case MessageBoxEx.ResultValue.None:
                        shouldCancel = true;
                        break;

                    default:
                        break;

                }
            }

            return !shouldCancel;
        }

        /// <summary>
        /// Requests the setting for this view's id with an empty owner Guid, the same owner
        /// EditGrid passes when it saves.
        /// </summary>
        private void LoadGridColumns()
        {
            // Attempt to load the grid configuration that the user previously saved
            string setting = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>((SettingsBC.CustomFunction)SettingsBC.CustomFunction.GetMultipleSettings, new object[] {
                new Guid[] { GetQuerySettingsId() },
                new Guid?[] { Guid.Empty }
            })?.FirstOrDefault()?.Xml;

            // If the user has previously saved a grid configuration, load it
            if (!string.IsNullOrWhiteSpace(setting))
            {
                // A saved layout completely replaces the default; its saved property list is used
                // as is.
                _queryPacket = MetadataParser.GetPacketFromXML(setting);
            }
            // Otherwise, create a default one since we need at least one of the specific property to exist in the grid
            else
            {
                // The default packet holds just the structure reference property. If that property
                // is missing from the structure metadata, the packet starts empty.
                QueryProperty structureQueryProperty = new QueryProperty(
                    ((BusinessObjectMetadata)Metadata.Instance.Lookup(Metadata.BusinessObjectStructure)).Properties.FirstOrDefault(x => x.Id == Metadata.StructureBusinessPropertyStructureReference));
                _queryPacket = new QueryPacket();
                if (structureQueryProperty != null)
                {
                    _queryPacket.QueryProperties.Add(structureQueryProperty);
                }
            }
        }

        private void UpdateDataSource()
        {
            // Returns early while edits are uncommitted, so a refresh cannot throw away the user's
            // unsaved cell values.
            if (_changeTracker?.HasChanges == true)
            {
                return;
            }

            // Also leaves the current table in place when the controller's cached order
            // transaction has pending changes. With no cached transaction the reload goes ahead.
            if (_controller.CachedCurrentOrderTransaction == null || !_otmbc.GetChanges(_controller.CachedCurrentOrderTransaction).Any())
            {
                BusinessObjectMetadata metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectStructure) as BusinessObjectMetadata;
                // Turns the packet XML into a search statement against structure metadata; the out
                // parameters are passed on to the search call below.
                string statement = MetadataParser.ParseXML(_queryPacket.BuildXML(), metadata, true, out ParseXmlOutParameters outParameters, out string logicalSearchIdentifier, out string uiMessages);

                // Generate a list of master structures
                _masterStructureDbIds.Clear();

                // for each tract in Project, loop through Structures
                _controller.CachedCurrentProject.OrderTransactions.ForEach(x =>
                {
                    // for each Structure in the Tract, add Id to a List
                    x.Structures.ForEach(s => _masterStructureDbIds.Add(s.DatabaseId));
                });

                // Runs the search; the project's structure ids gathered just above are used below
                // to stop the master lookup at the right level.
                DataTable dataTable = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(statement, outParameters);

                // Three extra columns are appended after the query columns and hold entity objects
                // instead of scalars. Each gets a blank property descriptor so GenerateColumns can
                // read metadata from it.
                DataColumn partyInfoColumn = new DataColumn(ProjectManagement.Resources.Resource.TractMaster_MasterPrefix + "PlanName", typeof(OrderTransaction));
                partyInfoColumn.DefaultValue = null;
                dataTable.Columns.Add(partyInfoColumn);
                new DataColumnPropertyInfo(partyInfoColumn.ColumnName, new BusinessPropertyMetadata()).ApplyTo(partyInfoColumn);

                DataColumn structureColumn = new DataColumn(ProjectManagement.Resources.Resource.TractMaster_MasterPrefix + "Elevation", typeof(Structure));
                structureColumn.DefaultValue = null;
                dataTable.Columns.Add(structureColumn);
                new DataColumnPropertyInfo(structureColumn.ColumnName, new BusinessPropertyMetadata()).ApplyTo(structureColumn);

                // Stays null when the linked column is hidden; every later use is guarded by
                // ShowIsLinkedColumn.
                DataColumn isLinkedColumn = null;
                if (ShowIsLinkedColumn)
                {
                    isLinkedColumn = new DataColumn(ProjectManagement.Resources.Resource.TractMaster_MasterPrefix + "IsLinked", typeof(bool));
                    isLinkedColumn.DefaultValue = false;
                    dataTable.Columns.Add(isLinkedColumn);
                    new DataColumnPropertyInfo(isLinkedColumn.ColumnName, new BusinessPropertyMetadata()).ApplyTo(isLinkedColumn);
                }

                releaseIdMasters.Clear();
                foreach (DataRow row in dataTable.Rows)
                {
                    EntityKey key = row.GetEntityKey();
                    // Rows without an entity key are skipped. When several rows share a release
                    // id, only the first one gets the master columns; the rest keep the null
                    // defaults.
                    if (key != EntityKey.NullValue && !releaseIdMasters.ContainsKey(key.Id))
                    {
                        // Walks up file links. The release's parent is the master if the current
                        // project owns it; otherwise the parent's own file-linked structure is the
                        // master. For example, release 500 links to 300: if the project has 300,
                        // the master is 300, else the link of 300 (say 100) is the master.
                        long? parentStructureDbId = _tqmbc.GetLinkedStructureIdFromStructureId(key.Id, StructureLinkType.File);

                        long? masterStructureDbId = _masterStructureDbIds.Contains(parentStructureDbId)
                            ? parentStructureDbId
                            : _tqmbc.GetLinkedStructureIdFromStructureId(parentStructureDbId, StructureLinkType.File);

                        // A release with no master keeps null master columns and a false linked
                        // flag.
                        if (masterStructureDbId.HasValue)
                        {
                            KeyValuePair<Guid, long>? masterKeyTransaction = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(masterStructureDbId.Value, nameof(Structure));
                            // The owning transaction is loaded shallow and then realized, so its
                            // Structures list is filled before the master structure is picked by
                            // database id.
                            OrderTransaction tractMaster = _otmbc.GetShallowOrderTransactions(new List<Guid> { masterKeyTransaction.Value.Key }).FirstOrDefault();
                            _otmbc.RealizeShallowLoadedOrderTransaction(tractMaster);
                            Structure masterStructure = tractMaster.Structures.FirstOrDefault(x => x.DatabaseId == masterStructureDbId);                            
                            releaseIdMasters.Add(key.Id, masterStructure);
                            row[structureColumn] = masterStructure;
                            row[partyInfoColumn] = tractMaster;

                            if (ShowIsLinkedColumn)
                            {
                                // The linked flag becomes true only when the release also has a
                                // transaction-type link; otherwise it keeps its false default.
                                long? parentTransactionStructureId = _tqmbc.GetLinkedStructureIdFromStructureId(key.Id, StructureLinkType.Transaction);
                                if (parentTransactionStructureId.HasValue)
                                {
                                    row[isLinkedColumn] = true;
                                }
                            }
                        }
                    }
                }

                // Assigned only after every row is filled, so bindings never see a half-built
                // table.
                this.DataTable = dataTable;
            }
        }

        /// <summary>
        /// Builds grid columns only for result columns whose metadata is not hidden and that match
        /// a property in the current packet, so the added master columns appear only when they
        /// match.
        /// </summary>
        private void GenerateColumns()
        {
            _columns.Clear();

            // Create a list of dynamic columns to add to the grid
            // Build this list before actually adding the columns to the grid so that we can sort the
            // columns the way we want (because "ShowIn" defaults to "CustomizationForm").
            var dynamicCols = new List<GridColumn>();

            // Add columns for each query property
            var queryProperties = _queryPacket.QueryProperties;
            foreach (DataColumn col in this.DataTable.Columns)
            {
                BusinessPropertyMetadata bpDescriptor = col.GetPropertyMetadata();
                // If this column is a proxy property, figure out the source value controlling the proxy
                // so that we can access the lookup table
                if (bpDescriptor.SourcePropertyId != Guid.Empty)
                {
                    // A proxy column is resolved to its source property. The hidden check, the
                    // packet match and the column template all then use the source's metadata.
                    bpDescriptor = MetadataParser.ProxyPropertyService.GetSourceProperty(bpDescriptor);
                }

                // If the property isn't hidden
                if (!bpDescriptor.Hide)
                {
                    // Find a query property that matches the current column
                    QueryProperty queryProperty = queryProperties.FirstOrDefault(x => x.BusinessProperty == bpDescriptor);

                    // The value should be safe but we'll double-check anyway
                    if (queryProperty != null)
                    {
                        // If the column contains dates, clear out any time value
                        if (col.DataType == typeof(DateTime))
                        {
                            // Cell values are rewritten in place. For a date-only property, a
                            // value at 14:30 becomes midnight of the same day; null cells are left
                            // alone.
                            if (!bpDescriptor.IsTime)
                            {
                                foreach (DataRow row in DataTable.Rows)
                                {
                                    DateTime? cellDate = row.Field<DateTime?>(col);
                                    if (cellDate.HasValue)
                                    {
                                        row[col] = cellDate.Value.Date;
                                    }
                                }
                            }
                        }

                        // If the column is a volume value, convert it to the default company unit.
                        if (col.DataType == typeof(float))
                        {
                            // Every cell of a volume column, null or not, is passed through
                            // VolumeConverter with the unit string given here, and the result is
                            // written back to the row.
                            if (bpDescriptor.IsVolume)
                            {
                                foreach (DataRow row in DataTable.Rows)
                                {
                                    row[col] = new VolumeConverter { ExternalUnits = "Medium" }.Convert(row.Field<float?>(col), typeof(float), "Medium", CultureInfo.CurrentCulture);
                                }
                            }
                        }

                        // Create the column
                        var column = _helper.CreateColumn(bpDescriptor, col, allowEditing: queryProperty.IsEditable);
                        // Columns are made visible and collected first, then added to the grid in
                        // a single range at the end.
                        column.Visible = true;
                        dynamicCols.Add(column);

                        // These must be set at runtime rather than at design time
                        // to avoid crashed on startup.
                        column.AllowConditionalFormattingMenu = true;
                        // Together with the filter condition, these are set on every generated
                        // column at runtime, as the comment above requires.
                        column.AllowUnboundExpressionEditor = true;
                        column.AutoFilterCondition = AutoFilterCondition.Contains;
                    }
                }
            }

            // Add the new columns to the grid
            _columns.AddRange(dynamicCols);
        }

        /// <summary>
        /// Flow: settle pending changes, let the user edit the property list, reject an empty list,
        /// save the new layout, then reload and rebuild the columns synchronously on the calling
        /// thread.
        /// </summary>
        private void EditGrid()
        {
            // Stops if the user cancels the pending-changes prompt.
            if (!CheckAndSaveChanges())
            {
                return;
            }

            // Prompt the user for setup changes
            BusinessObjectMetadata metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectStructure) as BusinessObjectMetadata;
            // The dialog edits the query's Content in place; the result is read back from
            // query.Content below.
            QueryModel query = new QueryModel(Guid.Empty, FilterType.QueryProperty, Metadata.BusinessObjectStructure)
            {
                Content = _queryPacket.BuildXML(),
                BusinessObjectMetadata = metadata
            };


            // Only an explicit true continues; false or null from the dialog leaves the layout
            // unchanged.
            if (_commonDialogService.ShowQueryPropertySetupDialog(query) != true)
            {
                return;
            }

            // Parse the query packet XML and load it into _queryPacket
            QueryPacket queryPacket = MetadataParser.GetPacketFromXML(query.Content);

            // If the modified query packet does not contain any query properties, show error message and exit
            if (!queryPacket.QueryProperties.Any())
            {
                // An empty selection is reported as two validation messages, and the existing
                // packet and saved setting are kept.
                System.Collections.Generic.List<string> validationMessages = new System.Collections.Generic.List<string>();
                validationMessages.Add(Resource.InvalidSyntax_CannotResolveSelectPhrase);
                validationMessages.Add(ProjectManagement.Resources.Resource.QueryProperties_MustSelectAtLeastOne);

                MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_ValidatingData, validationMessages);
                return;
            }

            _queryPacket = queryPacket;
            // Filters are cleared before saving, so only the property selection is stored;
            // ResetReleaseFilters is applied to the packet again afterwards.
            _queryPacket.Filters.Clear();

            // Save changes to settings object
            TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>((SettingsBC.CustomFunction)SettingsBC.CustomFunction.UpdateSettings, new object[] {
                GetQuerySettingsId(),
                SettingsOwnerType.System,
                Guid.Empty,
                typeof(BaseTractReleasesViewModel).ToString(),
                SettingStorageMode.Xml,
                _queryPacket.BuildXML(),
                null,
                SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext).DBVersion.ToString()
            });

            // Unlike InitializeReleaseGrid, the reload and column rebuild here run on the caller's
            // thread. The reload still does nothing if the change tracker has uncommitted edits.
            ResetReleaseFilters(_queryPacket);

            // Update the contents of the data set
            UpdateDataSource();

            // Recreate the columns of the grid
            GenerateColumns();
        }

        /// <summary>
        /// Acts on the selected row, which must be set, and that row's structure must be linked,
        /// because the link ids are read with .Value.
        /// </summary>
        private void Unlink()
        {
            StructureManagerBC structureManager = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            long releaseStructureDbId = _selectedRow.Row.GetEntityKey().Id;

            KeyValuePair<Guid, long>? originalTransactionKeyPair = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(releaseStructureDbId, typeof(Structure).Name);
            // Clones the owning transaction with references, updating its timestamp and locking
            // it, and then finds the release structure inside the clone by database id.
            OrderTransaction orderTransaction = _otmbc.GetClonedOrderTransaction(originalTransactionKeyPair.Value.Value, out bool isShallow, includeReferences: true,
                updateTimeStamp: true, performLock: true);
            Structure structure = orderTransaction.Structures.FirstOrDefault(x => x.DatabaseId == releaseStructureDbId);
            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
            // Both link ids are read before UnlinkStructure runs, so the other side of the link
            // can still be notified and its transaction touched afterwards.
            Guid transactionGuid = structure.LinkedStructureId.Value;
            long transactionStructureDbId = structure.LinkedStructureDbId.Value;

            // A null or empty broken-rules list counts as success; any broken rule skips syncing,
            // events and timestamp updates.
            IList<BrokenRule> brokenRules = structureManager.UnlinkStructure(structure);
            if (brokenRules == null || !brokenRules.Any())
            {
                this._importSyncService.SyncModelToStructure(structure, orderTransaction, _controller.PricingEngine, _controller.ShellId);

                // Link-status events are published for both the release structure and the
                // structure it was linked to, so views of either side can refresh.
                _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
                _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(transactionGuid));

                _otmbc.UpdateTransactionTimeStamp(orderTransaction.Id);

                // The other side's owning transaction is also cloned with a lock and a timestamp
                // update, and then its timestamp is updated.
                KeyValuePair<Guid, long>? originalTransactionKeyPair2 = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(transactionStructureDbId, typeof(Structure).Name);
                OrderTransaction orderTransaction2 = _otmbc.GetClonedOrderTransaction(originalTransactionKeyPair2.Value.Value, out bool isShallow2, includeReferences: true,
                    updateTimeStamp: true, performLock: true);

                _otmbc.UpdateTransactionTimeStamp(orderTransaction2.Id);
            }
        }

        private void Navigate(DataRow dataRow)
        {
            EntityKey projectKey = dataRow.GetEntityKey();
            if (projectKey != null)
            {
                // Asks the shell to open the row's entity as a Release, passing the unique id and
                // database id pair and this controller's shell id.
                _eventAggregator.GetEvent<Common.UI.Events.OpenEntityEvent>().Publish(new Common.UI.Events.OpenEntityEventArgs(
                    new KeyValuePair<Guid, long>(projectKey.UniqueId, projectKey.Id),
                    Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Release.ToString(),
                    this._controller.ShellId));
            }
        }

        private void OpenAttachmentFolder(CommonBusinessObjectType? attachmentLevel)
        {
            BusinessObjectMetadata metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectStructure) as BusinessObjectMetadata;
            // Opens attachments at the requested level for the selected row's structure, which
            // must be set.
            _projectsDialogService.OpenToAttachmentsFolder(
                attachmentLevel,
                metadata,
                _selectedRow.Row.GetEntityKey().Id);
        }

        private void DisplayPreviewImage(long? structureDbId)
        {

            // A single preview window is reused; a new one is created and shown only when none is
            // open.
            if (_imageWindow == null)
            {
                _imageWindow = _commonDialogService.CreateImageWindow();

                // Handle this as a one-time event so that we don't have to worry about cleanup.
                EventHandler CreatingHandler = null;
                // The handler removes itself and clears the field when the window closes, so the
                // next call creates a fresh window.
                CreatingHandler = (object sender, EventArgs args) =>
                {
                    if (_imageWindow != null)
                    {
                        _imageWindow.Closed -= CreatingHandler;
                        _imageWindow = null;
                    }
                };

                // Let us know when the window is closed
                _imageWindow.Closed += CreatingHandler;

                // Display the window
                _imageWindow.Show();
            }

            // Set on every call, which retargets an open window to the requested structure; for a
            // new window it is set after Show.
            _imageWindow.StructureDbId = structureDbId;
        }
    }
}
