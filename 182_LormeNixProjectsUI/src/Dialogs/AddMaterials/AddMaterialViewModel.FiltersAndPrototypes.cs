/*
 * Part of the add-material dialog's view model that decides which material categories and
 * materials are offered and builds the prototype Item that previews the pending line. When the
 * category changes, the material cost category and the cost lookup are chosen first, and the
 * material list is then filtered against them. Stock-length choices come from the selected
 * material's costs and are stored in a dictionary that the prototype code reads for a default
 * length. The prototype is either created fresh or reused and altered in place. A shallow pricing
 * snapshot is kept for each priced item, and quick-input mode availability is checked against a
 * per-category flag map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Administration.BusinessEntities.Accounting;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessLogic.StandardItemLists;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessLogic.Providers.Engineering;
using LormeNix.Common.BusinessLogic.Providers.Survey;
using LormeNix.Common.BusinessLogic.Services;
using LormeNix.Common.BusinessLogic.Structural;
using LormeNix.Common.BusinessManagers.KitsKeyImportExceptions;
using LormeNix.Common.Models;
using LormeNix.Common.ViewModels;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Common.UI.ViewModel;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Finders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using LormeNix.Messaging;
using LormeNix.Infrastructure.AuditTracking.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI;
using LormeNix.Projects.UI.DisplayModels;
using LormeNix.Projects.UI.Messages;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.ProductItemStructures.Formulas;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.Management.Entity.Admin;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Common.BusinessEntities.MaterialManagement;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Admin.UI.Extensions;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Networking;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.IntegrationMessaging.Messages.Admin.Accounting.StandardLists;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.MessengerService.Client.BusIntegration.Messaging.Admin;
using LormeNix.Projects.UI.Dialogs.PartCode;
using LormeNix.Common.BusinessEntities.DisplayModels;
using LormeNix.Common.BusinessEntities.DisplayModels.Utility;
using LormeNix.Management.Common.UI.DisplayModels.Base;
using LormeNix.MaterialManagement;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.ProjectManagement.BusinessLogic.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.Projects.IO;
using LormeNix.Projects.Resources;
using PricingSchemeConfiguration = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingSchemeConfiguration;
using Prism.Commands;
using Prism.Events;
using LormeNix.IntegrationMessaging.Messages.Admin.Accounting;
using LormeNix.MaterialManagement.BusinessModel.Enumerations;
using System.Runtime.InteropServices;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Foundation.Utilities.Helpers;
using LormeNix.ProjectManagement.BusinessEntities.Base;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.CommonMessages;

// Resolve ambiguities between extern and intern classes / enums
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DirectoryNotFoundException = System.IO.DirectoryNotFoundException;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using ListBox = System.Windows.Controls.ListBox;
using Message = LormeNix.Infrastructure.BusConfiguration.DataAccess.CommonMessages.Message;
using MessageBox = System.Windows.MessageBox;
using PricingScheme = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingScheme;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using Size = System.Drawing.Size;
using Unit = LormeNix.Foundation.Units.UnitsAPI;


namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public sealed partial class AddMaterialViewModel : ValidatableViewModel, IViewAware<IAddMaterialWindow>, ICleanupable
    {
        private void UpdateStockLengths(IEnumerable<MaterialCost> materialCosts, DisplayMaterial material)
        {
            bool hasStockLengthInformation = false;
            string convertedStockLength = string.Empty;
            // Both collections are cleared first so that a material without qualifying
            // stock-length costs leaves no stale choices behind. In that case the list view
            // becomes null as well.
            _stockLengthDictionary = null;
            _usedForCostingStockLengths = null;

            // Only the first cost's type decides whether the list is treated as stock-length
            // costs, so an empty list or a non-stock-length first entry yields no choices.
            if (materialCosts.Any() && materialCosts.First() is StockLengthMaterialCost)
            {
                // Keeps fixed stock lengths that are stocked, used for costing, or both, and drops
                // random lengths and over-lengths. Only Regular and Precut usages pass.
                IEnumerable<StockLengthMaterialCost> allUsedLengths = materialCosts.OfType<StockLengthMaterialCost>()
                    .Where(cost => (cost.IsStocked || cost.IsUsedForCosting) && !cost.IsRandomLength && !cost.IsOverLength)
                    .Where(cost => cost.StockLengthUsage.Equals(StockLengthUsageTypes.Regular) || cost.StockLengthUsage.Equals(StockLengthUsageTypes.Precut) || cost.StockLengthUsage.Equals(StockLengthUsageTypes.Regular));


                // The results are materialized with ToArray so that the deferred filter above is
                // not re-evaluated on every Contains call inside the loop.
                IEnumerable<float> allCosting = allUsedLengths.Select(cost => cost.StockLength).ToArray();

                // The XOR keeps lengths where exactly one of the two flags is set. A cost both
                // stocked and used for costing is left out, and so is one with neither flag,
                // although the earlier filter has already dropped those.
                IEnumerable<float> allCosting1 = allUsedLengths.Where(cost => cost.IsUsedForCosting ^ cost.IsStocked).Select(cost => cost.StockLength).ToArray();


                if (allCosting.Any())
                {
                    hasStockLengthInformation = true;

                    // Duplicate lengths from several costs collapse to one entry, and the entries
                    // are sorted ascending so the dropdown lists lengths from shortest to longest.
                    float[] stockLengthArray = allCosting.Distinct().OrderBy(length => length).DefaultIfEmpty(12).ToArray();

                    // The display strings use the current unit scheme's "Small" length unit.
                    // Changing the scheme changes both the dictionary keys and the list entries.
                    ExternalUnit<LengthMeasurementUnit> smallLengthUnit = LormeNix.Foundation.Units.UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
                    _stockLengthDictionary = new Dictionary<string, float>();
                    _usedForCostingStockLengths = new List<string>();
                    // ReSharper disable once LoopCanBeConvertedToQuery
                    foreach (float length in stockLengthArray)
                    {
                        //convert length
                        convertedStockLength = Unit.ConvertToExternal<LengthMeasurementUnit, float>(length, smallLengthUnit);
                        //mark for costing if stock length not contained in "allCosting1"
                        if (!allCosting1.Contains(length))
                        {
                            // A length is marked when no cost at that length has exactly one flag
                            // set. For example, if 144 is stocked and used for costing and 168 is
                            // only stocked, then 144 is added here and 168 is not.
                            _usedForCostingStockLengths.Add(convertedStockLength);
                        }

                        // Keys are the converted display strings. Two stored lengths that format
                        // to the same string share one key, and the later length is kept.
                        _stockLengthDictionary[convertedStockLength] = length;
                    } // foreach
                }
            } // if

            // The view wraps a copy of the current keys. If the dictionary is rebuilt later, this
            // property must be reassigned, which happens on every call to this method.
            ConvertedStockLengthListView = _stockLengthDictionary != null ? new ListCollectionView(_stockLengthDictionary.Keys.ToArray()) : null;
            // Since && binds tighter than ||, this reads as found lengths, or else a non-null
            // material flagged HasStockLength. A material can therefore show stock-length controls
            // even when no costs qualified.
            HasStockLengthInformation = hasStockLengthInformation || material != null && material.HasStockLength;
        }

        private bool MaterialListFilter(IMaterialModel material, Guid blockId)
        {
            // A material is listed only if it is in the given block's inventory and has a
            // non-empty entry in the cost lookup built for the current cost category. Every other
            // case falls through to false.
            if (MaterialApi.Instance.IsMaterialInInventory(blockId, material))
            {
                if (_materialCostList != null && _materialCostList.TryGetValue(material.Id, out IEnumerable<MaterialCost> materialCosts))
                {
                    if (materialCosts.Any())
                    {
                        // As in UpdateStockLengths, the first cost's type selects the rule for the
                        // whole list.
                        if (materialCosts.First() is StockLengthMaterialCost)
                        {
                            // For stock-length materials, one stocked length is enough, whether or
                            // not it is used for costing.
                            return materialCosts.OfType<StockLengthMaterialCost>().Any(cost => cost.IsStocked);
                        }
                        else
                        {
                            // Other materials need a single cost that is both stocked and used for
                            // costing.
                            return materialCosts.Any(cost => (cost.IsStocked && cost.IsUsedForCosting));
                        }
                    }
                }
            }
            return false;
        }

        private bool ShowMaterial(IMaterialModel currentMaterial)
        {
            // With no row selected in the grid, or when adding rather than editing, no restriction
            // applies and every material is shown.
            if (_addedMaterialsGridViewModel.SelectedItemModel == null || _addMaterial)
            {
                return true;
            }

            CompositeItem compItem = _addedMaterialsGridViewModel.SelectedItemModel.Item as CompositeItem;
            // When editing a non-composite item, or a composite whose quick input mode has a
            // numeric value above 1, only non-composite materials may replace it. Otherwise only
            // composite materials are offered.
            if (compItem == null || (int)compItem.QuickInputModeType > 1)
            {
                return currentMaterial.IsComposite == false;
            }

            return currentMaterial.IsComposite;
        }

        private bool ShowMaterialCategory(MaterialCategoryModel currentMaterialcategory)
        {
            if (_addedMaterialsGridViewModel.SelectedItemModel == null || _addMaterial)
            {
                return true;
            }

            Guid categoryId = currentMaterialcategory.Id;
            // The category of the selected item's first piece is always shown, so the current
            // category stays selectable during an edit. With no pieces, FirstOrDefault returns the
            // default value, which normally matches no category.
            if (_addedMaterialsGridViewModel.SelectedItemModel.Item.Pieces.Select(piece => piece.MaterialCategoriesID).FirstOrDefault() == categoryId)
            {
                return true;
            }

            CompositeItem compItem = _addedMaterialsGridViewModel.SelectedItemModel.Item as CompositeItem;
            // The same composite rule as in ShowMaterial applies here, but it is tested on the
            // category's shape instead of the material flag.
            if (compItem == null || (int)compItem.QuickInputModeType > 1)
            {
                return currentMaterialcategory.Shape != ShapeType.Composite;
            }

            return currentMaterialcategory.Shape == ShapeType.Composite;
        }

        private Item CreatePrototype(DisplayMaterial displayMaterial, float stockLength, float actualLength, Formula initialItemFormula,
            bool isStandardItemWithCalculatedQuantity)
        {
            Item prototype = null;
            int quantity = 0;

            // A standard list item whose quantity is calculated starts at 0, and everything else
            // starts at 1. Only the non-manual-entry creation path receives this value.
            quantity = (isStandardItemWithCalculatedQuantity) ? 0 : 1;

            if (displayMaterial.IsManualEntryItem)
            {
                //creating Manual entry material prototype
                prototype = _itemCreatorUpdater.CreateManualEntryItem(displayMaterial.Name, displayMaterial.MaterialCategoriesId, stockLength,
                    actualLength, _facility, _controller.PricingEngine, _orderTransaction.Id, _structure.Id);
            }
            else
            {
                //creating something else than Manual Entry material prototype
                prototype = _itemCreatorUpdater.ConvertMaterial2Item(displayMaterial.Material, quantity, stockLength, actualLength,
                    string.Empty, _facility, _controller.PricingEngine, _orderTransaction.Id, _structure.Id);
            }

            // Both length flags are applied only when stock-length information exists. Without it,
            // the first piece keeps both flags false, whatever the dialog settings are.
            prototype.Pieces.First().IsAlternateLengthCosting = HasStockLengthInformation && IsAlternateLengthCosting;
            prototype.Pieces.First().IsRoundedToStockLength = HasStockLengthInformation && IsRoundedToStockLength;

            if (IsInStandardItemListMode == false)
            {
                if (SelectedCategory != null && SelectedCategory.IsManualEntry)
                {
                    prototype.ManualCategory = SelectedCategory.Name;
                }
            }

            // The dialog's selected material cost category is used here without a null check, so
            // it must already be set. OnCategoryChanged assigns it.
            prototype.MaterialCostCategoryId = _selectedMaterialMaterialCostCategory.Id;

            ItemBC.AssignStructureIdToItem(prototype, _structure);

            if (initialItemFormula != null)
            {
                // The item gets a child of the initial formula rather than the formula itself, so
                // each prototype keeps its own formula instance.
                prototype.Formula = FormulaBC.CreateChildFormula(initialItemFormula);
            }

            // Items that provide item data are also cast to Notifiable and subscribed, so that
            // their wastage quantity is recalculated whenever one of their properties changes.
            if(prototype is IItemDataProvider)
            {
                ((Notifiable)prototype).PropertyChanged += ProductItemStructuresService.UpdateWastageQuantity;
            }

            return prototype;
        }

        /// <summary>
        /// Called whenever the material is changed
        /// </summary>
        /// <param name="displayMaterial">DisplayMaterial instance</param>
        /// <returns>Item instance</returns>
        private Item CreateOrUpdatePrototype(DisplayMaterial displayMaterial, Formula initialItemFormula,
            FacilityItemListItem standardListItem = null, bool forceRateGroupRefresh = true)
        {
            // A null material produces no prototype. Callers must handle a null return.
            if(displayMaterial == null)
            {
                return null;
            }
            Item prototype = null;

            float stockLength = 0;
            float actualLength = 0;
            // A fallback of 12 in internal length units is used when no stock length can be found
            // for a stock-length material.
            float defaultLength = 12;
            bool isStandardItemWithCalculatedQuantity = false;

            if (standardListItem != null)
            {
                // A CalculatedQuantity of null or 0 counts as not calculated. Any other value
                // makes the prototype start at quantity 0.
                if (standardListItem.CalculatedQuantity != null &&
                    standardListItem.CalculatedQuantity != 0)
                {
                    isStandardItemWithCalculatedQuantity = true;
                }

                // A positive list-item length sets both the fallback and the actual length.
                // Otherwise the actual length stays 0, and that 0 is passed on to the wastage
                // calculation.
                if (standardListItem.Length > 0)
                {
                    defaultLength = standardListItem.Length;
                    actualLength = standardListItem.Length;
                }
                // The list item's rounding flag replaces the dialog setting before the wastage
                // calculation below reads IsRoundedToStockLength.
                IsRoundedToStockLength = standardListItem.IsRoundedToStock;
            }
            else if (displayMaterial.HasStockLength)
            {
                if (_stockLengthDictionary != null)
                {
                    // The default comes from the dictionary that UpdateStockLengths filled for
                    // this material: the first value it enumerates, or the fallback when the
                    // dictionary is empty.
                    stockLength = _stockLengthDictionary.Values.OfType<float>().DefaultIfEmpty(defaultLength).First();
                }
                // A missing dictionary leaves 0, which is replaced here. For example, with no
                // costs, stockLength becomes 12, actualLength becomes 12, and 12 goes into the
                // wastage calculation.
                stockLength = stockLength == 0 ? defaultLength : stockLength;
                actualLength = stockLength;
            }

            // The stock length found above only seeds actualLength. It is then replaced by the
            // wastage-adjusted length, which for non-inventory materials is just actualLength.
            stockLength = GetStockLengthWithWastage(SelectedCategory, displayMaterial, actualLength, SelectedMaterialMaterialCostCategory, IsRoundedToStockLength);
            //creating Prototype only for Add Material Mode and not for Edit Material Mode
			if ((_addMaterial && !_isEditMaterialFromList) || (_isEditMaterialFromList && Prototype == null))
            {
                // A new item is built when adding, or when editing from a list before any
                // prototype exists. Every other case alters the existing Prototype in place.
                prototype = CreatePrototype(displayMaterial, stockLength, actualLength, initialItemFormula, isStandardItemWithCalculatedQuantity);
            }
            else //using already created Prototype for both - Cut Length and Unit Price editings
            {
                prototype = Prototype;

                // This branch reads the grid's selected item without a null check, so an edit is
                // expected to have a selected row.
                if (IsSameMaterial(displayMaterial, _addedMaterialsGridViewModel.SelectedItemModel.Item))
                {
                    if (prototype.MaterialCostCategoryId.HasValue && prototype.MaterialCostCategoryId.GetValueOrDefault() == _selectedMaterialMaterialCostCategory.Id)
                    {
                        // When the material and cost category are unchanged, the prototype is
                        // returned as it is. The pricing, standard-list and category steps below
                        // are then skipped.
                        return prototype;
                    }
                    // Same material under a new cost category: only the id changes, and processing
                    // continues so the item is re-priced for that category.
                    prototype.MaterialCostCategoryId = _selectedMaterialMaterialCostCategory.Id;
                }
                else
                {
                    // Switching to a different material keeps the prototype's total quantity. The
                    // non-manual path also keeps its name.
                    if (displayMaterial.IsManualEntryItem)
                    {
                        _itemCreatorUpdater.ReplaceItemWithManualEntryMaterial(prototype, displayMaterial.MaterialCategoriesId, displayMaterial.Name,
                            prototype.TotalQuantity, stockLength, actualLength);
                    }
                    else
                    {
                        _itemCreatorUpdater.ReplaceItemWithMaterial(prototype, displayMaterial.Material, prototype.TotalQuantity, stockLength,
                            actualLength, prototype.Name);
                    }
                    prototype.MaterialCostCategoryId = _selectedMaterialMaterialCostCategory.Id;
                    // The Prototype reference has not changed, so the change is raised explicitly
                    // to make bindings refresh the replaced contents.
                    OnPropertyChanged(() => Prototype);
                }
            }

            // All four conditions are required. Edits from the grid and non-standard-list modes
            // keep their own length settings.
            if (IsInStandardItemListMode && prototype != null && SelectedStandardItemList != null && standardListItem != null)
            {
                ProductItemStructuresService.TransferDefaultsFromStandardListItemToProtoType(prototype, standardListItem);
                _roundToStockLengthQuickEntrySetting = standardListItem.IsRoundedToStock;
                IsAlternateLengthCosting = standardListItem.IsAlternateLength;
            }

            // Pricing runs for manual-entry materials, and for materials with a product unless the
            // item is a composite that some registered handler accepts. In that case pricing is
            // left to that handler.
            if (displayMaterial is DisplayManualEntryMaterial ||
                (displayMaterial.HasProduct && (prototype is CompositeItem == false ||
                    !Conductor.CanHandle(new CompositeItemSelectedMessage((CompositeItem)prototype, displayMaterial.Material, _applicationCategories, _materialCategories)))))
            {
                // The second argument is passed as false, and standard-list mode and the refresh
                // flag are forwarded. Callers pass forceRateGroupRefresh as false to avoid
                // refreshing the rate group again.
                CalculatePriceForItem(prototype, false, IsInStandardItemListMode, forceRateGroupRefresh);

                // The fresh pricing is snapshotted so that later edits can be compared against or
                // restored from it.
                SetOldPricing(prototype.Pricing);
            }

            // Outside standard-list mode, the selected category decides the item's category.
            // Manual-entry categories set the name, and application lists set the id. Other list
            // types leave both unchanged.
            if (IsInStandardItemListMode == false)
            {
                if (SelectedCategory != null)
                {
                    if (SelectedCategory.IsManualEntry)
                    {
                        prototype.ManualCategory = SelectedCategory.Name;
                    }
                    else if (SelectedCategory.Type == MaterialListType.Application)
                    {
                        prototype.ApplicationCategoryId = SelectedCategory.Id;
                    }
                }
            }

            return prototype;
        }

        private Item CopyItem(Item item)
        {
            // The clone is always taken from the grid's selected item, whatever argument is
            // passed, and its pricing is snapshotted at once.
            Item copy = (Item)_addedMaterialsGridViewModel.SelectedItemModel.Item.Clone();
            SetOldPricing(copy.Pricing);
            return copy;
        }

        private void SetOldPricing(Pricing pricing)
        {
            // Snapshots are keyed by pricing id, so taking a new snapshot of the same pricing
            // replaces the old one. Because the clone is shallow, any referenced objects stay
            // shared with the live pricing.
            _oldPricings[pricing.Id] = (Pricing)pricing.ShallowClone();
        }
        private void ChangeControlVisibilitySettings(AddMaterialControlsVisibilityEnum? controlEnum)
        {
            if (controlEnum == null)
            {
                return;
            }

            // This toggles one flag. For example, with settings A|B, toggling B leaves A, and
            // toggling C gives A|B|C. A null argument changes nothing.
            if (_controlsVisibilitySettings.HasFlag(controlEnum))
            {
                ControlsVisibilitySettings &= ~(controlEnum.Value);
            }
            else
            {
                ControlsVisibilitySettings |= controlEnum.Value;
            }
        }

		private void UpdateLengthForItem(Item item, DisplayMaterial material, float actualMeasurement, float stockLength)
        {
            // Only the first piece is updated, so callers rely on a single-piece item. An item
            // without pieces makes First throw.
            Piece piece = item.Pieces.First();
            piece.ActualMeasurement = actualMeasurement;
            piece.StockLength       = stockLength;

            // The internal length is mapped to its display string so the selected stock length in
            // the list follows the new value.
            KeyValuePair<string, float> convertedStockLength = GetConvertedStockLength(stockLength);
            OnStockLengthChanged(convertedStockLength.Key);
        }

        private void UpdateLengthForQuickEntryItem(QuickEntryItem item, float actualMeasurement, float stockLength)
        {
            item.ActualMeasurement = actualMeasurement;
            item.StockLength       = stockLength;

            KeyValuePair<string, float> convertedStockLength = GetConvertedStockLength(stockLength);
            OnStockLengthChanged(convertedStockLength.Key);
        }

        private bool IsSameMaterial(DisplayMaterial material, Item item)
        {
            if (material != null && item != null)
            {
                if (material.IsManualEntryItem)
                {
                    return material.Name.Equals(item.Description);
                }
                var compositeItem = item as CompositeItem;
                if (compositeItem != null && (int)compositeItem.QuickInputModeType > 1)
                {
                    return compositeItem.CompositePiece.Pieces.Any(piece => piece.MaterialKey.Equals(material.Key));
                }
                else
                {
                    return item.Pieces.Any(piece => piece.MaterialKey.Equals(material.Key));
                }
            }
            return false;
        }

        private void SetQuickEntryItem(QuickEntryItem oldValue, QuickEntryItem newValue)
        {
            // Reassigning the same instance would otherwise raise a change event and could leave
            // the handler attached twice.
            if(oldValue == newValue)
            {
                return;
            }
            if (oldValue != null)
            {
                // The handler is removed from the old item so a replaced quick entry item no
                // longer drives this view model or stays alive through the subscription.
                oldValue.PropertyChanged -= quickEntryItem_PropertyChanged;
            }
            _quickEntryItem = newValue;
            if(newValue != null)
            {
                newValue.PropertyChanged += quickEntryItem_PropertyChanged;
            }
            OnPropertyChanged(() => QuickEntryItem);
        }

        private void ExecuteAsync(Action action)
        {
            // The action is queued on the current thread's dispatcher at Loaded priority, so it
            // runs after pending layout and rendering work. OnCategoryChanged relies on this to
            // focus the material list only after the new Materials have been bound.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void CanMaterialChangeOnPropertyChanged()
        {
            OnPropertyChanged(() => CanMaterialChange);
            OnPropertyChanged(() => CanMaterialCategoryChange);
        }

        public float GetStockLengthWithWastage(DisplayCategoryModel category, DisplayMaterial displayMaterial, float actualLength,
            IMaterialCostCategoryModel selectedMaterialMaterialCostCategory, bool isRoundedToStockLength)
        {
            DisplayInventoryMaterial inventoryDisplayMaterial = displayMaterial as DisplayInventoryMaterial;

            // Only inventory materials have wastage rules. Manual-entry and other materials keep
            // the actual length as their stock length.
            if (inventoryDisplayMaterial == null)
            {
                return actualLength;
            }
            // The service also receives the wastage scheme, alternate-length costing and
            // stock-length information from this view model, so changing those properties changes
            // the result.
            return _materialService.GetStockLengthWithWastage(category, inventoryDisplayMaterial.MaterialModel as MaterialModel, actualLength, selectedMaterialMaterialCostCategory, isRoundedToStockLength, _lengthRoundingWastageSchemeId,IsAlternateLengthCosting, HasStockLengthInformation);
        }

        private bool CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes modeType)
        {
            // When a standard list item material is selected, it takes priority over the ordinary
            // material selection.
            DisplayMaterial displayMat = SelectedStandardItemListItemMaterial ?? SelectedMaterial;
            DisplayCategoryModel displayCat = SelectedCategory;

            if (displayCat != null && displayMat != null && !displayMat.IsComposite && !displayMat.IsManualEntryItem)
            {
                // If the category is neither an application list with a product nor a user list,
                // the key stays empty and the lookup runs with Guid.Empty.
                Guid categoryKey = Guid.Empty;

                if (displayCat.Type == MaterialListType.Application && displayMat.HasProduct)
                {
                    categoryKey = displayMat.Key.MaterialCategoryKey;
                }
                else if (displayCat.Type == MaterialListType.User)
                {
                    categoryKey = displayCat.Id;
                }

                // A mode counts as available only if all of its bits are present. For example,
                // with Quick|Linear stored, asking for Linear gives true, and asking for a mode
                // with a bit outside that set gives false.
                if (_materialCategoryIdQuickInputModeTypesMap.TryGetValue(categoryKey, out QuickInputModeTypes materialQuickInputModeType))
                {
                    return (materialQuickInputModeType & modeType) == modeType;
                }
                MaterialCategoryModel materialCategory = displayCat.CategoryModel as MaterialCategoryModel;
                // Without a map entry, only user-defined categories qualify. Stock-length
                // categories allow the QuickOrLinear bits, and other user-defined categories allow
                // All.
                if (materialCategory != null && materialCategory.IsUserDefined)
                {
                    if (materialCategory.IsStockLength)
                    {
                        return ((int)QuickInputModeTypes.QuickOrLinear & (int)modeType) == (int)modeType;
                    }
                    else
                    {
                        return ((int)QuickInputModeTypes.All & (int)modeType) == (int)modeType;
                    }
                }
            }

            return false;
        }

        private void OnCategoryChanged(DisplayCategoryModel displayCategory)
        {
            // A wait cursor covers the synchronous reload. It is cleared at the end only if no
            // step throws.
            Mouse.OverrideCursor = Cursors.Wait;
            Conductor.ResetActiveViewModel();
            bool isInStandardList = false;

            //if deleting item and selected category is pick list, material has to be cleared
            if (displayCategory != null)
            {
                // The cost category comes from the currently selected material's category, not
                // from the new display category. With no material, or no category on it,
                // Guid.Empty is passed.
                _selectedMaterialMaterialCostCategory =
                    _controller.PricingEngine.GetMaterialCostCategoryForMaterialCategory(
                        _selectedMaterialCostScheme.Id,
                        _selectedMaterial == null || !_selectedMaterial.MaterialCategoriesId.HasValue
                            ? Guid.Empty
                            : _selectedMaterial.MaterialCategoriesId.Value);
                // The indexer throws KeyNotFoundException when the cost category has no entry, so
                // the dictionary must be filled for every cost category the pricing engine can
                // return.
                _validMaterialsPerCategory = _validMaterialsPerCostCategoryDic[_selectedMaterialMaterialCostCategory.Id];
                // The cost lookup is rebuilt for the chosen cost category as of now in UTC.
                // MaterialListFilter reads it while GetMaterials filters, so it has to be assigned
                // before Materials.
                _materialCostList = _materialCostsApi.CreateMaterialCostLookup(_selectedMaterialMaterialCostCategory, DateTime.UtcNow);
                // GetMaterials reports through the ref argument whether the category is a standard
                // item list. That result is applied to IsInStandardItemListMode only after the
                // list is set.
                Materials = GetMaterials(displayCategory, ref isInStandardList);
                ExecuteAsync(_view.FocusOnMaterial);
            }
            else
            {
                Materials = null;
            }

            Mouse.OverrideCursor = null;
            IsInStandardItemListMode = isInStandardList;
        }
        private List<DisplayMaterial> GetMaterialsToDisplayForMaterialCategory(MaterialCategoryModel category)
        {
            // A non-empty cached list for the category is returned as it is, without filtering
            // again. The cache therefore reflects the selection and add mode that were in effect
            // when it was filled.
            if(_validMaterialsPerCategory != null && _validMaterialsPerCategory.ContainsKey(category.Id) && _validMaterialsPerCategory[category.Id].Any())
            {
                return _validMaterialsPerCategory[category.Id];
            }
            // The candidates are the category's own materials plus its aggregate materials for the
            // current block's organization. The edit-mode composite rule and the inventory and
            // cost filter are applied, and each material is wrapped with its part code.
            var materials =
                (from mat in
                     GetMaterialCategoryMaterials(category)
                     .Concat(MaterialApi.Instance.GetAggregateMaterials(category, _currentBlock.Organization, true))
                     .Where(mat => ShowMaterial(mat) && MaterialListFilter(mat, _currentBlock.Id))
                 select
                     DisplayMaterial.Create(mat, GetPartCodeForMaterial(mat))).ToList();
            // Results are appended only when an entry for the category already exists, so
            // categories without an entry are rebuilt on every call. The returned list is a
            // separate list from the cached one.
            if(_validMaterialsPerCategory != null && _validMaterialsPerCategory.ContainsKey(category.Id))
            {
                _validMaterialsPerCategory[category.Id].AddRange(materials);
            }
            return materials;
        }
    }
}
