/*
 * Holds the bindable state and commands of the add/modify material dialog. Most properties read a
 * backing field and raise change notification through Set or SetObject; some setters then update
 * related state, such as the formula lookup, the pricing model, the input modes and command
 * availability. The availability flags are computed on each read from add mode, the edit-from-list
 * state and CheckIfQuickInputModeTypeAvailable. Both public Initialize overloads set _structure
 * and _addMaterial before calling the shared Initialize(orderTransaction), so the mode is known
 * during setup. Cleanup detaches the view handler, item handlers and event aggregator
 * subscriptions, and disposes the conductor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Costing;
using LormeNix.Materials.ModelAccess.StockLengths;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Helpers;
using LormeNix.Materials.View.Models;
using LormeNix.Materials.View.Services;
using LormeNix.Materials.View.ViewModel;
using LormeNix.Materials.View.ViewModel.Collections;
using LormeNix.Materials.View.ViewModel.Dialogs;
using LormeNix.Materials.View.ViewModel.Validation;
using LormeNix.Materials.View.ViewModel.Validation.Formulas;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.CostingItemDefinitions;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.BillOfMaterials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Items.CommonInput;
using LormeNix.Projects.UI.Items.CommonInput.Area;
using LormeNix.Projects.UI.Items.CommonInput.Linear;
using LormeNix.Projects.UI.Items.CommonInput.Volume;
using LormeNix.Projects.UI.Items.DimensionFeatures;
using LormeNix.Projects.UI.Items.UserControls;
using Prism.Commands;
using Prism.Events;
using Infrastructure = LormeNix.Infrastructure.UI.Constants.Infrastructure;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public sealed partial class AddMaterialViewModel
        : ValidatableViewModel, ICleanupable, IViewAware<IAddMaterialWindow>, IViewModel
    {
        public ListCollectionView ConvertedStockLengthListView
        {
            // When no view has been assigned, each read returns a new empty ListCollectionView
            // that is not stored. Bindings never see null, but sorting or selection set on that
            // temporary view is lost on the next read.
            get { return _convertedStockLengths ?? new ListCollectionView(new ArrayList()); }
            private set { SetObject(ref _convertedStockLengths, value); }
        }

        public Item Prototype
        {
            get { return _prototype; }
            private set
            {
                // The formula lookup is re-initialized and the pricing model rebuilt only when the
                // prototype really changes. The cost category id is copied onto the prototype only
                // when both the prototype and the selected category are non-null. In every other
                // case PricingModel keeps its previous instance.
                if (SetObject(ref _prototype, value))
                {
                    _formulaLookUpViewModel.Initialize(value);

                    if (_prototype != null && _selectedMaterialMaterialCostCategory != null)
                    {
                        _prototype.MaterialCostCategoryId = _selectedMaterialMaterialCostCategory.Id;
                        PricingModel = new PricingItemDetailsModel(_prototype);
                    }
                }

                // PricingModel change is announced on every assignment, even when the prototype
                // was unchanged or PricingModel was not replaced.
                OnPropertyChanged(() => PricingModel);
            }
        }

        public PricingItemDetailsModel PricingModel
        {
            get { return _pricingModel; }
            set
            {
                Set(ref _pricingModel, value);
            }
        }

        public bool HasCostEditPermission
        {
            get { return _hasCostEditPermission; }
            private set
            {
                Set(ref _hasCostEditPermission, value);
            }
        }

        public bool IsCostEditable
        {
            get { return _isCostEditable; }
            private set
            {
                Set(ref _isCostEditable, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has stock length information to display.
        /// </summary>
        public bool HasStockLengthInformation
        {
            get { return _hasStockLengthInformation; }
            private set
            {
                Set(ref _hasStockLengthInformation, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [actual length] is visible.
        /// </summary>
        public bool IsActualLengthVisible
        {
            get { return _isActualLengthVisible; }
            private set
            {
                Set(ref _isActualLengthVisible, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Linear Input Mode is applied.
        /// </summary>
        public bool IsInLinearAreaInputMode
        {
            get { return _isInLinearAreaInputMode; }
            private set
            {
                // Set returns true only for a real change, so the mode switch below runs once per
                // change and not on repeated equal assignments.
                if (Set(ref _isInLinearAreaInputMode, value))
                {
                    // With no material selected, the flag is stored but no quick input mode switch
                    // or CanMaterialChange refresh happens.
                    if (SelectedMaterial == null)
                    {
                        return;
                    }

                    // Linear/area and volume modes exclude each other. Clearing volume here
                    // re-enters the volume setter with false, so that setter does not switch
                    // linear/area back off.
                    if (IsInVolumeInputMode && value)
                    {
                        IsInVolumeInputMode = false;
                    }

                    // With a standard item list and a selected facility item, the item's input
                    // type picks the mode. Only Area and Linear trigger a switch here, and any
                    // other input type leaves the quick input mode as it is.
                    if (SelectedStandardItemList != null && _selectedFacilityItemFromStandardItem != null)
                    {
                        if (_selectedFacilityItemFromStandardItem.InputType == UserInputModeTypes.Area)
                        {
                            IsInQuickInputModeChanged(value, QuickInputModeTypes.Area);
                        }
                        else if (_selectedFacilityItemFromStandardItem.InputType == UserInputModeTypes.Linear)
                        {
                            IsInQuickInputModeChanged(value, QuickInputModeTypes.Linear);
                        }
                    }
                    else
                    {
                        // Otherwise Linear is preferred. For example, if only Area is available,
                        // CheckIfQuickInputModeTypeAvailable(Linear) is false and Area is switched
                        // instead.
                        IsInQuickInputModeChanged(
                            value,
                            CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Linear) ?
                            QuickInputModeTypes.Linear :
                            QuickInputModeTypes.Area);
                    }

                    // CanMaterialChange depends on the input modes, so its state is refreshed,
                    // asynchronously, after every real mode change.
                    ExecuteAsync(CanMaterialChangeOnPropertyChanged);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is in volume input mode].
        /// </summary>
        public bool IsInVolumeInputMode
        {
            get { return _isInVolumeInputMode; }
            private set
            {
                // This setter has no SelectedMaterial check, so the volume mode switch runs even
                // when no material is selected.
                if (Set(ref _isInVolumeInputMode, value))
                {
                    if (IsInLinearAreaInputMode && value)
                    {
                        IsInLinearAreaInputMode = false;
                    }

                    // With a standard item list and a selected facility item, only a Volume input
                    // type switches the mode. Otherwise volume is switched directly.
                    if (SelectedStandardItemList != null && _selectedFacilityItemFromStandardItem != null)
                    {
                        if (_selectedFacilityItemFromStandardItem.InputType == UserInputModeTypes.Volume)
                        {
                            IsInQuickInputModeChanged(value, QuickInputModeTypes.Volume);
                        }
                    }
                    else
                    {
                        IsInQuickInputModeChanged(value, QuickInputModeTypes.Volume);
                    }

                    ExecuteAsync(CanMaterialChangeOnPropertyChanged);
                }
            }
        }

        public List<string> UsedForCostingStockLengths
        {
            get { return _usedForCostingStockLengths; }
        }

        /// <summary>
        /// Gets a value indicating whether [add material].
        /// </summary>
        public bool AddMaterial
        {
            get { return _addMaterial; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is Editing material from list.
        /// </summary>
        public bool IsEditMaterialFromList
        {
            get { return _isEditMaterialFromList; }
            private set
            {
                if (Set(ref _isEditMaterialFromList, value))
                {
                    // OK and multi-structure commands depend on the edit-from-list state, so they
                    // are told to re-query CanExecute whenever it changes.
                    _okCommand.RaiseCanExecuteChanged();
                    _multiStructureMaterialsCommand.RaiseCanExecuteChanged();
                    ExecuteAsync(CanMaterialChangeOnPropertyChanged);
                }
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get
            {
                // Modify mode (_addMaterial false) shows the modify title, and add mode shows the
                // add title.
                return !_addMaterial ? Resource.AddMaterials_ModifyTitle : Resource.AddMaterials_AddTitle;
            }
        }

        public string MaterialsButtonTitle
        {
            get
            {
                if (_addMaterial)
                {
                    // In add mode the button reads as applying multiple structure materials once
                    // any structure entry holds items. Any on an empty collection is false, which
                    // gives the plain add title.
                    return _multipleStructureMaterialsData.Any(msm => msm.HasAnyItems)
                               ? Resource.AddMaterials_ApplyMultipleStructureMaterialsButtonTitle
                               : Resource.AddMaterials_AddButtonTitle;
                }
                return Resource.AddMaterials_ModifyButtonTitle;
            }
        }

        public QuickEntryItem QuickEntryItem
        {
            get { return _quickEntryItem; }
            set
            {
                // Assignment goes through SetQuickEntryItem, which receives both the current and
                // the incoming item, not through a plain Set.
                SetQuickEntryItem(_quickEntryItem, value);
            }
        }

        public bool IsRoundedToStockLength
        {
            get { return _isRoundedToStockLength; }
            set
            {
                Set(ref _isRoundedToStockLength, value);
            }
        }

        public bool IsAlternateLengthCosting
        {
            get { return _isAlternateLengthCosting; }
            set
            {
                Set(ref _isAlternateLengthCosting, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in quick entry mode.
        /// </summary>
        public bool IsInQuickEntryMode
        {
            get { return _isInQuickEntryMode; }
            set
            {
                if (Set(ref _isInQuickEntryMode, value))
                {
                    // QuickEntryModeChanged runs only when the flag actually flips.
                    QuickEntryModeChanged(value);
                }
            }
        }

        public ItemFormulaLookUpViewModel FormulaLookUpViewModel
        {
            get { return _formulaLookUpViewModel; }
        }

        public bool CanMaterialChange
        {
            // The material can be changed only when adding and not while a list entry is being
            // edited.
            get { return _addMaterial && !IsEditMaterialFromList; }
        }

        public bool CanMaterialCategoryChange
        {
            // The category is locked in the same cases as the material, and also while quick
            // entry, linear/area or volume input is active.
            get { return _addMaterial && !IsEditMaterialFromList && !IsInQuickEntryMode && !IsInLinearAreaInputMode && !IsInVolumeInputMode; }
        }

        public bool IsQuickEntryModeAvailable
        {
            get { return _addMaterial && !_isEditMaterialFromList && CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Quick); }
        }

        public bool IsLinearQuickInputModeAvailable
        {
            // Linear is offered only in add mode, outside list editing, when the type is available
            // and volume input is off. The area check below follows the same rule.
            get { return _addMaterial && !_isEditMaterialFromList && CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Linear) && !IsInVolumeInputMode; }
        }

        public bool IsAreaQuickInputModeAvailable
        {
            get { return _addMaterial && !_isEditMaterialFromList && CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Area) && !IsInVolumeInputMode; }
        }

        public bool IsLinearAreaQuickInputModeAvailable
        {
            // The combined linear/area toggle is offered if either single mode is offered or all
            // modes are available. The last case keeps it offered even while volume input is on.
            get { return IsLinearQuickInputModeAvailable || IsAreaQuickInputModeAvailable || AreAllInputModesAvailable; }
        }

        public bool IsVolumeInputModeAvailable
        {
            // && binds tighter than ||, so this is add mode and not editing, and then either
            // (volume type available and not in linear/area mode) or all modes available. For
            // example, in linear mode with every type available, this still returns true.
            get { return _addMaterial && !_isEditMaterialFromList && (CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Volume) && !IsInLinearAreaInputMode || AreAllInputModesAvailable); }
        }

        private bool AreAllInputModesAvailable
        {
            // All four mode flags are combined into one mask and checked with a single call.
            get { return _addMaterial && !_isEditMaterialFromList && CheckIfQuickInputModeTypeAvailable(QuickInputModeTypes.Quick | QuickInputModeTypes.Linear | QuickInputModeTypes.Area | QuickInputModeTypes.Volume); }
        }

        public bool IsCostVisible
        {
            get { return _isCostVisible; }
            private set { Set(ref _isCostVisible, value); }
        }

        public bool IsPriceVisible
        {
            get { return _isPriceVisible; }
            private set { Set(ref _isPriceVisible, value); }
        }

        public bool IsPriceEditable
        {
            get { return _isPriceEditable; }
            private set { Set(ref _isPriceEditable, value); }
        }

        public bool IsReportGroupsVisible
        {
            get { return _isReportGroupsVisible; }
        }

        public bool IsSpecialOrderFlagModifiable
        {
            // Evaluated on every read against the current Prototype, with no stored field.
            get { return AddedItemModel.CanModifySpecialOrderFlag(Prototype); }
        }

        public MaterialEntryConductor Conductor
        {
            get { return _conductor; }
        }

        public bool IsInStandardItemListMode
        {
            get { return _isInStandardItemListMode; }
            set
            {
                if (Set(ref _isInStandardItemListMode, value))
                {
                    // IsInStandardItemListModeChanged runs only on an actual change of the flag.
                    IsInStandardItemListModeChanged(value);
                }
            }
        }

        public bool IsLastItemSelected
        {
            // Read directly from the standard item list input view model on each access, so no
            // change notification comes from here.
            get { return _standardItemListInputViewModel.IsLastItemSelected(); }
        }

        public bool HasPartCodes
        {
            // False both when no part-codes view exists and when it is empty.
            get { return _partCodesView != null && _partCodesView.Count > 0; }
        }

        /// <summary>
        /// Each command property below exposes its backing command field as ICommand, so the view
        /// can bind but cannot replace it.
        /// </summary>
        public ICommand AddAllStandardItemListItemsCommand { get { return _addAllStandardItemListItemsCommand; } }

        public ICommand ChangeVisibilitySettingsCommand { get { return _changeVisibilitySettingsCommand; } }

        public ICommand ItemQuantityChangedCommand { get { return _itemQuantityChangedCommand; } }

        public ICommand PricingChangedCommand { get { return _pricingChangedCommand; } }

        public ICommand AddItemCommand { get { return _addItemCommand; } }

        public ICommand OKCommand { get { return _okCommand; } }

        public ICommand MultiStructureMaterialsCommand { get { return _multiStructureMaterialsCommand; } }

        public ICommand StockLengthChangedCommand { get { return _stockLengthChangedCommand; } }

        public ICommand StockLengthTargetUpdatedCommand { get { return _stockLengthTargetUpdatedCommand; } }

        public ICommand PartCodeChangedCommand { get { return _partCodeChangedCommand; } }

        public ICommand MaterialCostSchemeChangedCommand { get { return _materialCostSchemeChangedCommand; } }

        public ICommand RoundToStockSourceChangeCommand { get { return _roundToStockSourceChangeCommand; } }

        public ICommand RoundToStockToBeAddedChangeCommand { get { return _roundToStockToBeAddedChangeCommand; } }

        public ICommand AlternateLengthSourceChangeCommand { get { return _alternateLengthSourceChangeCommand; } }

        public ICommand AlternateLengthToBeAddedChangeCommand { get { return _alternateLengthToBeAddedChangeCommand; } }

        public ICommand ActualLengthChangedCommand { get { return _actualLengthChangedCommand; } }

        public ICommand ProcessManualItemEntryCommand { get { return _processManualItemEntryCommand; } }

        public ICommand RefreshMaterialsCommand { get { return _refreshMaterialsCommand; } }

        public ICommand ProcessManualCategoryEntryCommand { get { return _processManualCategoryEntryCommand; } }

        public ICommand MaterialCategoryPopupOpeningCommand { get { return _materialCategoryPopupOpeningCommand; } }

        public ICommand QuickEntryCommand { get { return _quickEntryCommand; } }

        public ICommand QuickLinearAreaInputCommand { get { return _quickLinearAreaInputCommand; } }

        public ICommand QuickVolumeInputCommand { get { return _quickVolumeInputCommand; } }

        public ICommand SkipItemCommand { get { return _skipItemCommand; } }

        public ICommand PreviousItemCommand { get { return _prevItemCommand; } }
        
        public ICommand CancelItemCommand { get { return _cancelItemCommand; } }

        public void Initialize(Structure parentEntity, OrderTransaction orderTransaction)
        {
            // Adding requires a target structure, and the call fails before any state is set if it
            // is null.
            if (parentEntity == null)
            {
                throw new ArgumentNullException("parentEntity");
            }

            _structure = parentEntity;
            // Add mode must be set before the shared Initialize runs, because the availability
            // flags and titles read _addMaterial.
            _addMaterial = true;

            Initialize(orderTransaction);
        }

        /// <summary>
        /// This method extracts the structure from the order transaction for the item.
        /// Uses this structure for the item.
        /// </summary>
        /// <param name="orderTransaction"></param>
        /// <param name="item"></param>
        public void Initialize(OrderTransaction orderTransaction, Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // In modify mode the item being edited becomes the grid's selected item before shared
            // initialization.
            _addedMaterialsGridViewModel.SelectedItemModel = new AddedItemModel(item);
            _addMaterial = false;

            // The structure is resolved from the transaction by the item's StructureId. First
            // throws InvalidOperationException when no structure matches.
            _structure = orderTransaction.Structures.First(x => x.StructureId == item.StructureId);

            // The shared initialization runs last, after both _structure and _addMaterial are set.
            Initialize(orderTransaction);
        }

        public void Cleanup()
        {
            _addedMaterialsGridViewModel.Cleanup();

            // The view handler is detached before the conductor is disposed.
            _view.QuickEntryCycleComplete -= view_QuickEntryCycleComplete;
            Conductor.Dispose();

            if (QuickEntryItem != null)
            {
                QuickEntryItem.PropertyChanged -= quickEntryItem_PropertyChanged;
            }

            if (_addedMaterialsGridViewModel != null)
            {
                _addedMaterialsGridViewModel.SelectedItemFormulaChangedDelegate -= OnItemQuantityFormulaChanged;
            }

            // Each Unsubscribe uses the token kept from the matching subscription, so only this
            // instance's handlers are removed.
            _eventAggregator.GetEvent<ItemPricingChangedEvent>().Unsubscribe(_itemPricingChangedEventToken);
            _eventAggregator.GetEvent<StandardItemListSelectedItemChangedEvent>().Unsubscribe(_standardItemListSelectedItemChangedEventToken);
            _eventAggregator.GetEvent<StandardItemListAddAllItemEvent>().Unsubscribe(_standardItemListAddAllItemEventToken);

            // Unsubscribe from events from Add Material window
            _eventAggregator.GetEvent<Events.FocusApplyButtonEvent>().Unsubscribe(_focusApplyButtonEventToken);
            _eventAggregator.GetEvent<Events.EditingItemInMaterialListEvent>().Unsubscribe(_editItemInAddedMaterialsGridEventToken);
            _eventAggregator.GetEvent<Events.RemoveItemInMaterialListEvent>().Unsubscribe(_removeItemInAddedMaterialsGridEventToken);
        }

        public void UpdateSelectedPartCode()
        {
            // Outside quick entry, the part code is derived from the first piece's stock length,
            // which requires the prototype to have at least one piece.
            if (!IsInQuickEntryMode && Prototype != null)
            {
                SelectedPartCode = GetDisplayPartCode(SelectedMaterial, Prototype.Pieces[0].StockLength);
                return;
            }

            // In quick entry the quick entry item's stock length is used. When neither branch
            // applies, SelectedPartCode keeps its current value.
            if (IsInQuickEntryMode && QuickEntryItem != null )
            {
                SelectedPartCode = GetDisplayPartCode(SelectedMaterial, QuickEntryItem.StockLength);
            }
        }
    }
}
