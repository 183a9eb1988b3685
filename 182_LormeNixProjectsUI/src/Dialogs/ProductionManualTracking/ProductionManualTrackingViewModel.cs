/*
 * Records manual production against the production packs of the structure that the controller has
 * selected, as a dialog view model. The constructor loads the structure's component items and
 * packs, then selects the first pack or creates one. Selecting a pack saves the outgoing one,
 * rebuilds the grid rows from the new pack's group items and from quantities other packs leave
 * over, and then derives the production date and shifts from the pack's shift. OK saves the shifts
 * and the current pack and then closes. Cancel only closes, but any pack saved while switching,
 * creating or deleting packs stays saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.Defaults;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;
using Unity;
using LormeNix.Common.UI.Services;

namespace LormeNix.Projects.UI.Dialogs.ProductionManualTracking
{
    public class ProductionManualTrackingViewModel : ValidatableViewModel
    {
        private readonly IProjectsController _controller;
        private readonly IManualProductionService _manualProductionService;
        private readonly IShiftManagerBC _shiftManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly INewService _newService;

        private readonly DelegateCommand _autoFillCommand;
        private readonly DelegateCommand _createProductionPackCommand;
        private readonly DelegateCommand _deleteProductionPackCommand;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        /// <summary>
        /// Component items of the structure, fetched once in the constructor; every row and every
        /// availability calculation starts from this list.
        /// </summary>
        private readonly IEnumerable<Item> _structureItems;
        private Structure _structure;
        private DateTime _productionDate;
        private string _jobNumber;
        /// <summary>
        /// Total cost from the structure's pricing; stays zero when the structure has no pricing.
        /// </summary>
        private readonly decimal _prodCost;

        private readonly EnhancedObservableCollection<Shift> _shifts = new EnhancedObservableCollection<Shift>();
        private Shift _selectedShift;
        private ProductionPack _selectedProductionPack;
        private bool _isProductionPackTabShown;
        /// <summary>
        /// Rows shown in the grid; rebuilt each time a different pack becomes current.
        /// </summary>
        private readonly EnhancedObservableCollection<ManualProductionItem> _manualProductionItems = new EnhancedObservableCollection<ManualProductionItem>();
        /// <summary>
        /// Working list refilled by GetAvailableStructureAndSplitItems; items that other packs use
        /// up entirely are removed from it.
        /// </summary>
        private readonly EnhancedObservableCollection<Item> _availableStructureItems = new EnhancedObservableCollection<Item>();
        private readonly EnhancedObservableCollection<ProductionPack> _productionPacks = new EnhancedObservableCollection<ProductionPack>();

        public ProductionManualTrackingViewModel(IProjectsController controller, IManualProductionService manualProductionService, IShiftManagerBC shiftManagerBC, IStructureManagerBC structureManagerBC, IGroupManagerBC groupManagerBC, INewService newService)
        {
            _controller = controller;
            _manualProductionService = manualProductionService;
            _shiftManagerBC = shiftManagerBC;
            _structureManagerBC = structureManagerBC;
            _groupManagerBC = groupManagerBC;
            _newService = newService;

            _autoFillCommand = new DelegateCommand(AutoFill);
            _createProductionPackCommand = new DelegateCommand(CreateNewProductionPack);
            _deleteProductionPackCommand = new DelegateCommand(DeleteSelectedProductionPack);
            _okCommand = new DelegateCommand(OK);
            _cancelCommand = new DelegateCommand(Cancel);

            _isProductionPackTabShown = false;

            // Everything after this block reads _structure, so the dialog expects the cloned
            // selected entity to be a Structure.
            if (_controller.ClonedSelectedEntity is Structure structure)
            {
                _structure = structure;
                _jobNumber = _structure.JobNumber;
                if (_structure.Pricing != null)
                {
                    _prodCost = _structure.Pricing.TotalCost;
                }
            }

            // Today is only the default; it is replaced by the effective date of the selected
            // pack's shift when one can be found.
            _productionDate = DateTime.Today.Date;
            _structureItems = _structureManagerBC.GetComponentItems(_structure);
            _productionPacks.AddRange(_structure.ProductionPacksCollection);

            // select the first production pack in the collection - may not be any there
            if (_productionPacks.Any())
            {
                // Assigned through the property so the rows get built; _selectedProductionPack is
                // still null here, so no save is attempted first.
                SelectedProductionPack = _productionPacks[0];
                _productionDate = GetProductionDate();
                ResetShifts();
                // Re-selects the shift stored on the pack by its database id; if it is missing,
                // the shift chosen by ResetShifts stays selected.
                var shift = _shifts.FirstOrDefault(s => s.DatabaseId == _selectedProductionPack.ShiftDbId);
                if (shift != null)
                {
                    SelectedShift = shift;
                }
            }
            else
            {
                // Loads today's shifts straight into the still empty collection; unlike
                // ResetShifts, this path never asks the service to create a production date.
                GetShifts();
                // create a new Production Pack to be selected and usable by the user if there are no current Packs already
                CreateNewProductionPack();
            }
        }

        public string ShiftTabHeader => Resource.ManualProductionTracker_Shifts;

        public string ProductionPackTabHeader => Resource.ManualProductionTracker_ProductionPacks;

        public ICommand OKCommand => _okCommand;

        public ICommand AutoFillCommand => _autoFillCommand;

        public ICommand CreateProductionPackCommand => _createProductionPackCommand;

        public ICommand DeleteProductionPackCommand => _deleteProductionPackCommand;

        public ICommand CancelCommand => _cancelCommand;

        public DateTime ProductionDate
        {
            get => _productionDate;
            set
            {
                if (_productionDate != value)
                {
                    // The name is captured before the reload because the new date brings different
                    // Shift objects, so the previous choice can only be matched by name.
                    var shiftName = SelectedShift?.Name;

                    _productionDate = value;
                    ResetShifts();

                    OnPropertyChanged(nameof(ProductionDate));

                    if (shiftName != null)
                    {
                        // Overrides the pack-based or first-shift choice ResetShifts made, keeping
                        // the user's shift (for example "Night") when the new date also has one
                        // with that name.
                        var shift = _shifts.FirstOrDefault(x => x.Name == shiftName);
                        if (shift != null)
                        {
                            SelectedShift = shift;
                        }
                    }
                }
            }
        }

        public string JobNumber => _jobNumber;

        public IReadOnlyCollection<Shift> Shifts => _shifts;

        public Shift SelectedShift
        {
            get => _selectedShift;
            set => Set(ref _selectedShift, value);
        }

        public ProductionPack SelectedProductionPack
        {
            get => _selectedProductionPack;
            // Setting null skips the refresh and raises no change notification.
            set
            {
                if (_selectedProductionPack != null)
                {
                    // The outgoing pack's edits are written back before its rows are cleared,
                    // since the rows are the only place those edits live.
                    SaveProductionPack();
                }

                _selectedProductionPack = value;
                if (_selectedProductionPack != null)
                {
                    _manualProductionItems.Clear();

                    // Order matters: the pack's own rows must exist before the availability pass,
                    // which updates RemQty on existing rows instead of adding duplicates.
                    PopulateItemsFromSelectedProductionPack();
                    PopulateItemsFromAvailableItems();
                    // Written to the field rather than the property so the ProductionDate setter's
                    // name-matching logic does not run; ResetShifts is called explicitly instead.
                    _productionDate = GetProductionDate();
                    ResetShifts();

                    OnPropertyChanged(nameof(SelectedProductionPack));
                    OnPropertyChanged(nameof(ProductionDate));
                }
            }
        }

        public IReadOnlyCollection<ManualProductionItem> ManualProductionItems => _manualProductionItems;

        public IReadOnlyCollection<ProductionPack> ProductionPacks => _productionPacks;

        public decimal ProdCost => _prodCost;

        public bool IsProductionPackTabShown
        {
            get => _isProductionPackTabShown;
            set => Set(ref _isProductionPackTabShown, value);
        }

        public void TabControlSelectedIndexChanged(int index)
        {
            // Index 1 is the production pack tab; any other index hides it.
            IsProductionPackTabShown = (index == 1);
        }

        /// <summary>
        /// Reloads shifts for _productionDate and the structure's facility, creating a production
        /// date through the service when none exist. The pack's own shift is preferred; otherwise
        /// the first shift is selected.
        /// </summary>
        public void ResetShifts()
        {
            _shifts.Clear();

            GetShifts();

            if (_shifts.Count <= 0)
            {
                CreateNewProductionDate();
            }

            if (_shifts.Count >= 1)
            {
                if (_selectedProductionPack != null)
                {
                    var shift = _shifts.FirstOrDefault(s => s.DatabaseId == _selectedProductionPack.ShiftDbId);
                    if (shift != null)
                    {
                        SelectedShift = shift;
                        return;
                    }
                }

                SelectedShift = _shifts[0];
            }
        }

        public void CreateNewProductionDate()
        {
            // Replaces the collection with the shifts the service returns for the current date;
            // the field is set without notification because ResetShifts assigns the property
            // afterwards.
            _shifts.Reset(_manualProductionService.CreateNewProductionDate(ProductionDate));
            if (_shifts.Count >= 1)
            {
                _selectedShift = _shifts[0];
            }
        }

        /// <summary>
        /// Appends without clearing, so callers clear first. Each shift is fetched by the two parts
        /// of its id pair and cloned, and SaveShifts later hands these copies to the service.
        /// </summary>
        private void GetShifts()
        {
            var shiftIdIndexes = _shiftManagerBC.GetShiftIdsByProductionDate(_productionDate, _structure.ManufacturingFacilityId);
            foreach (var shiftIdIndex in shiftIdIndexes)
            {
                _shifts.Add((Shift)_shiftManagerBC.Get(shiftIdIndex.Item1, shiftIdIndex.Item2).Clone());
            }
        }

        /// <summary>
        /// Saves the current pack, asks the service to create a ProductionPack group, and then
        /// looks it up in the structure's collection by the returned database id. If no pack with
        /// that id is found, the selected pack becomes null and neither rows nor notifications are
        /// updated. Production date and shifts are left as they were.
        /// </summary>
        private void CreateNewProductionPack()
        {
            if (_selectedProductionPack != null)
            {
                SaveProductionPack();
            }

            var newProductionPackDbId = _newService.CreateNewGroup(GroupType.ProductionPack, _controller.CachedCurrentProject, _structure, _controller.CachedCurrentOrderTransaction);
            _selectedProductionPack = _structure.ProductionPacksCollection.FirstOrDefault(pp => pp.DatabaseId == newProductionPackDbId);
            if (_selectedProductionPack != null)
            {
                _manualProductionItems.Clear();
                // Only availability rows are built here, so every component starts with zero
                // produced and its remaining quantity.
                PopulateItemsFromAvailableItems();

                _productionPacks.Add(_selectedProductionPack);
                OnPropertyChanged(nameof(ProductionPacks));
                OnPropertyChanged(nameof(SelectedProductionPack));
                OnPropertyChanged(nameof(ManualProductionItems));
            }
        }

        private void DeleteSelectedProductionPack()
        {
            // The question is asked before the null check, so the user is prompted even when no
            // pack is selected.
            if (ApplicationModel.UnityContainer.Resolve<ICommonDialogService>().ShowWarningMessageWithYesNo(Resource.ProductionPack_ConfirmDeleteText, Resource.ProductionPack_ConfirmDeleteQuestion)
                && _selectedProductionPack != null)
            {
                if (_structure.ProductionPacksCollection.Contains(_selectedProductionPack))
                {
                    _structure.ProductionPacksCollection.Remove(_selectedProductionPack);
                }

                // The list is rebuilt from the structure's collection rather than removed from, so
                // it mirrors the structure after the removal and any replacement pack.
                _productionPacks.Clear();

                // ensure there is always 1 production pack
                if (!_structure.ProductionPacksCollection.Any())
                {
                    // If the last pack was removed, a new one is created so a pack can always be
                    // selected afterwards.
                    _newService.CreateNewGroup(GroupType.ProductionPack, _controller.CachedCurrentProject, _structure, _controller.CachedCurrentOrderTransaction);
                }
                _productionPacks.AddRange(_structure.ProductionPacksCollection);

                // set the current showing one as the first one
                _selectedProductionPack = _structure.ProductionPacksCollection.First();

                _manualProductionItems.Clear();
                PopulateItemsFromSelectedProductionPack();
                PopulateItemsFromAvailableItems();
                _productionDate = GetProductionDate();
                ResetShifts();
                // An empty property name tells bindings that every property may have changed.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Adds one row per group item in the selected pack, matched to a component item by
        /// database id. The group quantity becomes the produced amount and total minus it,
        /// truncated to int, the remaining amount. Example: total 10 and a group quantity of 4 give
        /// 4 and 6. When the pack holds the whole total, for example 10 of 10, both figures are 10.
        /// </summary>
        private void PopulateItemsFromSelectedProductionPack()
        {
            foreach (var item in _structureItems)
            {
                if (item is ComponentItem componentItem)
                {
                    var groupItems = ((Group)_selectedProductionPack).GroupItems.Cast<GroupItem>().Where(gi => gi.ItemDbId == item.DatabaseId).ToList();
                    foreach (var groupItem in groupItems)
                    {
                        if (groupItem.Quantity != item.TotalQuantity)
                        {
                            _manualProductionItems.Add(new ManualProductionItem(componentItem, groupItem.Quantity, (int)(item.TotalQuantity - groupItem.Quantity), groupItem.Id));
                        }
                        else
                        {
                            _manualProductionItems.Add(new ManualProductionItem(componentItem, groupItem.Quantity, groupItem.Quantity, groupItem.Id));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds or updates rows for components still available after the other packs. With a split
        /// amount, the first row for that component gets it as RemQty, or a new row with zero
        /// produced is added. Without one, a row is added only if none exists, with the total
        /// rounded to int. Components other packs fully consume get no row unless the selected pack
        /// already has one.
        /// </summary>
        private void PopulateItemsFromAvailableItems()
        {
            var availableStructureItemsWithAmount = GetAvailableStructureAndSplitItems();
            foreach (var item in _availableStructureItems)
            {
                if (item is ComponentItem componentItem)
                {
                    if (availableStructureItemsWithAmount.ContainsKey(item.Id))
                    {
                        var existingItem = _manualProductionItems.FirstOrDefault(mpi => mpi.ComponentItem.Id == componentItem.Id);
                        if (existingItem != null)
                        {
                            existingItem.RemQty = availableStructureItemsWithAmount[item.Id];
                        }
                        else
                        {
                            // Guid.Empty marks a row with no group item yet; SaveProductionPack
                            // creates one for it when its produced quantity is above zero.
                            _manualProductionItems.Add(new ManualProductionItem(componentItem, 0, availableStructureItemsWithAmount[item.Id], Guid.Empty));
                        }
                    }
                    else if (!_manualProductionItems.Any(mpi => mpi.ComponentItem.Id == componentItem.Id))
                    {
                        _manualProductionItems.Add(new ManualProductionItem(componentItem, 0, (int)Math.Round(componentItem.TotalQuantity), Guid.Empty));
                    }
                }
            }
        }

        /// <summary>
        /// Resets the available list to all structure items, then walks the group items of every
        /// pack except the selected one, matched by item id. Callers always have a pack selected,
        /// since its Id is read here.
        /// </summary>
        private Dictionary<Guid, int> GetAvailableStructureAndSplitItems()
        {
            var availableStructureItemsWithAmount = new Dictionary<Guid, int>();

            _availableStructureItems.Clear();
            _availableStructureItems.AddRange(_structureItems);

            var pps = _structure.ProductionPacks.Where(pp => pp.Id != _selectedProductionPack.Id);
            foreach (var pp in pps)
            {
                foreach (GroupItem groupItem in ((Group)pp).GroupItems)
                {
                    var item = _availableStructureItems.FirstOrDefault(i => i.Id == groupItem.ItemId);
                    if (item != null)
                    {
                        // A group item holding an item's whole total removes the item from the
                        // available list. A partial one starts the remainder at total minus
                        // quantity, and later partials subtract from it. Example: total 10 with
                        // packs of 3 and 5 leaves 7 and then 2. Packs of 6 and 4 leave 4 and then
                        // 0, which drops both the entry and the item.
                        if (item.TotalQuantity != groupItem.Quantity)
                        {
                            if (availableStructureItemsWithAmount.ContainsKey(item.Id))
                            {
                                availableStructureItemsWithAmount[item.Id] -= groupItem.Quantity;
                                if (availableStructureItemsWithAmount[item.Id] < 1)
                                {
                                    availableStructureItemsWithAmount.Remove(item.Id);
                                    _availableStructureItems.Remove(item);
                                }
                            }
                            else
                            {
                                availableStructureItemsWithAmount.Add(item.Id, (int)(item.TotalQuantity - groupItem.Quantity));
                            }
                        }
                        else
                        {
                            _availableStructureItems.Remove(item);
                        }
                    }
                }
            }

            return availableStructureItemsWithAmount;
        }

        /// <summary>
        /// Sets each row's produced quantity to its remaining quantity, but only for rows whose
        /// component is found among the structure's component items.
        /// </summary>
        private void AutoFill()
        {
            foreach (var mpi in ManualProductionItems)
            {
                var componentStructureItem = _structureItems.FirstOrDefault(i => i.Id == mpi.ComponentItem.Id);
                if (componentStructureItem != null && componentStructureItem is ComponentItem)
                {
                    mpi.ProdQty = mpi.RemQty;
                }
            }
        }

        private void OK()
        {
            // Shifts are saved before the pack, and the pack takes its ShiftDbId from the selected
            // shift when it is saved.
            SaveShifts();
            SaveProductionPack();
            OnRequestClose(true);
        }

        private void Cancel()
        {
            OnRequestClose(false);
        }

        private void SaveShifts()
        {
            _manualProductionService.SaveShifts(_shifts);
            OnPropertyChanged(nameof(Shifts));
        }

        /// <summary>
        /// Writes the rows back into the selected pack's group items and persists the pack through
        /// the group manager.
        /// </summary>
        private void SaveProductionPack()
        {
            if (_selectedProductionPack != null)
            {
                if (_selectedShift != null)
                {
                    // The pack keeps its previous shift id when no shift is selected.
                    _selectedProductionPack.ShiftDbId = _selectedShift.DatabaseId;
                }
                // A pack with no group items gets one group item per row with a positive produced
                // quantity, inserted in row order.
                if (((Group)_selectedProductionPack).GroupItems.Count == 0)
                {
                    var i = 0;
                    foreach (var mpi in _manualProductionItems.Where(mpi => mpi.ProdQty > 0))
                    {
                        var groupItem = GroupItemBC.CreateGroupItem(_selectedProductionPack, mpi.ComponentItem.Id, mpi.ProdQty, mpi.ComponentItem.DatabaseId);
                        ((Group)_selectedProductionPack).GroupItems.Insert(i, groupItem);
                        i++;
                    }
                }
                else
                {
                    foreach (var manualProductionItem in _manualProductionItems)
                    {
                        // A zero quantity removes the group item the row came from; a row with
                        // zero and no group item changes nothing.
                        if (manualProductionItem.ProdQty == 0)
                        {
                            var groupItem = ((Group)_selectedProductionPack).GroupItems.Cast<GroupItem>().FirstOrDefault(gi => gi.Id == manualProductionItem.GroupItemId);
                            if (groupItem != null)
                            {
                                ((Group)_selectedProductionPack).GroupItems.Remove(groupItem);
                            }
                        }
                        else if (manualProductionItem.GroupItemId == Guid.Empty)
                        {
                            var groupItem = GroupItemBC.CreateGroupItem(_selectedProductionPack, manualProductionItem.ComponentItem.Id, manualProductionItem.ProdQty, manualProductionItem.ComponentItem.DatabaseId);
                            ((Group)_selectedProductionPack).GroupItems.Add(groupItem);
                        }
                        else
                        {
                            // Otherwise the existing group item takes the row's produced quantity.
                            var groupItem = ((Group)_selectedProductionPack).GroupItems.Cast<GroupItem>().FirstOrDefault(gi => gi.Id == manualProductionItem.GroupItemId);
                            if (groupItem != null)
                            {
                                groupItem.Quantity = manualProductionItem.ProdQty;
                            }
                        }
                    }
                }

                // Saved under the pack's parent and container in the controller's cloned order
                // transaction, with no history records.
                _groupManagerBC.SaveStructureGroup(_selectedProductionPack, null, _selectedProductionPack.ParentId, _selectedProductionPack.GroupContainerDbId, _controller.ClonedCurrentOrderTransaction, Enumerable.Empty<Infrastructure.BusinessEntities.AuditTracking.HistoryRecord>(), out var parentAdded, out var groupAdded);
                _groupManagerBC.Update(_selectedProductionPack);
                OnPropertyChanged(nameof(ProductionPacks));
            }
        }

        /// <summary>
        /// Returns the effective date of the selected pack's shift, looked up by its database id
        /// with Guid.Empty as the other key. It falls back to the current _productionDate when
        /// there is no pack, no shift id, or the lookup does not return a Shift.
        /// </summary>
        private DateTime GetProductionDate()
        {
            if (SelectedProductionPack != null)
            {
                if (SelectedProductionPack.ShiftDbId != null)
                {
                    var shift = _shiftManagerBC.Get(Guid.Empty, SelectedProductionPack.ShiftDbId) as Shift;
                    if (shift != null)
                    {
                        return shift.EffectiveDate;
                    }
                }
            }

            return _productionDate;
        }
    }
}
