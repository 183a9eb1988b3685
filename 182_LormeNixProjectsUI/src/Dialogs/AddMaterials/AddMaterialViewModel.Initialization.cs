/*
 * Sets up the add-or-edit material dialog's view model from an order transaction. Initialize reads
 * the saved user settings and resolves the project and facility. It then builds the
 * permission-filtered list of selectable grid columns, chooses the material cost scheme and its
 * cost lookup, and loads part codes and standard item lists. After that it fills the categories
 * and the part-code view and calls InitializeSearchSelections. GetCategories reads
 * MaterialCostSchemes and the selected cost category, so it must run after the cost-scheme setup;
 * InitializeSearchSelections in turn needs _categories filled. Loaded runs separately, once the
 * window exists, to size its controls.
 */
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Defaults.Interfaces;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Materials.API;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;
using LormeNix.Projects.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.BusinessLogic.SecurityLogic;
using LormeNix.Projects.UI.Enums;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.UserControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ConfigurationBlock = LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock;
using ConfigurationBlockManagerBC = LormeNix.Common.ConfigurationBlockComponent.Logic.ConfigurationBlockManagerBC;
using FacilityPermission = LormeNix.Infrastructure.Entity.Privilege;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public sealed partial class AddMaterialViewModel : ValidatableViewModel, ICleanupable, IViewAware<IAddMaterialWindow>, IViewModel
    {
        #region Initialization and Cleanup Methods

        #region Overriden Framework Methods

#pragma warning disable CA1502 // Average Cyclomatic Complexity: 46
        /// <summary>
        /// Order matters here: the facility and cost scheme must be resolved before GetCategories
        /// builds the per-cost-category dictionaries, and categories must exist before
        /// InitializeSearchSelections picks the edited item's category.
        /// </summary>
        private void Initialize(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                // Fails fast because _orderTransaction.ProjectId is read unconditionally below.
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            // The conductor fills _userSettings first; every field copied below depends on that.
            _conductor.InitializeUserSettings(_userSettings);
            _controlsVisibilitySettings = (AddMaterialControlsVisibilityEnum)_userSettings.AddMaterialControlsVisibility;
            _categoryGridFilterString = _userSettings.AddMaterialCategoryGridFilterString;
            _useAlternateLengthCostingQuickEntrySetting = _userSettings.AddMaterialUseAlternateLengthCostingQuickEntrySetting;
            _useAlternateLengthCostingStandardInputSetting = _userSettings.AddMaterialUseAlternateLengthCostingStandardInputSetting;
            _useAlternateLengthCostingQuickLinearInputSetting = _userSettings.AddMaterialUseAlternateLengthCostingLinearInputSetting;
            _roundToStockLengthStandardInputSetting = _userSettings.AddMaterialRoundToStockLengthStandardInputSetting;
            _roundToStockLengthQuickEntrySetting = _userSettings.AddMaterialRoundToStockLengthQuickEntrySetting;
            _orderTransaction = orderTransaction;

            // Configure and initialize lookup view models.
            _formulaLookUpViewModel.Initialize();
            // The lambda reads Prototype when the event fires, not when it is subscribed, so a
            // Prototype replaced later is still the one passed on.
            _formulaLookUpViewModel.ItemFormulaChanged += (a, b) => OnItemQuantityFormulaChanged(Prototype);
            _addedMaterialsGridViewModel.SelectedItemFormulaChangedDelegate += OnItemQuantityFormulaChanged;

            // Starts empty so later code sees a non-null list when there is no project or
            // facility, or when the dialog is not in add mode.
            _standardItemLists = new List<FacilityItemList>();

            // When the project is not in the cache, every facility-dependent step below is skipped
            // and only the steps after the outer block run.
            _project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(_orderTransaction.ProjectId);

            if (_project != null)
            {
                Facility facility = GetFacility();

                if (facility != null)
                {
                    _facility = facility;

                    // Starts from every enum value; columns whose position or presence depends on
                    // permissions or mode are removed and re-inserted at fixed places below.
                    IList<AddMaterialControlsVisibilityEnum> addControlsList =
                        Enum.GetValues(typeof(AddMaterialControlsVisibilityEnum))
                            .Cast<AddMaterialControlsVisibilityEnum>()
                            .ToList();

                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.MaterialDescription);
                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.ProjectTreeHierarchy);
                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.MaterialCostCategory);
                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.UserQuantity);
                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.LabelSuffix);
                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.IsSpecialOrder);

                    // Bitmask test: the Update bit must be set. For example, a privilege of
                    // Read|Update masked with Update gives Update, so the test is true; Read alone
                    // gives zero, so it is false.
                    HasCostEditPermission =
                        FacilityPermission.Update == (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.Costing, _facility) & FacilityPermission.Update);

                    if (HasCostEditPermission)
                    {
                        // Cost category becomes the first selectable column when the user may edit
                        // costs.
                        addControlsList.Insert(0, AddMaterialControlsVisibilityEnum.MaterialCostCategory);
                    }

                    if (AddMaterial)
                    {
                        // Both inserts use the same index, so the second one lands in front of the
                        // first. If Label sits at 5, ProjectTreeHierarchy goes to 5 and Label
                        // moves to 6; MaterialDescription then takes 5, giving
                        // MaterialDescription, ProjectTreeHierarchy, Label.
                        int labelIndex = addControlsList.IndexOf(AddMaterialControlsVisibilityEnum.Label);
                        addControlsList.Insert(labelIndex, AddMaterialControlsVisibilityEnum.ProjectTreeHierarchy);
                        addControlsList.Insert(labelIndex, AddMaterialControlsVisibilityEnum.MaterialDescription);
                        _addedMaterialsGridViewModel.ProjectTreeHierarchies = _projectTreeHierarchies;
                    }

                    // Visibility and editability of prices both come from the Read bit of the
                    // pricing privilege.
                    var pricingPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.PricingInformation, _facility);
                    IsPriceVisible = FacilityPermission.Read == (pricingPermissions & FacilityPermission.Read);
                    IsPriceEditable = FacilityPermission.Read == (pricingPermissions & FacilityPermission.Read);

                    if (!IsPriceVisible)
                    {
                        // Clears the flag bits in the saved settings as well as removing the
                        // columns, so a column that was turned on earlier does not reappear for a
                        // user who lacks pricing rights.
                        _controlsVisibilitySettings &= ~(AddMaterialControlsVisibilityEnum.UnitPrice | AddMaterialControlsVisibilityEnum.Discount);
                        addControlsList.Remove(AddMaterialControlsVisibilityEnum.UnitPrice);
                        addControlsList.Remove(AddMaterialControlsVisibilityEnum.Discount);
                    }

                    // DiscountAllow is removed unconditionally and is not re-inserted later.
                    addControlsList.Remove(AddMaterialControlsVisibilityEnum.DiscountAllow);

                    var priceAndCostPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.PricingAndCostingInformation, _facility);
                    // Cost visibility needs price visibility plus Read on the combined
                    // pricing-and-costing privilege.
                    IsCostVisible = IsPriceVisible && (FacilityPermission.Read == (priceAndCostPermissions & FacilityPermission.Read));

                    if (!IsCostVisible)
                    {
                        _controlsVisibilitySettings &= ~(AddMaterialControlsVisibilityEnum.UnitCost | AddMaterialControlsVisibilityEnum.Markup);
                        addControlsList.Remove(AddMaterialControlsVisibilityEnum.UnitCost);
                        addControlsList.Remove(AddMaterialControlsVisibilityEnum.Markup);
                    }

                    // UserQuantity goes directly after WastageQuantity; if WastageQuantity were
                    // absent, IndexOf returns -1 and the insert lands at index 0.
                    int userQtyIndex = addControlsList.IndexOf(AddMaterialControlsVisibilityEnum.WastageQuantity);
                    addControlsList.Insert(userQtyIndex + 1, AddMaterialControlsVisibilityEnum.UserQuantity);

                    // LabelSuffix is placed right after Label, which by now may follow the
                    // MaterialDescription and ProjectTreeHierarchy entries added in add mode.
                    int labelSuffixIndex = addControlsList.IndexOf(AddMaterialControlsVisibilityEnum.Label);
                    addControlsList.Insert(labelSuffixIndex + 1, AddMaterialControlsVisibilityEnum.LabelSuffix);

                    // IsSpecialOrder is placed directly after PartCode.
                    int specialOrderIndex = addControlsList.IndexOf(AddMaterialControlsVisibilityEnum.PartCode);
                    addControlsList.Insert(specialOrderIndex + 1, AddMaterialControlsVisibilityEnum.IsSpecialOrder);

                    // Snapshot of the final ordered column set offered to the user.
                    _availableAddMaterialsVisibilityControls = addControlsList.ToArray();

                    // Report groups are shown unless the facility's suppressible features hide the
                    // ReportGroup type.
                    _isReportGroupsVisible =
                        !new FeatureSuppressionSettingsHelper()
                            .IsGroupTypeSuppressed(_facility?.Id, _controller.SuppressibleFeatures, typeof(ReportGroup).ToString());

                    Guid? materialCostSchemeId;
                    // The block is cast with as, so _currentBlock is null if the manager returns a
                    // different IConfigurationBlock implementation.
                    IConfigurationBlock currentBlock = ConfigurationBlockManagerBC.Instance
                        .GetBlock<MaterialCategoryConfigurationBlockElement>(_facility);
                    _currentBlock = currentBlock as ConfigurationBlock;

                    materialCostSchemeId = null;
                    List<MaterialCostSchemeHandle> materialCostSchemes;

                    // When editing an item that already has a cost category, the scheme is the one
                    // whose category matches the item; otherwise the structure's own scheme id is
                    // used. The two branches pass different flags to GetMaterialCostSchemes.
                    if (!AddMaterial && _addedMaterialsGridViewModel.SelectedItemModel.Item.MaterialCostCategoryId.HasValue)
                    {
                        materialCostSchemes = _materialService.GetMaterialCostSchemes(_facility, true).ToList();
                        MaterialCostSchemeHandle itemMaterialCostScheme = materialCostSchemes.FirstOrDefault(
                            mcs => mcs.MaterialCostCategoryId == _addedMaterialsGridViewModel.SelectedItemModel.Item.MaterialCostCategoryId);

                        if (itemMaterialCostScheme != null)
                        {
                            materialCostSchemeId = itemMaterialCostScheme.Id;
                        }
                    }
                    else
                    {
                        materialCostSchemes = _materialService.GetMaterialCostSchemes(_facility, false).ToList();
                        materialCostSchemeId = _structure.MaterialCostSchemeId;
                    }

                    // The pricing engine's facility default is tried first; the materials API
                    // default is used only when that returns null.
                    MaterialCostSchemeHandle defaultMCS = _controller.PricingEngine.GetDefaultMaterialCostSchemeInFacility(_facility) ?? _materialCostsApi.GetDefaultMaterialCostScheme(_facility);

                    // Falls back to the default scheme when no id was found or the id is not in
                    // the loaded list, and appends the default scheme if it is missing. This
                    // guarantees that the First call below finds a match.
                    if (!materialCostSchemeId.HasValue
                        || materialCostSchemes.All(mcs => mcs.Id != materialCostSchemeId.Value))
                    {
                        materialCostSchemeId = defaultMCS.Id;
                        if (materialCostSchemes.All(mcs => mcs.Id != defaultMCS.Id))
                        {
                            materialCostSchemes.Add(_materialCostsApi.GetMaterialCostScheme(defaultMCS.Id));
                        }
                    }

                    _selectedMaterialCostScheme =
                        materialCostSchemes.First(mcs => mcs.Id == materialCostSchemeId.Value);

                    // The combo source is sorted by name, with its current item set to the chosen
                    // scheme.
                    _materialCostSchemes = new ListCollectionView(materialCostSchemes);
                    _materialCostSchemes.SortDescriptions.Add(new SortDescription(nameof(MaterialCostSchemeHandle.Name),  System.ComponentModel.ListSortDirection.Ascending));
                    _materialCostSchemes.MoveCurrentTo(_selectedMaterialCostScheme);

                    // The cost lookup is built for the current UTC time and only when the scheme's
                    // cost category resolves; otherwise _materialCostList keeps its previous
                    // value.
                    _selectedMaterialMaterialCostCategory =
                        _materialCostsApi.GetMaterialCostCategory(_selectedMaterialCostScheme.MaterialCostCategoryId);

                    if (_selectedMaterialMaterialCostCategory != null)
                    {
                        _materialCostList = _materialCostsApi
                            .CreateMaterialCostLookup(_selectedMaterialMaterialCostCategory,
                                                      DateTime.UtcNow);
                    }

                    _facilityPartCodeModels = DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(_facility.Id);

                    _partCodes = _facilityPartCodeModels.Select(fpc => new DisplayPartCode(fpc)).ToList();

                    // Standard item lists are loaded only in add mode, matching the Standard Item
                    // List category that GetCategories adds in that mode.
                    if (_addMaterial)
                    {
                        _standardItemLists = _materialService.GetStandardItemLists(_facility);
                    }
                }
            }

            // Runs even when no project or facility was found, so _structure must already be set.
            _lengthRoundingWastageSchemeId = _structure.LengthRoundingWastageSchemeId;

            // GetCategories also builds _validMaterialsPerCostCategoryDic as a side effect.
            foreach (var item in GetCategories())
            {
                _categories.Add(item);
            }

            // Keeps only part codes whose material appears among the materials displayed for their
            // parent material category, looked up through the category cache.
            _partCodesView = new ListCollectionView(_partCodes.Where(dpc => GetMaterialsToDisplayForMaterialCategory(DataModel.Instance.MaterialCategoryCache[dpc.ParentKey.MaterialCategoryKey]).Any(dm => dm.Key == dpc.Key)).ToList());

            _multipleStructureMaterialsData = new ObservableCollection<MultipleStructureMaterialTransactionDisplayModel>();

            // Must come last because it selects from _categories and may switch input modes.
            InitializeSearchSelections();
        }
#pragma warning restore CA1502

        // Called when the Window containing this ViewModel is loaded.
        private void Loaded()
        {
            // We are doing this code here, and not in the xaml behind, because we can't guarantee the controls/values are styled correctly when setting the window visibility, etc. in the xaml behind.
            CompositeItem compositeItem = null;
            // Stays false when no item is selected, as in a plain add.
            bool isCompositeOrIndividualMode = false;
            if (_addedMaterialsGridViewModel.SelectedItemModel != null)
            {
                compositeItem = _addedMaterialsGridViewModel.SelectedItemModel.Item as CompositeItem;
                // && binds tighter than ||, so this reads as: a composite item with a quick input
                // mode of None or lower, or any IndividualItem.
                isCompositeOrIndividualMode = compositeItem != null && compositeItem.QuickInputModeType <= QuickInputModeTypes.None || _addedMaterialsGridViewModel.SelectedItemModel.Item is IndividualItem;
            }

            // Window sizing happens here, after load, so it runs once the controls exist.
            View.SetWindowControlSizesForMode(AddMaterial, isCompositeOrIndividualMode);
        }

        /// <summary>
        /// Result order is application categories, then material categories, then, in add mode
        /// only, a Standard Item List entry. It also rebuilds the per-cost-category material
        /// dictionaries.
        /// </summary>
        private IEnumerable<DisplayCategoryModel> GetCategories()
        {
            _materialCategories = MaterialApi.Definitions.GetMaterialCategoryModels();
            _applicationCategories = MaterialApi.MaterialLists.GetApplicationCategoryModels(false).ToList();
            var selectedStructureType = new List<DisplayCategoryModel>();

            if (!_addMaterial)
            {
                // In edit mode, material categories are narrowed by ShowMaterialCategory; in add
                // mode all of them are kept.
                _materialCategories = _materialCategories.Where(ShowMaterialCategory).ToList();
            }
            else
            {
                selectedStructureType.Add(DisplayCategoryModel.Create(Resource.StandardItemList_TypeName));
            }

            var result = _applicationCategories.Concat<ICategoryModel>(_materialCategories).Select(categoryModel => DisplayCategoryModel.Create(categoryModel)).Concat(selectedStructureType).ToArray();
            // Flags display entries whose name and type collide so they can be told apart.
            MarkDuplicates(result);
            // Maps cost category id to category id to a list of materials; every list starts empty
            // here.
            _validMaterialsPerCostCategoryDic = new Dictionary<Guid, Dictionary<Guid, List<DisplayMaterial>>>();
            foreach (MaterialCostSchemeHandle mcs in MaterialCostSchemes.SourceCollection)
            {
                foreach (Guid materialCostCategoryId in _controller.PricingEngine.GetMaterialCostCategoryIdsInScheme(mcs.Id))
                {
                    // A cost category that appears in several schemes gets only one dictionary,
                    // built the first time it is seen.
                    if (!_validMaterialsPerCostCategoryDic.ContainsKey(materialCostCategoryId))
                    {
                        Dictionary<Guid, List<DisplayMaterial>> categoryDic = new Dictionary<Guid, List<DisplayMaterial>>();
                        foreach (DisplayCategoryModel category in result)
                        {
                            // Guards against two display categories sharing an Id, which would
                            // make Add throw.
                            if (!categoryDic.ContainsKey(category.Id))
                            {
                                categoryDic.Add(category.Id, new List<DisplayMaterial>());
                            }
                        }

                        _validMaterialsPerCostCategoryDic.Add(materialCostCategoryId, categoryDic);

                        if (_selectedMaterialMaterialCostCategory != null && materialCostCategoryId == _selectedMaterialMaterialCostCategory.Id)
                        {
                            // _validMaterialsPerCategory refers to the same dictionary instance
                            // stored for the selected cost category, so filling one fills the
                            // other.
                            _validMaterialsPerCategory = categoryDic;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only entries in a group of two or more get UseFullName set. For example, two material
        /// categories both named "Steel" are flagged, while a lone "Steel" of another type is not.
        /// Flags that are already set are not cleared.
        /// </summary>
        private void MarkDuplicates(IEnumerable<DisplayCategoryModel> categories)
        {
            foreach (var category in
                categories
                    .GroupBy(category => Tuple.Create(category.Name, category.CategoryType))
                    .Where(grouping => grouping.Count() > 1)
                    .SelectMany(grouping => grouping))
            {
                category.UseFullName = true;
            }
        }

        private void InitializeSearchSelections()
        {
            // If not editing the Add Materials screen, set the state of these two controls.
            IsRoundedToStockLength = _addMaterial && !_isEditMaterialFromList ? _userSettings.AddMaterialRoundToStockLengthStandardInputSetting : _addedMaterialsGridViewModel.SelectedItemModel.Item.Pieces.First().IsRoundedToStockLength;
            // In plain add mode the two toggles come from saved settings; when editing, they come
            // from the first piece of the selected item, and First throws if the item has no
            // pieces.
            IsAlternateLengthCosting = _addMaterial && !_isEditMaterialFromList ? _userSettings.AddMaterialUseAlternateLengthCostingStandardInputSetting : _addedMaterialsGridViewModel.SelectedItemModel.Item.Pieces.First().IsAlternateLengthCosting;

            // If not editing the Add Materials screen, skip selection of the current category/material.
            if (_addMaterial && !_isEditMaterialFromList)
            {
                // Plain add mode has no existing category or material to preselect.
                return;
            }

            // Initialize the initially selected material category.
            _selectedCategory = null;

            // The item's application category wins; otherwise the first piece's material category
            // is used.
            var categoryId = _addedMaterialsGridViewModel.SelectedItemModel.Item.ApplicationCategoryId ?? _addedMaterialsGridViewModel.SelectedItemModel.Item.Pieces.Select(piece => piece.MaterialCategoriesID).FirstOrDefault();

            if (!categoryId.HasValue)
            {
                // Composite items keep their pieces inside CompositePiece, so that is checked when
                // the item's own pieces yield nothing.
                categoryId = (_addedMaterialsGridViewModel.SelectedItemModel.Item as CompositeItem)?.CompositePiece.Pieces.FirstOrDefault()?.MaterialCategoriesID;
            }

            if (categoryId.HasValue)
            {
                EditCategory = _categories.FirstOrDefault(category => category.Id.Equals(categoryId));
            }

            // When no known category matches, a category is built from the item's manual category
            // and appended so the selection has something to bind to.
            if (EditCategory == null)
            {
                EditCategory = DisplayCategoryModel.Create(_addedMaterialsGridViewModel.SelectedItemModel.Item.ManualCategory);
                Categories.Add(EditCategory);
            }
            SelectedCategory = EditCategory;

            // Initialize the initially selected material.
            var materialId = _addedMaterialsGridViewModel.SelectedItemModel.Item.Pieces.Select(piece => piece.MaterialId).FirstOrDefault();

            // Same composite fallback as for the category, this time for the material id.
            if (!materialId.HasValue && _addedMaterialsGridViewModel.SelectedItemModel.Item is CompositeItem)
            {
                materialId = ((CompositeItem)_addedMaterialsGridViewModel.SelectedItemModel.Item).CompositePiece.Pieces.Select(piece => piece.MaterialId).FirstOrDefault();
            }

            if (materialId.HasValue)
            {
                // EditMaterial can end up null here if Materials holds no entry with this id.
                EditMaterial = Materials.FirstOrDefault(material => material.Id.Equals(materialId));
            }
            else
            {
                // Items without a material id get a display material built from their description
                // under the selected category.
                EditMaterial = DisplayMaterial.Create(_addedMaterialsGridViewModel.SelectedItemModel.Item.Description, SelectedCategory.DisplayCategory);
                Materials.Add(EditMaterial);
            }

            // Make a copy of the item for pricing reasons.
            Prototype = CopyItem(_addedMaterialsGridViewModel.SelectedItemModel.Item);

            // Runs the normal material-change handling for the preselected material with no prior
            // selection.
            HandleChangeSelectedMaterial(EditMaterial, null, null, false);

            if (_addMaterial && !_isEditMaterialFromList)
            {
                return;
            }

            // Non-composite items are treated as mode 0, so neither quick mode is entered for
            // them.
            QuickInputModeTypes quickInputModeType = _addedMaterialsGridViewModel.SelectedItemModel.Item is CompositeItem ? ((CompositeItem)_addedMaterialsGridViewModel.SelectedItemModel.Item).QuickInputModeType : 0;
            // If Quick Input Mode is LinearArea, switch to quick linear areaInputMode
            if (quickInputModeType > QuickInputModeTypes.None)
            {
                // Linear and Area both use the linear/area input mode; the toggle is skipped if
                // that mode is already on.
                if (((quickInputModeType == QuickInputModeTypes.Linear) ||
                     (quickInputModeType == QuickInputModeTypes.Area)) &&
                    !IsInLinearAreaInputMode)
                {
                    ToggleQuickLinearAreaInputMode(true);
                }

                // Volume mode is switched on only if it is not already active.
                if ((quickInputModeType == QuickInputModeTypes.Volume) &&
                    !IsInVolumeInputMode)
                {
                    ToggleQuickVolumeInputMode(true);
                }
            }
        }
        #endregion Overriden Framework Methods

        #endregion Initialization and Cleanup Methods
    }
}
