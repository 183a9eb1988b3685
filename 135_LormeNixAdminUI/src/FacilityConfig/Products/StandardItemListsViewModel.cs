/*
 * Edits the standard item lists of the current facility. The lists appear through a view sorted by
 * name. The items of the chosen list are shown and edited by an embedded
 * StandardItemListUCViewModel, whose add, remove, move and property-change callbacks are wired to
 * handlers here. Refresh loads the facility's lists as a baseline and puts deep clones of them
 * into the working collection, so DiscardChanges can copy the baseline back onto an edited clone.
 * Selecting a list sets the mode: a list with no entity-cache entry counts as AddNew, any other as
 * Edit. DoSave/DoDelete write through the cloned facility, and PostSave/PostDelete then bring the
 * baseline back in line with the working copies.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessLogic.StandardItemLists;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Common;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    public class StandardItemListsViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable, ICleanupable
    {
        #region Members

        private readonly IEventAggregator _eventAggregator;

        private readonly AdminLockingInfo _lockingInfo;

        private readonly IAdminController _controller;

        private readonly CommonFunctionService _commonFunctionService;

        private readonly StandardItemListUCViewModel _standardItemListUCViewModel;

        private readonly DelegateCommand _newItemListCommand;

        private readonly DelegateCommand _copyItemListCommand;

        private readonly DelegateCommand<FacilityItemList> _selectedItemListChangedCommand;

        /// <summary>
        /// Clone of the controller's current organization, taken once in the constructor; saves,
        /// deletes and Refresh work against this object rather than the controller's own facility.
        /// </summary>
        private readonly Facility _facility;

        /// <summary>
        /// Working copies shown in the UI and edited in place; after Refresh they are deep clones
        /// of the baseline, so edits never reach _originalItemLists directly.
        /// </summary>
        private readonly ObservableCollection<FacilityItemList> _itemLists = new ObservableCollection<FacilityItemList>();

        /// <summary>
        /// Baseline of the lists as last loaded or saved; DiscardChanges copies from it, and
        /// PostSave/PostDelete replace or remove entries by Id to keep it matching what was stored.
        /// </summary>
        private readonly EntityCollection<FacilityItemList> _originalItemLists = new EntityCollection<FacilityItemList>();

        /// <summary>
        /// Default view over _itemLists, sorted by Name; its current item is kept in step with
        /// SelectedItemList so the list control shows the same selection.
        /// </summary>
        private readonly ListCollectionView _itemListsView;

        private FacilityItemList _selectedItemList;

        private bool _isNameTextBoxFocused;

        #endregion

        public StandardItemListsViewModel(IEventAggregator eventAggregator, StandardItemListUCViewModel standardItemListUCViewModel, CommonFunctionService commonFunctionService, IAdminController controller, SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _controller = controller;


            _eventAggregator = eventAggregator;
            _commonFunctionService = commonFunctionService;

            _newItemListCommand = new DelegateCommand(NewItemList);
            _copyItemListCommand = new DelegateCommand(CopyItemList);
            _selectedItemListChangedCommand = new DelegateCommand<FacilityItemList>(SelectedItemListChanged);

            _standardItemListUCViewModel = standardItemListUCViewModel;
            // These subscriptions are removed again in Cleanup; a handler left attached would keep
            // this instance reachable from the shared item-list view model.
            StandardItemListUCViewModel.OnAddItemsCommandMethod += OnAddItemsToList;
            StandardItemListUCViewModel.OnFacilityItemListItemPropertyChangedMethod += OnFacilityItemListItemPropertyChanged;
            StandardItemListUCViewModel.AfterMoveItemsUpDownCommandMethod += AfterMoveItemsUpDown;
            StandardItemListUCViewModel.OnRemoveItemsCommandMethod += OnRemoveItems;
            StandardItemListUCViewModel.AllowMultipleSelections = true;
            StandardItemListUCViewModel.ShowAddItemsCommand = true;
            StandardItemListUCViewModel.ShowRemoveItemsCommand = true;
            StandardItemListUCViewModel.ShowMoveItemsCommand = true;
            StandardItemListUCViewModel.ShowFormulaData = true;

            // Working on a clone keeps unsaved changes out of the controller's organization until
            // PostSave copies formulas back.
            _facility = _controller.CurrentOrganization.Clone() as Facility;

            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.StandardItemListsLockingId, _facility);

            // Because the view sorts by Name, a list added to _itemLists shows in alphabetical
            // position, not at the end.
            _itemListsView = CollectionViewSource.GetDefaultView(_itemLists) as ListCollectionView;
            _itemListsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }

        #region Properties

        public AdminLockingInfo LockingInfo => _lockingInfo;

        public bool IsNameTextBoxFocused
        {
            get => _isNameTextBoxFocused;
            set => Set(ref _isNameTextBoxFocused, value, nameof(IsNameTextBoxFocused));
        }

        public ListCollectionView ItemListsView => _itemListsView;

        public FacilityItemList SelectedItemList
        {
            get => _selectedItemList;
            set => SetObject(ref _selectedItemList, value, nameof(SelectedItemList));
        }

        public StandardItemListUCViewModel StandardItemListUCViewModel => _standardItemListUCViewModel;

        // Commands
        public ICommand NewItemListCommand => _newItemListCommand;
        public ICommand CopyItemListCommand => _copyItemListCommand;
        public ICommand SelectedItemListChangedCommand => _selectedItemListChangedCommand;

        #endregion


        #region Interface Implementation / Members Override

        /// <summary>
        /// A new array is built on every read, listing the two entity types this screen edits.
        /// </summary>
        public Type[] EntityTypes => new List<Type>
        {
            typeof(Facility),
            typeof(FacilityItemList),
        }.ToArray();

        public bool InclusiveIndication => true;

        /// <summary>
        /// Undoes each subscription made in the constructor, one for one.
        /// </summary>
        public void Cleanup()
        {
            StandardItemListUCViewModel.OnAddItemsCommandMethod -= OnAddItemsToList;
            StandardItemListUCViewModel.OnFacilityItemListItemPropertyChangedMethod -= OnFacilityItemListItemPropertyChanged;
            StandardItemListUCViewModel.AfterMoveItemsUpDownCommandMethod -= AfterMoveItemsUpDown;
            StandardItemListUCViewModel.OnRemoveItemsCommandMethod -= OnRemoveItems;
        }

        public void Refresh()
        {
            // The item-list control is reset first so it shows nothing stale while the lists are
            // reloaded.
            StandardItemListUCViewModel.Initialize();

            //If Items under facility not Initilaized, Create Item Lists
            if (!_facility.FacilityItemLists.Any())
            {
                var facilityManager = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
                facilityManager.GetItemListsByFacility(_facility);
            }

            // The baseline holds the facility's own list objects, and the working collection gets
            // deep clones of them, so the two never share instances.
            _originalItemLists.Clear();
            _originalItemLists.AddRange(_facility.FacilityItemLists);

            _itemLists.Clear();

            foreach (var item in CloningHelper.DeepCloneList(_originalItemLists))
                _itemLists.Add(item);

            // Clearing the selection first, then moving the view to its first sorted item, selects
            // that list through the normal path; with no lists, CurrentItem is null and the screen
            // falls back to View mode.
            SelectedItemList = null;
            _itemListsView.MoveCurrentToFirst();
            SelectedItemListChanged(_itemListsView.CurrentItem as FacilityItemList);

            // The controller is told about the facility and every working copy, so it tracks the
            // entities this screen now holds.
            var entities = new List<BaseEntity>();
            entities.Add(_facility);
            entities.AddRange(_itemLists.Cast<BaseEntity>());
            _controller.RefreshModels(entities, this);
        }

        public override void DiscardChanges()
        {
            if (SelectedItemList == null)
                return;

            // An unsaved new list has no baseline, so discarding removes it. Selection moves to
            // the entry just before it in insertion order, not sorted order: removing index 3
            // selects index 2, and removing index 0 leaves nothing selected.
            if (Mode == Mode.AddNew)
            {
                var selectedItemListIndex = _itemLists.IndexOf(SelectedItemList);
                _itemLists.Remove(SelectedItemList);

                if (selectedItemListIndex > 0)
                    SelectedItemList = _itemLists[selectedItemListIndex - 1];
                else
                    SelectedItemList = null;

                return;
            }

            // Edit discard finds the working copy by Id and deep-copies the matching baseline
            // entry onto it, using the entity cache.
            if (Mode == Mode.Edit)
            {
                var entityCache = EntityCacheFactory.Instance.GetCache<FacilityItemList>();

                for (int i = 0; i < _itemLists.Count; i++)
                {
                    if (_itemLists[i].Id == SelectedItemList.Id)
                    {
                        var hasMatch = false;

                        for (int j = 0; j < _originalItemLists.Count; j++)
                        {
                            if (_originalItemLists[j].Id == SelectedItemList.Id)
                            {
                                ManagerBCHelper.DeepCopy(_originalItemLists[j], _itemLists[i], entityCache);
                                // After the deep copy, each item's Material is reassigned from the
                                // baseline item with the same Id, so the working items point at
                                // the baseline's Material objects.
                                foreach (FacilityItemListItem item in _originalItemLists[j].Items)
                                {
                                    // In ItemList, find FacilityItemListItem with same ID as the item in selected FacilityItemList
                                    var currentFIL = _itemLists[i].Items.FirstOrDefault(it => it.Id == item.Id);
                                    if (currentFIL != null)
                                    {
                                        currentFIL.Material = item.Material;
                                    }
                                }

                                hasMatch = true;
                                break;
                            }
                        }

                        if (hasMatch)
                            break;

                        // A working copy with no baseline entry has never been stored, so it is
                        // dropped instead of restored.
                        _itemLists.Remove(SelectedItemList);
                        break;
                    }
                }

                // Restoring can leave items out of their ItemOrder sequence; an ordered collection
                // is re-sorted so the control shows them in stored order.
                if (SelectedItemList.Items is OrderedEntityCollection<FacilityItemListItem> items)
                    items.Sort();
            }
        }

        protected override ResultInfo DoDelete()
        {
            var result = ResultInfo.ValidResult;

            if (SelectedItemList != null)
            {
                var commonService = new CommonService();

                // The list is deleted through its manager first; the facility's collection is
                // changed only when that delete returns no error.
                result = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<FacilityItemListManagerBC, FacilityItemList>().Delete(SelectedItemList));

                if (!result.HasError && _facility != null)
                {
                    var item = _facility.FacilityItemListCollection.FirstOrDefault(fil => fil.Id.Equals(SelectedItemList.Id));

                    if (item != null)
                    {
                        _facility.FacilityItemListCollection.Remove(item);
                        // The result of the facility update replaces the delete result, so a
                        // failed update reports an error even though the list delete succeeded.
                        result = commonService.Update(_facility);
                    }
                }
            }

            return result;
        }

        protected override void PostDelete(ResultInfo resultInfo)
        {
            // The base handling runs first; the local collections are pruned only after a delete
            // without errors.
            base.PostDelete(resultInfo);

            if (SelectedItemList != null && !resultInfo.HasError)
            {
                _itemLists.Remove(SelectedItemList);

                var origItem = _originalItemLists.FirstOrDefault(fil => fil.Id.Equals(SelectedItemList.Id));

                if (origItem != null)
                    _originalItemLists.Remove(origItem);

                // SelectedItemList still refers to the deleted list, so whatever item the view
                // made current after the removal counts as a change and goes through the full
                // selection path.
                SelectedItemListChanged(_itemListsView.CurrentItem as FacilityItemList);
            }
        }

        protected override ResultInfo DoSave()
        {
            var result = ResultInfo.ValidResult;

            if (SelectedItemList != null)
            {
                var commonService = new CommonService();

                // A new list is added to the cloned facility's collection, and the whole facility
                // is updated through the facility manager.
                if (Mode == Mode.AddNew)
                {
                    if (_facility != null)
                    {
                        _facility.FacilityItemListCollection.Add(SelectedItemList);

                        result = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Update(_facility));
                    }
                }
                else if (Mode == Mode.Edit)
                {
                    if (_facility != null)
                    {
                        // For an edit, any entry with the same Id is removed before the working
                        // copy is added, so the collection holds one entry per Id.
                        var item = _facility.FacilityItemListCollection.FirstOrDefault(fil => fil.Id.Equals(SelectedItemList.Id));

                        if (item != null)
                            _facility.FacilityItemListCollection.Remove(item);

                        _facility.FacilityItemListCollection.Add(SelectedItemList);
                        result = commonService.Update(_facility);
                    }
                }
            }

            return result;
        }

        protected override void PostSave(ResultInfo info)
        {
            if (SelectedItemList != null && !info.HasError)
            {
                if (Mode == Mode.AddNew)
                {
                    // The baseline stores a clone, not the working copy, so later unsaved edits
                    // cannot alter what DiscardChanges restores.
                    _originalItemLists.Add(SelectedItemList.Clone() as FacilityItemList);
                }
                else if (Mode == Mode.Edit)
                {
                    var origItem = _originalItemLists.FirstOrDefault(fil => fil.Id.Equals(SelectedItemList.Id));

                    if (origItem != null)
                        _originalItemLists.Remove(origItem);

                    _originalItemLists.Add(SelectedItemList.Clone() as FacilityItemList);
                }
            }

            // The base save handling runs after the baseline is updated.
            base.PostSave(info);

            // Update formuala for new/deleted item on current controller after save, to avoid refresh for changes
            if (_controller.CurrentOrganization is Facility controllerFacility)
            {
                // All items from every list of the cloned facility are flattened into one list.
                // Any controller item with a matching Id gets that item's Formula: if config item
                // 12 has formula F and the controller holds item 12, the controller's copy takes
                // F. Controller items with no match keep their formula.
                List<FacilityItemListItem> configFacilityItems = _facility.FacilityItemListCollection.SelectMany(x => x.Items).ToList();

                foreach (FacilityItemListItem controllerListItem in controllerFacility.FacilityItemListCollection.SelectMany(x => x.Items))
                {
                    // In ItemList, find FacilityItemListItem with same ID as the item in selected FacilityItemList
                    var configListItem = configFacilityItems.FirstOrDefault(x => x.Id == controllerListItem.Id);
                    if (configListItem != null)
                    {
                        controllerListItem.Formula = configListItem.Formula;
                    }
                }
            }
        }

        protected override object GetModel()
        {
            // The base class saves or deletes whatever list is selected.
            return SelectedItemList;
        }

        #endregion


        #region Private Methods

        private void NewItemList()
        {
            // A true result from CancelChanges means the pending changes were not let go, so no
            // new list is created.
            if (CancelChanges())
                return;

            // The new list is only added locally; with no entity-cache entry,
            // SelectedItemListChanged treats it as AddNew until it is saved.
            var item = FacilityItemListBC.CreateNewItemListAtFacility(_facility.Id);

            _itemLists.Add(item);
            SelectedItemListChanged(item);
        }

        private void CopyItemList()
        {
            if (SelectedItemList == null)
                return;

            if (CancelChanges())
                return;

            // The manager builds the copy from the selected list; like a new list, it stays
            // unsaved until DoSave runs in AddNew mode.
            var item = ManagerBCMapper.Instance.GetManagerBC<FacilityItemListManagerBC, FacilityItemList>().Copy(SelectedItemList);

            _itemLists.Add(item);
            SelectedItemListChanged(item);            
        }

        private void SelectedItemListChanged(FacilityItemList newSelectedItemList)
        {
            // Moving to a different list first passes through CancelChanges; if that returns true,
            // the view's current item is moved back to the old selection and nothing else changes.
            if (newSelectedItemList != SelectedItemList)
            {
                if (CancelChanges())
                {
                    _itemListsView.MoveCurrentTo(SelectedItemList);
                    return;
                }
            }
            
            SelectedItemList = newSelectedItemList;
            _itemListsView.MoveCurrentTo(SelectedItemList);

            if (SelectedItemList == null)
            {
                StandardItemListUCViewModel.ItemsList = null;
                Mode = Mode.View;
                HasChanges = false;
            }
            else
            {
                // A missing entity-cache entry marks a list that was never saved, so it opens in
                // AddNew mode with HasChanges set and focus on the name box; cached lists open in
                // Edit mode.
                if (EntityCacheFactory.Instance.GetCache<FacilityItemList>().GetValue(SelectedItemList.Id) == null)
                {
                    StandardItemListUCViewModel.ItemsList = SelectedItemList.Items;

                    // In both branches the first item is preselected when the list is not empty,
                    // so the item control always starts with a selection.
                    if (SelectedItemList.Items.Count > 0)
                    {
                        StandardItemListUCViewModel.SelectedItems.Clear();
                        StandardItemListUCViewModel.SelectedItems.Add(StandardItemListUCViewModel.ItemsList.FirstOrDefault());
                    }

                    Mode = Mode.AddNew;
                    HasChanges = true;
                    IsNameTextBoxFocused = true;
                }
                else
                {
                    Mode = Mode.Edit;

                    StandardItemListUCViewModel.ItemsList = SelectedItemList.Items;

                    if (SelectedItemList.Items.Count > 0)
                    {
                        StandardItemListUCViewModel.SelectedItems.Clear();
                        StandardItemListUCViewModel.SelectedItems.Add(StandardItemListUCViewModel.ItemsList.FirstOrDefault());
                    }
                }
            }
        }

        private void OnAddItemsToList()
        {
            IList<FacilityItemListItem> outputItems = null;

            // The dialog fills outputItems through the ref argument; items are added only if the
            // dialog returns true with at least one item.
            var showSelectItemsDialog = _commonFunctionService.ShowAddStandardItemListItemsDialog(ref outputItems, _eventAggregator,_controller.ShellId);

            if (showSelectItemsDialog == true && outputItems != null && outputItems.Count > 0)
            {
                foreach (FacilityItemListItem item in outputItems)
                {
                    item.FacilityItemListId = SelectedItemList.Id;
                    // Each new item is first ordered after the current items. For example, two
                    // items added to a list of 3 get orders 3 and 4. The renumbering below then
                    // sets every order to its position anyway.
                    item.ItemOrder = SelectedItemList.Items.Count;
                    SelectedItemList.Items.Add(item);
                }

                RefreshCurrentListItemOrderValues();

                HasChanges = true;
                // The items collection is reassigned after the additions, and the first added item
                // is selected.
                StandardItemListUCViewModel.ItemsList = SelectedItemList.Items;

                if (outputItems.Any())
                {
                    StandardItemListUCViewModel.SelectedItems.Clear();
                    StandardItemListUCViewModel.SelectedItems.Add(outputItems.First());
                }
            }
        }

        /// <summary>
        /// Any property edit on an item of the list marks the screen dirty.
        /// </summary>
        private void OnFacilityItemListItemPropertyChanged()
        {
            HasChanges = true;
        }

        private void OnRemoveItems(IList<FacilityItemListItem> items)
        {
            if (items == null || items.Count == 0 || SelectedItemList == null)
                return;

            // itemsTotal starts at the last index and drops to the lowest index among the removed
            // items, so selection lands where the first removed item was. With 5 items, removing
            // indices 1 and 3 gives 1, and the item formerly at index 2 is selected.
            var itemsTotal = SelectedItemList.Items.Count - 1;

            // A snapshot of the items is taken so the caller's list can change while items are
            // removed.
            foreach (var item in items.ToList())
            {
                if (itemsTotal > SelectedItemList.Items.IndexOf(item))
                    itemsTotal = SelectedItemList.Items.IndexOf(item);

                SelectedItemList.Items.Remove(item);
            }

            RefreshCurrentListItemOrderValues();

            HasChanges = true;
            StandardItemListUCViewModel.ItemsList = SelectedItemList.Items;

            // When the tail was removed, the index is clamped. Removing indices 3 and 4 of 5
            // leaves 3 items, so index 3 becomes 2, the new last item.
            if (SelectedItemList.Items.Any())
            {
                if (itemsTotal >= SelectedItemList.Items.Count)
                    itemsTotal = SelectedItemList.Items.Count - 1;
            }

            if (StandardItemListUCViewModel.ItemsList.Any())
            {
                StandardItemListUCViewModel.SelectedItems.Clear();
                // A second bound keeps ElementAt within the item count.
                StandardItemListUCViewModel.SelectedItems.Add(StandardItemListUCViewModel.ItemsList.ElementAt(itemsTotal < StandardItemListUCViewModel.ItemsList.Count ? itemsTotal : StandardItemListUCViewModel.ItemsList.Count - 1));
            }
        }

        private void AfterMoveItemsUpDown(IList<FacilityItemListItem> items)
        {
            // An empty move or no selected list changes nothing and does not mark the screen
            // dirty.
            if (items.Count < 1 || SelectedItemList == null)
                return;

            // The item control has already reordered the items; only their ItemOrder values are
            // rewritten here to match.
            RefreshCurrentListItemOrderValues();

            HasChanges = true;
        }

        /// <summary>
        /// Renumbers the selected list's items to 0, 1, 2, … by position, so ItemOrder stays
        /// contiguous and follows the collection order after any add, remove or move.
        /// </summary>
        private void RefreshCurrentListItemOrderValues()
        {
            if (SelectedItemList != null)
            {
                for (int i = 0; i < SelectedItemList.Items.Count; i++)
                    SelectedItemList.Items[i].ItemOrder = i;
            }
        }
        #endregion
    }
}
