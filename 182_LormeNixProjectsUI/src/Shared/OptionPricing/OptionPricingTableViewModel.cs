/*
 * Backs a pivot-grid pricing table for the options and items of one order transaction, and applies
 * user edits to that transaction. SetContext must run first: it stores the pricing engine,
 * transaction and selected entity, resolves the facility, and derives the permission flags and the
 * view mode. BuildPricingModels asks the engine for pricing models and flattens them into
 * PricingModels for the grid. It runs on Refresh, when the view model becomes active, after each
 * value change, and when a PricingChangedEvent for the same shell arrives. Value edits, rounding
 * and price-lock changes arrive through three commands, and each goes through the audit manager
 * when its property is tracked. The change is applied and PricingChanged is raised only when that
 * audit succeeds or the property is untracked.
 */
using DevExpress.Xpf.PivotGrid;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Behaviors;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.AuditTracking.Logging;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Settings;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Shared.OptionPricing
{
    /// <summary>
    /// Acts as a cleanup, activation-aware and refreshable view model, so its host can refresh it,
    /// release its event subscription, and switch which instance is active.
    /// </summary>
    public class OptionPricingTableViewModel : ValidatableViewModel, ICleanupable, Prism.IActiveAware, IRefreshable
    {
        /// <summary>
        /// The pricing changed event.
        /// </summary>
        public event EventHandler PricingChanged;
        private readonly IAdminSyncManager _syncManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly BusinessOrganizationConfigurationService _organizationService;
        private readonly SchedulingUnitCalculator _schedulingUnitCalculator;
        private readonly PriceService _priceService;
        private readonly ICustomRoundContractPriceService _customRoundService;
        private readonly ItemManagerBC _itemManagerBC;
        private readonly ITaxRateGroupManagerBC _taxRateGroupManagerBC;
        private readonly AuditTrackingConfigurationManagerBC _auditTrackingConfigurationManagerBC;
        private readonly DelegateCommand<OptionPricingTableValueChange> _pricingChangedCommand;
        private readonly DelegateCommand<Tuple<HashSet<Guid>, HashSet<Guid>, bool>> _priceLockChangedCommand;
        private readonly DelegateCommand<PricingDetailsTablePivotInformation> _roundPricingCommand;
        /// <summary>
        /// Stays null until ShellId is assigned; PriceLockPricingModels reads its Value, so a shell
        /// id must be set before a lock change reaches any option.
        /// </summary>
        private Guid? _shellId;
        /// <summary>
        /// Kept so the ShellId setter and Cleanup can unsubscribe the same PricingChangedEvent
        /// handler.
        /// </summary>
        private SubscriptionToken _pricingToken;
        /// <summary>
        /// Assigned from outside through AuditManager; its Auditor is called only when an edited
        /// property has tracking configured.
        /// </summary>
        private AuditManager _auditManager;
        private IPricingEngine _pricingEngine;
        private OrderTransaction _orderTransaction;
        private Facility _facility;
        private IPriceableEntity _selectedEntity;
        /// <summary>
        /// Replaced as a whole by BuildPricingModels, while PriceLockPricingModels changes the
        /// IsPriceLocked flag of its entries in place.
        /// </summary>
        private List<PricingDetailsTablePricingModel> _pricingModels;
        private PricingDetailsTableMode _viewMode;
        private bool _isPricingVisible;
        private bool _isCostingVisible;
        private bool _hasLockUnlockPermission;
        private bool _hasAdminPrivilege;
        private bool _isPricingEditable;
        private bool _isActive;
        private bool _hasEmptyOptions;
        private bool _isRoundingEnabled;
        private bool _isPurgedOT;

        #region Private members and constants

        /// <summary>
        /// Used by SetContext when no explicit mode is passed; a PricingGroupLevel missing from
        /// this map makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<PricingLevel, PricingDetailsTableMode> _pricingLevelToMode =
            new Dictionary<PricingLevel, PricingDetailsTableMode>
            {
                { PricingLevel.OrderTransaction, PricingDetailsTableMode.GroupingLevelOT },
                { PricingLevel.Structure, PricingDetailsTableMode.GroupingLevelStructure },
                { PricingLevel.Set, PricingDetailsTableMode.GroupingLevelSet },
                { PricingLevel.Item, PricingDetailsTableMode.Item }
            };
        #endregion

        /// <summary>
        /// Event to notify about what is the current state of the view model. IsActive tells if the view model is the
        /// currently visible and active view model amongst those that use it.
        /// </summary>
        public event EventHandler IsActiveChanged;
        /// <summary>
        /// Most collaborators are injected, but the item and audit-configuration managers are
        /// looked up from the ManagerBCMapper singleton. The three commands wrap private handlers
        /// with no CanExecute predicate, so the grid can always execute them.
        /// </summary>
        public OptionPricingTableViewModel(IAdminSyncManager syncManager,
                                           IEventAggregator eventAggregator,
                                           BusinessOrganizationConfigurationService organizationService,
                                           PriceService priceService,
                                           ICustomRoundContractPriceService customRoundService,
                                           SchedulingUnitCalculator schedulingUnitCalculator,
                                           ITaxRateGroupManagerBC taxRateGroupManagerBC)
        {
            _syncManager = syncManager;
            _eventAggregator = eventAggregator;
            _organizationService = organizationService;
            _priceService = priceService;
            _customRoundService = customRoundService;
            _schedulingUnitCalculator = schedulingUnitCalculator;
            _itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            _taxRateGroupManagerBC = taxRateGroupManagerBC;
            _auditTrackingConfigurationManagerBC = ManagerBCMapper.Instance
                                                                  .GetManagerBC<AuditTrackingConfigurationManagerBC,
                                                                                AuditTrackingConfiguration>();

            _pricingChangedCommand = new DelegateCommand<OptionPricingTableValueChange>(ProcessPricingChange);
            _priceLockChangedCommand = new DelegateCommand<Tuple<HashSet<Guid>,
                HashSet<Guid>,
                bool>>(ProcessPriceLockChanged);
            _roundPricingCommand = new DelegateCommand<PricingDetailsTablePivotInformation>(RoundPricing);
        }

        /// <summary>
        /// Write-only: setting a new shell id replaces the PricingChangedEvent subscription, so
        /// only events that carry this shell's id trigger Refresh.
        /// </summary>
        public Guid ShellId
        {
            set
            {
                // Assigning the current id again leaves the existing subscription in place.
                if (_shellId != value)
                {
                    _shellId = value;

                    // Unsubscribing the previous token first keeps a single handler alive after
                    // the shell id changes.
                    if (_pricingToken is not null)
                    {
                        _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingToken);
                    }
                    // The handler runs on the UI thread, and passing false keeps only a weak
                    // reference to this subscriber.
                    _pricingToken = _eventAggregator.GetEvent<PricingChangedEvent>()
                                                    .Subscribe(args =>
                                                    {
                                                        Refresh();
                                                    },
                                                    ThreadOption.UIThread,
                                                    false,
                                                    args =>
                                                    {
                                                        // The filter reads the _shellId field each time an
                                                        // event is published, so it always compares against
                                                        // the latest assigned id.
                                                        return args.ShellId == _shellId;
                                                    });
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IPricingEngine"/> used to edit prices.
        /// </summary>
        public IPricingEngine PricingEngine
        {
            get => _pricingEngine;
            private set => Set(ref _pricingEngine, value, nameof(PricingEngine));
        }

        /// <summary>
        /// Reads through _orderTransaction, so it is only valid after SetContext;
        /// BuildPricingModels raises its change notification on every rebuild.
        /// </summary>
        public CalculateMarginPercentMethod PricingMarginPercentMethod => _orderTransaction.TransactionPricingSetting
                                                                                           .CalculateMarginPercentMethod;

        /// <summary>
        /// Gets a list of the models that are used to create the grid.
        /// </summary>
        public IList<PricingDetailsTablePricingModel> PricingModels
        {
            get => _pricingModels;
            // The value is cast with as, so only a List instance is stored; any other IList
            // implementation would be stored as null.
            private set => Set(ref _pricingModels, value as List<PricingDetailsTablePricingModel>, nameof(PricingModels));
        }

        /// <summary>
        /// Gets the view mode for the table.
        /// </summary>
        public PricingDetailsTableMode ViewMode
        {
            get => _viewMode;
            private set => Set(ref _viewMode, value, nameof(ViewMode));
        }

        /// <summary>
        /// A plain property with no change notification; it must be set before a tracked edit or
        /// lock change reaches the audit call.
        /// </summary>
        public AuditManager AuditManager { get => _auditManager; set => _auditManager = value; }

        /// <summary>
        /// Gets or sets if this view model is the currently active one with regards to its usage by other view models.
        /// Raises the IsActiveChanged event.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Set returns true only when the value actually changed, so assigning the same
                // state does not rebuild or raise IsActiveChanged.
                if (Set(ref _isActive, value, nameof(IsActive)))
                {
                    OnIsActiveChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Has no backing field of its own, so SetContext raises its change notification by hand.
        /// </summary>
        public bool IsPriceLocked => _orderTransaction.IsPriceLocked;
        public bool HasLockUnlockPermission
        {
            get => _hasLockUnlockPermission;
            private set => Set(ref _hasLockUnlockPermission, value, nameof(HasLockUnlockPermission));
        }
        public bool IsPricingEditable
        {
            get => _isPricingEditable;
            private set => Set(ref _isPricingEditable, value, nameof(IsPricingEditable));
        }
        public bool IsPricingVisible
        {
            get => _isPricingVisible;
            private set
            {
                // IsDetailVisible is derived from this flag and IsCostingVisible, so it is
                // notified whenever either one changes.
                if (Set(ref _isPricingVisible, value, nameof(IsPricingVisible)))
                {
                    OnPropertyChanged("IsDetailVisible");
                }
            }
        }
        /// <summary>
        /// True only in TractQuote mode and when the user may read pricing.
        /// </summary>
        public bool IsTotalPriceVisible => IsPricingVisible && (_viewMode == PricingDetailsTableMode.TractQuote);
        public bool IsCostingVisible
        {
            get => _isCostingVisible;
            private set
            {
                if (Set(ref _isCostingVisible, value, nameof(IsCostingVisible)))
                {
                    OnPropertyChanged("IsDetailVisible");
                }
            }
        }
        public bool IsDetailVisible => _isPricingVisible || _isCostingVisible;
        /// <summary>
        /// Asks the pricing engine whether the product price field may be edited, passing null as
        /// its second argument.
        /// </summary>
        public bool IsContractPriceEditable =>
            _pricingEngine.CanEditField(PricingFields.ProductPrice, null);
        public bool HasAdminPrivilege
        {
            get => _hasAdminPrivilege;
            private set => Set(ref _hasAdminPrivilege, value, nameof(HasAdminPrivilege));
        }
        public bool HasEmptyOptions { get => _hasEmptyOptions; private set => Set(ref _hasEmptyOptions, value, nameof(HasEmptyOptions)); }

        /// <summary>
        /// Gets the command that allows to change a pricing value.
        /// </summary>
        public ICommand PricingChangedCommand => _pricingChangedCommand;

        /// <summary>
        /// Gets the command that allows to change the price lock.
        /// </summary>
        public ICommand PriceLockChangedCommand => _priceLockChangedCommand;

        /// <summary>
        /// Gets the command that rounds pricing values.
        /// </summary>
        public ICommand RoundPricingCommand => _roundPricingCommand;

        public bool IsRoundingEnabled { get => _isRoundingEnabled; set => Set(ref _isRoundingEnabled, value, nameof(IsRoundingEnabled)); }

        public OrderTransaction OrderTransaction => _orderTransaction;

        /// <summary>
        /// Read by GetPricingDetailsTableValueChange through its viewModel parameter to supply the
        /// quantifiable entity.
        /// </summary>
        internal IPriceableEntity PriceableEntity => _selectedEntity;

        public bool IsPurgedOT
        {
            get => _isPurgedOT;
            private set => Set(ref _isPurgedOT, value, nameof(IsPurgedOT));
        }

        /// <summary>
        /// Sets the logic options.
        /// </summary>
        public void SetContext(IPricingEngine pricingEngine,
                               OrderTransaction clonedOrderTransaction,
                               IPriceableEntity clonedSelectedEntity,
                               PricingDetailsTableMode viewMode = PricingDetailsTableMode.Undefined)
        {
            // All three context arguments are required; a null throws ArgumentNullException, but
            // any fields assigned on earlier lines stay set.
            _pricingEngine = pricingEngine ?? throw new ArgumentNullException(nameof(pricingEngine));
            _orderTransaction = clonedOrderTransaction ?? throw new ArgumentNullException(nameof(clonedOrderTransaction));
            _selectedEntity = clonedSelectedEntity ?? throw new ArgumentNullException(nameof(clonedSelectedEntity));
            // The facility scopes the three permission lookups below and supplies the facility id
            // for the pricing wrappers built during audits.
            _facility = _organizationService.GetFacility(_orderTransaction);

            var userPrivilegeForPricingPermission =
                ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManagePricing, _facility);
            var userPrivilegeForCostingPermission =
                ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.Costing, _facility);
            var userPrivilegePriceLockPermission =
                ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.LockUnlockPricing, _facility);
            // Privilege is a flags value, so masking it with one bit tests that right alone; for
            // example, Read without Update gives visible but not editable pricing.
            IsPricingEditable = (userPrivilegeForPricingPermission &
                                 LormeNix.Infrastructure.Entity.Privilege.Update) != 0;

            IsPricingVisible = (userPrivilegeForPricingPermission &
                         LormeNix.Infrastructure.Entity.Privilege.Read) != 0;
            IsCostingVisible = (userPrivilegeForCostingPermission &
                                LormeNix.Infrastructure.Entity.Privilege.Read) != 0;
            // Lock and unlock rights come from the Execute bit of the LockUnlockPricing
            // permission.
            HasLockUnlockPermission =
                userPrivilegePriceLockPermission.HasFlag(LormeNix.Infrastructure.Entity.Privilege.Execute);

            // Unlike the checks above, the Administration privilege is looked up without a
            // facility.
            HasAdminPrivilege =
                SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.Administration)
                                .HasFlag(LormeNix.Infrastructure.Entity.Privilege.Execute);
            OnPropertyChanged(nameof(IsPriceLocked));

            var options = _orderTransaction.Structures.SelectMany(s => s.Options);
            // True when any option in any structure has no items; Any stops querying the item
            // manager at the first empty option.
            HasEmptyOptions = options.Any(o => !_itemManagerBC.GetItems(o).Any());
            // An explicit mode wins; Undefined falls back to the map, so an entity at the Set
            // level gives GroupingLevelSet.
            ViewMode = viewMode != PricingDetailsTableMode.Undefined ?
                            viewMode : _pricingLevelToMode[_selectedEntity.PricingGroupLevel];
            IsPurgedOT = _orderTransaction.IsPurged;
        }

        /// <summary>
        /// Sums the drill-down rows behind one pivot cell into cost, price and measure totals and
        /// packages them with the edited value. The row ids are collected into two sets. The
        /// selected entity of the viewModel argument is passed as IQuantifiable, which yields null
        /// when it does not implement that interface.
        /// </summary>
        public OptionPricingTableValueChange GetPricingDetailsTableValueChange(PivotDrillDownDataSource pivotDrillDownDataSource,
                                                                               PivotGridControl pivotGridControl,
                                                                               PivotGridField pivotGridField,
                                                                               OptionPricingTableViewModel viewModel,
                                                                               decimal modifiedValue,
                                                                               PricingFields pricingField)
        {
            // Hash sets count each option or item only once, even when it spans several drill-down
            // rows.
            var optionIds = new HashSet<Guid>();
            var itemIds = new HashSet<Guid>();
            var materialCost = 0m;
            var laborCost = 0m;
            var overheadCost = 0m;
            var markupAmount = 0m;
            var discountAmount = 0m;
            var contractPrice = 0m;
            var totalPrice = 0m;
            var totalQuantity = 0d;
            var linealLength = 0d;
            var area = 0d;
            var totalWorkUnits = 0m;

            for (var i = 0; i < pivotDrillDownDataSource.RowCount; i++)
            {
                var row = pivotDrillDownDataSource[i];
                // The id columns are cast to nullable Guid and may be null, but the cost and
                // measure columns below are unboxed directly. Each row must therefore hold a
                // non-null value of exactly decimal or double for them.
                var optionId = (Guid?)row["OptionId"];
                if (optionId.HasValue)
                {
                    _ = optionIds.Add(optionId.Value);
                }
                var itemId = (Guid?)row["ItemId"];
                if (itemId.HasValue)
                {
                    _ = itemIds.Add(itemId.Value);
                }
                materialCost += (decimal)row["MaterialCostAmount"];
                laborCost += (decimal)row["LaborCostAmount"];
                overheadCost += (decimal)row["Overhead"];
                markupAmount += (decimal)row["MarkupAmount"];
                discountAmount += (decimal)row["DiscountAmount"];
                contractPrice += (decimal)row["ContractPriceAmount"];
                totalPrice += (decimal)row["TotalPriceAmount"];
                totalQuantity += (double)row["NominalVolume"];
                linealLength += (double)row["LinealLength"];
                area += (double)row["Area"];
                totalWorkUnits += (decimal)row["WorkUnitAmount"];
            }

            // If the rows are empty, then simple assign to zero.
            area = pivotDrillDownDataSource.RowCount > 0 ?
                    area / pivotDrillDownDataSource.RowCount : 0;

            // Area is averaged in every mode, and quantity and lineal length are averaged only in
            // TractQuote mode; other modes keep their sums. For example, two rows with volumes 4
            // and 6 give 5 in TractQuote mode and 10 otherwise.
            if (_viewMode == PricingDetailsTableMode.TractQuote)
            {
                totalQuantity = pivotDrillDownDataSource.RowCount > 0 ?
                                            totalQuantity / pivotDrillDownDataSource.RowCount : 0;

                linealLength = pivotDrillDownDataSource.RowCount > 0 ?
                                            linealLength / pivotDrillDownDataSource.RowCount : 0;
            }

            // Bundles the seven money totals in the order the constructor expects.
            var pricingCostModel = new PricingCostModel(materialCost,
                                                                laborCost,
                                                                overheadCost,
                                                                markupAmount,
                                                                discountAmount,
                                                                contractPrice,
                                                                totalPrice);

            // The audit property is resolved from the grid field, and ProcessPricingChange later
            // uses it to find the audit configuration for this edit.
            return new OptionPricingTableValueChange(OrderTransaction,
                                                     optionIds,
                                                     itemIds,
                                                     pricingField,
                                                     AuditBehavior.GetBusinessProperty(pivotGridField),
                                                     modifiedValue,
                                                     pricingCostModel,
                                                     totalQuantity,
                                                     linealLength,
                                                     area,
                                                     totalWorkUnits,
                                                     _viewMode,
                                                     viewModel.PriceableEntity as IQuantifiable,
                                                     _pricingEngine);
        }

        public void Refresh()
        {
            BuildPricingModels();
        }

        public void Cleanup()
        {
            // Releases the PricingChangedEvent subscription that the ShellId setter created.
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingToken);
        }

        /// <summary>
        /// Builds the view model.
        /// </summary>
        private void BuildPricingModels()
        {
            // The margin method lives on the transaction's pricing setting, which may have
            // changed, so the binding is refreshed on every rebuild.
            OnPropertyChanged(nameof(PricingMarginPercentMethod));

            IDictionary<IPriceableEntity, IEnumerable<ProjectManagement.BusinessManagers.Financials.Shared.Models.PricingModel>> pricingModels;
            // Tax-rate-group refresh is switched off while the engine builds the models and
            // switched back on in finally, so an exception cannot leave it disabled.
            try
            {
                if (_orderTransaction.TaxRateGroupId.HasValue)
                {
                    _taxRateGroupManagerBC.DisableRefreshOnTaxRateGroup(_orderTransaction.TaxRateGroupId.Value, _syncManager);
                }

                // Nearest rounding is requested for every grouping level except Item.
                var useNearestRounding = _selectedEntity.PricingGroupLevel != PricingLevel.Item;
                pricingModels = _pricingEngine.CreateOptionPricingModels(_orderTransaction,
                                                                         _selectedEntity,
                                                                         useNearestRounding);
            }
            finally
            {
                if (_orderTransaction.TaxRateGroupId.HasValue)
                {
                    _taxRateGroupManagerBC.EnableRefreshOnTaxRateGroup(_orderTransaction.TaxRateGroupId.Value);
                }
            }

            var pricingDetailsTablePricingModels = new List<PricingDetailsTablePricingModel>();
            // The options are flattened once so each item below can find its owning option by
            // database id.
            var orderTransactionOptions = _orderTransaction.Structures.SelectMany(s => s.Options);

            foreach (var pricingModel in pricingModels)
            {
                // An Option key contributes only its first pricing model; options with no models,
                // and models for which Create returns null, add no row.
                if (pricingModel.Key is Option option)
                    {
                        if (pricingModel.Value.Any())
                        {
                            var optionModel =
                                PricingDetailsTablePricingModel.Create(pricingModel.Value.First(),
                                                                       pricingModel.Key as Option);
                            if (optionModel != null)
                            {
                                pricingDetailsTablePricingModels.Add(optionModel);
                            }
                        }
                    }
                    else
                    {
                        var pricingEntity = pricingModel.Key;

                        // Item keys add one row per pricing model and carry their structure's lock
                        // flag. Keys that are neither options nor items are ignored.
                        if (pricingEntity is Item item)
                        {
                            // First throws InvalidOperationException when no structure or option
                            // matches the item's database ids.
                            var structure = _orderTransaction.Structures.First(s => s.DatabaseId == item.StructureDbId);

                            var itemOption = orderTransactionOptions.First(o => o.DatabaseId == item.OptionDbId);

                            // The multiplier is 1 at the Item level and otherwise the item's
                            // TotalQuantity cast to int, which truncates: 3.7 becomes 3.
                            var itemModels = pricingModel.Value.Select(p =>
                                PricingDetailsTablePricingModel.Create(p,
                                                                        item,
                                                                        itemOption,
                                                                        null,
                                                                        structure.IsPriceLocked,
                                                                        _selectedEntity.PricingGroupLevel == PricingLevel.Item ? 1 : (int)item.TotalQuantity));

                            pricingDetailsTablePricingModels.AddRange(itemModels);
                        }
                    }
            }

            // Swapping in a new list raises PricingModels once, so the grid rebinds a single time
            // per rebuild.
            PricingModels = pricingDetailsTablePricingModels;
        }
        private void ProcessPricingChange(OptionPricingTableValueChange pricingValueChange)
        {
            // Command entry point for a direct edit, which carries no nearest-rounding amount.
            ProcessPricingChange(pricingValueChange, null);
        }
        private void ProcessPricingChange(OptionPricingTableValueChange pricingValueChange, decimal? nearestRoundingAmount)
        {
            _ = Convert.ToDecimal((_selectedEntity as ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IQuantifiable)?.TotalQuantity ?? 1);

            // Wraps the selected entity with the facility id and serves as the subject of the
            // audit snapshot.
            var pricingModel = new PricingWrapper(_selectedEntity, _facility.Id, true);

            var auditContext = AuditContext.CreateContext(pricingModel).GetPropertyAuditContext(pricingValueChange.AuditProperty);

            var auditConfigurationProvider = new AuditConfigurationManager(_auditTrackingConfigurationManagerBC,
                                                                           BusinessObjectManager.GetDataProviders());

            // SingleOrDefault throws if more than one configuration shares the audited business
            // property id.
            var auditPropertyConfig = auditConfigurationProvider.GetConfigurations().SingleOrDefault(c => c.PropertyConfiguration.BusinessPropertyId == auditContext.BusinessPropertyId);

            var wasAuditSuccess = true;

            if (auditPropertyConfig != null && auditPropertyConfig.Configuration.IsTracked)
            {
                // For a tracked property the calculation first runs on a clone, so
                // _orderTransaction stays untouched until the audit result is known.
                var orderTransactionCopy = (OrderTransaction)_orderTransaction.Clone();

                CalculatePricing(orderTransactionCopy, pricingValueChange, nearestRoundingAmount);

                // Sets the wrapper property whose name equals the PricingFields value by
                // reflection; the wrapper must expose a public property with exactly that name, or
                // GetProperty returns null.
                pricingModel.GetType().GetProperty(pricingValueChange.FieldChanged.ToString()).SetValue(pricingModel, pricingValueChange.ModifiedValue);
                auditContext.UpdateCurrentValue();
                wasAuditSuccess = _auditManager.Auditor.AuditPropertyChanged(auditContext, true, true, false).IsSuccess;
            }

            // An untracked property skips the audit and is always applied; a failed audit leaves
            // the transaction unchanged, but the models are still rebuilt.
            if (wasAuditSuccess)
            {
                CalculatePricing(_orderTransaction, pricingValueChange, nearestRoundingAmount);
                PricingChanged.RaiseEvent(this, EventArgs.Empty);
            }
            // Rebuild enitre pricing models to make sure all correlated fields are updated as well.
            BuildPricingModels();
        }

        /// <summary>
        /// Matches the change's ids against the given transaction's own options and items, so a
        /// clone is modified on its own instances and never on the live ones.
        /// </summary>
        private void CalculatePricing(OrderTransaction orderTransaction, OptionPricingTableValueChange pricingValueChange, decimal? nearestRoundingAmount)
        {
            var options = orderTransaction.Structures.SelectMany(s => s.Options)
                                                     .Where(o => pricingValueChange.OptionIds.Contains(o.Id)).ToList();
            // Use ToList() so we save those items that are recalculated to OrderTransaction
            var items = _itemManagerBC.GetItems(orderTransaction)
                                      .Where(i => pricingValueChange.ItemIds.Contains(i.Id))
                                      .ToList();

            IEnumerable<IPriceableEntity> priceableEntities = null;

            // When both items and options match a product-price edit, the price is set on the
            // transaction itself and the nearest-rounding amount is not used.
            if (items.Any() && options.Any() && pricingValueChange.FieldChanged == PricingFields.ProductPrice)
            {
                // The only allowed level here would be the OT level.
                _pricingEngine.SetPrice(pricingValueChange.FieldChanged, orderTransaction, orderTransaction, pricingValueChange.ModifiedValue);
                return;
            }
            else if (items.Any())
            {
                // Items take priority over options; when neither matches, a null entity list
                // reaches SetPrice.
                priceableEntities = items;
            }
            else if (options.Any())
            {
                // Only the first matching option is priced, even when several option ids were
                // supplied.
                priceableEntities = new List<IPriceableEntity> { options.First() };
            }

            _pricingEngine.SetPrice(pricingValueChange.FieldChanged,
                                    orderTransaction,
                                    priceableEntities,
                                    pricingValueChange.ModifiedValue,
                                    nearestRoundingAmount);
        }

        private void ProcessPriceLockChanged(Tuple<HashSet<Guid>, HashSet<Guid>, bool> optionItemsIds)
        {
            // Ids in the first set are matched against each pricing model's StructureId, and items
            // in the second set are excluded from the lock change.
            var optionIds = optionItemsIds.Item1;
            var itemIds = optionItemsIds.Item2;
            var isPriceLocked = optionItemsIds.Item3;

            PriceLockPricingModels(optionIds, itemIds, isPriceLocked);
        }
        /// <summary>
        /// Audits the OrderTransaction on price lock change.
        /// </summary>
        /// <param name="option">The target option.</param>
        /// <returns>The AuditResult.WasSuccessful.</returns>
        private bool AuditOnPriceLock(Option option, bool isPriceLocked)
        {
            // Wraps the option with the facility id. Only the wrapper's IsPriceLocked is changed
            // here, for the audit snapshot; the option itself is not modified.
            var pricingModel = new PricingWrapper(option, _facility.Id, false);

            var auditContext = AuditContext.CreateContext(pricingModel).GetPropertyAuditContext("IsPriceLocked");

            var auditConfManager = new AuditConfigurationManager(_auditTrackingConfigurationManagerBC,
                                                                 BusinessObjectManager.GetDataProviders());

            var auditPropertyConfig = auditConfManager.GetConfigurations().SingleOrDefault(c => c.PropertyConfiguration.BusinessPropertyId == auditContext.BusinessPropertyId);

            var wasAuditSuccess = true;

            // When IsPriceLocked is not tracked, the audit is skipped and the change counts as
            // successful.
            if (auditPropertyConfig != null && auditPropertyConfig.Configuration.IsTracked)
            {
                pricingModel.IsPriceLocked = isPriceLocked;
                auditContext.UpdateCurrentValue();
                wasAuditSuccess = _auditManager.Auditor.AuditPropertyChanged(auditContext, true, true, false).IsSuccess;
            }

            if (wasAuditSuccess)
            {
                // PricingChanged is raised once for each option whose audit passes, not once per
                // pricing-model row.
                PricingChanged.RaiseEvent(this, EventArgs.Empty);
            }

            return wasAuditSuccess;
        }
        /// <summary>
        /// Price locks the pricing models given the selected option ids.
        /// </summary>
        /// <param name="optionIds">The target option ids.</param>
        private void PriceLockPricingModels(HashSet<Guid> optionIds, HashSet<Guid> itemIds, bool isPriceLocked)
        {
            // The transaction manager is resolved here to persist the transaction after the loop.
            var orderTransactionManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC,
                                                                               OrderTransaction>();
            // Records each option's audit result, so an option is audited once even when many rows
            // belong to it.
            var optionsUpdated = new Dictionary<Guid, bool>();

            // Update all pricing models for the ones selected.
            foreach (var pricingModel in _pricingModels)
            {
                // A row qualifies when its StructureId is in the option-id set and it has no item
                // id, or an item id outside the excluded set. Its option is the first one in any
                // structure whose StructureId matches.
                Option option = null;

                // According to the design option pricing levels should not be affected while item pricing level is either at structure/OT
                if ((!pricingModel.ItemId.HasValue || !itemIds.Contains(pricingModel.ItemId.Value)) && pricingModel.StructureId.HasValue && optionIds.Contains(pricingModel.StructureId.Value))
                {
                        // Gets the option this item belongs to.
                        option = _orderTransaction.Structures.SelectMany(struc => struc.Options)
                                          .FirstOrDefault(opt => opt.StructureId == pricingModel.StructureId.Value);
                }
                if (option != null)
                {
                    // The first row of an option runs the audit, and later rows copy the lock
                    // state only if that audit succeeded. For example, three rows of one option
                    // give a single audit and then all three updated, or none if the audit failed.
                    if (!optionsUpdated.Keys.Contains(option.Id))
                    {
                        var wasAuditSuccess = AuditOnPriceLock(option, isPriceLocked);
                        if (wasAuditSuccess)
                        {
                            pricingModel.IsPriceLocked = isPriceLocked;
                        }
                        optionsUpdated.Add(option.Id, wasAuditSuccess);
                    }
                    else if (optionsUpdated.Contains(new KeyValuePair<Guid, bool>(option.Id, true)))
                    {
                        // Only update pricingModel if the audit was successful
                        pricingModel.IsPriceLocked = isPriceLocked;
                    }
                }
            }

            // Runs whenever any option was visited, including ones whose audit failed. Those ids
            // are also published in the event.
            if (optionsUpdated.Any())
            {
                // Set Order transaction IsPriceLocked property
                _orderTransaction.IsPriceLocked = _orderTransaction.GetStructures().All(x => x.IsPriceLocked);

                _eventAggregator.GetEvent<PriceLockChangedEvent>().Publish(new PriceLockChangedEventArgs(this,
                                                                                                   optionsUpdated.Keys.ToList(),
                                                                                                   isPriceLocked,
                                                                                                   _shellId.Value));
                // Persists the transaction after the event is published.
                orderTransactionManager.Update(_orderTransaction);
            }
        }

        private void OnIsActiveChanged(EventArgs e)
        {
            // Becoming active rebuilds the models before IsActiveChanged is raised, so listeners
            // see current data; deactivating only raises the event.
            if (IsActive)
            {
                BuildPricingModels();
            }

            IsActiveChanged.RaiseEvent(this, e);
        }

        private void RoundPricing(PricingDetailsTablePivotInformation roundingInformation)
        {
            // Starts from the preset rounding amount; when a custom amount is requested, the
            // dialog may replace it through ref. The dialog is labelled "Contract" for product
            // price and "Total" for any other field.
            decimal? customAmount = roundingInformation.NearestRoundingAmount;

            if(roundingInformation.UseCustomAmount)
            {
                if (roundingInformation.RoundingField == PricingFields.ProductPrice)
                {
                    _customRoundService.ShowCustomRoundContractPriceWindow(ref customAmount, string.Format(LormeNix.Fusion.Resources.Resource.RoundPricing_DialogWindow, "Contract"));
                }
                else
                {
                    _customRoundService.ShowCustomRoundContractPriceWindow(ref customAmount, string.Format(LormeNix.Fusion.Resources.Resource.RoundPricing_DialogWindow, "Total"));
                }
            }
            
            // With no amount after the dialog, nothing is rounded and HasChanges stays untouched.
            if (customAmount.HasValue)
            {
                // Maps pivot row indices to the cell of the rounding column in that row; every
                // collected row is processed separately below.
                var pivotBaseEventImpacted = new Dictionary<int, PivotCellBaseEventArgs>();
                if (roundingInformation.FocusedPivot != null)
                {
                    // With a focused pivot field, the grid is fully expanded and every row except
                    // the last whose row field is the focused one is collected. Without one, only
                    // the last row is used.
                    roundingInformation.PivotGridControl.ExpandAll();

                    for (var row = 0; row < roundingInformation.PivotGridControl.RowCount - 1; row++)
                    {
                        var cell = roundingInformation.PivotGridControl.GetCellInfo(roundingInformation.RoundingColumn.AreaIndex, row);

                        if (cell.RowField == roundingInformation.FocusedPivot)
                        {
                            pivotBaseEventImpacted.Add(row, cell);
                        }
                    }
                }
                else
                {
                    var cell = roundingInformation.PivotGridControl.GetCellInfo(roundingInformation.RoundingColumn.AreaIndex, roundingInformation.PivotGridControl.RowCount - 1);
                    pivotBaseEventImpacted.Add(roundingInformation.PivotGridControl.RowCount - 1, cell);
                }

                foreach (var rowIndex in pivotBaseEventImpacted.Keys)
                {
                    if (roundingInformation.FocusedPivot != null)
                    {
                        // The row indices above were read from the fully expanded layout, and each
                        // earlier iteration has rebuilt PricingModels, so the grid is expanded
                        // again before each drill-down.
                        roundingInformation.PivotGridControl.ExpandAll();
                    }
                    PivotCellBaseEventArgs cellImpacted = pivotBaseEventImpacted[rowIndex];

                    var dataSource = roundingInformation.PivotGridControl.CreateDrillDownDataSource(roundingInformation.RoundingColumn.AreaIndex, rowIndex);
                    // The cell value is unboxed to decimal, so the rounding column must hold
                    // decimal values.
                    var value = (decimal)cellImpacted.Value;
                    decimal? rounding = customAmount;

                    // For rounding the total price, round the value entered here; otherwise pass the rounding amount along.
                    if (roundingInformation.RoundingField == PricingFields.TotalPrice && customAmount.HasValue)
                    {
                        // Rounding the total here and clearing the amount sends an already rounded
                        // value. Any other field keeps its value, and the amount goes on to the
                        // engine's SetPrice.
                        _pricingEngine.RoundPricingValue(ref value, customAmount.Value);
                        rounding = null;
                    }

                    // Each cell's drill-down rows are summed into a value change and applied
                    // through the same audit-and-apply path as a direct edit.
                    ProcessPricingChange(GetPricingDetailsTableValueChange(dataSource,
                                         roundingInformation.PivotGridControl,
                                         roundingInformation.RoundingColumn,
                                         this,
                                         value,
                                         roundingInformation.RoundingField), 
                                         rounding);
                }

                // Set once after all rows are processed, and only when a rounding amount was
                // present.
                HasChanges = true;
            }
        }
    }
}
