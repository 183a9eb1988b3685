/*
 * Builds one tree group node per selection-list item of a category, and each node shows only the
 * structure groups that point at its item. The static factory loads the category's items and
 * orders them by ItemOrder. It then builds a node for each item, and all nodes share the same
 * parent, group type and source groups. Each node's constructor installs a filter on the inherited
 * SourceView. As a result, the same source collection is split across the nodes by
 * SelectionListsId.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Projects.UI.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using GroupingViewModel = LormeNix.Projects.UI.Shell.TreeView.TreeViewModels.GroupingViewModel;
using LormeNix.Projects.UI.Properties;
using LormeNix.Projects.UI.Resources;
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class SelectionListGroupingViewModel : GroupingViewModel
    {
        private readonly ApplicationSelectionListItem _selectionListItem;

        private SelectionListGroupingViewModel(ApplicationSelectionListItem listItem, TreeViewModel parent, GroupType groupType, IEnumerable<StructureGroup> source, ref NewService newService) : base(GetName(listItem), parent, groupType, source, newService) {
          _selectionListItem = listItem;
          // The filter runs over the shared source, so a group appears only under the node whose
          // Id equals its SelectionListsId; groups whose SelectionListsId matches none of the
          // nodes appear under none.
          SourceView.Filter = HasSelectionListItem;
        }

        public Guid Id => _selectionListItem.Id;

        internal ApplicationSelectionListItem SelectionListItem => _selectionListItem;

        /// <summary>
        /// ToList fixes the node set once, so enumerating the result again does not build new view
        /// models; items with ItemOrder 3, 1, 2 come out as nodes in order 1, 2, 3.
        /// </summary>
        public static IEnumerable<SelectionListGroupingViewModel> GetViewModelsForStructureGroupType(TreeViewModel parent, IEnumerable<StructureGroup> source, ApplicationSelectionListCategoryType categoryType, GroupType groupType,NewService newService) =>
            ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                    categoryType, false).OrderBy(item => item.ItemOrder).Select(
                    item => new SelectionListGroupingViewModel(item, parent, groupType, source, ref newService)).ToList();
        

        private bool HasSelectionListItem(object obj) => obj is StructureGroup group && group.SelectionListsId == Id;

        /// <summary>
        /// Runs inside the base-constructor call, so a null item fails here before the base class
        /// uses the name.
        /// </summary>
        private static string GetName(ApplicationSelectionListItem listItem) {
            if(listItem == null) {
                throw new ArgumentNullException("listItem");
            }
            return listItem.Value;
        }
    }
}
