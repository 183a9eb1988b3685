/*
 * Lets the add-material dialog's view model handle the quick input and quick entry modes, standard
 * item lists, dialog closing and recalculating stock lengths and prices. When a standard item list
 * is selected, the valid materials for each entry's category are loaded into
 * _validMaterialsPerCategory and a prototype is built per entry. That dictionary is then read when
 * a list item is selected or when every entry is added to the added-materials grid. In quick
 * entry, each finished cycle turns the shared Prototype and the current QuickEntryItem into a new
 * item in the grid. Separate fields remember the round-to-stock and alternate-length choices for
 * each input mode, and CalculatePriceForItem is the common pricing step that also refreshes the
 * displayed pricing models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Model;
using LormeNix.Materials.View.Composite;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.Projects.UI.Items.UserControls;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public sealed partial class AddMaterialViewModel : ValidatableViewModel, ICleanupable, IViewAware<IAddMaterialWindow>, IViewModel
    {
        /// <summary>
        /// Records the quick input mode on a composite prototype, or None when unchecked, and
        /// notifies the conductor. Outside standard item list mode it also swaps the
        /// alternate-length costing flag between the remembered standard and quick-linear values,
        /// so each mode gets back its own last choice.
        /// </summary>
        private void ProcessQuickInputModeChange(bool isChecked, QuickInputModeTypes inputMode)
        {
            // Only composite prototypes carry a QuickInputModeType; for other items only the
            // alternate-length swap below applies.
            if (this.Prototype is CompositeItem)
            {
                if (isChecked)
                {
                    ((CompositeItem)this.Prototype).QuickInputModeType = inputMode;
                }
                else
                {
                    ((CompositeItem)this.Prototype).QuickInputModeType = QuickInputModeTypes.None;
                }

                // The message gives the conductor what it needs to switch input views: the
                // composite, the selected material model, the toggle state and mode, the converted
                // stock lengths and cost category. SelectedMaterial is dereferenced here, so a
                // material must be selected whenever a composite prototype exists.
                this.Conductor.Handle(new QuickInputToggledMessage((CompositeItem)this.Prototype, this.SelectedMaterial.MaterialModel, isChecked, inputMode, this.ConvertedStockLengthListView, this._selectedMaterialMaterialCostCategory, this._isInStandardItemListMode, this));
            }

            if (!this.IsInStandardItemListMode)
            {
                if (isChecked)
                {
                    // The current standard value is saved before the quick-linear value is loaded;
                    // in the other order the standard choice would be lost. Example: standard
                    // true, quick-linear false gives false now, and unchecking later restores
                    // true.
                    this._useAlternateLengthCostingStandardInputSetting = this.IsAlternateLengthCosting;
                    this.IsAlternateLengthCosting = this._useAlternateLengthCostingQuickLinearInputSetting;
                }
                else
                {
                    // Mirror of the checked branch: store what the user chose in quick-linear
                    // mode, then restore the standard-mode choice.
                    this._useAlternateLengthCostingQuickLinearInputSetting = this.IsAlternateLengthCosting;
                    this.IsAlternateLengthCosting = this._useAlternateLengthCostingStandardInputSetting;
                }
            }
        }

        /// <summary>
        /// Reacts to quick entry mode turning on or off. It refreshes the commands that depend on
        /// the mode, tells the view, and then either starts a fresh QuickEntryItem or clears it and
        /// syncs the stock-length selector back to the prototype.
        /// </summary>
        private void QuickEntryModeChanged(bool isInQuickEntryMode)
        {
            // Material selection, linear/area input and volume input availability all depend on
            // whether quick entry is active, so each is re-evaluated.
            this.CanMaterialChangeOnPropertyChanged();
            this._quickLinearAreaInputCommand.RaiseCanExecuteChanged();
            this._quickVolumeInputCommand.RaiseCanExecuteChanged();
            this._view.ToggleQuickEntryMode(isInQuickEntryMode);

            // Initilaze the quickentryitem
            if (isInQuickEntryMode == true)
            {
                // Each entry into quick entry starts from a new QuickEntryItem, and the other two
                // input modes are switched off so only one is active. The return skips the
                // category focus at the end.
                this.QuickEntryItem = new QuickEntryItem();
                this.IsInLinearAreaInputMode = false;
                this.IsInVolumeInputMode = false;
                return;
            }
            else
            {
                this.QuickEntryItem = null;

                if (this._convertedStockLengths != null && this._stockLengthDictionary != null && Prototype != null)
                {
                    // Takes the first piece's stock length; FirstOrDefault yields 0 when the
                    // prototype has no pieces.
                    var prototypeStockLength = Prototype.Pieces.Select(piece => piece.StockLength).FirstOrDefault();
                    // The combo box is moved only when the prototype's length is one of the known
                    // dictionary values; otherwise its current position stays.
                    if (this._stockLengthDictionary.Values.Contains(prototypeStockLength))
                    {
                        var selectedCbValue = this.GetConvertedStockLength(prototypeStockLength);
                        // GetConvertedStockLength returns a pair whose Key is the entry to select
                        // in the converted stock lengths view.
                        this._convertedStockLengths.MoveCurrentTo(selectedCbValue.Key);
                    }

                    // Raised after the selector moves so bindings on Prototype are re-read with
                    // the synced stock length.
                    this.OnPropertyChanged(() => Prototype);
                }
            }

            if (!IsInStandardItemListMode)
            {
                // Reached only when leaving quick entry; in standard item list mode focus is left
                // where the list put it.
                this._view.FocusOnCategory();
            }
        }

        private bool CanSkipStandardItemListItem(bool moveSelectionUp = false)
        {
            // True only in standard item list mode, and only when the list input view model can
            // move its selection in the requested direction.
            return IsInStandardItemListMode && this._standardItemListInputViewModel.CanHandle(new StandardItemListChangeSelectedItemMessage(moveSelectionUp));
        }

        private void ChangeSelectedStandardListItem(bool moveSelectionUp = false)
        {
            if (this.IsInStandardItemListMode)
            {
                // Moving down past the last item sends focus to the category. It is queued at
                // ApplicationIdle so it runs after the selection change below and the UI work it
                // triggers.
                if (!moveSelectionUp && this._standardItemListInputViewModel.IsLastItemSelected())
                {
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>  _view.FocusOnCategory()), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }

                this._standardItemListInputViewModel.Handle(new StandardItemListChangeSelectedItemMessage(moveSelectionUp));

                // The selected list item changed, so commands that depend on it are re-evaluated.
                this.RaiseCanExecuteChanged();                
            }
        }

        /// <summary>
        /// Turns each entry of the selected standard item list into an item in the added-materials
        /// grid. Materials come from _validMaterialsPerCategory, filled by
        /// OnStandardItemListChanged, and prototypes are built without updating the category list.
        /// Entries without a CalculatedQuantity are skipped.
        /// </summary>
        private void AddAllStandardItemListItems()
        {
            if (this.SelectedStandardItemList != null && this.SelectedStandardItemList.Items.Any())
            {
                foreach (FacilityItemListItem facilityItem in this.SelectedStandardItemList.Items)
                {
                    // The id chosen must be set, since Value on an empty Nullable<Guid> throws.
                    Guid categoryId = !facilityItem.SelectedFromAnApplicationCategory ? facilityItem.MaterialCategoryId.Value : facilityItem.ApplicationCategoryId.Value;
                    // The dictionary must hold a key for the category; the material is null when
                    // the dictionary is null or no material id matches.
                    DisplayMaterial material = this._validMaterialsPerCategory == null ? null : this._validMaterialsPerCategory[categoryId].FirstOrDefault(mat => mat.Id == facilityItem.MaterialId);
                    Formula formula = facilityItem.Formula;

                    Item prototype = this.CreateOrUpdatePrototype(material, formula, facilityItem, false);

                    if (prototype != null && facilityItem != null)
                    {
                        if (facilityItem.CalculatedQuantity != null)
                        {
                            DisplayMaterial itemDisplayMaterial = DisplayMaterial.Create(facilityItem.Material);
                            // The stock length uses the dialog's selected category and cost
                            // category, but the entry's own material and rounding flag, measured
                            // from the prototype's first piece.
                            float stockLength = this.GetStockLengthWithWastage(
                                this.SelectedCategory,
                                itemDisplayMaterial,
                                prototype.Pieces.First().ActualMeasurement,
                                this.SelectedMaterialMaterialCostCategory,
                                facilityItem.IsRoundedToStock);

                            // Builds a separate item from the prototype using the entry's rounding
                            // and alternate-length flags and the stock length just computed.
                            Item parsedItem = this._itemCreatorUpdater.CreateNewItemFromExistingItem(prototype, true, facilityItem.IsRoundedToStock, stockLength, facilityItem.IsAlternateLength, true, false, this.SelectedCategory?.Type, this.SelectedCategory?.Id, this._facility);

                            //Allow for a client to make any change to the item before it moves forward with creating
                            this._eventAggregator.GetEvent<AddingItemIntoMaterialListEvent>().Publish(new AddingItemIntoMaterialListEventArgs(prototype, parsedItem));

                            if (parsedItem != null)
                            {
                                // The new pricing is recorded before the item goes into the grid
                                // under the current project tree node and cost scheme.
                                this.SetOldPricing(parsedItem.Pricing);
                                this._addedMaterialsGridViewModel.AddItem(new AddedItemModel(parsedItem), this._selectedProjectTreeHierarchy, this._selectedMaterialCostScheme);
                                // OK and multi-structure commands depend on the grid's contents,
                                // so they are refreshed after each addition.
                                this._okCommand.RaiseCanExecuteChanged();
                                this._multiStructureMaterialsCommand.RaiseCanExecuteChanged();
                            }
                        }
                    }
                }

                // Reset the selected list
                this.StandardItemListInputViewModel.StandardItemListUCViewModel.SelectedItem = null;
                // This needs to be async otherwise the message event to the unity command NULL pointers.
                this.ExecuteAsync((Action)(() => _view.FocusOnCategory()));
            }
        }

        /// <summary>
        /// Add-all is offered only for a non-empty selected list whose selected item has a resolved
        /// material.
        /// </summary>
        private bool CanAddAllStandardItemListItems()
        {
            return
                this.SelectedStandardItemList != null &&
                this.SelectedStandardItemList.Items.Any() &&
                this.SelectedStandardItemListItemMaterial != null;
        }

        private void IsInStandardItemListModeChanged(bool isInStandardItemListMode)
        {
            // The list input view model is told first. When the mode is left, the list, its item
            // material and the remembered facility item are cleared so a later return starts
            // empty.
            this._standardItemListInputViewModel.Handle(new StandardItemListInputToggledMessage(isInStandardItemListMode));

            if (!isInStandardItemListMode)
            {
                this.SelectedStandardItemList = null;
                this.SelectedStandardItemListItemMaterial = null;
                this._selectedFacilityItemFromStandardItem = null;
            }
        }

        /// <summary>
        /// Loads materials for every entry's category, skipping unknown or invalid categories, then
        /// builds a prototype per entry. The wait cursor is reset in finally so an exception cannot
        /// leave it showing.
        /// </summary>
        private void OnStandardItemListChanged()
        {
            if (this.SelectedStandardItemList != null)
            {
                try
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    // Only the first CreateOrUpdatePrototype call updates the category list.
                    // Example: a list of three entries updates it once, on the first entry.
                    bool updateCategoryList = true;

                    foreach (FacilityItemListItem facilityItem in SelectedStandardItemList.Items)
                    {
                        if (facilityItem.SelectedFromAnApplicationCategory)
                        {
                            ApplicationCategoryModel appCategory = _applicationCategories.FirstOrDefault(cat => cat.Id == facilityItem.ApplicationCategoryId.Value);

                            if (appCategory != null && appCategory.IsValid)
                            {
                                GetMaterialsToDisplayForApplicationCategory(appCategory);
                            }
                        }
                        else
                        {
                            MaterialCategoryModel matCategory = _materialCategories.FirstOrDefault(cat => cat.Id == facilityItem.MaterialCategoryId.Value);

                            if (matCategory != null && matCategory.IsValid)
                            {
                                GetMaterialsToDisplayForMaterialCategory(matCategory);
                            }
                        }

                        Guid categoryId = facilityItem.SelectedFromAnApplicationCategory ? facilityItem.ApplicationCategoryId.Value : facilityItem.MaterialCategoryId.Value;
                        // Relies on the category loading above having added a key for this
                        // category to _validMaterialsPerCategory.
                        DisplayMaterial materialMatch = _validMaterialsPerCategory[categoryId].FirstOrDefault(mat => mat.Id == facilityItem.MaterialId);
                        Formula formula = facilityItem.Formula;

                        CreateOrUpdatePrototype(materialMatch, formula, facilityItem, updateCategoryList);
                        updateCategoryList = false;
                    }
                }
                finally
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }

            // Sent even when no list is selected, so the list input view model is also cleared on
            // deselection.
            this._standardItemListInputViewModel.Handle(new StandardItemListChangedMessage(this.SelectedStandardItemList, this._validMaterialsPerCategory, this.SelectedStandardItemListItemMaterial));
            this._addAllStandardItemListItemsCommand.RaiseCanExecuteChanged();
        }

        private void view_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A prompt is shown only when the dialog has no positive result and there are unsaved
            // changes outside add mode, or items in the grid. Yes validates and saves; No and
            // Cancel both stop the window from closing.
            if (this._view.DialogResult == null || !this._view.DialogResult.Value)
            {
                if ((this.HasChanges && !this._addMaterial)
                    || this._addedMaterialsGridViewModel.AddedItemModelsList.Any())
                {
                    MessageBoxEx.ResultValue result = MessageBoxEx.ShowQuestionMessage(LormeNix.Infrastructure.Resources.Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel);

                    switch (result)
                    {
                        case MessageBoxEx.ResultValue.Yes:
                            ValidateAndSaveMaterial();
                            break;
                        case MessageBoxEx.ResultValue.No:
                        case MessageBoxEx.ResultValue.Cancel:
                            e.Cancel = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            // User settings are written on every closing attempt, including ones cancelled above;
            // the visibility flags are stored as a uint.
            this._userSettings.AddMaterialControlsVisibility = (uint)this._controlsVisibilitySettings;
            this._userSettings.AddMaterialCategoryGridFilterString = this._categoryGridFilterString;
        }

        private void view_QuickEntryCycleComplete(object sender, EventArgs e)
        {
            // On validation errors the messages are shown and QuickEntryItem is kept, so the user
            // can correct the entry.
            IList<BrokenRule> validationResults = this.Validate();
            if (validationResults != null && validationResults.Any())
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.ProjectManagement.Resources.Resource.AddMaterials_ErrorAddingItemMessage, validationResults);
                return;
            }

            // The as cast gives null when the creator returns something other than an
            // IndividualItem; then nothing is added, but QuickEntryItem is still reset below.
            IndividualItem parsedItem = this._itemCreatorUpdater.CreateNewItemFromExistingItem(this.Prototype, true, this.IsRoundedToStockLength, this.QuickEntryItem.StockLength, this.IsAlternateLengthCosting, true, false, this.SelectedCategory?.Type, this.SelectedCategory?.Id, this._facility) as IndividualItem;
            if (parsedItem != null)
            {
                // Measurement, stock length and quantity are replaced with the quick entry values
                // before pricing, so the price reflects what was typed.
                parsedItem.Piece.ActualMeasurement = this.QuickEntryItem.ActualMeasurement;
                parsedItem.Piece.StockLength = this.QuickEntryItem.StockLength;
                (parsedItem as Item).TotalQuantity = (float)this.QuickEntryItem.TotalQuantity;

                CalculatePriceForItem(parsedItem);

                this.SetOldPricing(parsedItem.Pricing);
                this._addedMaterialsGridViewModel.AddItem(new AddedItemModel(parsedItem), this._selectedProjectTreeHierarchy, this._selectedMaterialCostScheme);
                this._okCommand.RaiseCanExecuteChanged();
                this._multiStructureMaterialsCommand.RaiseCanExecuteChanged();
            }

            // A fresh QuickEntryItem starts the next cycle.
            this.QuickEntryItem = new QuickEntryItem();
        }

        /// <summary>
        /// The price service always runs with updateMaterialCost true, using the controller's
        /// pricing engine, order transaction, facility id and part codes. Afterwards PricingModel
        /// is rebuilt, and the grid's selected model gets a new pricing model when it holds this
        /// same item instance.
        /// </summary>
        private void CalculatePriceForItem(Item item, bool recalcStockLengths = false, bool isInStandardItemListMode = false, bool forceRateGroupRefresh = true)
        {
           this._priceService.CalculatePriceForIndividualOrCompositeItem(this._controller.PricingEngine, item, this._orderTransaction, recalcStockLengths, isInStandardItemListMode, updateMaterialCost: true, forceRateGroupRefresh, this._facility?.Id, _facilityPartCodeModels);
            PricingModel = new PricingItemDetailsModel(item);

            if (_addedMaterialsGridViewModel?.SelectedItemModel?.Item == item)
            {
                _addedMaterialsGridViewModel.SelectedItemModel.PricingModel = new PricingItemDetailsModel(item);
            }
        }

        private void quickEntryItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            QuickEntryItem quickEntryItem = (QuickEntryItem)sender;
            // A pending flag is cleared on the next change event. Because an ActualMeasurement
            // change sets it just before calling ActualLengthChanged, it stays true from that
            // call's start until the first property change raised afterwards.
            if (this._isUpdatingQuickEntryItem)
            {
                this._isUpdatingQuickEntryItem = false;
            }

            if (e.PropertyName == "ActualMeasurement")
            {
                this._isUpdatingQuickEntryItem = true;
                this.ActualLengthChanged(quickEntryItem.ActualMeasurement);
            }
        }

        private void OnItemPricingChanged(ItemPricingChangedEventArgs args)
        {
            // A composite prototype is re-added through AddCompositeItem.
            // UpdateCompositeMembersEvent is published only when a property of the composite
            // material itself changed.
            if (args.Item is CompositeItem && this.SelectedMaterial.IsComposite)
            {
                this.AddCompositeItem((CompositeItem)args.Item, args.RecalculatePricing);

                // If the composite Material property was updated i.e ForCustomerSalesOnly, evaluate the impact on the list of composite part codes.
                if (args.CompositeMaterialPropertyUpdated)
                {
                    this._eventAggregator.GetEvent<UpdateCompositeMembersEvent>().Publish(new UpdateCompositeMembersEventArgs());
                }
            }
            else
            {
                // Manual entry items are never repriced here, and other items only when the event
                // asks for recalculation.
                if (!this.SelectedMaterial.IsManualEntryItem && args.RecalculatePricing)
                {
                    this.CalculatePriceForItem(this.Prototype);
                }

                //Refresh the Dialog Bottom Menu as pricing has changed
                this._addItemCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CanExecuteOnItemPricingChanged(ItemPricingChangedEventArgs args)
        {
            // Handles only events for the current prototype instance, compared by reference, and
            // only with a selected material, which OnItemPricingChanged dereferences.
            return this.Prototype != null && this.Prototype == args.Item && this.SelectedMaterial != null;
        }

        private bool CanExecuteStandardItemListSelectedItemChanged(StandardItemListSelectedItemChangedEventArgs args)
        {
            // List selection events are ignored outside standard item list mode.
            return this.IsInStandardItemListMode;
        }

        private bool CanExecuteStandardItemListAddAllItem(StandardItemListAddAllItemEventArgs args)
        {
            return this.CanAddAllStandardItemListItems();
        }

        /// <summary>
        /// Applies a standard list selection. Quick, linear/area and volume modes are switched off
        /// and the conductor's active view model is reset before the material is resolved. With no
        /// item, the material and formula passed on stay null.
        /// </summary>
        private void OnStandardItemListSelectedItemChanged(StandardItemListSelectedItemChangedEventArgs args)
        {
            if (args != null)
            {
                this._selectedFacilityItemFromStandardItem = args.Item;
            }

            DisplayMaterial itemDisplayMaterialMatch = null;
            Formula formula = null;

            this.IsInLinearAreaInputMode = false;
            this.IsInQuickEntryMode = false;
            this.IsInVolumeInputMode = false;
            this.Conductor.ResetActiveViewModel();

            if (args != null && args.Item != null)
            {
                // The cast to Guid throws if the chosen category id is null.
                Guid categoryId = args.Item.SelectedFromAnApplicationCategory ? (Guid)args.Item.ApplicationCategoryId : (Guid)args.Item.MaterialCategoryId;

                // Uses the materials loaded by OnStandardItemListChanged; the category must be a
                // key in the dictionary.
                itemDisplayMaterialMatch = this._validMaterialsPerCategory[categoryId].FirstOrDefault(mat => mat.Id == args.Item.MaterialId);
                formula = args.Item.Formula;                
            }            

            this.SelectedStandardItemListItemMaterial = itemDisplayMaterialMatch;
            this.HandleChangeSelectedMaterial(this.SelectedStandardItemListItemMaterial, formula, args.Item, args.MoveFocusToTargetControl);

            this._addAllStandardItemListItemsCommand.RaiseCanExecuteChanged();
            this.RaiseCanExecuteChanged();
        }

        private void OnStandardItemListAddAllItem(StandardItemListAddAllItemEventArgs args)
        {
            this.AddAllStandardItemListItems();
        }

        /// <summary>
        /// Pushes the round-to-stock checkbox to the prototype's first piece and remembers it for
        /// the current mode. Linear/area mode remembers neither setting. It then recomputes the
        /// stock length with wastage and reprices the prototype.
        /// </summary>
        private void SetRoundedToStockLength()
        {
            if (this.SelectedMaterial == null || this.Prototype == null)
            {
                return;
            }

            float actualMeasurement = this.Prototype.Pieces.First().ActualMeasurement;
            this.Prototype.Pieces.First().IsRoundedToStockLength = this.IsRoundedToStockLength;
            if (this.IsInQuickEntryMode)
            {
                // Store the preferred setting
                this._roundToStockLengthQuickEntrySetting = this.IsRoundedToStockLength;
                // In quick entry the length is computed from the typed measurement, not the
                // prototype's.
                actualMeasurement = this.QuickEntryItem.ActualMeasurement;
            }
            else if (!IsInLinearAreaInputMode)
            {
                this._roundToStockLengthStandardInputSetting = this.IsRoundedToStockLength;
            }

            float newLongestStockLengthWithWastage = this.GetStockLengthWithWastage(
                this.SelectedCategory,
                this.SelectedMaterial,
                actualMeasurement,
                this.SelectedMaterialMaterialCostCategory,
                this.IsRoundedToStockLength);

            // A result of 0 or less leaves the current lengths untouched; pricing below still
            // runs.
            if (newLongestStockLengthWithWastage > 0)
            {
                if (!IsInQuickEntryMode)
                {
                    // Outside quick entry the prototype is updated; in quick entry only
                    // QuickEntryItem's length changes.
                    this.UpdateLengthForItem(this.Prototype, this.SelectedMaterial, actualMeasurement, newLongestStockLengthWithWastage);
                }
                else
                {
                    this.UpdateLengthForQuickEntryItem(this.QuickEntryItem, actualMeasurement, newLongestStockLengthWithWastage);
                }
            }

            if (this.Prototype != null && this.SelectedMaterial != null)
            {
                CalculatePriceForItem(this.Prototype);
            }

            this._view.FocusOnActualMeasurement();
        }

        /// <summary>
        /// Recomputes the stock length for any item from its own cost category, category and
        /// material. The category is the item's application category, otherwise the first piece's
        /// material category. Only when all three are found is the first piece's stock length set
        /// and the item repriced; otherwise the item is left as is.
        /// </summary>
        private void UpdateRoundedToStockLength(Item item)
        {
            IMaterialCostCategoryModel materialCostCategory = null;
            if (item.MaterialCostCategoryId != null)
            {
                materialCostCategory = this._materialCostsApi.GetMaterialCostCategory((Guid)item.MaterialCostCategoryId);
            }

            DisplayCategoryModel category = null;
            Guid? categoryId = item.ApplicationCategoryId ?? item.Pieces.Select(piece => piece.MaterialCategoriesID).FirstOrDefault();
            if (categoryId != null)
            {
                category = this._categories.FirstOrDefault(cat => cat.Id.Equals(categoryId));
            }

            // GetMaterials reports a standard item list category through this ref flag, which is
            // not needed here.
            bool unused = false;
            var materials = category != null ? this.GetMaterials(category, ref unused) : null;
            DisplayMaterial pieceMaterial = null;
            Guid? materialId = item.Pieces.Select(piece => piece.MaterialId).FirstOrDefault();
            if (materialId != null && materials != null)
            {
                pieceMaterial = materials.FirstOrDefault(material => material.Id.Equals(materialId));
            }

            if (materialCostCategory != null && category != null && pieceMaterial != null)
            {
                float shortestStockLengthWithWastage = this.GetStockLengthWithWastage(
                    category,
                    pieceMaterial,
                    item.Pieces.First().ActualMeasurement,
                    materialCostCategory,
                    item.Pieces.First().IsRoundedToStockLength);

                item.Pieces.First().StockLength = shortestStockLengthWithWastage;

                this.CalculatePriceForItem(item);
            }
        }

        /// <summary>
        /// Applies the alternate-length checkbox to the prototype's first piece, reprices it, and
        /// records the result as old pricing. The choice is kept in the quick entry setting, which
        /// is separate from the quick-linear setting used by ProcessQuickInputModeChange.
        /// </summary>
        private void SetAlternateLengthCosting()
        {
            if (this.SelectedMaterial == null || this.Prototype == null)
            {
                return;
            }

            this.Prototype.Pieces.First().IsAlternateLengthCosting = this.IsAlternateLengthCosting;
            CalculatePriceForItem(this.Prototype);
            this.SetOldPricing(this.Prototype.Pricing);

            if (IsInQuickEntryMode)
            {
                this._useAlternateLengthCostingQuickEntrySetting = this.IsAlternateLengthCosting;
            }
            else if (!IsInLinearAreaInputMode)
            {
                this._useAlternateLengthCostingStandardInputSetting = this.IsAlternateLengthCosting;
            }
        }

        /// <summary>
        /// Only reprices; the item's alternate-length flag is not changed here.
        /// </summary>
        private void UpdateAlternateLengthCosting(Item item)
        {
            if (item != null)
            {
                this.CalculatePriceForItem(item);
            }
        }

        /// <summary>
        /// Builds the material list for a display category by its type. A category that matches the
        /// standard item list name by its resource text sets the ref flag and uses the standard
        /// item list loader. Anything else gives an empty collection, never null.
        /// </summary>
        private ObservableCollection<DisplayMaterial> GetMaterials(DisplayCategoryModel category, ref bool isStandardItemListSelected)
        {
            ObservableCollection<DisplayMaterial> materials = null;

            if (category.Type == MaterialListType.MaterialCategory)
            {
                materials = new ObservableCollection<DisplayMaterial>(this.GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel)category.CategoryModel));
            }
            else if (category.Type == MaterialListType.ApplicationCategory)
            {
                // It wasn't a material category, check if it's an application category.
                materials = new ObservableCollection<DisplayMaterial>(this.GetMaterialsToDisplayForApplicationCategory((ApplicationCategoryModel)category.CategoryModel));
            }
            else if (category.Name == LormeNix.Fusion.Resources.Resource.StandardItemList_TypeName)
            {
                // The flag is only ever set to true here and never reset, so callers pass false
                // and read true only for a standard item list category.
                isStandardItemListSelected = true;
                materials = GetMaterialsOnCategoryChangedToStandardItemLists(category);
            }
            // Catch All
            else
            {
                materials = new ObservableCollection<DisplayMaterial>();
            }

            return materials;
        }
    }
}
