using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Composite;
using LormeNix.Materials.View.Converters;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Items.UserControls;
using DisplayMaterial = LormeNix.Management.Common.UI.DisplayModels.DisplayMaterial;
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
using GeneralCostingPricingConfiguration = LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using DataType = LormeNix.Common.BusinessEntities.DataType;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    /// <summary>
    /// The AddMaterialViewModel class.
    /// </summary>
    public sealed partial class AddMaterialViewModel : ValidatableViewModel, ICleanupable, IViewAware<IAddMaterialWindow>, IViewModel
    {
        /// <summary>
        /// Gets the materials to display.
        /// Display models only exist for non composite materials at the moment.
        /// </summary>
        /// <param name="category">The user created category that the material belongs to.</param>
        /// <returns>List of DisplayMaterial.</returns>
        private List<DisplayMaterial> GetMaterialsToDisplayForApplicationCategory(ApplicationCategoryModel category)
        {
            // The per-category cache only exists when _validMaterialsPerCategory was created; when
            // it is null every call recomputes the list. The indexer assumes the category Id is
            // already a key, so an unknown category throws rather than returning empty.
            if (_validMaterialsPerCategory != null)
            {
                // An empty cached list is treated as "not yet computed", so a category whose
                // filter yields nothing is recomputed on every call and never served from the
                // cache.
                if (_validMaterialsPerCategory[category.Id].Any())
                {
                    return _validMaterialsPerCategory[category.Id];
                }
            }

            // Filters first by ShowMaterial and then by the block-specific list filter for the
            // current block, and looks up the part code once per material so it is stored on the
            // display model rather than resolved again by the UI.
            List<DisplayMaterial> materialResults = GetApplicationCategoryMaterials(category).Where(mat => ShowMaterial(mat)).Where(mat => MaterialListFilter(mat, _currentBlock.Id)).Select(mat => DisplayMaterial.Create(mat, GetPartCodeForMaterial(mat))).ToList();

            /* add this category to the dictionary of valid materials for this category */
            _validMaterialsPerCategory?[category.Id].AddRange(materialResults);

            // Returned even when the cache is null, so callers always get the filtered list for
            // this category.
            return materialResults;
        }

        /// <summary>
        /// Gets the part code of the given material.
        /// NOTE: this is done here so it will be cached within the Dictionary used in the UI.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="stockLength">Length of the stock.</param>
        /// <returns>Part Code as a string.</returns>
        private string GetPartCodeForMaterial(IMaterialModel material, float stockLength = 0)
        {
            // Only a part code whose stock length exactly equals stockLength matches; the default
            // of 0 selects the entry without a stock length. Float equality is used, so a length
            // that differs only by rounding will not match.
            var displayPartCode = _partCodes.FirstOrDefault(pc => pc.Key.Equals(material.MaterialKey) && pc.FacilityPartCode.StockLength.Length == stockLength);

            // No matching part code yields an empty string rather than null, so the display model
            // always gets a string.
            return displayPartCode == null ? string.Empty : displayPartCode.FacilityPartCode.PartCode.Text;
        }

        /// <summary>
        /// Gets the application category materials.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>IEnumerable of MaterialModel.</returns>
        private List<MaterialModel> GetApplicationCategoryMaterials(ApplicationCategoryModel category)
        {
            /* materials to sort */
            List<MaterialModel> materialResults = new List<MaterialModel>();

            // User-defined categories are resolved through the material list API for the block's
            // organization, while built-in categories already hold their materials through their
            // material categories.
            if (category.IsUserDefined)
            {
                materialResults.AddRange(MaterialApi.MaterialLists.GetApplicationMaterials(category, _currentBlock.Organization, true));
            }
            else
            {
                // Materials from every material category are appended in order; a material shared
                // by two categories appears twice in the result.
                foreach (var matCategory in category.MaterialCategories)
                {
                    materialResults.AddRange(matCategory.Materials);
                }
            }

            return materialResults;
        }

        /// <summary>
        /// Gets the material category materials.
        /// </summary>
        /// <param name="matCategory">The mat category.</param>
        /// <returns>IEnumerable of MaterialModel.</returns>
        private IEnumerable<IMaterialModel> GetMaterialCategoryMaterials(MaterialCategoryModel matCategory)
        {
            // Passes null as the second argument to the definitions API and returns its result
            // unchanged.
            return MaterialApi.Definitions.GetMaterials(matCategory, null, false);
        }

        /// <summary>
        /// Gets the display materials for standard item list when standard item list view category changed.
        /// </summary>
        /// <param name="displayCategoryModel">The display category model.</param>
        /// <returns>ObservableCollection of DisplayMaterial.</returns>
        private ObservableCollection<DisplayMaterial> GetMaterialsOnCategoryChangedToStandardItemLists(DisplayCategoryModel displayCategoryModel)
        {
            // Each standard item list is shown as one display entry named after the list, all
            // placed under the given display category; selecting one is later matched back by
            // name.
            return new ObservableCollection<DisplayMaterial>(_standardItemLists.Select(list => DisplayMaterial.Create(list.Name, displayCategoryModel.DisplayCategory)).ToList());
        }

        #region Prototype local event handling functions

        private void OnItemQuantityFormulaChanged(Item item)
        {
            // Formula changes for a null item are ignored, so nothing downstream has to handle
            // null.
            if (item == null)
            {
                return;
            }

            ItemQuantityChanged(item);
        }

        private void ItemQuantityChanged(Item item)
        {
            // A null item never reaches the pricing recalculation.
            if (item == null)
            {
                return;
            }

            OnPricingChanged(item, PricingFields.Quantity);
        }

        private void PricingChanged(Tuple<Item, PricingFields> parameter)
        {
            // Unpacks the command parameter: Item1 is the item, Item2 the pricing field that
            // changed.
            OnPricingChanged(parameter.Item1, parameter.Item2);
        }

        private void OnPricingChanged(Item item, PricingFields pricingFieldChanged)
        {
            GeneralCostingPricingConfiguration.Pricing oldPricing;

            // Pricing snapshots are taken when the window opens and after every recalculation, so
            // a missing snapshot marks a pricing created later, which this method leaves alone.
            if (!_oldPricings.TryGetValue(item.Pricing.Id, out oldPricing))
            {
                // Pricing model was added after the IAddMaterialWindow has opened. There isn't any
                // need to recalc.
                return;
            }

            // The changed field is looked up by name on both the old snapshot and the current
            // pricing model, so the PricingFields member names must match property names on those
            // types for the comparison to happen.
            PropertyInfo oldPricingProperty = oldPricing.GetType().GetProperty(pricingFieldChanged.ToString());
            PropertyInfo pricingModelProperty = PricingModel.GetType().GetProperty(pricingFieldChanged.ToString());

            if (oldPricingProperty != null)
            {
                object oldValue = oldPricingProperty.GetValue(oldPricing, null);
                object newValue = pricingModelProperty.GetValue(PricingModel, null);

                // Only decimal fields are pushed to the pricing engine as a material-only price; a
                // changed non-decimal field falls through to the snapshot refresh without any
                // engine call.
                if (!oldValue.Equals(newValue) && oldPricingProperty.PropertyType == typeof(decimal))
                {
                    // The cast assumes the model property with the same name is also decimal.
                    _controller.PricingEngine.SetPriceForMaterialOnly(_orderTransaction, item, pricingFieldChanged, (decimal)newValue);
                }
                else if (oldValue.Equals(newValue))
                {
                    // don't do anything if the value is the same as it previosuly was. 
                    // accounts for the case of basic pricing and switching from multipe to each
                    // and then back from each to multiple without changing the value.
                    return;
                }
            }
            else if (oldPricingProperty == null && pricingFieldChanged == PricingFields.ConsumerExtendedPrice)
            {
                // The consumer extended price has no property on the snapshot, so the item's
                // current contract price is the baseline it is compared against.
                decimal oldRealValue = item.Pricing.GetContractPrice(item);
                decimal newValue = (decimal)pricingModelProperty.GetValue(PricingModel, null);

                if (oldRealValue != newValue)
                {
                    _controller.PricingEngine.SetPriceForMaterialOnly(_orderTransaction, item, pricingFieldChanged, newValue);
                }
                else
                {
                    // An unchanged extended price returns before the snapshot and models are
                    // rebuilt.
                    return;
                }
            }
            else
            {
                // if we don't have a valid PricingFields to edit then we can assume that the newPricingModel is being built for the first time 
                // which means we need to update the financials due to a change in item qunatity.
                // We can also assume this if the PricingField is 'Quantity'.
                _controller.PricingEngine.SetPriceForItemOnlyQuantityChange(item, _orderTransaction);
            }

            // set the new pricing as the old pricing and udpate the standard model
            SetOldPricing(item.Pricing);
            // The snapshot is refreshed before the model is rebuilt, so the next change is
            // compared against the values just applied rather than the ones from when the window
            // opened.
            PricingModel = new PricingItemDetailsModel(item);

            // Added materials grid doens't automatically update when pricing changes unless
            // the item is no longer in the list (eg, Item Type Changed to Book).
            if (_addedMaterialsGridViewModel?.SelectedItemModel?.Item == item)
            {
                // The grid row holds its own pricing model, so it is replaced only when that row
                // shows this same item instance.
                _addedMaterialsGridViewModel.SelectedItemModel.PricingModel = new PricingItemDetailsModel(item);
            }
        }

        #endregion Prototype local event handling functions

        #region Add Item to Material List

        private bool CanAddItem(Item item)
        {
            // Quick-entry mode adds items through its own entry, so the add command is disabled
            // there.
            if (IsInQuickEntryMode)
            {
                return false;
            }

            if (item is CompositeItem composite)
            {
                // A composite can be added only once it has at least one piece.
                return composite.CompositePiece.Pieces.Count > 0;
            }

            return item != null;
        }

        /// <summary>
        /// Add the selected material to the added list 
        /// </summary>
        private void AddItem(Item item)
        {
            // Raising lost focus first makes any pending edit in the focused input reach the model
            // before validation runs.
            _view.RaiseLostFocusEvent();

            var validateResults = Validate();

            if (validateResults != null && validateResults.Count > 0)
            {
                // With broken rules nothing is added, and the errors are listed under the add-item
                // heading.
                MessageBoxEx.ShowErrorMessages(Resource.AddMaterials_ErrorAddingItemMessage, validateResults);
            }
            else
            {
                if (item != null)
                {
                    // The stock length is taken from the first piece's measurement, so the item
                    // must have at least one piece or First throws.
                    var stockLength = GetStockLengthWithWastage(SelectedCategory, SelectedMaterial, item.Pieces.First().ActualMeasurement, SelectedMaterialMaterialCostCategory, IsRoundedToStockLength);
                    // The new item is built as a copy of the prototype, so later edits to the
                    // prototype do not change what was added.
                    var newItem = _itemCreatorUpdater.CreateNewItemFromExistingItem(item, true, IsRoundedToStockLength, stockLength, IsAlternateLengthCosting, !_isEditMaterialFromList, false,
                        SelectedCategory?.Type, SelectedCategory?.Id, _facility);


                    // Dispatch Added event
                    _eventAggregator.GetEvent<AddingItemIntoMaterialListEvent>().Publish(new AddingItemIntoMaterialListEventArgs(Prototype, newItem));

                    // The add event is published even if the created item is null; only the list
                    // update and mode handling are skipped then.
                    if (newItem != null)
                    {
                        // set the old pricing to the newly added item's pricing so that
                        // the financials aren't recalculated when not needed.
                        SetOldPricing(newItem.Pricing);

                        if (_isEditMaterialFromList)
                        {
                            // In edit mode the selected row is replaced rather than appended, and
                            // the edit flags are cleared so the next add behaves as a new entry.
                            _addedMaterialsGridViewModel.ReplaceSelectedItem(new AddedItemModel(newItem), _selectedProjectTreeHierarchy, _selectedMaterialCostScheme);
                            IsEditMaterialFromList = false;
                            _isInitializingEditMaterialFromList = false;

                            // Checking after an item is edited. If we are in an entry mode then we need to
                            // toggle this mode off so that new views can be created after an edit is made
                            if (IsInLinearAreaInputMode)
                            {
                                // Quick linear/area mode is switched off after an edit so a fresh
                                // entry view can be built for the next item.
                                ToggleQuickLinearAreaInputMode(false);
                            }
                            // Volume mode is handled separately since both flags are checked on
                            // their own.
                            if (IsInVolumeInputMode)
                            {
                                // Volume mode is switched off after an edit for the same reason.
                                ToggleQuickVolumeInputMode(false);
                            }

                            // Leaving edit mode changes which commands are available, so their
                            // states are refreshed.
                            RaiseCanExecuteChanged();
                        }
                        else
                        {
                            // OK and the multi-structure command both depend on the list being
                            // non-empty, so their states are refreshed after the append.
                            _addedMaterialsGridViewModel.AddItem(new AddedItemModel(newItem), _selectedProjectTreeHierarchy, _selectedMaterialCostScheme);

                            ((DelegateCommandBase)_okCommand).RaiseCanExecuteChanged();
                            ((DelegateCommandBase)_multiStructureMaterialsCommand).RaiseCanExecuteChanged();

                            // Need to be able to reset the quick input view whenever an item is added.
                            // This way the quick input entries will renew itself to use this new item as a
                            // prototype with all quantities reset.
                            if (IsInLinearAreaInputMode || IsInVolumeInputMode)
                            {
                                // The quick-entry view is rebuilt around the item just added, with
                                // its quantities starting from zero.
                                ResetLinearAreaVolumeQuickInputEntryView();
                            }
                        }

                        if (IsInStandardItemListMode)
                        {
                            // In standard item list mode the selection moves to the next list item
                            // only when the current one may be skipped; otherwise focus stays as
                            // it is.
                            if (CanSkipStandardItemListItem())
                            {
                                ChangeSelectedStandardListItem();
                            }
                        }
                        else
                        {
                            // Focus moves back to the material picker asynchronously, after the
                            // current UI update has finished.
                            ExecuteAsync(_view.FocusOnMaterial);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the linear area volume quick input entry view by toggle by on and off with the needed entry view
        /// </summary>
        private void ResetLinearAreaVolumeQuickInputEntryView()
        {
            // Prototypes for linear/volume views change after an item is added
            UpdatePrototypeInLinearAreaVolumeQuickInputMode();

            // Falls back to None when neither linear mode applies, and that value is still passed
            // to ProcessQuickInputModeChange.
            QuickInputModeTypes newModeToToggleTo = QuickInputModeTypes.None;

            // Volume mode is checked first and wins if both flags are set.
            if (IsInVolumeInputMode)
            {
                newModeToToggleTo = QuickInputModeTypes.Volume;
            }
            else
            {
                // The single-entry linear mode is preferred over the multi-entry linear/area mode
                // when both are available.
                if (CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Linear))
                {
                    newModeToToggleTo = QuickInputModeTypes.Linear;
                }
                else if (CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Area))
                {
                    newModeToToggleTo = QuickInputModeTypes.Area;
                }
            }

            // Switches the mode back on with the chosen type so the entry view is rebuilt from the
            // updated prototype.
            ProcessQuickInputModeChange(true, newModeToToggleTo);

            ((DelegateCommandBase)_addItemCommand).RaiseCanExecuteChanged();

            // So that the user doesn't have to click into the entry box, set focus automatically for the entry
            QuickInputViewModel quickViewModel = Conductor.ActiveViewModel as QuickInputViewModel;
            // The active view model may be of another type, in which case no focus is set.
            quickViewModel?.View.SetFocusToInput();
        }

        /// <summary>
        /// Add the selected composite to the added list 
        /// </summary>
        private void AddCompositeItem(CompositeItem compositeItem, bool recalculatePricing)
        {
            // update the composite prototype object with the selection list.
            var composeViewModel = Conductor.ActiveViewModel as CompositeSetupUserControlViewModel;

            // Both casts come from the material being edited; the property copy below runs only
            // when it is both a user-defined composite and a composite package.
            var userDefinedComposite = EditMaterial.Material as IUserdefinedComposite;
            var compositePackage = EditMaterial.Material as ICompositePackage;

            // Build new composite item property collection for each element property, component property, and package property.
            // Note that this piece handles both package composites (composite made from elements and components) and
            // composites made from existing package composites.

            compositeItem.CompositeItemProperties.Clear();

            // Properties are cleared before this check, so a material that is not both types
            // leaves the composite with no properties.
            if (userDefinedComposite != null && compositePackage != null)
            {
                // The composite's own property values come first, followed by the package's
                // composite property values.
                var allProperties = userDefinedComposite.MaterialPropertyValues.Concat(compositePackage.CompositeMaterialPropertyValues);

                foreach (var property in allProperties)
                {
                    // Values are converted to display form using the composite's material category
                    // properties.
                    string value = ConvertPropertyValue(property, userDefinedComposite.MaterialCategoriesId);

                    var compositeItemProperty = new CompositeItemProperty(
                        compositeItem.Id,
                        property.MaterialProperty.Name,
                        property.IsConsumerModifiable,
                        value,
                        null);

                    compositeItem.CompositeItemProperties.Add(compositeItemProperty);

                    // Check for formula, and create one if it exists.
                    if (property.FormulaId != null)
                    {
                        // The null check repeats the enclosing condition, so a formula is always
                        // created here; it is a child copy of the property's formula, owned by
                        // this composite property.
                        var associatedFormula = property.FormulaId == null
                            ? null
                            : new AssociatedFormula(
                                FormulaBC.CreateChildFormula(property.Formula),
                                AssociatedFormulaOwnerType.MaterialPropertyValueProperty,
                                AssociatedFormulaFormulaType.UserFormula,
                                property.Value);

                        compositeItemProperty.AssociatedFormula = associatedFormula;
                    }
                }
            }

            // Update pieces if mod or has configurations (configurations update piece lengths).
            if (compositeItem != null && composeViewModel != null)
            {
                // Pieces are rebuilt only for modifiable composites or those with configurations,
                // since configurations can change piece lengths.
                if (compositeItem.IsModifiable || (userDefinedComposite != null && userDefinedComposite.HasCompositeConfigurations))
                {
                    // Passes 0 for both numeric arguments and the member ids currently selected in
                    // the composite editor.
                    _itemCreatorUpdater.UpdatePiecesOfCompositeItem(
                        compositeItem,
                        0,
                        0,
                        composeViewModel.CompositeElementViewModel.SelectedMemberItemIds,
                        _controller.PricingEngine);

                    // Update 'Configurations'.
                    if (userDefinedComposite != null && userDefinedComposite.HasCompositeConfigurations)
                    {
                        // Clear existing configurations.
                        compositeItem.CompositeItemConfigurations.Clear();

                        // Determine the Database ID. We want to make sure that if there is an existing ID, that we just use it,
                        // as all users expect that once an item is persisted that it has a permanent ID.
                        long persistedId = 0;

                        // An item that has already been saved keeps its database id, so its
                        // configurations stay tied to the stored record; unsaved items use 0.
                        if (compositeItem.DatabaseId.HasValue)
                        {
                            persistedId = compositeItem.DatabaseId.Value;
                        }

                        // Add new configurations based on their 'selected' values.
                        foreach (var selectionListItem in composeViewModel.CompositeElementViewModel.SelectionListItems)
                        {
                            // A list entry with no selection becomes an empty string and still
                            // produces a configuration entry.
                            string selectedValue = selectionListItem.SelectedItem == null ? string.Empty : selectionListItem.SelectedItem.Value;

                            if (selectedValue != string.Empty)
                            {
                                // Convert booleans back to formatted string values.
                                if (selectionListItem.Category.DataType == DataType.Boolean)
                                {
                                    // Boolean selections are converted back to the localized
                                    // resource text before they are stored.
                                    selectedValue = new Foundation.Utilities.UI.Converters.BooleanToResourceStringConverter().Convert(selectedValue, selectedValue.GetType(), null, CultureInfo.InvariantCulture) as string;
                                }
                                else if (selectionListItem.Category.DataType == DataType.Length)
                                {
                                    // Length selections are formatted using the "Small" external
                                    // unit.
                                    Foundation.Units.UI.LengthConverter lengthConverter = new Foundation.Units.UI.StringLengthConverter { ExternalUnits = "Small" };
                                    selectedValue = lengthConverter.Convert(selectedValue, selectedValue.GetType(), null, CultureInfo.InvariantCulture) as string;
                                }
                            }

                            // Create a CompositeItemConfiguration for each user-selected item.
                            compositeItem.CompositeItemConfigurations.Add(new CompositeItemConfiguration(persistedId, selectionListItem.Category.CategoryName, selectedValue));
                        }
                    }
                }
            }

            if (compositeItem != null)
            {
                // Becomes the prototype even when pricing is not recalculated.
                Prototype = compositeItem;

                // Calculate the pricing for composite.
                if (recalculatePricing)
                {
                    // this is needed for composites since we can't count on the user to modify the composite props to 'fire'
                    // the item's quantity formula being applied to the pieces.
                    CompositePieceManagerBC.SetCalculatedFormulaValuesForCompositePiece(
                        compositeItem,
                        compositeItem.CompositePiece);

                    // New model caches new item and applies calcs when item changed.
                    CalculatePriceForItem(Prototype, true, false, true);
                }
            }

            // Make sure to disable the inputs, check so that a reset isn't needed if the user has
            // clicked to cancel.
            if (IsInLinearAreaInputMode || IsInVolumeInputMode)
            {
                // Leaving the composite editor turns off the linear/area and volume inputs so they
                // do not keep the previous prototype.
                OnToggleLinearAreaVolumeQuickInputMode(false);
            }
        }

        private string ConvertPropertyValue(IMaterialPropertyValue materialPropertyValue, Guid materialCategoriesId)
        {
            if (materialPropertyValue == null)
            {
                // A null property value becomes an empty string rather than throwing.
                return string.Empty;
            }

            var categoryProperties = MaterialApi.Definitions.GetMaterialCategoryProperties(materialCategoriesId);

            var converter = new MaterialPropertyValueUnitConverter();

            // Properties defined only on the composite material keep their raw value without unit
            // or enum conversion.
            if (materialPropertyValue.MaterialProperty.IsDefinedAtCompositeMaterialOnly)
            {
                return materialPropertyValue.Value;
            }

            // Convert the string value into the localized display value.
            string propValue;

            if (materialPropertyValue.MaterialProperty.EnumType != null)
            {
                try
                {
                    // Values that do not parse as the enum fall back to the raw string instead of
                    // failing the whole composite build.
                    var enumVal = (Enum)Enum.Parse(materialPropertyValue.MaterialProperty.EnumType, materialPropertyValue.Value);
                    propValue = EnumToDisplayConverter.ToDisplayString(materialPropertyValue.MaterialProperty.EnumType, enumVal);
                }
                catch
                {
                    propValue = materialPropertyValue.Value;
                }
            }
            else
            {
                var property = categoryProperties.FirstOrDefault(mcp => mcp.Key.PropertyTypeId == materialPropertyValue.PropertyId);
                // A negative display unit type means the property has no unit, so the value is
                // converted without units.
                ExternalUnits? units = property == null || property.Handle.DisplayUnitType < 0 ? (ExternalUnits?)null : (ExternalUnits?)property.Handle.DisplayUnitType;

                // Non-enum values return here directly, so the final return is reached only by
                // enum properties.
                return converter.Convert(materialPropertyValue.Value, materialPropertyValue.Value.GetType(), units, CultureInfo.InvariantCulture).ToString();
            }

            return propValue;
        }

        #endregion Add Item to Material List

        #region Edit Selected Material

        /// <summary>
        /// Handles changes to item being edited.
        /// </summary>
        /// <param name="eventArgs"></param>
        private void OnEditItemListSelectedItemChanged(EditingItemInMaterialListEventArgs eventArgs)
        {
            if (eventArgs != null)
            {
                // The grid selection, tree hierarchy and cost scheme are set straight away; the
                // rest of the edit setup is deferred.
                _addedMaterialsGridViewModel.SelectedItemModel = eventArgs.EditItem;
                // These dictionaries are keyed by item id and must already contain the edited
                // item, or the indexers throw.
                SelectedProjectTreeHierarchy = _addedMaterialsGridViewModel.ItemsProjectTreeHierarchy[eventArgs.EditItem.Item.Id];
                MaterialCostSchemeHandle selectedCostSchemeHandle = _addedMaterialsGridViewModel.ItemsMaterialCostSchemes[eventArgs.EditItem.Item.Id];
                _materialCostSchemes.MoveCurrentTo(selectedCostSchemeHandle);
            }

            // Deferred to idle priority so that selection changes already queued are handled
            // before edit mode is applied and the search selections are rebuilt.
            Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
            {
                IsEditMaterialFromList = true;
                _isInitializingEditMaterialFromList = true;
                // Clears the backing field directly, so the Prototype property's change handling
                // is not triggered; the prototype is then rebuilt from the stored item.
                _prototype = null;

                // Need to toggle of quick-entry mode and call the proper logic for SelectedMaterialChanged which will set prototype to the item stored in the material list
                if (IsInQuickEntryMode)
                {
                    // Only one quick mode is switched off, checked in this order.
                    ToggleQuickEntryMode(false);
                }
                else if (IsInLinearAreaInputMode)
                {
                    ToggleQuickLinearAreaInputMode(false);
                }
                else if (IsInVolumeInputMode)
                {
                    ToggleQuickVolumeInputMode(false);
                }

                InitializeSearchSelections();
            }), DispatcherPriority.ApplicationIdle);
        }

        #endregion Edit Selected Material

        #region Remove Item from Material List

        private void OnRemoveItemListSelectedItemChanged(RemoveItemInMaterialListEventArgs eventArgs)
        {
            ((DelegateCommandBase)_okCommand).RaiseCanExecuteChanged();
            ((DelegateCommandBase)_multiStructureMaterialsCommand).RaiseCanExecuteChanged();
        }

        #endregion Remove Item from Material List

        #region Edit/Add Form Buttons

        /// <summary>
        /// Method to handle cancel button on Edit Material Mode
        /// </summary>
        private void CancelItem()
        {
            IsEditMaterialFromList = false;
            _isInitializingEditMaterialFromList = false;

            // set back to user settings default
            IsRoundedToStockLength = _userSettings.AddMaterialRoundToStockLengthStandardInputSetting;
            // Cancelling restores the standard-input defaults from user settings, discarding
            // toggles made during the edit.
            IsAlternateLengthCosting = _userSettings.AddMaterialUseAlternateLengthCostingStandardInputSetting;

            // If composite, reset back to previously-valid composite.
            var composite = _addedMaterialsGridViewModel.SelectedItemModel.Item as CompositeItem;
            if (composite != null)
            {
                // The composite's material is restored from the clone taken earlier, undoing edits
                // made to it in the editor.
                if (((Piece)composite.CompositePiece).Material is IUserdefinedComposite)
                {
                    ((Piece)composite.CompositePiece).Material = _clonedComposite;
                }
            }

            // Clear selections.
            Prototype = null;
            // The prototype is cleared before the selections so the material and category change
            // handlers do not rebuild it.
            EditMaterial = null;
            SelectedMaterial = null;
            EditCategory = null;
            SelectedCategory = null;

            // ensure to clear mode checks
            if (IsInLinearAreaInputMode)
            {
                // The backing flags are cleared without calling the toggle methods, so no entry
                // view is rebuilt on cancel.
                IsInLinearAreaInputMode = false;
            }

            if (IsInVolumeInputMode)
            {
                IsInVolumeInputMode = false;
            }

            // Re-evaluates whether the material may change now that edit mode is off.
            CanMaterialChangeOnPropertyChanged();
            ExecuteAsync(_view.FocusOnCategory);
        }

        private bool CanAddMaterials()
        {
            // In add mode OK needs a non-empty list and no edit in progress; outside add mode it
            // is always allowed.
            return !_addMaterial || (!_isEditMaterialFromList && (_addedMaterialsGridViewModel.AddedItemModelsList.Any()));
        }

        /// <summary>
        /// Method to handle OK button
        /// </summary>
        private void OKClicked()
        {
            // The window closes only when validation passes, leaving it open so the user can see
            // the errors.
            if (ValidateAndSaveMaterial())
                _view.Close();
        }

        private bool ValidateAndSaveMaterial()
        {
            // Add mode validates the whole added list, while single-item edit mode validates this
            // view model.
            var brokenRules = _addMaterial ? _addedMaterialsGridViewModel.Validator.Validate() : Validator.Validate();

            if (brokenRules != null && brokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_ValidatingData, brokenRules);
                return false;
            }

            if (!_addMaterial)
            {
                // Manually deep copy the prototype into the selected item.
                ManagerBCHelper.DeepCopy(Prototype, _addedMaterialsGridViewModel.SelectedItemModel.Item, EntityCacheFactory.Instance.GetCache<Item>());

                // if this is a composite item & in a quick-input mode then need to re-setup the composite piece
                // and recalc item to get the quantities to update within the list
                CompositeItem compItem = Prototype as CompositeItem;

                if (compItem != null)
                {
                    // This relies on every linear, area and volume mode ordering at or above
                    // QuickLinearSingleEntry in the enum.
                    if (compItem.QuickInputModeType >= QuickInputModeTypes.Linear)
                    {
                        // fire event to reset/recalc composite item for mode being toggled off
                        _eventAggregator.GetEvent<AddingItemIntoMaterialListEvent>().Publish(new AddingItemIntoMaterialListEventArgs(Prototype, _addedMaterialsGridViewModel.SelectedItemModel.Item));
                    }
                }
            }

            // This will close the dialog window with the result of 'OK'.
            _view.DialogResult = true;

            // once an item is added of edited and the OK button is clicked
            // then we need to save the standard input setting
            if (_addMaterial)
            {
                // Settings are saved only in add mode, so editing a single item never changes
                // these defaults.
                _userSettings.AddMaterialRoundToStockLengthStandardInputSetting = _roundToStockLengthStandardInputSetting;
                _userSettings.AddMaterialUseAlternateLengthCostingStandardInputSetting = _useAlternateLengthCostingStandardInputSetting;

                _userSettings.AddMaterialRoundToStockLengthQuickEntrySetting = _roundToStockLengthQuickEntrySetting;
                _userSettings.AddMaterialUseAlternateLengthCostingQuickEntrySetting = _useAlternateLengthCostingQuickEntrySetting;

                _userSettings.AddMaterialUseAlternateLengthCostingLinearInputSetting = _useAlternateLengthCostingQuickLinearInputSetting;
            }

            return true;
        }

        #endregion Edit/Add Form Buttons
        #region MaterialList Event Handlers

        /// <summary>
        /// Method to fire when Selected Material or Selected Category has changed
        /// </summary>
        private void OnSelectedMaterialChanged(DisplayMaterial material)
        {
            // Do nothing if we're editing a composite material from the list.
            if (_isEditMaterialFromList && _prototype is CompositeItem)
            {
                // Editing a composite from the list keeps the composite prototype instead of
                // replacing it with the new selection.
                return;
            }

            if (!IsInQuickEntryMode && !IsInLinearAreaInputMode && !IsInVolumeInputMode)
            {
                // When a new Material is selected, we need to clear off existing views 
                Conductor.ResetActiveViewModel();
            }

            if (IsInStandardItemListMode)
            {
                // Set the selected standard item list if the newly selected material is actually a standard item list
                var standardItemList = material == null ? null : _standardItemLists.Find(list => list.Name == material.Name);
                SelectedStandardItemList = IsStandardItemListValid(standardItemList) ? standardItemList : null;
                SelectedStandardItemListItemMaterial = null;
                _selectedFacilityItemFromStandardItem = null;
                // The selected list item material is set to null just before this call, so the
                // selection is cleared while the list itself is applied.
                HandleChangeSelectedMaterial(SelectedStandardItemListItemMaterial, null, null, false);
                
            }
            else
            {
                HandleChangeSelectedMaterial(material, null, null, false);
            }

            // Ensure we update the view regarding new material list description
            OnPropertyChanged(() => SelectedMaterialDescription);
        }

        private bool IsStandardItemListValid(FacilityItemList standardItemList)
        {
            // A null list counts as valid, so clearing the selection never shows an error.
            var isValid = true;

            if (standardItemList == null)
            {
                return isValid;
            }

            foreach (var item in standardItemList.Items)
            {
                // Each list item must carry the id matching its source: the application category
                // id when chosen from one, otherwise the material category id.
                var category = item.SelectedFromAnApplicationCategory ? item.ApplicationCategoryId.Value : item.MaterialCategoryId.Value;

                // A category absent from the valid-materials map makes the whole list invalid;
                // only the first such category is reported, once.
                if (!_validMaterialsPerCategory.ContainsKey(category))
                {
                    isValid = false;
                    MessageBoxEx.ShowErrorMessage(string.Format(Fusion.Resources.Resource.StandardItemList_Invalid, standardItemList.Name));
                    break;
                }
            }

            return isValid;
        }

        #endregion MaterialList Event Handlers
    }
}
