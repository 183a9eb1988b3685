/*
 * Decides whether a drag in the project tree may be dropped and, if so, moves the dragged item by
 * rewriting sibling sort orders. CanAcceptPayload admits only an item dragged within the same
 * project tree onto a sibling under the same parent. ProcessDroppedObject repeats that test before
 * changing any data. The moved item takes the target's slot, the siblings between the two
 * positions shift by one, all changed sort infos are saved in one call, and an event asks the tree
 * to refresh its order.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.BusinessManagers.Sorting;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    class ProjectTreeDropTargetValidator : DropTargetValidator
    {
        #region constructors
        public ProjectTreeDropTargetValidator()
        {
        }
        #endregion


        //--------------------- BEGIN DropTargetValidator OVERRIDES --------------------------
        #region DropTargetValidator overrides
        /// <summary>
        /// Determine if the drop target can accept the object being dropped
        /// </summary>
        /// <param name="dropInfo">The drop information.</param>
        /// <returns>true if the target can accept the payload, otherwise false.</returns>
        public override bool CanAcceptPayload(DropInfo dropInfo)
        {
            // This says we can drop only one entity on the ProjectTree - an item.
            var dragSource = dropInfo.DragInfo.SourceControl;
            var dropTarget = dropInfo.TargetControl;

            var data = dropInfo.Data as ItemViewModel;
            var accepted = false;

            // Only drags that start and end in the same control, with the source bound to a
            // ProjectTreeUCViewModel, are considered.
            if ((data != null) && (dragSource.DataContext is ProjectTreeUCViewModel) && (dragSource == dropTarget))
            {
                var target = dropInfo.TargetItemContainer.DataContext as TreeViewModel;

                // The target must share the dragged item's non-null parent, so reordering never
                // moves an item to another parent.
                accepted = target != null && data.Parent != null && data.Parent == target.Parent;
                // A component item whose parent is also a component item is refused even among
                // siblings.
                if ((data is ComponentItemViewModel) && (data.Parent is ComponentItemViewModel))
                {
                    accepted = false;
                }
            }

            return accepted;
        }

        /// <summary>
        /// Finalize drop behavior, performing the action that occurs when the user
        /// drags and drops in a Project tree item.
        /// </summary>
        /// <param name="dropInfo">The drop information.</param>
        public override void ProcessDroppedObject(DropInfo dropInfo)
        {
            // The reorder below relies on the item and target being siblings in this tree.
            if (!CanAcceptPayload(dropInfo))
            {
                return;
            }

            var sortInfos = new List<SortInfo>();

            var projectTreeViewModel = dropInfo.TargetControl.DataContext as ProjectTreeUCViewModel;
            var targetVm = dropInfo.TargetItemContainer.DataContext as TreeViewModel;
            var sourceVm = dropInfo.Data as ItemViewModel;

            var sortInfoSource = projectTreeViewModel?.ProjectTreeSortInfo.GetSortInfo(sourceVm);
            var sortInfoTarget = projectTreeViewModel?.ProjectTreeSortInfo.GetSortInfo(targetVm);
            // Without a sort info for either item there is no position to move between, so nothing
            // is changed or saved.
            if ((projectTreeViewModel == null) || (targetVm == null) || (sortInfoSource == null) || (sortInfoTarget == null))
            {
                return;
            }

            // The old source order is kept because sortInfoSource.SortOrder is overwritten below,
            // and the loop needs the old value to choose which siblings shift.
            var sourceSortOrder = sortInfoSource.SortOrder;
            var targetSortOrder = sortInfoTarget.SortOrder;
            var isSourceBelow = sourceSortOrder > targetSortOrder;

            // With orders 1 to 5, dragging 5 onto 2 lands at 2 in the top half and at 3 in the
            // bottom half; dragging 2 onto 5 lands at 4 in the top half and at 5 in the bottom
            // half. Dropping an item on itself changes nothing.
            if (isSourceBelow && !dropInfo.IsInFirstHalf)
            {
                //It's one further down...
                targetSortOrder++;
            }
            else if (!isSourceBelow && (sourceSortOrder != targetSortOrder) && dropInfo.IsInFirstHalf)
            {
                //It's one further up...
                targetSortOrder--;
            }

            sortInfoSource.SortOrder = targetSortOrder;
            sortInfos.Add(sortInfoSource);

            foreach (TreeViewModel vm in targetVm.Parent.Children)
            {
                var sortInfo = projectTreeViewModel.ProjectTreeSortInfo.GetSortInfo(vm);
                // The moved item is skipped by reference since its new order is already set.
                if (sortInfo == null || sortInfo == sortInfoSource)
                {
                    continue;
                }

                // Moving up: siblings from the new slot to just above the old one each get one
                // higher order, so dragging 5 to slot 2 turns 2, 3, 4 into 3, 4, 5.
                if (isSourceBelow)
                {
                    if ((sortInfo.SortOrder < sourceSortOrder) && (sortInfo.SortOrder >= targetSortOrder))
                    {
                        sortInfo.SortOrder++;
                        sortInfos.Add(sortInfo);
                    }
                }
                else
                {
                    // Moving down: siblings after the old slot up to the new one each get one
                    // lower order, so dragging 2 to slot 4 turns 3, 4 into 2, 3.
                    if ((sortInfo.SortOrder > sourceSortOrder) && (sortInfo.SortOrder <= targetSortOrder))
                    {
                        sortInfo.SortOrder--;
                        sortInfos.Add(sortInfo);
                    }
                }
            }

            if (sortInfos.Any())
            {
                SortInfoManagerBC.SaveSortInfo(sortInfos);
            }

            // Refreshes the tree's sort order for the moved item's parent in this shell.
            projectTreeViewModel.EventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.RefreshTreeSortOrder, typeof(Item), sourceVm.Item.ParentType, sourceVm.Item, sourceVm.Item.ParentId,
                projectTreeViewModel.ShellId, sourceVm.Item.ParentDbId));
        }
        #endregion
    }
}
