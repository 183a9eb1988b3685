/*
 * Drives standard item list input in the add-materials dialog by wrapping a list view model set up
 * for single selection and keeping its own cursor into the current list. Messages arrive as a
 * CanHandle/Handle pair, and CanHandle also stores whether list mode is on. Grid selections, step
 * messages and item edits all end in a StandardItemListSelectedItemChangedEvent on the event
 * aggregator. Cleanup detaches the three callbacks hooked up in the constructor.
 */
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Projects.UI.Dialogs.AddMaterials;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class StandardItemListInputViewModel : MaterialEntryViewModel, ICleanupable
    {
        private bool _isInStandardItemListMode;
        private readonly StandardItemListUCViewModel _standardItemListUCViewModel;
        private FacilityItemList _currentList;
        /// <summary>
        /// Index of the selected item in _currentList.Items; -1 means none, and Count means the
        /// cursor has stepped past the last item.
        /// </summary>
        private int _currentItemIndex;
        private Dictionary<Guid, List<DisplayMaterial>> _validMaterialsPerCategory;
        public StandardItemListUCViewModel StandardItemListUCViewModel
        {
            get
            {
                return _standardItemListUCViewModel;
            }
        }
        public StandardItemListInputViewModel(IEventAggregator events, StandardItemListUCViewModel standardItemListUCViewMode) : base(events)
        {
            _standardItemListUCViewModel = standardItemListUCViewMode;
            // The list view model calls back into these methods; Cleanup removes the same three
            // handlers.
            _standardItemListUCViewModel.OnSelectedItemsChangedMethod += OnSelectedItemChanged;
            _standardItemListUCViewModel.CheckIfItemIsAvailableInMaterialsMethod += CheckIfItemIsAvailableInMaterials;
            _standardItemListUCViewModel.OnFacilityItemListItemPropertyChangedMethod += OnFacilityItemListItemPropertyChanged;
            // Single selection with the add, remove, move and formula UI hidden turns the list
            // control into a picker; Initialize runs after these flags are set.
            _standardItemListUCViewModel.AllowMultipleSelections = false;
            _standardItemListUCViewModel.ShowAddItemsCommand = false;
            _standardItemListUCViewModel.ShowRemoveItemsCommand = false;
            _standardItemListUCViewModel.ShowMoveItemsCommand = false;
            _standardItemListUCViewModel.ShowFormulaData = false;
            _standardItemListUCViewModel.Initialize();
        }

        /// <summary>
        /// For a toggle message the mode is stored here, so it is updated even when input is
        /// switched off and Handle is skipped.
        /// </summary>
        public override bool CanHandle(MaterialEntryMessage message)
        {
            if (message is StandardItemListInputToggledMessage toggleMessage)
            {
                _isInStandardItemListMode = toggleMessage.IsStandardItemListInputEnabled;
                return toggleMessage.IsStandardItemListInputEnabled;
            }
            else if (message is StandardItemListChangedMessage)
            {
                return _isInStandardItemListMode;
            }
            else if (message is StandardItemListChangeSelectedItemMessage)
            {
                // Stepping requires list mode, a loaded list and a cursor of at least 0; if no
                // item matched the initial selection, the index stays -1 and step messages are
                // ignored.
                return _isInStandardItemListMode && _currentList != null && _currentItemIndex >= 0;
            }

            return false;
        }

        public override void Handle(MaterialEntryMessage message)
        {
            if (message is StandardItemListInputToggledMessage toggleMessage)
            {
                _isInStandardItemListMode = toggleMessage.IsStandardItemListInputEnabled;
                // Entering list mode starts clean: no list, no valid materials, no selection.
                _currentList = null;
                _validMaterialsPerCategory = null;
                _currentItemIndex = -1;
                _standardItemListUCViewModel.ItemsList = null;
                _standardItemListUCViewModel.SelectedItem = null;
            }
            else if (message is StandardItemListChangedMessage listChangedMessage)
            {
                _currentList = listChangedMessage.StandardItemList;
                _validMaterialsPerCategory = listChangedMessage.ValidMaterialsPerCategory;
                // Reset first so the index stays -1 for an empty list or an unmatched initial
                // selection.
                _currentItemIndex = -1;
                if (_currentList != null)
                {
                    _standardItemListUCViewModel.ItemsList = _currentList.Items;
                    if (_currentList.Items.Count > 0)
                    {
                        if (listChangedMessage.InitialSelection == null)
                        {
                            _currentItemIndex = 0;
                            _standardItemListUCViewModel.SelectedItem = _currentList.Items.FirstOrDefault();
                        }
                        else
                        {
                            // Matches on material name, not id, and takes the first item with that
                            // name.
                            var matchedItem = _currentList.Items.FirstOrDefault(item => item.Material.Name == listChangedMessage.InitialSelection.Name);
                            if (matchedItem != null)
                            {
                                _currentItemIndex = _currentList.Items.IndexOf(matchedItem);
                                _standardItemListUCViewModel.SelectedItem = matchedItem;
                            }
                        }


                    }
                }
                else
                {
                    _standardItemListUCViewModel.ItemsList = null;
                    _standardItemListUCViewModel.SelectedItem = null;
                }
            }
            else if (message is StandardItemListChangeSelectedItemMessage changeItemMessage)
            {
                if (_currentList.Items.Count > 0)
                {
                    // Up stops at index 0; Down has no upper clamp. With 3 items, Down from index
                    // 2 reaches 3 and clears the selection, and Up from 3 returns to item 2.
                    if (changeItemMessage.MoveUp && _currentItemIndex != 0)
                    {
                        _currentItemIndex -= 1;
                    }
                    else if (!changeItemMessage.MoveUp)
                    {
                        _currentItemIndex += 1;
                    }

                    if (_currentItemIndex == _currentList.Items.Count)
                    {
                        _standardItemListUCViewModel.SelectedItem = null;
                    }
                    else
                    {
                        _standardItemListUCViewModel.SelectedItem = _currentList.Items.ElementAtOrDefault(_currentItemIndex);
                    }
                    // Published even when nothing moved, such as Up at index 0.
                    PublishSelectedItemChangedEvent(_standardItemListUCViewModel.SelectedItem);
                }
            }
        }
        public void Cleanup()
        {
            _standardItemListUCViewModel.OnSelectedItemsChangedMethod -= OnSelectedItemChanged;
            _standardItemListUCViewModel.CheckIfItemIsAvailableInMaterialsMethod -= CheckIfItemIsAvailableInMaterials;
            _standardItemListUCViewModel.OnFacilityItemListItemPropertyChangedMethod -= OnFacilityItemListItemPropertyChanged;
        }

        /// <summary>
        /// True at index 2 of a 3-item list; false once the cursor has stepped past to Count.
        /// </summary>
        public bool IsLastItemSelected()
        {
            return _currentList != null && _currentItemIndex == _currentList.Items.Count - 1;
        }

        /// <summary>
        /// Looks up the first selected item in the current list and publishes only when its index
        /// differs from the cursor, so reselecting the current item does nothing. An empty or
        /// unknown selection sets the cursor to -1 without publishing.
        /// </summary>
        public void OnSelectedItemChanged(IList<FacilityItemListItem> selectedItems, bool moveFocusToTargetControl = false)
        {
            FacilityItemListItem selectedItem = null;
            int selectedItemIndex = -1;
            if (selectedItems != null && selectedItems.Count > 0 && _currentList != null)
            {
                var index = _currentList.Items.IndexOf(selectedItems.First());
                if (index >= 0 && index < _currentList.Items.Count)
                {
                    selectedItem = _currentList.Items[index];
                    selectedItemIndex = index;
                }
            }

            if (selectedItemIndex != -1 && selectedItemIndex != _currentItemIndex)
            {
                _currentItemIndex = selectedItemIndex;
                PublishSelectedItemChangedEvent(selectedItem, moveFocusToTargetControl);
            }
            else if (selectedItemIndex == -1)
            {
                _currentItemIndex = selectedItemIndex;
            }
        }

        public void AddAllItem()
        {
            Events.GetEvent<StandardItemListAddAllItemEvent>().Publish(new StandardItemListAddAllItemEventArgs());
        }

        private void PublishSelectedItemChangedEvent(FacilityItemListItem item, bool moveFocusToTargetControl = false)
        {
            Events.GetEvent<StandardItemListSelectedItemChangedEvent>()
                .Publish(new StandardItemListSelectedItemChangedEventArgs(item, moveFocusToTargetControl));
        }
        /// <summary>
        /// True only when the valid materials for the item's category include its MaterialId; false
        /// for a null item or before any materials are loaded.
        /// </summary>
        private bool CheckIfItemIsAvailableInMaterials(FacilityItemListItem item)
        {
            if (item != null && _validMaterialsPerCategory != null)
            {
                DisplayMaterial materialToSelect = null;
                // Application-category items are looked up under ApplicationCategoryId and the
                // rest under MaterialCategoryId; .Value throws if the chosen id is unset.
                var categoryId = item.SelectedFromAnApplicationCategory ? item.ApplicationCategoryId.Value : item.MaterialCategoryId.Value;
                if (_validMaterialsPerCategory.TryGetValue(categoryId, out List<DisplayMaterial> filteredMaterials))
                    materialToSelect = filteredMaterials.FirstOrDefault(mat => mat.Id == item.MaterialId);
                return materialToSelect != null;
            }
            return false;
        }
        /// <summary>
        /// Republishes the current selection after a list item's property changes, so subscribers
        /// receive the edited item again.
        /// </summary>
        private void OnFacilityItemListItemPropertyChanged()
        {
            PublishSelectedItemChangedEvent(_standardItemListUCViewModel.SelectedItem);
        }
    }
}
