using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Services.ProductionGroup;
using Prism.Commands;

namespace LormeNix.Management.Projects.UI.Shell.ProductionGroups
{
    /// <summary>
    /// The production groups view's model, over the shell's production group service: the groups of the selected
    /// structure and the one selected, the structure's loose items (in no group), moving items between groups and
    /// the loose items, and saving what was changed.
    /// </summary>
    public class ProductionGroupsViewModel : INotifyPropertyChanged
    {
        private readonly IProductionGroupService _productionGroupService;
        private readonly INavigationSelectionService _selectionService;

        public ProductionGroupsViewModel(IProductionGroupService productionGroupService, INavigationSelectionService selectionService)
        {
            _productionGroupService = productionGroupService ?? throw new ArgumentNullException(nameof(productionGroupService));
            _selectionService = selectionService ?? throw new ArgumentNullException(nameof(selectionService));
            _productionGroupService.ServiceReloaded += (sender, e) => ReloadLooseItems();
            AssignToGroupCommand = new DelegateCommand<object>(AssignToGroup);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The production groups of the selected structure.</summary>
        public EnhancedObservableCollection<ProductionGroupDisplayModel> ProductionGroups => _productionGroupService.Groups;

        /// <summary>The structure's items that are in no production group.</summary>
        public EnhancedObservableCollection<ProductionGroupItemWrapper> LooseItems { get; } = new EnhancedObservableCollection<ProductionGroupItemWrapper>();

        public ProductionGroupDisplayModel SelectedProductionGroup
        {
            get => _productionGroupService.SelectedGroup;
            set
            {
                if (_productionGroupService.SelectedGroup != value)
                {
                    _productionGroupService.SelectedGroup = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Puts the given loose items (a row or the rows of a selection) at the end of the selected group.</summary>
        public ICommand AssignToGroupCommand { get; }

        /// <summary>Reads the structure's loose items again.</summary>
        public Task GetProductionGroupInfo()
        {
            ReloadLooseItems();
            return Task.CompletedTask;
        }

        /// <summary>Marks the group items' order as changed (after the user sorted a group).</summary>
        public void FlagChanges()
        {
            _productionGroupService.FlagChanges();
        }

        /// <summary>
        /// Moves items from a group (null: the loose items) to a group (null: the loose items); orderOf gives the
        /// new order of the n-th item. Within one group only the order changes.
        /// </summary>
        public void MoveGroupItems(List<ProductionGroupItemWrapper> items, ProductionGroupModel source, ProductionGroupModel target, Func<int, int> orderOf)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            if (source != null && target != null && source.Id == target.Id)
            {
                var droppedIndexes = items.Where(x => x.GroupItem != null).Select(x => (long)x.GroupItem.Order).ToList();
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].GroupItem != null)
                    {
                        _productionGroupService.MoveItemWithinGroup(items[i], orderOf(i), items[i].GroupItem.Order, droppedIndexes);
                    }
                }

                return;
            }

            var facilityId = _selectionService.Facility?.Id ?? Guid.Empty;
            var orderTransaction = _selectionService.SelectedOrderTransaction;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (source != null && item.GroupItem != null)
                {
                    _productionGroupService.RemoveItemFromGroup(item, target, source.DatabaseId, source.Id);
                }

                if (target != null)
                {
                    _productionGroupService.AddItemToGroup(item, target, source?.DatabaseId, source?.Id ?? Guid.Empty, facilityId,
                        orderTransaction?.DatabaseId ?? 0L, orderTransaction?.Id ?? Guid.Empty, orderOf(i));
                    LooseItems.Remove(item);
                }
                else if (!LooseItems.Contains(item))
                {
                    LooseItems.Add(item);
                }
            }

            _productionGroupService.FlagChanges();
            OnPropertyChanged(nameof(SelectedProductionGroup));
        }

        /// <summary>Saves the groups' pending changes (items added, removed or reordered) when there are any.</summary>
        public void SaveSchedulingUnits(IEnumerable<ProductionGroupDisplayModel> productionGroups)
        {
            if (productionGroups != null && productionGroups.Any() && _productionGroupService.HasChanges)
            {
                _productionGroupService.SaveGroupItemChanges();
            }
        }

        /// <summary>
        /// Splits a loose row of several pieces into two rows of the same item (half the quantity, rounded down,
        /// and the rest), so that part can go to another group. A grouped row or a single piece stays as it is.
        /// </summary>
        public void SplitRow(object row)
        {
            if (row is ProductionGroupItemWrapper wrapper && wrapper.GroupItem == null && wrapper.Quantity >= 2f)
            {
                int index = LooseItems.IndexOf(wrapper);
                if (index < 0)
                {
                    return;
                }

                float first = (float)Math.Floor(wrapper.Quantity / 2f);
                LooseItems[index] = new ProductionGroupItemWrapper(wrapper.Item, first);
                LooseItems.Insert(index + 1, new ProductionGroupItemWrapper(wrapper.Item, wrapper.Quantity - first));
            }
        }

        private void AssignToGroup(object parameter)
        {
            var target = SelectedProductionGroup?.ProductionGroup;
            if (target == null)
            {
                return;
            }

            IEnumerable<ProductionGroupItemWrapper> rows = parameter is ProductionGroupItemWrapper single
                ? new[] { single }
                : (parameter as IEnumerable)?.OfType<ProductionGroupItemWrapper>() ?? Enumerable.Empty<ProductionGroupItemWrapper>();
            var loose = rows.Where(x => x.GroupItem == null).ToList();
            int count = target.GroupItems?.Count ?? 0;
            MoveGroupItems(loose, null, target, index => count + index);
        }

        private void ReloadLooseItems()
        {
            long? structureDatabaseId = SelectedProductionGroup?.StructureDatabaseId
                ?? (_selectionService.SelectedNavigationNode as IStructureNavigationNode)?.DatabaseId;
            if (structureDatabaseId.HasValue)
            {
                LooseItems.Reset(_productionGroupService.GetLooseItems(structureDatabaseId.Value));
            }
            else
            {
                LooseItems.Clear();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
