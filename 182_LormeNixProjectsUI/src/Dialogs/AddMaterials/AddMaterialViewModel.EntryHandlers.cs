/*
 * Handles the add-material dialog's reactions to user input: picking or typing a material or
 * category, choosing a part code, editing stock or actual length, switching cost scheme, and
 * toggling quick, linear/area and volume entry modes. Most paths lead to
 * HandleChangeSelectedMaterial, which looks up costs, refreshes stock lengths, rebuilds the
 * Prototype item, updates visibility and command availability, and moves focus. Shared state
 * includes Prototype, the selected category and material, the stock-length dictionary and the mode
 * flags. The mode flags decide whether Prototype is kept as an IndividualItem or converted to a
 * CompositeItem. Length handlers write to Prototype's first piece or to QuickEntryItem and then
 * reprice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Ex;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Ex;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Fusion.Resources.Icons;
using LormeNix.Infrastructure.SecurityFramework;
using LormeNix.Infrastructure.UI.ExceptionHandling;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.ApplicationFramework.Commands;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.DisplayModels.GridServerModes;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Message;
using LormeNix.Materials.ViewModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.Defaults;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ItemManagers;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.UI.Controls.AddedMaterialsControl;
using LormeNix.ProjectManagement.UI.Controls.AddMaterialsControl;
using LormeNix.ProjectManagement.UI.Dialogs.MaterialComponents;
using LormeNix.ProjectManagement.UI.Views.Home;
using LormeNix.Reporting.ReportEngine.ReportManagers.CategoryFilters;
using Unity.Resolution;
using MessageToken = LormeNix.Common.UI.Constants.MessageToken;
using PreferenceName = LormeNix.Administration.BusinessManagers.PreferenceName;
using LengthConverter = LormeNix.Foundation.Units.UI.LengthConverter;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    #region ConstructorMethods

    public sealed partial class AddMaterialViewModel
    {
        /// <summary>
        /// Central reaction to a new or cleared material selection; a null displayMaterial means
        /// nothing is selected, so costs are empty. The order matters: costs are looked up and
        /// stock lengths refreshed before Prototype is rebuilt, and the later visibility, command,
        /// category and focus steps all read the rebuilt Prototype and the current mode flags.
        /// </summary>
        private void HandleChangeSelectedMaterial(DisplayMaterial displayMaterial, Formula initialItemFormula, FacilityItemListItem standardListItem = null, bool moveFocusToTargetControl = false)
        {
            IEnumerable<MaterialCost> materialsWithCaclculatedCosts;
            if (displayMaterial != null)
            {
                // A material with no category id is looked up under Guid.Empty; the pricing engine
                // maps the material category to a cost category within the currently selected cost
                // scheme.
                _selectedMaterialMaterialCostCategory = _controller.PricingEngine.GetMaterialCostCategoryForMaterialCategory(_selectedMaterialCostScheme.Id,
                            displayMaterial.MaterialCategoriesId.HasValue ? displayMaterial.MaterialCategoriesId.Value : Guid.Empty);
                // The indexer requires every cost category id the pricing engine can return to be
                // a key in _validMaterialsPerCostCategoryDic; a missing key throws
                // KeyNotFoundException.
                _validMaterialsPerCategory = _validMaterialsPerCostCategoryDic[_selectedMaterialMaterialCostCategory.Id];
                // The cost lookup is rebuilt on every selection using the current UTC time, so
                // costs reflect the moment of selection.
                _materialCostList = _materialCostsApi.CreateMaterialCostLookup(_selectedMaterialMaterialCostCategory, DateTime.UtcNow);

                // A null lookup or a material with no cost entry falls back to an empty sequence,
                // so UpdateStockLengths always receives a non-null sequence.
                if (_materialCostList == null || !_materialCostList.TryGetValue(displayMaterial.Id, out materialsWithCaclculatedCosts))
                {
                    materialsWithCaclculatedCosts = Enumerable.Empty<MaterialCost>();
                }

                // For a user-defined composite chosen from inventory, the dialog works on the
                // result of MakeCopy, kept in _clonedComposite and wrapped in a new
                // DisplayMaterial that also becomes _editMaterial.
                if (displayMaterial.Material is IUserdefinedComposite userdefinedComposite && displayMaterial is DisplayInventoryMaterial)
                {
                    var compositeItem = _addedMaterialsGridViewModel.SelectedItemModel != null ?
                                            _addedMaterialsGridViewModel.SelectedItemModel.Item as CompositeItem :
                                            null;
                    // When editing a grid row whose item is a composite with a user-defined
                    // material, that row's material is copied instead of the one from the picker.
                    if (_isEditMaterialFromList && compositeItem != null && compositeItem.CompositePiece.Material is IUserdefinedComposite)
                    {
                        userdefinedComposite = compositeItem.CompositePiece.Material as IUserdefinedComposite;
                    }
                    _clonedComposite = userdefinedComposite.MakeCopy();
                    displayMaterial = DisplayMaterial.Create(new MaterialModel(_clonedComposite));
                    _editMaterial = displayMaterial;
                }
            }
            else
            {
                materialsWithCaclculatedCosts = Enumerable.Empty<MaterialCost>();
            }

            UpdateStockLengths(materialsWithCaclculatedCosts, displayMaterial);

            // In edit mode, clearing the material leaves the existing Prototype alone; a prototype
            // is only rebuilt while adding or when a material is present.
            if (_addMaterial || displayMaterial != null)
            {
                // During edit initialization the first null selection only ends the initialization
                // phase and does not rebuild Prototype.
                if (_isInitializingEditMaterialFromList && displayMaterial == null)
                {
                    _isInitializingEditMaterialFromList = false;
                }
                else
                {
                    // In linear/area/volume modes Prototype is converted to a composite rather
                    // than recreated from scratch.
                    if (IsInLinearAreaInputMode || IsInVolumeInputMode)
                    {
                        UpdatePrototypeInLinearAreaVolumeQuickInputMode();
                    }
                    else
                    {
                        Prototype = CreateOrUpdatePrototype(displayMaterial, initialItemFormula, standardListItem, true);
                        if (Prototype is CompositeItem && Prototype.Pricing != null)
                        {
                            SetOldPricing(Prototype.Pricing);
                        }
                    }
                }
            }

            OnPropertyChanged(() => IsSpecialOrderFlagModifiable);

            UpdateSelectedPartCode();

            // Quick entry mode sets IsActualLengthVisible itself in ToggleQuickEntryMode, so it is
            // only recomputed here for standard input. It is true for stock-length materials, or
            // for manual entries that have a stock length.
            if (!IsInQuickEntryMode && !IsInLinearAreaInputMode && !IsInVolumeInputMode)
            {
                var individualItem = Prototype as IndividualItem;
                IsActualLengthVisible = individualItem != null && (_itemMBC.IsStockLengthMaterial(individualItem) || (displayMaterial != null && displayMaterial.IsManualEntryItem && displayMaterial.HasStockLength));
            }

            // Cost editing needs both the permission and an IndividualItem prototype, so
            // composites are never cost-editable here.
            IsCostEditable = HasCostEditPermission && Prototype is IndividualItem;

            RaiseCanExecuteChanged();

            // For composite prototypes, linear/area/volume modes reset the quick input view
            // (unless editing from the list), while standard input sends the composite, its
            // material and the category lists to the Conductor.
            if (Prototype is CompositeItem && displayMaterial != null)
            {
                if (IsInLinearAreaInputMode || IsInVolumeInputMode)
                {
                    if (!IsEditMaterialFromList)
                    {
                        ResetLinearAreaVolumeQuickInputEntryView();
                    }
                }
                else
                {
                    Conductor.Handle(new CompositeItemSelectedMessage((CompositeItem)Prototype, displayMaterial.Material, _applicationCategories,
                            _materialCategories));
                }
            }

            // A chosen standard list item switches the dialog into the entry mode matching its
            // input type.
            if (IsInStandardItemListMode && SelectedStandardItemList != null && standardListItem != null)
            {
                SetStandardListItemInputMode(standardListItem);
            }

            // When a material is picked without a category, the category is inferred from the
            // material's category id; a material with no category id leaves SelectedCategory null.
            if (SelectedCategory == null && displayMaterial != null)
            {
                if (displayMaterial.MaterialCategoriesId.HasValue)
                {
                    SelectedCategory = _categories.FirstOrDefault(category =>
                    {
                        var id = category.Id;
                        return id.Equals(displayMaterial.MaterialCategoriesId.Value);
                    });
                    EditMaterial = displayMaterial;
                }
            }

            // Focus rules: no material goes back to the material box; outside list mode a material
            // moves focus to the label, except in linear/area/volume modes where focus is left as
            // is. In list mode focus stays on the list unless moveFocusToTargetControl asks to
            // jump to the input control.
            if (displayMaterial == null && !IsInStandardItemListMode)
            {
                ExecuteAsync(_view.FocusOnMaterial);
            }
            else
            {
                if (!IsInStandardItemListMode)
                {
                    if (!IsInLinearAreaInputMode && !IsInVolumeInputMode)
                    {
                        ExecuteAsync(_view.FocusOnLabel);
                    }
                }
                else
                {
                    if (!moveFocusToTargetControl)
                    {
                        ExecuteAsync(() =>
                        {
                            _view.FocusOnStandardItemList();
                        });
                    }
                    else
                    {
                        // This branch relies on standardListItem being non-null whenever
                        // moveFocusToTargetControl is true in list mode. None focuses the label,
                        // Quick focuses total quantity, and any other mode is handed to the quick
                        // input control by message.
                        var quickInputType = this.GetQuickInputModeType(standardListItem.InputType);

                        switch (quickInputType)
                        {
                            case QuickInputModeTypes.None:
                                ExecuteAsync(_view.FocusOnLabel);
                                break;
                            case QuickInputModeTypes.Quick:
                                ExecuteAsync(_view.FocusOnTotalQuantity);
                                break;
                            default:
                                Conductor.Handle(new QuickInputUCFocusMessage());
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All three mode flags are cleared first, so at most one mode ends up active; Linear and
        /// Area share the same toggle, and any other input type leaves every quick mode off.
        /// </summary>
        private void SetStandardListItemInputMode(FacilityItemListItem standardListItem)
        {
            IsInLinearAreaInputMode = false;
            IsInQuickEntryMode = false;
            IsInVolumeInputMode = false;

            switch (standardListItem.InputType)
            {
                case UserInputModeTypes.Quick:
                    ToggleQuickEntryMode(true);
                    break;
                case UserInputModeTypes.Linear:
                    ToggleQuickLinearAreaInputMode(true);
                    break;
                case UserInputModeTypes.Area:
                    ToggleQuickLinearAreaInputMode(true);
                    break;
                case UserInputModeTypes.Volume:
                    ToggleQuickVolumeInputMode(true);
                    break;
            }
        }

        /// <summary>
        /// Finds the part code for a material and stock length, or null when there is no material
        /// or it has no product. Lengths are compared as converted display strings, so two floats
        /// that display the same match. With the default stockLength of 0, or when no exact match
        /// exists for a stock-length material, a part code with zero stock length is used as the
        /// fallback.
        /// </summary>
        private DisplayPartCode GetDisplayPartCode(DisplayMaterial displayMaterial, float stockLength = 0)
        {
            var lcUc = new LengthConverter();
            var convertedLength = lcUc.Convert(stockLength, null, null, null).ToString();

            if (displayMaterial == null || !displayMaterial.HasProduct)
            {
                return null;
            }

            var displayPartCode = _partCodes.FirstOrDefault(fpc => fpc.Key.Equals(displayMaterial.Key) &&
                    lcUc.Convert(fpc.FacilityPartCode.StockLength.Length, null, null, null).ToString().Equals(convertedLength));

            if (displayMaterial.HasStockLength && displayPartCode == null)
            {
                displayPartCode = _partCodes.FirstOrDefault(fpc => fpc.Key.Equals(displayMaterial.Key) &&
                        fpc.FacilityPartCode.StockLength.Length.Equals(0));
            }

            return displayPartCode;
        }

        /// <summary>
        /// Raised after material or Prototype changes, because the availability of each quick mode
        /// and the add, skip and previous commands depends on them.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            OnPropertyChanged(() => IsQuickEntryModeAvailable);
            OnPropertyChanged(() => IsLinearQuickInputModeAvailable);
            OnPropertyChanged(() => IsAreaQuickInputModeAvailable);
            OnPropertyChanged(() => IsLinearAreaQuickInputModeAvailable);
            OnPropertyChanged(() => IsVolumeInputModeAvailable);
            _addItemCommand.RaiseCanExecuteChanged();
            _quickEntryCommand.RaiseCanExecuteChanged();
            _quickLinearAreaInputCommand.RaiseCanExecuteChanged();
            _quickVolumeInputCommand.RaiseCanExecuteChanged();
            _skipItemCommand.RaiseCanExecuteChanged();
            _prevItemCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Applies a stock length chosen or typed by the user. A string listed in
        /// _stockLengthDictionary uses its stored value; other text is converted back through
        /// LengthConverter in small units with the invariant culture. When the dictionary is null
        /// the value stays 0 and nothing is applied, as with any non-positive result.
        /// </summary>
        private void OnStockLengthChanged(string stockLength)
        {
            var stockLengthFp = 0.0f;
            var lcUc = new LengthConverter() { ExternalUnits = LengthUnitType.Small.ToString() };

            if (stockLength == null)
            {
                return;
            }

            if (_stockLengthDictionary != null && !_stockLengthDictionary.TryGetValue(stockLength, out stockLengthFp))
            {
                stockLengthFp = Convert.ToSingle(lcUc.ConvertBack(stockLength, typeof(string), null, new System.Globalization.CultureInfo("")));
            }

            if (stockLengthFp <= 0)
            {
                return;
            }

            if (IsInQuickEntryMode)
            {
                // The flag lets ActualLengthChanged process the next actual-length change in quick
                // entry mode; it is consumed there.
                _isUpdatingQuickEntryItem = true;
                QuickEntryItem.StockLength = stockLengthFp;
                UpdateSelectedPartCode();
            }
            else if (Prototype != null && SelectedMaterial != null)
            {
                // Only the first piece of Prototype receives the stock length.
                Prototype.Pieces.First().StockLength = stockLengthFp;
                UpdateSelectedPartCode();
            }
        }

        /// <summary>
        /// A manual stock length change turns off rounding to stock length on the first piece
        /// before applying the value, then reprices the prototype outside quick entry mode.
        /// </summary>
        private void ManualStockLengthChange(string stockLength)
        {
            if (Prototype != null)
            {
                Prototype.Pieces.First().IsRoundedToStockLength = false;
            }
            OnStockLengthChanged(stockLength);

            if (Prototype != null && SelectedMaterial != null && !IsInQuickEntryMode)
            {
                CalculatePriceForItem(Prototype, false, false, true);
            }
        }

        /// <summary>
        /// Reacts to an edited actual length; null is ignored. In quick entry mode it acts only
        /// after a stock length change has set _isUpdatingQuickEntryItem, and clears that flag.
        /// </summary>
        private void ActualLengthChanged(float? actualLength)
        {
            if (actualLength == null)
            {
                return;
            }

            if (IsInQuickEntryMode)
            {
                if (!_isUpdatingQuickEntryItem)
                {
                    return;
                }

                _isUpdatingQuickEntryItem = false;
            }

            // Manual entry items only grow their stock length to fit: actual 10 with stock 8 sets
            // stock to 10, while stock 12 stays 12. No repricing happens on this path.
            if (SelectedMaterial.IsManualEntryItem)
            {
                var piece = Prototype.Pieces.First();
                if (piece.StockLength < actualLength)
                {
                    piece.StockLength = actualLength.Value;
                }
                return;
            }

            if (!SelectedMaterial.HasProduct)
            {
                return;
            }

            // A non-positive stock length with wastage skips the length update, but outside quick
            // entry mode the prototype is still repriced below.
            var stockLengthWithWastage = GetStockLengthWithWastage(SelectedCategory, SelectedMaterial, actualLength.Value,
                    SelectedMaterialMaterialCostCategory, IsRoundedToStockLength);

            if (stockLengthWithWastage > 0)
            {
                if (!IsInQuickEntryMode)
                {
                    UpdateLengthForItem(Prototype, SelectedMaterial, actualLength.Value, stockLengthWithWastage);
                }
                else
                {
                    UpdateLengthForQuickEntryItem(QuickEntryItem, actualLength.Value, stockLengthWithWastage);
                }
            }

            if (Prototype != null && SelectedMaterial != null && !IsInQuickEntryMode)
            {
                CalculatePriceForItem(Prototype, false, false, true);
            }
        }

        /// <summary>
        /// Moves the stock-length list selection and returns whether an entry was selected. Zero
        /// clears the selection if 0 is a listed value; an exact match is selected. Otherwise, with
        /// rounding on, the first value greater than the measurement, in the dictionary's
        /// enumeration order, is chosen: values 96, 120, 144 in that order with measurement 100
        /// select 120.
        /// </summary>
        private bool UpdateStockLengthListView(float actualMeasurement, float stockLength)
        {
            if (_stockLengthDictionary == null)
            {
                return false;
            }

            var convertedStockLength = GetConvertedStockLength(stockLength);

            if (stockLength == 0)
            {
                if (_stockLengthDictionary.Values.Contains(stockLength))
                {
                    ConvertedStockLengthListView.MoveCurrentTo(-1);
                }
                return false;
            }

            if (_stockLengthDictionary.Values.Contains(stockLength))
            {
                ConvertedStockLengthListView.MoveCurrentTo(convertedStockLength.Key);
                return true;
            }

            if (!IsRoundedToStockLength)
            {
                return false;
            }

            foreach (var lengthVal in _stockLengthDictionary.Values)
            {
                if (lengthVal > actualMeasurement)
                {
                    var next = GetConvertedStockLength(lengthVal);
                    ConvertedStockLengthListView.MoveCurrentTo(next.Key);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the display string for a stock length by exact float equality; with no match or
        /// no dictionary it returns the default pair, a null key and 0.
        /// </summary>
        private KeyValuePair<string, float> GetConvertedStockLength(float stockLength)
        {
            if (_stockLengthDictionary == null)
            {
                return new KeyValuePair<string, float>();
            }

            return _stockLengthDictionary.FirstOrDefault(x => x.Value == stockLength);
        }

        /// <summary>
        /// Handles a typed material name. Composite prototypes reject any non-empty name with an
        /// error. In a non-composite category, the name is matched case-insensitively against
        /// Materials, and a new manual DisplayMaterial is created and added when none matches.
        /// Empty text while adding a new item clears the material.
        /// </summary>
        private void ProcessManualItemEntry(string itemName)
        {
            var isItemNameEmpty = string.IsNullOrWhiteSpace(itemName);

            if (Prototype is CompositeItem)
            {
                if (!isItemNameEmpty)
                {
                    LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(LormeNix.ProjectManagement.Resources.Resource.Error_ModifyMaterials_ManualEntryMaterialForCompositeItem);
                }
            }
            else if (!isItemNameEmpty && !IsInStandardItemListMode && SelectedCategory != null)
            {
                if (SelectedCategory.CategoryModel == null || !IsCompositeMaterialCategory(SelectedCategory.CategoryModel))
                {
                    var manualMaterial = Materials.FirstOrDefault(m => m.Name.Equals(itemName, StringComparison.OrdinalIgnoreCase));
                    if (manualMaterial == null)
                    {
                        manualMaterial = DisplayMaterial.Create(itemName, SelectedCategory.DisplayCategory);
                        Materials.Add(manualMaterial);
                    }
                    EditMaterial = manualMaterial;
                    HandleChangeSelectedMaterial(EditMaterial, null, null, false);
                }
            }
            else if (_addMaterial && !_isEditMaterialFromList && isItemNameEmpty && !IsInStandardItemListMode)
            {
                // If we are adding a new item and the edit box is empty, clear the material
                EditMaterial = null;
                HandleChangeSelectedMaterial(EditMaterial, null);
            }
        }

        /// <summary>
        /// Rebuilds Materials across all material categories, and only when no category is
        /// selected. User-defined materials are appended only if no already-collected material has
        /// the same name, ignoring case, so built-in materials win and the first of any duplicate
        /// user-defined names is kept.
        /// </summary>
        private void RefreshMaterials()
        {
            if (SelectedCategory != null)
            {
                return;
            }

            // The wait cursor covers the per-category material queries and is cleared once
            // Materials is replaced.
            Mouse.OverrideCursor = Cursors.Wait;
            var materials = new List<DisplayMaterial>();
            var userDefinedMaterials = new List<DisplayMaterial>();

            foreach (var category in _categories)
            {
                if (category.Type == MaterialListType.Materials)
                {
                    if (category.CategoryModel.IsUserDefined)
                    {
                        userDefinedMaterials.AddRange(GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel)category.CategoryModel));
                    }
                    else
                    {
                        materials.AddRange(GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel)category.CategoryModel));
                    }
                }
            }

            foreach (var userDefinedMaterial in userDefinedMaterials)
            {
                if (!materials.Exists(m => m.Name.Equals(userDefinedMaterial.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    materials.Add(userDefinedMaterial);
                }
            }

            Materials = new ObservableCollection<DisplayMaterial>(materials);
            Mouse.OverrideCursor = null;
        }

        private bool IsCompositeMaterialCategory(ICategoryModel categoryModel)
        {
            return categoryModel is MaterialCategoryModel item && item.IsComposite;
        }

        /// <summary>
        /// Handles a typed category name. A case-insensitive match in _categories is reused,
        /// otherwise a new category is created and added to Categories; it becomes both the edit
        /// and the selected category. Empty text while adding a new item clears all four
        /// selections.
        /// </summary>
        private void ProcessManualCategoryEntry(string categoryName)
        {
            if (!string.IsNullOrWhiteSpace(categoryName))
            {
                var manualCategory = _categories.FirstOrDefault(c => c.Name.Equals(categoryName, StringComparison.OrdinalIgnoreCase));
                if (manualCategory == null)
                {
                    manualCategory = DisplayCategoryModel.Create(categoryName);
                    Categories.Add(manualCategory);
                }

                EditCategory = manualCategory;
                SelectedCategory = manualCategory;
            }
            else if (_addMaterial && !_isEditMaterialFromList)
            {
                // If we are adding a new item and the edit box is empty, nullify the selections
                EditMaterial = null;
                SelectedMaterial = null;
                EditCategory = null;
                SelectedCategory = null;
            }
        }

        /// <summary>
        /// Opening the category popup ends edit initialization, so a later null material selection
        /// rebuilds Prototype normally.
        /// </summary>
        private void MaterialCategoryPopupOpening()
        {
            _isInitializingEditMaterialFromList = false;
        }

        /// <summary>
        /// Selects the category and material identified by a part code; a null part code, or no
        /// matching material category, changes nothing else.
        /// </summary>
        private void PartCodeChanged(DisplayPartCode partCode)
        {
            if (partCode == null)
            {
                return;
            }

            SelectedCategory = _categories.FirstOrDefault(matCat =>
                    matCat.Type == MaterialListType.Materials && matCat.CategoryModel.Id.Equals(partCode.ParentKey.MaterialCategoryKey));

            if (SelectedCategory != null)
            {
                SelectedMaterial = _materials.FirstOrDefault(mat => mat.Key.Equals(partCode.Key));

                if (SelectedMaterial != null && SelectedMaterial.HasStockLength)
                {
                    var actualLength = partCode.FacilityPartCode.StockLength.Length;

                    // The length update is queued at ApplicationIdle so it runs after the
                    // dispatcher has handled work triggered by the selection changes. actualLength
                    // is captured now, and the other conditions are checked again when the update
                    // runs.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    {
                        if (Prototype != null && SelectedMaterial != null && !IsInQuickEntryMode && actualLength > 0)
                        {
                            var stockLengthWithWastage = GetStockLengthWithWastage(SelectedCategory, SelectedMaterial, actualLength,
                                    SelectedMaterialMaterialCostCategory, IsRoundedToStockLength);

                            UpdateLengthForItem(Prototype, SelectedMaterial, actualLength, stockLengthWithWastage);
                            CalculatePriceForItem(Prototype, false, false, true);
                        }
                    }), DispatcherPriority.ApplicationIdle);
                }
            }
        }

        /// <summary>
        /// Switching to a scheme with the same id does nothing. Otherwise the category is reloaded
        /// under the new scheme and the previous material is reselected by key.
        /// </summary>
        private void MaterialCostSchemeChanged(MaterialCostSchemeHandle selected)
        {
            if (_selectedMaterialCostScheme.Id == selected.Id)
            {
                return;
            }

            _selectedMaterialCostScheme = selected;

            if (SelectedCategory != null)
            {
                var material = SelectedMaterial;
                OnCategoryChanged(SelectedCategory);

                if (Materials != null && material != null)
                {
                    SelectedMaterial = Materials.FirstOrDefault(dm => dm.Key == material.Key);
                    if (SelectedMaterial == null)
                    {
                        // If the previous material is no longer listed, editing falls back to the
                        // first non-null material, while adding leaves the selection empty.
                        if (!_addMaterial || _isEditMaterialFromList)
                        {
                            SelectedMaterial = Materials.First(dm => dm != null);
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Event Handlers

    public partial class AddMaterialViewModel
    {
        /// <summary>
        /// Requires a non-null value. Turning quick entry on ensures an IndividualItem prototype,
        /// shows the actual length, and applies the quick-entry rounding and alternate-costing
        /// settings. Turning it off restores the standard-input settings.
        /// </summary>
        private void ToggleQuickEntryMode(bool? value)
        {
            IsInQuickEntryMode = value.Value;

            if (value.Value)
            {
                if (!(Prototype is IndividualItem))
                {
                    Prototype = CreateOrUpdatePrototype(SelectedMaterial, null, null, true);
                }

                IsActualLengthVisible = true;
                IsRoundedToStockLength = _roundToStockLengthQuickEntrySetting;
                IsAlternateLengthCosting = _useAlternateLengthCostingQuickEntrySetting;
            }
            else
            {
                IsRoundedToStockLength = _roundToStockLengthStandardInputSetting;
                IsAlternateLengthCosting = _useAlternateLengthCostingStandardInputSetting;
            }

            _addItemCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A null check state is ignored. The prototype change runs before IsInLinearAreaInputMode
        /// is updated, and it also turns quick entry off.
        /// </summary>
        private void ToggleQuickLinearAreaInputMode(bool? isChecked)
        {
            if (isChecked != null)
            {
                OnToggleLinearAreaVolumeQuickInputMode((bool)isChecked);
                IsInLinearAreaInputMode = (bool)isChecked;
            }
        }

        private void ToggleQuickVolumeInputMode(bool? isChecked)
        {
            if (isChecked != null)
            {
                OnToggleLinearAreaVolumeQuickInputMode((bool)isChecked);
                IsInVolumeInputMode = (bool)isChecked;
            }
        }

        /// <summary>
        /// While adding, a non-individual prototype is first rebuilt as an individual item. Any
        /// individual item is then converted to a composite, and its pricing is stored with
        /// SetOldPricing. In edit mode an existing composite is kept as is, and a null Prototype
        /// leaves everything unchanged.
        /// </summary>
        private void UpdatePrototypeInLinearAreaVolumeQuickInputMode()
        {
            if (Prototype != null)
            {
                if (!(Prototype is IndividualItem) && _addMaterial)
                {
                    Prototype = CreateOrUpdatePrototype(SelectedMaterial, null, null, true);
                }
                if (Prototype is IndividualItem)
                {
                    Prototype = _itemCreatorUpdater.ConvertIndividualItemToCompositeItem(((IndividualItem)Prototype), _controller.PricingEngine);
                }

                if (Prototype != null)
                {
                    SetOldPricing(Prototype.Pricing);
                }
            }
        }

        /// <summary>
        /// Turning a linear/area/volume mode off rebuilds an individual prototype from
        /// SelectedMaterial, recomputes actual-length visibility and resets the Conductor's active
        /// view model. Either way quick entry mode ends up off.
        /// </summary>
        private void OnToggleLinearAreaVolumeQuickInputMode(bool isChecked)
        {
            if (isChecked)
            {
                UpdatePrototypeInLinearAreaVolumeQuickInputMode();
            }
            else
            {
                Prototype = CreateOrUpdatePrototype(SelectedMaterial, null, null, true);

                var individualItem = Prototype as IndividualItem;
                IsActualLengthVisible = individualItem != null && _itemMBC.IsStockLengthMaterial(individualItem);
                Conductor.ResetActiveViewModel();
            }

            IsInQuickEntryMode = false;
            _addItemCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The material-change availability check is queued asynchronously, then the quick entry
        /// command is refreshed before the mode change itself is processed.
        /// </summary>
        private void IsInQuickInputModeChanged(bool isChecked, QuickInputModeTypes inputMode)
        {
            ExecuteAsync(CanMaterialChangeOnPropertyChanged);
            _quickEntryCommand.RaiseCanExecuteChanged();

            ProcessQuickInputModeChange(isChecked, inputMode);
        }
    }

    #endregion
}
