/*
 * Backs a pivot-table view of an order transaction's pricing and costing. SetContext stores the
 * pricing engine, a cloned order transaction and the selected priceable entity, derives visibility
 * and edit rights from the current user's privileges, and picks a display mode. BuildPricingModels
 * asks the engine for pricing models per entity and flattens them into PricingModels rows. It runs
 * again on Refresh, on activation, on a PricingChangedEvent for this shell and after every value
 * edit. Edits arrive through three commands (value change, price lock and rounding), and value and
 * lock changes are applied only when auditing of a tracked property succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.PivotGrid;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Behaviors;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Helpers;
using PricedEntities = System.Collections.Generic.IDictionary<LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableEntity, System.Collections.Generic.IEnumerable<LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models.PricingModel>>;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using PricingWrapper = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingWrapper;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;
using Tuple = System.Tuple<System.Collections.Generic.HashSet<System.Guid>, System.Collections.Generic.HashSet<System.Guid>, bool>;

namespace LormeNix.Projects.UI.Shared;

public sealed class PricingDetailsTableViewModel : ValidatableViewModel, ICleanupable, IActiveAware, IRefreshable
{
    /// <summary>
    /// Default display mode for each pricing level, used by SetContext when no explicit mode is
    /// passed. A level missing from this map would make that lookup throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<PricingLevel, PricingDetailsTableMode> _pricingLevelToMode = new()
    {
        { PricingLevel.OrderTransaction, PricingDetailsTableMode.GroupingLevelOT },
        { PricingLevel.Structure, PricingDetailsTableMode.GroupingLevelStructure },
        { PricingLevel.Item, PricingDetailsTableMode.Item },
        { PricingLevel.GroupSet, PricingDetailsTableMode.GroupingLevelSet }
    };

    private readonly IAdminSyncManager _syncManager;
    private readonly IEventAggregator _eventAggregator;
    private readonly BusinessOrganizationConfigurationService _organizationService;
    private readonly SchedulingUnitCalculator _schedulingUnitCalculator;
    private readonly PriceService _priceService;
    private readonly ICustomRoundContractPriceService _customRoundService;

    private readonly DelegateCommand<PricingDetailsTableValueChange> _pricingChangedCommand;
    private readonly DelegateCommand<Tuple> _priceLockChangedCommand;
    private readonly DelegateCommand<PricingDetailsTablePivotInformation> _roundPricingCommand;
    /// <summary>
    /// Rebuilt from scratch on every BuildPricingModels call and exposed read-only through
    /// PurgedStructurePricingWrappers.
    /// </summary>
    private readonly List<PurgedStructurePricingWrapper> _purgedStructurePricingWrappers = [];
    private readonly ItemManagerBC _itemManagerBC;
    private readonly ITaxRateGroupManagerBC _taxRateGroupManagerBC;
    private readonly AuditTrackingConfigurationManagerBC _auditTrackingConfigurationManagerBC;

    /// <summary>
    /// Null until ShellId is assigned. PricingChangedEvent filtering compares against this field,
    /// and PriceLockPricingModels reads its Value, so a lock change needs ShellId set first.
    /// </summary>
    private Guid? _shellId;
    /// <summary>
    /// Held so that a later ShellId change, or Cleanup, can remove the earlier PricingChangedEvent
    /// subscription.
    /// </summary>
    private SubscriptionToken _pricingToken;
    private readonly SubscriptionToken _entityArchivedPurgedOrRestoredToken;

    private AuditManager _auditManager;
    private IPricingEngine _pricingEngine;
    private OrderTransaction _orderTransaction;
    private Facility _facility;
    private IPriceableEntity _selectedEntity;
    private List<PricingDetailsTablePricingModel> _pricingModels;
    private PricingDetailsTableMode _viewMode;
    private bool _isPricingVisible, _isCostingVisible, _hasLockUnlockPermission, _hasAdminPrivilege;
    private bool _isPricingEditable;
    private bool _isActive;
    
    private bool _hasEmptyStructures;

    private bool _isRoundingEnabled;

    private bool _isPurgedOT;

    public event EventHandler PricingChanged;
    
    public event EventHandler IsActiveChanged;

    /// <summary>
    /// Business-component managers for items and audit configuration come from the ManagerBCMapper
    /// singleton rather than from parameters. The three commands are wired to their handlers here.
    /// The archive/purge subscription is made at once, and Cleanup must be called to remove it.
    /// </summary>
    public PricingDetailsTableViewModel(IAdminSyncManager syncManager,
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
        _auditTrackingConfigurationManagerBC = ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC,
            Infrastructure.BusinessEntities.AuditTracking.AuditTrackingConfiguration>();
        _pricingChangedCommand = new DelegateCommand<PricingDetailsTableValueChange>(ProcessPricingChange);
        _priceLockChangedCommand = new DelegateCommand<Tuple>(ProcessPriceLockChanged);
        _roundPricingCommand = new DelegateCommand<PricingDetailsTablePivotInformation>(RoundPricing);
        
        // Prism delivers the event on the UI thread, and passing false for
        // keepSubscriberReferenceAlive means the aggregator holds only a weak reference to this
        // view model.
        _entityArchivedPurgedOrRestoredToken = _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>()
            .Subscribe(EntityArchivedPurgedOrRestored, ThreadOption.UIThread, false);
    }

    /// <summary>
    /// The ID of the shell instance the change commands are to be applied to.
    /// This should only be set once.
    /// </summary>
    public Guid ShellId
    {
        set
        {
            // Assigning the same id again is a no-op, so no duplicate subscription is created.
            if (_shellId != value)
            {
                _shellId = value;
                // Drops the subscription for the previous shell before subscribing again, so only
                // one Refresh handler is ever registered.
                if (_pricingToken is not null)
                {
                    _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingToken);
                }

                // The filter reads _shellId each time the event fires, so only PricingChangedEvent
                // arguments carrying this shell's id trigger a rebuild.
                _pricingToken = _eventAggregator.GetEvent<PricingChangedEvent>()
                    .Subscribe(args => Refresh(), ThreadOption.UIThread, false, args => args.ShellId == _shellId);
            }
        }
    }

    public IPricingEngine PricingEngine
    {
        get => _pricingEngine;
        private set => Set(ref _pricingEngine, value);
    }

    /// <summary>
    /// Reads through _orderTransaction, so it is only valid after SetContext. BuildPricingModels
    /// raises a change notification for it on each rebuild.
    /// </summary>
    public CalculateMarginPercentMethod PricingMarginPercentMethod => _orderTransaction.TransactionPricingSetting.CalculateMarginPercentMethod;

    public IList<PricingDetailsTablePricingModel> PricingModels
    {
        get => _pricingModels;
        // The private setter keeps only List instances, because any other IList implementation
        // becomes null through the as-cast. BuildPricingModels always assigns a List.
        private set => Set(ref _pricingModels, value as List<PricingDetailsTablePricingModel>);
    }

    public PricingDetailsTableMode ViewMode
    {
        get => _viewMode;
        private set => Set(ref _viewMode, value);
    }

    public IReadOnlyCollection<PurgedStructurePricingWrapper> PurgedStructurePricingWrappers => _purgedStructurePricingWrappers;

    public AuditManager AuditManager
    {
        get => _auditManager;
        set => _auditManager = value;
    }

    public bool IsActive
    {
        get => _isActive;
        set
        {
            // The event fires only when the value actually changes. Becoming active rebuilds the
            // pricing models in OnIsActiveChanged before IsActiveChanged is raised.
            if (Set(ref _isActive, value))
            {
                OnIsActiveChanged(new EventArgs());
            }
        }
    }

    /// <summary>
    /// Has no backing field and is only valid once SetContext has run. SetContext raises its change
    /// notification explicitly, because nothing else does when the order transaction is swapped.
    /// </summary>
    public bool IsPriceLocked => _orderTransaction.IsPriceLocked;

    public bool HasLockUnlockPermission
    {
        get => _hasLockUnlockPermission;
        private set => Set(ref _hasLockUnlockPermission, value);
    }
    
    public bool IsPricingEditable
    {
        get => _isPricingEditable;
        private set => Set(ref _isPricingEditable, value);
    }

    public bool IsPricingVisible
    {
        get => _isPricingVisible;
        private set
        {
            // IsDetailVisible is derived from this flag and IsCostingVisible, so its notification
            // is raised here and in the costing setter.
            if (Set(ref _isPricingVisible, value))
            {
                OnPropertyChanged(nameof(IsDetailVisible));
            }
        }
    }

    /// <summary>
    /// The total price column only applies in TractQuote mode, and even then only when pricing is
    /// readable.
    /// </summary>
    public bool IsTotalPriceVisible => IsPricingVisible && _viewMode == PricingDetailsTableMode.TractQuote;

    public bool IsCostingVisible
    {
        get => _isCostingVisible;
        private set
        {
            if (Set(ref _isCostingVisible, value))
            {
                OnPropertyChanged(nameof(IsDetailVisible));
            }
        }
    }

    public bool IsDetailVisible => _isPricingVisible || _isCostingVisible;

    /// <summary>
    /// Asks the pricing engine on every read, so it throws if read before SetContext supplies an
    /// engine.
    /// </summary>
    public bool IsContractPriceEditable => _pricingEngine.CanEditField(PricingFields.TotalQuotePrice);

    public bool HasAdminPrivilege
    {
        get => _hasAdminPrivilege;
        private set => Set(ref _hasAdminPrivilege, value);
    }

    public bool HasEmptyStructures
    {
        get => _hasEmptyStructures;
        private set => Set(ref _hasEmptyStructures, value);
    }

    public ICommand PricingChangedCommand => _pricingChangedCommand;

    public ICommand PriceLockChangedCommand => _priceLockChangedCommand;
    
    public ICommand RoundPricingCommand => _roundPricingCommand;

    public bool IsRoundingEnabled
    {
        get => _isRoundingEnabled;
        set => Set(ref _isRoundingEnabled, value);
    }

    public OrderTransaction OrderTransaction => _orderTransaction;

    internal IPriceableEntity PriceableEntity => _selectedEntity;
    
    public bool IsPurgedOT
    {
        get => _isPurgedOT;
        private set => Set(ref _isPurgedOT, value);
    }

    /// <summary>
    /// Callers pass clones, so edits made through the grid act on these copies until PricingChanged
    /// listeners take them up. Any of the three required arguments being null throws
    /// ArgumentNullException before any state is touched. The facility resolved here is later used
    /// for privilege checks and for audit wrappers.
    /// </summary>
    public void SetContext(IPricingEngine pricingEngine,
        OrderTransaction clonedOrderTransaction,
        IPriceableEntity clonedSelectedEntity,
        PricingDetailsTableMode viewMode = PricingDetailsTableMode.Undefined)
    {
        _pricingEngine = pricingEngine ?? throw new ArgumentNullException(nameof(pricingEngine));
        _orderTransaction = clonedOrderTransaction ?? throw new ArgumentNullException(nameof(clonedOrderTransaction));
        _selectedEntity = clonedSelectedEntity ?? throw new ArgumentNullException(nameof(clonedSelectedEntity));
        _facility = _organizationService.GetFacility(_orderTransaction);

        Privilege privilege = ProjectsController
            .GetCurrentUserPrivilege(ProjectManagementPermission.ManageFinancialProperties, _facility);

        Privilege privilegeCosting = ProjectsController
            .GetCurrentUserPrivilege(ProjectManagementPermission.ManageCostingProperties, _facility);

        Privilege privilegePriceLock = ProjectsController
            .GetCurrentUserPrivilege(ProjectManagementPermission.ManageOrderTransactions, _facility);

        // Privilege is a flags value, so each right is tested with a mask. For example, a user
        // holding only Read on financial properties sees pricing but cannot edit it.
        IsPricingEditable = (privilege & Privilege.Update) == Privilege.Update;
        IsPricingVisible = (privilege & Privilege.Read) == Privilege.Read;
        IsCostingVisible = (privilegeCosting & Privilege.Read) == Privilege.Read;
        HasLockUnlockPermission = privilegePriceLock.HasFlag(Privilege.Update);
        
        HasAdminPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ManageEnterpriseAndFacilityConfigurations)
            .HasFlag(Privilege.Update);

        // IsPriceLocked has no setter to raise this, so the notification is sent manually for the
        // new order transaction.
        OnPropertyChanged(nameof(IsPriceLocked));
        
        // A structure counts as empty when the item manager returns no items for it. One such
        // structure sets HasEmptyStructures.
        HasEmptyStructures = _orderTransaction.Structures.Any(s => !_itemManagerBC.GetItems(s, false).Any());

        // Undefined means the caller left the choice to the entity. An entity at
        // PricingLevel.Item, for example, maps to PricingDetailsTableMode.Item.
        ViewMode = viewMode == PricingDetailsTableMode.Undefined ?
            _pricingLevelToMode[_selectedEntity.PricingGroupLevel] :
            viewMode;

        IsPurgedOT = _orderTransaction.IsPurged;
    }

    /// <summary>
    /// Turns the grid rows behind one pivot cell into a change request. It collects the distinct
    /// structure and item ids, sums the cost and price amounts, and folds the unit measures. The
    /// viewModel argument supplies the priceable entity, which becomes null in the request when it
    /// does not implement IQuantifiable.
    /// </summary>
    public PricingDetailsTableValueChange GetPricingDetailsTableValueChange(PivotDrillDownDataSource pivotDrillDownDataSource,
        PivotGridControl pivotGridControl,
        PivotGridField pivotGridField,
        PricingDetailsTableViewModel viewModel,
        decimal modifiedValue,
        PricingFields pricingField)
    {
        // HashSets drop duplicates, because several drill-down rows can share one structure or
        // item.
        HashSet<Guid> structureIds = [];
        HashSet<Guid> itemIds = [];
        decimal materialCost = 0, laborCost = 0, overheadCost = 0, markupCost = 0, discountCost = 0, contractPrice = 0, totalPrice = 0;
        var nominalVolume = 0.0;
        var linealLength = 0.0;
        var area = 0.0;
        decimal workUnitPrice = 0;
            
        for (var i = 0; i < pivotDrillDownDataSource.RowCount; i++)
        {
            var row = pivotDrillDownDataSource[i];

            // Rows with a null StructureId or ItemId add nothing to the id sets but still count
            // toward every total below.
            Guid? structureId = (Guid?)row["StructureId"];

            if (structureId != null)
            {
                structureIds.Add((Guid)structureId);
            }

            Guid? itemId = (Guid?)row["ItemId"];

            if (itemId != null)
            {
                itemIds.Add((Guid)itemId);
            }
            
            // Every monetary column is unboxed straight to decimal, and the measures to double, so
            // each row must hold values of exactly those types.
            materialCost += (decimal)row["MaterialCostAmount"];
            laborCost += (decimal)row["LaborCostAmount"];
            overheadCost += (decimal)row["Overhead"];
            markupCost += (decimal)row["MarkupAmount"];
            discountCost += (decimal)row["DiscountAmount"];
            contractPrice += (decimal)row["ContractPriceAmount"];
            totalPrice += (decimal)row["TotalPriceAmount"];
            nominalVolume += (double)row["NominalVolume"];
            linealLength += (double)row["LinealLength"];
            area += (double)row["Area"];
            workUnitPrice += (decimal)row["WorkUnitAmount"];
        }

        // Area is always averaged over the rows. For example, three rows with areas 10, 20 and 30
        // sum to 60 and yield 20. With zero rows it is 0 rather than a division by zero.
        area = pivotDrillDownDataSource.RowCount > 0 ? area / pivotDrillDownDataSource.RowCount : 0;

        // Only in TractQuote mode are volume and length averaged as well. In every other mode they
        // stay as sums across the drill-down rows.
        if (_viewMode == PricingDetailsTableMode.TractQuote)
        {
            nominalVolume = pivotDrillDownDataSource.RowCount > 0 ? nominalVolume / pivotDrillDownDataSource.RowCount : 0;
            linealLength = pivotDrillDownDataSource.RowCount > 0 ? linealLength / pivotDrillDownDataSource.RowCount : 0;
        }

        // The summed amounts travel with the change request as the current cost picture of the
        // affected rows.
        var model = new PricingCostModel(materialCost, laborCost, overheadCost, markupCost,
            discountCost, contractPrice, totalPrice);

        return new PricingDetailsTableValueChange(OrderTransaction,
            structureIds,
            itemIds,
            pricingField,
            AuditBehavior.GetBusinessProperty(pivotGridField),
            modifiedValue,
            model,
            nominalVolume,
            linealLength,
            area,
            workUnitPrice,
            _viewMode,
            viewModel.PriceableEntity as IQuantifiable,
            _pricingEngine);
    }

    public void Refresh()
    {
        BuildPricingModels();
    }

    /// <summary>
    /// Removes both event subscriptions. The view model does not re-subscribe afterward unless
    /// ShellId is assigned a new value.
    /// </summary>
    public void Cleanup()
    {
        _eventAggregator.GetEvent<PricingChangedEvent>()
            .Unsubscribe(_pricingToken);
        
        _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>()
            .Unsubscribe(_entityArchivedPurgedOrRestoredToken);
    }
    
    /// <summary>
    /// Rebuilds every grid row from the pricing engine's output for the current order transaction
    /// and selected entity. It then replaces PricingModels and refreshes the purged-structure
    /// wrappers. Callers rely on it after each value change, activation and refresh.
    /// </summary>
    private void BuildPricingModels()
    {
        OnPropertyChanged(nameof(PricingMarginPercentMethod));

        PricedEntities entititesAndPricingModels;
        List<PricingDetailsTablePricingModel> pricingModels;
        
        // We are creating pricing models in many levels, structure level, structure item level and pricingdtot level
        // it will call SetTaxRateGroup many times where it fetches taxes, but taxes are in the same facility
        // so it will reach out to database many times that it is not necessary for each item, structure, set and pricingdto
        // Here we disable refresh for the one taxrategroup then create the pricing models, then we enable the refresh again,
        // so it will be set once say structure level, rather than using item and kit levels
        try
        {
            // The finally block re-enables refresh on the same tax rate group even if
            // CreatePricingModels throws, so refresh is never left disabled. Both calls are
            // skipped when the order transaction has no tax rate group.
            if (_orderTransaction.TaxRateGroupId is not null)
            {
                _taxRateGroupManagerBC.DisableRefreshOnTaxRateGroup((Guid)_orderTransaction.TaxRateGroupId, _syncManager);
            }

            // Anything above item level is priced as a parent, so the engine also returns models
            // for the entities beneath it.
            bool isParentLevel = _selectedEntity.PricingGroupLevel != PricingLevel.Item;
            entititesAndPricingModels = _pricingEngine.CreatePricingModels(_orderTransaction, _selectedEntity, isParentLevel);
        }
        finally
        {
            if (_orderTransaction.TaxRateGroupId is not null)
            {
                _taxRateGroupManagerBC.EnableRefreshOnTaxRateGroup((Guid)_orderTransaction.TaxRateGroupId);
            }
        }

        pricingModels = [];
        foreach (KeyValuePair<IPriceableEntity, IEnumerable<PricingModel>> pair in entititesAndPricingModels)
        {
            Item item = pair.Key as Item;
            IPriceableEntity entity = pair.Key;
            // Entries keyed by an item find their structure through the item's StructureDbId.
            // First throws if no structure in the order transaction matches.
            Structure structure = entity as Structure ?? _orderTransaction.Structures.First(s => s.DatabaseId == item.StructureDbId);
            // The structure's estimated measures are converted from stored values to the user's
            // display units before being placed on the rows.
            var nominalVolume = UnitsAPI.ConvertToExternal((double)structure.EstimatedNominalVolume, ProductPropertyMeasurementUnitHelper.GetVolumeUnit());
            var linealLength = UnitsAPI.ConvertToExternal((double)structure.EstimatedLinealLength, ProductPropertyMeasurementUnitHelper.GetLengthUnit());
            var area = UnitsAPI.ConvertToExternal((double)structure.EstimatedArea, ProductPropertyMeasurementUnitHelper.GetAreaUnit());

            if (item != null)
            {
                // At item level each row represents one unit. At higher levels the item's
                // TotalQuantity is truncated to an int and used as the row quantity.
                int quantity = _selectedEntity.PricingGroupLevel == PricingLevel.Item ? 1 : (int)item.TotalQuantity;

                if (ViewMode == PricingDetailsTableMode.TractQuote)
                {
                    pricingModels.AddRange(pair.Value
                        .Select(p => new PricingDetailsTablePricingModel(item,
                            structure,
                            p,
                            structure.IsPriceLocked,
                            quantity,
                            nominalVolume,
                            linealLength,
                            area)));
                }
                else
                {
                    // Outside TractQuote mode the lineal length comes from the scheduling
                    // calculator for this item and quantity, and is split evenly over the item's
                    // pricing models. For example, 120 spread over 3 models gives 40 per row.
                    linealLength = _schedulingUnitCalculator.CalculateUnitSizeInLinealFeetOrMeters(new Dictionary<Item, int>
                    {
                        { item, quantity }
                    }) / pair.Value.Count();
                    
                    pricingModels.AddRange(pair.Value
                        .Select(p => new PricingDetailsTablePricingModel(item,
                            structure,
                            p,
                            structure.IsPriceLocked,
                            quantity,
                            linealLength,
                            area)));
                }
            }
            else
            {
                // A structure entry yields a single row. The first model of its sequence is the
                // pricing model and the last must be a PricingDeliveryModel, or the cast throws
                // InvalidCastException.
                pricingModels.Add(new PricingDetailsTablePricingModel(structure,
                    pair.Value.First(),
                    (PricingDeliveryModel)pair.Value.Last(),
                    structure.IsPriceLocked,
                    nominalVolume,
                    linealLength,
                    area));
            }
        }

        PricingModels = pricingModels;

        // Wrappers are recreated on every build: one per structure when the whole order
        // transaction is selected, one when a structure is selected, and none otherwise.
        _purgedStructurePricingWrappers.Clear();

        if (_selectedEntity is OrderTransaction orderTransaction)
        {
            foreach (var structure in orderTransaction.Structures)
            {
                _purgedStructurePricingWrappers.Add(new PurgedStructurePricingWrapper(structure));
            }
        }
        else if (_selectedEntity is Structure structure)
        {
            _purgedStructurePricingWrappers.Add(new PurgedStructurePricingWrapper(structure));
        }

        OnPropertyChanged(() => PurgedStructurePricingWrappers);
    }

    private void ProcessPricingChange(PricingDetailsTableValueChange pricingValueChange)
    {
        ProcessPricingChange(pricingValueChange, null);
    }

    /// <summary>
    /// Applies one edit, optionally with a rounding step. When the edited property is tracked for
    /// auditing, the change is first computed on a clone and logged. The real order transaction is
    /// only updated, and PricingChanged raised, if logging succeeds. The grid is rebuilt in every
    /// case, so a rejected edit shows the unchanged values again.
    /// </summary>
    private void ProcessPricingChange(PricingDetailsTableValueChange pricingValueChange, decimal? nearestRoundingAmount)
    {
        // The wrapper exposes the selected entity's pricing fields under the facility so the audit
        // context can read their before and after values.
        var wrapper = new PricingWrapper(_selectedEntity, _facility.Id, true);
        PropertyAuditContext context = AuditContext.CreateContext(wrapper).GetPropertyAuditContext(pricingValueChange.AuditProperty);

        // SingleOrDefault throws if more than one audit configuration matches the same business
        // property.
        AuditConfigurationInfo auditConfigurationInfo = new AuditConfigurationManager(_auditTrackingConfigurationManagerBC, BusinessObjectManager.GetDataProviders())
            .GetConfigurations()
            .SingleOrDefault(c => c.PropertyConfiguration.BusinessPropertyId == context.BusinessPropertyId);
        
        bool isLoggingSuccess = true;

        // Untracked or unconfigured properties skip auditing entirely and are treated as
        // successfully logged.
        if (auditConfigurationInfo != null && auditConfigurationInfo.Configuration.IsTracked)
        {
            // Pricing is recalculated on a clone so the audit can capture the new value without
            // touching the live order transaction if the audit then fails.
            OrderTransaction otClone = (OrderTransaction)_orderTransaction.Clone();

            CalculatePricing(otClone, pricingValueChange, nearestRoundingAmount);

            // Sets the wrapper property whose name equals the PricingFields member's name. A field
            // with no matching property makes GetProperty return null and the call throw
            // NullReferenceException.
            wrapper.GetType().GetProperty(pricingValueChange.FieldChanged.ToString())
                .SetValue(wrapper, pricingValueChange.ModifiedValue);

            context.UpdateCurrentValue();

            isLoggingSuccess = _auditManager.Auditor.AuditPropertyChanged(context).IsSuccess;
        }

        if (isLoggingSuccess)
        {
            CalculatePricing(_orderTransaction, pricingValueChange, nearestRoundingAmount);
            
            PricingChanged.RaiseEvent(this, EventArgs.Empty);
        }

        BuildPricingModels();
    }

    /// <summary>
    /// Chooses what the engine should reprice from the ids carried by the change. Items win over
    /// structures, and only the first matching structure is used. When neither matches, null
    /// entities are passed to the engine.
    /// </summary>
    private void CalculatePricing(OrderTransaction orderTransaction, PricingDetailsTableValueChange pricingValueChange, decimal? nearestRoundingAmount)
    {
        IEnumerable<Structure> structures = orderTransaction.Structures.Where(s => pricingValueChange.StructureIds.Contains(s.Id)).ToList();

        List<Item> items = _itemManagerBC.GetItems(orderTransaction, false)
            .Where(i => pricingValueChange.ItemIds.Contains(i.Id)).ToList();

        IEnumerable<IPriceableEntity> entities = null;

        // Contract Price Change Only
        if (items.Any() && structures.Any() && pricingValueChange.FieldChanged == PricingFields.TotalQuotePrice)
        {
            _pricingEngine.SetPrice(pricingValueChange.FieldChanged,
                orderTransaction,
                orderTransaction,
                pricingValueChange.ModifiedValue);
            
            return;
        }

        if (items.Any())
        {
            entities = items;
        }
        else if (structures.Any())
        {
            entities = new List<IPriceableEntity> { structures.First() };
        }

        _pricingEngine.SetPrice(pricingValueChange.FieldChanged,
            orderTransaction,
            entities,
            pricingValueChange.ModifiedValue,
            nearestRoundingAmount);
    }

    /// <summary>
    /// The command parameter is a triple of structure ids, item ids and the requested lock state.
    /// </summary>
    private void ProcessPriceLockChanged(Tuple structuresItemsIds)
    {
        HashSet<Guid> structureIds = structuresItemsIds.Item1;
        HashSet<Guid> itemIds = structuresItemsIds.Item2;
        var isPriceLocked = structuresItemsIds.Item3;

        PriceLockPricingModels(structureIds, itemIds, isPriceLocked);
    }

    /// <summary>
    /// Writes an audit entry for one structure's lock flag when that property is tracked, and
    /// raises PricingChanged on success. The caller uses the returned result to decide whether to
    /// apply the lock. An untracked property counts as a success.
    /// </summary>
    private bool AuditOnPriceLock(Structure structure, bool isPriceLocked)
    {
        var wrapper = new PricingWrapper(structure, _facility.Id);
        PropertyAuditContext context = AuditContext.CreateContext(wrapper)
            .GetPropertyAuditContext(nameof(structure.IsPriceLocked));

        AuditConfigurationInfo auditConfigurationInfo = new AuditConfigurationManager(_auditTrackingConfigurationManagerBC, BusinessObjectManager.GetDataProviders())
            .GetConfigurations()
            .SingleOrDefault(c => c.PropertyConfiguration.BusinessPropertyId == context.BusinessPropertyId);

        bool isLoggingSuccess = true;

        if (auditConfigurationInfo != null && auditConfigurationInfo.Configuration.IsTracked)
        {
            wrapper.IsPriceLocked = isPriceLocked;

            context.UpdateCurrentValue();

            isLoggingSuccess = _auditManager.Auditor.AuditPropertyChanged(context).IsSuccess;
        }

        if (isLoggingSuccess)
        {
            LormeNix.Foundation.UI.Events.EventExtensions.RaiseEvent(PricingChanged, this, EventArgs.Empty);
        }

        return isLoggingSuccess;
    }
    
    /// <summary>
    /// Applies a lock or unlock to every pricing row whose item or structure id was requested,
    /// resolving each row to its structure. Restricted structures are skipped. Each structure is
    /// audited once, and its result decides whether the structure and all of its rows change.
    /// </summary>
    private void PriceLockPricingModels(HashSet<Guid> structureIds, HashSet<Guid> itemIds, bool isPriceLocked)
    {
        OrderTransactionManagerBC orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        Dictionary<Guid, bool> auditPriceLockStatusByStructureDictionary = new Dictionary<Guid, bool>();
        foreach (PricingDetailsTablePricingModel pricingModel in _pricingModels)
        {
            Structure structure = null;
            if (pricingModel.ItemId != null && itemIds.Contains((Guid)pricingModel.ItemId))
            {
                // Item ids are checked before structure ids, so a row matching both resolves
                // through the order transaction manager's item lookup.
                structure = orderTransactionManagerBC.GetStructureFromItemId(_orderTransaction, (Guid)pricingModel.ItemId);
            }
            else if (pricingModel.StructureId != null && structureIds.Contains((Guid)pricingModel.StructureId))
            {
                structure = _orderTransaction.Structures.FirstOrDefault(struc => struc.StructureId == pricingModel.StructureId);
            }

            if(structure != null && !structure.IsRestricted)
            {
                //there could be items in different pricingModels in the same structure. check that before auditing
                if (!auditPriceLockStatusByStructureDictionary.Keys.Contains(structure.Id))
                {
                    //structure may have multiple items in different kits so there will be multiple pricingModels for the same structureId
                    //we dont want to audit multiple times
                    bool auditStatus = AuditOnPriceLock(structure, isPriceLocked);
                    if (auditStatus)
                    {
                        structure.IsPriceLocked = isPriceLocked;
                        pricingModel.IsPriceLocked = isPriceLocked;
                    }

                    auditPriceLockStatusByStructureDictionary.Add(structure.Id, auditStatus);
                }
                else if (auditPriceLockStatusByStructureDictionary.Contains(new KeyValuePair<Guid, bool>(structure.Id, true)))
                {
                    pricingModel.IsPriceLocked = isPriceLocked;
                }
            }
        }

        // Nothing is recomputed, published or saved unless at least one eligible structure was
        // audited.
        if (auditPriceLockStatusByStructureDictionary.Any())
        {
            // The order transaction counts as locked only when every one of its structures is
            // locked.
            _orderTransaction.IsPriceLocked = _orderTransaction.GetStructures().All(x => x.IsPriceLocked);

            // The published keys include structures whose audit failed, because the dictionary
            // records every audited structure. _shellId.Value throws if ShellId was never set.
            _eventAggregator.GetEvent<PriceLockChangedEvent>().Publish(new PriceLockChangedEventArgs(this, auditPriceLockStatusByStructureDictionary.Keys.ToList(),
                isPriceLocked,
                _shellId.Value));
            
            orderTransactionManagerBC.Update(_orderTransaction);
        }
    }

    private void OnIsActiveChanged(EventArgs e)
    {
        if (IsActive)
        {
            BuildPricingModels();
        }
        
        EventExtensions.RaiseEvent(IsActiveChanged, this, e);
    }

    /// <summary>
    /// Rounds either every cell in the rows of the focused pivot field, or only the last row when
    /// nothing is focused. Each cell becomes a value change processed like a user edit. When a
    /// custom amount is requested, the dialog may replace the rounding amount, and a null result
    /// leaves everything untouched.
    /// </summary>
    private void RoundPricing(PricingDetailsTablePivotInformation roundingInformation)
    {
        var priceRoundingAmount = roundingInformation.NearestRoundingAmount;
        if (roundingInformation.UseCustomAmount)
        {
            if( roundingInformation.RoundingField == PricingFields.TotalQuotePrice )
            {
                _customRoundService.ShowCustomRoundContractPriceWindow(ref priceRoundingAmount, string.Format(Resource.RoundPricing_DialogWindow, "Contract"));
            }
            else
            {
                _customRoundService.ShowCustomRoundContractPriceWindow(ref priceRoundingAmount, string.Format(Resource.RoundPricing_DialogWindow, "Total"));
            }
        }

        if (priceRoundingAmount.HasValue)
        {
            // Keyed by grid row index so each affected row is drilled into exactly once.
            var focusedPivotValues = new Dictionary<int, PivotCellBaseEventArgs>();

            PivotCellBaseEventArgs cellEventArgs;
            if (roundingInformation.FocusedPivot != null)
            {
                // Expanding everything makes the rows of the focused field visible, so their
                // indices can be collected.
                roundingInformation.PivotGridControl.ExpandAll();

                // The scan stops before the last row index, RowCount - 1, which the unfocused
                // branch handles on its own.
                for (var rowIndex = 0; rowIndex < roundingInformation.PivotGridControl.RowCount - 1; rowIndex++)
                {
                    cellEventArgs = roundingInformation.PivotGridControl.GetCellInfo(roundingInformation.RoundingColumn.AreaIndex, rowIndex);

                    if (cellEventArgs.RowField == roundingInformation.FocusedPivot)
                    {
                        focusedPivotValues.Add(rowIndex, cellEventArgs);
                    }
                }
            }
            else
            {
                cellEventArgs = roundingInformation.PivotGridControl.GetCellInfo(roundingInformation.RoundingColumn.AreaIndex, roundingInformation.PivotGridControl.RowCount - 1);
                focusedPivotValues.Add(roundingInformation.PivotGridControl.RowCount - 1, cellEventArgs);
            }

            foreach (var rowIndex in focusedPivotValues.Keys)
            {
                // Expands again before each drill-down, so the rows are expanded as they were when
                // the indices were collected.
                if (roundingInformation.FocusedPivot != null)
                {
                    roundingInformation.PivotGridControl.ExpandAll();
                }

                cellEventArgs = focusedPivotValues[rowIndex];
                PivotDrillDownDataSource pivotDrillDownDataSource = roundingInformation.PivotGridControl.
                    CreateDrillDownDataSource(roundingInformation.RoundingColumn.AreaIndex, rowIndex);

                var value = (decimal)cellEventArgs.Value;
                var roundingAmount = priceRoundingAmount;
                // For TotalQuotePrice the cell value is rounded here and the amount cleared, so
                // the engine receives an already-rounded price. Other fields pass the unrounded
                // value along with the rounding amount.
                if (roundingInformation.RoundingField == PricingFields.TotalQuotePrice && priceRoundingAmount.HasValue)
                {
                    _pricingEngine.RoundPricingValue(ref value, priceRoundingAmount.Value);
                    roundingAmount = null;
                }

                ProcessPricingChange(GetPricingDetailsTableValueChange(pivotDrillDownDataSource,
                        roundingInformation.PivotGridControl,
                        roundingInformation.RoundingColumn,
                        this,
                        value,
                        roundingInformation.RoundingField),
                    roundingAmount);
            }

            //Set the changed flag
            HasChanges = true;
        }
    }


    /// <summary>
    /// Any non-null event arguments overwrite the purge flag. Null arguments leave it unchanged.
    /// </summary>
    private void EntityArchivedPurgedOrRestored(EntityArchivedPurgedOrRestoredEventArgs args)
    {
        if (args != null)
        {
            IsPurgedOT = args.IsPurged; 
        }
    }
}
