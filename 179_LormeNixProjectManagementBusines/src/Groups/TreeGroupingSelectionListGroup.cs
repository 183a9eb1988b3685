/*
 * Presents a filtered view over a list of groups that shows only production groups linked to one
 * selection list item. The constructor builds the base view and then swaps its group-type filter
 * for an item-id match. Cloning repeats that swap, so the clone's view filters by the clone's own
 * item.
 */
using System.Collections;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    public class TreeGroupingSelectionListGroup : TreeGroupingCollectionGroup
    {
        private ApplicationSelectionListItem _selectListItem;

        #region Constructor

        public TreeGroupingSelectionListGroup(IList groupCollection, GroupType groupType, ApplicationSelectionListItem selectionListItem): base(groupCollection, groupType)
        {
            _selectListItem = selectionListItem;
            // Replaces the base group-type filter, so the groupType argument no longer decides
            // which groups appear; it only sets TreeGroupingType.
            TreeCollectionGroup.Filter = obj => Filter(obj);

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Property that gets or sets selection list item of this list.
        /// </summary>
        public ApplicationSelectionListItem SelectionListItem
        {
            get { return _selectListItem; }
            set { _selectListItem = value; }
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Clone the collection view
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            var cloneSelectionListGroup = base.Clone() as TreeGroupingSelectionListGroup;

            // Base cloning installs a group-type filter on the new view. This restores the item
            // match, bound to the clone, so setting the clone's SelectionListItem changes what its
            // view shows.
            cloneSelectionListGroup.TreeCollectionGroup.Filter = obj => cloneSelectionListGroup.Filter(obj);

            return cloneSelectionListGroup;
        }

        #endregion

        #region Private methods

        private bool Filter(object obj)
        {
                // Anything other than a StructureProductionGroup, and any group with no selection
                // list item, is left out of the view.
                var group = obj as StructureProductionGroup;
                if (group != null)
                {
                    if (group.SelectionListItem != null &&
                        (group.SelectionListItem.Id == _selectListItem.Id))
                        return true;
                    
                }
    

            return false;
        }

        #endregion

        /// <summary>
        /// The groups of the selection list item, over groups given as a sequence (a structure's
        /// production groups).
        /// </summary>
        public TreeGroupingSelectionListGroup(IEnumerable groupCollection, GroupType groupType, ApplicationSelectionListItem selectionListItem)
            : this(TreeGroupingCollectionGroup.AsList(groupCollection), groupType, selectionListItem)
        {
        }
    }
}
