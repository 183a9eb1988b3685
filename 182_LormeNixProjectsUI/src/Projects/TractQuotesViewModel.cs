/*
 * Drives an editable grid of tract quotes for the quote project linked to the current master
 * project, with pricing, option-pricing and attachment panes for the selected quote. The
 * constructor finds the quote project and loads the saved column layout, or a default one. It then
 * builds the DataTable through the tract quotes service, generates the grid columns and selects
 * the quote flagged as current. Selecting a row loads that order transaction and clones it. The
 * clone gets a pricing engine and option pivots, and both are pushed into the child view models.
 * The cached tract quotes, the query packet and the change tracker are shared by every reload
 * path. Most commands first call CheckAndSaveChanges, which asks whether to save or discard
 * pending edits. A DataChangedEvent subscription reloads the grid when another part of the program
 * publishes an order transaction, until Cleanup unsubscribes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tract;
using LormeNix.Projects.UI.Dialogs.TractBuilder;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Attachments;
using LormeNix.Projects.UI.Shared.OptionPricing;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Tract;
using Prism.Commands;
using Prism.Events;
using Unity;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Serves as audit history container through its AuditManager, gives a reporting context and
    /// must be cleaned up so its event subscription is released.
    /// </summary>
    public class TractQuotesViewModel : SavableBaseViewModel, IHistoryRecordsContainerProvider, ICleanupable, IReportingContextAware, ITractProject
    {
        #region Fields
        private readonly IProjectTreeDeleteService _deleteService;
        /// <summary>
        /// Settings key for this grid's column layout, read in LoadTractGridColumns and written in
        /// EditGrid.
        /// </summary>
        private readonly Guid _tractQuoteGridId = new Guid("528347A0-89B3-4F44-BF2B-5CD5A17E943B");

        /// <summary>
        /// Columns shown when no saved layout exists for the grid key.
        /// </summary>
        private readonly Guid[] _defaultColumns = new Guid[]
        {
            Metadata.OrderTransactionBusinessPropertyOTReference,
            Metadata.OrderTransactionBusinessPropertyOTName,
            Metadata.OrderTransactionBusinessPropertyCustomerName
        };

        private readonly AuditManager _auditManager;
        private readonly DelegateCommand _deleteCommand;
        private readonly QueryPropertiesTemplateHelper _helper;

        /// <summary>
        /// Cached tract quotes keyed by TractQuote.TransactionsId, the database id of their order
        /// transaction; CancelChanges matches row entity-key ids against these keys. AcceptChanges
        /// writes every entry back, and the tract quotes service fills or reloads it.
        /// </summary>
        private readonly Dictionary<long, TractQuote> _tractQuoteDetails =
            new Dictionary<long, TractQuote>();

        private readonly DelegateCommand _newQuoteCommand;
        private readonly DelegateCommand _createReleaseCommand;
        private readonly DelegateCommand _editGridCommand;
        private readonly DelegateCommand _addQuoteItemsCommand;
        private readonly DelegateCommand _requoteCommand;
        private readonly DelegateCommand _insertMastersCommand;
        private readonly DelegateCommand<TractQuote> _changeCurrentQuoteCommand;
        private readonly ICommonDialogService _commonDialogService;
        /// <summary>
        /// These managers come from the mapper at field initialisation, before the constructor body
        /// runs and uses them.
        /// </summary>
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        private readonly IProjectsController _projectsController;
        private readonly TractQuoteManagerBC _tqMgrBC = ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();
        private readonly ProjectManagerBC _projectMgrBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        private readonly IEditableQueryResultsManager _resultsManager;
        private readonly ObservableCollection<GridColumn> _columns = new ObservableCollection<GridColumn>();
        private readonly Privilege _privilege;
        private readonly CachingRequiredReasonService _reasonService;
        private readonly IUnityContainer _container;
        private readonly ITractService _tractService;
        private readonly ITractQuotesService _tractQuotesService;
        private readonly PricingDetailsTableViewModel _pricingDetailsViewModel;
        private readonly OptionPricingTableViewModel _optionPricingViewModel;
        private readonly IProductItemStructuresService _productItemStructuresService;
        private readonly AttachmentsViewModel _attachmentsViewModel;
        private readonly SortInfoManager _sortInfoManager;

        /// <summary>
        /// Starts as the delete-operation wrapper; SetPricingWrapper later replaces it without
        /// raising change notification.
        /// </summary>
        private BaseEntity _auditPricing;
        private OrderTransaction _orderTransaction;
        private DataRowView _selectedRow;
        private DataTable _dataTable;
        private QueryPacket _queryPacket;
        /// <summary>
        /// Set from outside through ChangeTracker and may be null, so most uses go through the
        /// null-conditional operator.
        /// </summary>
        private QueryChangeTracker _changeTracker;
        /// <summary>
        /// Set from outside; Validate, AcceptChanges and CancelChanges read its validation error.
        /// </summary>
        private BaseEdit _activeEditor;
        private bool _isBulkUpdating;
        private Project _quoteProject;
        private IPricingEngine _pricingEngine;

        /// <summary>
        /// Kept so Cleanup can unsubscribe the same handler.
        /// </summary>
        private SubscriptionToken _refreshTractQuotesToken;
        /// <summary>
        /// Shared with the delete service and used as the AuditPricing value when no pricing
        /// wrapper applies.
        /// </summary>
        private readonly OrderTransactionWrapper _auditDeleteOperationWrapper = new OrderTransactionWrapper();
        private ObservableCollection<TractOptionPivot> _optionPivots;
        private readonly IEventAggregator _eventAggregator;

        private readonly DelegateCommand<(TractOptionPivot, decimal)?> _updateQuoteOptionPriceCommand;
        /// <summary>
        /// Saved directly when an option price changes, separate from the manager-based save in
        /// AcceptChanges.
        /// </summary>
        private ITractUnitOfWork _tractUnitOfWork;
        private readonly ISystemInfoManagerBCWrapper _systemInfoManagerBC;

        private DelegateCommand<UIElement> _previewMouseLeftButtonDownCommand;
        #endregion

        public TractQuotesViewModel(IUnityContainer container,
            SavableViewModelDependencies dependencies,
            IProjectsController projectsController,
            QueryPropertiesTemplateHelper templateHelper,
            CachingRequiredReasonService reasonService,
            NewService newService,
            IEditableQueryResultsManager resultsManager,
            ICommonDialogService commonDialogService,
            IProjectTreeDeleteService deleteService,
            AuditManager auditManager,
            PricingDetailsTableViewModel pricingDetailsViewModel,
            OptionPricingTableViewModel optionPricingViewModel,
            IProductItemStructuresService productItemStructuresService,
            AttachmentsViewModel attachmentsViewModel,
            IEventAggregator eventAggregator,
            ITractService tractService,
            ITractQuotesService tractQuotesService,
            ITractUnitOfWork tractUnitOfWork,
            ISystemInfoManagerBCWrapper systemInfoManagerBC) : base(dependencies)
        {
            _commonDialogService = commonDialogService;
            _eventAggregator = eventAggregator;
            // From here until Cleanup, any DataChangedEvent carrying an OrderTransaction reloads
            // the quote list.
            _refreshTractQuotesToken = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(RefreshTractQuotes);

            _attachmentsViewModel = attachmentsViewModel;
            _attachmentsViewModel.Mode = Mode.Edit;

            _helper = templateHelper;
            _container = container;
            _tractService = tractService;
            _tractQuotesService = tractQuotesService;
            _tractUnitOfWork = tractUnitOfWork;
            _systemInfoManagerBC = systemInfoManagerBC;
            _projectsController = projectsController;
            _resultsManager = resultsManager;
            _reasonService = reasonService;

            _auditManager = auditManager;
            _deleteService = deleteService;
            // The delete service gets the same audit manager and wrapper so its deletions land in
            // this page's history.
            _deleteService.AuditManager = auditManager;
            _deleteService.AuditDeleteOperationWrapper = _auditDeleteOperationWrapper;
            _auditPricing = _auditDeleteOperationWrapper;

            _productItemStructuresService = productItemStructuresService;
            _pricingDetailsViewModel = pricingDetailsViewModel;
            // Setting the AudiManager here to null will disable the Audit Trailing on this page
            _pricingDetailsViewModel.AuditManager = _auditManager;

            _optionPricingViewModel = optionPricingViewModel;
            _optionPricingViewModel.AuditManager = _auditManager;

            // Privilege is read once; the CanExecute lambdas below test flags on this stored
            // value.
            _privilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectTree);
            _changeCurrentQuoteCommand = new DelegateCommand<TractQuote>(ChangeCurrentQuote);

            _editGridCommand = new DelegateCommand(EditGrid, () => IsEditable);

            _newQuoteCommand = new DelegateCommand(() => CreateNewQuote(newService), () => _privilege.HasFlag(Privilege.Create));
            _requoteCommand = new DelegateCommand(() => Requote(newService), () => _privilege.HasFlag(Privilege.Create));

            // Release and delete depend on a selected transaction, which is why the SelectedRow
            // setter raises CanExecuteChanged for these two.
            _createReleaseCommand = new DelegateCommand(() => CreateNewRelease(newService), () => _orderTransaction != null && _privilege.HasFlag(Privilege.Create));
            _insertMastersCommand = new DelegateCommand(() => InsertMasters(newService), () => _privilege.HasFlag(Privilege.Update));
            _deleteCommand = new DelegateCommand(DeleteQuote, () => _privilege.HasFlag(Privilege.Delete) && _orderTransaction != null);
            _addQuoteItemsCommand = new DelegateCommand(AddQuoteItems, () => _privilege.HasFlag(Privilege.Create));
            // No CanExecute; the handler ignores a null tuple.
            _updateQuoteOptionPriceCommand = new DelegateCommand<(TractOptionPivot, decimal)?>(UpdateQuoteOptionPrice);

            _sortInfoManager = new SortInfoManager(new TreeLabelHelper());
            _previewMouseLeftButtonDownCommand = new DelegateCommand<UIElement>(OnPreviewMouseLeftButtonDown);

            // Needs the cached current project to have a database id, as .Value throws otherwise.
            var quoteProjectDbId = _tqMgrBC.GetTractQuoteProjectByMasterProjectId(projectsController.CachedCurrentProject.DatabaseId.Value);

            if (quoteProjectDbId.HasValue)
            {
                _quoteProject = _projectMgrBC.Get(Guid.Empty, quoteProjectDbId);

                if (_quoteProject != null)
                {
                    // Every structure of every transaction in the quote project is flagged as a
                    // tract quote; with no quote project, _quoteProject stays null.
                    foreach (var orderTransaction in _quoteProject.OrderTransactions)
                    {
                        foreach (var structure in orderTransaction.Structures)
                        {
                            structure.IsTractQuote = true;
                        }
                    }
                }
            }

            // Order matters: the query packet must exist before the table is built, the table
            // before columns are generated, and the table before a row can be selected.
            LoadTractGridColumns();
            UpdateDataSource();
            GenerateColumns();
            // Passes the TransactionsId of the cached quote flagged current; if none is flagged,
            // null clears the selection.
            SelectQuote(_tractQuoteDetails.Values.FirstOrDefault(x => x.IsCurrent)?.TransactionsId);
        }

        public ObservableCollection<TractOptionPivot> OptionPivots
        {
            get => _optionPivots;
            set => Set(ref _optionPivots, value);
        }

        public QueryChangeTracker ChangeTracker
        {
            get => _changeTracker;
            set => _changeTracker = value;
        }

        public bool IsEditable => _privilege.HasFlag(Privilege.Update);
        public BaseEdit ActiveEditor
        {
            get => _activeEditor;
            set => _activeEditor = value;
        }
        public IEditableQueryResultsManager ResultsManager => _resultsManager;
        public IHistoryRecordsContainer Container => _auditManager;
        public ICommand NewQuoteCommand => _newQuoteCommand;
        public ICommand RequoteCommand => _requoteCommand;
        public ICommand InsertMastersCommand => _insertMastersCommand;
        public ICommand AddQuoteItemsCommand => _addQuoteItemsCommand;
        public ICommand CreateReleaseCommand => _createReleaseCommand;
        public ICommand EditGridCommand => _editGridCommand;
        public ICommand DeleteCommand => _deleteCommand;
        public ICommand ChangeCurrentQuoteCommand => _changeCurrentQuoteCommand;
        public ICommand UpdateQuoteOptionPriceCommmand => _updateQuoteOptionPriceCommand;
        public ICommand PreviewMouseLeftButtonDownCommand => _previewMouseLeftButtonDownCommand;
        public DataRowView SelectedRow
        {
            get => _selectedRow;
            set
            {
                // Set returns true only on a real change; a null row passes null ids and clears
                // the loaded transaction.
                if (Set(ref _selectedRow, value))
                {
                    var entityKey = _selectedRow?.Row.GetEntityKey();
                    SetOrderTransaction(entityKey?.UniqueId, entityKey?.Id);
                    _createReleaseCommand.RaiseCanExecuteChanged();
                    _deleteCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public OrderTransaction OrderTransaction
        {
            get => _orderTransaction;
            private set
            {
                // On change the pricing wrapper and attachments follow the new transaction, and
                // the three child view model properties are re-raised because they return null
                // when nothing is selected.
                if (Set(ref _orderTransaction, value))
                {
                    SetPricingWrapper();

                    _attachmentsViewModel.ReinitializeSource(_orderTransaction);

                    OnPropertyChanged(() => PricingDetailsTableViewModel);
                    OnPropertyChanged(() => OptionPricingTableViewModel);
                    OnPropertyChanged(() => AttachmentsViewModel);
                }
            }
        }

        public bool IsBulkUpdating
        {
            get { return _isBulkUpdating; }

            set
            {
                // The reason cache follows the bulk flag, being turned on when bulk updating
                // starts and off when it ends, but only when the flag changes.
                if (Set(ref _isBulkUpdating, value)
                    && _reasonService != null)
                {
                    _reasonService.CacheReasons = value;
                }
            }
        }

        public DataTable DataTable
        {
            get => _dataTable;
            private set => Set(ref _dataTable, value);
        }

        public ObservableCollection<GridColumn> Columns => _columns;

        public override bool HasChanges
        {
            // Dirty state lives in the projects controller per tree level, not in this view model.
            get => _projectsController.CurrentLevelHasChanges;
            set => _projectsController.CurrentLevelHasChanges = value;
        }

        public BaseEntity AuditPricing
        {
            get => _auditPricing;
            set => Set(ref _auditPricing, value);
        }

        public IUnityContainer UnityContainer => _container;

        // Bindings are going to the wrong side of things. We should really not be using a viewmodel to populate the view here.
        // The viewmodel for the pricing view does appear to get CRAZY complicated.
        // Looking at the design of the other product views, it looks like they intended to bind the orderTransaction or whatever sub-viewmodel
        // to the detail view, which makes more sense. But how they gave the viewmodel a view that wasn't '[project]Tree' to define views based on rules
        // rather than explicit names defeats this. I intentionally did not try to fix this because it seems like an intractable mess.
        //
        // Moreover, attempting to make this work robustly by unloading all of these other tree-binding parts seemed an additional bridge too far.
        // Thus this annoyingly high-impact method and if/null results.
        // See the related UI for the actual nonsense.
        public PricingDetailsTableViewModel PricingDetailsTableViewModel => _orderTransaction != null ? _pricingDetailsViewModel : null;
        /// <summary>
        /// Same null gating as PricingDetailsTableViewModel, so the view shows no pane until a
        /// quote is selected.
        /// </summary>
        public OptionPricingTableViewModel OptionPricingTableViewModel => _orderTransaction != null ? _optionPricingViewModel : null;
        public AttachmentsViewModel AttachmentsViewModel => _orderTransaction != null ? _attachmentsViewModel : null;

        public IPricingEngine PricingEngine
        {
            get => _pricingEngine;
            private set => Set(ref _pricingEngine, value);
        }
        #region ViewModel Overrides

        public override IList<BrokenRule> Validate()
        {
            var list = base.Validate();

            // Only the active editor's error is added, named after its grid column, which requires
            // the editor's DataContext to be EditGridCellData.
            if (_activeEditor?.HasValidationError == true)
            {
                // this is sort of chinsy, but will work - the column names currently match the field names, and
                var validationError = _activeEditor.ValidationError;
                var strContent = validationError.ErrorContent.ToString();
                list.Add(new BrokenRule(null, ((EditGridCellData)_activeEditor.DataContext).Column.Name, strContent));
            }
            return list;
        }

        public bool AcceptChanges()
        {
            var list = new List<BrokenRule>();

            // Each cached tract quote is handed to the manager's Update whether or not it changed.
            foreach (var tractQuote in _tractQuoteDetails.Values)
            {
                _tqMgrBC.Update(tractQuote);
            }

            // The selected transaction is saved only when the manager reports changes; any broken
            // rules it returns are collected, then the transaction is reloaded so the child view
            // models get a fresh clone.
            if (_orderTransaction != null && _orderTransactionManagerBC.GetChanges(_orderTransaction).Any())
            {
                list.AddRange(_orderTransactionManagerBC.Update(_orderTransaction));
                SetOrderTransaction(_orderTransaction.Id, _orderTransaction.DatabaseId.Value);
            }

            if (_quoteProject != null)
            {
                // Adds sort info for any quote-project items that lack it.
                _sortInfoManager.CreateMissingSortInfoForProject(_quoteProject, null);
            }
            if (_changeTracker?.HasChanges == true)
            {
                // Grid edits are committed only when the active editor has no validation error;
                // otherwise they stay pending.
                if (_activeEditor?.HasValidationError != true)
                {
                    // The wait cursor is reset in finally so a failing Commit does not leave it
                    // set.
                    Mouse.OverrideCursor = Cursors.AppStarting;

                    try
                    {
                        _changeTracker.Commit();
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }

                    // The table is rebuilt only when the commit left no row errors, so those
                    // errors stay visible in the grid.
                    if (!_dataTable.HasErrors)
                    {
                        UpdateDataSource();
                    }
                }
            }

            // True when the transaction update returned no broken rules; the grid commit does not
            // affect the result.
            return !list.Any();
        }

        public override bool CancelChanges()
        {
            // Picks the restore path: after a validation error the whole table is rebuilt,
            // otherwise the cached quotes are reloaded into the existing rows.
            var isValidationError = _dataTable.HasErrors || _activeEditor?.HasValidationError == true;

            _changeTracker?.RejectChanges();

            if (isValidationError)
            {
                // UpdateDataSource still skips the rebuild while the tracker or selected
                // transaction reports pending changes.
                UpdateDataSource();
            }
            else
            {
                //Unclear why we need to keep reloading from the database here rather than just having an undo stack like, say, ComponentListGridViewModel, but this restores stuff.
                //This has something to do with QueryChangeTracker not having change propagation actions. So it doesn't work on a project.TransactionOrders. Because of reasons.
                //Which is to say that: QueryChangeTracker is not very well aligned with EF. Might want to turn it/it's actions into an Aggregate and use EF properly.
                _tractQuotesService.LoadTractQuotesDetails(_quoteProject, _tractQuoteDetails);

                // Reset tractquote references in the datatable so they don't get messed up
                foreach (DataColumn column in _dataTable.Columns.OfType<DataColumn>().Where(x => x.DataType == typeof(TractQuote)))
                {
                    // For each TractQuote-typed column, every row whose entity key maps to a
                    // reloaded quote gets that new instance, so cells refer to the same objects as
                    // the dictionary.
                    foreach (DataRow row in DataTable.Rows)
                    {
                        var key = row.GetEntityKey();

                        if (key != EntityKey.NullValue && _tractQuoteDetails.TryGetValue(key.Id, out var quote))
                        {
                            row[column] = quote;
                        }
                    }
                }
                _changeTracker.HasChanges = false;
            }

            // Always reports success; callers cannot learn of a failed restore.
            return true;
        }
        #endregion

        public BaseEntity GetReportingContext()
        {
            // Reports on the selected transaction, else the quote project, else null.
            return _orderTransaction ?? _quoteProject as BaseEntity;
        }

        #region Methods
        public void Cleanup()
        {
            // Must be called when the page closes; it also disposes the audit manager shared with
            // the child view models and the delete service.
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_refreshTractQuotesToken);
            _auditManager.Dispose();
        }

        // This is called from the View, which is likely a bad idea.
        // We must call it even when AuditPricing = _auditPricing, because the 'PercentMarkupCost' binding to 'AuditPricing' triggers an exception in 'QueryChangeTracker.Update' due to the 'IndexOf' not finding it.
        // Re-feeding the grid seems to fix this, but shouldn't really be necessary?
        internal void SetPricingWrapper()
        {
            // Writes the field directly, so no AuditPricing change is raised here; the wrapper is
            // built for the current project's facility.
            _auditPricing = _orderTransaction == null
                ? null
                : new PricingWrapper(_orderTransaction, _projectsController.CachedCurrentProject.Facility.Id, false);
        }

        internal void RemovePricingWrapper()
        {
            // Goes through the property so bindings see the switch back to the delete-operation
            // wrapper.
            AuditPricing = _auditDeleteOperationWrapper;
        }

        internal bool CheckAndSaveChanges()
        {
            var cancel = false;

            // Three sources of pending edits are checked: grid cells, cached tract quotes and the
            // selected transaction.
            if (_changeTracker?.HasChanges == true ||
                _tqMgrBC.HasChanges(_tractQuoteDetails.Values) ||
                _orderTransaction != null && _orderTransactionManagerBC.GetChanges(_orderTransaction).Any())
            {
                var result = MessageBoxEx.ShowQuestionMessage(LormeNix.Infrastructure.Resources.Resource.System_Question_Cancel_Msg,
                    MessageBoxEx.MessageBoxExButton.YesNoCancel);
                switch (result)
                {
                    case MessageBoxEx.ResultValue.Yes:
                        // Saving cancels the caller's action only if AcceptChanges reports broken
                        // rules.
                        cancel = !AcceptChanges();
                        break;
                    case MessageBoxEx.ResultValue.No:
                        CancelChanges();
                        break;

                    // OK shares Yes's value (0) and is answered by the Yes case.
                    case MessageBoxEx.ResultValue.Cancel:
                        cancel = true;
                        break;
                }
            }

            // True means the caller may go on, including when nothing was pending.
            return !cancel;
        }

        private void EditGrid()
        {
            if (CheckAndSaveChanges())
            {
                var metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectOrderTransaction) as BusinessObjectMetadata;
                // The current layout is serialised into a query model so the setup dialog can edit
                // it.
                var query = new QueryModel(Guid.Empty, FilterType.ProjectExportFilter, Metadata.BusinessObjectOrderTransaction)
                {
                    Content = _queryPacket.BuildXML(false, null),
                    BusinessObjectMetadata = metadata,
                };

                if (_commonDialogService.ShowQueryPropertySetupDialog(query) == true)
                {
                    // Filters are cleared so only the column layout is stored; SetQueryFilters
                    // adds the quote-project filters back below.
                    _queryPacket = MetadataParser.GetPacketFromXML(query.Content);
                    _queryPacket.Filters.Clear();

                    // Persists the layout under the grid key, shell owner and this type's name,
                    // tagged with the system database version.
                    TransactionManager.DefaultInstance
                        .ExecuteMethodInNonEntityBC<IEnumerable<Infrastructure.Entity.SettingsData>, SettingsBC>(
                            SettingsBC.CustomFunction.UpdateSettings,
                            _tractQuoteGridId,
                            SettingsOwnerType.Shell,
                            Guid.Empty,
                            typeof(TractQuotesViewModel).ToString(),
                            SettingStorageMode.Data,
                            _queryPacket.BuildXML(false, null),
                            null,
                            _systemInfoManagerBC.GetSystemDatabaseVersion());

                    _tractQuotesService.SetQueryFilters(_queryPacket, _quoteProject);
                    // Table first, then columns, because GenerateColumns reads the new DataTable.
                    UpdateDataSource();
                    GenerateColumns();
                }
            }
        }

        private void LoadTractGridColumns()
        {
            // Asks for this grid's layout with an empty owner id; only the first result's XML is
            // used.
            var result = TransactionManager.DefaultInstance
                .ExecuteMethodInNonEntityBC<IEnumerable<Infrastructure.Entity.SettingsData>, SettingsBC>(
                    SettingsBC.CustomFunction.GetMultipleSettings,
                    new[] { _tractQuoteGridId },
                    new Guid?[] { Guid.Empty });

            var retrievedXmlData = result?.FirstOrDefault()?.Xml;

            // A saved layout wins; a missing or blank one falls back to the default columns, all
            // marked true.
            if (!string.IsNullOrWhiteSpace(retrievedXmlData))
            {
                _queryPacket = MetadataParser.GetPacketFromXML(retrievedXmlData);
            }
            else
            {
                var metadata = Metadata.Instance.Lookup(Metadata.BusinessObjectOrderTransaction) as BusinessObjectMetadata;
                _queryPacket = new QueryPacket();

                foreach (var propertyId in _defaultColumns)
                {
                    _queryPacket.QueryProperties.Add(new QueryProperty(
                        metadata.Properties.FirstOrDefault(x => x.Id == propertyId),
                        true));
                }
            }

            // Filters are applied on both paths so the query is limited to the quote project.
            _tractQuotesService.SetQueryFilters(_queryPacket, _quoteProject);
        }

        private void CreateNewRelease(NewService newService)
        {
            if (_orderTransaction != null)
            {
                // Reloads the quote project from the selected transaction's ids and hands the
                // service a clone of it.
                var quoteProject =
                     _projectMgrBC.Get(_orderTransaction.ProjectId, _orderTransaction.ProjectDbId);

                newService.CreateNewTractRelease(quoteProject.Clone() as Project, _projectsController.ShellId, _orderTransaction);
            }
        }

        private void CreateNewQuote(NewService newService)
        {
            if (CheckAndSaveChanges())
            {
                // A null result from the service leaves the grid unchanged, since ProcessNewQuote
                // ignores null.
                ProcessNewQuote(newService.CreateNewTractQuote(_projectsController.CachedCurrentProject, _projectsController.ShellId));
            }
        }

        private void InsertMasters(NewService newService)
        {
            if (CheckAndSaveChanges() && _orderTransaction != null)
            {
                // Copies a clone of the selected transaction with the flag false, then reloads
                // that same transaction; Requote instead passes the original with true and
                // switches to the result.
                newService.CopyTractQuote(_projectsController.CachedCurrentProject, _orderTransaction.Clone() as OrderTransaction, _projectsController.ShellId, false);
                SetOrderTransaction(_orderTransaction.Id, _orderTransaction.DatabaseId);
            }
        }

        private void Requote(NewService newService)
        {
            if (CheckAndSaveChanges() && _orderTransaction != null)
            {
                ProcessNewQuote(newService.CopyTractQuote(_projectsController.CachedCurrentProject, _orderTransaction, _projectsController.ShellId, true));
            }
        }

        private void ProcessNewQuote(OrderTransaction newQuote)
        {
            if (newQuote != null)
            {
                // The cache is rebuilt from the new quote's project, storing clones;
                // Dictionary.Add throws if two quotes share a TransactionsId.
                _tractQuoteDetails.Clear();
                _quoteProject = _projectMgrBC.Get(newQuote.ProjectId, newQuote.ProjectDbId);

                ReportGroupRelationshipManagerBC.RefreshReportGroupRelationships();
                foreach (var tractQuote in _tqMgrBC.GetTractQuotesByProject(_quoteProject.DatabaseId.Value))
                {
                    _tractQuoteDetails.Add(tractQuote.TransactionsId, tractQuote.Clone() as TractQuote);
                }

                // Filters are re-scoped because the quote project may have changed, for example
                // when the first quote creates it.
                _tractQuotesService.SetQueryFilters(_queryPacket, _quoteProject);
                UpdateDataSource();
                // Selecting the new quote's row loads its transaction into the detail panes.
                SelectQuote(newQuote.DatabaseId);
                _sortInfoManager.CreateMissingSortInfoForProject(_quoteProject, null);
            }
        }

        private void RefreshTractQuotes(DataChangedEventArgs args)
        {
            // Events with any other payload are ignored.
            if (args.Data is OrderTransaction orderTransaction)
            {
                ProcessNewQuote(orderTransaction);
            }
        }

        private void SetOrderTransaction(Guid? id, long? databaseId)
        {
            // Both ids are needed; with either missing the selection is cleared.
            if (id.HasValue && databaseId.HasValue)
            {
                var entity = _orderTransactionManagerBC.Get(id.Value, databaseId.Value);

                // The entity is fully loaded before cloning so the clone and pricing engine see
                // its whole content.
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(entity);

                var clonedOrderTransaction = entity.Clone() as OrderTransaction;
                PricingEngine = PricingEngineFactory.Create(clonedOrderTransaction);
                // Pricing.Version is compared before and after cloning; a mismatch means the
                // clone's pricing differs from the stored entity, so the clone is saved and this
                // method re-runs on it. The outer call then stops, leaving the state set by the
                // reload in place.
                if (entity.Pricing.Version != clonedOrderTransaction.Pricing.Version)
                {
                    _orderTransactionManagerBC.Update(clonedOrderTransaction);
                    SetOrderTransaction(clonedOrderTransaction.Id, clonedOrderTransaction.DatabaseId.Value);
                    return;
                }

                // Each elevation is matched to the clone's structure with the same database id.
                // That structure's QuoteStructureDbId finds the master-project transaction holding
                // it, whose PlanName labels the pivots, or null if none. An elevation with three
                // options adds three pivots sharing that plan name.
                var tractElevations = _tractService.GetTractElevationModelsByTransactionId(clonedOrderTransaction.DatabaseId.Value);

                var pivots = new ObservableCollection<TractOptionPivot>();

                foreach (var tractElevation in tractElevations)
                {
                    var structure = clonedOrderTransaction.Structures.FirstOrDefault(x => x.DatabaseId == tractElevation.DatabaseId);
                    var planDescription = _projectsController.CachedCurrentProject.OrderTransactions.FirstOrDefault(x => x.Structures.Any(y => y.DatabaseId == structure.QuoteStructureDbId))?.PlanName;
                    foreach (var option in tractElevation.TractElevationOptions)
                    {
                        pivots.Add(new TractOptionPivot(tractElevation, option, planDescription));
                    }
                }
                OptionPivots = pivots;

                // Both child view models get the same engine and clone, in TractQuote mode, and
                // refresh before the property is set.
                _pricingDetailsViewModel.ShellId = _projectsController.ShellId;
                _pricingDetailsViewModel.SetContext(
                    _pricingEngine,
                    clonedOrderTransaction,
                    clonedOrderTransaction,
                    PricingDetailsTableMode.TractQuote);
                _pricingDetailsViewModel.Refresh();

                _optionPricingViewModel.ShellId = _projectsController.ShellId;
                _optionPricingViewModel.SetContext(
                    _pricingEngine,
                    clonedOrderTransaction,
                    clonedOrderTransaction,
                    PricingDetailsTableMode.TractQuote);
                _optionPricingViewModel.Refresh();

                // Assigned last so listeners reacting to the change see fully prepared child view
                // models.
                OrderTransaction = clonedOrderTransaction;
            }
            else
            {
                OrderTransaction = null;
                // Raised explicitly because Set does not notify when the value was already null.
                OnPropertyChanged(() => OrderTransaction);
            }
        }

        private void UpdateDataSource()
        {
            // The rebuild is skipped while the grid or the selected transaction has unsaved edits,
            // so they are not overwritten.
            if (_changeTracker?.HasChanges != true)
            {
                if (_orderTransaction == null
                    || !_orderTransactionManagerBC.GetChanges(_orderTransaction).Any())
                {
                    // The service gets the tract quote cache along with the packet and project,
                    // and the privilege decides whether the table is editable.
                    DataTable = _tractQuotesService.GetDataSource(_queryPacket, _quoteProject, _tractQuoteDetails, IsEditable);
                }
            }
        }

        private void GenerateColumns()
        {
            // Cleared first; the new columns are added in one batch at the end.
            Columns.Clear();

            var columns = new List<GridColumn>();
            var query = _queryPacket.QueryProperties;

            foreach (var column in DataTable.Columns.Cast<DataColumn>())
            {
                // Proxy properties are resolved to their source so they compare equal to the
                // query's properties.
                var businessProperty = column.GetPropertyMetadata();
                if (businessProperty.SourcePropertyId != Guid.Empty)
                {
                    businessProperty = MetadataParser.ProxyPropertyService.GetSourceProperty(businessProperty);
                }

                // Only non-hidden properties that appear in the query packet become columns.
                if (!businessProperty.Hide &&
                    query.Select(x => x.BusinessProperty).Contains(businessProperty))
                {
                    // For date-only properties the time is stripped in the table itself, so a
                    // value at 14:30 becomes midnight of the same day.
                    if (column.DataType == typeof(DateTime) && !businessProperty.IsTime)
                    {
                        foreach (DataRow row in DataTable.Rows)
                        {
                            var date = row.Field<DateTime?>(column);
                            if (date.HasValue)
                            {
                                row[column] = date.Value.Date;
                            }
                        }
                    }

                    // A column is editable only when the user has Update and the query marks that
                    // property editable.
                    var modelColumn =
                        _helper.CreateColumn(businessProperty,
                                             column,
                                             IsEditable && query.First(x => x.BusinessProperty == businessProperty).IsEditable);

                    modelColumn.Visible = true;
                    columns.Add(modelColumn);
                    modelColumn.AllowConditionalFormattingMenu = true;
                    modelColumn.AllowUnboundExpressionEditor = true;
                    modelColumn.AutoFilterCondition = AutoFilterCondition.Contains;

                    // The name column is editable whenever the user has Update, whatever the query
                    // flag says.
                    if (IsEditable && businessProperty.Id == Metadata.OrderTransactionBusinessPropertyOTName)
                    {
                        modelColumn.AllowEditing = DefaultBoolean.True;
                    }
                }
            }

            Columns.AddRange(columns);
        }

        private void DeleteQuote()
        {
            if (CheckAndSaveChanges() && _orderTransaction != null)
            {
                // Works on a freshly loaded clone rather than the selected instance.
                var orderTransaction = _orderTransactionManagerBC.GetClonedOrderTransaction(_orderTransaction.DatabaseId.Value, out bool tractDescendants, _orderTransaction.Id, false, true, true);
                
                if(_deleteService.CanDeleteTractQuote(orderTransaction))
                { 
                    // The general CanDelete check must also pass before Delete runs; only a
                    // successful delete clears the selection.
                    if (_deleteService.CanDelete(orderTransaction, null, Guid.Empty, true) && _deleteService.Delete(orderTransaction, null, Guid.Empty, false))
                    {
                        // The property is cleared, so the setter clears the pricing wrapper,
                        // attachments and detail view models.
                        OrderTransaction = null;

                        // The cache is reloaded before the row is cleared, and UpdateDataSource
                        // then rebuilds the table without the deleted quote.
                        _tractQuotesService.LoadTractQuotesDetails(_quoteProject, _tractQuoteDetails);
                        SelectedRow = null;
                    }
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(Resource.Transaction_CannotDeleteTractQuote);
                }
                // Runs whether the delete succeeded, was refused or showed the error.
                UpdateDataSource();
            }
        }

        private void ChangeCurrentQuote(TractQuote tractQuote)
        {
            if (tractQuote != null)
            {
                // Exactly the quote with the matching Id becomes current and all others are
                // cleared; the change is saved by AcceptChanges.
                foreach (var quote in _tractQuoteDetails.Values)
                {
                    quote.IsCurrent = quote.Id == tractQuote.Id;
                }
            }
        }

        private void AddQuoteItems()
        {
            if (CheckAndSaveChanges() && _orderTransaction != null)
            {
                // Items are added with the current pricing engine, then the transaction is
                // reloaded so the panes show them.
                _productItemStructuresService.AddQuoteItemsToTractQuote(_projectsController.CachedCurrentProject, _orderTransaction, _pricingEngine);
                SetOrderTransaction(_orderTransaction.Id, _orderTransaction.DatabaseId.Value);
            }
        }

        private void SelectQuote(long? orderTransactionDbId)
        {
            if (orderTransactionDbId.HasValue)
            {
                // Setting SelectedRow loads the transaction; if no row has that id the selection
                // becomes null.
                SelectedRow = _dataTable.DefaultView.OfType<DataRowView>().FirstOrDefault(x => x.Row.GetEntityKey()?.Id == orderTransactionDbId);
                var order = _quoteProject
                    .OrderTransactions.FirstOrDefault(x => x.DatabaseId == orderTransactionDbId);

                // Also fully loads the quote project's own copy of that transaction.
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(order);
            }
            else
            {
                SelectedRow = null;
            }
        }

        /// <summary>
        /// Updates the item option pricing for the tract quote.
        /// </summary>
        /// <param name="pivotPrice">
        /// The items to update in the database.
        /// The first contains the pivot information that uniquely identifies which option pricing to change in the database.
        /// The second contains the new price to use.
        /// </param>
        private void UpdateQuoteOptionPrice((TractOptionPivot pivot, decimal price)? pivotPrice)
        {
            if (pivotPrice != null)
            {
                // Saved through the tract unit of work at once, outside the change tracker and
                // CheckAndSaveChanges.
                pivotPrice.Value.pivot.Price = pivotPrice.Value.price;
                _tractUnitOfWork.SaveChanges();
            }
        }
        private void OnPreviewMouseLeftButtonDown(UIElement element)
        {
        }
        #endregion
    }
}
