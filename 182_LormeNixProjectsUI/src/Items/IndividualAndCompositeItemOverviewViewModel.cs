/*
 * Drives an item overview screen for a single cloned item: its lengths, notes, formula, material
 * cost category and user-defined values. The constructor takes the item from the controller's
 * cloned selection, points the audit manager's resolvers at this instance and subscribes to
 * pricing-changed events for this item. It computes the visibility and permission flags, then
 * picks a material cost category, which loads the costs and stock lengths for the item's material.
 * Each user edit updates the piece and reprices through the price service and
 * PricingChangedCommand; most edits are first approved by a manual audit. Cleanup must run at the
 * end to unsubscribe, detach helpers and dispose the audit manager.
 */
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.UserDefinedValues;

using Prism.Commands;

using Prism.Events;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Items
{
    public sealed class IndividualAndCompositeItemOverviewViewModel : OverviewWithPricingViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        #region Fields and Constants
        /// <summary>
        /// Built once when the type is initialised, and used only to build the id array below. Each
        /// indexer lookup throws KeyNotFoundException if the map lacks that category type, which
        /// would make type initialisation fail.
        /// </summary>
        static readonly System.Collections.Generic.IDictionary<ApplicationCategoryType, LormeNix.Materials.ModelAccess.ApplicationCategoryHandle> _appCatMap = LormeNix.Materials.API.MaterialApi.MaterialLists.GetApplicationCategoryTypeMap();

        //Add application category types here to show specification fields
        static System.Guid[] _applicationCategoriesShowSpecificationFields =
        {
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.Chord].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.ChordCap].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.GeneralMiscellaneous].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.StudTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.TrussWallOverride].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.WallPanelTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.TrussMiscellaneous].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.FloorTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.GableTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.CommonTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.Jack].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.WallPanelFloorTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.FloorPanelTruss].Id,
            _appCatMap[LormeNix.Materials.Common.ApplicationCategoryType.OutlookersGableTruss].Id,
        };

        /// <summary>
        /// Collaborators supplied by the constructor; only the audit manager and the formula lookup
        /// view model are checked for null.
        /// </summary>
        readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        readonly ItemPricingDetailsUCViewModel _itemPricingDetailsUCViewModel;
        readonly ItemFormulaLookUpViewModel _formulaLookUpViewModel;
        readonly PriceService _priceService;
        readonly ICommonDialogService _commonDialogService;
        readonly IProductItemStructuresService _productItemStructuresService;
        readonly AuditManager _auditManager;
        readonly ManagementUserSettings _userSettings;
        readonly IManualAudit _manualAudit;

        /// <summary>
        /// Maps the display text of each stock length, in the current small length unit, to its
        /// float value. It is rebuilt by GetCostListAndStockLengthListForSelectedItem and read when
        /// a stock length is chosen, matched or rounded.
        /// </summary>
        readonly Dictionary<string, float> _stockLengthDictionary = new Dictionary<string, float>();
        readonly DelegateCommand _resetItemFormulaCommand;
        readonly DelegateCommand _refreshItemFormulaCommand;
        readonly DelegateCommand _editItemFormulaCommand;
        readonly DelegateCommand _materialCostCategoryRefreshCommand;
        readonly DelegateCommand _modifyItemCommand;
        readonly DelegateCommand<float?> _actualLengthChangedCommand;
        readonly DelegateCommand<string> _stockLengthChangedCommand;
        readonly DelegateCommand _roundToStockLengthChangedCommand;
        readonly DelegateCommand _alternateLengthChangedCommand;
        /// <summary>
        /// Resolved from the mapper singleton when the instance is created; the constructor uses it
        /// for the stock-length material check.
        /// </summary>
        readonly ItemManagerBC _itemMBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

        List<MaterialCostSchemeHandle> _materialCostCategoryList = new List<MaterialCostSchemeHandle>();
        bool _importPatternIncludesBOMNotes;
        /// <summary>
        /// Bound list of the stock length display texts; it is replaced, never edited in place,
        /// whenever stock-length costs are loaded.
        /// </summary>
        ListCollectionView _stockLengthListView;
        float _actualMeasurement;
        /// <summary>
        /// Fixed in the constructor: true only for individual or aggregate items whose material the
        /// item manager reports as stock-length material.
        /// </summary>
        readonly bool _isStockLengthVisible;
        List<MaterialCost> _materialCostList;
        IList<MaterialCost> _materialCostsForSelectedMaterial;

        /// <summary>
        /// Fixed in the constructor from framing references, BOM status, price edit rights and the
        /// modify privilege.
        /// </summary>
        readonly bool _enableModifyMode;

        readonly Item _item;
        /// <summary>
        /// Audit view of the item; audit records for item edits are written against it, and action
        /// properties such as ResetFormula are set on it only for the length of one audit.
        /// </summary>
        readonly ItemWrapper _auditItem;
        readonly Facility _facility;
        readonly IndividualItem _individualItem;
        readonly AggregateItem _aggregateItem;
        readonly IItemDataProvider _itemDataProvider;
        string _materialCategoryName;
        string _applicationCategoryName;
        readonly DelegateCommand _refreshUserDefinedValuesCommand;
        readonly bool _isModifyButtonVisible;
        readonly bool _isSpecialOrderFlagModifiable;

        readonly ListCollectionView _materialCostCategories;
        MaterialCostSchemeHandle _selectedMaterialCostCategory;
        readonly SubscriptionToken _pricingChangedEventToken;
        readonly UserDefinedValuesHelper _userDefinedValuesHelper;
        readonly IMaterialCostsApi _materialCostsApi;
        /// <summary>
        /// Remembers whether the last CurrentChanging on the category view was cancelable.
        /// CurrentChanged reprices only when it was; it starts false.
        /// </summary>
        bool _isMaterialCostCategoryChangeCancelable;
        bool _showNameSuffixField;
        private readonly bool _showSpecificationFields;
        readonly Structure _structure;

        #endregion

        #region Constructors

        /// <summary>
        /// The statements depend on each other's order: _item must be set before the facility,
        /// structure and flags are derived from it, and the category list must exist before
        /// SelectMaterialCostCategory runs.
        /// </summary>
        public IndividualAndCompositeItemOverviewViewModel(IEventAggregator eventAggregator, IProjectsController controller,
            IStructureService structureService, ItemFormulaLookUpViewModel formulaLookUpViewModel,
            ItemPricingDetailsUCViewModel itemPricingDetailsUCViewModel, PriceService priceService, BusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            ICommonDialogService commonDialogService, IProductItemStructuresService productItemStructuresService,
            LormeNix.Admin.UI.Services.MaterialService materialService,
            AuditManager auditManager,
            ManagementUserSettings userSettings, IManualAudit manualAudit,
            UserDefinedValuesHelper userDefinedValuesHelper,
            IMaterialCostsApi materialCostsApi)
            : base(eventAggregator, controller, structureService)
        {
            _auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            _formulaLookUpViewModel = formulaLookUpViewModel ?? throw new ArgumentNullException(nameof(formulaLookUpViewModel));
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _itemPricingDetailsUCViewModel = itemPricingDetailsUCViewModel;
            _priceService = priceService;
            // Both resolvers capture this instance; Cleanup sets them back to null. The facility
            // delegate reads _facility when it is called, so it depends on the assignment made
            // further down.
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveAssociateName;
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = () => _facility.Id;
            _userSettings = userSettings;
            _manualAudit = manualAudit;
            // Picks the structure in the cloned order transaction whose id matches the pricing
            // view model's item; First throws if there is none.
            _structure = controller.ClonedCurrentOrderTransaction.Structures.First(x => x.StructureId == itemPricingDetailsUCViewModel.Item.StructureId);
            _materialCostsApi = materialCostsApi;

            _commonDialogService = commonDialogService;
            _productItemStructuresService = productItemStructuresService;
            // The handler runs on the UI thread and is held weakly (keepSubscriberReferenceAlive
            // is false). The filter passes only events for this shell and this item's id,
            // including the ones this instance publishes itself after a category change.
            _pricingChangedEventToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(args => OnPricingChanged(args), ThreadOption.UIThread, false,
                args => args.ShellId == _controller.ShellId && Item != null && Item.Id == args.EntityId);
            _actualLengthChangedCommand = new DelegateCommand<float?>(OnActualLengthChanged);
            // The three formula commands are enabled only while the item has a FormulaId;
            // OnItemFormulaChanged asks them to re-check.
            _resetItemFormulaCommand = new DelegateCommand(OnResetItemFormula, CanHandleFormula);
            _refreshItemFormulaCommand = new DelegateCommand(OnRefreshItemFormula, CanHandleFormula);
            _editItemFormulaCommand = new DelegateCommand(OnEditItemFormula, CanHandleFormula);
            _modifyItemCommand = new DelegateCommand(OnModifyItem);
            _roundToStockLengthChangedCommand = new DelegateCommand(OnRoundedToStockLengthChanged);
            _alternateLengthChangedCommand = new DelegateCommand(RefreshCostingOnAlternateLengthChange);
            _stockLengthChangedCommand = new DelegateCommand<string>(OnStockLengthChanged);
            _materialCostCategoryRefreshCommand = new DelegateCommand(MaterialCostCategoryRefresh);
            _refreshUserDefinedValuesCommand = new DelegateCommand(RefreshUserDefinedValues);
            // A direct cast, so a selected entity that is not an Item throws InvalidCastException
            // here.
            _item = (Item)_controller.ClonedSelectedEntity;
            //Determine if certain fields will show on item color according to application category
            if (_item.ApplicationCategoryId != null)
            {
                // The nullable id is cast only after the null check above, so this cast cannot
                // fail.
                _showSpecificationFields = _applicationCategoriesShowSpecificationFields.Contains((Guid)_item.ApplicationCategoryId);
            }
            // Each field is null when the item is not of that type; StockLength reads and writes
            // through whichever one is set.
            _individualItem = _item as IndividualItem;
            _aggregateItem = _item as AggregateItem;
            // Null when the item does not provide piece data; the property-changed handlers are
            // attached only when it is set.
            _itemDataProvider = Item as IItemDataProvider;
            _facility = _businessOrganizationConfigurationService.GetFacility(Item.GetOrderTransactionFromChild());

            var structure = ItemManagerBC.GetStructureByItem(_item);
            var structureMBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            // Jobnumber must be refreshed or overriden when the audit record is written for item overview screen.
            structureMBC.UpdateJobNumber(structure, null);
            // The wrapper carries the facility id and the structure's audit description, so audit
            // records written through _auditManager name this item and its structure.
            _auditItem = new ItemWrapper(_item, _facility.Id, structure.AuditDescription);

            _item.StructureAuditDescription = structure.AuditDescription;
            AddPropertyChangedHandlers();
            InitializeCategoryNames();

            // Only individual or aggregate items can show the stock length field, and only when
            // their material is stock-length material.
            if (IndividualItem != null || _aggregateItem != null)
            {
                if (_itemMBC.IsStockLengthMaterial(_item))
                {
                    // Stocked product can be edited by a user in the item overview (not on a per need reqirements)
                    _isStockLengthVisible = true;
                }
                else
                {
                    _isStockLengthVisible = false;
                }
            }
            else
            {
                _isStockLengthVisible = false;
            }

            // Modify mode needs no framing model references (a null list counts as none) and a
            // non-BOM item. Example: an item with one framing reference is never modifiable,
            // whatever the user's privileges.
            _enableModifyMode = Item != null && (Item.FramingModelReferences == null || Item.FramingModelReferences.Any() == false) && Item.IsBOMItem == false;
            // It also needs the price to be editable and the execute privilege for modifying items
            // at this facility.
            _enableModifyMode = _enableModifyMode && _itemPricingDetailsUCViewModel.CanEditPrice && HasPrivilegeToExecute();

            // The button is hidden for user-defined composites, aggregates in an aggregate set,
            // any AggregateItem and BOM items. This is computed apart from _enableModifyMode, so
            // the button can be visible while modify mode is off.
            if (!(Item is CompositeItem compositeItem && compositeItem.CompositePiece.Material is IUserdefinedComposite) &&
                !(Item is IAggregateItem andItem && andItem.AggregateSetId.HasValue) &&
                !(Item is AggregateItem) &&
                !Item.IsBOMItem)
            {
                _isModifyButtonVisible = true;
            }
            else
            {
                _isModifyButtonVisible = false;
            }

            _isSpecialOrderFlagModifiable = AddedItemModel.CanModifySpecialOrderFlag(IndividualItem);

            // The formula lookup gets the same manual audit, audit manager and item wrapper, so
            // its formula changes are audited against this item. The handler ignores the event
            // arguments and always passes Item.
            _formulaLookUpViewModel.Initialize(Item);
            _formulaLookUpViewModel.SetAuditTrackingForItem(manualAudit, auditManager, _auditItem);
            _formulaLookUpViewModel.ItemFormulaChanged += (a, b) => OnItemFormulaChanged(Item);
            _userDefinedValuesHelper = userDefinedValuesHelper;
            // The helper must be updated to audit the currect audit manager. This is required because there is a new isolated container for every call to OpenShellContent
            // in ApplicationViewModel. The UDVs, however, are retrieved once in IntializeRoutedServices in the same way any other IoC registered services are. The original OverviewViewModel
            // base class asumed the audit manager would never change because each IndividualAndCompositeItemOverviewViewModel would be tied to its creating ApplicationViewModel.
            _userDefinedValuesHelper.AuditManager = _auditManager;
            // Loads the user-defined values only after the helper's audit manager has been
            // replaced, so their edits are audited by this screen.
            RefreshUserDefinedValues();
            var facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
            // Cost schemes come from the structure's manufacturing facility, which can differ from
            // _facility, the facility of the order transaction.
            var manufacturingFacility = facilityManagerBC.Get(_structure.ManufacturingFacilityId);
            _materialCostCategoryList = materialService.GetMaterialCostSchemes(manufacturingFacility, true).ToList();
            _materialCostCategories = new ListCollectionView(_materialCostCategoryList);
            // The initial selection is made before the CurrentChanging and CurrentChanged handlers
            // are attached, so it neither asks the user nor reprices.
            SelectMaterialCostCategory();
            _materialCostCategories.CurrentChanging += MaterialCostCategoriesCurrentChanging;
            _materialCostCategories.CurrentChanged += MaterialCostCategoriesCurrentChanged;
            _showNameSuffixField = _userSettings.ShowNameSuffixFieldInItemOverview;
            // Cached once; CanEditNotes reads it for BOM items.
            _importPatternIncludesBOMNotes = StructureManagerBC.DoesStructureImportPatternIncludeBOMNotes(structure);
        }

        #endregion

        #region Implementation of IHistoryRecordsContainerProvider

        /// <summary>
        /// The audit manager is the history container that the screen shows.
        /// </summary>
        public IHistoryRecordsContainer Container => _auditManager;

        #endregion

        #region Properties

        /// <summary>
        /// Pricing-side audit view; it becomes the audit target when the pricing pane gets focus
        /// and receives the new category id before a category change is audited.
        /// </summary>
        public PricingWrapper AuditPricing => _itemPricingDetailsUCViewModel.PricingModel;
        public ItemWrapper AuditItem => _auditItem;

        public ItemPricingDetailsUCViewModel ItemPricingDetailsUCViewModel => _itemPricingDetailsUCViewModel;

        public bool IsStockLengthVisible => _isStockLengthVisible;

        public IndividualItem IndividualItem => _individualItem;

        public Item Item => _item;

        public CompositeItem CompositeItem => Item as CompositeItem;

        public IItemDataProvider ItemDataProvider => _itemDataProvider;

        public ListCollectionView MaterialCostCategories => _materialCostCategories;

        /// <summary>
        /// Set directly by SelectMaterialCostCategory, and set back to the view's current item when
        /// a category change is cancelled.
        /// </summary>
        public MaterialCostSchemeHandle SelectedMaterialCostCategory
        {
            get => _selectedMaterialCostCategory;
            set => SetObject(ref _selectedMaterialCostCategory, value);
        }

        public bool EnableModifyMode => _enableModifyMode;

        public ListCollectionView StockLengthListView
        {
            get => _stockLengthListView;
            set => SetObject(ref _stockLengthListView, value, () => StockLengthListView);
        }

        /// <summary>
        /// The setter puts the proposed value on the audit wrapper and runs a manual audit. If the
        /// audit is approved, the value is stored, the piece and price are updated and a change is
        /// raised. If it is refused, the field keeps its old value and a change notification is
        /// queued on the dispatcher so the binding reads back the old value once the current update
        /// has finished. Example: field 10, user types 12, audit refused: the field stays 10 and
        /// the box shows 10 again.
        /// </summary>
        public float ActualMeasurement
        {
            get => _actualMeasurement;
            set
            {
                if (value != _actualMeasurement)
                {
                    _auditItem.ActualLength = value;

                    if (_manualAudit.PerformManualAudit(_auditManager))
                    {
                        _actualMeasurement = value;
                        OnActualLengthChanged();
                        OnPropertyChanged(() => ActualMeasurement);
                    }
                    else
                    {
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { OnPropertyChanged(() => ActualMeasurement); }));
                    }
                }
            }
        }

        public string MaterialCategoryName
        {
            get => _materialCategoryName;
            private set => Set(ref _materialCategoryName, value);
        }

        public string ApplicationCategoryName
        {
            get => _applicationCategoryName;
            private set => Set(ref _applicationCategoryName, value);
        }

        public ItemFormulaLookUpViewModel FormulaLookUpViewModel => _formulaLookUpViewModel;

        /// <summary>
        /// True only for a composite item with at least one composite property or configuration.
        /// </summary>
        public bool HasCompositeItemDetails => CompositeItem != null && (CompositeItem.CompositeItemProperties.Any() || CompositeItem.CompositeItemConfigurations.Any());

        public ICommand MaterialCostCategoryRefreshCommand => _materialCostCategoryRefreshCommand;

        public ICommand PricingChangedCommand => _itemPricingDetailsUCViewModel.PricingChangedCommand;

        public ICommand ModifyItemCommand => _modifyItemCommand;

        public ICommand StockLengthChangedCommand => _stockLengthChangedCommand;

        public ICommand RoundToStockLengthChangedCommand => _roundToStockLengthChangedCommand;

        public ICommand AlternateLengthChangedCommand => _alternateLengthChangedCommand;

        public ICommand ActualLengthChangedCommand => _actualLengthChangedCommand;

        public ICommand RefreshItemFormulaCommand => _refreshItemFormulaCommand;

        public ICommand ResetItemFormulaCommand => _resetItemFormulaCommand;

        public ICommand EditItemFormulaCommand => _editItemFormulaCommand;

        public ICommand RefreshUserDefinedValuesCommand => _refreshUserDefinedValuesCommand;

        public bool IsModifyButtonVisible => _isModifyButtonVisible;

        public bool IsSpecialOrderFlagModifiable => _isSpecialOrderFlagModifiable;

        /// <summary>
        /// Evaluated on every read: the current user's EditCost privilege at this facility must
        /// include Update.
        /// </summary>
        public bool HasCostEditPermission
        {
            get
            {
                var cost = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditCost, _facility);
                return cost.HasFlag(Privilege.Update);
            }
        }

        public ObservableCollection<UserDefinedValueWrapper> UserDefinedValueWrappers => _userDefinedValuesHelper.UserDefinedValueWrappers;

        /// <summary>
        /// The user setting is written only when Set reports that the value actually changed.
        /// </summary>
        public bool ShowNameSuffixField
        {
            get => _showNameSuffixField;
            set
            {
                if (Set(ref _showNameSuffixField, value))
                {
                    _userSettings.ShowNameSuffixFieldInItemOverview = _showNameSuffixField;
                }
            }
        }

        //display some fields based on application selection. See _applicationCategoriesShowSpecificationFields
        public bool ShowSpecificationFields => _showSpecificationFields;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the individual item's piece first, then the aggregate item's; any other item type
        /// reads 0. The setter changes nothing for other types but still raises the change
        /// notification.
        /// </summary>
        public float StockLength
        {
            get
            {
                float retVal = 0;
                if (_individualItem != null)
                {
                    retVal = _individualItem.Piece.StockLength;
                }
                else if (_aggregateItem != null)
                {
                    retVal = _aggregateItem.Piece.StockLength;
                }
                return retVal;
            }
            set
            {
                if (_individualItem != null)
                {
                    _individualItem.Piece.StockLength = value;
                }
                else if (_aggregateItem != null)
                {
                    _aggregateItem.Piece.StockLength = value;
                }
                OnPropertyChanged(nameof(StockLength));
            }
        }

        /// <summary>
        /// Taken from the item on every read; OnModifyItem raises Item after the edit dialog.
        /// </summary>
        public ItemAndPieceType ItemType => Item.ItemType;

        /// <summary>
        /// The audit context is created before the note changes so that it captures the old value,
        /// and the audit procedure runs after the new value is set.
        /// </summary>
        public string ItemNote
        {
            get => _item.Note;
            set
            {
                var ac = StaticAuditService.Instance.CreateAuditContext(_auditItem, "NoteValue");
                this._item.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(ac, this._item, _auditManager);
            }
        }
        
        /// <summary>
        /// A BOM item's note can be edited only when the structure's import pattern does not bring
        /// in BOM notes; every other item's note can always be edited.
        /// </summary>
        public bool CanEditNotes
        {
            get
            {
                if (_item.IsBOMItem)
                {
                    return !_importPatternIncludesBOMNotes;
                }
                return true;
            }
        }

        /// <summary>
        /// Releases in order: handlers and the event subscription first, then the pricing child and
        /// the user-defined value helper, then the resolver delegates that capture this instance.
        /// The audit manager is disposed last, once nothing here refers to it.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            RemovePropertyChangedHandlers();
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedEventToken);
            _itemPricingDetailsUCViewModel.Cleanup();
            _userDefinedValuesHelper.AuditManager = null;
            _userDefinedValuesHelper.ClearUserDefinedValueWrappers();
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = null;
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
            _auditManager.Dispose();
        }

        /// <summary>
        /// The audit target follows the focused pane; audits that follow are written against the
        /// item wrapper.
        /// </summary>
        public void OnItemDetailsGotFocus()
        {
            _auditManager.BusinessEntity = _auditItem;
        }

        /// <summary>
        /// The same, for the pricing wrapper.
        /// </summary>
        public void OnPricingDetailsGotFocus()
        {
            _auditManager.BusinessEntity = AuditPricing;
        }

        #endregion

        #region Private

        /// <summary>
        /// The item's own category id wins; without one, the pricing engine derives a category from
        /// the structure's cost scheme. The list entry whose MaterialCostCategoryId matches that id
        /// is chosen; if none matches, the first entry is chosen. Example: item category A with
        /// list [S1 for B, S2 for A] selects S2; with no item category and no structure result, S1
        /// is selected. With an empty list nothing is selected and no costs are loaded.
        /// </summary>
        private void SelectMaterialCostCategory()
        {
            Guid? itemMaterialCostCategoryId = null;
            Guid? selectedMaterialCostCategoryId = null;

            //Priority for item material cost category comes from item or structure
            if (Item.MaterialCostCategoryId.HasValue)
            {
                itemMaterialCostCategoryId = Item.MaterialCostCategoryId;
            }
            else if (_structure.MaterialCostSchemeId.HasValue)
            {
                var materialCostCategory = _controller.PricingEngine.GetMaterialCostCategoryForItem(_structure.MaterialCostSchemeId.Value, Item);
                if (materialCostCategory != null)
                {
                    itemMaterialCostCategoryId = materialCostCategory.Id;
                }
            }

            //Run through the dropdown choices to see if we have a match for the item or structure cost category
            if (itemMaterialCostCategoryId.HasValue)
            {
                // List entries are scheme handles: they are matched on MaterialCostCategoryId but
                // remembered by their own Id.
                var matchingMaterialCostScheme = _materialCostCategoryList.FirstOrDefault(mcs => mcs.MaterialCostCategoryId == itemMaterialCostCategoryId.Value);
                if (matchingMaterialCostScheme != null)
                {
                    selectedMaterialCostCategoryId = matchingMaterialCostScheme.Id;
                }
            }

            //If the option was not found in the dropdown list.  Then select the first item in the list.
            if (!selectedMaterialCostCategoryId.HasValue)
            {
                var firstChoice = _materialCostCategoryList.FirstOrDefault();
                if (firstChoice != null)
                {
                    selectedMaterialCostCategoryId = firstChoice.Id;
                }
            }

            //Try to set to the selected material cost category, or set to the first item of the list
            var matchingCategory = _materialCostCategoryList.FirstOrDefault(mcc => mcc.Id == selectedMaterialCostCategoryId);
            // Moves the view as well as the property, so the combo box and
            // SelectedMaterialCostCategory agree.
            _materialCostCategories.MoveCurrentTo(matchingCategory);
            SelectedMaterialCostCategory = matchingCategory;

            if (selectedMaterialCostCategoryId != null)
            {
                // Loads the costs and stock lengths for the chosen category; OnModifyItem calls
                // this method again after a material or category change to reload them.
                var materialCostCategory = _materialCostsApi.GetMaterialCostCategory(matchingCategory.MaterialCostCategoryId);
                GetCostListAndStockLengthListForSelectedItem(materialCostCategory);
            }
        }

        /// <summary>
        /// Assigns the user-defined values for the item at this facility, then signals the order
        /// transaction as updated. It backs the refresh command and runs once in the constructor.
        /// </summary>
        private void RefreshUserDefinedValues()
        {
            _userDefinedValuesHelper.AssignUserDefinedValues(_item, _facility);
            SignalEntityAsUpdated(typeof(OrderTransaction));
        }

        /// <summary>
        /// Requires the Execute flag of the ExecuteItemModify permission at this facility.
        /// </summary>
        private bool HasPrivilegeToExecute()
        {
            var privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ExecuteItemModify, _facility);
            return privilege.HasFlag(Privilege.Execute);
        }

        /// <summary>
        /// Re-read after the modify dialog, since the material and its categories may have changed.
        /// </summary>
        private void InitializeCategoryNames()
        {
            MaterialCategoryName = ItemManagerBC.GetMaterialCategoryName(Item);
            ApplicationCategoryName = ItemManagerBC.GetApplicationCategoryName(Item);
        }

        /// <summary>
        /// The same handler is added here and removed in RemovePropertyChangedHandlers under the
        /// same condition, so the add and remove stay paired.
        /// </summary>
        private void AddPropertyChangedHandlers()
        {
            if (ItemDataProvider != null)
            {
                Item.PropertyChanged += ProductItemStructuresService.UpdateWastageQuantity;
            }
        }

        private void RemovePropertyChangedHandlers()
        {
            if (ItemDataProvider != null)
            {
                Item.PropertyChanged -= ProductItemStructuresService.UpdateWastageQuantity;
            }
        }

        /// <summary>
        /// Bound to ActualLengthChangedCommand and acts only on grouped items. It raises the stock
        /// length to the actual length but never lowers it. Example: stock 10 and actual 14 give
        /// stock 14; actual 8 leaves 10. A null actual length compares false, so nothing changes.
        /// </summary>
        private void OnActualLengthChanged(float? actualLength)
        {
            if (Item.ItemType == ItemAndPieceType.Grouped)
            {
                if (ItemDataProvider.Piece.StockLength < actualLength)
                {
                    ItemDataProvider.Piece.StockLength = actualLength.Value;
                }
            }
        }
        private bool CanHandleFormula()
        {
            return Item.FormulaId != null;
        }

        /// <summary>
        /// The action text is set on the audit wrapper only for the audit and cleared right after,
        /// so it is not carried into later audits. Only when the audit is approved is the child
        /// formula reset and the item and formula lookup refreshed.
        /// </summary>
        private void OnResetItemFormula()
        {
            _auditItem.ResetFormula = string.Format("{0}: {1}", Resource.Item_ResetFormulaPropertyName, Item.Formula.Name);
            var result = _manualAudit.PerformManualAudit(_auditManager);
            _auditItem.ResetFormula = null;
            if (result)
            {
                var formulaMBC = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();
                formulaMBC.ResetChildFormula(Item.Formula);
                RefreshItemFormula();
                FormulaLookUpViewModel.RefreshFormula();
            }
        }

        /// <summary>
        /// Audits the edit request first; quantities are recalculated only when the editor dialog
        /// returns true, and a false or null result leaves the item unchanged.
        /// </summary>
        private void OnEditItemFormula()
        {
            _auditItem.EditFormula = string.Format("{0}: {1}", Resource.Item_EditFormulaPropertyName, Item.Formula.Name);
            var result = _manualAudit.PerformManualAudit(_auditManager);
            _auditItem.EditFormula = null;
            if (result)
            {
                var showFormulaEditor = _commonDialogService.ShowFormulaEditorDialog(Item.Formula);
                if (showFormulaEditor.HasValue && showFormulaEditor.Value)
                {
                    RefreshItemFormula();
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Recomputes calculated and wastage quantities from the formula. A composite item also has
        /// its composite piece values recalculated and its item pricing signalled, so it gets two
        /// pricing signals and other items get one.
        /// </summary>
        private void RefreshItemFormula()
        {
            ItemDataProvider.CalculatedQuantity = ItemManagerBC.GetCalculatedQuantityForItem(Item);
            ItemDataProvider.WastageQuantity = ItemManagerBC.GetWastageQuantityForItem(Item);

            if (Item is CompositeItem compositeItem)
            {
                CompositePieceManagerBC.SetCalculatedFormulaValuesForCompositePiece(compositeItem, compositeItem.CompositePiece);
                PricingChangedCommand.Execute(PricingFields.ItemPricing);
            }

            PricingChangedCommand.Execute(PricingFields.ItemStockLengthOrActualMeasurement);
            HasChanges = true;
        }

        /// <summary>
        /// Same audit pattern as reset and edit: the action text exists on the wrapper only while
        /// the audit runs.
        /// </summary>
        private void OnRefreshItemFormula()
        {
            _auditItem.RefreshFormula = string.Format("{0}: {1}", Resource.Item_RefreshFormulaPropertyName, Item.Formula.Name);
            var result = _manualAudit.PerformManualAudit(_auditManager);
            _auditItem.RefreshFormula = null;
            if (result)
            {
                RefreshItemFormula();
            }
        }

        private void OnDataChanged(DataChangedEventArgs args)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Repricing done elsewhere changes the item and stock length, so the bindings are told to
        /// re-read both.
        /// </summary>
        private void OnPricingChanged(PricingChangedEventArgs args)
        {
            OnPropertyChanged(() => Item);
            OnPropertyChanged(() => StockLength);
        }

        /// <summary>
        /// Runs the CurrentChanged logic again for the current entry; it reprices only if the last
        /// CurrentChanging was cancelable.
        /// </summary>
        private void MaterialCostCategoryRefresh()
        {
            this.MaterialCostCategoriesCurrentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reprices only after a cancelable change. The recost method is None when the price is
        /// locked or the user lacks Update on EditMaterialCostCategory, and Manual otherwise. The
        /// cost and stock length lists are then reloaded and a pricing-changed event is published
        /// for this item and shell.
        /// </summary>
        private void MaterialCostCategoriesCurrentChanged(object sender, EventArgs e)
        {
            if (_materialCostCategories.CurrentItem != null && _isMaterialCostCategoryChangeCancelable)
            {
                var newMaterialCostCategoryId = ((MaterialCostSchemeHandle)_materialCostCategories.CurrentItem).MaterialCostCategoryId;
                var materialCostCategory = _materialCostsApi.GetMaterialCostCategory(newMaterialCostCategoryId);
                if (_item != null && OrderTransaction != null)
                {
                    var privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditMaterialCostCategory, _facility);
                    var recostMethod = (OrderTransaction.IsPriceLocked || (privilege & Privilege.Update) != Privilege.Update) ? RecostMethod.None : RecostMethod.Manual;
                    _priceService.UpdatePricingForChangingMaterialCostCategoryAtItems(_controller.PricingEngine, new Item[] { _item }, OrderTransaction, materialCostCategory, recostMethod);
                    GetCostListAndStockLengthListForSelectedItem(materialCostCategory);
                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, _item.Id, _controller.ShellId));
                }
            }
        }

        /// <summary>
        /// For a cancelable change the user confirms first; the warning is worded differently when
        /// the item already has a manual material cost change. Answering No cancels and restores
        /// the property to the current entry. Otherwise the selected category id goes onto the
        /// pricing audit wrapper and a manual audit runs, and a refused audit cancels too. Either
        /// way the IsCancelable flag is stored for CurrentChanged.
        /// </summary>
        private void MaterialCostCategoriesCurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            if (e.IsCancelable)
            {
                var isManualCostModified = ItemBC.DoesItemHaveManualMaterialCostChange(_item);
                var message = string.Empty;
                if (isManualCostModified)
                {
                    message = Resource.Item_ApplyMaterialCostCategory_ManualCostChange;
                }
                else
                {
                    message = Resource.Item_ApplyMaterialCostCategory;
                }
                if (MessageBoxEx.ShowWarningMessage(message)
                    == MessageBoxEx.ResultValue.No)
                {
                    e.Cancel = true;
                    SelectedMaterialCostCategory = (MaterialCostSchemeHandle)_materialCostCategories.CurrentItem;
                }

                // Reselect the material cost category if we are not cancelled and the dialog did not force an audit change
                if (!e.Cancel && _selectedMaterialCostCategory != null)
                {
                    AuditPricing.MaterialCostCategoryId = _selectedMaterialCostCategory.MaterialCostCategoryId;
                    if (!_manualAudit.PerformManualAudit(_auditManager))
                    {
                        e.Cancel = true;
                        SelectedMaterialCostCategory = (MaterialCostSchemeHandle)_materialCostCategories.CurrentItem;
                    }
                }
            }
            _isMaterialCostCategoryChangeCancelable = e.IsCancelable;
        }

        /// <summary>
        /// Audit name resolver: finds the list entry whose MaterialCostCategoryId equals the id and
        /// returns its name, or null when none matches.
        /// </summary>
        private string ResolveAssociateName(Guid associateId)
        {
            var materialCategory = _materialCostCategoryList.FirstOrDefault(m => m.MaterialCostCategoryId == associateId);
            return materialCategory?.Name;
        }

        /// <summary>
        /// Loads the category's costs as of the current UTC time and keeps those for the piece's
        /// material. If the first of these is a stock-length cost, the stocked regular lengths are
        /// sorted ascending, with a single length of 12 used when none qualify. They are then
        /// turned into display text and stored in the dictionary. Non-stock-length costs leave the
        /// dictionary and the view as they were.
        /// </summary>
        private void GetCostListAndStockLengthListForSelectedItem(IMaterialCostCategoryModel selectedMaterialCostCategory)
        {
            if (selectedMaterialCostCategory != null)
            {
                _materialCostList = _materialCostsApi.GetMaterialCosts(selectedMaterialCostCategory, DateTime.UtcNow, false, true, true).ToList();
                if (_materialCostList != null)
                {
                    _materialCostsForSelectedMaterial = new List<MaterialCost>(_materialCostList.FindAll(materialCost => ItemDataProvider.Piece.MaterialId != null && materialCost.MaterialId == (Guid)ItemDataProvider.Piece.MaterialId));
                }

                if (_materialCostsForSelectedMaterial != null && _materialCostsForSelectedMaterial.Count > 0 && _materialCostsForSelectedMaterial[0] is StockLengthMaterialCost)
                {
                    var stockLengths = _materialCostsForSelectedMaterial.OfType<StockLengthMaterialCost>().Where(cost => cost.IsStocked && ((!cost.IsRandomLength && !cost.IsOverLength && cost.StockLengthUsage == StockLengthUsageTypes.Regular) || cost.StockLengthUsage == StockLengthUsageTypes.Regular || cost.StockLengthUsage == StockLengthUsageTypes.Regular)).Select(cost => cost.StockLength).DefaultIfEmpty(12).OrderBy(length => length).ToList();
                    var currentLengthUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
                    _stockLengthDictionary.Clear();

                    // Keys must be unique, so when two lengths format to the same text only the
                    // first, which is the shorter since the list is ascending, is kept.
                    foreach (var stockLength in stockLengths)
                    {
                        var stockLengthText = UnitsAPI.ConvertToExternal(stockLength, currentLengthUnit);
                        if (!_stockLengthDictionary.ContainsKey(stockLengthText))
                        {
                            _stockLengthDictionary.Add(stockLengthText, stockLength);
                        }
                    }

                    StockLengthListView = new ListCollectionView(_stockLengthDictionary.Keys.ToList());
                }

                // Writes the backing field directly, skipping the setter's audit and repricing,
                // and then raises the change so the box shows the piece's value.
                _actualMeasurement = ItemDataProvider.Piece.ActualMeasurement;
                OnPropertyChanged(() => ActualMeasurement);
            }
        }

        /// <summary>
        /// The category and material ids are cached before the dialog so that a change can be
        /// detected afterwards. On a true result the shell is saved. If either id changed, the item
        /// image is copied and the category selection is run again, which reloads costs and stock
        /// lengths. Otherwise the existing stock length and measurement are only re-synced.
        /// Pricing, names, formula lookup and product properties are refreshed in both cases, and a
        /// data-changed event is published.
        /// </summary>
        private void OnModifyItem()
        {
            MaterialApi.Instance.CheckForReset();
            //Cache the material cost category and material item prior to showing the modify item dialog.
            //This will allow a comparison after the change in order to update the item image as needed.
            var initialMaterialCostCategoryId = Item.MaterialCostCategoryId;
            var initialMaterialId = ItemDataProvider.Piece.MaterialId;
            if (_productItemStructuresService.ShowEditMaterialsDialog(OrderTransaction, Item, _controller.ShellId) == true)
            {
                _controller.ExecuteShellSave(false);

                if (initialMaterialCostCategoryId != Item.MaterialCostCategoryId || initialMaterialId != ItemDataProvider.Piece.MaterialId)
                {
                    Item.ItemImage = ItemDataProvider.Piece.ItemImage;
                    SelectMaterialCostCategory();
                }
                else
                {
                    if (StockLengthListView != null)
                    {
                        // If no entry equals the piece's stock length, FirstOrDefault returns the
                        // default pair, whose key is null.
                        var matchingStockLength = _stockLengthDictionary.FirstOrDefault(x => x.Value == ItemDataProvider.Piece.StockLength);
                        StockLengthListView.MoveCurrentTo(matchingStockLength.Key);
                    }

                    OnPropertyChanged(() => StockLength);
                    // Set goes around the ActualMeasurement setter, so the value from the dialog
                    // is not audited or repriced a second time here.
                    Set(ref _actualMeasurement, ItemDataProvider.Piece.ActualMeasurement, nameof(ActualMeasurement));
                    OnPropertyChanged(() => CompositeItem);
                }

                _controller.PricingEngine.SumPricingToOT(OrderTransaction);
                PricingChangedCommand.Execute(PricingFields.ItemStockLengthOrActualMeasurement);
                InitializeCategoryNames();
                OnPropertyChanged(() => Item);
                OnPropertyChanged(() => IndividualItem);
                _formulaLookUpViewModel.Initialize(Item);
                HasChanges = true;
                ManagerBCMapper.Instance.GetManagerBC<ProductPropertyManagerBC, ProductProperty>().SetProductPropertyValue(_controller.ClonedCurrentOrderTransaction);
                _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, Item, _controller.ShellId));
            }
        }

        /// <summary>
        /// The rounded flag is cleared even when the text is null and nothing else happens. Known
        /// display text maps to its stored float; any other text is parsed as a length in the
        /// current culture. Only values above zero are written to the piece and repriced.
        /// </summary>
        private void OnStockLengthChanged(string stockLength)
        {
            ItemDataProvider.Piece.IsRoundedToStockLength = false;
            float doubleStockLengthValue = 0f;

            var converter = new LormeNix.Foundation.Units.UI.LengthConverter();
            if (stockLength == null)
                return;
            // Look up the stock length value. If it's not found, assume that it is already in double format.
            if (!_stockLengthDictionary.TryGetValue(stockLength, out doubleStockLengthValue))
                doubleStockLengthValue = Convert.ToSingle(converter.ConvertBack(stockLength, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture));
            if (doubleStockLengthValue > 0)
            {
                ItemDataProvider.Piece.StockLength = doubleStockLengthValue;
                UpdateItemPricing();
            }
        }

        /// <summary>
        /// Composite items are skipped. Other items get the measurement on their piece; stocked and
        /// cut-to-length items also get a recomputed stock length and a synced list before every
        /// item is repriced.
        /// </summary>
        private void OnActualLengthChanged()
        {
            if (Item is CompositeItem)
            {
                return;
            }

            ItemDataProvider.Piece.ActualMeasurement = ActualMeasurement;
            if (Item.ItemType == ItemAndPieceType.Stocked || Item.ItemType == ItemAndPieceType.CutToLength)
            {
                UpdateLengthForItem(Item, ActualMeasurement);
                UpdateStockLengthListView(ActualMeasurement, ItemDataProvider.Piece.StockLength);
            }
            UpdateItemPricing();
        }

        /// <summary>
        /// Recalculates the item's price, adds it up to the parent in the order transaction and
        /// then signals the pricing view model.
        /// </summary>
        private void UpdateItemPricing()
        {
            _priceService.CalculatePriceForItemAndSumUpToParent(_controller.PricingEngine, Item, OrderTransaction);
            PricingChangedCommand.Execute(PricingFields.ItemStockLengthOrActualMeasurement);
        }

        /// <summary>
        /// Returns true only when the list selection moved to an exact or rounded match. A stock
        /// length of 0 clears the selection (position -1) when 0 is a listed value and returns
        /// false. With rounding on, the first listed value above the actual measurement is
        /// selected. Example: values 8, 10, 12 with actual 9 and stock 9.5 select 10; an actual of
        /// 10 selects 12, since the test is strictly greater.
        /// </summary>
        private bool UpdateStockLengthListView(float actualMeasurement, float stockLength)
        {
            if (_stockLengthDictionary == null)
            {
                return false;
            }

            var stockLengthStringValue = _stockLengthDictionary.FirstOrDefault(x => x.Value == stockLength);

            if (stockLength == 0)
            {
                if (_stockLengthDictionary.Values.Contains(stockLength))
                {
                    _stockLengthListView.MoveCurrentTo(-1);
                }

                return false;
            }

            // There is a bug here.  We select by display key and not by actual value.  If we select a different value that has the same display name.  E.g. the part becomes cut to length.
            // This bug ended up occuring in a customer.  It might be better to lookup the closest match by value and stockLength value.
            if (_stockLengthDictionary.Values.Contains(stockLength))
            {
                _stockLengthListView.MoveCurrentTo(stockLengthStringValue.Key);
                return true;
            }

            if (Item.Pieces.First().IsRoundedToStockLength)
            {
                // The dictionary was filled in ascending order; the loop takes the first value it
                // meets that is above the actual measurement.
                foreach (var stockLengthValue in _stockLengthDictionary.Values)
                {
                    if (stockLengthValue > actualMeasurement)
                    {
                        var roundedStockLength = _stockLengthDictionary.FirstOrDefault(x => x.Value == stockLengthValue);
                        _stockLengthListView.MoveCurrentTo(roundedStockLength.Key);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Works on the first piece only. The stock length comes from the default provider for the
        /// new measurement, and volumes and weight are recalculated for the piece and then for the
        /// item.
        /// </summary>
        private void UpdateLengthForItem(Item item, float actualMeasurement)
        {
            var piece = item.Pieces.First();
            piece.ActualMeasurement = actualMeasurement;
            piece.StockLength = StockLengthProvider.Default.GetStockLengthForPiece(item, piece);
            PieceManagerBC.CalculateVolumesAndWeight(piece);
            ItemManagerBC.CalculateVolumesAndWeight(item);
        }

        /// <summary>
        /// Same update as the stocked branch of OnActualLengthChanged, but for every item type and
        /// with no composite check.
        /// </summary>
        private void OnRoundedToStockLengthChanged()
        {
            UpdateLengthForItem(Item, ActualMeasurement);
            UpdateStockLengthListView(ActualMeasurement, ItemDataProvider.Piece.StockLength);
            UpdateItemPricing();
        }

        /// <summary>
        /// Reprices, then calls SetOldPricing on the item before signalling the pricing view model.
        /// </summary>
        private void RefreshCostingOnAlternateLengthChange()
        {
            _priceService.CalculatePriceForItemAndSumUpToParent(_controller.PricingEngine, Item, OrderTransaction);
            SetOldPricing(Item);
            PricingChangedCommand.Execute(PricingFields.ItemStockLengthOrActualMeasurement);
        }

        /// <summary>
        /// A formula change can add or remove the FormulaId, so the three formula commands are
        /// asked to check again whether they can run.
        /// </summary>
        private void OnItemFormulaChanged(Item item)
        {
            if (item == null)
            {
                return;
            }

            HasChanges = true;
            PricingChangedCommand.Execute(PricingFields.ItemStockLengthOrActualMeasurement);
            _refreshItemFormulaCommand.RaiseCanExecuteChanged();
            _resetItemFormulaCommand.RaiseCanExecuteChanged();
            _editItemFormulaCommand.RaiseCanExecuteChanged();
        }

        #endregion Private


    }
}
