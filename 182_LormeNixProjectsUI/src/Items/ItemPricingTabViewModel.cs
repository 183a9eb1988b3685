/*
 * Backs the pricing tab for one item: the user can pick a labor cost scheme and a material cost
 * category, and can edit or delete single cost breakdown rows. Each choice re-costs the item
 * through the controller's pricing engine or the price service. The constructor takes a cloned
 * item, its structure and its facility from the controller. It builds the grouped breakdown view,
 * fills the material category list and subscribes to pricing, data and model-sync events scoped to
 * this shell and item; Cleanup must run to drop those subscriptions and dispose the audit manager.
 * The labor scheme list is loaded only on first activation. A selection change runs in two steps:
 * a CurrentChanging handler asks the user to confirm and runs a manual audit, cancelling on
 * refusal, and a CurrentChanged handler then re-costs and publishes PricingChangedEvent, which
 * this class also receives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessManagers;
using ProjectsAssociatesProvider = LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using DataChangedEvent = LormeNix.Common.UI.Events.DataChangedEvent;
using DataChangedEventArgs = LormeNix.Common.UI.Events.DataChangedEventArgs;
using MaterialService = LormeNix.Admin.UI.Services.MaterialService;

namespace LormeNix.Projects.UI.Items
{
    // View model bound to ItemPricingTab. Aggregates the item's material cost and labor cost
    // with their cost details.
    public class ItemPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider, ICleanupable
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly IManualAudit _manualAudit;
        private readonly AuditManager _auditManager;
        private readonly IProductItemStructuresService _productItemStructuresService;
        private readonly PriceService _priceService;
        /// <summary>
        /// Cloned selected entity taken from the controller in the constructor; every pricing call
        /// in this class works on this copy.
        /// </summary>
        private readonly Item _item;
        /// <summary>
        /// The same object as _item when it is a ComponentItem, otherwise null, which hides the
        /// component geometry.
        /// </summary>
        private readonly ComponentItem _componentItem;
        private readonly Facility _facility;
        /// <summary>
        /// Source is replaced whenever the breakdown is recomputed; the grouping set in the
        /// constructor stays on the view source, so each new list shows grouped too.
        /// </summary>
        private readonly CollectionViewSource _itemCostBreakdownCollectionViewSource;
        /// <summary>
        /// The three tokens are kept only so Cleanup can unsubscribe each event explicitly.
        /// </summary>
        private readonly SubscriptionToken _pricingChangedToken;
        private readonly SubscriptionToken _dataChangedToken;
        private readonly SubscriptionToken _modelSyncToken;
        private readonly IMaterialCostsApi _materialCostsApi;

        /// <summary>
        /// Built once in SelectMaterialCostCategory over _materialCostCategoryList, and wired to
        /// the changing/changed handlers there.
        /// </summary>
        private ListCollectionView _materialCostCategories;
              
        /// <summary>
        /// Wraps the item for the audit manager; its properties are set just before a manual audit
        /// so the audit records the change, and edit/delete descriptions are cleared again right
        /// after.
        /// </summary>
        private readonly PricingWrapper _auditPricing;
        private ListCollectionView _laborCostSchemes;
        private IdValuePair _selectedLaborCostScheme;
        private MaterialCostSchemeHandle _selectedMaterialCostCategory;
        /// <summary>
        /// Ensures the labor scheme list is built only on the first activation; the labor change
        /// handlers also ignore events until it is set.
        /// </summary>
        private bool _hasBeenActivated;
        /// <summary>
        /// Shared by the labor and material handlers: each CurrentChanging handler clears it, then
        /// sets it to e.IsCancelable unless recosting is in progress, and the CurrentChanged
        /// handlers only re-cost while it is true.
        /// </summary>
        private bool _isSchemeChangeCancelable;
        /// <summary>
        /// True only while RecalcPricing resets the selections, so any CurrentChanging raised
        /// meanwhile skips the confirmation and audit and leaves _isSchemeChangeCancelable false.
        /// </summary>
        private bool _isSchemeChangedByRecosting;
        private Structure _structure;
        private readonly DelegateCommand _laborCostSchemeRefreshCommand;
        private readonly DelegateCommand _materialCostCategoryRefreshCommand;
        private readonly DelegateCommand<ItemCostBreakdown> _editCostCalculationCommand;
        private readonly DelegateCommand<ItemCostBreakdown> _deleteCostCalculationCommand;
        /// <summary>
        /// Backs MaterialCostCategories and is also searched by RecalcPricing and
        /// ResolveAssociateName by MaterialCostCategoryId.
        /// </summary>
        private List<MaterialCostSchemeHandle> _materialCostCategoryList = new List<MaterialCostSchemeHandle>();
        /// <summary>
        /// CanExecute value for both edit and delete commands; starts true and is only reassigned
        /// in LaborCostSchemeRefresh.
        /// </summary>
        private bool _canEditOrDeleteCostCalculations = true;

        #endregion

        #region Constructors

        /// <summary>
        /// The item, structure and facility are read from the controller here, so the controller
        /// must already hold a selected Item and a cloned order transaction containing that item's
        /// structure.
        /// </summary>
        public ItemPricingTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService,
            PricingDetailsTableViewModel pricingDetailsTableViewModel, AuditManager auditManager, PriceService priceService,
            IProductItemStructuresService productItemStructuresService, FacilityManagerBC facilityManagerBC, MaterialService materialService,
            Guid shellId, IManualAudit manualAudit, IMaterialCostsApi materialCostsApi)
            : base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
        {
            if (auditManager == null) { throw new ArgumentNullException("auditManager"); }

            _hasBeenActivated = false;
            _eventAggregator = eventAggregator;
            _controller = controller;
            _auditManager = auditManager;
            // Lets audit records show scheme and category names instead of ids through
            // ResolveAssociateName; Cleanup resets it to null.
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveAssociateName;
            pricingDetailsTableViewModel.AuditManager = _auditManager;
            _priceService = priceService;
            _productItemStructuresService = productItemStructuresService;
            _manualAudit = manualAudit;
            _materialCostsApi = materialCostsApi;

            _editCostCalculationCommand = new DelegateCommand<ItemCostBreakdown>(EditCostCalculation,
                x => _canEditOrDeleteCostCalculations);
            _deleteCostCalculationCommand = new DelegateCommand<ItemCostBreakdown>(DeleteCostCalculation,
                x => _canEditOrDeleteCostCalculations);

            _laborCostSchemeRefreshCommand = new DelegateCommand(LaborCostSchemeRefresh);
            _materialCostCategoryRefreshCommand = new DelegateCommand(MaterialCostCategoryRefresh);
            // Prism subscriptions with keepSubscriberReferenceAlive false hold this view model
            // weakly; the filters run on each publish and pass only events for this shell.
            _pricingChangedToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(RecalcPricing,
                ThreadOption.UIThread, false, args => args.ShellId == _controller.ShellId);
            // The filter compares the event data to _item by reference at publish time, so only
            // changes to this exact cloned item refresh the component binding.
            _dataChangedToken = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(HandleDataChanged,
                ThreadOption.UIThread, false, args => args.ShellId == _controller.ShellId && _item == args.Data);
            // Reacts only to model syncs of the structure that owns this item.
            _modelSyncToken = _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Subscribe(HandleModelSync,
                                                ThreadOption.UIThread, false, args => args.StructureId == _item.StructureId);

            _item = (Item)_controller.ClonedSelectedEntity;
            _componentItem = _item as ComponentItem;
            // First throws InvalidOperationException if the cloned order transaction has no
            // structure with the item's StructureId.
            _structure = _controller.ClonedCurrentOrderTransaction.Structures.First(x => x.StructureId == _item.StructureId);
            _facility = facilityManagerBC.Get(_structure.ManufacturingFacilityId);
            // The wrapper gets the facility id, so the facility must be resolved before it is
            // created.
            _auditPricing = new PricingWrapper(_item, _facility.Id);

            _itemCostBreakdownCollectionViewSource = new CollectionViewSource
            {
                Source = ItemManagerBC.GetItemCostBreakDowns(_item)
            };
            // Breakdown rows are grouped by labor cost category name in the view.
            _itemCostBreakdownCollectionViewSource.GroupDescriptions.Add(new PropertyGroupDescription("LaborCostCategoryName")); 

            // Runs last because it needs _item, _structure and _facility set above.
            SelectMaterialCostCategory(materialService);
        }

        #endregion

        #region IHistoryRecordsContainerProvider implementation

        /// <summary>
        /// Reads and writes the controller's flag for the current level rather than keeping its own
        /// state.
        /// </summary>
        public override bool HasChanges
        {
            get { return _controller.CurrentLevelHasChanges; }
            set { _controller.CurrentLevelHasChanges = value; }
        }
        public IHistoryRecordsContainer Container
        {
            // The audit manager doubles as the history records container shown for this tab.
            get { return _auditManager; }
        }

        #endregion

        #region Properties

        public PricingWrapper AuditPricing
        {
            get { return _auditPricing; }
        }

        public ComponentItem ComponentItem
        {
            get { return _componentItem; }
        }

        public ICollectionView ItemCostBreakdownCollect
        {
            get { return _itemCostBreakdownCollectionViewSource.View; }
        }
        
        /// <summary>
        /// Checked again on every read against the item's manufacturing facility; nothing is
        /// cached, so a change in privileges shows up on the next binding refresh.
        /// </summary>
        public bool HasCostEditPermission
        {
            get
            {
                return
                    ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditItemPrice, _facility).HasFlag(
                        Privilege.Execute);
            }
        }

        public bool IsCostFieldsEnabled
        {
            get
            {
                return
                    ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.CostingFields, _facility).HasFlag
                        (Privilege.Execute);
            }
        }

        /// <summary>
        /// Visibility needs only Read on the costing fields, while IsCostFieldsEnabled needs
        /// Execute, so a read-only user sees the fields disabled.
        /// </summary>
        public Visibility CostFieldsVisibility
        {
            get
            {
                return
                    ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.CostingFields, _facility).HasFlag(
                        Privilege.Read) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
               
        /// <summary>
        /// Stays null until the first activation builds it in OnIsActiveChanged.
        /// </summary>
        public ListCollectionView LaborCostSchemes
        {
            get { return _laborCostSchemes; }
            private set { SetObject(ref _laborCostSchemes, value, () => LaborCostSchemes); }
        }

        public IdValuePair SelectedLaborCostScheme
        {
            get { return _selectedLaborCostScheme; }
            set { SetObject(ref _selectedLaborCostScheme, value, () => SelectedLaborCostScheme); }
        }

        /// <summary>
        /// The backing view is assigned directly in SelectMaterialCostCategory, so there is no
        /// setter and no change notification.
        /// </summary>
        public ListCollectionView MaterialCostCategories
        {
            get { return _materialCostCategories; }            
        }

        public MaterialCostSchemeHandle SelectedMaterialCostCategory
        {
            get => _selectedMaterialCostCategory;
            set => SetObject(ref _selectedMaterialCostCategory, value, () => SelectedMaterialCostCategory);
        }

        public ICommand LaborCostSchemeRefreshCommand
        {
            get { return _laborCostSchemeRefreshCommand; }
        }

        public ICommand MaterialCostCategoryRefreshCommand
        {
            get { return _materialCostCategoryRefreshCommand; }
        }        

        public ICommand EditCostCalculationCommand
        {
            get { return _editCostCalculationCommand; }
        }

        public ICommand DeleteCostCalculationCommand
        {
            get { return _deleteCostCalculationCommand; }
        }

        public bool IsComponentItemGeometryVisible
        {
            // Combines the base IsVisible flag with the item being a ComponentItem.
            get { return IsVisible && ComponentItem is not null; }
        }

        #endregion 

        #region Methods

        #region ISecurityLogicModel implementation
        public object GetSecurityModel(object dataModel)
        {
            object result = dataModel;

            //if it's an Item, then the security logic should be with the Pricing instead
            if (dataModel is Item itemModel) { result = itemModel.Pricing; }

            // Any other data model is returned unchanged.
            return result;
        }
        #endregion

        #region cleanup

        public override void Cleanup()
        {
            // Base cleanup runs first, then the details table, then the subscriptions; the
            // resolver delegate is detached before the audit manager is disposed.
            base.Cleanup();

            PricingDetailsTableViewModel.Cleanup();

            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_dataChangedToken);
            _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Unsubscribe(_modelSyncToken);

            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
            _auditManager.Dispose();
        }

        #endregion

        
        /// <summary>
        /// Falls back to the first handle in the list when neither source yields a listed category;
        /// an empty list leaves the selection null.
        /// </summary>
        private void SelectMaterialCostCategory(MaterialService materialService)
        {
            // select the MaterialCostCategory of the Item to 1: Item.MaterialCostCategoryId (current value)
            // if null -> 2: the category of the Structure.MaterialCostSchemeId for the item
           
            _materialCostCategoryList = materialService.GetMaterialCostSchemes(_facility, true).ToList();

            // materialCostCategoryId holds the category id, while selectedMaterialCostCategoryId
            // holds the handle's own Id, which is what the view is positioned by.
            var materialCostCategoryId = default(Guid?);
            var selectedMaterialCostCategoryId = default(Guid?);

            if (_item.MaterialCostCategoryId.HasValue)
            {
                materialCostCategoryId = _item.MaterialCostCategoryId;
            }
            else if (_structure.MaterialCostSchemeId.HasValue)
            {
                var materialCostCategoryModel =
                    _controller.PricingEngine.GetMaterialCostCategoryForItem(_structure.MaterialCostSchemeId.Value, _item);
                if (materialCostCategoryModel is not null)
                {
                    materialCostCategoryId = materialCostCategoryModel.Id;
                }
            }

            // A category the service did not list is fetched with validation disabled and
            // appended, so the item's current value can still be shown; if the engine returns
            // null, nothing is added.
            if (materialCostCategoryId.HasValue && !_materialCostCategoryList.Any(x=> x.MaterialCostCategoryId == materialCostCategoryId.Value))
            {
                var disableValidation = true;
                var scheme = 
                    _controller.PricingEngine.GetMaterialCostSchemeFromMaterialCostCategoryId(_facility, 
                        materialCostCategoryId.Value, disableValidation);
                if (scheme is not null)
                {
                    _materialCostCategoryList.Add(scheme);
                }
            }
            
            // Maps the category id to its handle, e.g. an item category C missing from the service
            // list gets handle H with MaterialCostCategoryId C appended above, and H.Id is
            // selected here.
            if (materialCostCategoryId is not null)
            {
                var selected =
                    _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == materialCostCategoryId.Value);
                if (selected is not null)
                {
                    selectedMaterialCostCategoryId = selected.Id;
                }
            }            
            
            if (selectedMaterialCostCategoryId is null)
            {
                var firstSelected = _materialCostCategoryList.FirstOrDefault();                
                if (firstSelected is not null)
                    selectedMaterialCostCategoryId = firstSelected.Id;
            }

            // Current item and SelectedMaterialCostCategory are set before the handlers are
            // attached, so the initial selection raises no confirmation, audit or re-cost.
            _materialCostCategories = new ListCollectionView(_materialCostCategoryList);
            var selectedMaterialCCHandle = _materialCostCategoryList.FirstOrDefault(mcc => mcc.Id == selectedMaterialCostCategoryId);
            _materialCostCategories.MoveCurrentTo(selectedMaterialCCHandle);
            SelectedMaterialCostCategory = selectedMaterialCCHandle;
            _materialCostCategories.CurrentChanging += MaterialCostCategoriesCurrentChanging;
            _materialCostCategories.CurrentChanged += MaterialCostCategoriesCurrentChanged;
        }    

        /// <summary>
        /// Does nothing before the labor list exists, when nothing is current, or without an item
        /// and order transaction.
        /// </summary>
        private void LaborCostSchemeRefresh()
        {
            if (_laborCostSchemes.CurrentItem is not null && _item is not null && OrderTransaction is not null)
            {
                // The blank entry yields a null scheme, which is passed on to the pricing engine
                // as is.
                var laborCostScheme = GetLaborCostScheme((IdValuePair)_laborCostSchemes.CurrentItem);

                // The engine's returned breakdowns become the new view source as a materialized
                // list.
                _itemCostBreakdownCollectionViewSource.Source = _controller.PricingEngine.
                    UpdatePricingForChangingLaborCostSchemeAtItem(_item, OrderTransaction, laborCostScheme).ToList(); 

                //getting the IsSuppressed value for Item_Edit_ItemCost feature flag and updating the private boolean _canEditOrDeleteCostCalculations.
                _canEditOrDeleteCostCalculations = _controller.GetIsSuppressed(default(Guid?), FeatureSuppressionTypes.Item_EditItemCost,
                    FeatureSuppressionLevel.Organization);
                // Both commands share one CanExecute value, so each is told to requery after it
                // changes.
                _deleteCostCalculationCommand.RaiseCanExecuteChanged();
                _editCostCalculationCommand.RaiseCanExecuteChanged();

                OnPropertyChanged("ItemCostBreakdownCollect");
                // Announces the new pricing; RecalcPricing here then marks the level as changed
                // because the sender is this view model type.
                _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, _item.Id, _controller.ShellId));
            }
        }

        /// <summary>
        /// Returns null for a null pair or the Guid.Empty blank entry; otherwise it loads the
        /// scheme by id through the labor cost scheme manager.
        /// </summary>
        private LaborCostScheme GetLaborCostScheme(IdValuePair idValuePair)
        {
            LaborCostScheme newLaborCostScheme = null;

            if (idValuePair is not null && idValuePair.Id != Guid.Empty)
            {
                var laborCostSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>();
                newLaborCostScheme = laborCostSchemeManagerBC.RefreshLaborCostScheme(idValuePair.Id);
            }

            return newLaborCostScheme;
        }

        /// <summary>
        /// Replays the changed handler for the current category, so it only re-costs when the last
        /// CurrentChanging left _isSchemeChangeCancelable true.
        /// </summary>
        private void MaterialCostCategoryRefresh()
        {
            MaterialCostCategoriesCurrentChanged(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// The description is set only for the duration of the audit; if the audit is not
        /// successful nothing is removed or published.
        /// </summary>
        private void DeleteCostCalculation(ItemCostBreakdown itemCostBreakdown)
        {
            if (itemCostBreakdown is not null)
            {
                _auditPricing.DeleteCostCalculation = string.Format("{0}: {1}",
                    Resource.Pricing_DeleteCostCalculationPropertyName, itemCostBreakdown.Description);
                var auditSuccessful = _manualAudit.PerformManualAudit(_auditManager);
                _auditPricing.DeleteCostCalculation = null;

                if (auditSuccessful)
                {
                    _controller.PricingEngine.CalculatePricingWithUserRemovedItemCostBreakdown(_item, OrderTransaction, 
                        itemCostBreakdown);

                    _eventAggregator.GetEvent<DataChangedEvent>()
                        .Publish(new DataChangedEventArgs(this, _item, _controller.ShellId));
                    _eventAggregator.GetEvent<PricingChangedEvent>()
                        .Publish(new PricingChangedEventArgs(this, _item.Id, _controller.ShellId));
                }
            }
        }

        /// <summary>
        /// The audit runs before the dialog, so a refused audit never opens the editor.
        /// </summary>
        private void EditCostCalculation(ItemCostBreakdown itemCostBreakdown)
        {
            if (itemCostBreakdown is not null)
            {
                _auditPricing.EditCostCalculation = string.Format("{0}: {1}",
                    Resource.Pricing_EditCostCalculationPropertyName, itemCostBreakdown.Description);
                var auditSuccessful = _manualAudit.PerformManualAudit(_auditManager);
                _auditPricing.EditCostCalculation = null;

                if (auditSuccessful)
                {
                    // unitCost and workUnits start from the row and are passed by ref, so the
                    // dialog returns the user's values through them.
                    decimal unitCost = itemCostBreakdown.UnitCost;
                    decimal workUnits = itemCostBreakdown.WorkUnits;
                    var edited = _productItemStructuresService.ShowEditLaborCostCalculationDialog(itemCostBreakdown,
                        ref unitCost, ref workUnits);
                    // Pricing is recalculated and events published only when the dialog reports an
                    // edit.
                    if (edited)
                    {
                        _controller.PricingEngine.CalculatePricingWithUserEditedItemCostBreakdown(_item, OrderTransaction,
                                itemCostBreakdown, unitCost, workUnits);
                        
                        _eventAggregator.GetEvent<DataChangedEvent>()
                            .Publish(new DataChangedEventArgs(this, _item, _controller.ShellId));
                        _eventAggregator.GetEvent<PricingChangedEvent>()
                            .Publish(new PricingChangedEventArgs(this, _item.Id, _controller.ShellId));
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while the tab is inactive; the sender type decides between resyncing selections
        /// and only flagging changes.
        /// </summary>
        private void RecalcPricing(PricingChangedEventArgs eventArgs)
        {
            if (IsActive)
            {
                if (eventArgs.Sender is PriceService)
                {
                    // Raised while the selections are reset, so the CurrentChanging handlers skip
                    // prompts and audits and no re-cost follows.
                    _isSchemeChangedByRecosting = true;

                    // The scheme id comes from ComponentItem, IndividualItem or CompositeItem; for
                    // any other item type it stays null and no list entry matches.
                    Guid? laborCostSchemeId = ComponentItem?.LaborCostSchemeId;
                    if (_item is IndividualItem)
                    {
                        laborCostSchemeId = ((IndividualItem) _item).LaborCostSchemeId;
                    }
                    else if (_item is CompositeItem)
                    {
                        laborCostSchemeId = ((CompositeItem)_item).LaborCostSchemeId;
                    }
                    // Uses _laborCostSchemes, so this path needs the tab to have been activated
                    // once.
                    SelectedLaborCostScheme =
                        _laborCostSchemes.Cast<IdValuePair>()
                            .FirstOrDefault(lcs => lcs.Id == laborCostSchemeId);

                    // Picks the handle whose category matches the item's recosted category; null
                    // if none matches.
                    SelectedMaterialCostCategory =
                        _materialCostCategoryList.FirstOrDefault(mcs =>
                            mcs.MaterialCostCategoryId == _item.MaterialCostCategoryId);

                    _isSchemeChangedByRecosting = false;

                    // Breakdown rows are reloaded from the recosted item rather than taken from
                    // the event.
                    _itemCostBreakdownCollectionViewSource.Source =
                        ItemManagerBC.GetItemCostBreakDownCollection(_item);
                        
                    OnPropertyChanged("ItemCostBreakdownCollect");
                }
                else if (eventArgs.Sender is ItemPricingTabViewModel)
                {
                    // Pricing changed by this tab, or another instance of it in the same shell,
                    // marks the current level dirty.
                    HasChanges = true;
                }
            }
        }

        protected override void OnIsActiveChanged(EventArgs e)
        {
            // this is used to initialize the current selected value for the combo box
            if (IsActive && !_hasBeenActivated)
            {
                // Only labor cost schemes are requested, scoped to the item's facility.
                var types = new[] { typeof(LaborCostScheme) };
                var parameter = new ItemAssociatesParameter
                {
                    BusinessLevelParameter = new BusinessLevelAssociatesParameter
                    {
                        FacilityId = _facility.Id,
                    },
                };
                var supplyAssociates = ProjectsAssociatesProvider.AssociatesProvider.GetAssociates(types, parameter);

                var laborCostSchemeIdValues = new List<IdValuePair>();
                foreach (var keyValuePair in supplyAssociates)
                {
                    if (keyValuePair.Key == typeof(LaborCostScheme))
                    {
                        // A blank entry with Guid.Empty goes first so no scheme can be chosen;
                        // ResolveAssociateName shows it as the none text.
                        laborCostSchemeIdValues.Add(new IdValuePair(Guid.Empty, string.Empty));
                        laborCostSchemeIdValues.AddRange(keyValuePair.Value as IEnumerable<IdValuePair>);

                        LaborCostSchemes = new ListCollectionView(laborCostSchemeIdValues);
                        Guid? laborCostSchemeId = ComponentItem?.LaborCostSchemeId;

                        if (_item is IndividualItem)
                        {
                            laborCostSchemeId = ((IndividualItem) _item).LaborCostSchemeId;
                        }
                        else if (_item is CompositeItem)
                        {
                            laborCostSchemeId = ((CompositeItem)_item).LaborCostSchemeId;
                        }

                        // When the item has no scheme id, no entry matches and the view gets no
                        // current item.
                        var selectedScheme = laborCostSchemeIdValues.FirstOrDefault(lcs => lcs.Id == laborCostSchemeId);

                        _laborCostSchemes.MoveCurrentTo(selectedScheme);
                        SelectedLaborCostScheme = selectedScheme;

                        // Handlers are attached after the initial MoveCurrentTo, so loading the
                        // list raises no confirmation or re-cost.
                        _laborCostSchemes.CurrentChanging += LaborCostSchemesCurrentChanging;
                        _laborCostSchemes.CurrentChanged += LaborCostSchemesCurrentChanged;
                    }
                }

                _hasBeenActivated = true;
            }

            // Runs after the one-time setup so the base sees a populated scheme list.
            base.OnIsActiveChanged(e);
        }

        private void HandleDataChanged(DataChangedEventArgs args)
        {
            ComponentItemDataChanged();
        }

        private void HandleModelSync(StructureSyncedWithModelEventArgs eventArgs)
        {
            ComponentItemDataChanged();
        }

        /// <summary>
        /// Both data changes and model syncs only re-raise ComponentItem so bindings to the
        /// component's data refresh.
        /// </summary>
        private void ComponentItemDataChanged()
        {
            OnPropertyChanged(() => ComponentItem);
        }

        private void LaborCostSchemesCurrentChanged(object sender, EventArgs e)
        {
            // Re-costs only after activation and only when the preceding CurrentChanging left the
            // change cancelable and did not cancel it.
            if (_hasBeenActivated && _isSchemeChangeCancelable)
            {
                LaborCostSchemeRefresh();
            }
        }

        /// <summary>
        /// Clearing the flag first means a recosting-driven or non-cancelable move never triggers
        /// LaborCostSchemeRefresh.
        /// </summary>
        private void LaborCostSchemesCurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            _isSchemeChangeCancelable = false;

            if (!_isSchemeChangedByRecosting)
            {
                if (_hasBeenActivated && e.IsCancelable)
                {
                    // Decides which confirmation text is shown: one text warns about manual labor
                    // cost changes, the other is the plain apply text.
                    var hasManualLaborCostingChange = ItemBC.DoesItemHaveManualLaborCostChange(_item);
                    var confirmMessage = string.Empty;
                    if (hasManualLaborCostingChange)
                    {
                        confirmMessage = Resource.ComponentItem_ApplyCostScheme_ManualCostChange;
                    }
                    else
                    {
                        confirmMessage = Resource.ComponentItem_ApplyCostScheme;
                    }

                    // _selectedLaborCostScheme holds the scheme being chosen; a scheme with no
                    // labor cost categories is rejected with an error before the user is asked
                    // anything.
                    if (_selectedLaborCostScheme is not null)
                    {
                        LaborCostScheme selectedLaborCostScheme = GetLaborCostScheme(_selectedLaborCostScheme);
                        if (selectedLaborCostScheme is not null 
                            && !LaborCostSchemeBC.DoesLaborCostSchemeContainsLaborCostCategories(selectedLaborCostScheme))
                        {
                            MessageBoxEx.ShowErrorMessage(Resource.Recost_LaborCostScheme_Empty);
                            e.Cancel = true;
                            // On cancel the selection is put back to the view's current item,
                            // which has not moved yet.
                            SelectedLaborCostScheme = (IdValuePair)_laborCostSchemes.CurrentItem;
                        }
                    }
                    
                    if (!e.Cancel)
                    {
                        if (MessageBoxEx.ShowWarningMessage(confirmMessage) == MessageBoxEx.ResultValue.No)
                        {
                            e.Cancel = true;
                            SelectedLaborCostScheme = (IdValuePair)_laborCostSchemes.CurrentItem;
                        }
                    }

                    // The audit records the new scheme id; a failed audit cancels the move the
                    // same way a refusal does.
                    if (!e.Cancel && _selectedLaborCostScheme is not null)
                    {
                        _auditPricing.LaborCostSchemeId = _selectedLaborCostScheme.Id;

                        var auditSuccessful = _manualAudit.PerformManualAudit(_auditManager);

                        if (!auditSuccessful)
                        {
                            e.Cancel = true;
                            SelectedLaborCostScheme = (IdValuePair)_laborCostSchemes.CurrentItem;
                        }
                    }
                }
                // Also reached when the change was cancelled; WPF does not raise CurrentChanged
                // for a cancelled move, so the flag only matters for moves that go through.
                _isSchemeChangeCancelable = e.IsCancelable;
            }
        }
        private void MaterialCostCategoriesCurrentChanged(object sender, EventArgs e)
        {
            // Proceeds only when a category is current and the preceding CurrentChanging allowed
            // the change.
            if (_materialCostCategories.CurrentItem is not null && _isSchemeChangeCancelable)
            {
                var selectedMaterialCostCategoryId =
                    ((MaterialCostSchemeHandle)_materialCostCategories.CurrentItem).MaterialCostCategoryId;
                var materialCostCategory = _materialCostsApi.GetMaterialCostCategory(selectedMaterialCostCategoryId);

                if (_item is not null && OrderTransaction is not null)
                {
                    // the price is only updated when it is not locked and the user may edit the material cost category
                    var materialCostCategoryPrivilege =
                        ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditMaterialCostCategory, _facility);
                    // Locked prices, or a user without Execute on material cost categories, get a
                    // recost that leaves the price unchanged; otherwise the price is updated as
                    // well.
                    var recostMethod = OrderTransaction.IsPriceLocked || !materialCostCategoryPrivilege.HasFlag(Privilege.Execute) ?
                        RecostMethod.RecostWithoutUpdatingPrice : RecostMethod.RecostWithUpdatingPrice;

                    // The item is passed as a one-element array to the multi-item recost call.
                    _priceService.UpdatePricingForChangingMaterialCostCategoryAtItems(_controller.PricingEngine, new Item[] { _item },
                        OrderTransaction, materialCostCategory, recostMethod, null, null);

                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(
                        this, _item.Id, _controller.ShellId));
                }
            }
        }

        /// <summary>
        /// Unlike the labor handler, this one does not check _hasBeenActivated, because the
        /// material list and its handlers exist from construction.
        /// </summary>
        private void MaterialCostCategoriesCurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            _isSchemeChangeCancelable = false;

            if (!_isSchemeChangedByRecosting)
            {
                if (e.IsCancelable)
                {
                    // Decides which confirmation text is shown: one warns about manual material
                    // cost changes, the other is the plain apply text.
                    var hasManualLaborCostingChange = ItemBC.DoesItemHaveManualMaterialCostChange(_item);
                    var confirmMessage = string.Empty;
                    if (hasManualLaborCostingChange)
                    {
                        confirmMessage = Resource.Item_ApplyMaterialCostCategory_ManualCostChange;
                    }
                    else
                    {
                        confirmMessage = Resource.Item_ApplyMaterialCostCategory;
                    }

                    if (MessageBoxEx.ShowWarningMessage(confirmMessage) == MessageBoxEx.ResultValue.No)
                    {
                        e.Cancel = true;
                        SelectedMaterialCostCategory = (MaterialCostSchemeHandle)_materialCostCategories.CurrentItem;
                    }

                    if (!e.Cancel && _selectedMaterialCostCategory is not null)
                    {
                        // The audit records the chosen category id; refusal or a failed audit
                        // cancels the move and puts the selection back to the current item.
                        _auditPricing.MaterialCostCategoryId = _selectedMaterialCostCategory.MaterialCostCategoryId;

                        var auditSuccessful = _manualAudit.PerformManualAudit(_auditManager);

                        if (!auditSuccessful)
                        {
                            e.Cancel = true;
                            SelectedMaterialCostCategory = (MaterialCostSchemeHandle)_materialCostCategories.CurrentItem;
                        }
                    }
                }
                _isSchemeChangeCancelable = e.IsCancelable;
            }
        }

        /// <summary>
        /// Labor entries are searched first, then material categories by MaterialCostCategoryId; an
        /// unknown id gives null.
        /// </summary>
        private string ResolveAssociateName(Guid associateId)
        {
            var laborSource = _laborCostSchemes.SourceCollection.Cast<IdValuePair>().FirstOrDefault(l => l.Id == associateId);
            var materialSource = _materialCostCategoryList.FirstOrDefault(m => m.MaterialCostCategoryId == associateId);

            if (laborSource is not null)
            {
                // The blank Guid.Empty labor entry shows as the none text instead of its empty
                // value.
                if (laborSource.Id == Guid.Empty)
                {
                    return Resource.PriceSettingsSelection_None;
                }

                return laborSource.Value;
            }

            if (materialSource is not null)
            {
                return materialSource.Name;
            }

            return null;
        }

        #endregion
    }
}
