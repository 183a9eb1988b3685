using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// A row of the group's lists split in two (the grid's split menu item).
    /// </summary>
    public sealed partial class StructureGroupViewModel
    {
        /// <summary>
        /// Asks how many of the row's quantity to split off; the row keeps the rest and the part
        /// split off becomes a row of its own under it, in the same list. A part split off the
        /// available items is then added to the group through the command given. A row of one,
        /// or a cancelled or whole quantity, splits nothing.
        /// </summary>
        public void SplitRow(object selectedItem, ICommand addGroupItemCommand)
        {
            var groupItemModel = selectedItem as GroupItemModel;
            if (groupItemModel == null || groupItemModel.Quantity < 2)
            {
                return;
            }

            int quantitySelected = 0;
            if (ProjectsDialogService.ShowSplitQuantitiesDialog(groupItemModel.Reference, groupItemModel.Quantity, ref quantitySelected) != MessageBoxResult.OK
                || quantitySelected <= 0 || quantitySelected >= groupItemModel.Quantity)
            {
                return;
            }

            GroupItemModel splitItemModel = GroupService.Split(groupItemModel, groupItemModel.Quantity - quantitySelected, quantitySelected);
            if (splitItemModel == null)
            {
                return;
            }

            ObservableCollection<GroupItemModel> list = AvailableGroupItems.Contains(groupItemModel) ? AvailableGroupItems : AssignedGroupItems;
            list.Insert(list.IndexOf(groupItemModel) + 1, splitItemModel);
            HasChanges = true;

            var itemsToAdd = new List<GroupItemModel> { splitItemModel };
            if (list == AvailableGroupItems && addGroupItemCommand != null && addGroupItemCommand.CanExecute(itemsToAdd))
            {
                addGroupItemCommand.Execute(itemsToAdd);
            }
        }
    }
}
