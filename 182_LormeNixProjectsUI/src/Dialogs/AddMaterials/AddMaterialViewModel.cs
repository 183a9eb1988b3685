/*
 * Drives a dialog for adding materials to a project item. The constructor stores its services,
 * hooks two view events and subscribes to six aggregator events on the UI thread. It then builds
 * the dialog's commands and starts change tracking on the view. Bindable properties expose the
 * chosen category, material, part code, cost scheme and standard item list to the view. Some
 * selection getters fall back to other state, so a property can read differently from the value
 * last written to it. SelectedMaterial returns EditMaterial when nothing is selected, and returns
 * the standard list's current item while in standard item list mode.
 */
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Admin.UI.Extensions;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.UI.Windows;
using LormeNix.MaterialManagement.BusinessBase;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Settings;
using static LormeNix.Materials.API.CostsAPI;
using LormeNix.Materials.Common;
using LormeNix.Materials.Displays;
using LormeNix.Materials.Displays.Extensions;
using LormeNix.Materials.Displays.MaterialEntry;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Entries;
using LormeNix.Materials.View.Utility;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.Projects.UI.SelectionLists;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.StandardItems;
using LormeNix.Projects.UI.UserControls.StandardItems;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public sealed partial class AddMaterialViewModel : ValidatableViewModel, ICleanupable, IViewAware<IAddMaterialWindow>, IViewModel
    {
        /// <summary>
        /// Maps a material category id to the quick input mode it supports. There are 16 entries:
        /// Guid.Empty maps to None, the two sheet categories map to SheetingAndFloorSheeting, and
        /// the other 13 map to QuickOrLinear. The initializer calls Add for each pair, so a
        /// repeated key would throw while the type initializes. An id not listed here has no entry,
        /// and indexing it directly would throw KeyNotFoundException.
        /// </summary>
        private readonly static IDictionary<Guid, QuickInputModeTypes> _materialCategoryIdQuickInputModeTypesMap = new Dictionary<Guid, QuickInputModeTypes>
        {
            { Guid.Empty, QuickInputModeTypes.None },
            { MaterialCategoryKey.ConstructaBeamTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.FlitchBeamTypeId, QuickInputModeTypes.QuickOrLinear },
            { new Guid("FEAD54D6-FC38-4F9A-90A4-6C838F44DC6D"), QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.GanglamTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.IShapeEWPTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.RectangularEWPTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.HybridTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.OddSizeTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.SheetTypeId, QuickInputModeTypes.SheetingAndFloorSheeting },
            { MaterialCategoryKey.SteelBeamTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.TimberTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.UDMIShapeTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.UDMRectangularTypeId, QuickInputModeTypes.QuickOrLinear },
            { MaterialCategoryKey.UDMSheetTypeId, QuickInputModeTypes.SheetingAndFloorSheeting },
            { MaterialCategoryKey.UDMStripBracingTypeId, QuickInputModeTypes.QuickOrLinear }
        };

        /// <summary>
        /// Created once and never reassigned, so anything bound to Categories keeps the same
        /// instance. New contents must be added to this collection rather than swapped in as a new
        /// one.
        /// </summary>
        private readonly ObservableCollection<DisplayCategoryModel> _categories = new ObservableCollection<DisplayCategoryModel>();
        private readonly IAddMaterialWindow _view;
        private readonly IProjectsController _controller;
        private readonly ItemFormulaLookUpViewModel _formulaLookUpViewModel;
        private readonly AddedMaterialsGridUserControlViewModel _addedMaterialsGridViewModel;
        private readonly Dictionary<Guid, Pricing> _oldPricings = new Dictionary<Guid, Pricing>();
        private readonly MaterialEntryConductor _conductor;
        private readonly IEventAggregator _eventAggregator;
        private readonly StandardItemListInputViewModel _standardItemListInputViewModel;
        private readonly IMaterialService _materialService;
        /// <summary>
        /// Each command below is built once in the constructor. Commands given no can-execute
        /// delegate always report that they can run. The others are only re-queried when
        /// RaiseCanExecuteChanged is raised, for example from the EditMaterial setter.
        /// </summary>
        private readonly DelegateCommand<Tuple<Item, PricingFields>> _pricingChangedCommand;
        private readonly DelegateCommand<Item> _itemQuantityChangedCommand;
        private readonly DelegateCommand<float?> _actualLengthChangedCommand;
        private readonly DelegateCommand _roundToStockSourceChangeCommand;
        private readonly DelegateCommand<Item> _roundToStockToBeAddedChangeCommand;
        private readonly DelegateCommand _alternateLengthSourceChangeCommand;
        private readonly DelegateCommand<Item> _alternateLengthToBeAddedChangeCommand;
        private readonly DelegateCommand<string> _processManualCategoryEntryCommand;
        private readonly DelegateCommand<string> _processManualItemEntryCommand;
        private readonly DelegateCommand _materialCategoryPopupOpeningCommand;
        private readonly DelegateCommand _refreshMaterialsCommand;
        private readonly DelegateCommand<Item> _addItemCommand;
        private readonly DelegateCommand<bool?> _quickEntryCommand;
        private readonly DelegateCommand<bool?> _quickLinearAreaInputCommand;
        private readonly DelegateCommand<bool?> _quickVolumeInputCommand;
        private readonly DelegateCommand _stockLengthTargetUpdatedCommand;
        private readonly DelegateCommand<DisplayPartCode> _partCodeChangedCommand;
        private readonly DelegateCommand<MaterialCostSchemeHandle> _materialCostSchemeChangedCommand;
        private readonly DelegateCommand _skipItemCommand;
        private readonly DelegateCommand _prevItemCommand;
        private readonly DelegateCommand _addAllStandardItemListItemsCommand;
        private readonly DelegateCommand _loadedCommand;
        private readonly DelegateCommand<AddMaterialControlsVisibilityEnum?> _changeVisibilitySettingsCommand;
        private readonly DelegateCommand _cancelItemCommand;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _multiStructureMaterialsCommand;
        private readonly DelegateCommand<string> _stockLengthChangedCommand;
        private readonly ManagementUserSettings _userSettings;
        /// <summary>
        /// Resolved from the shared mapper instance when the field initializes, which happens
        /// before the constructor body runs. It does not depend on any constructor argument.
        /// </summary>
        private readonly ItemManagerBC _itemMBC = Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
        private readonly ItemCreatorUpdater _itemCreatorUpdater;
        private readonly PriceService _priceService;
        private readonly ITreeLabelHelper _treeLabelHelper;
        private readonly IMaterialCostsApi _materialCostsApi;
        private Structure _structure;
        private OrderTransaction _orderTransaction;
        private Project _project;
        private Facility _facility;
        private ConfigurationBlock _currentBlock;
        /// <summary>
        /// Starts out null and is created on the first read of Materials, so that property never
        /// returns null.
        /// </summary>
        private ObservableCollection<DisplayMaterial> _materials;
        private ListCollectionView _partCodesView;
        private List<DisplayPartCode> _partCodes = new List<DisplayPartCode>();
        private DisplayPartCode _selectedPartCode;        
        private ListCollectionView _materialCostSchemes;
        private MaterialCostSchemeHandle _selectedMaterialCostScheme;        
        private IMaterialCostCategoryModel _selectedMaterialMaterialCostCategory;    
        private MaterialCostLookup _materialCostList;               
        private AddMaterialControlsVisibilityEnum _controlsVisibilitySettings;
        private string _categoryGridFilterString;
        private string _selectedProjectTreeHierarchy;
        private ListCollectionView _convertedStockLengths;
        private DisplayCategoryModel _selectedCategory;
        private DisplayCategoryModel _editCategory;
        private DisplayMaterial _selectedMaterial;
        private DisplayMaterial _editMaterial;
        private Item _prototype;
        private IUserdefinedComposite _clonedComposite;
        private QuickEntryItem _quickEntryItem;
        private List<FacilityItemList> _standardItemLists;
        private FacilityItemList _selectedStandardItemList;
        private DisplayMaterial _selectedStandardItemListItemMaterial;
        private Guid? _lengthRoundingWastageSchemeId;
        private Dictionary<Guid, List<DisplayMaterial>> _validMaterialsPerCategory;
        private Dictionary<Guid, Dictionary<Guid,List<DisplayMaterial>>> _validMaterialsPerCostCategoryDic;
        private List<MaterialCategoryModel> _materialCategories;
        private List<ApplicationCategoryModel> _applicationCategories;
        private IEnumerable<AddMaterialControlsVisibilityEnum> _availableAddMaterialsVisibilityControls;
        private IDictionary<string, float> _stockLengthDictionary;
        private List<string> _usedForCostingStockLengths;
        private ICollection<string> _projectTreeHierarchies;
        private FacilityItemListItem _selectedFacilityItemFromStandardItem = null;
        private PricingItemDetailsModel _pricingModel;
        private ObservableCollection<MultipleStructureMaterialTransactionDisplayModel> _multipleStructureMaterialsData;
        private IEnumerable<FacilityPartCodeModel> _facilityPartCodeModels;
        private bool _addMaterial;
        private bool _isEditMaterialFromList;
        private bool _isInitializingEditMaterialFromList;
        private bool _isActualLengthVisible;
        private bool _hasStockLengthInformation;
        private bool _hasCostEditPermission;
        private bool _isCostEditable;
        private bool _isRoundedToStockLength;
        private bool _isInQuickEntryMode;
        private bool _isUpdatingQuickEntryItem;
        private bool _isCostVisible;
        private bool _isPriceVisible;
        private bool _isPriceEditable;
        private bool _isAlternateLengthCosting;
        private bool _isInLinearAreaInputMode;
        private bool _isInVolumeInputMode;
        private bool _isInStandardItemListMode;
        private bool _roundToStockLengthStandardInputSetting;
        private bool _roundToStockLengthQuickEntrySetting;
        private bool _useAlternateLengthCostingStandardInputSetting;
        private bool _useAlternateLengthCostingQuickEntrySetting;
        private bool _useAlternateLengthCostingQuickLinearInputSetting;
        private bool _isReportGroupsVisible;
        /// <summary>
        /// Prism's Subscribe returns these tokens. Keeping them lets each of the six event
        /// subscriptions made in the constructor be unsubscribed individually later.
        /// </summary>
        private SubscriptionToken _itemPricingChangedEventToken;
        private SubscriptionToken _standardItemListSelectedItemChangedEventToken;
        private SubscriptionToken _standardItemListAddAllItemEventToken;
        private SubscriptionToken _focusApplyButtonEventToken;
        private SubscriptionToken _editItemInAddedMaterialsGridEventToken;
        private SubscriptionToken _removeItemInAddedMaterialsGridEventToken;

        #region constructor
        /// <summary>
        /// initializes a new instance of AddMaterialViewModel
        /// </summary>
        /// <param name="view">The view to use</param>
        /// <param name="controller">The projects controller to use</param>
        /// <param name="formulaLookUpViewModel">The formula look up view model to use</param>
        /// <param name="conductor">The material entry conductor</param>
        /// <param name="standardItemListInputViewModel">The standard item list input view model</param>
        /// <param name="addedMaterialsGridViewModel">The added materials grid user control to use</param>
        /// <param name="userSettings">The user settings to use</param>
        /// <param name="materialService">The material service to use</param>
        /// <param name="eventAggregator">The event aggregator to use</param>
        /// <param name="itemCreatorUpdater">The item creator updater to use.</param>
        public AddMaterialViewModel(IAddMaterialWindow view, IProjectsController controller, ItemFormulaLookUpViewModel formulaLookUpViewModel, MaterialEntryConductor conductor, StandardItemListInputViewModel standardItemListInputViewModel, AddedMaterialsGridUserControlViewModel addedMaterialsGridViewModel, ManagementUserSettings userSettings, IMaterialService materialService, IEventAggregator eventAggregator, ItemCreatorUpdater itemCreatorUpdater, PriceService priceService, ITreeLabelHelper treeLabelHelper, IMaterialCostsApi materialCostsApi)
        {
            // These two services are stored before the view is wired, but nothing in the
            // constructor reads them.
            _itemCreatorUpdater = itemCreatorUpdater;
            _priceService = priceService;

            #region Initialize view and view model
            // The view is stored first because the View property, used for change tracking at the
            // end of the constructor, reads this field.
            _view = view;
            // The view holds these handlers, so the view raising Closing or
            // QuickEntryCycleComplete calls back into this view model.
            _view.Closing += view_Closing;
            _view.QuickEntryCycleComplete += view_QuickEntryCycleComplete;

            _controller = controller;
            _formulaLookUpViewModel = formulaLookUpViewModel;
            _conductor = conductor;
            _standardItemListInputViewModel = standardItemListInputViewModel;
            _addedMaterialsGridViewModel = addedMaterialsGridViewModel;
            _userSettings = userSettings;
            _eventAggregator = eventAggregator;
            _materialService = materialService;
            _treeLabelHelper = treeLabelHelper;
            _materialCostsApi = materialCostsApi;

            // Handlers run on the UI thread. Passing false for keepSubscriberReferenceAlive makes
            // Prism hold the delegate weakly, so the subscription does not keep this view model
            // alive on its own. The last argument is a filter: Prism calls OnItemPricingChanged
            // only when CanExecuteOnItemPricingChanged returns true for the payload.
            _itemPricingChangedEventToken = _eventAggregator.GetEvent<ItemPricingChangedEvent>().Subscribe(OnItemPricingChanged, ThreadOption.UIThread, false, CanExecuteOnItemPricingChanged);
            // Follows the same pattern: UI thread, weak reference, and a filter that gates each
            // publish before the handler runs.
            _standardItemListSelectedItemChangedEventToken = _eventAggregator.GetEvent<StandardItemListSelectedItemChangedEvent>().Subscribe(OnStandardItemListSelectedItemChanged, ThreadOption.UIThread, false, CanExecuteStandardItemListSelectedItemChanged);
            _standardItemListAddAllItemEventToken = _eventAggregator.GetEvent<StandardItemListAddAllItemEvent>().Subscribe(OnStandardItemListAddAllItem, ThreadOption.UIThread, false, CanExecuteStandardItemListAddAllItem);
            // The handler's target is the view itself, and the filter is null, so every published
            // FocusApplyButtonEvent moves focus to the Apply button.
            _focusApplyButtonEventToken = _eventAggregator.GetEvent<FocusApplyButtonEvent>().Subscribe(view.FocusOnApplyButton, ThreadOption.UIThread, false, null);
            // Has no filter, so every edit and remove event from the added materials grid reaches
            // these handlers.
            _editItemInAddedMaterialsGridEventToken = _eventAggregator.GetEvent<EditingItemInMaterialListEvent>().Subscribe(OnEditItemListSelectedItemChanged, ThreadOption.UIThread, false, null);
            _removeItemInAddedMaterialsGridEventToken = _eventAggregator.GetEvent<RemoveItemInMaterialListEvent>().Subscribe(OnRemoveItemListSelectedItemChanged, ThreadOption.UIThread, false, null);

            //Initialize factory commands
            _stockLengthChangedCommand = new DelegateCommand<string>(ManualStockLengthChange);
            // A DelegateCommand built without a can-execute delegate, so it is always enabled
            // whenever the binding fires.
            _stockLengthTargetUpdatedCommand = new DelegateCommand(UpdateSelectedPartCode);

            //Initialize comamnds
            _itemQuantityChangedCommand = new DelegateCommand<Item>(ItemQuantityChanged);
            // Change commands for length, rounding and alternate-length costing. Each one forwards
            // straight to its handler with no guard.
            _actualLengthChangedCommand = new DelegateCommand<float?>(ActualLengthChanged);
            _roundToStockSourceChangeCommand = new DelegateCommand(SetRoundedToStockLength);
            _roundToStockToBeAddedChangeCommand = new DelegateCommand<Item>(UpdateRoundedToStockLength);
            _alternateLengthSourceChangeCommand = new DelegateCommand(SetAlternateLengthCosting);
            _alternateLengthToBeAddedChangeCommand = new DelegateCommand<Item>(UpdateAlternateLengthCosting);
            _partCodeChangedCommand = new DelegateCommand<DisplayPartCode>(PartCodeChanged);
            _materialCostSchemeChangedCommand = new DelegateCommand<MaterialCostSchemeHandle>(MaterialCostSchemeChanged);
            // OK stays disabled while CanAddMaterials returns false. Its state refreshes when
            // RaiseCanExecuteChanged runs, as it does after EditMaterial changes.
            _okCommand = new DelegateCommand(OKClicked, CanAddMaterials);
            _multiStructureMaterialsCommand = new DelegateCommand(MultiStructureMaterialsClicked, CanAddMaterialsToMultipleStructures); 
            // The Item parameter reaches both AddItem and CanAddItem, so whether the command is
            // enabled can depend on the item bound to it.
            _addItemCommand = new DelegateCommand<Item>(AddItem, CanAddItem);
            _pricingChangedCommand = new DelegateCommand<Tuple<Item, PricingFields>>(PricingChanged);
            _processManualItemEntryCommand = new DelegateCommand<string>(ProcessManualItemEntry);
            _refreshMaterialsCommand = new DelegateCommand(RefreshMaterials);
            _processManualCategoryEntryCommand = new DelegateCommand<string>(ProcessManualCategoryEntry);
            _materialCategoryPopupOpeningCommand = new DelegateCommand(MaterialCategoryPopupOpening);

            // Each lambda reads its availability property every time WPF queries CanExecute, so no
            // value is cached here.
            _quickEntryCommand = new DelegateCommand<bool?>(ToggleQuickEntryMode, delegate { return IsQuickEntryModeAvailable; });
            _quickLinearAreaInputCommand = new DelegateCommand<bool?>(ToggleQuickLinearAreaInputMode, delegate { return IsLinearAreaQuickInputModeAvailable; });
            _quickVolumeInputCommand = new DelegateCommand<bool?>(ToggleQuickVolumeInputMode, delegate { return IsVolumeInputModeAvailable; });

            // Skip and previous share one method pair and differ only by the flag. False moves
            // forward and true moves back, for both the move and its can-execute check.
            _skipItemCommand = new DelegateCommand(() => ChangeSelectedStandardListItem(false), () => CanSkipStandardItemListItem(false));
            _prevItemCommand = new DelegateCommand(() => ChangeSelectedStandardListItem(true), () => CanSkipStandardItemListItem(true));
            _cancelItemCommand = new DelegateCommand(CancelItem);
            _loadedCommand = new DelegateCommand(Loaded);
            // Enabled only while CanAddAllStandardItemListItems returns true.
            _addAllStandardItemListItemsCommand = new DelegateCommand(AddAllStandardItemListItems, CanAddAllStandardItemListItems);
            _changeVisibilitySettingsCommand = new DelegateCommand<AddMaterialControlsVisibilityEnum?>(ChangeControlVisibilitySettings);
            // Must come after _view is assigned, since View returns that field. The `as` cast
            // gives null when the view is not a UIElement, and that null is what ChangeDetector
            // then receives.
            new ChangeDetector().Initialize(View as UIElement, false);
            #endregion
            _selectedFacilityItemFromStandardItem = null;
        }
        
        #endregion

        #region public properties

        #region View

        /// <summary>
        /// Returns the window passed to the constructor. It is never replaced, so it is the same
        /// instance for the whole life of the view model.
        /// </summary>
        public IAddMaterialWindow View => _view;
        /// <summary>
        /// Always enabled, because _loadedCommand was built with no can-execute delegate.
        /// </summary>
        public ICommand LoadedCommand => _loadedCommand;

        #endregion

        #region StandardItemListInputViewModel
        public StandardItemListInputViewModel StandardItemListInputViewModel => _standardItemListInputViewModel;

        #endregion
        
        #region ControlVisibilitySettings
        /// <summary>
        /// The setter is private, so only this class changes the setting. Listeners are notified
        /// only when the new value differs from the stored one.
        /// </summary>
        public AddMaterialControlsVisibilityEnum ControlsVisibilitySettings
        {
            get
            {
                return _controlsVisibilitySettings;
            }
            private set
            {
                if (_controlsVisibilitySettings != value)
                {
                    _controlsVisibilitySettings = value;
                    OnPropertyChanged(() => ControlsVisibilitySettings);
                }
            }
        }
        #endregion
        /// <summary>
        /// Stores the filter text through the base Set helper. Nothing else happens here when the
        /// text changes.
        /// </summary>
        public string CategoryGridFilterString
        {
            get
            {
                return _categoryGridFilterString;
            }
            set
            {
                Set(ref _categoryGridFilterString, value);
            }
        }

        #region AvailableAddMaterialsVisibilityControls
        public IEnumerable<AddMaterialControlsVisibilityEnum> AvailableAddMaterialsVisibilityControls => _availableAddMaterialsVisibilityControls;

        #endregion

        #region AddedMaterialsGridViewModel

        /// <summary>
        /// Gets the AddMaterialsGridUserControl view
        /// </summary>
        public AddedMaterialsGridUserControlViewModel AddedMaterialsGridViewModel => _addedMaterialsGridViewModel;

        #endregion

        #region Multiple Structure Materials Data

        public ObservableCollection<MultipleStructureMaterialTransactionDisplayModel> MultipleStructureMaterialsData => _multipleStructureMaterialsData;

        #endregion

        #region SelectedMaterialMaterialCostCategory
        public IMaterialCostCategoryModel SelectedMaterialMaterialCostCategory => _selectedMaterialMaterialCostCategory;
        #endregion

        #region Categories
        /// <summary>
        /// Gets display categories to add
        /// </summary>
        public ObservableCollection<DisplayCategoryModel> Categories => _categories;

        #endregion

        /// <summary>
        /// With no explicit selection, the getter returns EditCategory. For example, if
        /// _selectedCategory is null and EditCategory is X, bindings read X.
        /// </summary>
        public DisplayCategoryModel SelectedCategory
        {
            get
            {
                return _selectedCategory ?? EditCategory;
            }
            // The setter only writes _selectedCategory and calls OnCategoryChanged when SetObject
            // returns true. The EditCategory fallback plays no part in that comparison.
            set
            {
                if (SetObject(ref _selectedCategory, value))
                    OnCategoryChanged(value);
            }
        }

        /// <summary>
        /// Supplies the fallback value for SelectedCategory. Writing it runs no category-change
        /// logic.
        /// </summary>
        public DisplayCategoryModel EditCategory
        {
            get
            {
                return _editCategory;
            }
            set
            {

                SetObject(ref _editCategory, value);
            }
        }

        #region PartCodesView
        /// <summary>
        /// Exposes the view of part codes for the view to bind to. Selection is tracked separately
        /// in SelectedPartCode.
        /// </summary>
        public ListCollectionView PartCodesView => _partCodesView;

        #endregion

        #region SelectedPartCode
        /// <summary>
        /// Stores the chosen part code with no further action. The handling of a change is wired
        /// through _partCodeChangedCommand instead.
        /// </summary>
        public DisplayPartCode SelectedPartCode
        {
            get
            {
                return _selectedPartCode;
            }
            set
            {
                SetObject(ref _selectedPartCode, value);
            }
        }
        #endregion
        #region MaterialCostSchemes
        public ListCollectionView MaterialCostSchemes => _materialCostSchemes;

        #endregion
        #region Materials
        /// <summary>
        /// Gets or sets display materials to add
        /// </summary>
        public ObservableCollection<DisplayMaterial> Materials
        {
            // Creates an empty collection on first read, so callers always get an instance.
            // Creating it this way does not raise a property change.
            get
            {
                if (_materials == null)
                    _materials = new ObservableCollection<DisplayMaterial>();

                return _materials;
            }
            // Replacing the collection clears EditMaterial, so an edit target from the previous
            // list does not carry over. Because the EditMaterial setter runs, the commands'
            // can-execute state is also refreshed.
            private set
            {
                if (SetObject(ref _materials, value))
                {
                    EditMaterial = null;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the selected display material
        /// </summary>
        public DisplayMaterial SelectedMaterial
        {
            // The source depends on the mode. In standard item list mode the standard list's
            // current item wins and _selectedMaterial is ignored. Otherwise _selectedMaterial is
            // used, falling back to EditMaterial when it is null.
            get
            {
                if(IsInStandardItemListMode)
                {
                    return SelectedStandardItemListItemMaterial;
                }
                else
                {
                    return _selectedMaterial ?? EditMaterial;
                }
            }
            // Writes _selectedMaterial whatever the mode, even though the getter may not return
            // it. The handler runs through ExecuteAsync and receives the captured value, not
            // whatever the field holds when the handler runs.
            set
            {
                if (SetObject(ref _selectedMaterial, value))
                    ExecuteAsync(() => OnSelectedMaterialChanged(value));
            }
        }

        /// <summary>
        /// Gets the selected display material description
        /// </summary>
        public string SelectedMaterialDescription
        {
            // Reads _selectedMaterial only, with no fallback to EditMaterial or the standard list
            // item. It yields null when there is no selection or the material has no Material. For
            // example, when editing with nothing selected, SelectedMaterial returns EditMaterial
            // but this description is null.
            get
            {
                return _selectedMaterial?.Material?.Description;
            }
        }

        public DisplayMaterial EditMaterial
        {
            get
            {
                return _editMaterial;
            }
            set
            {
                // A change here refreshes command availability. This matters because OK's
                // CanAddMaterials and the other guarded commands are only re-queried when
                // RaiseCanExecuteChanged is raised.
                if (SetObject(ref _editMaterial, value))
                    RaiseCanExecuteChanged();
            }
        }
        #endregion

        /// <summary>
        /// A plain field wrapper that raises no change notification, so a view bound to it does not
        /// see reassignment.
        /// </summary>
        public ICollection<string> ProjectTreeHierarchies
        {
            get { return _projectTreeHierarchies; }
            set { _projectTreeHierarchies = value; }
        }

        /// <summary>
        /// Notifies bindings through SetObject. It has no other side effect.
        /// </summary>
        public string SelectedProjectTreeHierarchy
        {
            get { return _selectedProjectTreeHierarchy; }
            set { SetObject(ref _selectedProjectTreeHierarchy, value); }
        }
        #region Standard Item List

        /// <summary>
        /// Currently selected standard item list
        /// </summary>
        public FacilityItemList SelectedStandardItemList
        {
            // OnStandardItemListChanged runs only when SetObject reports a new list. Assigning the
            // same list again does nothing.
            get { return _selectedStandardItemList; }
            set
            {
                if(SetObject(ref _selectedStandardItemList, value))
                    OnStandardItemListChanged();
            }
        }

        /// <summary>
        /// This is the value SelectedMaterial returns while the dialog is in standard item list
        /// mode. Setting it only stores the value and notifies through SetObject.
        /// </summary>
        public DisplayMaterial SelectedStandardItemListItemMaterial
        {
            get
            {
                return _selectedStandardItemListItemMaterial;
            }
            set
            {
                SetObject(ref _selectedStandardItemListItemMaterial, value);
            }
        }

        #endregion

        #endregion
    }
}
