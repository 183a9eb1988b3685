using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Admin.UI;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessEntities.ModelAccess;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.Workflow;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.ModelAccess;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Commands.FilterConfiguration;
using LormeNix.Common.UI.Converter.FilterConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.RowProcessing;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.Services.FilterConfiguration;
using LormeNix.Common.UI.ValueContainers.FilterConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.ManagementApp.Interfaces.TrackingPoints;
using LormeNix.ModelApp.Interfaces.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Reporting.UI;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.SortEngine;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>The base view model for window containing tract releases or linked sub structures.</summary>
    public abstract class BaseTractReleaseWindowViewModel
        : SavableBaseViewModel,
            ITractProject,
            ITractReleasesData
    {
        private readonly DelegateCommand _editGridCommand;
        private readonly DelegateCommand _unlinkCommand;
        private readonly DelegateCommand<DataRow> _navigateCommand;
        private readonly DelegateCommand<CommonBusinessObjectType?> _openAttachmentFolderCommand;
        private readonly DelegateCommand<long?> _displayPreviewImageCommand;

        private readonly Privilege _privilege;

        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsDialogService _projectsDialogService;
        private readonly IProjectsController _controller;
        private readonly IEventAggregator _eventAggregator;

        private readonly Services.ImportSync.ImportSyncService _importSyncService;
        private readonly IEditableQueryResultsManager _resultsManager;

        private readonly QueryPropertiesTemplateHelper _helper;
        private LormeNix.Common.UI.Services.IImageWindow? _imageWindow = null;

        private bool _isEditingCell;
        private DataTable _dataTable;
        private QueryPacket _queryPacket;
        private QueryChangeTracker _changeTracker;
        private readonly ObservableCollection<GridColumn> _columns = [];
        private DataRowView _selectedRow;
        private Dictionary<long, Structure> _releaseIdMasters = [];
        private BaseEdit _activeEditor;
        private bool _isLoading;

        protected readonly ProjectManagerBC _pmbc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        protected readonly OrderTransactionManagerBC _otmbc = ManagerBCMapper
            .Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers
            .InquiriesQuotesOrders.OrderTransactionManagerBC, LormeNix.ProjectManagement.BusinessEntities
            .InquiriesQuotesOrders.OrderTransaction>();
        protected readonly StructureManagerBC _strmbc = ManagerBCMapper
            .Instance.GetManagerBC<StructureManagerBC, Structure>();
        protected readonly TractQuoteManagerBC _tqmbc = ManagerBCMapper
            .Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers
            .InquiriesQuotesOrders.TractQuoteManagerBC, LormeNix.ProjectManagement.BusinessEntities
            .InquiriesQuotesOrders.TractQuote>();

        private readonly ApplicationSelectionListItem _contextProjectCategory;
        private readonly EntityKey _contextEntityKey;

        /// <summary>
        /// The Master Project Entity Key, based on the Context Project Entity Key. If a Master Project Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        private EntityKey _masterProjectKey;

        /// <summary>
        /// The Master Transaction Entity Key, based on the Context Transaction Entity Key. If a Master Transactio Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        private EntityKey _masterTransactionKey;

        /// <summary>
        /// The Quote Project Entity Key, based on the Context Project Entity Key. If a Quote Project Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        private EntityKey _quoteProjectKey;
        /// <summary>
        /// The Quote Transaction Entity Key, based on the Context Transaction Entity Key. If a Quote Transactio Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        private EntityKey _quoteTransactionKey;

        /// <summary>
        /// The flag indicating whether the Master Structure is being used in place of the Quote Structure in unlinked tracts.
        /// The current default functionality is that new release quotes (Tract Quotes) and Models are not produced in unlinked tracts.
        /// </summary>
        private bool _usingTractMastersAsTractQuotes;

        /// <summary>Initializes a new instance of the <see cref="BaseTractReleaseWindowViewModel" /> class.</summary>
        /// <param name="dependencies">The dependencies.</param>
        /// <param name="controller">The projects controller.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="importSyncService">Service for syncing model to structure.</param>
        /// <param name="templateHelper">Helper class for constructing query properties data template.</param>
        /// <param name="resultsManager">The results manager.</param>
        /// <param name="commonDialogService">A service that handles the opening of dialogs.</param>
        public BaseTractReleaseWindowViewModel(SavableViewModelDependencies dependencies,
            IProjectsController controller,
            IEventAggregator eventAggregator,
            Services.ImportSync.ImportSyncService importSyncService,
            QueryPropertiesTemplateHelper templateHelper,
            IEditableQueryResultsManager resultsManager,
            ICommonDialogService commonDialogService,
            IProjectsDialogService projectsDialogService,
            LormeNix.Common.UI.Events.TractReleaseBuilderEventArgs releaseBuilderArgs)
            : base(dependencies)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _importSyncService = importSyncService;
            _helper = templateHelper;
            _resultsManager = resultsManager;
            _commonDialogService = commonDialogService;
            _projectsDialogService = projectsDialogService;

            // The privilege is read once, at construction. IsEditable and the edit grid command's
            // CanExecute do not see permission changes made while the window is open.
            _privilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.QuoteOrderDetails);

            // Only EditGrid is gated by the privilege. Unlink, navigate, attachment and preview
            // commands run regardless of IsEditable.
            _editGridCommand = new DelegateCommand(EditGrid, () => IsEditable);
            _unlinkCommand = new DelegateCommand(Unlink);
            _navigateCommand = new DelegateCommand<DataRow>(Navigate);
            _openAttachmentFolderCommand = new DelegateCommand<CommonBusinessObjectType?>(OpenAttachmentFolder);
            _displayPreviewImageCommand = new DelegateCommand<long?>(DisplayPreviewImage);

            // set the open date mover dialog, always using the one from resultsManager
            ((EditableQueryResultsManager)_resultsManager).GetColumnChangeHandlers().OfType<TrackingPointColumnChangedHandler>().First().SetOpenDateMoverReviewDialog(_projectsDialogService.OpenDateMoverReviewDialog);
            ((EditableQueryResultsManager)_resultsManager).GetColumnChangeHandlers().OfType<FlattenedTrackingPointColumnChangedHandler>().First().SetOpenDateMoverReviewDialog(_projectsDialogService.OpenDateMoverReviewDialog);

            _contextEntityKey = releaseBuilderArgs.ContextEntityKey;
            _contextProjectCategory = releaseBuilderArgs.ProjectCategory;

            // Columns are loaded from saved settings before any data query. UpdateDataSource and
            // GenerateColumns both read _queryPacket and assume it is set.
            LoadGridColumns();
        }

        /// <summary>
        /// When true, UpdateDataSource adds a boolean IsLinked column and fills it per row. When
        /// false, that column never exists in the table.
        /// </summary>
        public abstract bool ShowIsLinkedColumn { get; }

        #region Properties

        /// <summary>Gets or sets the change tracker.</summary>
        /// <value>The change tracker.</value>
        public QueryChangeTracker ChangeTracker
        {
            get { return _changeTracker; }
            set { _changeTracker = value; }
        }

        /// <summary>Gets a value indicating whether this view model controller is loading.</summary>
        /// <value><c>true</c> if loading; otherwise, <c>false</c>.</value>
        public bool IsLoading
        {
            get { return _isLoading; }
            private set { Set(ref _isLoading, value); }
        }

        /// <summary>Gets a value indicating whether this instance is toggled editing enabled.</summary>
        /// <value><c>true</c> if this instance is toggled editing enabled; otherwise, <c>false</c>.</value>
        public bool IsEditable { get { return _privilege.HasFlag(Privilege.Update); } }

        /// <summary>Gets or sets the active editor.</summary>
        /// <value>The active editor.</value>
        public BaseEdit ActiveEditor
        {
            get { return _activeEditor; }
            set { _activeEditor = value; }
        }

        /// <summary>Gets the data table.</summary>
        /// <value>The data table.</value>
        public DataTable DataTable
        {
            get { return _dataTable; }
            private set { Set(ref _dataTable, value); }
        }

        /// <summary>Gets the columns.</summary>
        /// <value>The columns.</value>
        public IReadOnlyCollection<GridColumn> Columns
        {
            get { return _columns; }
        }

        /// <summary>Gets or sets the selected row.</summary>
        /// <value>The selected row.</value>
        public DataRowView SelectedRow
        {
            get { return _selectedRow; }

            set
            {
                if (Set(ref _selectedRow, value))
                {
                    if (_selectedRow != null)
                    {
                        DataTableUtilities.GetEntityKey(_selectedRow.Row);
                    }
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether view model has changes.</summary>
        /// <value><c>true</c> if this instance has changes; otherwise, <c>false</c>.</value>
        public override bool HasChanges
        {
            get
            {
                // The change state lives on the controller, not on this instance. Setting
                // HasChanges here clears or raises it for every view sharing the controller's
                // current level.
                return _controller.CurrentLevelHasChanges;
            }

            set
            {
                _controller.CurrentLevelHasChanges = value;
            }
        }

        public IEditableQueryResultsManager ResultsManager
        {
            get { return _resultsManager; }
        }

        /// <summary>Gets a value indicating whether this instance is editing cell.</summary>
        /// <value><c>true</c> if this instance is editing cell; otherwise, <c>false</c>.</value>
        public bool IsEditingCell
        {
            get { return _isEditingCell; }
            set { Set(ref _isEditingCell, value); }
        }

        #region Commands

        /// <summary>Gets the edit grid command.</summary>
        /// <value>The edit grid command.</value>
        public ICommand EditGridCommand { get { return _editGridCommand; } }

        /// <summary>Gets the command to unlink a master structure from a release.</summary>
        public ICommand UnlinkCommand { get { return _unlinkCommand; } }

        /// <summary>Gets the navigate to record command.</summary>
        /// <value>The navigate command.</value>
        public ICommand NavigateCommand { get { return _navigateCommand; } }

        /// <summary>Gets the open attachment folder command.</summary>
        /// <value>The open attachment folder command.</value>
        public ICommand OpenAttachmentFolderCommand { get { return _openAttachmentFolderCommand; } }

        /// <summary>Gets the display preview image command.</summary>
        /// <value>The display preview image command.</value>
        public ICommand DisplayPreviewImageCommand { get { return _displayPreviewImageCommand; } }

        #endregion Commands

        #region Public Methods

        /// <summary>Accepts the changes.</summary>
        /// <returns><c>true</c> if the source data changed; otherwise, <c>false</c> if no changes were made.</returns>
        public bool AcceptChanges()
        {
            bool sourceDataChanged = false;

            // Nothing is committed unless the tracker reports changes. A null tracker counts as no
            // changes, so the method returns false.
            if (_changeTracker?.HasChanges == true)
            {
                // An editor with a validation error blocks the commit entirely, leaving the
                // tracker's pending changes in place.
                if (_activeEditor?.HasValidationError != true)
                {
                    try
                    {
                        // The wait cursor is cleared in the finally block, so a throwing Commit
                        // cannot leave the cursor stuck.
                        Mouse.OverrideCursor = Cursors.AppStarting;
                        _changeTracker.Commit();
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }

                    // Row errors raised by the commit keep HasChanges set and skip the reload, so
                    // the user still sees the failing values.
                    if (!_dataTable.HasErrors)
                    {
                        // The reload runs before HasChanges is cleared. UpdateDataSource still
                        // skips its query if the tracker itself keeps reporting changes after
                        // Commit.
                        UpdateDataSource();
                        sourceDataChanged = true;
                        HasChanges = false;
                    }
                }
            }

            return sourceDataChanged;
        }

        public bool CanEdit(DataColumn column)
        {
            if (SelectedRow != null)
            {
                // This assumes ChangeTracker has been assigned whenever a row is selected; a null
                // tracker throws here.
                return ResultsManager.CanEdit(ChangeTracker.Context, SelectedRow.Row, column);
            }

            return false;
        }

        /// <summary>Initializes the release grid.</summary>
        public void InitializeReleaseGrid()
        {
            // IsLoading is raised on the calling thread before the background work starts, so the
            // view shows loading right away.
            IsLoading = true;
            Task.Run(delegate
            {
                try
                {
                    // Filters are reset and data queried off the UI thread. DataTable is assigned
                    // from this worker thread inside UpdateDataSource.
                    ResetReleaseFilters(_queryPacket);
                    UpdateDataSource();
                }
                finally
                {
                    // The finally block guarantees IsLoading is cleared even when the query
                    // throws. GenerateColumns then runs against whatever DataTable is current,
                    // which may be null if no load has ever succeeded.
                    SmartDispatcher.Invoke(() =>
                        {
                            GenerateColumns();
                            // Change notifications for DataTable and SelectedRow are raised again
                            // on the UI thread, after the columns exist, so bindings refresh with
                            // both in place.
                            OnPropertyChanged(nameof(DataTable));
                            OnPropertyChanged(nameof(SelectedRow));

                            IsLoading = false;
                        }
                    );
                }
            });
        }

        #endregion Public Methods

        protected ApplicationSelectionListItem ContextProjectCategory => _contextProjectCategory;

        protected bool UsingTractMastersAsTractQuotes
        {
            get { return _usingTractMastersAsTractQuotes; }
        }

        /// <summary>
        /// The Master Project Entity Key, based on the Context Project Entity Key. If a Master Project Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        protected EntityKey MasterProjectKey
        {
            get { return _masterProjectKey; }
        }
        /// <summary>
        /// The Master Transaction Entity Key, based on the Context Transaction Entity Key. If a Master Transactio Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        protected EntityKey MasterTransactionKey
        {
            get { return _masterTransactionKey; }
        }
        /// <summary>
        /// The Quote Project Entity Key, based on the Context Project Entity Key. If a Quote Project Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        protected EntityKey QuoteProjectKey
        {
            get { return _quoteProjectKey; }
        }
        /// <summary>
        /// The Quote Transaction Entity Key, based on the Context Transaction Entity Key. If a Quote Transactio Id
        /// cannot be resolved based on the the Context, this will be set to an EntityKey.NullValue.
        /// </summary>
        protected EntityKey QuoteTransactionKey
        {
            get { return _quoteTransactionKey; }
        }

        protected EntityKey ContextEntityKey
        {
            get { return _contextEntityKey; }
        }
        #endregion Properties

        #region Public Helper Methods

        /// <summary>Checks and saves changes, if any are found in the Tracker.</summary>
        /// <returns><c>true</c> if changes were saved or rejected, <c>false</c> if the action was cancelled.</returns>
        internal bool CheckAndSaveChanges()
        {
            bool cancelAction = false;

            // With no pending changes no question is asked and the method returns true, so callers
            // proceed immediately.
            if (_changeTracker?.HasChanges == true)
            {
                switch (MessageBoxEx.ShowQuestionMessage(LormeNix.Infrastructure.Resources.Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel))
                {
                    case MessageBoxEx.ResultValue.Yes:
                        // Yes saves through AcceptChanges. A blocked or failed commit still counts
                        // as handled and returns true.
                        AcceptChanges();
                        break;

                    case MessageBoxEx.ResultValue.No:
                        CancelChanges();
                        break;

                    // "Cancel" means not to continue - so exit the function.
                    case MessageBoxEx.ResultValue.Cancel:
                    // Closing the message box is treated the same as Cancel, so the caller's
                    // action does not run.
                    case MessageBoxEx.ResultValue.XButton:
                        cancelAction = true;
                        break;

                    default:
                        break;
                }
            }

            return !cancelAction;
        }
        #endregion Public Helper Methods

        #region Private Methods

        /// <summary>
        /// Each derived window supplies its own settings id. The same id is used to load and to
        /// save the column layout, so two windows returning the same id share one layout.
        /// </summary>
        protected abstract Guid GetQuerySettingsId();

        /// <summary>Loads the grid columns.</summary>
        private void LoadGridColumns()
        {
            // Check if viewmodel has a saved querysettings; else setup default querypacket
            string xml = TransactionManager.DefaultInstance
                .ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, LormeNix.Infrastructure.BC.SettingsBC>(SettingsBC.CustomFunction.GetMultipleSettings,
                new object[]
                {
                    new Guid[] { GetQuerySettingsId() },
                    new Guid?[] { Guid.Empty },
                }
            )?.FirstOrDefault()?.Xml;

            // An empty or whitespace XML value counts as having no saved layout, and a default
            // packet is built instead.
            if (!string.IsNullOrWhiteSpace(xml))
            {
                _queryPacket = MetadataParser.GetPacketFromXML(xml);
            }
            else
            {
                // The default layout holds only the structure reference property. The lookup
                // assumes the structure business object metadata exists; a missing entry throws on
                // Properties.
                BusinessPropertyMetadata? bpm = (Metadata.Instance.Lookup(Metadata.BusinessObjectStructure) as BusinessObjectMetadata)
                    .Properties.FirstOrDefault(x => x.Id == Metadata.StructureBusinessPropertyStructureReference);
                // The constructor result is never null, so the check below always adds the
                // property, even when bpm was not found.
                QueryProperty? qp = new QueryProperty(bpm);

                _queryPacket = new();
                if (qp != null)
                {
                    _queryPacket.QueryProperties.Add(qp);
                }
            }
        }

        /// <summary>Updates the data source.</summary>
        private void UpdateDataSource()
        {
            // Reloading is skipped while the tracker or the cached order transaction holds unsaved
            // changes. The current DataTable is kept, so edits are not overwritten by fresh query
            // results.
            if (_changeTracker?.HasChanges != true)
            {
                if (_controller.CachedCurrentOrderTransaction == null
                    || !_otmbc.GetChanges(_controller.CachedCurrentOrderTransaction).Any())
                {
                    BusinessObjectMetadata? metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectStructure)
                        as BusinessObjectMetadata;

                    // The packet is turned into SQL for the structure business object. The same
                    // metadata drives both query parsing and result processing.
                    string sqlResults = MetadataParser.ParseXML(_queryPacket.BuildXML(),
                        metadata,
                        true,
                        out ParseXmlOutParameters parseXmlOutParameters,
                        out string fromClause,
                        out string filterClause);

                    DataTable dt = ManagerBCMapper.Instance
                        .GetManagerBC<LormeNix.Common.BusinessManagers.FilterConfiguration.QueryManagerBC,
                             LormeNix.Common.BusinessEntities.FilterConfiguration.Query>()
                        .ExecuteSearchAndProcessResults(sqlResults, parseXmlOutParameters);

                    // create and add master plan columns
                    DataColumn colPlanName = new DataColumn(
                        LormeNix.ProjectManagement.Resources.Resource.TractMaster_MasterPrefix + nameof(OrderTransaction.PlanName),
                        typeof(OrderTransaction));
                    colPlanName.DefaultValue = null;
                    dt.Columns.Add(colPlanName);

                    // Empty metadata is attached so DataTableUtilities can read property metadata
                    // for these added columns the same way it does for query columns.
                    new DataColumnPropertyInfo(colPlanName.ColumnName,
                        new BusinessPropertyMetadata()).ApplyTo(colPlanName);

                    // The elevation column holds the master Structure object. Rows without a
                    // resolved master keep null.
                    DataColumn colFamilyName = new DataColumn(
                        LormeNix.ProjectManagement.Resources.Resource.TractMaster_MasterPrefix + "Elevation",
                        typeof(Structure));
                    colFamilyName.DefaultValue = null;
                    dt.Columns.Add(colFamilyName);

                    new DataColumnPropertyInfo(colFamilyName.ColumnName,
                        new BusinessPropertyMetadata()).ApplyTo(colFamilyName);

                    DataColumn colIsLinked = null;
                    if (ShowIsLinkedColumn)
                    {
                        colIsLinked = new DataColumn(
                            LormeNix.ProjectManagement.Resources.Resource.TractMaster_MasterPrefix + "IsLinked",
                            typeof(bool));
                        // Rows are unlinked by default. Only rows with a release-to-master link
                        // found below are switched to true.
                        colIsLinked.DefaultValue = false;
                        dt.Columns.Add(colIsLinked);

                        new DataColumnPropertyInfo(colIsLinked.ColumnName,
                        new BusinessPropertyMetadata()).ApplyTo(colIsLinked);
                    }

                    // set master plan and family name columns' values
                    _releaseIdMasters.Clear();
                    foreach (DataRow structureRow in dt.Rows)
                    {
                        EntityKey releaseEntityKey = DataTableUtilities.GetEntityKey(structureRow);

                        // Rows whose entity key cannot be resolved keep null master columns and
                        // get no map entry.
                        if (releaseEntityKey != EntityKey.NullValue)
                        {
                            // When masters stand in for tract quotes, the release structure itself
                            // plays the tract quote. Otherwise the tract quote is found first
                            // through the TractQuoteToMaster link, and the master is found from
                            // that tract quote with a second lookup of the same link type.
                            long? tractQuoteStructureId = UsingTractMastersAsTractQuotes
                                ? releaseEntityKey.Id
                                : _tqmbc.GetLinkedStructureIdFromStructureId(
                                    releaseEntityKey.Id,
                                    StructureLinkType.TractQuoteToMaster);

                            long? masterStructureDbId = _tqmbc.GetLinkedStructureIdFromStructureId(
                                tractQuoteStructureId,
                                StructureLinkType.TractQuoteToMaster);

                            // Rows with no master link keep default column values and are left out
                            // of _releaseIdMasters.
                            if (masterStructureDbId != null)
                            {
                                Guid masterTransactionId = OrderTransactionManagerBC
                                    .GetOrderTransactionIdByEntity(
                                        masterStructureDbId.Value,
                                        nameof(Structure))
                                    .Value.Key;

                                OrderTransaction orderTransaction = _otmbc.GetShallowOrderTransactions([masterTransactionId]).FirstOrDefault();
                                // The shallow transaction must be realized before its Structures
                                // collection is read below.
                                _otmbc.RealizeShallowLoadedOrderTransaction(orderTransaction);

                                // Matching on DatabaseId picks the master structure out of all
                                // structures in the master transaction. If none matches, null is
                                // stored.
                                Structure masterStructure = orderTransaction.Structures.FirstOrDefault(x => x.DatabaseId == masterStructureDbId);
                                // Dictionary.Add throws if the query returns the same release id
                                // twice.
                                _releaseIdMasters.Add(releaseEntityKey.Id, masterStructure);

                                structureRow[colFamilyName] = masterStructure;
                                structureRow[colPlanName] = orderTransaction;

                                // The linked flag uses ReleaseToMaster directly on the release. A
                                // row can have a master through the tract quote chain and still
                                // show as not linked.
                                if (ShowIsLinkedColumn
                                    && _tqmbc.GetLinkedStructureIdFromStructureId(releaseEntityKey.Id, StructureLinkType.ReleaseToMaster).HasValue)
                                {
                                    structureRow[colIsLinked] = true;
                                }
                            }
                        }
                    }

                    // Assigning through the property raises change notification. When this runs on
                    // the background thread, the notification comes from that thread.
                    DataTable = dt;
                }
            }
        }

        /// <summary>Generates the columns.</summary>
        private void GenerateColumns()
        {
            // The collection is cleared first and refilled in one batch afterwards. The grid
            // briefly sees no columns instead of a mix of old and new ones.
            _columns.Clear();
            var temp = new List<GridColumn>();

            var queryProperties = _queryPacket.QueryProperties;

            // Column order follows the DataTable, not the order of properties in the query packet.
            foreach (DataColumn dataColumn in DataTable.Columns)
            {
                BusinessPropertyMetadata bpm = DataTableUtilities.GetPropertyMetadata(dataColumn);
                // Proxy properties are replaced by their source property. Visibility and the match
                // against the query packet then use the source definition.
                if (bpm.SourcePropertyId != Guid.Empty)
                {
                    bpm = MetadataParser.ProxyPropertyService.GetSourceProperty(bpm);
                }

                if (!bpm.Hide)
                {
                    // find matching query property
                    QueryProperty? queryProperty = queryProperties.FirstOrDefault(x => x.BusinessProperty == bpm);

                    // Only columns that match a property in the query packet are shown. Other
                    // result columns stay in the table but get no grid column.
                    if (queryProperty != null)
                    {
                        // The time part is stripped from date-only properties. Properties marked
                        // IsTime keep their full value.
                        if (dataColumn.DataType == typeof(DateTime) && !bpm.IsTime)
                        {
                            // The row values themselves are rewritten, not just their display, so
                            // this runs again on each column generation.
                            foreach (DataRow row in DataTable.Rows)
                            {
                                var date = row.Field<DateTime?>(dataColumn);

                                // null"ness" will already be shown
                                if (date.HasValue)
                                {
                                    row[dataColumn] = date.Value.Date;
                                }
                            }
                        }

                        if (dataColumn.DataType == typeof(float) && bpm.IsVolume)
                        {
                            // Volume values are converted in place to the "Medium" external unit.
                            // Calling GenerateColumns again without reloading data would convert
                            // values that were already converted.
                            foreach (DataRow row in DataTable.Rows)
                            {
                                row[dataColumn] = new VolumeConverter { ExternalUnits = "Medium" }
                                    .Convert(row.Field<float?>(dataColumn),
                                    typeof(float), "Medium", CultureInfo.CurrentCulture);
                            }
                        }

                        // Editability comes from the query property. Per-row edit rules are still
                        // applied through CanEdit.
                        GridColumn column = _helper.CreateColumn(bpm, dataColumn, queryProperty.IsEditable);

                        column.Visible = true;
                        temp.Add(column);
                        column.AllowConditionalFormattingMenu = true;
                        column.AllowUnboundExpressionEditor = true;
                        column.AutoFilterCondition = AutoFilterCondition.Contains;
                    }
                }
            }

            _columns.AddRange(temp);
        }

        /// <summary>Edits the grid.</summary>
        private void EditGrid()
        {
            // Pending edits must be saved or discarded first, because the layout change below
            // reloads the table. A cancel leaves the layout untouched.
            if (!CheckAndSaveChanges())
            {
                return;
            }

            BusinessObjectMetadata? metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectStructure)
                as BusinessObjectMetadata;

            // The dialog edits a copy built from the current packet's XML. _queryPacket changes
            // only after the dialog is confirmed and the result validated.
            QueryModel? queryModel = new QueryModel(System.Guid.Empty, FilterType.DynamicSQL, Metadata.BusinessObjectStructure);
            queryModel.Content = _queryPacket.BuildXML();
            queryModel.BusinessObjectMetadata = metadata;

            if (_commonDialogService.ShowQueryPropertySetupDialog(queryModel) == true)
            {
                QueryPacket queryPacket = MetadataParser.GetPacketFromXML(queryModel.Content);

                // A layout with no properties is rejected with a message. The previous packet and
                // saved settings stay as they were.
                if (!queryPacket.QueryProperties.Any())
                {
                    List<string> messages = [];
                    messages.Add(LormeNix.Common.Resources.Resource.InvalidSyntax_CannotResolveSelectPhrase);
                    messages.Add(LormeNix.ProjectManagement.Resources.Resource.QueryProperties_MustSelectAtLeastOne);

                    MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, messages);
                    return;
                }

                _queryPacket = queryPacket;
                // Filters are cleared before saving, so the stored settings hold only the column
                // selection. Release filters are applied again by ResetReleaseFilters on every
                // load.
                _queryPacket.Filters.Clear();

                // The layout is saved under the Guid.Empty owner, which is the same owner
                // LoadGridColumns reads. The saved layout therefore applies to every user of this
                // settings id.
                TransactionManager.DefaultInstance
                    .ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, LormeNix.Infrastructure.BC.SettingsBC>(
                        SettingsBC.CustomFunction.UpdateSettings,
                    [
                        GetQuerySettingsId(),
                        SettingsOwnerType.Owner,
                        Guid.Empty,
                        typeof(BaseTractReleasesViewModel).ToString(),
                        SettingStorageMode.Xml,
                        _queryPacket.BuildXML(),
                        null,
                        SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext).DBVersion.ToString()
                    ]);

                // Filters must be reset before the query, and columns must be generated after the
                // new DataTable exists.
                ResetReleaseFilters(_queryPacket);
                DataTable previousTable = DataTable;
                UpdateDataSource();
                if (!ReferenceEquals(previousTable, DataTable))
                {
                    GenerateColumns();
                }
            }
        }

        protected abstract void ResetReleaseFilters(QueryPacket queryPacket);

        /// <summary>Unlink the master structure.</summary>
        private void Unlink()
        {
            StructureManagerBC structureManager = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            // This assumes a selected row whose entity key resolves. A null SelectedRow throws
            // here.
            long releaseStructureDbId = DataTableUtilities.GetEntityKey(_selectedRow.Row).Id;

            // acquire everything needed for an import Model to Structure sync
            var orderTransactionInfo = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(releaseStructureDbId, nameof(Structure));
            // A cloned transaction is used, so the unlink and sync work on a copy rather than any
            // cached instance. The nullable lookup result must have a value.
            OrderTransaction orderTransaction = _otmbc
                .GetClonedOrderTransaction(orderTransactionInfo.Value.Value, out _);
            // The release structure is picked out of its transaction by database id.
            Structure structureToSync = orderTransaction.Structures.FirstOrDefault(x => x.DatabaseId == releaseStructureDbId);
            ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);

            // Remember the linked Ids for later, as the sync gets rid of the links.
            Guid masterStructureId = structureToSync.LinkedStructureId.Value;
            long masterStructureDbId = structureToSync.LinkedStructureDbId.Value;

            // Unlink structures.
            IList<BrokenRule> brokenRules = structureManager
                .UnlinkStructure(
                    structureToSync);

            // Sync release structure to its model twin.
            if (brokenRules == null || !brokenRules.Any())
            {
                _importSyncService.SyncModelToStructure(structureToSync,
                    orderTransaction,
                    _controller.PricingEngine,
                    _controller.ShellId);

                // Publish this event so any open results windows for any transactions can be refreshed.
                _eventAggregator.GetEvent<LormeNix.Projects.UI.Events.StructureLinkStatusChangedEvent>()
                   .Publish(new StructureLinkStatusChangedEventArgs(structureToSync.Id));
                _eventAggregator.GetEvent<LormeNix.Projects.UI.Events.StructureLinkStatusChangedEvent>()
                   .Publish(new StructureLinkStatusChangedEventArgs(masterStructureId));

                // Both the release transaction and the master transaction get new time stamps,
                // marking each as changed after the unlink.
                _otmbc.UpdateTransactionTimeStamp(orderTransaction.Id);

                var masterTransactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(masterStructureDbId, nameof(Structure));

                OrderTransaction masterSaveToCloneOrderTransaction = _otmbc
                    .GetClonedOrderTransaction(masterTransactionId.Value.Value, out _);

                _otmbc.UpdateTransactionTimeStamp(masterSaveToCloneOrderTransaction.Id);
            }
        }

        /// <summary>Navigate to the selected row record.</summary>
        private void Navigate(DataRow dataRow)
        {
            EntityKey ek = DataTableUtilities.GetEntityKey(dataRow);
            // Navigation opens the row's order transaction in the current shell.
            if (ek != null)
            {
                var orderTransactionInfo = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(ek.Id, nameof(Structure));
                _eventAggregator.GetEvent<LormeNix.Common.UI.Events.OpenEntityEvent>()
                    .Publish(new OpenEntityEventArgs(
                        orderTransactionInfo.Value,
                        LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.OrderTransaction.ToString(),
                        _controller.ShellId));
            }
        }

        private void OpenAttachmentFolder(CommonBusinessObjectType? attachmentLevel)
        {
            BusinessObjectMetadata? metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectStructure)
                as BusinessObjectMetadata;

            // Attachments are opened for the selected row's structure at the requested level. A
            // selected row is required.
            _projectsDialogService.OpenToAttachmentsFolder(attachmentLevel, metadata,
                DataTableUtilities.GetEntityKey(_selectedRow.Row).Id);
        }

        private void DisplayPreviewImage(long? structureDbId)
        {
            // Only one preview window exists at a time. Later calls retarget the open window
            // instead of opening another.
            if (_imageWindow == null)
            {
                _imageWindow = _commonDialogService.CreateImageWindow();
                EventHandler? closedHandler = null;
                // The handler detaches itself and clears the field when the window closes, so the
                // next preview creates a fresh window and the closed window is not held by this
                // handler.
                closedHandler = (sender, args) =>
                {
                    if (_imageWindow != null)
                    {
                        _imageWindow.Closed -= closedHandler;
                        _imageWindow = null;
                    }
                };

                _imageWindow.Closed += closedHandler;

                _imageWindow.Show();
            }

            // The structure id is set after Show, and on every call, so the open window switches
            // to the newly requested structure. A null id is passed through as is.
            _imageWindow.StructureDbId = structureDbId;
        }

        /// <summary>
        /// This resolves the master and tract quote project and transaction keys from the context
        /// entity and its category. It returns false unless all four keys end up set. Contexts with
        /// an unknown type or category set nothing and return false.
        /// </summary>
        protected bool LoadTractMasterAndQuoteEntityKeys()
        {
            Guid contextBOMId = _contextEntityKey.BusinessObjectMetadataId;
            ApplicationSelectionListItemType contextProjectCategoryItemType = _contextProjectCategory.ApplicationSelectionListItemType;

            if (contextBOMId == Metadata.BusinessObjectStructure)
            {
                // The context Structure belongs to a TractMaster.
                if (contextProjectCategoryItemType == ApplicationSelectionListItemType.TractMasters)
                {
                    // A tract master context is its own quote, so the quote keys copy the master
                    // keys and release lookups use the release id directly.
                    _usingTractMastersAsTractQuotes = true;
                    _masterProjectKey = _contextEntityKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    _masterTransactionKey = _contextEntityKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                    _quoteProjectKey = _masterProjectKey;
                    _quoteTransactionKey = _masterTransactionKey;
                }
                // The context Structure belongs to a TractQuote.
                else if (contextProjectCategoryItemType == ApplicationSelectionListItemType.TractQuotes)
                {
                    _quoteTransactionKey = _contextEntityKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                    _quoteProjectKey = _contextEntityKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    // Look up the TractMaster structure from a TractQuote structure ID.
                    if (TryGetLinkedStructureKey(_contextEntityKey.Id, StructureLinkType.TractQuoteToMaster, out EntityKey masterStructureKey))
                    {
                        _masterTransactionKey = masterStructureKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                        _masterProjectKey = masterStructureKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    }
                }
                // The context Structure belongs to a Model.
                else if (contextProjectCategoryItemType == ApplicationSelectionListItemType.Models)
                {
                    // Look up the TractQuote structure from the Model structure ID.
                    if (TryGetLinkedStructureKey(_contextEntityKey.Id, StructureLinkType.TractQuoteToMaster, out EntityKey tractQuoteStructureKey))
                    {
                        _quoteTransactionKey = tractQuoteStructureKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                        _quoteProjectKey = tractQuoteStructureKey.GetParentEntityKey(CommonBusinessObjectType.Project);

                        // Look up the TractMaster structure from the TractQuote structure.
                        if (TryGetLinkedStructureKey(tractQuoteStructureKey.Id, StructureLinkType.TractQuoteToMaster, out EntityKey masterStructureKey))
                        {
                            _masterTransactionKey = masterStructureKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                            _masterProjectKey = masterStructureKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                        }
                        // We do not have a linked master structure I.E. unlinked.
                        // Set the TractMaster Project and Transaction to the TractQuote Project and Transaction.
                        else
                        {
                            // With no master link the tract quote stands in as master, and the
                            // flag tells UpdateDataSource to treat release ids as tract quote ids.
                            _usingTractMastersAsTractQuotes = true;
                            _masterTransactionKey = _quoteTransactionKey;
                            _masterProjectKey = _quoteProjectKey;
                        }
                    }
                }
            }

            // The context entity is an Order Transaction (TractMaster or TractQuote).
            else if (contextBOMId == Metadata.BusinessObjectOrderTransaction)
            {
                // The Order Transaction belongs to a TractMaster.
                if (contextProjectCategoryItemType == ApplicationSelectionListItemType.TractMasters)
                {
                    _usingTractMastersAsTractQuotes = true;
                    _quoteTransactionKey = _contextEntityKey;
                    _quoteProjectKey = _quoteTransactionKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    _masterTransactionKey = _quoteTransactionKey;
                    _masterProjectKey = _quoteProjectKey;
                }
                // The Order Transaction belongs to a TractQuote.
                else if (contextProjectCategoryItemType == ApplicationSelectionListItemType.TractQuotes)
                {
                    _quoteTransactionKey = _contextEntityKey;
                    _quoteProjectKey = _quoteTransactionKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    // Get the Structure ID of the TractQuote Order Transaction.
                    // NOTE: This is the logic in the Benchmark project and it is dependent on the TractQuote Order Transaction
                    // having only one Structure under it. If a Revision is ever implemented, we will not have the correct Structure.
                    long structureId = _otmbc.GetStructureIdsByTransactionIds([_quoteTransactionKey.Id]).FirstOrDefault();
                    // Look up the Master Structure from the TractQuote Structure logic in the Benchmark project.
                    if (structureId != 0 && TryGetLinkedStructureKey(structureId, StructureLinkType.TractQuoteToMaster, out EntityKey masterStructureKey))
                    {
                        _masterTransactionKey = masterStructureKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                        _masterProjectKey = masterStructureKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    }
                }
                // The Order Transaction (our context) belongs to a Model.
                else if (contextProjectCategoryItemType == ApplicationSelectionListItemType.Models)
                {
                    EntityKey modelTransactionKey = _contextEntityKey;
                    // The parent key result is discarded. Only modelTransactionKey.Id is used
                    // below.
                    modelTransactionKey.GetParentEntityKey(CommonBusinessObjectType.Project);

                    // Get the Structure ID of the Model Order Transaction.
                    long structureId = _otmbc.GetStructureIdsByTransactionIds([modelTransactionKey.Id]).FirstOrDefault();

                    // Get the Structure Key of the Tract Quote from the Model Order Structure and ID.
                    if (structureId != 0 && TryGetLinkedStructureKey(structureId, StructureLinkType.TractQuoteToMaster, out EntityKey tractQuoteKey))
                    {
                        _quoteTransactionKey = tractQuoteKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                        _quoteProjectKey = tractQuoteKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                        if (TryGetLinkedStructureKey(tractQuoteKey.Id, StructureLinkType.TractQuoteToMaster, out EntityKey masterKey))
                        {
                            _masterTransactionKey = masterKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                            _masterProjectKey = masterKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                        }
                        else
                        {
                            _usingTractMastersAsTractQuotes = true;
                            _masterTransactionKey = _quoteTransactionKey;
                            _masterProjectKey = _quoteProjectKey;
                        }
                    }
                }
            }

            // The context entity is a a Project (TractMaster or TractQuote).
            // Use the first available order transaction in that context project.
            else if (contextBOMId == Metadata.BusinessObjectProject)
            {
                // The Project (our context) belongs to a TractMaster.
                if (contextProjectCategoryItemType == ApplicationSelectionListItemType.TractMasters)
                {
                    _usingTractMastersAsTractQuotes = true;
                    _masterProjectKey = _contextEntityKey;
                    _quoteProjectKey = _masterProjectKey;
                    // use the first Order Transaction on this TractMaster project
                    var firstTransactionInfo = _pmbc.GetTransactionIdsByProjectId(_masterProjectKey.Id).FirstOrDefault();

                    _quoteTransactionKey = new EntityKey(
                        Metadata.BusinessObjectOrderTransaction,
                        firstTransactionInfo.Item2,
                        firstTransactionInfo.Item1,
                        nameof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction));

                    // Now set the Master Entity Key, which in this context is the same as Quote Entity Key.
                    _masterTransactionKey = _quoteTransactionKey;
                }
                // The Project (our context) belongs to a TractQuote.
                else if (contextProjectCategoryItemType == ApplicationSelectionListItemType.TractQuotes)
                {
                    _quoteProjectKey = _contextEntityKey;
                    // use the first Order Transaction on this TractQuote project
                    var firstTransactionInfo = _pmbc.GetTransactionIdsByProjectId(_quoteProjectKey.Id).FirstOrDefault();

                    _quoteTransactionKey = new EntityKey(
                        Metadata.BusinessObjectOrderTransaction,
                        firstTransactionInfo.Item2,
                        firstTransactionInfo.Item1,
                        nameof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction));

                    // Get the Structure ID of the TractQuote Order Transaction.
                    // NOTE: This is the logic in the Benchmark project and it is dependent on the TractQuote Order Transaction
                    // having only one Structure under it. If a Revision is ever implemented, we will not have the correct Structure.
                    long structureId = _otmbc.GetStructureIdsByTransactionIds([firstTransactionInfo.Item2]).FirstOrDefault();

                    // Look up the Master Structure from the TractQuote Structure logic in the Benchmark project.
                    if (structureId != 0 && TryGetLinkedStructureKey(structureId, StructureLinkType.TractQuoteToMaster, out EntityKey masterKey))
                    {
                        _masterTransactionKey = masterKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                        _masterProjectKey = masterKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                    }
                }
                // The context is a Model.
                else if (contextProjectCategoryItemType == ApplicationSelectionListItemType.Models)
                {
                    EntityKey modelTransactionKey = _contextEntityKey;

                    // The context key is a project key here, so its Id is used as the project id
                    // for the transaction lookup.
                    var firstTransactionInfo = _pmbc.GetTransactionIdsByProjectId(modelTransactionKey.Id).FirstOrDefault();

                    // Get the Structure ID of the Model Order Transaction.
                    long structureId = _otmbc.GetStructureIdsByTransactionIds([firstTransactionInfo.Item2]).FirstOrDefault();

                    // Get the Structure Key of the Tract Quote from the Model Order Structure and ID.
                    if (structureId != 0 && TryGetLinkedStructureKey(structureId, StructureLinkType.TractQuoteToMaster, out EntityKey tractQuoteKey))
                    {
                        _quoteTransactionKey = tractQuoteKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                        _quoteProjectKey = tractQuoteKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                        if (TryGetLinkedStructureKey(tractQuoteKey.Id, StructureLinkType.TractQuoteToMaster, out EntityKey masterKey))
                        {
                            _masterTransactionKey = masterKey.GetParentEntityKey(CommonBusinessObjectType.OrderTransaction);
                            _masterProjectKey = masterKey.GetParentEntityKey(CommonBusinessObjectType.Project);
                        }
                        else
                        {
                            _usingTractMastersAsTractQuotes = true;
                            _masterTransactionKey = _quoteTransactionKey;
                            _masterProjectKey = _quoteProjectKey;
                        }
                    }
                }
            }

            // Valdiate that we have all of the linked objects.
            if (_masterProjectKey == null || _masterTransactionKey == null ||
                _quoteProjectKey == null || _quoteTransactionKey == null)
            {
                return false;
            }

            return true;
        }

        private bool TryGetLinkedStructureKey(long? structureId, StructureLinkType type, out EntityKey structureKey)
        {
            // The out value is null on every false return.
            structureKey = null;

            // A null structure id returns false without a database lookup.
            if (structureId.HasValue)
            {
                // Look up the structure ID of the linked structure (e.g. Master from Tract Quote or vice versa).
                long? linkedStructureId = _tqmbc.GetLinkedStructureIdFromStructureId(structureId, type);

                // A key is produced only when both the linked database id and its Guid resolve. A
                // link to a structure whose Guid cannot be found counts as no link.
                if (linkedStructureId.HasValue)
                {
                    // Look up the GUID of the linked structure.
                    Guid? linkedStructureGuid = _strmbc.GetStructureIdFromDbId(linkedStructureId.Value);

                    if (linkedStructureGuid.HasValue)
                    {
                        structureKey = new EntityKey(Metadata.BusinessObjectStructure,
                            linkedStructureId.Value, linkedStructureGuid.Value, nameof(Structure));

                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Private Methods
    }
}
