/*
 * Keeps sort entries keyed by owner id and uses them to reorder tree view models in place.
 * Incoming entries are added or overwritten, and an entry can be removed together with every
 * descendant found through parent ids. Sorting groups entity-backed view models by runtime type,
 * orders each group by stored sort order and uses Move on the same ObservableCollection, then
 * recurses into children.
 */
namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.Sorting;

    public class ProjectTreeSortInfo : Dictionary<Guid, SortInfo>
    {
        public IEnumerable<SortInfo> RemoveAllSortInfoForEntityAndChildren(Guid entityId)
        {
            var removedSortInfo = new List<SortInfo>();

            // The list is built before recursing because the recursive calls remove entries from
            // this dictionary. Descendants are gathered before the entity itself, so deeper
            // entries come first in the result. An entity with no entry of its own still has its
            // children removed.
            var childSortInfoCollection =
                this.Where(kv => kv.Value.ParentId == entityId)
                    .ToList();

            for (var i = childSortInfoCollection.Count - 1; i >= 0; i--)
            {
                removedSortInfo.AddRange(RemoveAllSortInfoForEntityAndChildren(childSortInfoCollection[i].Value.OwnerId));
            }

            if (TryGetValue(entityId, out var sortInfo))
            {
                removedSortInfo.Add(sortInfo);
                Remove(entityId);
            }

            return removedSortInfo;
        }

        public void RefreshSortInfo(IEnumerable<SortInfo> sortInfoCollection)
        {
            if (sortInfoCollection == null)
            {
                return;
            }

            foreach (var si in sortInfoCollection)
            {
                // This overwrites any entry with the same owner id, so with duplicates in the
                // input the last one wins.
                this[si.OwnerId] = si;
            }
        }

        public void RefreshAndApplyToTree(
            IEnumerable<SortInfo> sortInfoCollection,
            ObservableCollection<TreeViewModel> viewModels,
            bool sortChildCollections)
        {
            RefreshSortInfo(sortInfoCollection);

            SortTree(viewModels, sortChildCollections);
        }

        public void SortTree(ObservableCollection<TreeViewModel> viewModels, bool sortChildCollections)
        {
            if (viewModels == null || !viewModels.Any())
            {
                return;
            }

            // Extract all items that are not project or child project level.
            // These items have no sort info will not be sorted themselves (there will likely be new items with no unique sort order).
            var remainingModels = viewModels.Where(v => !(v.GetModel() is BaseEntity)).ToArray();

            // Group all the other items and then sort them within their group (project or subproject group).
            var groupedByType = viewModels.Except(remainingModels).GroupBy(v => v.GetType()).ToArray();

            foreach (var modelType in groupedByType)
            {
                // Find the index of the first item in the set and insert the sorted items at that position.
                var firstItemIndex = GetLocationInTree(viewModels, modelType.First());

                var sortedTreeViewModels =
                    modelType.OrderBy(v => GetSortOrder(v))
                        .ToList();

                for (var i = 0; i < sortedTreeViewModels.Count(); i++)
                {
                    var currentViewModel = sortedTreeViewModels[i];

                    // The index is looked up again on each pass because earlier moves shift
                    // positions.
                    var currentViewModelCurrentIndex = viewModels.IndexOf(currentViewModel);

                    var newPosition = i + firstItemIndex;

                    if (currentViewModelCurrentIndex != newPosition)
                    {
                        viewModels.Move(currentViewModelCurrentIndex, newPosition);
                    }

                    if (sortChildCollections)
                    {
                        SortTree(currentViewModel.Children, sortChildCollections);
                    }
                }
            }

            foreach (var remainingModel in remainingModels)
            {
                // Children of non-entity items are always sorted recursively, whatever
                // sortChildCollections says.
                SortTree(remainingModel.Children, true);
            }
        }

        public SortInfo GetSortInfo(TreeViewModel treeViewModel)
        {
            // A null view model, a model that is not a BaseEntity, or an id with no entry yields
            // null.
            var model = (treeViewModel?.GetModel()) as BaseEntity;

            if (model == null)
            {
                return null;
            }

            return TryGetValue(model.Id, out var sortInfo) ? sortInfo : null;
        }

        private int GetLocationInTree(ObservableCollection<TreeViewModel> viewModels, TreeViewModel treeViewModel)
        {
            return viewModels.IndexOf(treeViewModel);
        }

        private int GetSortOrder(TreeViewModel treeViewModel)
        {
            var sortInfo = GetSortInfo(treeViewModel);

            // Missing entries sort as -1, ahead of any stored order. OrderBy is stable, so ties
            // keep their current order.
            return (sortInfo != null) ? sortInfo.SortOrder : -1;
        }
    }
}
