/*
 * Wraps one Item as a bindable grid row. Most column values are built once in the constructor as
 * LazyLoadGridCell instances, each pairing a raw value with the converter that formats it. A few
 * name columns are instead resolved on every read from lookup lists passed in by the caller. The
 * editable properties write the new value into the item or its audit wrapper, run the manual
 * audit, reprice through the controller's pricing engine and publish ListItemPricingChangedEvent.
 * When the audit returns false they only queue change notifications on the dispatcher. The
 * constructor subscribes to the item's, its pricing's and, for component items, its component's
 * PropertyChanged events, so Cleanup must be called to detach the handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.UI.Converters;
using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.BusinessEntities;
using LormeNix.Materials.View.Converters;
using LormeNix.Projects.UI.Converters;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Component = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Component;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Events;

namespace LormeNix.Projects.UI.Shared.ItemList
{
    /// <summary>
    /// Provides details from an <see cref="Item"/> suitable for display in a grid.
    /// </summary>
    public class ListItem : ObservableObject
    {
        #region Non-public Fields

        /// <summary>
        /// The wrapped item. Every cell and setter reads from or writes to it, and the constructor
        /// hooks both its own PropertyChanged event and its Pricing's, which Cleanup later removes.
        /// </summary>
        private readonly Item _item;
        private readonly PricingItemDetailsModel _pricingModel;
        private readonly AuditManager _auditManager;
        private readonly IMaterialCostsApi _materialCostsApi;
        /// <summary>
        /// The audit wrapper that the category and price setters write the proposed value into
        /// before PerformManualAudit runs. The price setters then replace it with a wrapper rebuilt
        /// from the item's current pricing.
        /// </summary>
        private PricingWrapper _auditPricing;
        /// <summary>
        /// Built once in the constructor from the item, the current project's facility id and the
        /// audit description.
        /// </summary>
        private readonly ItemWrapper _auditItem;
        /// <summary>
        /// The same object as _item when the item is a ComponentItem, otherwise null. Setup
        /// quantity, production method and every component-only cell depend on it being set.
        /// </summary>
        private readonly ComponentItem _componentItem;
        /// <summary>
        /// Each LazyLoadGridCell holds a raw value together with the converter or delegate that
        /// turns it into display text or an image. Cells for component dimensions, pitches and
        /// lengths stay null unless the constructor's component or data-provider branch creates
        /// them.
        /// </summary>
        private LazyLoadGridCell<Guid?, string> _structureReference;
        private string _materialCategoryName;
        private IEnumerable<IdValuePair> _reportGroups;
        private IEnumerable<IdValuePair> _settings;
        private IEnumerable<IdValuePair> _changeoverValues;
        private LazyLoadGridCell<Item, string> _hierarchy;
        private LazyLoadGridCell<Item, string> _productType;
        private LazyLoadGridCell<Guid?, string> _applicationCategoryName;
        private LazyLoadGridCell<Item, Canvas> _image;
        private LazyLoadGridCell<double?, string> _baseSpan;
        private LazyLoadGridCell<double?, string> _span;
        private LazyLoadGridCell<double?, string> _shippingLength;
        private LazyLoadGridCell<double?, string> _shippingHeight;
        private LazyLoadGridCell<double?, string> _actualLength;
        private LazyLoadGridCell<double?, string> _leftTopPitch;
        private LazyLoadGridCell<double?, string> _leftBottomPitch;
        private LazyLoadGridCell<double?, string> _leftOverhang;
        private LazyLoadGridCell<double?, string> _rightOverhang;
        private LazyLoadGridCell<double?, string> _length;
        private LazyLoadGridCell<double?, string> _overallHeight;
        private LazyLoadGridCell<double?, string> _leftHeelHeight;
        private LazyLoadGridCell<double?, string> _rightHeelHeight;
        private LazyLoadGridCell<double?, string> _actualVolume;
        private LazyLoadGridCell<double?, string> _nominalVolume;
        private LazyLoadGridCell<double?, string> _totalActualVolume;
        private LazyLoadGridCell<double?, string> _totalNominalVolume;
        private LazyLoadGridCell<double?, string> _alternateLength;
        private LazyLoadGridCell<double?, string> _alternateHeight;
        private LazyLoadGridCell<double?, string> _rotationAngle;
        private LazyLoadGridCell<decimal?, string> _unitCost;
        private LazyLoadGridCell<decimal?, string> _totalCost;
        private LazyLoadGridCell<decimal?, string> _laborUnitCost;
        private LazyLoadGridCell<decimal?, string> _laborTotalCost;
        private LazyLoadGridCell<double?, string> _weight;
        private LazyLoadGridCell<double?, string> _totalWeight;
        private LazyLoadGridCell<double?, string> _shippingVolume;
        private LazyLoadGridCell<Enum, string> _partType;
        private LazyLoadGridCell<Item, string> _manufacturer;
        private LazyLoadGridCell<Item, string> _level;
        private LazyLoadGridCell<decimal?, string> _lumberTotalCost;
        private LazyLoadGridCell<decimal?, string> _plateTotalCost;
        private LazyLoadGridCell<decimal?, string> _metalWebTotalCost;
        /// <summary>
        /// Copied from the item-data provider or component item at construction and never refreshed
        /// afterwards.
        /// </summary>
        private float _wastageQuantity;
        private float _calculatedQuantity;
        /// <summary>
        /// Sum of the per-labor-type work-unit totals that have a value, or null when none has.
        /// SumLaborTypeWorkUnits recomputes it, and TotalWorkUnits scales it by quantity.
        /// </summary>
        private decimal? _workUnits;
        private string _wallType;
        private string _wallFabricationType;
        private byte? _plyCount;
        private bool _setupQuantityIsEnabled;
        private ProductCategoryEnum? _productionMethod;
        private IEnumerable<ProductCategoryEnum> _productionMethods;
        private ObservableCollection<IdValuePair> _materialCostCategories;
        private Guid? _materialCostCategoryId;
        private readonly PriceService _priceService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        /// <summary>
        /// Maps a labor work type id, formatted as 32 hex digits without hyphens, to that type's
        /// work-unit total. The constructor replaces this initial empty instance with the caller's
        /// dictionary, and SumLaborTypeWorkUnits may rewrite that dictionary in place.
        /// </summary>
        private Dictionary<string, decimal?> _workUnitTotalsByLaborType = new Dictionary<string, decimal?>();
        private ObservableCollection<IdValuePair> _assemblyWorkStations;
        private Guid? _assemblyWorkStationId;
        /// <summary>
        /// Property names captured once from expressions. The item and pricing change handlers
        /// compare each event's PropertyName against these strings to decide what to recompute.
        /// </summary>
        private readonly string _itemTotalQuantityPropertyName;
        private readonly string _itemMaterialCostCategoryIdPropertyName;
        private readonly string _itemAssemblyWorkStationIdPropertyName;
        private readonly string _itemPricingUnitSellingPricePropertyName;
        private readonly string _itemPricingUnitGrossPricePropertyName;
        private readonly string _itemPricingWorkUnitPricePropertyName;
        /// <summary>
        /// Not readonly because SetComponentFields assigns it. It stays null for items that are not
        /// component items, and ComponentPropertyChanged is then never subscribed.
        /// </summary>
        private string _componentProductionMethodPropertyName;
        private readonly bool _isNotPackageItem;
        /// <summary>
        /// The result of its PerformManualAudit decides whether an edit goes on to repricing or
        /// only to a deferred notification.
        /// </summary>
        private readonly IManualAudit _manualAudit;
        private string _sealTrackingNumber;
        private string _sealStatus;
        private Guid _sealSentByUserId;
        private DateTime? _sealSentDateTime;
        private DateTime? _sealRefreshedDateTime;
        private string _sealReferenceNumber;
        /// <summary>
        /// Display text for the item's design status, or null when the item has none.
        /// </summary>
        private readonly string _designStatus;
        private readonly bool _isNotBOMItem;
        private readonly IModelCategories _modelCategories;
        private int? _manualMemberQty;
        private byte? _jointQty;
        private byte? _setupJointQty;
        /// <summary>
        /// Exposed only through its negation, CanEditPrice, because IsPriceLocked has no getter.
        /// </summary>
        private bool _isPriceLocked;
        private bool _isRestricted;
        private bool _displayWorkUnitMarkup;
        private string _bundleName;
        private short _bundleRow;
        private short _bundlePosition;

        #endregion

        #region Public Properties

        /// <summary>
        /// The bundle name (if one exists), indicating how this item is being bundled.
        /// </summary>
        public string BundleName
        {
            get { return _bundleName; }
        }

        /// <summary>
        /// The row, in rows of members that are bound together as a bundle (meaning, nailed together), that this item is in.
        /// </summary>
        public short BundleRow
        {
            get { return _bundleRow; }
        }

        /// <summary>
        /// The position in the row, in members that are bound together as a bundle (meaning, nailed together), that this item is in.
        /// </summary>
        public short BundlePosition
        {
            get { return _bundlePosition; }
        }

        /// <summary>
        /// AlternateHeight, AlternateLength and RotationAngle are created only in
        /// SetComponentFields, so they are null for rows whose item is not a ComponentItem.
        /// </summary>
        public LazyLoadGridCell<double?, string> AlternateHeight
        {
            get { return _alternateHeight; }
        }

        public LazyLoadGridCell<double?, string> AlternateLength
        {
            get { return _alternateLength; }
        }

        public LazyLoadGridCell<double?, string> RotationAngle
        {
            get { return _rotationAngle; }
        }

        /// <summary>
        /// Computed once in the constructor from the item's IsPackageItem, so a later change to
        /// that flag is not reflected here.
        /// </summary>
        public bool IsNotPackageItem
        {
            get { return _isNotPackageItem; }
        }

        /// <summary>
        /// Also computed once from the item, from IsBOMItem.
        /// </summary>
        public bool IsNotBOMItem
        {
            get { return _isNotBOMItem; }
        }

        /// <summary>
        /// Returns the backing object.
        /// </summary>
        public Item Item
        {
            get { return _item; }
        }

        public PricingItemDetailsModel PricingModel
        {
            get { return _pricingModel; }
        }

        /// <summary>
        /// The price setters replace this with a freshly built wrapper, and Set raises the change
        /// notification so bindings pick up the new wrapper.
        /// </summary>
        public PricingWrapper AuditPricing
        {
            get { return _auditPricing; }
            set { Set(ref _auditPricing, value, "AuditPricing"); }
        }

        // This property is never updated. There's no reason to update it, as any actions that change values
        // going to this object are going to be followed by those values changing in AuditPricing. If that
        // ever stops being the case, making this property dynamic needs to be seriously considered.
        public ItemWrapper AuditItem
        {
            get { return _auditItem; }
        }

        public LazyLoadGridCell<Item, string> Hierarchy
        {
            get { return _hierarchy; }
        }

        public LazyLoadGridCell<Item, string> ProductType
        {
            get { return _productType; }
        }

        public string MaterialCategoryName
        {
            get { return _materialCategoryName; }
        }

        public LazyLoadGridCell<Guid?, string> ApplicationCategoryName
        {
            get { return _applicationCategoryName; }
        }

        /// <summary>
        /// Null when the item is not a ComponentItem.
        /// </summary>
        public ComponentItem ComponentItem
        {
            get { return _componentItem; }
        }

        /// <summary>
        /// True only when the constructor was told quantity is editable and the item is a
        /// ComponentItem.
        /// </summary>
        public bool SetupQuantityIsEnabled
        {
            get { return _setupQuantityIsEnabled; }
        }

        /// <summary>
        /// The same dictionary instance the constructor received, so the caller sees the in-place
        /// updates SumLaborTypeWorkUnits makes when the pricing's work unit changes.
        /// </summary>
        public Dictionary<string, decimal?> WorkUnitTotalsByLaborType
        {
            get { return _workUnitTotalsByLaborType; }
        }

        /// <summary>
        /// Per-unit work units scaled by the item's quantity. For example, 1.5 work units with a
        /// quantity of 4 gives 6. It is null when no labor type has a total, and it is recomputed
        /// on each read, so only notifications are needed when inputs change.
        /// </summary>
        public decimal? TotalWorkUnits
        {
            get { return _workUnits.HasValue ? (decimal?)(_workUnits.Value * (Decimal)Item.TotalQuantity) : null; }
        }

        public decimal? WorkUnits
        {
            get { return _workUnits; }
        }

        public int? ManualMemberQty
        {
            get { return _manualMemberQty; }
        }

        public ObservableCollection<IdValuePair> MaterialCostCategories
        {
            get { return _materialCostCategories; }
        }

        /// <summary>
        /// The getter returns the cached id. OnItemPropertyChanged keeps that cache in step when
        /// the item's category changes from elsewhere.
        /// </summary>
        public Guid? MaterialCostCategoryId
        {
            get
            {
                return _materialCostCategoryId;
            }
            set
            {
                if (value == _materialCostCategoryId)
                {
                    return;
                }

                // The proposed id goes to the audit wrapper first, so the manual audit sees the
                // change before the cache or any item is touched.
                _auditPricing.MaterialCostCategoryId = value;

                // Only when the audit passes is the cached id updated and the selection repriced.
                // Otherwise the cache keeps the old id.
                if (_manualAudit.PerformManualAudit(_auditManager))
                {
                    _materialCostCategoryId = value;

                    if (_materialCostCategoryId.HasValue)
                    {
                        // Applies to every row the user has selected, not just this one. Selected
                        // items already on this category and laminate items are skipped. The query
                        // is lazy, so both Any and the pricing call evaluate it against the
                        // selection at that moment.
                        var changedItems = _controller.UserSelectedEntities.Select(li => li.Item).Where(i => i.MaterialCostCategoryId != _materialCostCategoryId.Value
                            && i.ItemType != ItemAndPieceType.Laminate);

                        if (changedItems.Any())
                        {
                            // Fetched only when at least one selected item actually changes
                            // category.
                            IMaterialCostCategoryModel materialCostCategoryModel = _materialCostsApi.GetMaterialCostCategory(_materialCostCategoryId.Value);

                            // The current user's Financials privilege for the current project's
                            // facility decides the recost method below.
                            Privilege privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.Financials, _controller.CachedCurrentProject.Facility);

                            // Recosts unlocked when the order transaction is price locked or the
                            // privilege lacks any bit of RU, and recosts locked otherwise. For
                            // example, a user holding only part of RU on an unlocked order gets
                            // RecostUnlocked, while one holding all of RU on the same order gets
                            // RecostLocked.
                            RecostMethod recostMethod = _controller.ClonedCurrentOrderTransaction.IsPriceLocked || ((privilege & Privilege.RU) != Privilege.RU)
                                ? RecostMethod.RecostUnlocked : RecostMethod.RecostLocked;

                            _priceService.UpdatePricingForChangingMaterialCostCategoryAtItems(_controller.PricingEngine, changedItems, _controller.ClonedCurrentOrderTransaction, materialCostCategoryModel, recostMethod);
                            // Lets other views know that pricing on the list has changed so they
                            // can refresh totals.
                            _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());
                        }
                    }
                    // Raised even when the new id is null, in which case no repricing is done.
                    this.OnPropertyChanged(() => MaterialCostCategoryId);
                }
                else
                {
                    // Queued on the dispatcher so the notification arrives after this setter
                    // returns. The bound control then re-reads the cached id, which still holds
                    // the old value.
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() => this.OnPropertyChanged(() => MaterialCostCategoryId)));
                }
            }
        }

        public ObservableCollection<IdValuePair> AssemblyWorkStations
        {
            get { return _assemblyWorkStations; }
        }

        /// <summary>
        /// Unlike the other editable properties, this setter runs no manual audit. It caches the
        /// value, reprices each selected ComponentItem whose work station differs and then
        /// notifies.
        /// </summary>
        public Guid? AssemblyWorkStationId
        {
            get
            {
                return _assemblyWorkStationId;
            }
            set
            {
                if (value == _assemblyWorkStationId)
                {
                    return;
                }

                _assemblyWorkStationId = value;

                // Only ComponentItem rows in the user's selection are considered, and items
                // already on the chosen station are left alone.
                IEnumerable<Item> changedItems = _controller.UserSelectedEntities.Select(li => li.Item)
                    .Where(i => i.AssemblyWorkStationId != _assemblyWorkStationId && i is ComponentItem);

                if (changedItems.Any())
                {
                    // Repricing goes straight to the controller's pricing engine for all changed
                    // items, passing the possibly null station id.
                    _controller.PricingEngine.UpdatePricingForChangingAssemblyWorkStationAtItems(
                        changedItems, _controller.ClonedCurrentOrderTransaction, _assemblyWorkStationId);

                    _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());
                }

                this.OnPropertyChanged(() => AssemblyWorkStationId);
            }
        }

        public LazyLoadGridCell<double?, string> Length
        {
            get { return _length; }
        }

        public LazyLoadGridCell<Item, Canvas> Image
        {
            get { return _image; }
        }

        public LazyLoadGridCell<double?, string> ActualLength
        {
            get { return _actualLength; }
        }

        public LazyLoadGridCell<double?, string> BaseSpan
        {
            get { return _baseSpan; }
        }

        public LazyLoadGridCell<double?, string> Span
        {
            get { return _span; }
        }

        public LazyLoadGridCell<double?, string> ShippingLength
        {
            get { return _shippingLength; }
        }

        public LazyLoadGridCell<double?, string> ShippingHeight
        {
            get { return _shippingHeight; }
        }

        public LazyLoadGridCell<double?, string> LeftTopPitch
        {
            get { return _leftTopPitch; }
        }

        public LazyLoadGridCell<double?, string> LeftBottomPitch
        {
            get { return _leftBottomPitch; }
        }

        public LazyLoadGridCell<double?, string> LeftOverhang
        {
            get { return _leftOverhang; }
        }

        public LazyLoadGridCell<double?, string> RightOverhang
        {
            get { return _rightOverhang; }
        }

        public LazyLoadGridCell<double?, string> OverallHeight
        {
            get { return _overallHeight; }
        }

        public LazyLoadGridCell<double?, string> LeftHeelHeight
        {
            get { return _leftHeelHeight; }
        }

        public LazyLoadGridCell<double?, string> RightHeelHeight
        {
            get { return _rightHeelHeight; }
        }

        public LazyLoadGridCell<double?, string> Weight
        {
            get { return _weight; }
        }

        public LazyLoadGridCell<double?, string> TotalWeight
        {
            get { return _totalWeight; }
        }

        public LazyLoadGridCell<double?, string> ShippingVolume
        {
            get { return _shippingVolume; }
        }

        /// <summary>
        /// The getter reads straight from the item. OnItemPropertyChanged refreshes the
        /// quantity-based cells when the item reports a quantity change.
        /// </summary>
        public float TotalQuantity
        {
            get { return Item.TotalQuantity; }
            set
            {
                if (value == _item.TotalQuantity)
                {
                    return;
                }

                // The item's quantity is written before the audit runs, so the audit sees the new
                // quantity on the item itself.
                _item.TotalQuantity = value;

                if (_manualAudit.PerformManualAudit(_auditManager))
                {
                    // Only this row's item is repriced for the new quantity. Selected rows are not
                    // touched, unlike the category and work station setters.
                    _controller.PricingEngine.SetPriceForQuantityChange(_item, _controller.ClonedCurrentOrderTransaction);

                    _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());

                    // Setup quantity follows quantity only while LinkSetupQuantityToQuantity is
                    // on, so its notification is raised only in that case.
                    if (_componentItem != null && _componentItem.LinkSetupQuantityToQuantity)
                    {
                        this.OnPropertyChanged(() => SetupQuantity);
                    }
                    this.OnPropertyChanged(() => TotalQuantity);
                    this.OnPropertyChanged(() => TotalContractPrice);
                }
                else
                {
                    // When the audit does not pass, the notifications are deferred to the
                    // dispatcher and no repricing or event publishing happens.
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        this.OnPropertyChanged(() => TotalQuantity);
                        this.OnPropertyChanged(() => TotalContractPrice);
                    }));
                }
            }
        }

        /// <summary>
        /// Null for rows whose item is not a ComponentItem.
        /// </summary>
        public float? SetupQuantity
        {
            get { return _componentItem == null ? null : (float?)_componentItem.SetupQuantity; }
            set
            {
                // A null value is ignored, and so is setting the value the component item already
                // has.
                if (value.GetValueOrDefault(-1) == _componentItem.SetupQuantity || !value.HasValue)
                {
                    return;
                }

                _componentItem.SetupQuantity = value.Value;

                // Manually setting this shuts off the auto update of this field.
                _componentItem.LinkSetupQuantityToQuantity = false;

                if (_manualAudit.PerformManualAudit(_auditManager))
                {
                    // Refreshes the labor cost scheme by id when the component item has one.
                    // Otherwise null is passed to the pricing engine.
                    LaborCostScheme laborCostScheme = null;
                    if (_componentItem.LaborCostSchemeId.HasValue)
                    {
                        laborCostScheme = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().RefreshLaborCostScheme(_componentItem.LaborCostSchemeId.Value);
                    }

                    // Labor repricing for the changed setup quantity runs first and is announced
                    // with PricingChangedEvent, carrying this row, the item id and the shell id.
                    // Quantity repricing then runs and is followed by the list-level event.
                    _controller.PricingEngine.UpdatePricingForChangingLaborCostSchemeAtItem(Item, _controller.ClonedCurrentOrderTransaction, laborCostScheme);

                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, Item.Id, _controller.ShellId));

                    _controller.PricingEngine.SetPriceForQuantityChange(_item, _controller.ClonedCurrentOrderTransaction);

                    _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());

                    this.OnPropertyChanged(() => SetupQuantity);
                    this.OnPropertyChanged(() => TotalContractPrice);
                }
                else
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        this.OnPropertyChanged(() => SetupQuantity);
                        this.OnPropertyChanged(() => TotalContractPrice);
                    }));
                }
            }
        }

        /// <summary>
        /// Reads and writes the item's pricing directly. There is no cached copy to keep in sync.
        /// </summary>
        public decimal UnitSellingPrice
        {
            get
            {
                return _item.Pricing.UnitSellingPrice;
            }
            set
            {
                if (value != _item.Pricing.UnitSellingPrice)
                {
                    // The proposed price goes into the audit wrapper before the audit runs.
                    _auditPricing.UnitSellingPrice = value;

                    if (_manualAudit.PerformManualAudit(_auditManager))
                    {
                        // Sets the price through the Margin pricing field. MarkupPercent and
                        // TotalContractPrice are notified too because both are read from the same
                        // pricing.
                        _controller.PricingEngine.SetPrice(PricingFields.Margin, _controller.ClonedCurrentOrderTransaction, _item, value);
                        this.OnPropertyChanged(() => UnitSellingPrice);
                        this.OnPropertyChanged(() => MarkupPercent);
                        this.OnPropertyChanged(() => TotalContractPrice);
                    }
                    else
                    {
                        Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            this.OnPropertyChanged(() => UnitSellingPrice);
                            this.OnPropertyChanged(() => MarkupPercent);
                            this.OnPropertyChanged(() => TotalContractPrice);
                        }));
                    }

                    // Rebuilt whether or not the audit passed, so the wrapper mirrors the item's
                    // current pricing before the next edit.
                    this.AuditPricing = new PricingWrapper(this._item, _controller.CachedCurrentProject.FacilityId, false);
                    _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Computed on each read by asking the item's pricing for the contract price of this item.
        /// </summary>
        public decimal TotalContractPrice
        {
            get
            {
                return _item.Pricing.GetContractPrice(_item);
            }
            set
            {
                // Also, if the quanitit is 0, they can't change this as it calculated a unit price based on quantity.
                if (value == _item.Pricing.GetContractPrice(_item) || _item.TotalQuantity == 0f)
                {
                    return;
                }

                // As with the other price setters, the audit wrapper receives the value first.
                _auditPricing.TotalContractPrice = value;
                
                if (_manualAudit.PerformManualAudit(_auditManager))
                {
                    // Sets the total through the TotalTruss pricing field. Markup is then notified
                    // because it is read from the same pricing.
                    _controller.PricingEngine.SetPrice(PricingFields.TotalTruss, _controller.ClonedCurrentOrderTransaction, _item, value);
                    this.OnPropertyChanged(() => TotalContractPrice);
                    this.OnPropertyChanged(() => MarkupPercent);
                    this.OnPropertyChanged(() => TotalContractPrice);
                }
                else
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        this.OnPropertyChanged(() => TotalContractPrice);
                        this.OnPropertyChanged(() => MarkupPercent);
                        this.OnPropertyChanged(() => TotalContractPrice);
                    }));
                }

                // Rebuilt regardless of the audit result, then the list-level pricing event is
                // published.
                this.AuditPricing = new PricingWrapper(this._item, _controller.CachedCurrentProject.FacilityId, false);
                _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());
            }
        }

        /// <summary>
        /// Markup is edited through the same audit-then-price sequence as the other two price
        /// properties.
        /// </summary>
        public decimal MarkupPercent
        {
            get
            {
                return _item.Pricing.MarkupPercent;
            }
            set
            {
                if (value == _item.Pricing.MarkupPercent)
                {
                    return;
                }

                _auditPricing.MarkupPercent = value;
                
                if (_manualAudit.PerformManualAudit(_auditManager))
                {
                    // Sets the price through the Markup pricing field, after which the contract
                    // price read from the pricing is notified as well.
                    _controller.PricingEngine.SetPrice(PricingFields.Markup, _controller.ClonedCurrentOrderTransaction, _item, value);
                    this.OnPropertyChanged(() => MarkupPercent);
                    this.OnPropertyChanged(() => TotalContractPrice);
                }
                else
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        this.OnPropertyChanged(() => MarkupPercent);
                        this.OnPropertyChanged(() => TotalContractPrice);
                    }));
                }

                this.AuditPricing = new PricingWrapper(this._item, _controller.CachedCurrentProject.FacilityId, false);
                _eventAggregator.GetEvent<ListItemPricingChangedEvent>().Publish(new EventArgs());
            }
        }

        public float CalculatedQuantity
        {
            get { return _calculatedQuantity; }
        }

        public float WastageQuantity
        {
            get { return _wastageQuantity; }
        }
        
        public string WallType
        {
            get { return _wallType; }
        }

        public string WallFabricationType
        {
            get { return _wallFabricationType; }
        }
        
        public LazyLoadGridCell<Enum, string> PartType
        {
            get { return _partType; }
        }

        public LazyLoadGridCell<Item, string> Manufacturer
        {
            get { return _manufacturer; }
        }

        public LazyLoadGridCell<Item, string> Level
        {
            get { return _level; }
        }

        public byte? NumberOfJoints
        {
            get { return _jointQty; }
        }

        public byte? NumberOfSetupJoints
        {
            get { return _setupJointQty; }
        }

        public byte? PlyCount
        {
            get { return _plyCount; }
        }

        public LazyLoadGridCell<double?, string> NominalVolume
        {
            get { return _nominalVolume; }
        }

        public LazyLoadGridCell<double?, string> ActualVolume
        {
            get { return _actualVolume; }
        }

        public LazyLoadGridCell<double?, string> TotalNominalVolume
        {
            get { return _totalNominalVolume; }
        }

        public LazyLoadGridCell<double?, string> TotalActualVolume
        {
            get { return _totalActualVolume; }
        }
        
        public LazyLoadGridCell<decimal?, string> UnitCost
        {
            get { return _unitCost; }
        }

        public LazyLoadGridCell<decimal?, string> TotalCost
        {
            get { return _totalCost; }
        }

        public LazyLoadGridCell<decimal?, string> LaborUnitCost
        {
            get { return _laborUnitCost; }
        }

        public LazyLoadGridCell<decimal?, string> LaborTotalCost
        {
            get { return _laborTotalCost; }
        }

        public LazyLoadGridCell<Guid?, string> StructureReference
        {
            get { return _structureReference; }
        }

        public LazyLoadGridCell<decimal?, string> LumberTotalCost
        {
            get { return _lumberTotalCost; }
        }
        
        public LazyLoadGridCell<decimal?, string> PlateTotalCost
        {
            get { return _plateTotalCost; }
        }
        
        public LazyLoadGridCell<decimal?, string> MetalWebTotalCost
        {
            get { return _metalWebTotalCost; }
        }
        
        /// <summary>
        /// Resolved on each read from the report group list passed to the constructor. It is empty
        /// when the item has no report group or its id is not in the list.
        /// </summary>
        public string ReportGroupName
        {
            get
            {
                if (_item.ReportGroupId.HasValue)
                {
                    IdValuePair reportGroup = _reportGroups.FirstOrDefault(rg => rg.Id == _item.ReportGroupId.Value);
                    if (reportGroup != null)
                    {
                        return reportGroup.Value;
                    }
                }

                return string.Empty;
            }
        }
        
        /// <summary>
        /// Unlike the other lookups, this one does not check for a missing id first. It tries the
        /// changeover list, then falls back to the item's own selection-list entry, and returns an
        /// empty string when neither gives a value.
        /// </summary>
        public string ChangeoverValueName
        {
            get
            {
                var changeoverValue = _changeoverValues.FirstOrDefault(x => x.Id == _item.ChangeoverValueId);
                if (changeoverValue != null)
                {
                    return changeoverValue.Value;
                }

                return (_item.ChangeoverValueSelectionListItem != null)
                    ? _item.ChangeoverValueSelectionListItem.Value : string.Empty;
            }
        }

        /// <summary>
        /// Resolved from the settings list on each read, and empty when the item has no settings id
        /// or the id is not listed.
        /// </summary>
        public string ItemSettings
        {
            get
            {
                if (_item.ItemSettingsId.HasValue)
                {
                    IdValuePair setting = _settings.FirstOrDefault(i => i.Id == _item.ItemSettingsId.Value);
                    if (setting != null)
                    {
                        return setting.Value;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the item's work station id rather than the cached field. OnItemPropertyChanged
        /// keeps the two equal.
        /// </summary>
        public string AssemblyWorkStationName
        {
            get
            {
                if (_item.AssemblyWorkStationId.HasValue)
                {
                    var assemblyWorkStation = _assemblyWorkStations.FirstOrDefault(aws => aws.Id == _item.AssemblyWorkStationId.Value);

                    if (assemblyWorkStation != null)
                    {
                        return assemblyWorkStation.Value;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Looked up in the observable category list the constructor copied. It is empty when the
        /// id is missing or not found.
        /// </summary>
        public string MaterialCostCategoryName
        {
            get
            {
                if (_item.MaterialCostCategoryId.HasValue)
                {
                    var materialCostCategory = _materialCostCategories.FirstOrDefault(mcc => mcc.Id == _item.MaterialCostCategoryId.Value);

                    if (materialCostCategory != null)
                    {
                        return materialCostCategory.Value;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Follows the component's production method through ComponentPropertyChanged. Setting it
        /// here updates only this row, not the component.
        /// </summary>
        public ProductCategoryEnum? ProductionMethod
        {
            get { return _productionMethod; }
            set { Set(ref _productionMethod, value, "ProductionMethod"); }
        }

        /// <summary>
        /// Null for items that are not component items. For component items it is a lazy query, so
        /// it is re-evaluated on each enumeration.
        /// </summary>
        public IEnumerable<ProductCategoryEnum> ProductionMethods
        {
            get { return _productionMethods; }
        }

        /// <summary>
        /// The seal properties are plain notifying values. The constructor never fills them, so
        /// whoever shows seal data must set them.
        /// </summary>
        public string SealTrackingNumber
        {
            get { return _sealTrackingNumber; }
            set { Set(ref _sealTrackingNumber, value, "SealTrackingNumber"); }
        }

        public string SealStatus
        {
            get { return _sealStatus; }
            set { Set(ref _sealStatus, value, "SealStatus"); }
        }

        public Guid SealSentByUserId
        {
            get { return _sealSentByUserId; }
            set { Set(ref _sealSentByUserId, value, "SealSentByUserId"); }
        }

        public DateTime? SealSentDateTime
        {
            get { return _sealSentDateTime; }
            set { Set(ref _sealSentDateTime, value, "SealSentDateTime"); }
        }

        public DateTime? SealRefreshedDateTime
        {
            get { return _sealRefreshedDateTime; }
            set { Set(ref _sealRefreshedDateTime, value, "SealRefreshedDateTime"); }
        }

        public string SealReferenceNumber
        {
            get { return _sealReferenceNumber; }
            set { Set(ref _sealReferenceNumber, value, "SealReferenceNumber"); }
        }

        public string DesignStatus
        {
            get { return _designStatus; }
        }

        /// <summary>
        /// False while the price lock set through IsPriceLocked is on.
        /// </summary>
        public bool CanEditPrice
        {
            get { return !_isPriceLocked; }
        }
        
        /// <summary>
        /// Write-only. It raises CanEditPrice only when the lock actually flips.
        /// </summary>
        public bool IsPriceLocked
        {
            set
            {
                if (_isPriceLocked != value)
                {
                    _isPriceLocked = value;
                    this.OnPropertyChanged(() => CanEditPrice);
                }
            }
        }
        
        public bool IsRestricted
        {
            get { return _isRestricted; }
            set { Set(ref _isRestricted, value, "IsRestricted"); }
        }

        public bool DisplayWorkUnitMarkup
        {
            get { return _displayWorkUnitMarkup; }
            set { Set(ref _displayWorkUnitMarkup, value, "DisplayWorkUnitMarkup"); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The arguments are the lookup lists for the name columns, the services used by the
        /// setters and the flags that fix price locking and setup-quantity editing for this row.
        /// </summary>
        public ListItem(Item item,
            Dictionary<string, decimal?> workUnitTotalsByLaborType,
            IEnumerable<IdValuePair> materialCostCategories,
            IEnumerable<IdValuePair> reportGroups,
            IEnumerable<IdValuePair> settings,
            IEnumerable<IdValuePair> assemblyWorkStations,
            PriceService priceService,
            IEventAggregator eventAggregator,
            IProjectsController controller,
            AuditManager auditManager,
            IEnumerable<IdValuePair> changeoverValues,
            bool isPriceLocked,
            IManualAudit manualAudit,
            string auditDescription,
            bool isQuantityEditable,
            IModelCategories modelCategories,
            IMaterialCostsApi materialCostsApi)
        {
            // The controller is assigned first because the audit wrappers below read the current
            // project's facility id from it.
            _controller = controller;
            _item = item;
            _auditManager = auditManager;
            _materialCostsApi = materialCostsApi;
            _auditPricing = new PricingWrapper(item, _controller.CachedCurrentProject.FacilityId, false);
            _auditItem = new ItemWrapper(_item, _controller.CachedCurrentProject.FacilityId, auditDescription);

            // The audit description is also stamped onto the item's own StructureAuditDescription.
            _item.StructureAuditDescription = auditDescription;

            _componentItem = item as ComponentItem;

            // These display cells take the whole item or one of its ids and leave all formatting
            // to their converters. The trailing argument tunes the converter, for example the full
            // category path or the structure-reference usage.
            _hierarchy = new LazyLoadGridCell<Item, string>(item, new ItemLocationConverter(), false);
            _productType = new LazyLoadGridCell<Item, string>(item, new ItemProductTypeConverter(), false);
            _applicationCategoryName = new LazyLoadGridCell<Guid?, string>(item.ApplicationCategoryId, new ApplicationCategoryNameConverter(), false, null, "DisplayFullPath");
            _structureReference = new LazyLoadGridCell<Guid?,string>(item.StructureId, new BusinessObjectIdConverter(), false, null, BusinessObjectIdConverterUsage.StructureReference);
            _partType = new LazyLoadGridCell<Enum, string>(item.ItemType, new EnumToDisplayConverter(), false, null, typeof(ItemAndPieceType));
            _manufacturer = new LazyLoadGridCell<Item, string>(item, new ItemManufacturerConverter(), false);
            _level = new LazyLoadGridCell<Item, string>(item, new LevelConverter(), false);

            // One volume converter with the Medium external unit is shared by all four volume
            // cells.
            IValueConverter volumeConverter = new VolumeConverter
            {
                ExternalUnits = "Medium"
            };

            _nominalVolume = new LazyLoadGridCell<double?, string>(_item.NominalVolume, volumeConverter);
            _actualVolume = new LazyLoadGridCell<double?, string>(_item.ActualVolume, volumeConverter);

            // Totals are the per-item volume times quantity. OnItemPropertyChanged recomputes them
            // when quantity changes.
            _totalNominalVolume = new LazyLoadGridCell<double?, string>(CalcTotalNominalVolume(), volumeConverter, false, null);
            _totalActualVolume = new LazyLoadGridCell<double?, string>(CalcTotalActualVolum(), volumeConverter, false, null);

            // The image cell renders through CreateImage, which gets the item back from the cell.
            _image = new LazyLoadGridCell<Item, Canvas>(item, (o) => CreateImage((Item)o));

            _isPriceLocked = isPriceLocked;
            _manualAudit = manualAudit;
            // Setup quantity can be edited only on component items and only when the caller allows
            // quantity edits.
            _setupQuantityIsEnabled = isQuantityEditable && _item is ComponentItem;
            _modelCategories = modelCategories;

            byte plyCount;

            // The ply converter's output is turned into text and parsed as a byte. If the text is
            // not an integer between 0 and 255, the ply count stays null.
            if (byte.TryParse(new PlyConverter().Convert(item, typeof(byte?), null, CultureInfo.InvariantCulture).ToString(), out plyCount))
            {
                _plyCount = plyCount;
            }

            // The cost cells start from the pricing as it is now. OnItemPricingPropertyChanged and
            // OnItemPropertyChanged replace their EditValue later.
            _unitCost = new LazyLoadGridCell<decimal?, string>(CalcUnitCostValue(), new PricingCurrencyConverter(), false, null, null);
            _totalCost = new LazyLoadGridCell<decimal?, string>(CalcTotalCostValue(), new TotalCostConverter(), false, item, null);
            _laborUnitCost = new LazyLoadGridCell<decimal?, string>(_item.Pricing.LaborCost, new PricingCurrencyConverter(), false, null, null);
            _laborTotalCost = new LazyLoadGridCell<decimal?, string>(CalcLaborTotalCostValue(), new PricingCurrencyConverter(), false, null, null);
            _lumberTotalCost = new LazyLoadGridCell<decimal?, string>(CalcLumberTotalCostValue(), new PricingCurrencyConverter(), false, null, null);
            _plateTotalCost = new LazyLoadGridCell<decimal?, string>(CalcPlateTotalCostValue(), new PricingCurrencyConverter(), false, null, null);
            _metalWebTotalCost = new LazyLoadGridCell<decimal?, string>(CalcMetalWebTotalCostValue(), new PricingCurrencyConverter(), false, null, null);
            // The caller's dictionary is kept rather than copied, and it is summed immediately
            // without rebuilding from cost breakdowns.
            _workUnitTotalsByLaborType = workUnitTotalsByLaborType;
            // The category and work station lists are copied into new observable collections. The
            // report group, settings and changeover lists are kept as given.
            _materialCostCategories = new ObservableCollection<IdValuePair>(materialCostCategories);
            _materialCostCategoryId = _item.MaterialCostCategoryId;
            _reportGroups = reportGroups;
            _assemblyWorkStations = new ObservableCollection<IdValuePair>(assemblyWorkStations);
            _assemblyWorkStationId = _item.AssemblyWorkStationId;
            _settings = settings;
            this._changeoverValues = changeoverValues;
            SumLaborTypeWorkUnits(workUnitTotalsByLaborType, false);

            // Component items get their dimension cells and production method, and other items
            // that provide item data get their piece-based cells. Items that are neither leave
            // those cells null.
            if (item is ComponentItem)
            {
                SetComponentFields();
            }
            else if (item is IItemDataProvider)
            {
                SetItemDataProviderFields(item as IItemDataProvider);
            }

            if (item.DesignStatus.HasValue)
            {
                // The design status is turned into display text through the SimpleDesignStatus
                // enum.
                _designStatus = new EnumToDisplayConverter().Convert(item.DesignStatus.Value, null, typeof(SimpleDesignStatus), null).ToString();
            }

            // The weight cells cast the boxed value to double and format it with the current
            // culture.
            _weight = new LazyLoadGridCell<double?, string>(item.Weight, x => ((double)x).ToString());
            _totalWeight = new LazyLoadGridCell<double?, string>(CalcTotalWeight(), x => ((double)x).ToString());
            // Shipping volume is shown in the current unit scheme's VolumeSpecial external unit,
            // converted when the cell formats it.
            _shippingVolume = new LazyLoadGridCell<double?, string>(item.ShippingVolume, x => UnitsAPI.ConvertToExternal<VolumeMeasurementUnit, double>((double)x, UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<VolumeMeasurementUnit>("VolumeSpecial")));

            _priceService = priceService;
            _eventAggregator = eventAggregator;

            // The names are captured before the subscriptions below, so the handlers never compare
            // against an unset name.
            _itemTotalQuantityPropertyName = GetPropertyName(() => _item.TotalQuantity);
            _itemMaterialCostCategoryIdPropertyName = GetPropertyName(() => _item.MaterialCostCategoryId);
            _itemAssemblyWorkStationIdPropertyName = GetPropertyName(() => _item.AssemblyWorkStationId); 
            _itemPricingUnitSellingPricePropertyName = GetPropertyName(() => _item.Pricing.UnitSellingPrice);
            _itemPricingUnitGrossPricePropertyName = GetPropertyName(() => _item.Pricing.UnitGrossPrice);
            _itemPricingWorkUnitPricePropertyName = GetPropertyName(() => _item.Pricing.WorkUnit);

            // These subscriptions hold this row alive from the item's side until Cleanup removes
            // them.
            _item.PropertyChanged += OnItemPropertyChanged;
            _item.Pricing.PropertyChanged += OnItemPricingPropertyChanged;

            // These property values are used a lot so we initialize them only once
            this._isNotPackageItem = !_item.IsPackageItem;
            this._isNotBOMItem = !_item.IsBOMItem;
            // Built once from the item.
            this._pricingModel = new PricingItemDetailsModel(this._item);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Detaches every handler the constructor and SetComponentFields attached. Without this,
        /// the item and component keep referencing the row and keep pushing updates into it.
        /// </summary>
        public void Cleanup()
        {
            if (_componentItem != null)
            {
                _componentItem.Component.PropertyChanged -= this.ComponentPropertyChanged;
            }

            _item.PropertyChanged -= this.OnItemPropertyChanged;
            _item.Pricing.PropertyChanged -= this.OnItemPricingPropertyChanged;
        }
        #endregion

        #region Non-public Methods

        /// <summary>
        /// Copies the component's production method into this row through the notifying setter
        /// whenever the component reports that property changed.
        /// </summary>
        private void ComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == _componentProductionMethodPropertyName)
            {
                this.ProductionMethod = _componentItem.Component.ProductionMethod;
            }
        }

        /// <summary>
        /// A quantity change recomputes every quantity-dependent cell before raising notifications.
        /// Unit values do not depend on quantity and are left alone.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == _itemTotalQuantityPropertyName)
            {
                // Cells are updated through EditValue, and the matching row property is then
                // notified so the grid reloads the cell.
                _totalActualVolume.EditValue = CalcTotalActualVolum();
                _totalNominalVolume.EditValue = CalcTotalNominalVolume();
                _totalCost.EditValue = CalcTotalCostValue();
                _laborTotalCost.EditValue = CalcLaborTotalCostValue();

                // The lumber, plate and metal web totals are recomputed here too, even though they
                // are sums over the item's pieces.
                _lumberTotalCost.EditValue = CalcLumberTotalCostValue();
                _plateTotalCost.EditValue = CalcPlateTotalCostValue();
                _metalWebTotalCost.EditValue = CalcMetalWebTotalCostValue();

                _totalWeight.EditValue = CalcTotalWeight();

                this.OnPropertyChanged(() => TotalQuantity);
                this.OnPropertyChanged(() => TotalActualVolume);
                this.OnPropertyChanged(() => TotalNominalVolume);
                this.OnPropertyChanged(() => TotalCost);
                this.OnPropertyChanged(() => LaborTotalCost);
                this.OnPropertyChanged(() => LumberTotalCost);
                this.OnPropertyChanged(() => PlateTotalCost);
                this.OnPropertyChanged(() => MetalWebTotalCost);
                this.OnPropertyChanged(() => TotalWeight);
                // TotalWorkUnits is computed in its getter, so only the notification is needed.
                this.OnPropertyChanged(() => TotalWorkUnits);
            }
            else if (e.PropertyName == _itemMaterialCostCategoryIdPropertyName)
            {
                // Keeps the cached category and work station ids in step when the item changes
                // them from outside this row, for example when another row's setter reprices this
                // item as part of the selection.
                _materialCostCategoryId = _item.MaterialCostCategoryId;
                this.OnPropertyChanged(() => MaterialCostCategoryId);
            }
            else if (e.PropertyName == _itemAssemblyWorkStationIdPropertyName)
            {
                _assemblyWorkStationId = _item.AssemblyWorkStationId;
                this.OnPropertyChanged(() => AssemblyWorkStationId);
            }
        }

        /// <summary>
        /// Selling or gross price changes refresh every cost cell, and work unit changes re-sum the
        /// per-labor-type work units.
        /// </summary>
        private void OnItemPricingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These are the two pricing properties that drive unit and total costs, so both
            // trigger the full cost refresh below.
            if (e.PropertyName == _itemPricingUnitSellingPricePropertyName || e.PropertyName == _itemPricingUnitGrossPricePropertyName)
            {
                _unitCost.EditValue = CalcUnitCostValue();
                _totalCost.EditValue = CalcTotalCostValue();
                _laborTotalCost.EditValue = CalcLaborTotalCostValue();
                _lumberTotalCost.EditValue = CalcLumberTotalCostValue();
                _plateTotalCost.EditValue = CalcPlateTotalCostValue();
                _metalWebTotalCost.EditValue = CalcMetalWebTotalCostValue();
                this.OnPropertyChanged(() => UnitSellingPrice);
                this.OnPropertyChanged(() => TotalCost);
                this.OnPropertyChanged(() => UnitCost);
                this.OnPropertyChanged(() => LaborTotalCost);
                this.OnPropertyChanged(() => LumberTotalCost);
                this.OnPropertyChanged(() => PlateTotalCost);
                this.OnPropertyChanged(() => MetalWebTotalCost);
            }
            else if (e.PropertyName == _itemPricingWorkUnitPricePropertyName)
            {
                // The sum is rebuilt from the component's cost breakdowns in the shared
                // dictionary, and the row notifies the dictionary and both work-unit properties.
                SumLaborTypeWorkUnits(_workUnitTotalsByLaborType, true);
                this.OnPropertyChanged(() => WorkUnitTotalsByLaborType);
                this.OnPropertyChanged(() => WorkUnits);
                this.OnPropertyChanged(() => TotalWorkUnits);
            }

            // Raised for every pricing property change, including names this handler does not
            // otherwise recognise.
            this.OnPropertyChanged(() => TotalContractPrice);
        }

        /// <summary>
        /// Actual volume times quantity. A quantity of 0 gives 0.
        /// </summary>
        private double CalcTotalActualVolum()
        {
            return _item.ActualVolume * _item.TotalQuantity;
        }

        /// <summary>
        /// Nominal volume times quantity, computed the same way as the actual total.
        /// </summary>
        private double CalcTotalNominalVolume()
        {
            return _item.NominalVolume * _item.TotalQuantity;
        }

        private decimal CalcUnitCostValue()
        {
            return _item.Pricing.GetUnitCost();
        }

        /// <summary>
        /// Unit cost times quantity, rounded to two decimals with round-half-to-even. For example,
        /// a unit cost of 5.0625 and a quantity of 2 gives 10.125, which rounds to 10.12.
        /// </summary>
        private decimal CalcTotalCostValue()
        {
            return Decimal.Round(_item.Pricing.GetUnitCost() * (Decimal)_item.TotalQuantity, 2);
        }

        /// <summary>
        /// Labor cost per unit times quantity, rounded the same way as the total cost.
        /// </summary>
        private decimal CalcLaborTotalCostValue()
        {
            return Decimal.Round(_item.Pricing.LaborCost * (Decimal)_item.TotalQuantity, 2);
        }

        /// <summary>
        /// Sums TotalCost over all of the item's pieces whose material category is timber or
        /// rectangular EWP, rounded to two decimals. An item with no matching pieces gives 0.
        /// </summary>
        private decimal CalcLumberTotalCostValue()
        {
            return Decimal.Round(_item.GetAllPieces().Where(p => p.MaterialCategoriesID == MaterialCategoryKey.TimberTypeId || p.MaterialCategoriesID == MaterialCategoryKey.RectangularEWPTypeId).Sum(p => p.TotalCost), 2);
        }
        
        /// <summary>
        /// The same piece-cost sum, restricted to the plate category.
        /// </summary>
        private decimal CalcPlateTotalCostValue()
        {
            return Decimal.Round(_item.GetAllPieces().Where(p => p.MaterialCategoriesID == MaterialCategoryKey.PlateTypeId).Sum(p => p.TotalCost), 2);
        }
        
        /// <summary>
        /// The same piece-cost sum, restricted to the metal web category.
        /// </summary>
        private decimal CalcMetalWebTotalCostValue()
        {
            return Decimal.Round(_item.GetAllPieces().Where(p => p.MaterialCategoriesID == MaterialCategoryKey.MetalWebTypeId).Sum(p => p.TotalCost), 2);
        }

        /// <summary>
        /// Weight times quantity, with no rounding.
        /// </summary>
        private double CalcTotalWeight()
        {
            return _item.Weight * _item.TotalQuantity;
        }

        /// <summary>
        /// Fills the piece-based columns for items that provide item data. Quantities are always
        /// copied, and the rest is set only when a piece is present.
        /// </summary>
        private void SetItemDataProviderFields(IItemDataProvider itemDataProvider)
        {
            LengthConverter lengthConverter = new LengthConverter
            {
                ExternalUnits = "Small"
            };

            _calculatedQuantity = itemDataProvider.CalculatedQuantity;
            _wastageQuantity = itemDataProvider.WastageQuantity;

            if (itemDataProvider.Piece != null)
            {
                IValueConverter materialConverter = new MaterialCategoryNameConverter();
                // The category name comes from the category id the item manager finds for the
                // item, formatted by the material category name converter.
                _materialCategoryName = materialConverter.Convert(ItemManagerBC.GetMaterialCategoryId(itemDataProvider as Item), typeof(string), null, System.Globalization.CultureInfo.InvariantCulture) as string;

                // Stock-length materials get an actual-length cell and a length cell showing the
                // stock length. Other materials leave both null unless the composite branch below
                // sets length.
                if (_materialCostsApi.IsStockLengthMaterial(MaterialManagement.BusinessModel.DataModel.ToModel(itemDataProvider.Piece.Material)))
                {
                    _actualLength = new LazyLoadGridCell<double?,string>(itemDataProvider.Piece.ActualMeasurement, new ActualLengthConverter(), true, itemDataProvider);
                    _length = new LazyLoadGridCell<double?, string>(itemDataProvider.Piece.StockLength, lengthConverter);
                }

                // Composite items override the length cell. Those in the adjustable-column
                // application category show the piece's actual measurement, and other composites
                // show stock length.
                if (_item is CompositeItem && _item.ApplicationCategoryId == _modelCategories.AdjustableColumnApplicationCategoriesID)
                {
                    _length = new LazyLoadGridCell<double?, string>(itemDataProvider.Piece.ActualMeasurement, lengthConverter);
                }
                else if (_item is CompositeItem)
                {
                    _length = new LazyLoadGridCell<double?, string>(itemDataProvider.Piece.StockLength, lengthConverter);
                }
            }
        }

        /// <summary>
        /// Fills every component-only column. The early return covers calls on rows whose item is
        /// not a component item.
        /// </summary>
        private void SetComponentFields()
        {
            if (_componentItem == null)
            {
                return;
            }

            LengthConverter lengthConverter = new LengthConverter
            {
                ExternalUnits = "Small"
            };

        
            // Lists every production method except TrussComponent, which is included only when the
            // component's own product type is TrussComponent. The query is lazy and reads the
            // product type each time it is enumerated.
            _productionMethods = Enum.GetValues(typeof(ProductCategoryEnum)).Cast<ProductCategoryEnum>().Where(e => //Exclude the override enum value
                                                                      _componentItem.Component.ProductType == ProductCategoryEnum.TrussComponent ||
                                                                      !e.Equals(ProductCategoryEnum.TrussComponent));
            Component component = _componentItem.Component;
            
            IValueConverter angleConverter = new AngleConverter
            {
                ExternalUnits = "AngleSpecial"
            };

            this._calculatedQuantity = _componentItem.CalculatedQuantity;
            this._productionMethod = component.ProductionMethod;
            // The property name is captured before subscribing, so ComponentPropertyChanged
            // compares against a set name.
            _componentProductionMethodPropertyName = GetPropertyName(() => _componentItem.Component.ProductionMethod);
            _componentItem.Component.PropertyChanged += this.ComponentPropertyChanged;

            // The dimension cells below share the small-unit length converter. Rotation angle and
            // pitches use the angle converter instead.
            this._baseSpan = new LazyLoadGridCell<double?, string>(component.BaseSpan, lengthConverter);
            this._span = new LazyLoadGridCell<double?, string>(component.Span, lengthConverter);
            this._shippingLength = new LazyLoadGridCell<double?, string>(component.ShippingLength, lengthConverter);
            this._shippingHeight = new LazyLoadGridCell<double?, string>(component.ShippingHeight, lengthConverter);
            this._alternateLength = new LazyLoadGridCell<double?, string>(component.AlternateLength, lengthConverter);
            this._alternateHeight = new LazyLoadGridCell<double?, string>(component.AlternateHeight, lengthConverter);
            this._rotationAngle = new LazyLoadGridCell<double?, string>(component.RotationAngle, angleConverter);
            this._overallHeight = new LazyLoadGridCell<double?, string>(component.OverallHeight, lengthConverter);

            // Roof and floor components add pitch, overhang, heel height and joint counts. Other
            // components leave these cells and counts null.
            if (component is ComponentRoofFloor)
            {
                var crf = (ComponentRoofFloor)component;
                this._leftTopPitch = new LazyLoadGridCell<double?, string>(crf.LeftTopPitch, angleConverter);
                this._leftBottomPitch = new LazyLoadGridCell<double?, string>(crf.LeftBottomPitch, angleConverter);
                this._leftOverhang = new LazyLoadGridCell<double?, string>(crf.LeftOverhang, lengthConverter);
                this._rightOverhang = new LazyLoadGridCell<double?, string>(crf.RightOverhang, lengthConverter);
                this._leftHeelHeight = new LazyLoadGridCell<double?, string>(crf.LeftHeelHeight, lengthConverter);
                this._rightHeelHeight = new LazyLoadGridCell<double?, string>(crf.RightHeelHeight, lengthConverter);
                this._jointQty = crf.NumberOfJoints;
                this._setupJointQty = crf.NumberOfSetupJoints;
            }

            // Wall components add the display text for wall and fabrication type, the manual
            // member count and the bundle placement. Other components leave these unset.
            if (component is ComponentWall)
            {
                var cw = (ComponentWall)component;
                var converter = new EnumToDisplayConverter();
                this._wallFabricationType = converter.Convert(cw.WallFabricationType, typeof(string), typeof(WallFabricationType), CultureInfo.InvariantCulture) as string;
                this._wallType = converter.Convert(cw.WallType, typeof(string), typeof(WallType), CultureInfo.InvariantCulture) as string;
                this._manualMemberQty = cw.ManualMemberQty;
                this._bundleName = cw.BundleName;
                this._bundleRow = cw.BundleRow;
                this._bundlePosition = cw.BundlePosition;
            }

            // The length cell is made last, from the component's own length.
            this._length = new LazyLoadGridCell<double?, string>(component.Length, lengthConverter);
        }

        /// <summary>
        /// Recomputes _workUnits from the per-labor-type totals. When asked to, and only for
        /// component items, it first rebuilds those totals from the cost breakdowns.
        /// </summary>
        private void SumLaborTypeWorkUnits(Dictionary<string, decimal?> workUnitTotalsByLaborType, bool reCalculateWorkUnitTotalsByLaborType)
        {
            // With a null or empty dictionary, it returns before _workUnits is touched, so the
            // previous sum stays. At construction that sum is still null.
            if (workUnitTotalsByLaborType == null || !workUnitTotalsByLaborType.Any())
            {
                return;
            }

            // Every existing key is reset to null, then the work units of each qualifying
            // breakdown are added under its labor type. Breakdowns whose labor type is not already
            // a key are dropped, and no keys are ever added.
            if (reCalculateWorkUnitTotalsByLaborType && _item is ComponentItem)
            {
                foreach (string key in workUnitTotalsByLaborType.Keys.ToList()) // had to run the for each on a ToList as I am changing the collection in the loop
                {
                    workUnitTotalsByLaborType[key] = null;
                }

                // Several breakdowns for the same labor type accumulate. A key whose labor type
                // has no qualifying breakdown ends up null rather than 0.
                foreach (ItemCostBreakdown cb in ((ComponentItem)_item).ItemCostBreakDowns)
                {
                    // Only breakdowns of the cost-and-work-unit or work-unit calculation type count toward work
                    // units.
                    if (cb.CalculationType != CalculationType.CostAndWorkUnit && cb.CalculationType != CalculationType.WorkUnit)
                    {
                        continue;
                    }
                    if (cb.LaborWorkTypesId != null)
                    {
                        // Formats the labor work type id as 32 hex digits without hyphens, which
                        // is the format the dictionary's keys are expected to use.
                        string key = cb.LaborWorkTypesId.Value.ToString("N");
                        if (workUnitTotalsByLaborType.ContainsKey(key))
                        {
                            if (workUnitTotalsByLaborType[key].HasValue)
                            {
                                workUnitTotalsByLaborType[key] = workUnitTotalsByLaborType[key] + cb.WorkUnits;
                            }
                            else
                            {
                                workUnitTotalsByLaborType[key] = cb.WorkUnits;
                            }
                        }
                    }
                }
            }

            // Null totals are skipped. For example, totals of 2, null and 3.5 give 5.5, and all
            // null gives null rather than 0.
            _workUnits = null;
            foreach (KeyValuePair<string, decimal?> workUnitTotalsForLaborType in workUnitTotalsByLaborType)
            {
                if (workUnitTotalsForLaborType.Value.HasValue)
                {
                    if (_workUnits.HasValue)
                    {
                        _workUnits = _workUnits + workUnitTotalsForLaborType.Value;
                    }
                    else
                    {
                        _workUnits = workUnitTotalsForLaborType.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Items that cannot supply an image decorator get an empty canvas, so the image cell
        /// always has a control to show.
        /// </summary>
        private Canvas CreateImage(Item item)
        {
            if (!(item is IImageDecorator))
            {
                return new Canvas();
            }

            return new TrussImageControl {ItemImage = (IImageDecorator)item};
        }
        
        #endregion
    }
}
